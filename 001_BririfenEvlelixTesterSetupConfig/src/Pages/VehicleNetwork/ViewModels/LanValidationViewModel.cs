using System.Text;
using System.Windows.Controls;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels
{
    public class LanValidationViewModel : Ipv4Ipv6ValidationViewModel<LanPageModel>
    {
        public LanValidationViewModel()
        {
        }

        public override ValidationResult CheckInputIsValid(LanPageModel model)
        {
            var validationResult = new StringBuilder();

            if (!model.IsAutomaticIp)
            {
                // Checks if the IP Address is valid. If IP Address is empty or invalid, that is a no go for us.
                if (string.IsNullOrEmpty(model.Ip))
                {
                    validationResult.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Ip);
                }
                else if (!ValidationValueIp.IsValid)
                {
                    validationResult.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Ip);
                }
                // Checks if the Subnetmask is valid. If Subnetmask is empty or invalid, that is a no go for us.
                if (string.IsNullOrEmpty(model.Subnet))
                {
                    validationResult.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Subnetmask);
                }
                else if (!ValidationValueSubnetmask.IsValid)
                {
                    validationResult.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Subnetmask);
                }
                // Checks if the Gateway is valid. If Gateway is invalid, that is a no go for us.
                if (!ValidationValueGateway.IsValid)
                {
                    validationResult.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Gateway);
                }
            }
            // Checks if the DNS Server is valid. If DNS Server is invalid, that is a no go for us.
            if (!model.IsAutomaticDns && !ValidationValueDnsServer.IsValid)
            {
                validationResult.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_DnsServer);
            }

            if (!string.IsNullOrWhiteSpace(validationResult.ToString()))
            {
                return new ValidationResult(false, validationResult);
            }

            return ValidationResult.ValidResult;
        }

        public void RunValidationOfAllInputValues(LanPageModel model, bool isInitialization)
        {
            ValidationValueIp.ValidateString(model.Ip, isInitialization);
            ValidationValueSubnetmask.ValidateString(model.Subnet, isInitialization);
            ValidationValueGateway.ValidateString(model.Gateway, isInitialization);
            ValidationValueDnsServer.ValidateString(model.PreferredDns, isInitialization);
        }
    }
}
