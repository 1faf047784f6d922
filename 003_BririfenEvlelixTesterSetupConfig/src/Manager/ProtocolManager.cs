using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
    /// <summary>
    /// Applies IP settings to network adapters (netsh), reads their connection status (WMI) and
    /// enables or disables network devices (devcon).
    /// </summary>
    internal static class ProtocolManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ProtocolManager));

        /// <summary>
        /// Applies DHCP or the static address, mask, gateway and DNS servers of the chosen protocol
        /// to the adapter with the configuration id.
        /// </summary>
        /// <exception cref="InvalidOperationException">The adapter was not found or netsh failed.</exception>
        public static void ApplyIpSettings(string registryKeyPath, string configurationId, SettingsIpv4Ipv6 ipSettings)
        {
            var adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(nic =>
                    string.Equals(nic.Id.Trim('{', '}'), configurationId?.Trim('{', '}'), StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"No network adapter with the configuration id '{configurationId}' was found.");
            var name = $"\"{adapter.Name}\"";
            var isIpv4 = ipSettings.Protocol == InternetProtocol.Ipv4;
            var protocol = isIpv4 ? "ipv4" : "ipv6";
            var settings = isIpv4 ? ipSettings.Ipv4 : ipSettings.Ipv6;
            Logger.Info($"Applying the {protocol} settings to the adapter {name} ('{registryKeyPath}\\{configurationId}').");

            if (isIpv4)
            {
                var gateway = string.IsNullOrEmpty(settings.Gateway) ? "none" : settings.Gateway;
                RunNetShell(settings.IpAutomatic
                    ? $"interface ipv4 set address name={name} source=dhcp"
                    : $"interface ipv4 set address name={name} source=static address={settings.Ip} mask={settings.Subnetmask} gateway={gateway}");
            }
            else
            {
                RunNetShell($"interface ipv6 set interface {name} managedaddress={(settings.IpAutomatic ? "enabled" : "disabled")}");
                if (!settings.IpAutomatic)
                {
                    var prefixLength = string.IsNullOrEmpty(settings.Subnetmask) ? string.Empty : "/" + settings.Subnetmask;
                    RunNetShell($"interface ipv6 add address interface={name} address={settings.Ip}{prefixLength}");
                    if (!string.IsNullOrEmpty(settings.Gateway))
                    {
                        RunNetShell($"interface ipv6 add route ::/0 interface={name} nexthop={settings.Gateway}");
                    }
                }
            }

            if (settings.DnsAutomatic)
            {
                RunNetShell($"interface {protocol} set dnsservers name={name} source=dhcp");
                return;
            }

            RunNetShell($"interface {protocol} set dnsservers name={name} source=static address={settings.DnsServer} validate=no");
            if (!string.IsNullOrEmpty(settings.AlternativeDns))
            {
                RunNetShell($"interface {protocol} add dnsservers name={name} address={settings.AlternativeDns} index=2 validate=no");
            }
        }

        /// <summary>
        /// Gets the connection status (Win32_NetworkAdapter.NetConnectionStatus) of the adapter with
        /// the configuration id; an adapter that is not found is not present.
        /// </summary>
        public static NetConnectionStatus GetNetworkAdapteronnectionStatus(string configurationId)
        {
            if (!Guid.TryParse(configurationId, out var guid))
            {
                return NetConnectionStatus.HardwareNotPresent;
            }

            var query = $"SELECT NetConnectionStatus FROM Win32_NetworkAdapter WHERE GUID = '{guid.ToString("B").ToUpperInvariant()}'";
            using (var searcher = new ManagementObjectSearcher(query))
            using (var adapters = searcher.Get())
            {
                var status = adapters.Cast<ManagementBaseObject>().Select(adapter => adapter["NetConnectionStatus"] as ushort?).FirstOrDefault();
                if (status == null)
                {
                    return NetConnectionStatus.HardwareNotPresent;
                }

                return Enum.IsDefined(typeof(NetConnectionStatus), (int)status) ? (NetConnectionStatus)status : NetConnectionStatus.Other;
            }
        }

        /// <summary>
        /// Enables or disables the devices with the hardware id by devcon.
        /// </summary>
        public static DevconExitCode SetDeviceEnabled(bool isEnabled, string devconPath, string hardwareId)
        {
            if (!File.Exists(devconPath))
            {
                Logger.Error($"Devcon was not found at '{devconPath}'.");
                return DevconExitCode.FileNotFound;
            }

            var exitCode = ExecutableFileHelper.RunExecutableFile(new ExecutableFileHelperOptions
            {
                FilePath = devconPath,
                Arguments = $"{(isEnabled ? "enable" : "disable")} \"{hardwareId}\"",
                IsWaitForExit = true
            });
            Logger.Info($"Devcon {(isEnabled ? "enable" : "disable")} '{hardwareId}' exited with {exitCode}.");
            return (DevconExitCode)exitCode;
        }

        private static void RunNetShell(string arguments)
        {
            int exitCode;
            try
            {
                exitCode = ExecutableFileHelper.RunNetShell(arguments);
            }
            catch (Win32Exception exception)
            {
                throw new InvalidOperationException($"netsh could not be started. Cause: {exception.Message}", exception);
            }

            if (exitCode != ExecutableFileHelper.ExitCodeSuccess)
            {
                throw new InvalidOperationException($"'netsh {arguments}' exited with {exitCode}.");
            }
        }
    }
}
