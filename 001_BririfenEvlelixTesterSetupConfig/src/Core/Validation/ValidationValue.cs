/*
 * One checked input of a page: the view model passes the entered text to ValidateString, and the
 * view shows IsValid and ErrorMessage. The change is raised under Name, the view model property
 * that holds this value, so the owning view model can pass it on. While initializing, an empty
 * value counts as valid, so an untouched field shows no error.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation
{
    public class ValidationValue : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ErrorMessage { get; private set; } = string.Empty;

        public bool IsValid { get; private set; } = true;

        public string Name { get; set; }

        public ValidationRule Validator { get; set; }

        public static ValidationResult ValidateString(ValidationRule validator, string value, bool isInitialization)
        {
            if (isInitialization && string.IsNullOrEmpty(value))
            {
                return ValidationResult.ValidResult;
            }

            return validator.Validate(value, CultureInfo.CurrentCulture);
        }

        public void ValidateString(string value)
        {
            ValidateString(value, false);
        }

        public void ValidateString(string value, bool isInitialization)
        {
            var result = ValidateString(Validator, value, isInitialization);
            IsValid = result.IsValid;
            ErrorMessage = result.IsValid ? string.Empty : result.ErrorContent?.ToString() ?? string.Empty;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Name));
        }
    }
}
