/*
 * Declares an asynchronous check of the vehicle network settings that yields a
 * VehicleNetworkTestingResult. It also exposes the last result and read-only data about the
 * Usb2Lan adapter: its IP settings, its IP address and its MAC address.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    public interface IVehicleNetworkTestingService
    {
        Usb2LanAdapterIpSettings AdapterSettings { get; }

        IPAddress IpAddress { get; }

        VehicleNetworkTestingResult LastResult { get; }

        PhysicalAddress MacAddress { get; }

        Task<VehicleNetworkTestingResult> CheckVehicleNetworkSettingsAsync();
    }

    /* ATTENTION: Do NOT change order of values! Order is used for comparison logic! */
    public enum VehicleNetworkTestingResult
    {
        /// <summary>
        /// Values are implicit, so Ok is 0, None is 1 and UnknownError is 2, up to
        /// RdsBadRequestError at 9; any comparison by value ranks Ok below every other outcome.
        /// </summary>
        Ok,
        None,
        UnknownError,
        Usb2LanAdapterNotFoundError,
        Usb2LanAdapterNotInstalledError,
        Usb2LanConfigurationError,
        RdsConnectionError,
        RdsConfigurationError,
        RdsNotFoundError,
        RdsBadRequestError,
    }
}
