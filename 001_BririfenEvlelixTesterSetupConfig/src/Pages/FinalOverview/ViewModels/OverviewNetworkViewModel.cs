/*
 * Holds the network settings shown on the final overview page as bindable properties, filled from
 * configuration objects by the three Import methods for LAN, proxy and WLAN. Each import turns one
 * configuration section into display values and assigns them through the property setters, which
 * raise PropertyChanged only when the value differs, so bound views refresh just for real changes.
 * The backend server part is handed to a child view model built once in the constructor from the
 * same dependencies. NetworkPageState is set from outside and no import touches it.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.ViewModels
{
    internal class OverviewNetworkViewModel : ViewModel
    {
        private string encryption;
        private bool isWlanConnected;
        private bool isWlanSecured;
        private bool isWlanSetUpManually;
        private string keyFormat;
        private string keyType;
        private IPInfo lanIPInfo;
        private bool lanIsManual;
        private PageState networkPageState;
        private ProxyInfo proxyInfo;
        private IPInfo wlanIPInfo;
        private bool wlanIsManual;
        private string wlanNetwork;

        /// <summary>
        /// Passes the backend server manager, mediator and message box service straight through to
        /// the child view model; this class keeps no reference to them itself.
        /// </summary>
        public OverviewNetworkViewModel(IBackendServerAvailabilityManager backendServerManager,
            IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService)
        {
            OverviewBackendServersViewModel = new OverviewBackendServersViewModel(backendServerManager,
                mediator, messageBoxService);
        }

        public string Encryption
        {
            get => encryption;
            set
            {
                // The static string.Equals with ordinal comparison accepts null on either side, so
                // setting null over null raises nothing, while null to an empty string does count
                // as a change.
                if (!string.Equals(encryption, value, StringComparison.Ordinal))
                {
                    encryption = value;
                    OnPropertyChanged(nameof(Encryption));
                }
            }
        }

        public bool IsWlanConnected
        {
            get => isWlanConnected;
            set
            {
                if (isWlanConnected != value)
                {
                    isWlanConnected = value;
                    OnPropertyChanged(nameof(IsWlanConnected));
                }
            }
        }

        public bool IsWlanSecured
        {
            get => isWlanSecured;
            set
            {
                if (isWlanSecured != value)
                {
                    isWlanSecured = value;
                    OnPropertyChanged(nameof(IsWlanSecured));
                }
            }
        }

        public bool IsWlanSetUpManually
        {
            get => isWlanSetUpManually;
            set
            {
                if (isWlanSetUpManually != value)
                {
                    isWlanSetUpManually = value;
                    OnPropertyChanged(nameof(IsWlanSetUpManually));
                }
            }
        }

        public string KeyFormat
        {
            get => keyFormat;
            set
            {
                if (!string.Equals(keyFormat, value, StringComparison.Ordinal))
                {
                    keyFormat = value;
                    OnPropertyChanged(nameof(KeyFormat));
                }
            }
        }

        public string KeyType
        {
            get => keyType;
            set
            {
                if (!string.Equals(keyType, value, StringComparison.Ordinal))
                {
                    keyType = value;
                    OnPropertyChanged(nameof(KeyType));
                }
            }
        }

        public IPInfo LanIPInfo
        {
            get => lanIPInfo;
            set
            {
                // When the current value is null the assignment and notification always happen,
                // even if the new value is null too; otherwise change detection rests on
                // IPInfo.Equals.
                if (lanIPInfo == null || !lanIPInfo.Equals(value))
                {
                    lanIPInfo = value;
                    OnPropertyChanged(nameof(LanIPInfo));
                }
            }
        }

        public bool LanIsManual
        {
            get => lanIsManual;
            set
            {
                if (lanIsManual != value)
                {
                    lanIsManual = value;
                    OnPropertyChanged(nameof(LanIsManual));
                }
            }
        }

        public PageState NetworkPageState
        {
            get => networkPageState;
            set
            {
                if (networkPageState != value)
                {
                    networkPageState = value;
                    OnPropertyChanged(nameof(NetworkPageState));
                }
            }
        }

        /// <summary>
        /// Get-only and set in the constructor, so bindings to the backend server section see one
        /// instance for this object's whole lifetime.
        /// </summary>
        public OverviewBackendServersViewModel OverviewBackendServersViewModel { get; }

        public ProxyInfo ProxyInfo
        {
            get => proxyInfo;
            set
            {
                // As with the IP setters, the first assignment over a null field always notifies;
                // after that ProxyInfo.Equals decides.
                if (proxyInfo == null || !proxyInfo.Equals(value))
                {
                    proxyInfo = value;
                    OnPropertyChanged(nameof(ProxyInfo));
                }
            }
        }

        public IPInfo WlanIPInfo
        {
            get => wlanIPInfo;
            set
            {
                if (wlanIPInfo == null || !wlanIPInfo.Equals(value))
                {
                    wlanIPInfo = value;
                    OnPropertyChanged(nameof(WlanIPInfo));
                }
            }
        }

        public bool WlanIsManual
        {
            get => wlanIsManual;
            set
            {
                if (wlanIsManual != value)
                {
                    wlanIsManual = value;
                    OnPropertyChanged(nameof(WlanIsManual));
                }
            }
        }
        public string WlanNetwork
        {
            get => wlanNetwork;
            set
            {
                if (!string.Equals(wlanNetwork, value, StringComparison.Ordinal))
                {
                    wlanNetwork = value;
                    OnPropertyChanged(nameof(WlanNetwork));
                }
            }
        }

        /// <summary>
        /// Reads only the address block chosen by IsIpv4 and ignores the other family. For example
        /// IsIpv4 true with Ipv4.IpAutomatic false gives LanIsManual true and an IPInfo built from
        /// the Ipv4 address, gateway and subnet mask.
        /// </summary>
        public void ImportNetworkLan(ConfigNetworkLocal local)
        {
            LanIsManual = local.IsIpv4 ? !local.Ipv4.IpAutomatic : !local.Ipv6.IpAutomatic;

            // With automatic addressing LanIPInfo is not cleared, so a value from an earlier
            // import stays in place.
            if (LanIsManual)
            {
                // For IPv6 the prefix length goes into the Subnetmask slot, so that field holds
                // either the IPv4 subnet mask or the IPv6 prefix length depending on the family.
                LanIPInfo = new IPInfo()
                {
                    Address = local.IsIpv4 ? local.Ipv4.Ip : local.Ipv6.Ip,
                    Gateway = local.IsIpv4 ? local.Ipv4.Gateway : local.Ipv6.Gateway,
                    Subnetmask = local.IsIpv4 ? local.Ipv4.Subnetmask : local.Ipv6.SubnetPrefixLength
                };
            }
        }

        public void ImportNetworkProxy(ConfigNetworkProxy proxy)
        {
            // The script is copied only when AutoScriptEnabled is set; otherwise the overview
            // shows an empty string rather than whatever script text the configuration still
            // holds.
            string autoScript = string.Empty;

            if (proxy.AutoScriptEnabled)
            {
                autoScript = proxy.AutoScript;
            }

            // A fresh ProxyInfo is built on every import, so whether PropertyChanged fires depends
            // on ProxyInfo.Equals against the previous instance. IsEnabled maps from
            // UseProxyForLocal and BypassList from Exceptions.
            ProxyInfo = new ProxyInfo()
            {
                AutoDetect = proxy.AutoSettingsEnabled,
                AutoScript = autoScript,
                IsEnabled = proxy.UseProxyForLocal,
                Address = proxy.ProxyAddress,
                Port = proxy.Port,
                User = proxy.User,
                Password = proxy.Password,
                BypassLocal = proxy.BypassProxy,
                BypassList = proxy.Exceptions
            };
        }

        public void ImportNetworkWlan(ConfigNetworkWifi wifi)
        {
            // The WLAN text and flags are copied as they are; each setter notifies only if its
            // value actually changed.
            WlanNetwork = wifi.Ssid;
            KeyType = wifi.KeyType;
            Encryption = wifi.Encryption;
            KeyFormat = wifi.KeyFormat;
            IsWlanConnected = wifi.IsConnected;
            IsWlanSetUpManually = wifi.IsSetUpManually;
            // Secured means connected with a non-blank password: a disconnected network, or a
            // connected one whose password is null, empty or whitespace, counts as unsecured.
            IsWlanSecured = wifi.IsConnected && !string.IsNullOrWhiteSpace(wifi.Password);

            // Same family selection and manual rule as the LAN import; with automatic addressing
            // WlanIPInfo keeps its previous value.
            WlanIsManual = wifi.IsIpv4 ? !wifi.Ipv4.IpAutomatic : !wifi.Ipv6.IpAutomatic;

            if (WlanIsManual)
            {
                WlanIPInfo = new IPInfo()
                {
                    Address = wifi.IsIpv4 ? wifi.Ipv4.Ip : wifi.Ipv6.Ip,
                    Gateway = wifi.IsIpv4 ? wifi.Ipv4.Gateway : wifi.Ipv6.Gateway,
                    Subnetmask = wifi.IsIpv4 ? wifi.Ipv4.Subnetmask : wifi.Ipv6.SubnetPrefixLength
                };
            }
        }
    }
}
