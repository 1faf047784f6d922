/*
 * Result of the helper's lookup; an unmatched adapter leaves every property at its default.
 */
namespace Bririfen.NetworkInformation
{
    public class NetworkInterfaceInformation
    {
        public bool IsActivated { get; set; }
        public bool IsConnected { get; set; }
        public int SignalStrength { get; set; }
    }
}
