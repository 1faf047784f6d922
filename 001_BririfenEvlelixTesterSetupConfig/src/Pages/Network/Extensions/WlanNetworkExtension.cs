/*
 * Maps a network reported by the native WLAN layer to the page's WlanNetwork model. The signal
 * strength text is reduced to digits and parsed. Encryption and security are derived from the
 * cipher and authentication algorithm strings. The SSID is kept raw and also in decoded and
 * hexadecimal form, and a null, empty or NUL-containing SSID marks the network as hidden. A fresh
 * entry starts in state None, with key type None and an empty SecureString key.
 */
using System.Collections.Generic;
using System.Security;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Extensions
{
    public static class WlanNetworkExtension
    {
        public static Types.WlanNetwork Convert(this WlanNative.WlanNetwork network)
        {
            // The value is parsed once and reused both for the signal category and as the first
            // sample in the signal strength buffer.
            int signalStrength = ConvertSignalStrengthFromStringToInt(network.SignalStrength);
            return new Types.WlanNetwork
            {
                Encryption = StringExtension.ConvertEncryption(network.DefaultCipherAlgorithm),
                State = WlanConnectionState.None,
                KeyType = WlanKeyType.None,
                Security = StringExtension.SecurityFromEncryption(network.DefaultAuthAlgorithm),
                SignalStrength = Types.WlanNetwork.ConvertSignalStrengthFromInt(signalStrength),
                SignalStrengthBuffer = new List<int> { signalStrength },
                WlanSsid = network.SSID,
                DecodedSsid = Types.WlanNetwork.DecodeWlanSsid(network.SSID),
                HexSsid = Types.WlanNetwork.HexadecimalSsid(network.SSID),
                Key = new SecureString(),
                IsHidden = string.IsNullOrEmpty(network.SSID) || network.SSID.Contains("\0")
            };
        }

        private static int ConvertSignalStrengthFromStringToInt(string networkSignalStrength)
        {
            // int.Parse throws FormatException on text it can't parse, such as an empty result,
            // and OverflowException on values beyond int. Neither exception is caught here, so it
            // reaches the caller of Convert.
            return int.Parse(ValidationExtensionMethods.DeleteNonNumerical(networkSignalStrength));
        }
    }
}
