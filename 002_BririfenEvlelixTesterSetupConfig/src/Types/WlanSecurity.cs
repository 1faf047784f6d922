/*
 * WLAN security modes; Open is 0 and the default for unset fields, and None is last, with value 4.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public enum WlanSecurity
    {
        #region Properties
        [EnumMember]
        Open,

        [EnumMember]
        WEP,

        [EnumMember]
        WPA,

        [EnumMember]
        WPA2,

        [EnumMember]
        None
        #endregion
    }
}
