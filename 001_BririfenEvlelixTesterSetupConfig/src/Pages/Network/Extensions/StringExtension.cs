/*
 * Turns text from WLAN profiles and configuration into enumeration values, and XML text into
 * objects. The cipher and authentication mappings fall back to a default member for unknown text.
 * The three configuration parsers instead throw a network exception tagged as a failed WLAN
 * configuration import.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Extensions
{
    public static class StringExtension
    {
        public static ConfigAssistServiceComponents.Types.WlanEncryption ConvertEncryption(
            this string cipherAlgorithm)
        {
            // Matching is exact and case-sensitive, so "ccmp", an unknown cipher or null all give
            // None.
            switch (cipherAlgorithm)
            {
                case "CCMP":
                    return ConfigAssistServiceComponents.Types.WlanEncryption.AES;
                case "TKIP":
                    return ConfigAssistServiceComponents.Types.WlanEncryption.TKIP;
                default:
                    return ConfigAssistServiceComponents.Types.WlanEncryption.None;
            }
        }

        public static T DeserializeXml<T>(this string source) where T : class
        {
            // The whole string is read as one document; malformed XML or a root element that does
            // not fit T makes Deserialize throw an InvalidOperationException.
            var serializer = new XmlSerializer(typeof(T));
            using (StringReader stream = new StringReader(source))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        public static WlanSecurity SecurityFromEncryption(this string authAlgorithm)
        {
            // Only the two PSK names are recognised, case-sensitively; any other value, including
            // null, maps to Open.
            switch (authAlgorithm)
            {
                case "WPA PSK":
                    return WlanSecurity.WPA;
                case "RSNA PSK":
                    return WlanSecurity.WPA2;
                default:
                    return WlanSecurity.Open;
            }
        }

        public static WlanEncryption WlanEncryptionFromConfigString(this string encryptionString)
        {
            // Parsing ignores letter case in member names; numeric text such as "1" also parses,
            // even to an undefined value, and names joined by commas are combined.
            if (!Enum.TryParse<WlanEncryption>(encryptionString, true, out var encryption))
            {
                throw new NetworkException(Resources.Common_Error, Resources.Network_Error_Wlan_ImportConfigFailed,
                    string.Empty, ErrorCode.Network_Wlan_ImportConfigFailed);
            }

            return encryption;
        }

        public static WlanKeyType WlanKeyTypeFromConfigString(this string keyTypeString)
        {
            // Same rules as the encryption parser: case-insensitive names, and a failed parse
            // raises the import error.
            if (!Enum.TryParse<WlanKeyType>(keyTypeString, true, out var keyType))
            {
                throw new NetworkException(Resources.Common_Error, Resources.Network_Error_Wlan_ImportConfigFailed,
                    string.Empty, ErrorCode.Network_Wlan_ImportConfigFailed);
            }

            return keyType;
        }

        public static WlanSecurity WlanSecurityFromConfigString(this string keyFormatString)
        {
            if (!Enum.TryParse<WlanSecurity>(keyFormatString, true, out var security))
            {
                throw new NetworkException(Resources.Common_Error, Resources.Network_Error_Wlan_ImportConfigFailed,
                    string.Empty, ErrorCode.Network_Wlan_ImportConfigFailed);
            }

            return security;
        }
    }
}
