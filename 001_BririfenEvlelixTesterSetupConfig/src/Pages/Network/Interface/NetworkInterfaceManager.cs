/*
 * Finds the LAN, WLAN and USB-to-LAN adapters of this machine and reads their current addresses
 * and settings. The candidate adapters come from an XML file that is validated against a schema
 * and deserialized once, on first use. For LAN and WLAN, candidates are tried in priority order,
 * and the first hardware id that the registry helper maps to a network configuration id wins, with
 * vendor-based strings as a fallback; these ids are cached. USB-to-LAN ids are resolved through
 * the hardware detector on every access. Configuration ids are then matched against the system's
 * network interfaces to read IP and MAC data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security;
using System.Xml;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using SystemInterface.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    public class NetworkInterfaceManager : INetworkInterfaceManager
    {
        private static readonly ILog Logger = LogManager.GetLogger<NetworkInterfaceManager>();
        private static readonly string NetworkAdapterPath = Settings.Default.Network_Adapter_Path;
        private static readonly string NetworkAdapterSchemaPath = Settings.Default.Network_Adapter_ValidatingSchema;
        private readonly IFile _fileInstance;
        /// <summary>
        /// The lazy fields form a chain: a configuration id needs its hardware id, which needs the
        /// adapter list, so the first access to any of them may read and validate the file. In the
        /// default Lazy mode, an exception thrown by the factory is cached and rethrown on every
        /// later access, so a bad file stays an error for the life of this instance.
        /// </summary>
        private readonly Lazy<HardwareAdapterListDto> _hardwareAdapterList;
        private readonly IHardwareDetector _hardwareDetector;
        private readonly Lazy<string> _lanConfigurationId;
        private readonly Lazy<string> _lanHardwareId;
        private readonly INetworkRegistryHelper _networkRegistryHelper;
        private readonly Lazy<string> _wlanConfigurationId;
        private readonly Lazy<string> _wlanHardwareId;
        private readonly ISerializationService _xmlSerializationService;
        private readonly IXmlValidator _xmlValidator;

        public NetworkInterfaceManager(ISerializationService xmlSerializationService, INetworkRegistryHelper networkRegistryHelper, IFile fileInstance,
            IXmlValidator xmlValidator, IHardwareDetector hardwareDetector)
        {
            _xmlSerializationService = xmlSerializationService ?? throw new ArgumentNullException(nameof(xmlSerializationService));
            _networkRegistryHelper = networkRegistryHelper ?? throw new ArgumentNullException(nameof(networkRegistryHelper));
            _fileInstance = fileInstance ?? throw new ArgumentNullException(nameof(fileInstance));
            _xmlValidator = xmlValidator ?? throw new ArgumentNullException(nameof(xmlValidator));
            _hardwareDetector = hardwareDetector ?? throw new ArgumentNullException(nameof(hardwareDetector));

            _hardwareAdapterList = new
                Lazy<HardwareAdapterListDto>(
                    () =>
                    {
                        var hardwareAdapterListFromFile = LoadHardwareAdapterListFromFile();
                        return hardwareAdapterListFromFile;
                    });
            _wlanHardwareId = new Lazy<string>(() => GetInterfaceHardwareId(_hardwareAdapterList.Value.WlanAdapters));
            _lanHardwareId = new Lazy<string>(() => GetInterfaceHardwareId(_hardwareAdapterList.Value.LanAdapters));
            _wlanConfigurationId = new Lazy<string>(() => _networkRegistryHelper.GetNetworkConfigurationIdFromHardwareId(_wlanHardwareId.Value));
            _lanConfigurationId = new Lazy<string>(() => _networkRegistryHelper.GetNetworkConfigurationIdFromHardwareId(_lanHardwareId.Value));
        }

        public string LanConfigurationId => _lanConfigurationId.Value;

        public string LanHardwareId => _lanHardwareId.Value;

        /// <summary>
        /// Unlike the LAN and WLAN ids, these are not cached. Each read queries the hardware
        /// detector again, and this property first resolves the hardware id as well.
        /// </summary>
        public string Usb2LanConfigurationId => GetUsb2LanConfigurationId(Usb2LanHardwareId);

        public string Usb2LanHardwareId => GetUsb2LanHardwareId(_hardwareAdapterList.Value.Usb2LanAdapters);

        public string WlanConfigurationId => _wlanConfigurationId.Value;

        public string WlanHardwareId => _wlanHardwareId.Value;

        public SettingsLan GetCurrentLanSettings()
        {
            return GetCurrentInterfaceSettings<SettingsLan>(_lanConfigurationId.Value);
        }

        public SettingsLan GetCurrentUsb2LanSettings()
        {
            return GetCurrentInterfaceSettings<SettingsLan>(Usb2LanConfigurationId);
        }

        public SettingsWlan GetCurrentWlanSettings()
        {
            return GetCurrentInterfaceSettings<SettingsWlan>(_wlanConfigurationId.Value);
        }

        public NetworkInterface GetInterfaceById(string configurationId)
        {
            // The comparison ignores case. When no interface matches, this logs a warning and
            // returns null, and the callers below guard against that with null-conditional access.
            var currentInterface = NetworkInterface
                .GetAllNetworkInterfaces()
                .FirstOrDefault(networkIf => string.Equals(networkIf.Id, configurationId, StringComparison.OrdinalIgnoreCase));

            if (currentInterface == null)
            {
                Logger.Warn("No interfaces with the NetCfgInterfaceId \"" + configurationId + "\" were found!");
            }

            return currentInterface;
        }

        public IPAddress GetIpAddressFromNetCfgInterfaceId(string netCfgInterfaceId)
        {
            var netInterface = GetInterfaceById(netCfgInterfaceId);
            // Takes the first IPv4 unicast address and skips IPv6 ones. The result is null when
            // the interface is missing or has no IPv4 address.
            var address = netInterface?.GetIPProperties()
                .UnicastAddresses
                .FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork)
                ?.Address;

            Logger.Trace(m => m("Interface '{0}' has ip address '{1}'.", netCfgInterfaceId, address));

            return address;
        }

        public Usb2LanAdapterIpSettings GetUsb2LanAdapterSettingsFromNetCfgInterfaceId(string netCfgInterfaceId)
        {
            var netInterface = GetInterfaceById(netCfgInterfaceId);
            var properties = netInterface?.GetIPProperties();
            // Null means the interface was not found, as distinct from a found interface whose
            // settings are empty.
            if (properties == null)
            {
                return null;
            }

            Logger.Debug(m => m("Usb2Lan adapter DHCP lease time is '{0}'s.",
                properties.UnicastAddresses?.FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork)?.DhcpLeaseLifetime));
            // Ip and Subnetmask come from the same first IPv4 unicast entry, so they belong
            // together. Gateway and DNS are likewise the first IPv4 entries and are null when
            // there are none.
            var adapterSettings = new Usb2LanAdapterIpSettings
            {
                DhcpEnabled = properties.GetIPv4Properties().IsDhcpEnabled,
                DnsAutomatic = properties.IsDnsEnabled,
                DnsServer = properties.DnsAddresses.FirstOrDefault(u => u.AddressFamily == AddressFamily.InterNetwork),
                Gateway = properties.GatewayAddresses.FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork)?.Address,
                Ip = properties.UnicastAddresses.FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork)?.Address,
                Subnetmask = properties.UnicastAddresses.FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork)?.IPv4Mask
            };
            return adapterSettings;
        }

        public PhysicalAddress GetMacAddressFromNetCfgInterfaceId(string netCfgInterfaceId)
        {
            var address = GetInterfaceById(netCfgInterfaceId)?.GetPhysicalAddress();

            Logger.Trace(m => m("Interface '{0}' has mac address '{1}'.", netCfgInterfaceId, address));

            return address;
        }

        private string CreateVendorDeviceString(NetworkAdapter networkAdapter)
        {
            // Both parts are required, and a null return tells the caller that this form of id
            // cannot be built.
            if (networkAdapter.VendorId == null || networkAdapter.DeviceId == null)
            {
                return null;
            }

            // Example: Interface "USB", VendorId "ABCD" and DeviceId "1234" give
            // USB\VID_ABCD&DEV_1234.
            var hardwareId = networkAdapter.Interface +
                             "\\VID_" + networkAdapter.VendorId +
                             "&DEV_" + networkAdapter.DeviceId;
            return hardwareId;
        }

        private string CreateVendorProductString(NetworkAdapter networkAdapter)
        {
            if (networkAdapter.VendorId == null || networkAdapter.ProductId == null)
            {
                return null;
            }

            // Same form as the device string but with PID_, for example USB\VID_ABCD&PID_5678.
            var hardwareId = networkAdapter.Interface +
                             "\\VID_" + networkAdapter.VendorId +
                             "&PID_" + networkAdapter.ProductId;
            return hardwareId;
        }

        private T GetCurrentInterfaceSettings<T>(string interfaceConfigId) where T : SettingsIpv4Ipv6, new()
        {
            // When the interface is missing, a new T with no MAC or IPv4 data set is returned
            // rather than null.
            var data = new T();
            var netInterface = GetInterfaceById(interfaceConfigId);
            if (netInterface == null)
            {
                return data;
            }

            data.MacAddress = netInterface.GetPhysicalAddress().ToString();
            // IPv4 settings come from the registry helper by configuration id, not from the live
            // interface properties used for the MAC address.
            data.Ipv4 = Ipv4SettingsFromInterface(interfaceConfigId);
            return data;
        }

        private string GetFallbackHardwareId(List<NetworkAdapter> hardwareAdapterList)
        {
            // For each adapter, the vendor/product form is tried before the vendor/device form.
            // The first string the registry maps to a configuration id is returned, and null is
            // returned when none match.
            foreach (var networkAdapter in hardwareAdapterList)
            {
                var hardwareId = CreateVendorProductString(networkAdapter);
                var findGuid = _networkRegistryHelper.GetNetworkConfigurationIdFromHardwareId(hardwareId);
                if (findGuid != null)
                {
                    return hardwareId;
                }

                hardwareId = CreateVendorDeviceString(networkAdapter);
                findGuid = _networkRegistryHelper.GetNetworkConfigurationIdFromHardwareId(hardwareId);
                if (findGuid != null)
                {
                    return hardwareId;
                }
            }

            return null;
        }

        private string GetInterfaceHardwareId(List<HardwareAdapterDto> hardwareAdapterList)
        {
            // A null list becomes an empty one, which ends in a null hardware id. Only HardwareId
            // and Priority are copied. OrderBy is stable, so adapters with equal priority keep
            // their file order.
            var adapterList = hardwareAdapterList?.OrderBy(i => i.Priority)?.Select(x => new NetworkAdapter
            {
                HardwareId = x.HardwareId,
                Priority = x.Priority
            })?.ToList() ?? new List<NetworkAdapter>();

            return GetValidHardwareIdFromList(adapterList);
        }

        private string GetUsb2LanConfigurationId(string hardwarId)
        {
            var netInterface = _hardwareDetector.GetNetCfgIntefaceIdFromHardwareId(hardwarId);
            // Wraps the detector's id in braces, so ABC becomes {ABC}. A null id yields "{}",
            // which GetInterfaceById will not match to any interface.
            var interfaceConfigId = $"{{{netInterface}}}";
            Logger.Trace("Usb2Lan adapter has NetCfgInterfaceId '" + interfaceConfigId + "'.");
            return interfaceConfigId;
        }

        private string GetUsb2LanHardwareId(List<HardwareAdapterDto> hardwareAdapterList)
        {
            // Candidates are tried from the lowest priority value up, and the first one the
            // detector resolves wins. A null list or no hit gives null.
            string findHardwareId = hardwareAdapterList?
                .OrderBy(i => i.Priority)
                .FirstOrDefault(hardwareAdapter => _hardwareDetector.GetNetCfgIntefaceIdFromHardwareId(hardwareAdapter.HardwareId) != null)
                ?.HardwareId;
            if (findHardwareId != null)
            {
                Logger.Trace("Usb2Lan adapter '" + findHardwareId + "' found.");
            }

            return findHardwareId;
        }

        private string GetValidHardwareIdFromList(List<NetworkAdapter> hardwareAdapterList)
        {
            // The first pass uses the hardware ids exactly as listed in the file. The built vendor
            // strings are tried only if none of those ids maps to a configuration id.
            var hardwareId = hardwareAdapterList
                .FirstOrDefault(hardwareAdapter => _networkRegistryHelper.GetNetworkConfigurationIdFromHardwareId(hardwareAdapter.HardwareId) != null)?.HardwareId;
            return hardwareId ?? GetFallbackHardwareId(hardwareAdapterList);
        }

        private SettingsIp Ipv4SettingsFromInterface(string interfacConfigId)
        {
            return _networkRegistryHelper.GetIpSettingsForHardwareId(interfacConfigId);
        }

        private HardwareAdapterListDto LoadHardwareAdapterListFromFile()
        {
            try
            {
                // Validation runs before reading, so only schema-valid content reaches the
                // deserializer.
                _xmlValidator.Validate(NetworkAdapterPath, NetworkAdapterSchemaPath);
                var contentStringFromValidatedFile = _fileInstance.ReadAllText(NetworkAdapterPath);
                var hardwareAdapterListDto = _xmlSerializationService.Deserialize<HardwareAdapterListDto>(contentStringFromValidatedFile);
                Logger.Trace("HardwareAdapterList from file '" + NetworkAdapterPath + "' is valid. " + hardwareAdapterListDto.LazyDump());
                return hardwareAdapterListDto;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is XmlException || ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is SecurityException)
            {
                // Only the exception types listed in the filter reach this point. They are wrapped
                // with the file path in the message and the original as the inner exception; any
                // other exception passes through unchanged.
                var message = string.Format(Resources.Network_Error_HardwareAdaptersFile_Invalid, NetworkAdapterPath);
                throw new
                    NetworkException(Resources.Common_Error, message,
                                     string.Empty, Core.ErrorCode.Network_HardwareAdaptersFile_Invalid, ex);
            }
        }
    }
}
