using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    // The supply overview's, tester information's and final overview's view models hold WPF types
    // (Visibility, GridLength, ContentControl), so their classes do not load under Mono: only the
    // tips and tricks links are tested here.
    public class OverviewPagesTests
    {
        private static TipsAndTricksPageViewModel LoadLinks(string culture, string path)
        {
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                return new TipsAndTricksPageViewModel(path);
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void TipsAndTricks_ShippedLinksOfTheLanguage_SortedIntoFilesToolsAndWebs()
        {
            var viewModel = LoadLinks("de-DE", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.LinksXmlPath));

            Assert.Equal("Handbuch", Assert.Single(viewModel.ListLinksFiles).Title);
            Assert.EndsWith("/file.svg", viewModel.ListLinksFiles[0].IconPath);
            Assert.Null(Assert.Single(viewModel.ListLinksTools).IconPath);
            Assert.Equal("http://localhost/news", Assert.Single(viewModel.ListLinksWebs).Url);
        }

        [Fact]
        public void TipsAndTricks_NoLinksOfTheLanguage_TakesEnglishOnes_ToolIconFromThirdElement()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<Links><Link lang='de'><t>Handbuch</t><u>a.pdf</u></Link>"
                    + "<Link lang='en-GB'><t>Tool</t><u>tool.exe</u><i>tool.svg</i></Link>"
                    + "<Link lang='en-GB'><t>Page</t><u>page.pdfx</u></Link></Links>");

                var viewModel = LoadLinks("fr-FR", path);

                Assert.Empty(viewModel.ListLinksFiles);
                Assert.Equal("tool.svg", Assert.Single(viewModel.ListLinksTools).IconPath);
                Assert.Equal("Page", Assert.Single(viewModel.ListLinksWebs).Title);
                Assert.Empty(LoadLinks("en-GB", path + ".missing").ListLinksWebs);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
