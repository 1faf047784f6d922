/*
 * Declares two Sanitize overloads, one for vehicle network interface settings and one for proxy
 * settings, each returning a settings object of the same type it takes.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    public interface ISanitizer
    {
        InterfaceSettings Sanitize(InterfaceSettings inputSettings);

        ProxySettings Sanitize(ProxySettings inputSettings);
    }
}
