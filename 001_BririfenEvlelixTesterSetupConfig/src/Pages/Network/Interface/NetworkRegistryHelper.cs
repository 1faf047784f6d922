/*
 * Reads adapter data from two registry areas: the TCP/IP interface keys for an adapter's IP,
 * gateway and DNS settings, and the network adapter class key for mapping a device instance id to
 * a NetCfgInstanceId. Both lookups scan subkeys in the order the registry returns them and stop
 * when they reach a subkey named Properties. When a key cannot be opened for security reasons,
 * they return empty settings or null instead of throwing. Opened keys are disposed by the method
 * that holds them.
 */
using System;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Common.Logging;
using Microsoft.Win32;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class NetworkRegistryHelper : INetworkRegistryHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkRegistryHelper));

        private const string RegistryKeyNetworkAdapterConfigurations = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces";

        private const string RegistryKeyNetworkAdapters = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}";

        private const string RegistryValueConfigId = @"NetCfgInstanceId";

        private const string RegistryValueDefaultGateway = @"DefaultGateway";

        private const string RegistryValueEnableDhcp = @"EnableDHCP";

        /// <summary>
        /// Device instance id value; its text is prefix-matched against the caller's hardware id.
        /// </summary>
        private const string RegistryValueHardwareId = @"DeviceInstanceID";

        private const string RegistryValueIpAddress = @"IPAddress";

        private const string RegistryValueNameServer = @"NameServer";

        /// <summary>
        /// Name of the subkey at which both subkey scans stop searching.
        /// </summary>
        private const string RegistryValueProperties = @"Properties";

        private const string RegistryValueSubnetMask = @"SubnetMask";

        public string RegistryKeyNetworkAdapterConfigurationsPath => RegistryKeyNetworkAdapterConfigurations;

        public ConfigAssistServiceComponents.Types.SettingsIp GetIpSettingsForHardwareId(string hardwareId)
        {
            // Returned unchanged, with only default values, when the interfaces key or the
            // matching subkey cannot be opened.
            var ip = new ConfigAssistServiceComponents.Types.SettingsIp();

            RegistryKey networkAdapterConfigurationsKey = null;
            try
            {
                networkAdapterConfigurationsKey = Registry
                    .LocalMachine.OpenSubKey(RegistryKeyNetworkAdapterConfigurations, false);
            }
            catch (System.Security.SecurityException)
            {
                Logger.Error($"Cannot open registry key: {RegistryKeyNetworkAdapterConfigurations}");
                return ip;
            }

            // The argument is compared with the subkey names themselves, ignoring case, so it must
            // be a subkey name under the interfaces key.
            var subKeyNameArray = networkAdapterConfigurationsKey.GetSubKeyNames();
            RegistryKey networkConfigurationKey = GetNetworkConfigurationKey(subKeyNameArray, hardwareId, networkAdapterConfigurationsKey);
            // The parent key is closed once the child key is open; the child stays usable on its
            // own and is disposed after its values are read.
            networkAdapterConfigurationsKey.Dispose();

            if (networkConfigurationKey == null)
            {
                Logger.Error($"NetworkInterfaceConfiguration not found in Registry: {hardwareId}");
                return ip;
            }

            using (networkConfigurationKey)
            {
                ip = GetIpSettings(networkConfigurationKey);
            }
            return ip;
        }

        public string GetNetworkConfigurationIdFromHardwareId(string hardwareId)
        {
            if (hardwareId == null)
            {
                return null;
            }

            RegistryKey networkConfigurationKey = null;
            RegistryKey networkAdaptersKey;

            try
            {
                networkAdaptersKey = Registry
                    .LocalMachine.OpenSubKey(RegistryKeyNetworkAdapters, false);
            }
            catch (System.Security.SecurityException)
            {
                Logger.Error($"Cannot open registry key: {RegistryKeyNetworkAdapters}");
                return null;
            }

            var subKeyNameArray = networkAdaptersKey.GetSubKeyNames();

            foreach (var subKeyName in subKeyNameArray)
            {
                // This check is case-sensitive and ends the scan, so subkeys listed after
                // Properties are never examined.
                if (subKeyName.Equals(RegistryValueProperties))
                {
                    Logger.Warn($"No Device was found with the HardwareId: {hardwareId}");
                    break;
                }

                string[] networkConfigurationKeyValueNames;
                try
                {
                    // Each iteration closes the key opened by the previous one, so at most one
                    // subkey is open at a time.
                    networkConfigurationKey?.Dispose();
                    networkConfigurationKey = networkAdaptersKey.OpenSubKey(subKeyName, false);
                    networkConfigurationKeyValueNames = networkConfigurationKey.GetValueNames();
                }
                catch (System.Security.SecurityException)
                {
                    Logger.Error($"Cannot open registry key: {subKeyName}");
                    // A security failure on any subkey ends the whole scan, and the method returns
                    // null.
                    break;
                }

                var hardwareIdValueName = networkConfigurationKeyValueNames.FirstOrDefault(name =>
                    name.Equals(RegistryValueHardwareId, StringComparison.OrdinalIgnoreCase));

                var configIdValueName = networkConfigurationKeyValueNames.FirstOrDefault(name =>
                    name.Equals(RegistryValueConfigId, StringComparison.OrdinalIgnoreCase));

                // Subkeys lacking either the device instance id or the configuration id value are
                // skipped.
                if (string.IsNullOrWhiteSpace(hardwareIdValueName)
                    || string.IsNullOrWhiteSpace(configIdValueName))
                {
                    continue;
                }

                // A non-string device instance id is skipped; a string matches when it starts with
                // hardwareId under current-culture comparison, so an argument "PCI\VEN_1" matches
                // any longer id beginning with it.
                if (networkConfigurationKey.GetValue(hardwareIdValueName) is string value)
                    if (value.StartsWith(hardwareId))
                    {
                        // Both keys are disposed after the value is read; a non-string
                        // configuration id value gives null.
                        using (networkConfigurationKey)
                        using (networkAdaptersKey)
                        {
                            return networkConfigurationKey.GetValue(configIdValueName) as string;
                        }
                    }
            }

            networkConfigurationKey?.Dispose();
            networkAdaptersKey.Dispose();
            return null; // no network card with matching hardware id found
        }

        private ConfigAssistServiceComponents.Types.SettingsIp GetIpSettings(RegistryKey networkConfigurationKey)
        {
            var ip = new ConfigAssistServiceComponents.Types.SettingsIp();

            var valueNamesArray = networkConfigurationKey.GetValueNames();

            var enableDhcpValueName = valueNamesArray.FirstOrDefault(name =>
                name.Equals(RegistryValueEnableDhcp, StringComparison.OrdinalIgnoreCase));

            if (!string.IsNullOrWhiteSpace(enableDhcpValueName))
            {
                // EnableDHCP is a DWORD read back as int; only 1 sets IpAutomatic true, and a
                // missing value leaves the default.
                var enableDhcp = networkConfigurationKey.GetValue(enableDhcpValueName) as int?;
                ip.IpAutomatic = enableDhcp == 1;
            }

            Logger.Debug($@"Reading IP settings from Registry key: {networkConfigurationKey?.ToString()}");

            // IP address, subnet mask and gateway each take the first entry of their multi-string
            // value, or an empty string when the value is absent.
            ip.Ip = GetValueFromRegistryKey(networkConfigurationKey, valueNamesArray, RegistryValueIpAddress);
            ip.Subnetmask = GetValueFromRegistryKey(networkConfigurationKey, valueNamesArray, RegistryValueSubnetMask);
            ip.Gateway = GetValueFromRegistryKey(networkConfigurationKey, valueNamesArray, RegistryValueDefaultGateway);

            var nameServerValueName = valueNamesArray.FirstOrDefault(name =>
                name.Equals(RegistryValueNameServer, StringComparison.OrdinalIgnoreCase));

            if (!string.IsNullOrWhiteSpace(nameServerValueName))
            {
                var dns = networkConfigurationKey.GetValue(nameServerValueName).ToString();
                // An empty NameServer leaves DnsAutomatic and both DNS fields at their defaults.
                if (!string.IsNullOrEmpty(dns))
                {
                    var servers = dns.Split(',');
                    ip.DnsAutomatic = false;
                    if (servers.Any())
                    {
                        ip.DnsServer = servers[0];
                    }

                    if (servers.Length > 1)
                    {
                        ip.AlternativeDns = servers[1];
                    }
                }
            }

            return ip;
        }

        /// <summary>
        /// Returns the opened subkey whose name equals hardwareId ignoring case, or null when none
        /// matches before Properties or it cannot be opened; the caller owns and disposes the
        /// returned key.
        /// </summary>
        private RegistryKey GetNetworkConfigurationKey(string[] subKeyNameArray, string hardwareId,
            RegistryKey networkAdapterConfigurationsSubKey)
        {
            RegistryKey networkConfigurationKey = null;


            foreach (var subKeyName in subKeyNameArray)
            {
                if (string.Equals(subKeyName, RegistryValueProperties, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Info($"No Device was found with the HardwareId: {hardwareId}");
                    break;
                }

                if (string.Equals(subKeyName, hardwareId, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        networkConfigurationKey = networkAdapterConfigurationsSubKey.OpenSubKey(subKeyName, false);
                    }
                    catch (System.Security.SecurityException)
                    {
                        Logger.Error($"Cannot open registry key: {subKeyName}");
                    }

                    break;
                }
            }

            return networkConfigurationKey;
        }

        private string GetValueFromRegistryKey(RegistryKey networkConfigurationKey, string[] valueNamesArray,
            string valueName)
        {
            var valueString = string.Empty;
            // Registry value names are unique ignoring case, so at most one entry matches; the
            // array holds the names the caller read once.
            foreach (var existingValueName in valueNamesArray)
            {
                if (existingValueName.Equals(valueName, StringComparison.OrdinalIgnoreCase))
                {
                    // The value is read as a multi-string array, and only its first element is
                    // kept.
                    var subkeyValue = networkConfigurationKey.GetValue(existingValueName) as string[];
                    if (subkeyValue.Any())
                    {
                        valueString = subkeyValue.First();
                    }
                }
            }

            return valueString;
        }
    }
}
