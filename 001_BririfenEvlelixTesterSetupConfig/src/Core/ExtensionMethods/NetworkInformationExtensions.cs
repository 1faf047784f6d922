using System.Linq;
using System.Net.NetworkInformation;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	/// <summary>
	/// In addition to IPv4 and IPv6 addresses, network interfaces, such as those corresponding to network adapters, also have an address used for communication at the data link layer.
	/// On Ethernet networks, this address is commonly known as a Media Access Control (MAC) address, and is typically recorded for many network operations, such as logging.
	/// </summary>
	internal static class NetworkInformationExtensions
	{
		internal static string ToFormattedString(this PhysicalAddress physicalAddress)
		{
			var addressBytes = physicalAddress.GetAddressBytes();
			return (string.Join(":", addressBytes.Select(x => x.ToString("X2"))));
		}
	}
}
