namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

    /// <summary>
    ///     Represents a validation rule to check a ssid.
    /// </summary>
    public class WlanSsidValidationRule : ValidationRule, IValidatonRule
    {
        #region Public methods

        /// <summary>
        ///     When derived in a class, performs validation checks on <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        ///     Returns a <see cref="ValidationRule"/>
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string;
            if (string.IsNullOrEmpty(data))
            {
                // An empty value (empty ssid) is not validated
                return ValidationResult.ValidResult;
            }
            else if (data.IsLengthValidSsid())
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, Resources.Network_Validation_Hint_Invalid_Wlan_Ssid);
            }
        }

        #endregion
    }
}
