/*
 * Proxy host, port and credentials for the LAN connection. Port is 0 when conversion found no
 * proxy settings.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork
{
    public class ProxySettings
    {
        #region Properties

        public string FullyQualifiedHostName { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        #endregion
    }
}
