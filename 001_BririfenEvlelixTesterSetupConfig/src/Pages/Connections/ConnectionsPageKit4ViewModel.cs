/*
 * Loads a list of application mappings from an XML file checked against a schema, and binds two
 * function buttons to entries of that list through the FunctionKey section of an INI file. Init
 * must run first: it rebuilds Mappings with a fallback entry at index 0, then reads the INI and
 * turns the stored paths back into list indexes. Save and ImportConfig go the other way. They turn
 * the two selected indexes into paths, write them to the INI through the service helper and then
 * start the configured tool executable. Load and write failures surface as ConnectionsException
 * with distinct error codes.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Xml;
    using System.Xml.Linq;
    using Common.Logging;
    using ConfigAssistServiceComponents.Helpers;
    using ConfigAssistServiceComponents.Types;
    using Core;
    using Core.ExtensionMethods;
    using Core.Service;
    using Core.Validation;
    using Core.Wpf.Mvvm;
    using Exceptions;
    using FunctionButtons;
    using Localization;
    using MadMilkman.Ini;

    /// <summary>
    /// View model for the function-button part of the Connections page; the two selected indexes
    /// are the state that loading and importing write and that saving and exporting read.
    /// </summary>
    public class ConnectionsPageKit4ViewModel : ViewModel, IConnectionsPageViewModel
    {
        /// <summary>
        /// Keys of the two button entries inside the FunctionKey section.
        /// </summary>
        private const string Function1Key = "F1";
        private const string Function2Key = "F2";
        private const string FunctionButtonSection = "FunctionKey";
        /// <summary>
        /// Path stored for an unassigned button; it is also the FilePath of the fallback mapping,
        /// so it round-trips to index 0 without quotes.
        /// </summary>
        private const string FunctionNone = "NONE";
        /// <summary>
        /// Position of the fallback mapping, which LoadMappingsFromXml inserts before any entry
        /// from the file.
        /// </summary>
        private const int FunctionNoneIndex = 0;
        private const string FunctionNoneTitle = "--";
        private const string XmlRootKey = "root";

        private static readonly ILog Logger = LogManager.GetLogger<ConnectionsPageKit4ViewModel>();

        /// <summary>
        /// Used only by WriteSettingsToFile to write the INI settings.
        /// </summary>
        private readonly IConfigAssistServiceHelper configAssistServiceHelper;

        /// <summary>
        /// Validates Mapping.xml against the schema and returns the parsed document used to build
        /// Mappings.
        /// </summary>
        private readonly IXmlValidator xmlValidator;

        /// <summary>
        /// Replaced rather than cleared on each load, so bindings see the new list only through the
        /// PropertyChanged raised in LoadMappingsFromXml.
        /// </summary>
        public ObservableCollection<Mapping> Mappings { get; set; } = new ObservableCollection<Mapping>();

        public ConnectionsPageKit4ViewModel(
            string mappingXmlFilePath,
            string mappingValidationFilePath,
            string hottabIniFilePath,
            string hottabToolFilePath,
            string hottabToolFileArguments,
            ConfigAssistMode applicationMode,
            IConfigAssistServiceHelper configAssistServiceHelper,
            IXmlValidator xmlValidator)
        {
            this.MappingXmlFilePath = mappingXmlFilePath;
            this.MappingValidationFilePath = mappingValidationFilePath;
            this.HottabIniFilePath = hottabIniFilePath;
            this.HottabToolFilePath = hottabToolFilePath;
            this.HottabToolFileArguments = hottabToolFileArguments;
            this.ApplicationMode = applicationMode;
            this.configAssistServiceHelper = configAssistServiceHelper;
            this.xmlValidator = xmlValidator;
        }

        public ConfigAssistMode ApplicationMode { get; }

        /// <summary>
        /// Index into Mappings; 0 selects the fallback entry, meaning no function assigned.
        /// </summary>
        public int Function1SelectedIndex { get; set; }

        public int Function2SelectedIndex { get; set; }

        private string HottabIniFilePath { get; }
        private string HottabToolFilePath { get; }
        private string HottabToolFileArguments { get; }

        private string MappingValidationFilePath { get; }

        private string MappingXmlFilePath { get; }

        public void Init()
        {
            // Mappings must be loaded before the INI, because LoadHottabIniFile resolves the
            // stored paths by searching this list.
            this.LoadMappingsFromXml(this.MappingXmlFilePath, this.MappingValidationFilePath);
            this.LoadHottabIniFile(this.HottabIniFilePath);
        }

        public void Save()
        {
            // The INI is written first; if writing throws, the tool is not started.
            this.SaveHottabIniFile(this.HottabIniFilePath);

            // The tool runs with its own folder as working directory.
            var options = new ExecutableFileHelperOptions
            {
                Arguments = this.HottabToolFileArguments,
                FilePath = this.HottabToolFilePath,
                WorkingDirectory = Path.GetDirectoryName(this.HottabToolFilePath)
            };
            ExecutableFileHelper.RunExecutableFile(options);
        }

        /// <summary>
        /// Produces the same strings that SaveHottabIniFile writes: NONE for index 0 or an
        /// out-of-range index, otherwise the mapping path wrapped in double quotes.
        /// </summary>
        public Configuration.Types.ConfigXdPad2Button ExportConfig()
        {
            return new Configuration.Types.ConfigXdPad2Button
            {
                Function1 = this.GetMappingFilePathForIndex(this.Function1SelectedIndex),
                Function2 = this.GetMappingFilePathForIndex(this.Function2SelectedIndex)
            };
        }

        /// <summary>
        /// Each path is resolved back to an index and the view is notified; Save then writes the
        /// INI and runs the tool, so an import has the same side effects as a manual save.
        /// </summary>
        public void ImportConfig(Configuration.Types.ConfigXdPad2Button config)
        {
            Logger.Info($"Importing 'Function Button 1' with the file path '{config.Function1}'...");
            this.Function1SelectedIndex = this.GetIndexForFunctionPath(config.Function1);
            this.OnPropertyChanged(nameof(this.Function1SelectedIndex));

            Logger.Info($"Importing 'Function Button 2' with the file path '{config.Function2}'...");
            this.Function2SelectedIndex = this.GetIndexForFunctionPath(config.Function2);
            this.OnPropertyChanged(nameof(this.Function2SelectedIndex));

            this.Save();
        }

        private string GetComparablePath(string filePath)
        {
            // Trim removes double quotes only at the ends, so a stored value "C:\Tools\app.exe" in
            // quotes compares equal to the unquoted C:\Tools\app.exe from Mapping.xml.
            return filePath.Trim('"');
        }

        /// <summary>
        /// Maps a stored path back to a Mappings index. The exact NONE check comes first. Otherwise
        /// the first mapping whose path matches, ignoring case and surrounding quotes, wins, so
        /// duplicate paths resolve to the lower index. An unmatched path logs a warning and yields
        /// index 0.
        /// </summary>
        private int GetIndexForFunctionPath(string functionPath)
        {
            if (string.Equals(functionPath, FunctionNone, System.StringComparison.Ordinal))
            {
                return FunctionNoneIndex;
            }

            foreach (var (mapping, index) in this.Mappings.WithIndex())
            {
                if (string.Equals(
                    this.GetComparablePath(mapping.FilePath),
                    this.GetComparablePath(functionPath),
                    System.StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Info($@"Found a match for '{functionPath}': '{mapping.Title}' (index '{index}').");
                    return index;
                }
            }

            Logger.Warn($@"The detected path '{functionPath}' doesn't match with any path from the Mapping.xml. Using Fallback '--'.");
            return FunctionNoneIndex;
        }

        /// <summary>
        /// True when the count before an entry is added is odd. With the fallback at position 0,
        /// the first file entry is added at count 1 and gets true, and the next one, added at count
        /// 2, gets false.
        /// </summary>
        private bool GetIsAlternationEven()
        {
            return (this.Mappings.Count % 2) == 1;
        }

        /// <summary>
        /// Inverse of GetIndexForFunctionPath. Index 0 returns the fallback path NONE unchanged.
        /// Any other valid index returns its path in double quotes, and a null path becomes a pair
        /// of empty quotes. An index at or past Count logs a warning and returns NONE.
        /// </summary>
        private string GetMappingFilePathForIndex(int index)
        {
            if (this.Mappings.Count > index)
            {
                var filePath = this.Mappings[index].FilePath ?? string.Empty;
                filePath = index == FunctionNoneIndex ? filePath : $"\"{filePath}\"";
                Logger.Debug($@"Getting file path '{filePath}' for selected index '{index}'...");
                return filePath;
            }

            Logger.Warn($@"The current Mapping index '{index}' does not exist in the current Mapping.xml file (count '{this.Mappings.Count}')...");
            return FunctionNone;
        }

        /// <summary>
        /// Resets both buttons to the fallback entry and notifies the view; LoadHottabIniFile calls
        /// it on each of its error exits, so the selections are reset before the error surfaces.
        /// </summary>
        private void LoadFallbackAfterFailingToLoadHottabIni()
        {
            this.Function1SelectedIndex = FunctionNoneIndex;
            this.Function2SelectedIndex = FunctionNoneIndex;
            this.OnPropertyChanged(nameof(this.Function1SelectedIndex));
            this.OnPropertyChanged(nameof(this.Function2SelectedIndex));
        }

        /// <summary>
        /// A missing file throws ConnectionsException with the not-found code, and parse or other
        /// errors are logged and rethrown. A missing FunctionKey section is not an error and only
        /// loads the fallback.
        /// </summary>
        private void LoadHottabIniFile(string hottabIniFilePath)
        {
            if (File.Exists(hottabIniFilePath))
            {
                try
                {
                    var file = new IniFile();
                    file.Load(hottabIniFilePath);

                    var functionSection = file.Sections[FunctionButtonSection];
                    if (functionSection == null)
                    {
                        Logger.Warn($@"The section '{FunctionButtonSection}' could not be found in the HottabCfg.ini file '{hottabIniFilePath}'. Loading fallback.");
                        this.LoadFallbackAfterFailingToLoadHottabIni();
                        return;
                    }

                    // A missing key yields an empty string, which resolves to index 0 unless some
                    // mapping has an empty path.
                    var f1 = functionSection.GetValueOrDefault(Function1Key, string.Empty);
                    var f2 = functionSection.GetValueOrDefault(Function2Key, string.Empty);

                    Logger.Info($@"Getting the Mapping for the 'Function Button 1' with the file path '{f1}'...");
                    this.Function1SelectedIndex = this.GetIndexForFunctionPath(f1);
                    this.OnPropertyChanged(nameof(this.Function1SelectedIndex));

                    Logger.Info($@"Getting the Mapping for the 'Function Button 2' with the file path '{f2}'...");
                    this.Function2SelectedIndex = this.GetIndexForFunctionPath(f2);
                    this.OnPropertyChanged(nameof(this.Function2SelectedIndex));
                }
                catch
                {
                    Logger.Error($@"An unexpected error occurred during loading the HottabCfg.ini file '{hottabIniFilePath}'. Loading fallback.");
                    this.LoadFallbackAfterFailingToLoadHottabIni();
                    // Rethrowing with throw; keeps the original exception and stack trace after
                    // the fallback has been applied.
                    throw;
                }
            }
            else
            {
                this.LoadFallbackAfterFailingToLoadHottabIni();
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_HottabCfgIni_NotFound);
            }
        }

        /// <summary>
        /// Expects the fallback entry to be in Mappings already; file entries are appended after
        /// it, so their indexes start at 1.
        /// </summary>
        private void LoadMappingsFromFile(string mappingFilePath, string validationFilePath)
        {
            Logger.Info($@"Loading Mappings list for the Connections Page from '{mappingFilePath}'...");
            var xmlFile = this.ValidateMappingFile(mappingFilePath, validationFilePath);
            try
            {
                // Null when the root element is missing; both null and an empty Application list
                // count as an invalid file.
                var applications = xmlFile.Element(XmlRootKey)?.Elements("Application");
                if (applications == null || !applications.Any())
                {
                    Logger.Error($@"No mappings were found within the file '{mappingFilePath}'.");
                    throw new ConnectionsException(
                        Resources.Common_Error,
                        Resources.Connections_Error_ConfigFile,
                        string.Empty,
                        Core.ErrorCode.Connections_MappingXml_Invalid);
                }

                foreach (var application in applications)
                {
                    // Each Application needs exactly three child elements, read by position as
                    // title, file path and icon path, with element names unchecked. Entries with
                    // another count are skipped, so a file whose entries are all skipped still
                    // loads with only the fallback.
                    var imageSettings = application.Elements();
                    if (imageSettings.Count() != 3)
                    {
                        Logger.Warn($@"Invalid Application Mapping '{application}', will be ignored.");
                        continue;
                    }

                    this.Mappings.Add(new Mapping(
                        title: imageSettings.ElementAt(0).Value,
                        filePath: imageSettings.ElementAt(1).Value,
                        relativeIconPath: imageSettings.ElementAt(2).Value,
                        isAlternationEven: this.GetIsAlternationEven()));
                }
            }
            catch (Exception ex) when (ex is SecurityException || ex is ArgumentException || ex is System.UriFormatException)
            {
                // Only these exception types are wrapped here; a ConnectionsException thrown above
                // passes through unchanged.
                Logger.Error($@"Failed reading Mapping.xml '{mappingFilePath}'.");
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_MappingXml_Invalid,
                    ex);
            }
        }

        /// <summary>
        /// Rebuilds Mappings with the fallback at index 0, then appends the file entries. The
        /// listed exception types are wrapped as an invalid-mapping ConnectionsException, while a
        /// ConnectionsException from the inner steps is outside the filter and propagates as is. On
        /// failure, Mappings keeps the fallback and any entries added before the error.
        /// </summary>
        private void LoadMappingsFromXml(string mappingFilePath, string validationFilePath)
        {
            try
            {
                this.Mappings = new ObservableCollection<Mapping>
                {
                    // Add fallback button 'None'
                    new Mapping(FunctionNoneTitle, FunctionNone, string.Empty, this.GetIsAlternationEven()),
                };
                // Raised before the file is read so the view binds to the new collection; later
                // additions are reported by the ObservableCollection itself.
                this.OnPropertyChanged(nameof(this.Mappings));
                this.LoadMappingsFromFile(mappingFilePath, validationFilePath);
            }
            catch (Exception ex) when (
                ex is XmlException
                || ex is System.ArgumentNullException
                || ex is SecurityException
                || ex is FileNotFoundException
                || ex is System.UriFormatException)
            {
                Logger.Error($@"Failed loading Connections Mapping.xml file {mappingFilePath}. Cause: '{ex.Message}'");
                Logger.Debug($@"StackTrace:{System.Environment.NewLine}{ex.StackTrace}");
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_MappingXml_Invalid,
                    ex);
            }
        }

        /// <summary>
        /// The INI must already exist; a missing file throws the not-found code instead of creating
        /// it. Both values go through GetMappingFilePathForIndex, so they match ExportConfig's
        /// output.
        /// </summary>
        private void SaveHottabIniFile(string hottabIniFilePath)
        {
            if (!File.Exists(hottabIniFilePath))
            {
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_HottabCfgIni_NotFound);
            }

            var settings = new HottabSettings
            {
                Section = FunctionButtonSection,
                Entries = new System.Collections.Generic.List<HottabSettingEntry>
                {
                    new HottabSettingEntry
                    {
                        Key = Function1Key,
                        Value = this.GetMappingFilePathForIndex(this.Function1SelectedIndex),
                    },
                    new HottabSettingEntry
                    {
                        Key = Function2Key,
                        Value = this.GetMappingFilePathForIndex(this.Function2SelectedIndex),
                    },
                },
            };

            this.WriteSettingsToFile(settings, hottabIniFilePath);
        }

        private void WriteSettingsToFile(HottabSettings hottabSettings, string filePath)
        {
            try
            {
                // A fresh IniFile is handed to the helper. Only the two listed exception types
                // become the write-failed code, and any other exception propagates unchanged.
                var file = new IniFile();
                this.configAssistServiceHelper.SaveHottabSettings(file, hottabSettings, filePath);

                Logger.Info("Hottab settings file was written.");
            }
            catch (Exception ex) when (
                ex is ConfigAssistServiceExtension.Objects.HottabSettingsActionException
                || ex is Core.Exceptions.ConfigAssistServiceException)
            {
                Logger.Error($@"Error writing Hottab settings file. Cause: '{ex.Message}'", ex);
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_HottabCfgIni_Write_Failed,
                    ex);
            }
        }

        /// <summary>
        /// The XML and the schema are checked for existence separately, so each gets its own
        /// not-found code. The validator's result is the parsed document that LoadMappingsFromFile
        /// reads, and a validation failure becomes the invalid-mapping code.
        /// </summary>
        private XDocument ValidateMappingFile(string mappingFilePath, string validationFilePath)
        {
            if (!File.Exists(mappingFilePath))
            {
                Logger.Error($@"Mapping.xml file {mappingFilePath} does not exist.");
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_MappingXml_NotFound);
            }

            if (!File.Exists(validationFilePath))
            {
                Logger.Error($@"Mapping.xsd file {validationFilePath} does not exist.");
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_MappingXsd_NotFound);
            }

            try
            {
                Logger.Info($@"Validating the Mapping.xml file ('{mappingFilePath}') with the Mapping.xsd scheme file ('{validationFilePath}')...");
                return this.xmlValidator.Validate(mappingFilePath, validationFilePath);
            }
            catch (Core.Exceptions.XmlValidationException ex)
            {
                Logger.Error($@"Failed to validate the Mapping.xml with the Mapping.xsd scheme. Cause: '{ex.Message}'");
                throw new ConnectionsException(
                    Resources.Common_Error,
                    Resources.Connections_Error_ConfigFile,
                    string.Empty,
                    Core.ErrorCode.Connections_MappingXml_Invalid,
                    ex);
            }
        }
    }
}
