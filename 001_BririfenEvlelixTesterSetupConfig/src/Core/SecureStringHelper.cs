using System.Net;
using System.Security;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Helper to encrypt/decrypt strings as SecureString
    /// </summary>
    public static class SecureStringHelper
    {
        /// <summary>
        /// Decrypts the specified secure string value.
        /// </summary>
        /// <param name="secureStringValue">The secure string value.</param>
        /// <returns></returns>
        public static string Decrypt(this SecureString secureStringValue)
        {
            var decryptedString = string.Empty;
            if (IsNullOrEmpty(secureStringValue)) return decryptedString;
            var networkCredential = new NetworkCredential(string.Empty, secureStringValue);
            decryptedString = networkCredential.Password;

            return decryptedString;
        }

        /// <summary>
        /// Encrypts the specified string value.
        /// </summary>
        /// <param name="stringValue">The string value.</param>
        /// <returns></returns>
        public static SecureString Encrypt(this string stringValue)
        {
            var secureString = new SecureString();

            if (string.IsNullOrEmpty(stringValue)) return secureString;
            foreach (var letter in stringValue) secureString.AppendChar(letter);

            return secureString;
        }

        /// <summary>
        /// Determines whether [is null or empty] [the specified secure string value].
        /// </summary>
        /// <param name="secureStringValue">The secure string value.</param>
        /// <returns>
        ///   <c>true</c> if [is null or empty] [the specified secure string value]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty(this SecureString secureStringValue)
        {
            return secureStringValue == null || secureStringValue.Length == 0;
        }
    }
}
