/*
 * Copies the four VCI fields from a SettingsVci into a new ConfigVci, the reverse of
 * ToSettingsVci. Null input returns default instead of throwing.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	internal static class SettingsVciExtensions
	{
		public static ConfigVci ToConfigVci(this SettingsVci source)
		{
			if (source is null)
			{
				return default;
			}
			else
			{
				return new ConfigVci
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
