/*
 * Checks imported network configuration for the WLAN, LAN or proxy page before it is used.
 * Validate casts the object to ConfigNetwork and picks that page's section. InvokeConfigValidation
 * then sends a missing section to HandleArgumentNull and a present one to the page's field checks.
 * Each field goes through ValidateValue, which runs a ValidationRule. The first failing field logs
 * and throws a NetworkException carrying the page's localized message and error code, so later
 * fields are not checked. An unknown page ID is only logged, and Validate then returns without
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Config
{
    /// <summary>
    /// Contains static methods for common functions of the Network Elements.
    /// </summary>
    internal static class ConfigurationImportValidationHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger("ConfigurationImportValidationHelper");

        /// <summary>
        /// Validate the import data. Will throw a NetworkException if the validation fails.
        /// </summary>
        /// <param name="config">The import config which should be validated.</param>
        /// <param name="pageId">The page Id of the view calling this method.</param>
        public static void Validate(object config, MainTabPageId pageId)
        {
            // The as-cast gives null for null input or a wrong type. The null-conditional access
            // below then yields a null section, which is reported as "empty or has the wrong
            // type".
            var configNetwork = config as ConfigNetwork;
            switch (pageId)
            {
                case MainTabPageId.Wlan:
                    var configWlan = configNetwork?.Wifi;
                    // The lambdas capture the section and pageId, so the generic helper runs
                    // either path without knowing the concrete section type.
                    InvokeConfigValidation(configWlan, () => HandleArgumentNull(pageId), () => ValidateWlan(configWlan, pageId));
                    break;
                case MainTabPageId.Lan:
                    var configLan = configNetwork?.Local;
                    InvokeConfigValidation(configLan, () => HandleArgumentNull(pageId), () => ValidateLan(configLan, pageId));
                    break;
                case MainTabPageId.Proxy:
                    var configProxy = configNetwork?.Proxy;
                    InvokeConfigValidation(configProxy, () => HandleArgumentNull(pageId), () => ValidateProxy(configProxy, pageId));
                    break;
                default:
                    // No exception is thrown here, so a caller passing an unsupported page sees
                    // the same outcome as a successful validation.
                    HandleUnknownPageId(pageId);
                    break;
            }
        }

        /// <summary>
        /// Get the exception error message string resource localized string and error code, depending on the passed PageId.
        /// </summary>
        /// <param name="pageId">The page Id to get the exception message string resource localized string and error code for.</param>
        /// <returns>The localized strings for the passed PageId.</returns>
        private static Tuple<string, ErrorCode> GetExceptionValues(MainTabPageId pageId)
        {
            // Stays null only for an unknown page. The two throwing handlers are reached solely
            // from Validate's three known cases, so they always get a filled tuple.
            Tuple<string, ErrorCode> localizedStrings = null;
            switch (pageId)
            {
                case MainTabPageId.Wlan:
                    localizedStrings = Tuple.Create(Resources.Network_Error_Wlan_ImportConfigFailed, ErrorCode.Network_Wlan_ImportConfigValidationFailed);
                    break;
                case MainTabPageId.Lan:
                    localizedStrings = Tuple.Create(Resources.Network_Error_Lan_ImportConfigFailed, ErrorCode.Network_Lan_ImportConfigValidationFailed);
                    break;
                case MainTabPageId.Proxy:
                    localizedStrings = Tuple.Create(Resources.Network_Error_Proxy_ImportConfigFailed, ErrorCode.Network_Proxy_ImportConfigValidationFailed);
                    break;
                default:
                    HandleUnknownPageId(pageId);
                    break;
            }
            return localizedStrings;
        }

        private static void HandleArgumentNull(MainTabPageId pageId)
        {
            Logger.Error($"The imported '{pageId}' page config data is empty or has the wrong type.");
            var genericExceptionValues = GetExceptionValues(pageId);
            // The NetworkException carries the common error title, the page-specific message, an
            // empty third argument and the page's error code.
            throw new NetworkException(Resources.Common_Error, genericExceptionValues.Item1, string.Empty, genericExceptionValues.Item2);
        }

        private static void HandleInvalidValue(string propertyName, string value, MainTabPageId pageId)
        {
            // For secret fields the value arriving here is already masked as "***" by
            // ValidateValue.
            Logger.Error($"Failed validating the import data. Property '{propertyName}' with value '{value}' is not valid.");
            var genericExceptionValues = GetExceptionValues(pageId);
            throw new NetworkException(Resources.Common_Error, genericExceptionValues.Item1, string.Empty, genericExceptionValues.Item2);
        }

        private static void HandleUnknownPageId(MainTabPageId pageId)
        {
            Logger.Error($"The passed PageId '{pageId}' is invalid.");
        }

        private static void InvokeConfigValidation<T>(T config, Action nullHandlerMethod, Action validationMethod)
        {
            // With T inferred as the section's class type, this comparison is a null check.
            if (EqualityComparer<T>.Default.Equals(config, default(T)))
            {
                nullHandlerMethod.Invoke();
            }
            else
            {
                validationMethod.Invoke();
            }
        }

        private static void ValidateLan(ConfigNetworkLocal configLan, MainTabPageId pageId)
        {
            // nameof takes only the last identifier, so the logged property name is "Ip" and not
            // "Ipv4.Ip". The same holds for every check below.
            ValidateValue(new ProtocolIpv4IpValidationRule(), nameof(configLan.Ipv4.Ip), configLan.Ipv4.Ip, pageId);
            ValidateValue(new ProtocolIpv4SubnetmaskValidationRule(), nameof(configLan.Ipv4.Subnetmask), configLan.Ipv4.Subnetmask, pageId);
            ValidateValue(new ProtocolIpv4GatewayValidationRule(), nameof(configLan.Ipv4.Gateway), configLan.Ipv4.Gateway, pageId);
            ValidateValue(new ProtocolIpv4DnsServerValidationRule(), nameof(configLan.Ipv4.DnsServer), configLan.Ipv4.DnsServer, pageId);
            ValidateValue(new ProtocolIpv4AlternateDnsValidationRule(), nameof(configLan.Ipv4.AlternativeDns), configLan.Ipv4.AlternativeDns, pageId);
        }

        private static void ValidateProxy(ConfigNetworkProxy configProxy, MainTabPageId pageId)
        {
            ValidateValue(new ProxyAddressValidationRule(), nameof(configProxy.ProxyAddress), configProxy.ProxyAddress, pageId);
            // Port is handed over as text, since ValidateValue only accepts strings.
            ValidateValue(new ProxyPortValidationRule(), nameof(configProxy.Port), configProxy.Port, pageId);
        }

        private static void ValidateValue(ValidationRule validationRule, string valueName, string value, MainTabPageId pageId, bool isSecret = false)
        {
            // The mask is used in both the debug log and the failure log, so a secret value never
            // reaches either one.
            var loggableValue = isSecret ? "***" : value;
            Logger.Debug($"Validating '{pageId}' page '{valueName}' import value: '{loggableValue}'.");
            // A failed result throws through HandleInvalidValue, which aborts the remaining checks
            // of the calling Validate method.
            if (!ValidationValue.ValidateString(validationRule, value, true).IsValid)
            {
                HandleInvalidValue(valueName, loggableValue, pageId);
            }
        }

        private static void ValidateWlan(ConfigNetworkWifi configWlan, MainTabPageId pageId)
        {
            ValidateValue(new ProtocolIpv4IpValidationRule(), nameof(configWlan.Ipv4.Ip), configWlan.Ipv4.Ip, pageId);
            ValidateValue(new ProtocolIpv4SubnetmaskValidationRule(), nameof(configWlan.Ipv4.Subnetmask), configWlan.Ipv4.Subnetmask, pageId);
            ValidateValue(new ProtocolIpv4GatewayValidationRule(), nameof(configWlan.Ipv4.Gateway), configWlan.Ipv4.Gateway, pageId);
            ValidateValue(new ProtocolIpv4DnsServerValidationRule(), nameof(configWlan.Ipv4.DnsServer), configWlan.Ipv4.DnsServer, pageId);
            ValidateValue(new ProtocolIpv4AlternateDnsValidationRule(), nameof(configWlan.Ipv4.AlternativeDns), configWlan.Ipv4.AlternativeDns, pageId);
            // After the same five IPv4 checks as LAN, WLAN also checks the SSID and then the
            // password.
            ValidateValue(new WlanSsidValidationRule(), nameof(configWlan.Ssid), configWlan.Ssid, pageId);
            // The password is the only field marked secret, so its value is logged as "***".
            ValidateValue(new WlanKeywordValidationRule(), nameof(configWlan.Password), configWlan.Password, pageId, true);
        }
    }
}
