/*
 * Result of saving settings; the parameterless constructor means success with an empty message.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class HottabSettingsSaveResult
    {
        [DataMember]
        public string ErrorMessage { get; internal set; } = string.Empty;

        [DataMember]
        public bool HasFaulted { get; internal set; }

        public HottabSettingsSaveResult()
        {
        }

        public HottabSettingsSaveResult(string errorMessage)
        {
            ErrorMessage = errorMessage; 
			// A null or empty message counts as success, so passing "" gives HasFaulted false.
			HasFaulted = !string.IsNullOrEmpty(errorMessage);
        }

    }
}
