namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Security;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

    /// <summary>
    ///     Represents a validation rule to check a ascii or hex key of WLAN.
    /// </summary>
    public class WlanKeywordValidationRule : ValidationRule, IValidatonRule
    {
        #region Public methods

        /// <summary>
        ///     When derived in a class, performs validation checks on a <paramref name="value"/>.
        /// </summary>
        /// <param name="value">
        ///     The value from the binding target to check.
        /// </param>
        /// <param name="cultureInfo">
        ///     The culture to use in this rule.
        /// </param>
        /// <returns>
        ///     A System.Windows.Controls.ValidationRule object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string;
            if (string.IsNullOrEmpty(data))
            {
                return ValidationResult.ValidResult;
            }
            else if (data.IsValidAsciiKey() || data.IsValidHexKey())
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, Resources.Network_Validation_Hint_Invalid_Wlan_Key);
            }
        }

        /// <summary>
        ///     Validates the key length of the specified key.
        /// </summary>
        /// <param name="keyword">
        ///     The Keyword
        /// </param>
        /// <param name="keyType">
        ///     The key type.
        /// </param>
        /// <returns>
        ///     A <see cref="ValidationResult"/> containing the result of the check.
        /// </returns>
        public ValidationResult ValidateKeyLength(SecureString keyword, WlanKeyType keyType)
        {
            if (SecureStringHelper.IsNullOrEmpty(keyword))
            {
                return ValidationResult.ValidResult;
            }

            if (this.IsValidAsciiKey(keyType, keyword) || this.IsValidHexKey(keyType, keyword))
            {
                return ValidationResult.ValidResult;
            }

            string failureString = string.Empty;
            if (keyType == WlanKeyType.ASCII)
            {
                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_Length_Ascii;
            }
            else if (keyType == WlanKeyType.Hexadecimal)
            {
                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_Length_Hex;
            }

            return new ValidationResult(false, failureString);
        }

        #endregion

        #region Private methods

        private bool IsValidAsciiKey(WlanKeyType keyType, SecureString keyword)
        {
            return keyType == WlanKeyType.ASCII && keyword.IsLengthValidAscii();
        }

        private bool IsValidHexKey(WlanKeyType keyType, SecureString keyword)
        {
            return keyType == WlanKeyType.Hexadecimal && keyword.IsLengthValidHex();
        }

        #endregion
    }
}
