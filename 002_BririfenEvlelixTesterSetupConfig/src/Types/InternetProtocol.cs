/*
 * Chooses IPv4 or IPv6; Ipv4 is 0 and so is the value of any protocol field left unset.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public enum InternetProtocol
    {
        #region "Fields"

        [EnumMember]
        Ipv4,

        [EnumMember]
        Ipv6

        #endregion
    }
}
