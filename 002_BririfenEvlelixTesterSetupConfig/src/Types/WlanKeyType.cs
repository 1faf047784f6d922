/*
 * WLAN key formats; None is the zero default, while SettingsWlan starts with ASCII.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public enum WlanKeyType
    {
        [EnumMember]
        None,

        [EnumMember]
        ASCII,

        [EnumMember]
        Hexadecimal
    }
}
