/*
 * Classifies a ConfigAssistMode by checking it against fixed arrays that overlap, one array per
 * predicate. A mode can belong to several groups. XdPadRecovery counts as minimalistic and XdPad
 * but not as XdPadExcludingRecovery, and OpenShellWithXdVci is both open shell and XdVci. A mode
 * missing from an array gives false for that predicate, so a new enum value has to be added to
 * each array it belongs in.
 */
using System.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	internal static class ConfigAssistModeExtensions
	{
		private static ConfigAssistMode[] minimalisticModes = new[]
		{
			ConfigAssistMode.XdPadRecovery,
			ConfigAssistMode.OpenShellWithoutRelease
		};

		private static ConfigAssistMode[] openShellModes = new[]
		{
			ConfigAssistMode.OpenShellWithUnknownVci,
			ConfigAssistMode.OpenShellWithXdVci,
			ConfigAssistMode.OpenShellWithoutVci,
			ConfigAssistMode.OpenShellWithoutRelease,
			ConfigAssistMode.BasisSetupMSI
		};

		private static ConfigAssistMode[] xdPadModes = new[]
		{
			ConfigAssistMode.XdPadWithXdVci,
			ConfigAssistMode.XdPad2WithXdVci,
			ConfigAssistMode.XdPadRecovery
		};

		private static ConfigAssistMode[] xdPadModesExcludingRecovery = new[]
		{
			ConfigAssistMode.XdPadWithXdVci,
			ConfigAssistMode.XdPad2WithXdVci
		};

		private static ConfigAssistMode[] xdVciModes = new[]
		{
			ConfigAssistMode.XdPadWithXdVci,
			ConfigAssistMode.XdPad2WithXdVci,
			ConfigAssistMode.OpenShellWithXdVci
		};

		public static bool IsMinimalistic(this ConfigAssistMode mode) => minimalisticModes.Contains(mode);

		public static bool IsOpenShell(this ConfigAssistMode mode) => openShellModes.Contains(mode);

		public static bool IsXdPad(this ConfigAssistMode mode) => xdPadModes.Contains(mode);

		public static bool IsXdPadExcludingRecovery(this ConfigAssistMode mode) => xdPadModesExcludingRecovery.Contains(mode);

		public static bool IsXdVci(this ConfigAssistMode mode) => xdVciModes.Contains(mode);
	}
}
