/*
 * Tests of the connections page's function button mapping (the VCI settings' load and save through
 * the service is covered by the core's ConfigAssistServiceHelper round trip: VciModel takes the
 * message box service, whose signatures load WPF types).
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension;
using Bririfen.ExtendableServiceHost;
using MadMilkman.Ini;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class VciConnectionsPageTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public VciConnectionsPageTests()
        {
            foreach (var file in new[] { "FunctionButtonsMapping.xml", "FunctionButtonsMapping.xsd", "Hottab.ini" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", file), Path.Combine(this.folder, file));
            }
        }

        public void Dispose() => Directory.Delete(this.folder, true);

        [Fact]
        public void FunctionButtonMappingIsReadAndSavedThroughTheService()
        {
            var iniPath = Path.Combine(this.folder, "Hottab.ini");
            File.WriteAllLines(iniPath, new[] { "[FunctionKey]", "F1=NONE", "F2=\"C:\\Windows\\System32\\notepad.exe\"" });
            var host = Program.Serve(new ConfigAssistService(), new Uri(ConfigurationManager.AppSettings["ConfigAssistServiceAddress"]));
            try
            {
                var viewModel = this.NewViewModel(new ConfigAssistServiceHelper(null, ConfigAssistMode.XdPad2WithXdVci, null, null, null));
                viewModel.Init();

                Assert.Equal(new[] { "--", "On-Screen Keyboard", "Notepad" }, viewModel.Mappings.Select(mapping => mapping.Title));
                Assert.Equal((0, 2), (viewModel.Function1SelectedIndex, viewModel.Function2SelectedIndex));

                viewModel.Function1SelectedIndex = 1;
                viewModel.Save();

                var ini = new IniFile();
                ini.Load(iniPath);
                Assert.Equal(new[] { "\"C:\\Windows\\System32\\osk.exe\"", "\"C:\\Windows\\System32\\notepad.exe\"" },
                    new[] { ini.Sections["FunctionKey"].Keys["F1"].Value, ini.Sections["FunctionKey"].Keys["F2"].Value });
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void MappingFileThatBreaksItsSchemaIsRefused()
        {
            File.WriteAllText(Path.Combine(this.folder, "FunctionButtonsMapping.xml"), "<root><Application><Title>Tool</Title></Application></root>");

            var exception = Assert.Throws<ConnectionsException>(() => this.NewViewModel(null).Init());
            Assert.Equal(ErrorCode.Connections_MappingXml_Invalid, exception.ErrorCode);
        }

        private ConnectionsPageKit4ViewModel NewViewModel(IConfigAssistServiceHelper helper) => new ConnectionsPageKit4ViewModel(
            Path.Combine(this.folder, "FunctionButtonsMapping.xml"),
            Path.Combine(this.folder, "FunctionButtonsMapping.xsd"),
            Path.Combine(this.folder, "Hottab.ini"),
            Path.Combine(this.folder, "FunctionButtons.exe"),
            string.Empty,
            ConfigAssistMode.XdPad2WithXdVci,
            helper,
            new XmlValidator());
    }
}
