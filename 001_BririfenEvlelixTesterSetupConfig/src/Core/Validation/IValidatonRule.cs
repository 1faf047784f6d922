/*
 * Declares a validation call that takes a value and a culture and returns the WPF ValidationResult
 * from System.Windows.Controls.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation
{
    public interface IValidatonRule
    {
        ValidationResult Validate(object value, CultureInfo cultureInfo);
    }
}
