/*
 * Converts between the diagnosis platform's DTOs and this application's object types in both
 * directions, for custom addresses, server configurations, proxy configurations and vehicle
 * network settings. Each mapper returns null for null input and copies fields one by one into a
 * new object. The outer converters reuse the nested proxy and address converters. The two network
 * settings directions treat missing parts differently: platform to local fills every missing level
 * with defaults, while local to platform keeps missing levels null.
 */
using Evlelix.DiagnosisPlatform.ApplicationServer;
using Evlelix.DiagnosisPlatform.ApplicationServer.Dto;
using Evlelix.DiagnosisPlatform.Proxy;
using Evlelix.DiagnosisPlatform.VehicleNetworkSettings.Objects;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper
{
    [ExcludeFromCodeCoverage]
    internal static class NetWorkApiExtensionMethods
    {
        /// <summary>
        /// Converts a platform address into a local one. Id, Port and Url land on members that
        /// CustomAddress inherits from Address.
        /// </summary>
        public static Objects.CustomAddress ToAddress(this global::Evlelix.DiagnosisPlatform.ApplicationServer.Dto.CustomAddress source)
        {
            if (source is null)
                return null;

            return new Objects.CustomAddress
            {
                Id = source.Id,
                IsAlternative = source.IsAlternative,
                IsDefault = source.IsDefault,
                IsSelected = source.IsSelected,
                Port = source.Port,
                Url = source.Url,
            };
        }

        /// <summary>
        /// Converts a local configuration into a platform one. A null Addresses list becomes an
        /// empty array, so the platform side always receives an array. Null entries in the list
        /// stay null through ToAddress.
        /// </summary>
        public static global::Evlelix.DiagnosisPlatform.ApplicationServer.Configuration ToConfiguration(this Objects.Configuration source)
        {
            if (source == null)
                return null;

            return new global::Evlelix.DiagnosisPlatform.ApplicationServer.Configuration
            {
                AllowRedirect = source.AllowRedirect,
                Id = source.Id,
                Name = source.Name,
                Adresses = source.Addresses?.Select(a => a.ToAddress()).ToArray() ?? new global::Evlelix.DiagnosisPlatform.ApplicationServer.Dto.CustomAddress[0]
            };
        }
        /// <summary>
        /// Converts a platform proxy configuration into a local one. The nested Proxy goes through
        /// the private ToProxy overload, and because that is a static extension call a null proxy
        /// yields null instead of throwing.
        /// </summary>
        public static Objects.ProxyConfiguration ToProxyConfiguration(this global::Evlelix.DiagnosisPlatform.Proxy.ProxyConfiguration source)
        {
            if (source is null)
                return null;

            return new Objects.ProxyConfiguration
            {
                AutoConfigEnabled = source.AutoConfigEnabled,
                AutoConfigUrl = source.AutoConfigUrl,
                AutoDetect = source.AutoDetect,
                BypassList = source.BypassList,
                BypassOnLocal = source.BypassOnLocal,
                Proxy = source.Proxy.ToProxy(),
                ProxyEnabled = source.ProxyEnabled
            };
        }

        /// <summary>
        /// The private helpers serve only the converters in this class. Overload resolution picks
        /// the direction from the source type.
        /// </summary>
        private static Objects.Proxy ToProxy(this global::Evlelix.DiagnosisPlatform.Proxy.Proxy source)
        {
            if (source is null)
                return null;

            return new Objects.Proxy
            {
                Address = source.Address,
                Password = source.Password,
                Port = source.Port,
                UserName = source.UserName
            };
        }

        private static global::Evlelix.DiagnosisPlatform.Proxy.Proxy ToProxy(this Objects.Proxy source)
        {
            if (source == null)
                return null;

            return new global::Evlelix.DiagnosisPlatform.Proxy.Proxy
            {
                Address = source.Address,
                Password = source.Password,
                Port = source.Port,
                UserName = source.UserName
            };
        }

        /// <summary>
        /// Converts a local address back into the platform DTO. ToConfiguration calls it once per
        /// address.
        /// </summary>
        private static global::Evlelix.DiagnosisPlatform.ApplicationServer.Dto.CustomAddress ToAddress(this Objects.CustomAddress source)
        {
            if (source is null)
                return null;

            return new global::Evlelix.DiagnosisPlatform.ApplicationServer.Dto.CustomAddress
            {
                Id = source.Id,
                IsAlternative = source.IsAlternative,
                IsDefault = source.IsDefault,
                IsSelected = source.IsSelected,
                Port = source.Port,
                Url = source.Url,
            };
        }

        /// <summary>
        /// Converts a local proxy configuration back into the platform type. It mirrors the
        /// overload above, including the same null handling for the nested Proxy.
        /// </summary>
        public static global::Evlelix.DiagnosisPlatform.Proxy.ProxyConfiguration ToProxyConfiguration(this Objects.ProxyConfiguration source)
        {
            if (source is null)
                return null;

            return new global::Evlelix.DiagnosisPlatform.Proxy.ProxyConfiguration
            {
                AutoConfigEnabled = source.AutoConfigEnabled,
                AutoConfigUrl = source.AutoConfigUrl,
                AutoDetect = source.AutoDetect,
                BypassList = source.BypassList,
                BypassOnLocal = source.BypassOnLocal,
                Proxy = source.Proxy.ToProxy(),
                ProxyEnabled = source.ProxyEnabled
            };
        }

        /// <summary>
        /// Converts platform network settings into local ones, creating every level even when the
        /// source LanSettings or its parts are null. Missing strings become null, both flags
        /// default to true and Port defaults to 0. For example, a source whose LanSettings is null
        /// yields an InterfaceSettings with IsDhcpEnabled and IsAutomaticDnsEnabled set to true,
        /// plus empty proxy fields.
        /// </summary>
        public static Objects.VehicleNetwork.NetworkSettings ToVehicleNetworkSettings(this NetworkSettings source)
        {
            if (source is null)
                return null;

            // The result's WifiSettings is always a new, empty object, and no Wi-Fi value is read
            // from the source.
            return new Objects.VehicleNetwork.NetworkSettings
            {
                LanSettings = new Objects.VehicleNetwork.LanSettings
                {
                    InterfaceSettings = new Objects.VehicleNetwork.InterfaceSettings
                    {
                        DnsIpAddress = source.LanSettings?.InterfaceSettings?.DnsIpAddress,
                        FullyQualifiedHostName = source.LanSettings?.InterfaceSettings?.FullyQualifiedHostName,
                        Gateway = source.LanSettings?.InterfaceSettings?.Gateway,
                        IsAutomaticDnsEnabled = source.LanSettings?.InterfaceSettings?.IsAutomaticDnsEnabled ?? true,
                        IsDhcpEnabled = source.LanSettings?.InterfaceSettings?.IsDhcpEnabled ?? true,
                        SubnetMask = source.LanSettings?.InterfaceSettings?.SubnetMask,
                    },
                    ProxySettings = new Objects.VehicleNetwork.ProxySettings
                    {
                        FullyQualifiedHostName = source.LanSettings?.ProxySettings?.FullyQualifiedHostName,
                        Password = source.LanSettings?.ProxySettings?.Password,
                        Port = source.LanSettings?.ProxySettings?.Port ?? default,
                        User = source.LanSettings?.ProxySettings?.User
                    },
                    RdsFullyQualifiedHostName = source.LanSettings?.RdsFullyQualifiedHostName
                },
                WifiSettings = new Objects.VehicleNetwork.WifiSettings()
            };
        }

        /// <summary>
        /// Converts local network settings back into platform ones. Unlike the other direction, a
        /// null LanSettings, InterfaceSettings or ProxySettings stays null, and the flags and Port
        /// are copied as they are.
        /// </summary>
        public static NetworkSettings ToVehicleNetworkSettings(this Objects.VehicleNetwork.NetworkSettings source)
        {
            if (source == null)
                return null;

            // Each nested level is null-checked before it is read, so a partly filled local object
            // converts without dereferencing null.
            var lanSettings =
                source.LanSettings == null
                ? null
                : new LanSettings
                {
                    InterfaceSettings =
                        source.LanSettings.InterfaceSettings == null
                        ? null
                        : new InterfaceSettings
                        {
                            DnsIpAddress = source.LanSettings.InterfaceSettings.DnsIpAddress,
                            FullyQualifiedHostName = source.LanSettings.InterfaceSettings.FullyQualifiedHostName,
                            Gateway = source.LanSettings.InterfaceSettings.Gateway,
                            IsAutomaticDnsEnabled = source.LanSettings.InterfaceSettings.IsAutomaticDnsEnabled,
                            IsDhcpEnabled = source.LanSettings.InterfaceSettings.IsDhcpEnabled,
                            SubnetMask = source.LanSettings.InterfaceSettings.SubnetMask,
                        },
                    ProxySettings =
                        source.LanSettings.ProxySettings == null
                        ? null
                        : new ProxySettings
                        {
                            FullyQualifiedHostName = source.LanSettings.ProxySettings.FullyQualifiedHostName,
                            Password = source.LanSettings.ProxySettings.Password,
                            Port = source.LanSettings.ProxySettings.Port,
                            User = source.LanSettings.ProxySettings.User
                        },
                    RdsFullyQualifiedHostName = source.LanSettings.RdsFullyQualifiedHostName
                };

            // Only the presence of WifiSettings carries over. A non-null local value becomes an
            // empty platform WifiSettings, so SSID, password and the other Wi-Fi fields are not
            // transferred.
            var wifiSettings =
                source.WifiSettings == null
                ? null
                : new WifiSettings();

            return new NetworkSettings
            {
                LanSettings = lanSettings,
                WifiSettings = wifiSettings
            };
        }
    }
}
