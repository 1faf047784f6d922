/*
 * Wi-Fi connection settings. The conversion helpers neither fill nor copy any of these fields, so
 * they hold only values set elsewhere.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork
{
    public class WifiSettings
    {
        #region Properties

        public string Authentication { get; set; }

        public string Encryption { get; set; }

        public InterfaceSettings InterfaceSettings { get; set; }

        public string Password { get; set; }

        public ProxySettings ProxySettings { get; set; }

        public string RdsFullyQualifiedHostName { get; set; }

        public string Ssid { get; set; }

        #endregion
    }
}
