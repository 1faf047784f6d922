/*
 * Turns the LAN page's IPv4 settings into one WPF validation result. RunValidationOfAllInputValues
 * feeds the five address strings of a model into the inherited ValidationValue objects.
 * CheckInputIsValid then reads their IsValid flags together with the model's automatic-mode
 * switches and collects one localized message per failing field. The flags are read, not
 * recomputed, so the result depends on the values last fed in.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    using System.Text;
    using System.Windows.Controls;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;

    /// <summary>
    /// Validation ViewModel for LanPageModel to check IPv4 inputs.
    /// </summary>
    public class LanPageValidationViewModel : Ipv4Ipv6ValidationViewModel<LanPageModel>
    {
        /// <summary>
        /// Checks the input is valid.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Validation result.</returns>
        public override ValidationResult CheckInputIsValid(LanPageModel model)
        {
            var stringBuilder = new StringBuilder();
            // Address fields are checked only for manual configuration; with both IpAutomatic and
            // DnsAutomatic set, no check runs and the valid result is returned whatever the fields
            // hold.
            if (!model.IpAutomatic)
            {
                // The empty test runs first, so a blank address gets the "empty" message rather
                // than the "invalid" one, and each field yields at most one message.
                if (string.IsNullOrEmpty(model.Ip))
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Ip);
                }
                else if (!this.ValidationValueIp.IsValid)
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Ip);
                }

                if (string.IsNullOrEmpty(model.Subnetmask))
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Subnetmask);
                }
                else if (!this.ValidationValueSubnetmask.IsValid)
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Subnetmask);
                }

                // Gateway, DNS server and alternative DNS have no empty test here, so a blank
                // value fails only if its validation rule marks it invalid.
                if (!this.ValidationValueGateway.IsValid)
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Gateway);
                }
            }

            if (!model.DnsAutomatic)
            {
                if (!this.ValidationValueDnsServer.IsValid)
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_DnsServer);
                }

                if (!this.ValidationValueAlternativeDns.IsValid)
                {
                    stringBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_AlternativeDns);
                }
            }

            // AppendLine ends every message with a line break, so the text is non-blank once any
            // message was added; the StringBuilder itself is passed as the error content.
            if (!string.IsNullOrWhiteSpace(stringBuilder.ToString()))
            {
                return new ValidationResult(false, stringBuilder);
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Runs the input value check of all validation values.
        /// </summary>
        /// <param name="model">The model for accessing the input values.</param>
        /// <param name="isInitialization">Indicate whether the call is the initialization of the view model.</param>
        public void RunValidationOfAllInputValues(BaseIpv4Ipv6Model model, bool isInitialization)
        {
            // All five values are validated regardless of the automatic flags, which
            // CheckInputIsValid applies afterwards; the base model type lets any IPv4/IPv6 model
            // be passed.
            this.ValidationValueIp.ValidateString(model.Ip, isInitialization);
            this.ValidationValueSubnetmask.ValidateString(model.Subnetmask, isInitialization);
            this.ValidationValueGateway.ValidateString(model.Gateway, isInitialization);
            this.ValidationValueDnsServer.ValidateString(model.DnsServer, isInitialization);
            this.ValidationValueAlternativeDns.ValidateString(model.AlternativeDns, isInitialization);
        }
    }
}
