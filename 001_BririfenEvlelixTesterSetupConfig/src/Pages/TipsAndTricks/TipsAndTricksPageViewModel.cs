/*
 * Loads culture-specific links from an XML file at construction and sorts them into three bindable
 * lists: links ending in .pdf, links ending in .exe, and everything else. Link elements are chosen
 * by their lang attribute for the current culture, with en-GB as the fallback when none match.
 * LinkCommand sends a usage log for the clicked URL and then opens it. PDFs go through a
 * configured browser launcher with the default program as fallback, and other links go straight to
 * the default program.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks
{
    public class TipsAndTricksPageViewModel : ViewModel
    {
        private const string FileExtensionPdf = ".pdf";

        /// <summary>
        /// The root URI which determines the default image path for the links.
        /// It can be overwritten with the image path of the links by checking the last element of the link element (optional).
        /// </summary>
        private const string ImageFilePath = "pack://application:,,,/Assets/Pages/TipsAndTricks/";

        /// <summary>
        /// Used only when the file has no Link element for the current culture; it matches lang
        /// values "en" or "en-GB", ignoring case.
        /// </summary>
        private static readonly CultureInfo FallbackCulture = new CultureInfo("en-GB");
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TipsAndTricksPageViewModel));

        public TipsAndTricksPageViewModel(string linksFilePath)
        {
            var culture = CultureInfo.CurrentCulture;

            // The lists are filled here from the culture current at construction, so a later
            // culture change does not reload them.
            LoadLinksFromXml(culture, linksFilePath);

            LinkCommand = new RelayCommand<string>(OpenLinkCallback);
        }

        public ICommand LinkCommand { get; }

        public ObservableCollection<LinkDetails> ListLinksFiles { get; set; }

        public ObservableCollection<LinkDetails> ListLinksTools { get; set; }

        public ObservableCollection<LinkDetails> ListLinksWebs { get; set; }

        /// <summary>
        /// This method is called by clicking on each link.
        /// </summary>
        /// <param name="url">Clicked link.</param>
        public void OpenLinkCallback(string url)
        {
            try
            {
                // The usage log is sent before the empty check, so a null or blank URL is still
                // logged and then ignored.
                SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
                {
                    Function = SysMonFunction.AdditionalInformationUsed,
                    AdditionalInformationUsedUrl = url
                });
                if (!string.IsNullOrWhiteSpace(url))
                {
                    // This check is case-sensitive, like the regex used while loading, so
                    // "guide.PDF" skips the launcher and goes to the default program.
                    if (url.EndsWith(FileExtensionPdf))
                    {
                        var filePath = Path.GetFullPath(Settings.Default.MsEdgeLauncher_Path);

                        // A return value of -1 is taken to mean the launcher file is missing, and
                        // the link is then opened with the default program instead; any other
                        // return value ends the call.
                        if (ExecutableFileHelper.RunExecutableFile(new ExecutableFileHelperOptions
                                { FilePath = filePath, Arguments = url }) == -1)
                        {
                            Logger.Error($"TipsAndTricks open link \"{url}\" failed. " +
                                $"Cause: \"{filePath}\" does not exist.");

                            OpenLinkWithDefaultProgram(url);
                        }
                    }
                    else
                    {
                        OpenLinkWithDefaultProgram(url);
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception in this method, including one from the usage log, is caught and
                // logged here, so a failed click does not reach the command's caller.
                Logger.Error($"TipsAndTricks open link \"{url}\" failed. Cause: '{e.Message}'");
                Logger.Debug($"StackTrace:{Environment.NewLine}{e.StackTrace}");
            }
        }

        private void AddLinkDetails(ObservableCollection<LinkDetails> listLinks, LinkDetails linkDetails)
        {
            listLinks.Add(linkDetails);
        }

        /// <summary>
        /// Keeps the Link children of the root whose lang attribute equals the culture's two-letter
        /// name or full name, ignoring case. For de-AT, lang="de" and lang="DE-at" match, but
        /// lang="de-DE" does not. A Link without a lang attribute never matches, because the null
        /// result is not equal to true.
        /// </summary>
        private IEnumerable<XElement> GetLinksforCulture(CultureInfo culture, XElement root)
        {
            return root
                .Elements("Link")
                .Where(element =>
                    ((string)element.Attribute("lang"))?.Equals(culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase) == true ||
                    ((string)element.Attribute("lang"))?.Equals(culture.Name, StringComparison.OrdinalIgnoreCase) == true
                );
        }

        private IEnumerable<XElement> GetLinksFromFile(CultureInfo culture, string filePath)
        {
            IEnumerable<XElement> links = Enumerable.Empty<XElement>();
            // A missing file yields an empty sequence and an error log rather than an exception,
            // so the page shows empty lists.
            if (File.Exists(filePath))
            {
                Logger.Info($"Loading Tips & Tricks links for the current culture: " +
                    $"'{culture.Name}' or '{culture.TwoLetterISOLanguageName}'.");

                // The whole file is loaded into memory, so the lazy query can be enumerated by Any
                // here and again by the caller's foreach without rereading the file.
                XElement root = XElement.Load(filePath);
                links = GetLinksforCulture(culture, root);
                if (!links.Any())
                {
                    Logger.Info($"No links were found. Loading Tips & Tricks links for the fallback culture: " +
                        $"'{FallbackCulture.Name}' or '{FallbackCulture.TwoLetterISOLanguageName}'");
                    links = GetLinksforCulture(FallbackCulture, root);
                }

                // Still empty after the fallback: the error is logged, but the empty sequence is
                // returned as usual.
                if (!links.Any())
                {
                    Logger.Error($"There are no links for the culture: " +
                        $"'{FallbackCulture.Name}' or '{FallbackCulture.TwoLetterISOLanguageName}'");
                }
            }
            else
            {
                Logger.Error($"Links file {filePath} does not exist.");
            }

            return links;
        }

        private void LoadLinksFromXml(CultureInfo culture, string filePath)
        {
            try
            {
                // The lists are created before reading, so they are never null. If a filtered
                // exception stops the loop, the links added up to that point remain in the lists.
                ListLinksFiles = new ObservableCollection<LinkDetails>();
                ListLinksWebs = new ObservableCollection<LinkDetails>();
                ListLinksTools = new ObservableCollection<LinkDetails>();
                // Retrieve the links based on the culture.
                foreach (var element in GetLinksFromFile(culture, filePath))
                {
                    // Children are read by position, not by name: the first is the title, the
                    // second the URL, and an optional third the icon.
                    IEnumerable<XElement> children = element.Elements();

                    // Regex filters: check whole length of string (^ -> start, $ -> end) and
                    //  check the exact extension after the last '.' (pdf vs pdfblabla = invalid)
                    if (Regex.IsMatch(children.ElementAt(1).Value, @"^.+\.(pdf)$"))
                    {
                        // A URL such as "manual.pdf" lands here with the fixed file icon; any
                        // third child is ignored.
                        AddLinkDetails(ListLinksFiles,
                            new LinkDetails(children.ElementAt(0).Value,
                                            children.ElementAt(1).Value,
                                            ImageFilePath + "file.svg"));
                    }
                    else if (Regex.IsMatch(children.ElementAt(1).Value, @"^.+\.(exe)$"))
                    {
                        // Tool links take their icon from the third child exactly as written,
                        // without the pack root prefix; with only two children the icon is null.
                        AddLinkDetails(ListLinksTools,
                            new LinkDetails(children.ElementAt(0).Value,
                                            children.ElementAt(1).Value,
                                            children.Count() >= LinkDetails.NumberOfElementsWithIcon
                                                ? children.ElementAt(LinkDetails.NumberOfElementsWithoutIcon).Value
                                                : null));
                    }
                    else
                    {
                        // Everything else lands here with the fixed web icon, including
                        // "setup.EXE" and "notes.pdf.txt", since the regexes are case-sensitive
                        // and anchored at the end.
                        AddLinkDetails(ListLinksWebs,
                            new LinkDetails(children.ElementAt(0).Value,
                                            children.ElementAt(1).Value,
                                            ImageFilePath + "weblink.svg"));
                    }
                }
            }
            catch (Exception ex) when (ex is XmlException || ex is ArgumentNullException || ex is SecurityException ||
                ex is FileNotFoundException || ex is UriFormatException)
            {
                // Only the exception types listed in the filter are handled here; any other type
                // leaves LoadLinksFromXml and the constructor.
                Logger.Error($"Failed loading TipsAndTricks file {filePath}. Cause: '{ex.Message}'");
                Logger.Debug($"StackTrace:{Environment.NewLine}{ex.StackTrace}");
            }
        }

        private void OpenLinkWithDefaultProgram(string url)
        {
            // The URL itself is passed as FilePath with IsCommand set, and ExecutableFileHelper
            // decides how to open it.
            ExecutableFileHelper.RunExecutableFile(new ExecutableFileHelperOptions
            {
                FilePath = url,
                IsCommand = true
            });
        }
    }
}
