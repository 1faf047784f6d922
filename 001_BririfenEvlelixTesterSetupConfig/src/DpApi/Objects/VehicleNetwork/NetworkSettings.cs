/*
 * Root of the local vehicle network settings, holding the LAN and Wi-Fi parts.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork
{
    public class NetworkSettings
    {
        public LanSettings LanSettings { get; set; }
        public WifiSettings WifiSettings { get; set; }
    }
}
