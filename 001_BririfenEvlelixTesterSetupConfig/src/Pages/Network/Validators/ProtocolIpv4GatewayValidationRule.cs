namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

    /// <summary>
    ///     Represents a validation rule to check the gateway.
    /// </summary>
    public class ProtocolIpv4GatewayValidationRule : ValidationRule, IValidatonRule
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
            if (string.IsNullOrEmpty(data) || data.IsValidIpv4())
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, Resources.Network_Validation_Hint_Invalid_Ipv4_Gateway);
        }

        #endregion
    }
}
