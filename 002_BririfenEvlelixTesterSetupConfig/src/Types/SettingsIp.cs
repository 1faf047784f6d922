/*
 * Address settings for one protocol, kept as strings; defaults are automatic IP and DNS with empty
 * manual values, and SettingsIpv4Ipv6 uses it for both Ipv4 and Ipv6.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SettingsIp
    {
        #region "Properties"

        [DataMember]
        public string AlternativeDns { get; set; } = string.Empty;

        [DataMember]
        public bool DnsAutomatic { get; set; } = true;

        [DataMember]
        public string DnsServer { get; set; } = string.Empty;

        [DataMember]
        public string Gateway { get; set; } = string.Empty;

        [DataMember]
        public string Ip { get; set; } = string.Empty;

        [DataMember]
        public bool IpAutomatic { get; set; } = true;

        [DataMember]
        public string Subnetmask { get; set; } = string.Empty;

        #endregion
    }
}
