/*
 * Identifies the two tabs, Lan and Proxy, by positions 0 and 1.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Types
{
    public enum TabId
    {
        Lan, 
        Proxy
    }
}
