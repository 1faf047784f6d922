/*
 * Reports the update-server connection state, either asynchronously or synchronously for a given
 * host, sets the connector mode together with a host, and asynchronously returns settings adjusted
 * to that mode.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService
{
    public interface IXusService
    {
        Task<OnlineUpdateSettings> AdjustConfigurationInDependencyXusMode(OnlineUpdateSettings configuration);
        Task<XusConnectionState> GetXusConnectionState();
        XusConnectionState IsXentryUpdateServerAccessible(string requestHost);
        void SetXusConnectorMode(XusMode xusMode, string host);
    }
}
