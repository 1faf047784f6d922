using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using MadMilkman.Ini;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    /// <summary>The vehicle network page's jobs against the platform stand-in.</summary>
    public class VehicleNetworkPageTests : IDisposable
    {
        private static readonly CryptoService Crypto = new CryptoService();

        // The platform stand-in keeps what the page saves: each test starts without it and removes it.
        public VehicleNetworkPageTests() => PlatformState.Remove("VehicleNetworkSettings", "ProxyConfiguration");

        public void Dispose() => PlatformState.Remove("VehicleNetworkSettings", "ProxyConfiguration");

        private static VehicleNetworkService NewService(string rdsAddress)
        {
            var service = new VehicleNetworkService(NetworkApiWrapper.Instance, new Sanitizer(), Crypto);
            service.SaveLanRdsSection(rdsAddress);
            return service;
        }

        private static IVehicleNetworkService ReadBackService() =>
            new VehicleNetworkService(NetworkApiWrapper.Instance, new Sanitizer(), Crypto);

        [Fact]
        public void LanSection_IsSavedSanitized_AndReadBack()
        {
            var lan = new LanPageModel(NewService("127.0.10.20"), new InterfaceSettingsFactory(), null);
            lan.SetPropertiesToManual();
            lan.Ip = "127.0.10.5";
            lan.Subnet = "255.255.255.0";
            lan.Gateway = string.Empty;
            lan.PreferredDns = "127.0.10.1";
            lan.Save();

            var readBack = new LanPageModel(ReadBackService(), new InterfaceSettingsFactory(), null);
            readBack.Init();

            Assert.True(readBack.IsManualIp && readBack.IsManualDns && !readBack.ConfigurationChanged);
            Assert.Equal(("127.0.10.5", "255.255.255.0", (string)null, "127.0.10.1"),
                (readBack.Ip, readBack.Subnet, readBack.Gateway, readBack.PreferredDns));
        }

        [Fact]
        public void AutomaticProxy_CopiesThePlatformProxy_AndItsPasswordIsReadBackDecrypted()
        {
            // Switched off, so that no HTTP goes through it; the copy takes it all the same.
            NetworkApiWrapper.Instance.SetProxyConfiguration(new ProxyConfiguration
            {
                Proxy = new Proxy { Address = "proxy.example", Port = 3128, UserName = "user", Password = "secret" }
            });
            var proxy = new ProxyPageModel(NewService("127.0.10.20"), new ProxySettingsFactory()) { IsProxyEnabled = true };
            proxy.SetProxyAutomatically();
            proxy.Save();

            var readBack = new ProxyPageModel(ReadBackService(), new ProxySettingsFactory());
            readBack.Init();

            Assert.True(readBack.IsProxyEnabled && readBack.IsAutomaticProxyEnabled);
            Assert.Equal(("proxy.example", "3128", "user", "secret"),
                (readBack.Address, readBack.Port, readBack.User, readBack.Password.Decrypt()));
        }

        [Fact]
        public void SubnetRules_WarnOnlyWhenAdapterAndRdsAreInDifferentClassCNets()
        {
            var service = NewService("127.0.10.20");
            service.SaveLanInterfaceSection(new InterfaceSettings { FullyQualifiedHostName = "127.0.10.5", SubnetMask = "255.255.0.0" });
            Assert.True(new SubnetRulesValidator(service).CheckCustomSubnetRules());

            service.SaveLanRdsSection("127.0.11.20");
            Assert.False(new SubnetRulesValidator(service).CheckCustomSubnetRules());
        }

        [Fact]
        public async Task ConnectionTest_ReachableRdsGivesSuccess_RefusedPortGivesFailureResult()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Settings.Default[nameof(Settings.VehicleNetworkCheckRdsUriPort)] = port;
            var serviceHelper = new FakeServiceHelper();
            var testingService = new VehicleNetworkTestingService(new HttpWebRequestFactory(), serviceHelper,
                new FakeUsb2LanAdapter(), NewService(IPAddress.Loopback.ToString()));
            var usb2Lan = new Usb2LanModel(testingService);

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://{IPAddress.Loopback}:{port}/");
                listener.Start();
                var answer = listener.GetContextAsync().ContinueWith(context => context.Result.Response.Close());
                await usb2Lan.CheckConnection();
                await answer;
            }

            Assert.Equal(CheckConnectionState.Success, usb2Lan.ConnectionState);
            Assert.Equal((IPAddress.Loopback.ToString(), "00:11:22:33:44:55"), (usb2Lan.AdapterIpAddress, usb2Lan.AdapterMacAddress));
            Assert.Equal(FakeUsb2LanAdapter.ConfigurationId, serviceHelper.AppliedConfigurationId);

            await usb2Lan.CheckConnection();

            Assert.Equal(VehicleNetworkTestingResult.RdsConnectionError, testingService.LastResult);
            Assert.Equal(CheckConnectionState.Warning, usb2Lan.ConnectionState);
        }

        private sealed class FakeUsb2LanAdapter : INetworkInterfaceManager
        {
            public const string ConfigurationId = "{6B29FC40-CA47-1067-B31D-00DD010662DA}";
            public string Usb2LanConfigurationId => ConfigurationId;
            public string Usb2LanHardwareId => @"USB\VID_0B95&PID_1790";
            public IPAddress GetIpAddressFromNetCfgInterfaceId(string netCfgInterfaceId) => IPAddress.Loopback;
            public PhysicalAddress GetMacAddressFromNetCfgInterfaceId(string netCfgInterfaceId) => PhysicalAddress.Parse("001122334455");
            public Usb2LanAdapterIpSettings GetUsb2LanAdapterSettingsFromNetCfgInterfaceId(string netCfgInterfaceId) => null;
            public string LanConfigurationId => throw new NotSupportedException();
            public string LanHardwareId => throw new NotSupportedException();
            public string WlanConfigurationId => throw new NotSupportedException();
            public string WlanHardwareId => throw new NotSupportedException();
            public SettingsLan GetCurrentLanSettings() => throw new NotSupportedException();
            public SettingsLan GetCurrentUsb2LanSettings() => throw new NotSupportedException();
            public SettingsWlan GetCurrentWlanSettings() => throw new NotSupportedException();
            public NetworkInterface GetInterfaceById(string configurationId) => throw new NotSupportedException();
        }

        private sealed class FakeServiceHelper : IConfigAssistServiceHelper
        {
            public string AppliedConfigurationId { get; private set; }
            public void SaveIpSettings(string configurationId, string hardwareId, SettingsIpv4Ipv6 ipSettings) => AppliedConfigurationId = configurationId;
            public bool IsXusManagerEnabled => throw new NotSupportedException();
            public void ExecuteFileWithPrivilegedRightsOnStartup(string filePath) => throw new NotSupportedException();
            public IEnumerable<string> GetAllWlanProfileXmlStrings(Guid interfaceGuid) => throw new NotSupportedException();
            public string GetWlanProfileXmlString(Guid interfaceGuid, string wlanSsid) => throw new NotSupportedException();
            public int RunExecutableFile(ExecutableFileHelperOptions options) => throw new NotSupportedException();
            public void SaveHottabSettings(IniFile iniFile, HottabSettings hottabSettings, string filePath) => throw new NotSupportedException();
            public void SetDeviceEnabled(bool isEnabled, string hardwareId) => throw new NotSupportedException();
            public void SetProxyConfiguration(SettingsProxy proxySettings) => throw new NotSupportedException();
            public ConfigVci VciSettingsLoad(string path) => throw new NotSupportedException();
            public void VciSettingsSave(string path, ConfigVci settings) => throw new NotSupportedException();
        }
    }

    /// <summary>The state the platform stand-in keeps in files under the temp folder.</summary>
    internal static class PlatformState
    {
        public static void Remove(params string[] names)
        {
            foreach (var path in names.Select(name => Path.Combine(Path.GetTempPath(), "Evlelix.DiagnosisPlatform", name + ".xml")).Where(File.Exists))
            {
                File.Delete(path);
            }
        }
    }
}
