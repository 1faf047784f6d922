/*
 * String and SecureString extension checks for network settings: length limits for WLAN keys and
 * SSIDs, and regex checks for IPv4, hostnames, ports, proxy addresses, protocol prefixes and ASCII
 * or hex keys. It also offers a loopback-name check and a helper that strips non-digits. Every
 * regex check goes through the private IsValid with IgnoreCase, so a character class written in
 * one case also matches the other. Several patterns wrap their whole body in an optional group, so
 * an empty string matches them.
 */
using System.Net;
using System.Security;
using System.Text.RegularExpressions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    public static class ValidationExtensionMethods
    {
        private const int KeyLengthAsciiMax = 63;
        private const int KeyLengthAsciiMin = 8;
        private const int KeyLengthHex = 64;
        private const string LocalhostName = "localhost";
        private const int MaximalPort = 65535;
        /// <summary>
        /// Matches any run of non-digits, including empty runs. DeleteNonNumerical uses it to
        /// remove everything but 0-9, so "12a-3" becomes "123".
        /// </summary>
        private const string NonNumericalOnly = @"[^0-9]*";
        private const string NumericalOnly = @"^([0-9]*)$";
        private const string ProtocolRegex = "^[A-Za-z]+:\\/\\/.*$";
        private const int SsidLengthMax = 32;
        private const int SsidLengthMin = 1;
        /// <summary>
        /// Accepts 8 to 63 printable ASCII characters. Because the group is optional, an empty
        /// string also passes.
        /// </summary>
        private const string ValidAsciiKey = "^([0-9a-zA-Z !\"#$%&'()*+\\,\\-\\.\\/:;<=>?@\\[\\\\\\]^_`{|}~]{8,63})?$";
        private const string ValidHexKey = "^([0-9a-fA-F]{64})?$";
        /// <summary>
        /// Labels of letters and digits, with hyphens allowed only inside a label, joined by dots.
        /// "a-b.c" matches; "-a.c" and "a..c" do not.
        /// </summary>
        private const string ValidHostnamePattern = @"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$";
        /// <summary>
        /// Four dot-separated values from 0 to 255, with leading zeros allowed ("001"). The
        /// trailing ? lets an empty string match, which is why IsValidIpv4 rejects empty input
        /// separately.
        /// </summary>
        private const string ValidIpv4Pattern = @"^(((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?))?$";
        /// <summary>
        /// One to five digits with no leading zero, or a lone "0". A range check is still needed,
        /// because "99999" fits this pattern.
        /// </summary>
        private const string ValidPortPattern = @"^(([1-9][0-9]{0,4})|0)?$";
        private const string ValidProxyAddressPattern = @"^([a-zA-Z]+:\/\/)?([0-9a-zA-Z$\-\/_.+!*'(),]+)$";

        public static string DeleteNonNumerical(this string source)
        {
            return Replace(NonNumericalOnly, source, string.Empty);
        }

        public static bool IsLengthGreaterThanOrEqualAsciiMin(this string source)
        {
            return source.Length >= KeyLengthAsciiMin;
        }

        public static bool IsLengthGreaterThanOrEqualAsciiMin(this SecureString source)
        {
            return source.Length >= KeyLengthAsciiMin;
        }

        public static bool IsLengthLessThanOrEqualAsciiMax(this string source)
        {
            return source.Length <= KeyLengthAsciiMax;
        }

        public static bool IsLengthLessThanOrEqualAsciiMax(this SecureString source)
        {
            return source.Length <= KeyLengthAsciiMax;
        }

        /// <summary>
        /// Combines both bounds, so a key of 8 to 63 characters inclusive passes. Only a
        /// SecureString overload of this combined check exists.
        /// </summary>
        public static bool IsLengthValidAscii(this SecureString source)
        {
            return source.IsLengthGreaterThanOrEqualAsciiMin() && source.IsLengthLessThanOrEqualAsciiMax();
        }

        public static bool IsLengthValidHex(this string source)
        {
            return source.Length == KeyLengthHex;
        }

        public static bool IsLengthValidHex(this SecureString source)
        {
            return source.Length == KeyLengthHex;
        }

        public static bool IsLengthValidSsid(this string source)
        {
            // Counts UTF-16 characters, not encoded bytes, against the 1 to 32 range.
            return source.Length >= SsidLengthMin && source.Length <= SsidLengthMax;
        }

        public static bool IsLocalhost(this string source)
        {
            return string.Equals(source, IPAddress.Loopback.ToString(), System.StringComparison.OrdinalIgnoreCase) ||
                string.Equals(source, LocalhostName, System.StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsStartingWithAProtocol(this string uri)
        {
            return uri.IsValid(ProtocolRegex);
        }

        public static bool IsValidAsciiKey(this string source)
        {
            return source.IsValid(ValidAsciiKey);
        }

        public static bool IsValidHexKey(this string source)
        {
            return source.IsValid(ValidHexKey);
        }

        public static bool IsValidHostname(this string source)
        {
            return source.IsValid(ValidHostnamePattern);
        }

        public static bool IsValidIpv4(this string source)
        {
            // The null-or-empty guard is required, because the optional IPv4 pattern on its own
            // accepts "".
            return !string.IsNullOrEmpty(source) && source.IsValid(ValidIpv4Pattern);
        }

        public static bool IsValidNumerical(this string source)
        {
            return source.IsValid(NumericalOnly);
        }

        public static bool IsValidPort(this string source)
        {
            // The regex runs first, so int.Parse only sees up to five digits; "70000" passes the
            // pattern and is then rejected by the 65535 cap.
            return source.IsValid(ValidPortPattern) && int.Parse(source) <= MaximalPort;
        }

        public static bool IsValidProxyAddress(this string source)
        {
            return source.IsValid(ValidProxyAddressPattern);
        }

        private static bool IsValid(this string source, string pattern)
        {
            // Every pattern check uses IgnoreCase, so the separate a-f and A-F ranges in the key
            // patterns behave identically.
            return Regex.IsMatch(source, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        private static string Replace(string pattern, string source, string replaceString)
        {
            // Builds a new Regex without options on each call, unlike IsValid.
            var regex = new Regex(pattern);
            return regex.Replace(source, replaceString);
        }
    }
}
