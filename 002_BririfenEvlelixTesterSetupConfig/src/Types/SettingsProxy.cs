/*
 * Proxy configuration with a manual address, port, credentials and bypass text, plus flags for
 * automatic detection and a configuration script URL. Strings default to empty and flags to false.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SettingsProxy
    {
        #region "Properties"

        [DataMember]
        public string Address { get; set; } = string.Empty;

        [DataMember]
        public bool AutoRecognizeSettings { get; set; }

        [DataMember]
        public string AutoConfigUrl { get; set; } = string.Empty;

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public string Override { get; set; } = string.Empty;

        [DataMember]
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The port is kept as text and is not checked as a number here.
        /// </summary>
        [DataMember]
        public string Port { get; set; } = string.Empty;

        [DataMember]
        public bool RouteLocalAddresses { get; set; }

        [DataMember]
        public bool UseAutoConfig { get; set; }

        [DataMember]
        public string User { get; set; } = string.Empty;

        #endregion
        #region "Methods"

        /// <summary>
        /// Writes the password as one asterisk per character, so "abc" becomes "***" and null
        /// becomes ""; all other fields appear as they are.
        /// </summary>
        public override string ToString()
        {
            return $"Address: '{Address}', AutoConfigUrl: '{AutoConfigUrl}', AutoRecognizeSettings: '{AutoRecognizeSettings}', " +
                   $"Enabled: '{Enabled}', Override: '{Override}', Password: '{new string('*', Password?.Length ?? 0)}', " +
                   $"Port: '{Port}', RouteLocalAddresses: '{RouteLocalAddresses}', UseAutoConfig: '{UseAutoConfig}', " +
                   $"User: '{User}'";
        }

        #endregion
    }
}
