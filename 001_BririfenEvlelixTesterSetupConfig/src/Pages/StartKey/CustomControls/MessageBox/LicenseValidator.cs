/*
 * Validates start key text typed by the user. Empty input is rejected first, then input holding
 * anything other than ASCII letters, digits and hyphens, and each case gets its own localized
 * message.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.CustomControls.MessageBox
{
    public class LicenseValidator : ValidationRule, IValidatonRule
    {
        private readonly Regex regex = new Regex("^[0-9a-zA-Z-]+$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Whitespace-only input counts as empty, so it gets the empty message rather than the
            // wrong-character one.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return new ValidationResult(false, Resources.StartKey_Manual_Validation_Empty);
            }

            if (!this.regex.IsMatch(value.ToString()))
            {
                return new ValidationResult(false, Resources.StartKey_Manual_Validation_WrongCharacter);
            }

            return ValidationResult.ValidResult;
        }
    }
}
