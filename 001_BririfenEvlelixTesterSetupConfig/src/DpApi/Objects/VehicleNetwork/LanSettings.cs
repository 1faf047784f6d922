/*
 * Groups the LAN interface and proxy settings with the RDS host name. Either group can be null,
 * and converting back to the platform keeps it null.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork
{
    public class LanSettings
    {
        #region

        public InterfaceSettings InterfaceSettings { get; set; }

        public ProxySettings ProxySettings { get; set; }

        public string RdsFullyQualifiedHostName { get; set; }

        #endregion
    }
}
