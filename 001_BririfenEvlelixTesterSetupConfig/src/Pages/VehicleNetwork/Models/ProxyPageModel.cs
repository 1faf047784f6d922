/*
 * Backs the proxy tab of the vehicle network page. The proxy is either off, automatic (the proxy
 * of the network page, which the vehicle network service copies from the platform on Save) or
 * manual (address, port, user and password as entered). The vehicle network settings keep only
 * the proxy itself, so Init reads "automatic" back as "the kept proxy equals the network proxy".
 * Any notified change sets ConfigurationChanged until the next Init or Save.
 */
using System.Globalization;
using System.Security;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models
{
    public class ProxyPageModel : VehicleNetworkTabModel, IVehicleNetworkMvvm<ConfigVehicleNetworkProxy>
    {
        private static readonly ILog Logger = LogManager.GetLogger<ProxyPageModel>();

        private readonly IProxySettingsFactory _proxySettingsFactory;
        private readonly IVehicleNetworkService _vehicleNetworkService;
        private string _address;
        private bool _isAutomaticProxyEnabled;
        private bool _isProxyEnabled;
        private SecureString _password;
        private string _port;
        private string _user;

        public ProxyPageModel(IVehicleNetworkService vehicleNetworkService, IProxySettingsFactory proxySettingsFactory)
        {
            _vehicleNetworkService = vehicleNetworkService;
            _proxySettingsFactory = proxySettingsFactory;
        }

        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        public bool IsAutomaticProxyEnabled
        {
            get => _isAutomaticProxyEnabled;
            set
            {
                if (SetField(ref _isAutomaticProxyEnabled, value))
                {
                    OnPropertyChanged(nameof(IsManualProxyEnabled));
                }
            }
        }

        public bool IsConfiguredSuccessfully { get; set; }

        /// <summary>
        /// Manual only while the proxy is on, so that a switched-off proxy asks for no address.
        /// </summary>
        public bool IsManualProxyEnabled
        {
            get => IsProxyEnabled && !IsAutomaticProxyEnabled;
            set => IsAutomaticProxyEnabled = !value;
        }

        public bool IsProxyEnabled
        {
            get => _isProxyEnabled;
            set
            {
                if (SetField(ref _isProxyEnabled, value))
                {
                    OnPropertyChanged(nameof(IsManualProxyEnabled));
                }
            }
        }

        public SecureString Password
        {
            get => _password;
            set => SetField(ref _password, value);
        }

        public string Port
        {
            get => _port;
            set => SetField(ref _port, value);
        }

        public string User
        {
            get => _user;
            set => SetField(ref _user, value);
        }

        public ConfigVehicleNetworkProxy Export()
        {
            return new ConfigVehicleNetworkProxy
            {
                IsEnabled = IsProxyEnabled,
                IsAutomatic = IsAutomaticProxyEnabled,
                Address = Address,
                Port = Port,
                User = User,
                Password = Password.Decrypt()
            };
        }

        public void Import(object config)
        {
            var proxyConfig = (config as ConfigVehicleNetwork)?.Proxy;
            if (proxyConfig == null)
            {
                Logger.Warn("The imported vehicle network configuration holds no proxy part.");
                return;
            }

            IsProxyEnabled = proxyConfig.IsEnabled;
            IsAutomaticProxyEnabled = proxyConfig.IsAutomatic;
            Address = proxyConfig.Address;
            Port = proxyConfig.Port;
            User = proxyConfig.User;
            Password = proxyConfig.Password.Encrypt();
        }

        public void Init()
        {
            IsVehicleNetworkPageEnabled = _vehicleNetworkService.IsXusModeFull;

            var proxySettings = _vehicleNetworkService.GetLanProxySection();
            IsProxyEnabled = !string.IsNullOrEmpty(proxySettings.FullyQualifiedHostName);
            IsAutomaticProxyEnabled = !IsProxyEnabled || _vehicleNetworkService.NetworkProxyEqualsVehicleNetworkProxy();
            Address = proxySettings.FullyQualifiedHostName;
            Port = proxySettings.Port > 0 ? proxySettings.Port.ToString(CultureInfo.InvariantCulture) : string.Empty;
            User = proxySettings.User;
            Password = proxySettings.Password.Encrypt();
            ConfigurationChanged = false;
        }

        public void Save()
        {
            var proxySettings = _proxySettingsFactory.Create();
            if (IsManualProxyEnabled)
            {
                proxySettings.FullyQualifiedHostName = Address;
                proxySettings.Port = int.TryParse(Port, NumberStyles.Integer, CultureInfo.InvariantCulture, out var port) ? port : 0;
                proxySettings.User = User;
                proxySettings.Password = Password.Decrypt();
            }

            try
            {
                _vehicleNetworkService.SaveLanProxySection(proxySettings, IsProxyEnabled && IsAutomaticProxyEnabled);
            }
            catch (NetworkApiException ex)
            {
                throw new VehicleNetworkException(Resources.Common_Error, Resources.VehicleNetwork_Error_Save,
                    string.Empty, ErrorCode.VehicleNetwork_Error_Save_LanProxy_Failed, ex);
            }

            ConfigurationChanged = false;
        }

        public void SetProxyAutomatically()
        {
            IsAutomaticProxyEnabled = true;
        }

        public void SetProxyManually()
        {
            IsAutomaticProxyEnabled = false;
        }
    }
}
