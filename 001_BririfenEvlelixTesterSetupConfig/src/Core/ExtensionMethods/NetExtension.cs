using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	internal static class NetExtension
	{
		/// <summary>
		/// These IP addresses are known as a "general broadcast address". We assume that such address is a mistake and replace it with "String.empty".
		/// </summary>
		/// <remarks>the "0.0.0.0" mean any interface or any 32-bit IP address</remarks>
		private static readonly IEnumerable<string> _exemptIpAddresses = new[] { "0.0.0.0" };

		/// <summary>
		/// extension method to substitute a special IP address with prepared string.
		/// </summary>
		internal static string SubstituteExemptAddress(this IPAddress ipAddress)
		{
			string result = ipAddress.ToString();

			return _exemptIpAddresses.Contains(result) ? string.Empty : result;
		}
	}
}
