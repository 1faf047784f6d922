/*
 * WLAN signal levels in rising order from None to Strong, so their numbers 0 to 4 compare by
 * strength.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum WlanSignalStrength
    {
        [EnumMember]
        None,

        [EnumMember]
        Weak,

        [EnumMember]
        Normal,

        [EnumMember]
        Good,

        [EnumMember]
        Strong
    }
}
