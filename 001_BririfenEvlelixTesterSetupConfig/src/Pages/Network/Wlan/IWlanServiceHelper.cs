/*
 * Exposes one read-only flag telling whether the wlan service is running.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    public interface IWlanServiceHelper
    {
        bool IsWlanServiceRunning { get; }
    }
}
