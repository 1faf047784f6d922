/*
 * Local LAN interface settings: DHCP and automatic DNS switches, plus DNS server, gateway, subnet
 * mask and host name as plain strings.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork
{
    public class InterfaceSettings
    {
        #region Properties

        public string DnsIpAddress { get; set; }

        public string FullyQualifiedHostName { get; set; }

        public string Gateway { get; set; }

        public bool IsAutomaticDnsEnabled { get; set; }

        public bool IsDhcpEnabled { get; set; }

        public string SubnetMask { get; set; }

        #endregion
    }
}
