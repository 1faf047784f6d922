namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

    /// <summary>
    ///     Represents a validation rule to check a proxy address.
    /// </summary>
    public class ProxyAddressValidationRule : ValidationRule, IValidatonRule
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
            string data = value as string;
            if (string.IsNullOrEmpty(data))
            {
                return new ValidationResult(false, string.Empty);
            }
            else if (data.IsValidProxyAddress() == true)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(
                    false,
                    Resources.Network_Validation_Hint_Invalid_Proxy_Address);
            }
        }

        #endregion
    }
}
