using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Validators
{
    public class RetailDataStorageAddressValidationRule : ValidationRule, IValidatonRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var address = value as string;

            // Invalid without a message because server address field is empty
            if (string.IsNullOrWhiteSpace(address))
            {
                return new ValidationResult(false, string.Empty);
            }

            // Error: address begins with an protocol name, eg.:"http"
            if (address.IsStartingWithAProtocol())
            {
                return new ValidationResult(false, Resources.OnlineUpdate_Validation_Hint_Ip_Name_Contains_Protocol);
            }

            // Error because invalid ipAddress or unknown hostname
            if (!(address.IsValidIpv4() || address.IsValidHostname()))
            {
                return new ValidationResult(false, Resources.OnlineUpdate_Validation_Hint_Invalid_Ipv4_Ip_Name);
            }

            // Error: Server address is localhost
            if (address.IsLocalhost())
            {
                return new ValidationResult(false, Resources.OnlineUpdate_Validation_Error_ServerUrl_Localhost);
            }

            // Valid because RDS server address is valid
            return ValidationResult.ValidResult;
        }
    }
}
