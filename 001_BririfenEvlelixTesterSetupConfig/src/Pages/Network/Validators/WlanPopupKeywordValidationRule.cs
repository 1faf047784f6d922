namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

    /// <summary>
    ///     Represents a validation rule to check a ascii or hex key of WLAN.
    /// </summary>
    public class WlanPopupKeywordValidationRule : ValidationRule, IValidatonRule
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
        ///     A <see cref="T:System.Windows.Controls.ValidationRule"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string ?? string.Empty;
            var failureString = string.Empty;
            if (data.Length == 0)
            {
                // Do not validate, if the key is empty because the user can later use a key-file.
                return ValidationResult.ValidResult;
            }
            else if (data.IsLengthGreaterThanOrEqualAsciiMin() == false)
            {
                // Key to short
                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_TooShort;
            }
            else if (data.IsLengthLessThanOrEqualAsciiMax() == true) // valid ascii characters list
            {
                // Ascii Keyword
                if (data.IsValidAsciiKey())
                {
                    return ValidationResult.ValidResult;
                }

                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_Ascii;
            }
            else if (data.IsLengthValidHex() == true)
            {
                // Hex Keyword
                if (data.IsValidHexKey())
                {
                    return ValidationResult.ValidResult;
                }

                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_Hex;
            }
            else
            {
                // Key to long
                failureString = Resources.Network_Validation_Hint_Invalid_Wlan_Key_TooLong;
            }

            return new ValidationResult(false, failureString);
        }

        #endregion
    }
}
