/*
 * Lists the tabs of the network page, with Wlan as the default value 0, followed by Lan, Proxy and
 * Standard.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types
{
    public enum MainTabPageId
    {
        Wlan,
        Lan,
        Proxy,
        Standard
    }
}
