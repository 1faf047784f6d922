/*
 * Base type for network settings that holds IPv4 and IPv6 settings, the MAC address and the active
 * protocol; both SettingsIp parts start as fresh default instances.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class SettingsIpv4Ipv6
    {
        #region "Constructors"

        public SettingsIpv4Ipv6()
        {
        }

        /// <summary>
        /// Copies references, so the copy shares its SettingsIp objects with the source; setting
        /// copy.Ipv4.Ip also changes source.Ipv4.Ip.
        /// </summary>
        public SettingsIpv4Ipv6(SettingsIpv4Ipv6 settings)
        {
            Ipv4 = settings.Ipv4;
            Ipv6 = settings.Ipv6;
            MacAddress = settings.MacAddress;
            Protocol = settings.Protocol;
        }

        #endregion
        #region "Properties"

        [DataMember]
        public SettingsIp Ipv4 { get; set; } = new SettingsIp();

        [DataMember]
        public SettingsIp Ipv6 { get; set; } = new SettingsIp();

        [DataMember]
        public string MacAddress { get; set; } = string.Empty;

        [DataMember]
        public InternetProtocol Protocol { get; set; }
        #endregion
    }
}
