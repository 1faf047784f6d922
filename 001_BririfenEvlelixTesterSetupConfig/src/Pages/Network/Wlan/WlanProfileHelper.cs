/*
 * Converts between the app's WlanNetwork settings and the XML profile format for wireless
 * networks. CreateWlanProfileXmlString maps security, encryption and key type to their XML strings
 * through the private helper methods, then writes the whole profile with an XmlWriter, including
 * the decrypted key in clear text under keyMaterial. The reading methods walk a profile
 * forward-only with XmlReader, so they depend on element order: the SSID's name comes before
 * authentication, encryption and key type. SetWlanKeyInXmlString instead loads the whole document
 * to replace the key, and WlanKeyTypeFromKey classifies a key by its length.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    using System.IO;
    using System.Security;
    using System.Text;
    using System.Xml;
    using Common.Logging;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
    using ConfigAssistServices = Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

    /// <summary>
    /// Create/parse Wlan profiles.
    /// </summary>
    internal static class WlanProfileHelper
    {
        /// <summary>
        /// Key length bounds: 8 to 63 characters count as an ASCII passphrase and exactly 64 as a
        /// hexadecimal key, the pre-shared key lengths of WPA.
        /// </summary>
        private const int KeyLengthAsciiMax = 63;

        private const int KeyLengthAsciiMin = 8;

        private const int KeyLengthHex = 64;

        /// <summary>
        /// XML keyType values; KeyType writes them and WlanKeyTypeFromString maps them back, so the
        /// writing and reading sides share these spellings.
        /// </summary>
        private const string XmlKeyTypeStringNetworkKey = "networkKey";

        private const string XmlKeyTypeStringPassPhrase = "passPhrase";

        private const string XmlSecurityStringOpen = "open";

        private const string XmlSecurityStringWep = "WEP";

        private const string XmlSecurityStringWpa2Psk = "WPA2PSK";

        private const string XmlSecurityStringWpaPsk = "WPAPSK";

        private const string XmlStringAuthEncryption = "authEncryption";

        private const string XmlStringAuthentication = "authentication";

        private const string XmlStringAuto = "auto";

        private const string XmlStringConnectionMode = "connectionMode";

        private const string XmlStringConnectionType = "connectionType";

        private const string XmlStringEnableRandomization = "enableRandomization";

        private const string XmlStringEncryption = "encryption";

        private const string XmlStringEss = "ESS";

        private const string XmlStringFalse = "false";

        private const string XmlStringHex = "hex";

        private const string XmlStringKeyMaterial = "keyMaterial";

        private const string XmlStringKeyType = "keyType";

        private const string XmlStringMacRandomization = "MacRandomization";

        private const string XmlStringMsm = "MSM";

        private const string XmlStringName = "name";

        private const string XmlStringNonBroadcast = "nonBroadcast";

        /// <summary>
        /// Lowercase "none" is the XML value; "None" is what WlanEncryption.None.ToString() gives,
        /// which Encryption rewrites to the lowercase form.
        /// </summary>
        private const string XmlStringNone = "none";

        private const string XmlStringNoneCapital = "None";

        private const string XmlStringProtected = "protected";

        private const string XmlStringSecurity = "security";

        private const string XmlStringSharedKey = "sharedKey";

        private const string XmlStringSsid = "SSID";

        private const string XmlStringSsidConfig = "SSIDConfig";

        private const string XmlStringTrue = "true";

        /// <summary>
        /// Namespace of the profile root and its children; the v3 namespace below is used only for
        /// the MacRandomization element.
        /// </summary>
        private const string XmlStringUrlWlan1 = "http://www.microsoft.com/networking/WLAN/profile/v1";

        private const string XmlStringUrlWlan3 = "http://www.microsoft.com/networking/WLAN/profile/v3";

        private const string XmlStringUseOneX = "useOneX";

        private const string XmlStringWlanProfile = "WLANProfile";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(WlanProfileHelper));

        /// <summary>
        /// UTF-8 without a byte order mark, so the string decoded from the written bytes does not
        /// start with a BOM character ahead of the XML declaration.
        /// </summary>
        private static readonly Encoding Utf8WithoutBom = new UTF8Encoding(false);

        /// <summary>
        /// Create WlanProfileXmlString from WlanNetwork.
        /// </summary>
        /// <param name="wlanSettings">Wlan settings.</param>
        /// <returns>XML string representing Wlan Profile.</returns>
        public static string CreateWlanProfileXmlString(WlanNetwork wlanSettings)
        {
            // The profile name is the decoded SSID, while the SSID element keeps the raw WlanSsid;
            // the hex form is derived from the raw SSID when the settings carry none.
            var profileName = wlanSettings.DecodedSsid;
            var ssid = wlanSettings.WlanSsid;
            var hexSsid = wlanSettings.HexSsid;
            if (string.IsNullOrEmpty(hexSsid))
            {
                hexSsid = WlanNetwork.HexadecimalSsid(ssid);
            }

            var authentication = Authentication(wlanSettings.Security);
            var encryption = Encryption(wlanSettings.Encryption);
            var keyType = KeyType(wlanSettings.KeyType);

            // Do not use SecureString, XML naming does not allow to create secure XML!!! We have to call it "keyMaterial" and XML serialization will create clear text!!!
            // This string contains sensitive data and was not disposed correctly.
            string xmlString;
            using (var stream = new MemoryStream())
            {
                var xmlWriterSettings = new XmlWriterSettings()
                {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = Utf8WithoutBom,
                };
                using (var writer = XmlWriter.Create(stream, xmlWriterSettings))
                {
                    writer.WriteStartDocument();
                    // Elements written below the root without a namespace take on this default
                    // namespace.
                    writer.WriteStartElement(XmlStringWlanProfile, XmlStringUrlWlan1);
                    writer.WriteElementString(XmlStringName, profileName);
                    writer.WriteStartElement(XmlStringSsidConfig);
                    writer.WriteStartElement(XmlStringSsid);
                    writer.WriteElementString(XmlStringHex, hexSsid);
                    writer.WriteElementString(XmlStringName, ssid);
                    writer.WriteEndElement();
                    // nonBroadcast is emitted only for hidden networks; visible networks omit the
                    // element.
                    if (wlanSettings.IsHidden)
                    {
                        writer.WriteElementString(XmlStringNonBroadcast, XmlStringTrue);
                    }

                    // Closes SSIDConfig; the connection settings and MSM follow as its siblings
                    // under the root.
                    writer.WriteEndElement();
                    writer.WriteElementString(XmlStringConnectionType, XmlStringEss);
                    writer.WriteElementString(XmlStringConnectionMode, XmlStringAuto);
                    writer.WriteStartElement(XmlStringMsm);
                    writer.WriteStartElement(XmlStringSecurity);
                    writer.WriteStartElement(XmlStringAuthEncryption);
                    writer.WriteElementString(XmlStringAuthentication, authentication);
                    writer.WriteElementString(XmlStringEncryption, encryption);
                    writer.WriteElementString(XmlStringUseOneX, XmlStringFalse);
                    writer.WriteEndElement();
                    // A network whose encryption maps to "none" gets no sharedKey block, so its
                    // key is never decrypted or written. For AES with an ASCII key, the block
                    // holds keyType passPhrase, protected false and the plain key.
                    if (!encryption.Equals(XmlStringNone, System.StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteStartElement(XmlStringSharedKey);
                        writer.WriteElementString(XmlStringKeyType, keyType);
                        writer.WriteElementString(XmlStringProtected, XmlStringFalse);
                        var key = SecureStringHelper.Decrypt(wlanSettings.Key);
                        writer.WriteElementString(XmlStringKeyMaterial, key);
                        writer.WriteEndElement();
                    }

                    // Closes security and then MSM, so MacRandomization below becomes a direct
                    // child of the root, declared in the v3 namespace.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement(XmlStringMacRandomization, XmlStringUrlWlan3);
                    writer.WriteElementString(XmlStringEnableRandomization, XmlStringFalse);
                    // The root element is left open; disposing the writer at the end of the using
                    // block closes it and flushes everything into the stream.
                    writer.WriteEndElement();
                }

                // The stream is read only after the writer is disposed, because before that the
                // buffered XML may not have reached it.
                xmlString = Utf8WithoutBom.GetString(stream.ToArray());
            }

            return xmlString;
        }

        /// <summary>
        /// Creates a WlanProfile in which the given Key is contained in the "KeyMaterial". With this function the Profile can be used to save/create a Network.
        /// </summary>
        /// <param name="xmlString">Current WlanProfile as string.</param>
        /// <param name="keyWord">New key word to use for Wlan connection.</param>
        /// <returns>New XmlString for new WlanProfile.</returns>
        public static string SetWlanKeyInXmlString(string xmlString, string keyWord)
        {
            // Loads the full document so every keyMaterial node can be edited in place; a profile
            // without one comes back re-serialized with no key set.
            using (var readerXml = XmlReader.Create(new StringReader(xmlString)))
            {
                var doc = new XmlDocument();
                doc.Load(readerXml);
                // GetElementsByTagName matches on the qualified name, so unprefixed keyMaterial
                // elements in the default namespace are found.
                foreach (XmlNode node in doc.GetElementsByTagName(XmlStringKeyMaterial))
                {
                    node.InnerText = keyWord;
                }

                using (var sw = new StringWriter())
                {
                    using (var xw = XmlWriter.Create(sw))
                    {
                        doc.WriteTo(xw);
                        // The flush is needed because the string is taken before the writer is
                        // disposed; without it, buffered output could be missing.
                        xw.Flush();
                        return sw.GetStringBuilder().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Parse the SSID from the xml string.
        /// </summary>
        /// <param name="xmlString">Wlan Profile XML string.</param>
        /// <returns>Wlan SSID.</returns>
        public static string SsidFromXmlString(string xmlString)
        {
            var result = string.Empty;
            using (var reader = XmlReader.Create(new StringReader(xmlString)))
            {
                // Jumping to SSID first skips the profile's top-level name element, so the next
                // name read is the one inside SSID. If SSID is missing, the reader ends at end of
                // input, NodeType is None and an empty string is returned.
                reader.ReadToFollowing(XmlStringSsid);
                reader.ReadToFollowing(XmlStringName);
                if (reader.NodeType != XmlNodeType.None)
                {
                    result = reader.ReadElementContentAsString();
                    result = WlanNetwork.DecodeWlanSsid(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Parse the key from the xml string.
        /// </summary>
        /// <param name="xmlString">Wlan Profile XML string.</param>
        /// <returns>Wlan key.</returns>
        public static string WlanKeyFromXmlString(string xmlString)
        {
            var result = string.Empty;
            // A cheap substring test returns an empty key for blank input or a profile without
            // keyMaterial, before any parsing.
            if (string.IsNullOrWhiteSpace(xmlString) || !xmlString.Contains(XmlStringKeyMaterial))
            {
                return result;
            }

            // Malformed XML is logged and becomes an empty key instead of an exception; other
            // exception types still propagate.
            try
            {
                using (var reader = XmlReader.Create(new StringReader(xmlString)))
                {
                    reader.ReadToFollowing(XmlStringKeyMaterial);
                    if (reader.NodeType != XmlNodeType.None)
                    {
                        result = reader.ReadElementContentAsString();
                    }
                }
            }
            catch (XmlException ex)
            {
                Logger.Error($"Failed reading keyword from WlanProfile. Returning empty key! Cause: '{ex.Message}'");
                Logger.Debug($"StackTrace:{System.Environment.NewLine}{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// Determine the key type from the string.
        /// </summary>
        /// <param name="wlanKey">The wlan key.</param>
        /// <returns>The used WlanKeyType.</returns>
        /// <exception cref="NetworkException">Wlan key error.</exception>
        public static ConfigAssistServices.WlanKeyType WlanKeyTypeFromKey(SecureString wlanKey)
        {
            // Example: an empty key gives None, a 12-character key ASCII and a 64-character key
            // Hexadecimal, while a 5- or 70-character key reaches the throw below.
            if (SecureStringHelper.IsNullOrEmpty(wlanKey))
            {
                return ConfigAssistServices.WlanKeyType.None;
            }

            if ((wlanKey.Length >= KeyLengthAsciiMin) && (wlanKey.Length <= KeyLengthAsciiMax))
            {
                return ConfigAssistServices.WlanKeyType.ASCII;
            }

            if (wlanKey.Length == KeyLengthHex)
            {
                return ConfigAssistServices.WlanKeyType.Hexadecimal;
            }

            // Any length outside 8 to 63 and other than 64 ends here, with a localized message and
            // the invalid-keyword error code.
            throw new NetworkException(Resources.Common_Error, Resources.Network_Validation_Error_Invalid_Wlan_Key, Resources.Network_Validation_Hint_Invalid_Wlan_Key, ErrorCode.Network_Wlan_Invalid_Keyword);
        }

        /// <summary>
        /// Creates a <see cref="WlanNetwork"/> from a XmlString.
        /// </summary>
        /// <param name="xmlString">Xml string of a WlanProfile.</param>
        /// <returns>Network created from xml string.</returns>
        public static WlanNetwork WlanNetworkFromProfile(string xmlString)
        {
            // Only SSID, decoded SSID, security, encryption and key type are set from the XML;
            // every other property keeps what the constructor gives it.
            var wlanNetwork = new WlanNetwork();
            using (var reader = XmlReader.Create(new StringReader(xmlString)))
            {
                // The reads are strictly forward and in document order. If an element is missing,
                // ReadToFollowing runs to the end, every later lookup also fails, and those
                // properties keep their defaults. An open profile without sharedKey therefore
                // leaves KeyType untouched.
                reader.ReadToFollowing(XmlStringSsid);
                reader.ReadToFollowing(XmlStringName);
                if (reader.NodeType != XmlNodeType.None)
                {
                    wlanNetwork.WlanSsid = reader.ReadElementContentAsString();
                    wlanNetwork.DecodedSsid = WlanNetwork.DecodeWlanSsid(wlanNetwork.WlanSsid);
                }

                reader.ReadToFollowing(XmlStringAuthEncryption);
                reader.ReadToFollowing(XmlStringAuthentication);
                if (reader.NodeType != XmlNodeType.None)
                {
                    string security = reader.ReadElementContentAsString();
                    wlanNetwork.Security = WlanSecurityFromString(security);
                }

                // ReadElementContentAsString left the reader just past authentication, so this
                // finds its sibling encryption inside the same authEncryption.
                reader.ReadToFollowing(XmlStringEncryption);
                if (reader.NodeType != XmlNodeType.None)
                {
                    string encryption = reader.ReadElementContentAsString();
                    wlanNetwork.Encryption = WlanEncryptionFromString(encryption);
                }

                reader.ReadToFollowing(XmlStringSharedKey);
                reader.ReadToFollowing(XmlStringKeyType);
                if (reader.NodeType != XmlNodeType.None)
                {
                    string keyType = reader.ReadElementContentAsString();
                    wlanNetwork.KeyType = WlanKeyTypeFromString(keyType);
                }
            }

            return wlanNetwork;
        }

        /// <summary>
        /// Maps security to the XML authentication value; any value other than WPA, WPA2 and WEP,
        /// including Open, is written as "open".
        /// </summary>
        private static string Authentication(ConfigAssistServices.WlanSecurity security)
        {
            string result = security switch
            {
                ConfigAssistServices.WlanSecurity.WPA => XmlSecurityStringWpaPsk,
                ConfigAssistServices.WlanSecurity.WPA2 => XmlSecurityStringWpa2Psk,
                ConfigAssistServices.WlanSecurity.WEP => XmlSecurityStringWep,
                _ => XmlSecurityStringOpen,
            };
            return result;
        }

        /// <summary>
        /// Uses the enum member name as the XML value, e.g. AES gives "AES" and TKIP gives "TKIP",
        /// which WlanEncryptionFromString reads back; only None is lowercased.
        /// </summary>
        private static string Encryption(ConfigAssistServices.WlanEncryption wlanEncryption)
        {
            var result = wlanEncryption.ToString();
            if (result.Equals(XmlStringNoneCapital))
            {
                result = XmlStringNone;
            }

            return result;
        }

        /// <summary>
        /// ASCII keys are written as passPhrase and hexadecimal keys as networkKey; any other key
        /// type becomes "none".
        /// </summary>
        private static string KeyType(ConfigAssistServices.WlanKeyType wlanKeyType)
        {
            string keyType = wlanKeyType switch
            {
                ConfigAssistServices.WlanKeyType.ASCII => XmlKeyTypeStringPassPhrase,
                ConfigAssistServices.WlanKeyType.Hexadecimal => XmlKeyTypeStringNetworkKey,
                _ => XmlStringNone,
            };
            return keyType;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive; any value other than "TKIP" or "AES" maps to
        /// None.
        /// </summary>
        private static ConfigAssistServices.WlanEncryption WlanEncryptionFromString(string encryption)
        {
            var result = encryption switch
            {
                "TKIP" => ConfigAssistServices.WlanEncryption.TKIP,
                "AES" => ConfigAssistServices.WlanEncryption.AES,
                _ => ConfigAssistServices.WlanEncryption.None,
            };
            return result;
        }

        private static ConfigAssistServices.WlanKeyType WlanKeyTypeFromString(string keyType)
        {
            ConfigAssistServices.WlanKeyType result = keyType switch
            {
                XmlKeyTypeStringPassPhrase => ConfigAssistServices.WlanKeyType.ASCII,
                XmlKeyTypeStringNetworkKey => ConfigAssistServices.WlanKeyType.Hexadecimal,
                _ => ConfigAssistServices.WlanKeyType.None,
            };
            return result;
        }

        /// <summary>
        /// WPAPSK and WPA2PSK are matched in the switch and WEP after it; "open" and any unknown
        /// text map to Open. All comparisons are case-sensitive.
        /// </summary>
        private static ConfigAssistServices.WlanSecurity WlanSecurityFromString(string security)
        {
            ConfigAssistServices.WlanSecurity result = security switch
            {
                XmlSecurityStringWpaPsk => ConfigAssistServices.WlanSecurity.WPA,
                XmlSecurityStringWpa2Psk => ConfigAssistServices.WlanSecurity.WPA2,
                _ => ConfigAssistServices.WlanSecurity.Open,
            };
            if (security.Equals(XmlSecurityStringWep))
            {
                result = ConfigAssistServices.WlanSecurity.WEP;
            }

            return result;
        }
    }
}
