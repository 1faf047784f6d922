/*
 * WLAN connection states; None is 0, so it is the value of any state left unset.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum WlanConnectionState
    {
        [EnumMember]
        None,

        [EnumMember]
        Connecting,

        [EnumMember]
        Connected,

        [EnumMember]
        Disconnected
    }
}
