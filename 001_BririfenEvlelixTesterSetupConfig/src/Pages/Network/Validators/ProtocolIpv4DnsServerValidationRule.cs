namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;

    /// <summary>
    /// Represents a validation rule to check the Ipv4 dns server setting value.
    /// </summary>
    public class ProtocolIpv4DnsServerValidationRule : ValidationRule, IValidatonRule
    {
        /// <summary>
        /// When derived in a class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationRule"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (false == ValidationExtensionMethods.IsValidIpv4(value as string))
            {
                return new ValidationResult(false, string.Empty);
            }

            return ValidationResult.ValidResult;
        }
    }
}
