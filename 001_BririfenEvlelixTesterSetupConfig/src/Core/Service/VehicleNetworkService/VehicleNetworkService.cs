/*
 * Reads the vehicle network settings once from the network API, decrypts their secret fields and
 * keeps them in memory, then serves and updates the LAN interface, proxy and RDS sections. The
 * first Get or Save call triggers the load; later calls work on that same cached object. Each Save
 * method cleans its section with the sanitizer, writes it into the cache and pushes the whole
 * settings object back. If loading fails, default settings with DHCP and automatic DNS are used
 * instead.
 */
using System;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions;

using DpApiProxyConfiguration = Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.ProxyConfiguration;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    public class VehicleNetworkService : IVehicleNetworkService
    {
        private readonly INetworkApiWrapper _networkApiWrapper;
        private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetLogger(typeof(VehicleNetworkService));
        /// <summary>
        /// Mode value that IsXusModeFull compares against the wrapper's update service mode.
        /// </summary>
        private readonly int _xusFullMode = 1;
        /// <summary>
        /// Filled on first access and shared by all getters and savers, so saves change this one
        /// object and never reload from the API.
        /// </summary>
        private readonly Lazy<NetworkSettings> _networkSettings;
        private readonly ISanitizer _sanitizer;
        private readonly ICryptoService _cryptoService;

        public VehicleNetworkService(INetworkApiWrapper networkApiWrapper, ISanitizer sanitizer, ICryptoService cryptoService)
        {
            _networkApiWrapper = networkApiWrapper;
            _sanitizer = sanitizer;
            _cryptoService = cryptoService;
            _networkSettings = new Lazy<NetworkSettings>(() => Load());
        }

        public bool IsXusModeFull => _networkApiWrapper.XentryUpdateServiceMode == _xusFullMode;

        /// <summary>
        /// When LanSettings is null the getters hand out fresh empty objects; changes to those are
        /// not linked to the cache.
        /// </summary>
        public InterfaceSettings GetLanInterfaceSection()
        {
            return _networkSettings.Value.LanSettings?.InterfaceSettings ?? new InterfaceSettings();
        }

        public ProxySettings GetLanProxySection()
        {
            return _networkSettings.Value.LanSettings?.ProxySettings ?? new ProxySettings();
        }

        public string GetLanRdsSection()
        {
            return _networkSettings.Value.LanSettings?.RdsFullyQualifiedHostName ?? string.Empty;
        }

        /// <summary>
        /// True only when address, port, user and password all match the system proxy; a password
        /// difference alone gives false.
        /// </summary>
        public bool NetworkProxyEqualsVehicleNetworkProxy()
        {
            DpApiProxyConfiguration networkProxyConfig = _networkApiWrapper.GetProxyConfiguration();
            ProxySettings vehicleNetworkProxyConfig = GetLanProxySection();

            Logger.Trace($"DPAPI proxy: Address '{networkProxyConfig.Proxy.Address}' Port '{networkProxyConfig.Proxy.Port}' User '{networkProxyConfig.Proxy.UserName}'.");
            Logger.Trace($"VehicleNetwork proxy: Address '{vehicleNetworkProxyConfig?.FullyQualifiedHostName}' Port '{vehicleNetworkProxyConfig?.Port}' User '{vehicleNetworkProxyConfig?.User}'.");

            return networkProxyConfig.Proxy.Address == vehicleNetworkProxyConfig?.FullyQualifiedHostName &&
                   networkProxyConfig.Proxy.Port == vehicleNetworkProxyConfig?.Port &&
                   networkProxyConfig.Proxy.UserName == vehicleNetworkProxyConfig?.User &&
                   networkProxyConfig.Proxy.Password == vehicleNetworkProxyConfig?.Password;
        }

        public void SaveLanInterfaceSection(InterfaceSettings interfaceSettings)
        {
            Logger.Trace($"{nameof(SaveLanInterfaceSection)} with '{interfaceSettings}' called.");
            // The sanitized section replaces the old one, so fields the sanitizer dropped are
            // removed from the cache as well.
            _networkSettings.Value.LanSettings.InterfaceSettings = _sanitizer.Sanitize(interfaceSettings);
            Save();
        }

        public void SaveLanProxySection(ProxySettings proxySettings, bool useNetworkProxySettings)
        {
            Logger.Trace($"{nameof(SaveLanProxySection)} with '{proxySettings}' called.");
            // With this flag the passed settings are ignored and the system proxy configuration is
            // converted and stored instead.
            if (useNetworkProxySettings)
            {
                proxySettings = _networkApiWrapper.GetProxyConfiguration().ToProxySettings();
            }

            // Sanitize can return null for a missing host or negative port; GetLanProxySection
            // then reports an empty proxy.
            _networkSettings.Value.LanSettings.ProxySettings = _sanitizer.Sanitize(proxySettings);
            Save();
        }

        public void SaveLanRdsSection(string rdsAddress)
        {
            Logger.Trace($"{nameof(SaveLanRdsSection)} with '{rdsAddress}' called.");
            _networkSettings.Value.LanSettings.RdsFullyQualifiedHostName = rdsAddress;
            Save();
        }

        /// <summary>
        /// The returned object is the same reference as the argument, so decryption happens in
        /// place on the loaded settings.
        /// </summary>
        private NetworkSettings DecryptNetworkSettings(NetworkSettings networkSettingsWithEncryptedValues)
        {
            NetworkSettings networkSettings = networkSettingsWithEncryptedValues;

            // For LAN only the proxy password is decrypted, while for Wi-Fi the password, SSID,
            // proxy password and proxy user are; each only when not null.
            if (networkSettingsWithEncryptedValues.LanSettings?.ProxySettings?.Password != null)
            {
                networkSettings.LanSettings.ProxySettings.Password =
                    _cryptoService.Decrypt(networkSettingsWithEncryptedValues.LanSettings.ProxySettings.Password);
            }

            if (networkSettingsWithEncryptedValues.WifiSettings?.Password != null)
            {
                networkSettings.WifiSettings.Password =
                    _cryptoService.Decrypt(networkSettingsWithEncryptedValues.WifiSettings.Password);
            }

            if (networkSettingsWithEncryptedValues.WifiSettings?.Ssid != null)
            {
                networkSettings.WifiSettings.Ssid =
                    _cryptoService.Decrypt(networkSettingsWithEncryptedValues.WifiSettings.Ssid);
            }

            if (networkSettingsWithEncryptedValues.WifiSettings?.ProxySettings?.Password != null)
            {
                networkSettings.WifiSettings.ProxySettings.Password =
                    _cryptoService.Decrypt(networkSettingsWithEncryptedValues.WifiSettings.ProxySettings.Password);
            }

            if (networkSettingsWithEncryptedValues.WifiSettings?.ProxySettings?.User != null)
            {
                networkSettings.WifiSettings.ProxySettings.User =
                    _cryptoService.Decrypt(networkSettingsWithEncryptedValues.WifiSettings.ProxySettings.User);
            }

            return networkSettings;
        }

        private NetworkSettings Load()
        {
            try
            {
                // The crypto service's public key goes with the request, and the fields that come
                // back are decrypted with the same service.
                NetworkSettings networkSettingsEncrypted = _networkApiWrapper.GetVehicleNetworkSettings(_cryptoService.PublicKeyString);

                // Logged before decryption, so the dump shows the values as they came from the
                // API.
                Logger.Debug("NetworkSettings are loaded from DPAPI " + networkSettingsEncrypted.LazyDump());
                var networkSettings = DecryptNetworkSettings(networkSettingsEncrypted);
                Logger.Trace("NetworkSettings decrypted.");

                return networkSettings;
            }
            catch (NetworkApiException networkApiException)
            {
                // The fallback lives only in memory until a Save call pushes it back to the API.
                var fallbackConfig = new NetworkSettings
                {
                    LanSettings = new LanSettings
                    {
                        InterfaceSettings = new InterfaceSettings
                        {
                            IsAutomaticDnsEnabled = true,
                            IsDhcpEnabled = true,
                        },
                        ProxySettings = new ProxySettings()
                    },
                    WifiSettings = new WifiSettings()
                };
                Logger.Trace("Error getting NetworkSettings from DPAPI. Using fallback " + fallbackConfig.LazyDump(), networkApiException);
                return fallbackConfig;
            }
        }

        /// <summary>
        /// Without an RDS host an empty NetworkSettings is sent in place of the cache, while the
        /// in-memory edits stay and are still returned by the getters.
        /// </summary>
        private void Save()
        {
            if (!string.IsNullOrEmpty(_networkSettings.Value.LanSettings?.RdsFullyQualifiedHostName))
            {
                _networkApiWrapper.SetVehicleNetworkSettings(_networkSettings.Value);
            }
            else
            {
                _networkApiWrapper.SetVehicleNetworkSettings(new NetworkSettings());
            }
        }
    }
}
