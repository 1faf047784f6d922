/*
 * Copies the four VCI fields from a ConfigVci into a new SettingsVci. Null input returns default
 * instead of throwing. SettingsVciExtensions does the reverse mapping.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	internal static class ConfigVciExtensions
	{
		public static SettingsVci ToSettingsVci(this ConfigVci source)
		{
			if (source is null)
			{
				return default;
			}
			else
			{
				return new SettingsVci
				{
					Name = source.Name,
					SerialNumber = source.SerialNumber,
					Type = source.Type,
					VciInterface = source.VciInterface
				};
			}
		}
	}
}
