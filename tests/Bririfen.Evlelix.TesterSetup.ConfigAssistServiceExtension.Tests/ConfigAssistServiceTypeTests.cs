using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.ExtendableServiceHost;
using Evlelix.DiagnosisPlatform;
using MadMilkman.Ini;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Tests
{
    public class ConfigAssistServiceTypeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private readonly ConfigAssistServiceType service = new ConfigAssistServiceType();

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void VciSettingsSavedAreLoadedBackUnchanged()
        {
            var path = Path.Combine(folder, "vci.ini");
            var settings = new SettingsVci { Name = "VCI 1", SerialNumber = 4711, Type = 2, VciInterface = 3 };

            Assert.False(service.VciSettingsSave(path, settings).HasFaulted);
            var loaded = service.VciSettingsLoad(path);

            Assert.False(loaded.HasFaulted);
            Assert.Equal(new[] { "VCI 1", "4711", "2", "3" },
                new[] { loaded.VciSettings.Name, $"{loaded.VciSettings.SerialNumber}", $"{loaded.VciSettings.Type}", $"{loaded.VciSettings.VciInterface}" });
        }

        [Fact]
        public void VciSettingsLoadOfAMissingOrUnreadableFileFaults()
        {
            var unreadable = Path.Combine(folder, "bad.ini");
            File.WriteAllLines(unreadable, new[] { "[VCI]", "SerialNumber=abc" });

            foreach (var path in new[] { Path.Combine(folder, "missing.ini"), unreadable })
            {
                var result = service.VciSettingsLoad(path);
                Assert.True(result.HasFaulted);
                Assert.Contains(path, result.ErrorMessage);
            }
        }

        [Fact]
        public void HottabSettingsAreWrittenIntoTheIniFileKeepingItsOtherSections()
        {
            var path = Path.Combine(folder, "HottabCfg.ini");
            File.WriteAllLines(path, new[] { "[General]", "Mode=1", "[FunctionKey]", "F1=old" });
            var settings = new HottabSettings
            {
                Section = "FunctionKey",
                Entries = new List<HottabSettingEntry> { new HottabSettingEntry { Key = "F1", Value = "a.exe" }, new HottabSettingEntry { Key = "F2", Value = "NONE" } }
            };

            Assert.False(service.HottabSettingsSave(new IniFile(), settings, path).HasFaulted);

            var file = new IniFile();
            file.Load(path);
            Assert.Equal("1", file.Sections["General"].Keys["Mode"].Value);
            Assert.Equal("a.exe", file.Sections["FunctionKey"].Keys["F1"].Value);
            Assert.Equal("NONE", file.Sections["FunctionKey"].Keys["F2"].Value);
        }

        [Fact]
        public void TheProxyIsKeptByThePlatform()
        {
            // The platform stand-in keeps the proxy in its state under the temp folder.
            var kept = Path.Combine(Path.GetTempPath(), "Evlelix.DiagnosisPlatform", "ProxyConfiguration.xml");
            try
            {
                var settings = new SettingsProxy { Address = "proxy.local", Port = "3128", User = "user", Password = "secret", Override = "localhost", UseAutoConfig = true };
                Assert.False(service.SetProxyConfiguration(settings).HasFaulted);

                var proxy = new Network().GetProxyConfiguration();
                Assert.Equal(new object[] { "proxy.local", 3128, "user", "secret", "localhost", true, false },
                    new object[] { proxy.Proxy.Address, proxy.Proxy.Port, proxy.Proxy.UserName, proxy.Proxy.Password, proxy.BypassList, proxy.AutoConfigEnabled, proxy.ProxyEnabled });
            }
            finally
            {
                File.Delete(kept);
            }
        }

        [Fact]
        public void RestartDeviceWithoutDevconReportsBothFailures()
        {
            var result = service.RestartDevice(Path.Combine(folder, "devcon.exe"), "PCI\\VEN_8086");

            Assert.True(result.HasFaulted);
            Assert.Equal("Disable failed. Cause: FileNotFound. - Enable failed. Cause: FileNotFound.", result.ErrorMessage);
        }

        [Fact]
        public void TheHostServesTheExtensionAndRunsAProgramReturningItsExitCode()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var address = new Uri($"net.tcp://localhost:{port}/ConfigAssistService");

            var host = Program.Serve(new ConfigAssistService(), address);
            var factory = new ChannelFactory<INetworkImplementedContract>(new NetTcpBinding(), new EndpointAddress(address));
            try
            {
                var exitCode = factory.CreateChannel().RunExecutableFile(new ExecutableFileHelperOptions
                {
                    FilePath = "/bin/sh",
                    Arguments = "-c \"exit 3\"",
                    IsWaitForExit = true
                });

                Assert.Equal(3, exitCode);
            }
            finally
            {
                factory.Close();
                host.Close();
            }
        }
    }
}
