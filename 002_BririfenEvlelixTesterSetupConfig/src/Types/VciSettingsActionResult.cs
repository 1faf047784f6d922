/*
 * Base result for VCI settings actions; success has HasFaulted false and an empty message, and the
 * internal setters let subtypes and this assembly set them.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class VciSettingsActionResult
    {
        #region "Constructors"

        public VciSettingsActionResult()
        {
            HasFaulted = false;
            ErrorMessage = string.Empty;
        }

        public VciSettingsActionResult(string errorMessage)
        {
            // The fault follows from the text, so "" means success, while a null message stays
            // null and also means success.
            ErrorMessage = errorMessage; HasFaulted = !string.IsNullOrEmpty(errorMessage);
        }

        #endregion
        #region "Properties"

        [DataMember]
        public string ErrorMessage { get; internal set; }

        [DataMember]
        public bool HasFaulted { get; internal set; }

        #endregion
    }
}
