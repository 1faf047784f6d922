/*
 * Save result for VCI settings; its message constructor overwrites what the base default set and
 * ends in the same state as the base message constructor.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
	[DataContract]
	public class VciSettingsSaveResult : VciSettingsActionResult
	{
		#region "Constructors"

		public VciSettingsSaveResult()
		{
		}

		public VciSettingsSaveResult(string errorMessage)
		{
			ErrorMessage = errorMessage; HasFaulted = !string.IsNullOrEmpty(errorMessage);
		}

		#endregion
	}
}
