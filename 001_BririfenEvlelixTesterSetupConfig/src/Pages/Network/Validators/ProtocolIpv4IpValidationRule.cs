namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

    /// <summary>
    ///     Represents a validation rule to check an ip address.
    /// </summary>
    public class ProtocolIpv4IpValidationRule : ValidationRule, IValidatonRule
    {
        #region Public methods

        /// <summary>
        ///     When derived in a class, performs validation checks on an <paramref name="value"/>.
        /// </summary>
        /// <param name="value">
        ///     The value from the binding target to check.
        /// </param>
        /// <param name="cultureInfo">
        ///     The culture to use in this rule.
        /// </param>
        /// <returns>
        ///     A <see cref="ValidationRule"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string;
            if (string.IsNullOrWhiteSpace(data))
            {
                return new ValidationResult(
                    false,
                    string.Empty);
            }
            else if (data.IsValidIpv4() == true)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(
                    false,
                    Resources.Network_Validation_Hint_Invalid_Ipv4_Ip);
            }
        }

        #endregion
    }
}
