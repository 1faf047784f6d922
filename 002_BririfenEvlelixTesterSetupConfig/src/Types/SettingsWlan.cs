/*
 * WLAN settings that add SSID, key, security, encryption, key type, connection state and
 * manual-setup fields to the shared IP settings. Defaults are automatic setup, WPA2 with TKIP and
 * ASCII keys, empty SSIDs and empty SecureString keys.
 */
using System.Security;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class SettingsWlan : SettingsIpv4Ipv6
    {
        #region "Constructors"

        public SettingsWlan()
        {
        }

        /// <summary>
        /// Copies references, so the SecureString keys and SettingsIp objects are shared with the
        /// source; disposing Key on one instance disposes it for the other too.
        /// </summary>
        public SettingsWlan(SettingsWlan settingsWlan)
        {
            AutomaticSetup = settingsWlan.AutomaticSetup;
            ConnectionState = settingsWlan.ConnectionState;
            Protocol = settingsWlan.Protocol;
            Ipv4 = settingsWlan.Ipv4;
            Ipv6 = settingsWlan.Ipv6;
            Ssid = settingsWlan.Ssid;
            Key = settingsWlan.Key;
            ManualSsid = settingsWlan.ManualSsid;
            ManualKey = settingsWlan.ManualKey;
            Security = settingsWlan.Security;
            Encryption = settingsWlan.Encryption;
            KeyType = settingsWlan.KeyType;
            MacAddress = settingsWlan.MacAddress;
            IsSetUpManually = settingsWlan.IsSetUpManually;
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public bool AutomaticSetup { get; set; } = true;

        [DataMember]
        public WlanConnectionState ConnectionState { get; set; }

        [DataMember]
        public WlanEncryption Encryption { get; set; } = WlanEncryption.TKIP;

        /// <summary>
        /// Each instance starts with its own empty SecureString, so Key is never null unless it is
        /// assigned null.
        /// </summary>
        [DataMember]
        public SecureString Key { get; set; } = new SecureString();

        [DataMember]
        public WlanKeyType KeyType { get; set; } = WlanKeyType.ASCII;

        [DataMember]
        public SecureString ManualKey { get; set; } = new SecureString();

        [DataMember]
        public string ManualSsid { get; set; } = string.Empty;

        [DataMember]
        public WlanSecurity Security { get; set; } = WlanSecurity.WPA2;

        [DataMember]
        public string Ssid { get; set; } = string.Empty;

        [DataMember]
        public bool IsSetUpManually { get; set; }

        #endregion Properties
    }
}
