/*
 * Builds fresh LAN proxy and interface settings objects that hold only the usable values of the
 * input, before they are stored. The proxy overload rejects a section without a host or with a
 * negative port and keeps credentials only as a complete pair. The interface overload copies the
 * DHCP and automatic DNS flags and the address strings that are not empty. In both cases the input
 * object is never returned or changed.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    /// <summary>
    ///     Implementation of <see cref="ISanitizer" />.
    /// </summary>
    public class Sanitizer : ISanitizer
    {
        /// <summary>
        ///     Sanitizes and returns lan proxy settings.
        /// </summary>
        /// <param name="inputSettings">Lan proxy settings to sanitize.</param>
        /// <returns>Sanitized lan proxy settings.</returns>
        public ProxySettings Sanitize(ProxySettings inputSettings)
        {
            // Returning null lets the caller store no proxy at all; port 0 still passes, only
            // negative ports are rejected.
            if (string.IsNullOrEmpty(inputSettings.FullyQualifiedHostName) || inputSettings.Port < 0)
            {
                return null;
            }

            var sanitizedSettings = new ProxySettings
            {
                FullyQualifiedHostName = inputSettings.FullyQualifiedHostName,
                Port = inputSettings.Port
            };

            // User and password are kept only together: User "svc" with an empty Password drops
            // both, so the result has host and port only.
            if (string.IsNullOrEmpty(inputSettings.User) || string.IsNullOrEmpty(inputSettings.Password))
            {
                return sanitizedSettings;
            }

            sanitizedSettings.User = inputSettings.User;
            sanitizedSettings.Password = inputSettings.Password;

            return sanitizedSettings;
        }

        /// <summary>
        ///     Sanitizes and returns lan interface settings.
        /// </summary>
        /// <param name="inputSettings">Lan interface settings to sanitize.</param>
        /// <returns>Sanitized lan interface settings.</returns>
        public InterfaceSettings Sanitize(InterfaceSettings inputSettings)
        {
            var sanitizedSettings = new InterfaceSettings();

            // Both automatic modes on: the flags are forced true and each address string is
            // copied, with an empty string stored as null.
            if (inputSettings.IsDhcpEnabled && inputSettings.IsAutomaticDnsEnabled)
            {
                sanitizedSettings.IsDhcpEnabled = true;
                sanitizedSettings.IsAutomaticDnsEnabled = true;
                sanitizedSettings.FullyQualifiedHostName = !string.IsNullOrEmpty(inputSettings.FullyQualifiedHostName) ? inputSettings.FullyQualifiedHostName : null;
                sanitizedSettings.SubnetMask = !string.IsNullOrEmpty(inputSettings.SubnetMask) ? inputSettings.SubnetMask : null;
                sanitizedSettings.Gateway = !string.IsNullOrEmpty(inputSettings.Gateway) ? inputSettings.Gateway : null;
                sanitizedSettings.DnsIpAddress = !string.IsNullOrEmpty(inputSettings.DnsIpAddress) ? inputSettings.DnsIpAddress : null;

                return sanitizedSettings;
            }

            // Mixed or manual modes keep both flags exactly as given.
            sanitizedSettings.IsAutomaticDnsEnabled = inputSettings.IsAutomaticDnsEnabled;
            sanitizedSettings.IsDhcpEnabled = inputSettings.IsDhcpEnabled;

            // Each address string is set only when not empty; otherwise the property keeps
            // whatever a new InterfaceSettings holds.
            if (!string.IsNullOrEmpty(inputSettings.DnsIpAddress))
            {
                sanitizedSettings.DnsIpAddress = inputSettings.DnsIpAddress;
            }

            if (!string.IsNullOrEmpty(inputSettings.FullyQualifiedHostName))
            {
                sanitizedSettings.FullyQualifiedHostName = inputSettings.FullyQualifiedHostName;
            }

            if (!string.IsNullOrEmpty(inputSettings.Gateway))
            {
                sanitizedSettings.Gateway = inputSettings.Gateway;
            }

            if (!string.IsNullOrEmpty(inputSettings.SubnetMask))
            {
                sanitizedSettings.SubnetMask = inputSettings.SubnetMask;
            }

            return sanitizedSettings;
        }
    }
}
