/*
 * Maps signal strength linearly between 0–100 percent and -100 to -50 dBm, at 2 percent per dBm,
 * clamping values outside that range.
 */
namespace Bririfen.NetworkInformation.Helpers
{
	internal static class SignalStrengthHelper
	{
		private const int MaximumDbmValue = -50;
		private const int MinimumDbmValue = -100;

		public static int GetDbmFromPercent(int percentValue)
		{
			int result;
			if (percentValue <= 0)
			{
				result = MinimumDbmValue;
			}
			else if (percentValue >= 100)
			{
				result = MaximumDbmValue;
			}
			else
			{
				// Integer division truncates: 61% gives 30 - 100 = -70 dBm, which maps back to
				// 60%.
				result = (percentValue / 2) - 100;
			}
			return result;
		}

		public static int GetPercentFromDbm(int dbmValue)
		{
			int result;
			if (dbmValue <= MinimumDbmValue)
			{
				result = 0;
			}
			else if (dbmValue >= MaximumDbmValue)
			{
				result = 100;
			}
			else
			{
				result = 2 * (dbmValue + 100);
			}
			return result;
		}
	}
}
