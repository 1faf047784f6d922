/*
 * Validates the WLAN tab inputs, meaning the manual SSID and key plus the inherited IP and DNS
 * validation values. RunValidationOfAllInputValues and RunValidationManualKeyAndKeyType store the
 * per-field results. CheckInputIsValid then reads those stored results together with the model's
 * automatic flags and gathers every message into one newline-separated error text. The key is
 * checked apart from the other fields because it is held as a SecureString and depends on the
 * selected key type.
 */
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    /// <summary>
    /// View model for wlan network page input validation
    /// </summary>
    public class WlanPageValidationViewModel : Ipv4Ipv6ValidationViewModel<WlanPageModel>
    {
        /// <summary>
        /// Checks a manual key first for the length its key type needs, then for its content.
        /// </summary>
        private readonly WlanKeywordValidationRule manualKeyValidator = new WlanKeywordValidationRule();
        /// <summary>
        /// Used only by ValidateWlanPopupKeyword.
        /// </summary>
        private readonly WlanPopupKeywordValidationRule wlanPopupKeywordValidator = new WlanPopupKeywordValidationRule();

        /// <summary>
        /// Validates the manual SSID and is refreshed along with the other fields in
        /// RunValidationOfAllInputValues.
        /// </summary>
        public ValidationValue ValidationValueManualSsid { get; } = new ValidationValue
        {
            Name = nameof(ValidationValueManualSsid),
            Validator = new WlanSsidValidationRule(),
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="WlanPageValidationViewModel"/> class.
        /// </summary>
        public WlanPageValidationViewModel()
        {
            // Subscribes to the SSID validation value so its changes reach this view model's
            // TriggerPropertyChanged handler.
            ValidationValueManualSsid.PropertyChanged += TriggerPropertyChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether is valid manual key.
        /// </summary>
        public bool IsValidManualKey { get; set; }

        public bool IsValidWlanPopupKeyword { get; set; }

        /// <summary>
        /// Holds the error text of the last key check, empty when that check passed; it is set
        /// together with IsValidManualKey.
        /// </summary>
        public string ValidationManualKey { get; set; }

        public string ValidationSelectedWlanNetworkKey { get; set; }

        /// <summary>
        /// Errors from the WLAN, IP and DNS checks are appended in that order. Any non-blank text
        /// makes the result invalid, with that text as its content; otherwise ValidResult is
        /// returned.
        /// </summary>
        public override ValidationResult CheckInputIsValid(WlanPageModel model)
        {
            var errorBuilder = new StringBuilder();

            var validationResultWlan = CheckWlanInputIsValid(model);

            if (!validationResultWlan.IsValid)
            {
                errorBuilder.AppendLine(validationResultWlan.ErrorContent.ToString());
            }

            CheckIsIpValid(ref errorBuilder, model);
            CheckIsDnsValid(ref errorBuilder, model);

            var errorContent = errorBuilder.ToString();
            if (!string.IsNullOrWhiteSpace(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return ValidationResult.ValidResult;
        }

        public ValidationResult CheckWlanInputIsValid(WlanPageModel model)
        {
            var errorBuilder = new StringBuilder();

            // With automatic setup no SSID or key is required, so this method then returns
            // ValidResult.
            if (!model.AutomaticSetup)
            {
                if (!ValidationValueManualSsid.IsValid)
                {
                    errorBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Wlan_Ssid);
                }

                // IsValidManualKey starts as false and changes only in
                // RunValidationManualKeyAndKeyType, so a manual setup reports an invalid key until
                // that method has run.
                if (!IsValidManualKey)
                {
                    errorBuilder.AppendLine(Resources.Network_Validation_Error_Invalid_Wlan_Key);
                }

                // The SSID and key must be given together. An empty SSID with a key, or an SSID
                // with an empty key, each adds its own message, and when both are empty neither
                // message is added.
                if (string.IsNullOrEmpty(model.ManualSsid) && !SecureStringHelper.IsNullOrEmpty(model.ManualKey))
                {
                    errorBuilder.AppendLine(Resources.Network_Validation_Error_Empty_Wlan_Ssid_KeyIsPresent);
                }
                else if (!string.IsNullOrEmpty(model.ManualSsid) && SecureStringHelper.IsNullOrEmpty(model.ManualKey))
                {
                    errorBuilder.AppendLine(Resources.Network_Validation_Error_Empty_Wlan_Key_SsidIsPresent);
                }
            }

            var errorContent = errorBuilder.ToString();
            if (!string.IsNullOrWhiteSpace(errorContent))
            {
                return new ValidationResult(false, errorContent);
            }

            return ValidationResult.ValidResult;
        }

        public void RunValidationManualKeyAndKeyType(SecureString manualKey, WlanKeyType manualKeyType)
        {
            // The content check runs only when the length fits the key type, so a key of the wrong
            // length reports only the length error. The key is decrypted to a plain string for the
            // content validator.
            var result = manualKeyValidator.ValidateKeyLength(manualKey, manualKeyType);
            if (result.IsValid)
            {
                result = manualKeyValidator.Validate(manualKey.Decrypt(), CultureInfo.CurrentCulture);
            }

            IsValidManualKey = result.IsValid;
            ValidationManualKey = IsValidManualKey ? string.Empty : result.ErrorContent.ToString();

            // Both notifications are raised after both properties have been updated, so bindings
            // read a matching pair.
            OnPropertyChanged(nameof(IsValidManualKey));
            OnPropertyChanged(nameof(ValidationManualKey));
        }

        /// <summary>
        /// Revalidates all six text fields from the model and passes isInitialization to each one.
        /// The manual key is not among them and keeps its last result.
        /// </summary>
        public void RunValidationOfAllInputValues(WlanPageModel model, bool isInitialization)
        {
            ValidationValueIp.ValidateString(model.Ip, isInitialization);
            ValidationValueSubnetmask.ValidateString(model.Subnetmask, isInitialization);
            ValidationValueGateway.ValidateString(model.Gateway, isInitialization);
            ValidationValueDnsServer.ValidateString(model.DnsServer, isInitialization);
            ValidationValueAlternativeDns.ValidateString(model.AlternativeDns, isInitialization);
            ValidationValueManualSsid.ValidateString(model.ManualSsid, isInitialization);
        }

        public ValidationResult ValidateWlanPopupKeyword(string keyword, CultureInfo culture)
        {
            return wlanPopupKeywordValidator.Validate(keyword, culture);
        }

        /// <summary>
        /// DNS errors count only when DNS is manual, and the two server fields are checked
        /// independently.
        /// </summary>
        private void CheckIsDnsValid(ref StringBuilder errorContent, BaseIpv4Ipv6Model model)
        {
            if (!model.DnsAutomatic)
            {
                if (!ValidationValueDnsServer.IsValid)
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_DnsServer);
                }

                if (!ValidationValueAlternativeDns.IsValid)
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_AlternativeDns);
                }
            }
        }

        private void CheckIsIpValid(ref StringBuilder errorContent, BaseIpv4Ipv6Model model)
        {
            if (!model.IpAutomatic)
            {
                // For both the IP and the subnet mask, an empty value reports the empty message
                // instead of the invalid one, never both.
                if (string.IsNullOrEmpty(model.Ip))
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Ip);
                }
                else if (!ValidationValueIp.IsValid)
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Ip);
                }

                if (string.IsNullOrEmpty(model.Subnetmask))
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Empty_Ipv4_Subnetmask);
                }
                else if (!ValidationValueSubnetmask.IsValid)
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Subnetmask);
                }

                // The gateway has no empty check, so it adds an error only when its validation
                // value is invalid.
                if (!ValidationValueGateway.IsValid)
                {
                    errorContent.AppendLine(Resources.Network_Validation_Error_Invalid_Ipv4_Gateway);
                }
            }
        }
    }
}
