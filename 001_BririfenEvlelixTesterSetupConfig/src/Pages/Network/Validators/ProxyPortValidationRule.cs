/*
 * WPF validation rule for a proxy port field that delegates the range and format check to
 * IsValidPort. Empty input fails with an empty message, an accepted port passes, and anything else
 * fails with the localized invalid-port hint.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using System.Globalization;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    public class ProxyPortValidationRule : ValidationRule, IValidatonRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The as-cast yields null for non-string values, so they take the empty branch below
            // rather than throwing.
            var proxyPortAsString = value as string;

            string validationErrorMessage;
            if (string.IsNullOrEmpty(proxyPortAsString))
            {
                // Empty input is still reported invalid, but with no message text, unlike a
                // malformed port.
                return new ValidationResult(false, string.Empty);
            }
            else if (proxyPortAsString.IsValidPort())
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                validationErrorMessage = Localization.Resources.Network_Validation_Hint_Invalid_Proxy_Port;
            }

            return new ValidationResult(false, validationErrorMessage);
        }
    }
}
