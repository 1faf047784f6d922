/*
 * Backs the LAN tab of the vehicle network page: the IP and DNS settings of the USB-to-LAN adapter.
 * Init reads them from the LAN interface section of the vehicle network settings, Save writes them
 * back there, and Export and Import map them to the vehicle network part of the configuration.
 * Any notified change sets ConfigurationChanged until the next Init or Save.
 */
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
    public class LanPageModel : VehicleNetworkTabModel, IVehicleNetworkMvvm<ConfigVehicleNetworkLan>
    {
        private static readonly ILog Logger = LogManager.GetLogger<LanPageModel>();

        private readonly IInterfaceSettingsFactory _interfaceSettingsFactory;
        private readonly IVehicleNetworkService _vehicleNetworkService;
        private readonly IVehicleNetworkTestingService _vehicleNetworkTestingService;
        private string _gateway;
        private string _ip;
        private bool _isAutomaticDns;
        private bool _isAutomaticIp;
        private bool _isConfiguredSuccessfully;
        private string _preferredDns;
        private string _subnet;

        public LanPageModel(IVehicleNetworkService vehicleNetworkService,
                            IInterfaceSettingsFactory interfaceSettingsFactory,
                            IVehicleNetworkTestingService vehicleNetworkTestingService)
        {
            _vehicleNetworkService = vehicleNetworkService;
            _interfaceSettingsFactory = interfaceSettingsFactory;
            _vehicleNetworkTestingService = vehicleNetworkTestingService;
        }

        public string Gateway
        {
            get => _gateway;
            set => SetField(ref _gateway, value);
        }

        public string Ip
        {
            get => _ip;
            set => SetField(ref _ip, value);
        }

        public bool IsAutomaticDns
        {
            get => _isAutomaticDns;
            set
            {
                if (SetField(ref _isAutomaticDns, value))
                {
                    OnPropertyChanged(nameof(IsManualDns));
                }
            }
        }

        public bool IsAutomaticIp
        {
            get => _isAutomaticIp;
            set
            {
                if (SetField(ref _isAutomaticIp, value))
                {
                    OnPropertyChanged(nameof(IsManualIp));
                }
            }
        }

        /// <summary>
        /// Set by the view model on Save. After a connection test the settings count as configured
        /// only while the test's last result is Ok or no result (the first two results).
        /// </summary>
        public bool IsConfiguredSuccessfully
        {
            get => _isConfiguredSuccessfully &&
                   (!IsRecentConnectionCheck || _vehicleNetworkTestingService.LastResult <= VehicleNetworkTestingResult.None);
            set => _isConfiguredSuccessfully = value;
        }

        public bool IsManualDns
        {
            get => !IsAutomaticDns;
            set => IsAutomaticDns = !value;
        }

        public bool IsManualIp
        {
            get => !IsAutomaticIp;
            set => IsAutomaticIp = !value;
        }

        public bool IsRecentConnectionCheck { get; set; }

        public string PreferredDns
        {
            get => _preferredDns;
            set => SetField(ref _preferredDns, value);
        }

        public string Subnet
        {
            get => _subnet;
            set => SetField(ref _subnet, value);
        }

        public ConfigVehicleNetworkLan Export()
        {
            return new ConfigVehicleNetworkLan
            {
                IpAutomatic = IsAutomaticIp,
                Ip = Ip,
                Subnetmask = Subnet,
                Gateway = Gateway,
                DnsAutomatic = IsAutomaticDns,
                DnsServer = PreferredDns
            };
        }

        public void Import(object config)
        {
            var lanConfig = (config as ConfigVehicleNetwork)?.Lan;
            if (lanConfig == null)
            {
                Logger.Warn("The imported vehicle network configuration holds no LAN part.");
                return;
            }

            IsAutomaticIp = lanConfig.IpAutomatic;
            Ip = lanConfig.Ip;
            Subnet = lanConfig.Subnetmask;
            Gateway = lanConfig.Gateway;
            IsAutomaticDns = lanConfig.DnsAutomatic;
            PreferredDns = lanConfig.DnsServer;
        }

        public void Init()
        {
            IsVehicleNetworkPageEnabled = _vehicleNetworkService.IsXusModeFull;

            var interfaceSettings = _vehicleNetworkService.GetLanInterfaceSection();
            IsAutomaticIp = interfaceSettings.IsDhcpEnabled;
            Ip = interfaceSettings.FullyQualifiedHostName;
            Subnet = interfaceSettings.SubnetMask;
            Gateway = interfaceSettings.Gateway;
            IsAutomaticDns = interfaceSettings.IsAutomaticDnsEnabled;
            PreferredDns = interfaceSettings.DnsIpAddress;
            ConfigurationChanged = false;
        }

        public void Save()
        {
            var interfaceSettings = _interfaceSettingsFactory.Create();
            interfaceSettings.IsDhcpEnabled = IsAutomaticIp;
            interfaceSettings.FullyQualifiedHostName = Ip;
            interfaceSettings.SubnetMask = Subnet;
            interfaceSettings.Gateway = Gateway;
            interfaceSettings.IsAutomaticDnsEnabled = IsAutomaticDns;
            interfaceSettings.DnsIpAddress = PreferredDns;

            try
            {
                _vehicleNetworkService.SaveLanInterfaceSection(interfaceSettings);
            }
            catch (NetworkApiException ex)
            {
                throw new VehicleNetworkException(Resources.Common_Error, Resources.VehicleNetwork_Error_Save,
                    string.Empty, ErrorCode.VehicleNetwork_Error_Save_LanIp_Failed, ex);
            }

            ConfigurationChanged = false;
        }

        public void SetPropertiesToAutomatic()
        {
            IsAutomaticIp = true;
            IsAutomaticDns = true;
        }

        public void SetPropertiesToManual()
        {
            IsAutomaticIp = false;
            IsAutomaticDns = false;
        }
    }
}
