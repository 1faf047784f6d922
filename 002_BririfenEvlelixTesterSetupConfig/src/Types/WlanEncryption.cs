/*
 * WLAN encryption types; None is 0, although SettingsWlan starts with TKIP.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public enum WlanEncryption
    {
        #region Properties
        [EnumMember]
        None,

        [EnumMember]
        TKIP,

        [EnumMember]
        AES
        #endregion
    }
}
