/*
 * LAN settings add no members to the shared IPv4 and IPv6 base type.
 */
using System.Runtime.Serialization;
using System.Security;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class SettingsLan : SettingsIpv4Ipv6
    {
    }
}
