using System;
using System.IO;
using System.Text.RegularExpressions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Common.Logging;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class ConfigServiceTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        private static ConfigService Service(ConfigAssistMode mode) =>
            new ConfigService(mode, LogManager.GetLogger<ConfigServiceTests>(), new XmlValidator());

        [Fact]
        public void AnExportedConfigurationIsImportedBackWithItsPasswords()
        {
            var path = Path.Combine(folder, "export", "config.xml");
            var config = new Config
            {
                Network = new ConfigNetwork
                {
                    Proxy = new ConfigNetworkProxy { ProxyAddress = "proxy.local", Port = "8080", Password = "proxy secret" },
                    Wifi = new ConfigNetworkWifi { Ssid = "Workshop", Password = "wifi secret" }
                },
                Vci = new ConfigVci { Name = "VCI 1", SerialNumber = 4711 }
            };

            Service(ConfigAssistMode.OpenShellWithXdVci).ExportConfigurationXml(path, config);

            var text = File.ReadAllText(path);
            Assert.DoesNotContain("proxy secret", text);
            Assert.DoesNotContain("wifi secret", text);
            var imported = Service(ConfigAssistMode.OpenShellWithXdVci).ImportConfigurationXml(path);
            Assert.Equal("proxy secret", imported.Network.Proxy.Password);
            Assert.Equal("wifi secret", imported.Network.Wifi.Password);
            Assert.Equal("Workshop", imported.Network.Wifi.Ssid);
            Assert.Equal(4711u, imported.Vci.SerialNumber);

            // The exported object keeps its plain passwords, so a second export of it imports the same.
            Service(ConfigAssistMode.OpenShellWithXdVci).ExportConfigurationXml(path, config);
            Assert.Equal("proxy secret", config.Network.Proxy.Password);
            Assert.Equal("wifi secret", Service(ConfigAssistMode.OpenShellWithXdVci).ImportConfigurationXml(path).Network.Wifi.Password);
        }

        [Fact]
        public void AFileOfAnotherModeOrABrokenFileIsRefused()
        {
            var path = Path.Combine(folder, "config.xml");
            Service(ConfigAssistMode.XdPadWithXdVci).ExportConfigurationXml(path, new Config());

            var wrongMode = Assert.Throws<ConfigException>(() => Service(ConfigAssistMode.OpenShellWithXdVci).ImportConfigurationXml(path));
            Assert.Equal(ErrorCode.Import_VersionMismatch, wrongMode.ErrorCode);
            Assert.Equal(Resources.Config_Import_Error_Version_WrongMode_OpenShell, wrongMode.Message);

            File.WriteAllText(path, "<Config><Vci>");
            var broken = Assert.Throws<ConfigException>(() => Service(ConfigAssistMode.OpenShellWithXdVci).ImportConfigurationXml(path));
            Assert.Equal(ErrorCode.Import, broken.ErrorCode);
            Assert.Contains(nameof(XmlValidationError.NotWellFormed), broken.CommentText);

            // A password that is no encrypted value is refused, not imported as an empty one.
            Service(ConfigAssistMode.OpenShellWithXdVci).ExportConfigurationXml(path, new Config
            {
                Network = new ConfigNetwork { Proxy = new ConfigNetworkProxy { Password = "proxy secret" }, Wifi = new ConfigNetworkWifi { Password = "wifi secret" } }
            });
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "<Password>[^<]*</Password>", "<Password>secret</Password>"));
            Assert.Throws<ConfigException>(() => Service(ConfigAssistMode.OpenShellWithXdVci).ImportConfigurationXml(path));
        }
    }
}
