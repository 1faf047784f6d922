namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Text;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
    using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

    /// <summary>
    ///     Represents a WlanNetwork
    /// </summary>
    public class WlanNetwork
    {
        #region Constants & Statics

        private const string ToStringIdentifierHex = "x2";

        private static readonly string InvalidConversionChar =
            System.Text.Encoding.UTF8.GetString(new byte[] { 239, 191, 189 });

        private static readonly int SignalStrengthBufferSize = Settings.Default.Network_Wlan_SignalStrength_BufferSize;

        private static readonly int SignalStrengthGood = Settings.Default.Network_Wlan_SignalStrength_Good;

        private static readonly int SignalStrengthNormal = Settings.Default.Network_Wlan_SignalStrength_Normal;

        private static readonly int SignalStrengthStrong = Settings.Default.Network_Wlan_SignalStrength_Strong;

        private static readonly int SignalStrengthWeak = Settings.Default.Network_Wlan_SignalStrength_Weak;

        /// <summary>
        ///     Gets a value which is used as SSID for a hidden network.
        /// </summary>
        public static string HiddenWlanSsid { get; } = Resources.Network_Hidden_Wlan_Ssid;

        #endregion

        #region C'tors

        /// <summary>
        ///     Initializes a new instance of <see cref="WlanNetwork"/>
        /// </summary>
        public WlanNetwork()
        {
            this.Encryption = WlanEncryption.None;
            this.State = WlanConnectionState.Disconnected;
            this.KeyType = WlanKeyType.None;
            this.Security = WlanSecurity.Open;
            this.SignalStrength = WlanSignalStrength.None;
            this.SignalStrengthBuffer = new List<int>();
            this.WlanSsid = string.Empty;
            this.DecodedSsid = string.Empty;
            this.HexSsid = string.Empty;
            this.Key = new SecureString();
            this.IsHidden = false;
        }

        /// <summary>
        ///     Initializes a new instance of <see cref="WlanNetwork"/> by using an already existing instance
        ///     of <see cref="WlanNetwork"/>.
        /// </summary>
        /// <param name="network">
        ///     The instance to be copied.
        /// </param>
        public WlanNetwork(WlanNetwork network)
        {
            this.Encryption = network.Encryption;
            this.State = network.State;
            this.Key = network.Key;
            this.KeyType = network.KeyType;
            this.Security = network.Security;
            this.SignalStrength = network.SignalStrength;
            this.SignalStrengthBuffer = new List<int>();
            foreach (int value in network.SignalStrengthBuffer)
            {
                this.SignalStrengthBuffer.Add(value);
            }

            this.WlanSsid = network.WlanSsid;
            this.DecodedSsid = network.DecodedSsid;
            this.HexSsid = network.HexSsid;
            this.IsHidden = network.IsHidden;
        }

        /// <summary>
        ///     Initializes a new instance of <see cref="WlanNetwork"/> by using an already existing instance
        ///     of <see cref="SettingsWlan"/>.
        /// </summary>
        /// <param name="settings">
        ///     The instance to be copied.
        /// </param>
        public WlanNetwork(SettingsWlan settings)
        {
            this.Encryption = settings.Encryption;
            this.State = settings.ConnectionState;
            this.KeyType = settings.KeyType;
            this.Security = settings.Security;
            this.SignalStrength = WlanSignalStrength.None;
            this.SignalStrengthBuffer = new List<int>() { 0 };
            this.WlanSsid = WlanNetwork.EncodeWlanSsid(settings.Ssid);
            this.DecodedSsid = settings.Ssid;
            this.HexSsid = string.Empty;
            this.Key = settings.Key;
            this.IsHidden = false;
        }

        #endregion

        #region Public properties

        /// <summary>
        ///     Gets or sets a value which specifies the decoded SSID.
        /// </summary>
        public string DecodedSsid { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the encryption.
        /// </summary>
        public WlanEncryption Encryption { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the hexadecimal SSID.
        /// </summary>
        public string HexSsid { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies whether the network is a hidden network.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the key.
        /// </summary>
        public SecureString Key { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies a type of a key.
        /// </summary>
        public WlanKeyType KeyType { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the security.
        /// </summary>
        public WlanSecurity Security { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the signal strength
        /// </summary>
        public WlanSignalStrength SignalStrength { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the signal strength buffer.
        /// </summary>
        public List<int> SignalStrengthBuffer { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the state.
        /// </summary>
        public WlanConnectionState State { get; set; }

        /// <summary>
        ///     Gets or sets a value which specifies the encoded SSID.
        /// </summary>
        public string WlanSsid { get; set; }

        #endregion

        #region Public methods
        public static string DecodeWlanSsid(string ssid)
        {
            // decode
            byte[] byteSsid = Encoding.Default.GetBytes(ssid);
            string decodedSsid = Encoding.UTF8.GetString(byteSsid);

            // check if there is any invalid character
            foreach (char character in decodedSsid)
            {
                if (character.ToString().Equals(InvalidConversionChar, StringComparison.Ordinal))
                {
                    // use the already encoded ssid
                    return ssid;
                }
            }

            return decodedSsid;
        }
        #endregion

        #region Public methods

        /// <summary>
        ///     The encoded SSID
        /// </summary>
        /// <param name="ssid">
        ///     The SSID to encode.
        /// </param>
        /// <returns>
        ///     The encoded SSID.
        /// </returns>
        public static string EncodeWlanSsid(string ssid)
        {
            // encode as UTF-8
            byte[] byteSsid = Encoding.UTF8.GetBytes(ssid);
            return Encoding.Default.GetString(byteSsid);
        }

        /// <summary>
        ///     Creates an instance of a hidden networking.
        /// </summary>
        /// <returns>
        ///     An instance of <see cref="WlanNetwork"/> which represents a hidden network.
        /// </returns>
        public static WlanNetwork GetHiddenNetwork()
        {
            return new WlanNetwork()
            {
                WlanSsid = HiddenWlanSsid,
                DecodedSsid = HiddenWlanSsid,
                IsHidden = true,
                Encryption = WlanEncryption.None,
                SignalStrength = WlanSignalStrength.Strong
            };
        }

        /// <summary>
        ///     Generates the hexadecimal SSID from the encoded one.
        /// </summary>
        /// <param name="ssid">
        ///     The encoded SSID.
        /// </param>
        /// <returns>
        ///     The hexadecimal SSID.
        /// </returns>
        public static string HexadecimalSsid(string ssid)
        {
            var stringBuilder = new StringBuilder();
            foreach (byte hexByte in Encoding.Default.GetBytes(ssid))
            {
                stringBuilder.Append(hexByte.ToString(WlanNetwork.ToStringIdentifierHex));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        ///     Determines whether the specified <see cref="Object"/> is equal to this <see cref="WlanNetwork"/>.
        /// </summary>
        /// <param name="obj">
        ///     The <see cref="Object"/> to compare with this <see cref="WlanNetwork"/>
        /// </param>
        /// <returns>
        ///     <see langword="true"/> if the <see cref="Object"/> is a <see cref="WlanNetwork"/> and equals
        ///     this <see cref="WlanNetwork"/> otherwise <see langword="false"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            WlanNetwork item = obj as WlanNetwork;
            if (null == item)
            {
                return false;
            }

            if (this.Security == item.Security
                && this.Encryption == item.Encryption)
            {
                if (this.WlanSsid.Equals(item.WlanSsid, System.StringComparison.Ordinal))
                {
                    return true;
                }

                if (this.DecodedSsid.Equals(item.DecodedSsid, System.StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     The hash code of this instance.
        /// </summary>
        /// <returns>
        ///     The hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The SSID is not part of the hash, since equality may match either the encoded or the decoded SSID.
            int hash = 17;
            hash += (this.Security.GetHashCode() * 19);
            hash += (this.Encryption.GetHashCode() * 23);
            return hash;
        }

        /// <summary>
        ///     Sets the signal strength from the current buffer.
        /// </summary>
        public void SetSignalStregthFromBuffer()
        {
            this.SignalStrength = this.GetSignalStregthFromBuffer();
        }
        #endregion
        #region Internal stuff

        internal static WlanSignalStrength ConvertSignalStrengthFromInt(int strengthInt)
        {
            WlanSignalStrength output;
            if (strengthInt > WlanNetwork.SignalStrengthStrong)
            {
                output = WlanSignalStrength.Strong;
            }
            else if (strengthInt > WlanNetwork.SignalStrengthGood)
            {
                output = WlanSignalStrength.Good;
            }
            else if (strengthInt > WlanNetwork.SignalStrengthNormal)
            {
                output = WlanSignalStrength.Normal;
            }
            else if (strengthInt > WlanNetwork.SignalStrengthWeak)
            {
                output = WlanSignalStrength.Weak;
            }
            else
            {
                output = WlanSignalStrength.None;
            }

            return output;
        }

        private WlanSignalStrength GetSignalStregthFromBuffer()
        {
            if (this.SignalStrengthBuffer.Count == 0)
            {
                return WlanSignalStrength.None;
            }

            while (this.SignalStrengthBuffer.Count > WlanNetwork.SignalStrengthBufferSize)
            {
                this.SignalStrengthBuffer.RemoveAt(0);
            }

            int result = 0;
            foreach (int value in this.SignalStrengthBuffer)
            {
                result += value;
            }

            result = result / this.SignalStrengthBuffer.Count;
            return WlanNetwork.ConvertSignalStrengthFromInt(result);
        }

        #endregion
    }
}
