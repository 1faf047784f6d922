/*
 * Adapter IP settings held as IPAddress objects rather than strings; the addresses start null, and
 * DhcpEnabled and DnsAutomatic start false.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class Usb2LanAdapterIpSettings
    {
        [DataMember]
        public bool DhcpEnabled { get; set; }

        [DataMember]
        public bool DnsAutomatic { get; set; }

        [DataMember]
        public IPAddress DnsServer { get; set; }

        [DataMember]
        public IPAddress Gateway { get; set; }

        [DataMember]
        public IPAddress Ip { get; set; }

        [DataMember]
        public IPAddress Subnetmask { get; set; }
    }
}
