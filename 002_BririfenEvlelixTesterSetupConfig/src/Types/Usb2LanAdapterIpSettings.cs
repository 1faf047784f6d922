using System.Net;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class Usb2LanAdapterIpSettings
    {
        public bool DhcpEnabled { get; set; }

        public bool DnsAutomatic { get; set; }

        public IPAddress DnsServer { get; set; }

        public IPAddress Gateway { get; set; }

        public IPAddress Ip { get; set; }

        public IPAddress Subnetmask { get; set; }
    }
}
