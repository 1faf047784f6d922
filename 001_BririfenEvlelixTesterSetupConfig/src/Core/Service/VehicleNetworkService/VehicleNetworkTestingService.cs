/*
 * Checks whether the USB-to-LAN adapter can reach the configured RDS and reports a
 * VehicleNetworkTestingResult. The check finds the adapter, reads its MAC address, and applies the
 * stored LAN interface settings to it. It then builds the RDS test URI, waits with retries for a
 * non-zero IP address, and sends an HTTP request with that address. Each step has its own error
 * result, and exceptions are mapped to results instead of being thrown. The last result and the
 * adapter's IP, MAC and settings are kept in properties for later reads.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;

using Polly;
using Polly.Retry;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    public class VehicleNetworkTestingService : IVehicleNetworkTestingService
    {
        private static readonly Common.Logging.ILog logger = Common.Logging.LogManager.GetLogger<VehicleNetworkTestingService>();
        private readonly IHttpWebRequestFactory _httpWebRequestFactory;
        private readonly IConfigAssistServiceHelper _configAssistServiceHelper;
        private readonly INetworkInterfaceManager _networkInterfaceManager;
        private readonly Lazy<RetryPolicy> _retryPolicyGetUsb2LanIpAdress;
        private readonly IVehicleNetworkService _vehicleNetworkService;

        private readonly IPAddress _emptyIpAddress = new IPAddress(new byte[4]);
        /// <summary>
        /// Five retries after the first try, so up to six reads of the adapter address.
        /// </summary>
        private readonly int _maxRetriesForDhcp = 5;
        private readonly double _retryAttempForDhcpInMilliSeconds = 1500;
        /// <summary>
        /// Port and path of the test URI come from application settings; the host comes from the
        /// stored RDS section.
        /// </summary>
        private readonly int _rdsCheckPort = Properties.Settings.Default.VehicleNetworkCheckRdsUriPort;
        private readonly string _rdsCheckPath = Properties.Settings.Default.VehicleNetworkCheckRdsUriPath;

        public VehicleNetworkTestingService(
            IHttpWebRequestFactory httpWebRequestFactory,
            IConfigAssistServiceHelper configAssistServiceHelper,
            INetworkInterfaceManager networkInterfaceManager,
            IVehicleNetworkService vehicleNetworkService)
        {
            _httpWebRequestFactory =
                httpWebRequestFactory ?? throw new ArgumentNullException(nameof(httpWebRequestFactory));
            _configAssistServiceHelper = configAssistServiceHelper ??
                                         throw new ArgumentNullException(nameof(configAssistServiceHelper));
            _networkInterfaceManager = networkInterfaceManager ??
                                       throw new ArgumentNullException(nameof(networkInterfaceManager));
            _vehicleNetworkService = vehicleNetworkService ?? throw new ArgumentNullException(nameof(vehicleNetworkService));

            // Waits double from 1500 ms: 1500, 3000, 6000, 12000 and 24000 ms, up to 46.5 s in
            // total before giving up.
            _retryPolicyGetUsb2LanIpAdress = new Lazy<RetryPolicy>(() => Policy
                .Handle<NetworkInformationException>()
                .WaitAndRetry(_maxRetriesForDhcp,
                    retryAttempt => TimeSpan.FromMilliseconds(_retryAttempForDhcpInMilliSeconds * Math.Pow(2, retryAttempt - 1))));
        }

        public Usb2LanAdapterIpSettings AdapterSettings { get; private set; }

        public IPAddress IpAddress { get; private set; }

        public PhysicalAddress MacAddress { get; private set; }

        /// <summary>
        /// Starts at None and changes only when CheckVehicleNetworkSettingsAsync finishes.
        /// </summary>
        public VehicleNetworkTestingResult LastResult { get; private set; } = VehicleNetworkTestingResult.None;

        public async Task<VehicleNetworkTestingResult> CheckVehicleNetworkSettingsAsync()
        {
            // The inner check catches every exception, so LastResult is set on each completed
            // call.
            var result = await CheckVehicleNetworkSettings();
            LastResult = result;
            return result;
        }

        private async Task<VehicleNetworkTestingResult> CheckVehicleNetworkSettings()
        {
            try
            {
                string usb2LanHardwareId = _networkInterfaceManager.Usb2LanHardwareId;
                // Missing hardware id means the adapter is not present; missing configuration id
                // means it is present but not installed.
                if (usb2LanHardwareId == null)
                {
                    return VehicleNetworkTestingResult.Usb2LanAdapterNotFoundError;
                }

                string usb2LanNetCfgId = _networkInterfaceManager.Usb2LanConfigurationId;
                if (usb2LanNetCfgId == null)
                {
                    return VehicleNetworkTestingResult.Usb2LanAdapterNotInstalledError;
                }
                // Read before the settings are applied, so MacAddress is set even when a later
                // step fails.
                MacAddress = GetUsb2LanMacAddress();

                // Runs before the URI check, so the adapter gets the stored settings even when the
                // RDS host turns out to be unusable.
                SetIpSettingsToAdapter(usb2LanNetCfgId, usb2LanHardwareId);

                // A null URI comes from a failed build in GenerateRdsTestUri and is reported as a
                // configuration error.
                Uri testUri = GenerateRdsTestUri();
                if (testUri == null)
                {
                    return VehicleNetworkTestingResult.RdsConfigurationError;
                }

                // Blocks the async method with the retry waits until an address appears or all
                // retries are used.
                IpAddress = GetUsb2LanIpAddress();
                if (IpAddress == null)
                {
                    return VehicleNetworkTestingResult.Usb2LanConfigurationError;
                }

                // Stored for callers only; the request below does not use it.
                AdapterSettings = _networkInterfaceManager.GetUsb2LanAdapterSettingsFromNetCfgInterfaceId(_networkInterfaceManager.Usb2LanConfigurationId);

                // The adapter's address goes to the factory together with the URI.
                var request = _httpWebRequestFactory.Create(testUri, IpAddress);
                logger.Trace($"Create done.");
                // Only 200, 404 and 400 have their own results; every other status counts as a
                // connection error.
                using (var response = (HttpWebResponse)await request.GetResponseAsync())
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return VehicleNetworkTestingResult.Ok;

                    case HttpStatusCode.NotFound:
                        return VehicleNetworkTestingResult.RdsNotFoundError;

                    case HttpStatusCode.BadRequest:
                        return VehicleNetworkTestingResult.RdsBadRequestError;

                    default:
                        return VehicleNetworkTestingResult.RdsConnectionError;
                }
            }
            catch (WebException webException)
            {
                logger.Warn("Error while getting response from RDS.", webException);
                // Of the web errors, only a protocol error carrying a 404 response gets its own
                // result; timeouts and failed connections become RdsConnectionError.
                if (webException.Status == WebExceptionStatus.ProtocolError &&
                    ((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.NotFound)
                {
                    return VehicleNetworkTestingResult.RdsNotFoundError;
                }

                return VehicleNetworkTestingResult.RdsConnectionError;
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // InvalidOperationException and ConfigAssistServiceException both map to an
                // adapter configuration error.
                logger.Warn("Error while rebinding ip address to interfaces.", invalidOperationException);
                return VehicleNetworkTestingResult.Usb2LanConfigurationError;
            }
            catch (ConfigAssistServiceException configAssistServiceException)
            {
                logger.Warn("Error while setting local interfaces.", configAssistServiceException);
                return VehicleNetworkTestingResult.Usb2LanConfigurationError;
            }
            catch (Exception e)
            {
                // Catch-all so that the async check always completes with a result.
                logger.Warn($"Unknown error occured while checking vehicleNetworkSettings to check RDS.", e);
                return VehicleNetworkTestingResult.UnknownError;
            }
        }

        private Uri GenerateRdsTestUri()
        {
            try
            {
                // A missing RDS section gives an empty host here; UriBuilder uses the http scheme
                // by default.
                string rdsAddress = _vehicleNetworkService?.GetLanRdsSection();
                return new UriBuilder
                {
                    Host = rdsAddress,
                    Port = _rdsCheckPort,
                    Path = _rdsCheckPath
                }.Uri;
            }
            catch (Exception e) when (e is ArgumentException || e is UriFormatException)
            {
                // Only argument and URI format errors from the build are caught; they turn into a
                // null URI.
                logger.Warn($"Error while generating RDS uri.", e);
                return null;
            }
        }

        private IPAddress GetUsb2LanIpAddress()
        {
            logger.Trace($"GetUsb2LanIpAddress started.");

            IPAddress ipAddress = null;
            try
            {
                // The lambda re-reads the configuration id on each attempt, and a missing or zero
                // address throws so that the policy retries.
                ipAddress = _retryPolicyGetUsb2LanIpAdress.Value.Execute(() =>
                {
                    string usb2LanNetCfgId = _networkInterfaceManager.Usb2LanConfigurationId;
                    var ip = _networkInterfaceManager.GetIpAddressFromNetCfgInterfaceId(usb2LanNetCfgId);
                    if (ip == null || Equals(ip, _emptyIpAddress))
                    {
                        logger.Trace($"Usb2Lan interface ip address is null or 0.0.0.0");
                        throw new NetworkInformationException();
                    }

                    return ip;
                });
            }
            catch (NetworkInformationException)
            {
                // After the last retry the exception ends here and the method returns null, which
                // the caller reports as Usb2LanConfigurationError.
                logger.Trace($"Error gettting Usb2Lan interface ip address");
            }

            return ipAddress;
        }

        private PhysicalAddress GetUsb2LanMacAddress()
        {
            string usb2LanNetCfgId = _networkInterfaceManager.Usb2LanConfigurationId;
            return _networkInterfaceManager.GetMacAddressFromNetCfgInterfaceId(usb2LanNetCfgId);
        }

        private void SetIpSettingsToAdapter(string usb2LanNetCfgId, string usb2LanHardwareId)
        {
            var vehicleNetworkInterfaceSettings = _vehicleNetworkService.GetLanInterfaceSection();

            // Copies the stored LAN interface section field by field into IPv4 settings; the
            // stored host name field becomes the static IP.
            var adapterIpSettings = new SettingsIpv4Ipv6
            {
                Ipv4 = new SettingsIp
                {
                    Ip = vehicleNetworkInterfaceSettings.FullyQualifiedHostName,
                    DnsAutomatic = vehicleNetworkInterfaceSettings.IsAutomaticDnsEnabled,
                    DnsServer = vehicleNetworkInterfaceSettings.DnsIpAddress,
                    Gateway = vehicleNetworkInterfaceSettings.Gateway,
                    IpAutomatic = vehicleNetworkInterfaceSettings.IsDhcpEnabled,
                    Subnetmask = vehicleNetworkInterfaceSettings.SubnetMask,
                },
                Protocol = InternetProtocol.Ipv4
            };
            // Failures here come back as ConfigAssistServiceException and map to
            // Usb2LanConfigurationError in the caller.
            _configAssistServiceHelper.SaveIpSettings(usb2LanNetCfgId, usb2LanHardwareId, adapterIpSettings);
        }
    }
}
