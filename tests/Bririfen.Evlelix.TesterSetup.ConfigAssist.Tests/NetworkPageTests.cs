using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension;
using Bririfen.ExtendableServiceHost;
using SystemWrapper.IO;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class NetworkPageTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        // A stand-in WLAN adapter: its folder under the temp folder with the networks it finds.
        private readonly Guid wlanGuid = Guid.NewGuid();

        public NetworkPageTests()
        {
            var adapterFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WlanNative", wlanGuid.ToString())).FullName;
            File.WriteAllLines(Path.Combine(adapterFolder, "networks.txt"), new[] { "Workshop;90;RSNA PSK;CCMP;workshop-key", "Office;30;WPA PSK;TKIP;office-key" });
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
            var adapters = Path.Combine(Path.GetTempPath(), "WlanNative");
            Directory.Delete(Path.Combine(adapters, wlanGuid.ToString()), true);
            if (!Directory.EnumerateFileSystemEntries(adapters).Any())
            {
                Directory.Delete(adapters);
            }
        }

        [Fact]
        public void BackendServersComeFromTheLanguageFileElseThePlainFileElseAWrittenFallback()
        {
            var config = Path.Combine(folder, "Servers.xml");
            var language = Path.Combine(folder, $"Servers_{CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}.xml");
            File.WriteAllText(config, Servers("Plain"));
            File.WriteAllText(language, Servers("Language"));
            BackendServerAvailabilityManager Manager() => new BackendServerAvailabilityManager(new NoMediator(), NetworkApiWrapper.Instance, config, "Data/BackendServers.xsd", new XmlValidator());

            Assert.Equal("Language", Manager().BackendServerGroups.Single().Name);
            File.Delete(language);
            Assert.Equal("Plain", Manager().BackendServerGroups.Single().Name);
            File.Delete(config);
            Assert.Equal(2, Manager().BackendServerGroups.Length);
            Assert.True(File.Exists(Path.Combine(folder, "Servers_fallback.xml")));
        }

        [Fact]
        public void AServerOnALoopbackListenerIsAvailableAndAClosedPortIsNot()
        {
            var manager = new BackendServerAvailabilityManager(new NoMediator(), NetworkApiWrapper.Instance, "Data/BackendServers.xml", "Data/BackendServers.xsd", new XmlValidator());
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            listener.BeginGetContext(result => listener.EndGetContext(result).Response.Close(), null);
            try
            {
                Assert.Equal(BackendServerStatus.Available, manager.CheckServerAvailability("http://localhost/", port));
                Assert.Equal(BackendServerStatus.NotAvailable, manager.CheckServerAvailability("http://localhost/", FreePort()));
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void TheWlanListShowsTheScannedNetworksAndAConnectWithTheRightKeySucceeds()
        {
            var manager = Manager(null);
            var established = new List<WlanNetwork>();
            var failed = new List<WlanNetwork>();
            manager.ConnectionEstablished += (sender, e) => established.Add(e.WlanNetwork);
            manager.ConnectionNotEstablished += (sender, e) => failed.Add(e.WlanNetwork);

            var list = manager.GetWlanList();
            Assert.Equal(new[] { "Workshop", "Office" }, list.Select(network => network.DecodedSsid));
            Assert.Equal(new[] { "WPA2", "WPA" }, list.Select(network => network.Security.ToString()));

            var office = list[1];
            office.Key = "wrong-key".Encrypt();
            manager.ConnectToSelectedNetwork(office);
            manager.GetWlanList();
            Assert.Equal("Office", failed.Single().DecodedSsid);

            var workshop = list[0];
            workshop.Key = "workshop-key".Encrypt();
            manager.ConnectToSelectedNetwork(workshop);
            Assert.Equal(WlanConnectionState.Connected, manager.GetWlanList()[0].State);
            Assert.Equal("Workshop", established.Single().DecodedSsid);
            Assert.Equal(WlanSecurity.WPA2, manager.GetCurrentConnectedWlanNetwork().Security); // read from the profile stored on success
        }

        [Fact]
        public void TheWlanPartIsExportedWithItsProfilesThroughTheServiceAndImportedBack()
        {
            var service = new ConfigAssistServiceHelper(null, ConfigAssistMode.OpenShellWithXdVci, null, null, new NetworkRegistryHelper());
            var host = Program.Serve(new ConfigAssistService(), new Uri(ConfigurationManager.AppSettings["ConfigAssistServiceAddress"]));
            try
            {
                var manager = Manager(service);
                manager.AddWlanNetworkToSystem(new WlanNetwork { DecodedSsid = "Workshop", WlanSsid = "Workshop", Security = WlanSecurity.WPA2, Encryption = WlanEncryption.AES, Key = "workshop-key".Encrypt() });
                var model = new WlanPageModel(service, new AdapterStates(), new Adapters(wlanGuid), manager, new NoMediator());

                var exported = model.Export();
                var profile = exported.WlanProfiles.Single();
                Assert.Equal("Workshop", profile.Name);
                Assert.Contains("<keyMaterial>workshop-key</keyMaterial>", Encoding.UTF8.GetString(Convert.FromBase64String(profile.Base64String)));

                // The import stores the profiles back; the IP settings then go to the service, which
                // finds no adapter of that id here, as it does when saving.
                File.Delete(Path.Combine(Path.GetTempPath(), "WlanNative", wlanGuid.ToString(), "Workshop.xml"));
                Assert.Throws<NetworkException>(() => model.Import(new ConfigNetwork { Wifi = exported }));
                Assert.Contains("workshop-key", service.GetWlanProfileXmlString(wlanGuid, "Workshop"));
                Assert.Equal(ErrorCode.NetworkServiceError, Assert.Throws<NetworkException>(() => model.Save()).ErrorCode);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void TheProxyTabIsSavedThroughTheServiceAndReadBackOnInit()
        {
            var service = new ConfigAssistServiceHelper(null, ConfigAssistMode.OpenShellWithXdVci, null, null, null);
            var proxy = new ProxyPageModel(service, NetworkApiWrapper.Instance) { Address = "proxy.local", Port = "3128", User = "user", Password = "secret".Encrypt(), Override = "localhost" };
            Assert.Equal(ErrorCode.ServiceNotReached, Assert.Throws<NetworkException>(() => proxy.Save()).ErrorCode);

            var host = Program.Serve(new ConfigAssistService(), new Uri(ConfigurationManager.AppSettings["ConfigAssistServiceAddress"]));
            try
            {
                proxy.Save();

                var readBack = new ProxyPageModel(service, NetworkApiWrapper.Instance);
                readBack.Init();
                Assert.Equal(("proxy.local", "3128", "user", "secret", "localhost", false),
                    (readBack.Address, readBack.Port, readBack.User, readBack.Password.Decrypt(), readBack.Override, readBack.ConfigurationChanged));
            }
            finally
            {
                host.Close();
                PlatformState.Remove("ProxyConfiguration");
            }
        }

        [Fact]
        public void TheAdapterOfHighestPriorityThatIsPresentIsPicked()
        {
            // From the shipped adapters file: the WLAN adapter of priority 1 is absent, both LAN adapters are present.
            var present = new Dictionary<string, string> { [@"PCI\VEN_8086&DEV_24FD"] = "{2}", [@"PCI\VEN_8086&DEV_15BE"] = "{1}", [@"PCI\VEN_10EC&DEV_8168"] = "{3}" };
            var manager = new NetworkInterfaceManager(new XmlSerializationService(), new Registry(present), new FileWrap(), new XmlValidator(), new NoHardware());
            Assert.Equal(@"PCI\VEN_8086&DEV_24FD", manager.WlanHardwareId);
            Assert.Equal("{2}", manager.WlanConfigurationId);
            Assert.Equal(@"PCI\VEN_8086&DEV_15BE", manager.LanHardwareId);

            // An adapter listed with its revision is found by its vendor and product ids.
            var file = new AdaptersFile(@"<networkAdapters><wlan><adapter hardwareId=""USB\VID_0B95&amp;PID_1790&amp;REV_0100"" priority=""1"" /></wlan></networkAdapters>");
            manager = new NetworkInterfaceManager(new XmlSerializationService(), new Registry(new Dictionary<string, string> { [@"USB\VID_0B95&PID_1790"] = "{4}" }), file, new XmlValidator(), new NoHardware());
            Assert.Equal(@"USB\VID_0B95&PID_1790", manager.WlanHardwareId);
            Assert.Equal("{4}", manager.WlanConfigurationId);
        }

        [Fact]
        public void AProfileReadsBackWithTheSecurityEncryptionAndKeyTypeItWasBuiltWith()
        {
            var network = new WlanNetwork { DecodedSsid = "Office", WlanSsid = "Office", Security = WlanSecurity.WPA, Encryption = WlanEncryption.TKIP, Key = "office-key".Encrypt() };
            network.KeyType = WlanProfileHelper.WlanKeyTypeFromKey(network.Key);
            var profile = WlanProfileHelper.CreateWlanProfileXmlString(network);

            var read = WlanProfileHelper.WlanNetworkFromProfile(profile);
            Assert.Equal(new object[] { "Office", WlanSecurity.WPA, WlanEncryption.TKIP, WlanKeyType.ASCII }, new object[] { read.DecodedSsid, read.Security, read.Encryption, read.KeyType });
            Assert.Equal("office-key", WlanProfileHelper.WlanKeyFromXmlString(profile));
            Assert.Throws<NetworkException>(() => WlanProfileHelper.WlanKeyTypeFromKey("short".Encrypt()));
            Assert.Equal("0a41", WlanNetwork.HexadecimalSsid("\nA"));
        }

        [Fact]
        public void IpAddressesPortsAndBinaryIpsFollowTheirRules()
        {
            Assert.True("127.0.0.1".IsValidIpv4());
            Assert.False("127.0.0.256".IsValidIpv4());
            Assert.True("65535".IsValidPort());
            Assert.False("65536".IsValidPort());
            Assert.False("080".IsValidPort());
            Assert.Equal("01111111000000000000000000000001", BinaryIpHelper.GetBinaryIpv4("127.0.0.1"));
            Assert.Equal(string.Empty, BinaryIpHelper.GetBinaryIpv4("127.x.0.1"));
            Assert.Equal("75", "-75 dBm".DeleteNonNumerical());
        }

        // Refreshes stay off, as on a page that is not shown: the test drives the list itself.
        private WlanManager Manager(IConfigAssistServiceHelper service)
        {
            var manager = new WlanManager($"{{{wlanGuid}}}", service, new RunningWlanService());
            manager.SetRefreshOn(false);
            return manager;
        }

        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private static string Servers(string name) =>
            $"<ArrayOfBackendServerGroup><BackendServerGroup><Name>{name}</Name><ArrayOfBackendServerUrl><BackendServerUrl><ActualUrl>http://localhost/</ActualUrl><Port>80</Port></BackendServerUrl></ArrayOfBackendServerUrl></BackendServerGroup></ArrayOfBackendServerGroup>";

        private class NoMediator : IMediator<MediatorMessage>
        {
            public void NotifyColleagues(MediatorMessage message, params object[] args) { }
            public void NotifyColleagues<T>(MediatorMessage message, T obj) { }
            public void NotifyColleagues(MediatorMessage message) { }
            public void Register<T>(MediatorMessage message, Action<T> callback) { }
            public void Register(MediatorMessage message, Action callback) { }
        }

        private class RunningWlanService : IWlanServiceHelper
        {
            public bool IsWlanServiceRunning => true;
        }

        private class AdapterStates : IHardwareAdapterStateManager
        {
            public HardwareAdapterState GetLanAdapterState(HardwareAdapterState previousState, INetworkInterfaceManager manager) => HardwareAdapterState.LanOn;
            public HardwareAdapterState GetWlanAdapterState(HardwareAdapterState previousState, INetworkInterfaceManager manager) => HardwareAdapterState.WlanOn;
        }

        private class NoHardware : IHardwareDetector
        {
            public IPAddress GetIpv4AddressForAdapterByNetCfgIntefaceId(Guid? guid) => null;
            public Guid? GetNetCfgIntefaceIdFromHardwareId(string hardwareId) => null;
        }

        private class AdaptersFile : SystemInterface.IO.IFile
        {
            private readonly string content;
            public AdaptersFile(string content) => this.content = content;
            public bool Exists(string path) => true;
            public string ReadAllText(string path) => content;
        }

        private class Registry : INetworkRegistryHelper
        {
            private readonly Dictionary<string, string> present;
            public Registry(Dictionary<string, string> present) => this.present = present;
            public string RegistryKeyNetworkAdapterConfigurationsPath => string.Empty;
            public SettingsIp GetIpSettingsForHardwareId(string hardwareId) => new SettingsIp();
            public string GetNetworkConfigurationIdFromHardwareId(string hardwareId) => hardwareId != null && present.TryGetValue(hardwareId, out var id) ? id : null;
        }

        // The network interface manager of a machine whose WLAN adapter has the given GUID.
        private class Adapters : INetworkInterfaceManager
        {
            public Adapters(Guid wlanGuid) => WlanConfigurationId = wlanGuid.ToString();
            public string LanConfigurationId => null;
            public string LanHardwareId => null;
            public string Usb2LanConfigurationId => null;
            public string Usb2LanHardwareId => null;
            public string WlanConfigurationId { get; }
            public string WlanHardwareId => @"PCI\VEN_8086&DEV_2723";
            public SettingsLan GetCurrentLanSettings() => new SettingsLan();
            public SettingsLan GetCurrentUsb2LanSettings() => new SettingsLan();
            public SettingsWlan GetCurrentWlanSettings() => new SettingsWlan();
            public System.Net.NetworkInformation.NetworkInterface GetInterfaceById(string configurationId) => null;
            public IPAddress GetIpAddressFromNetCfgInterfaceId(string netCfgInterfaceId) => null;
            public System.Net.NetworkInformation.PhysicalAddress GetMacAddressFromNetCfgInterfaceId(string netCfgInterfaceId) => null;
            public Usb2LanAdapterIpSettings GetUsb2LanAdapterSettingsFromNetCfgInterfaceId(string netCfgInterfaceId) => null;
        }
    }
}
