/*
 * Classifies connection states by checking whether they appear in a fixed list.
 */
using System.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    public static class NetworkOperationResultExtension
    {
        public static bool IsConnectedState(this NetConnectionStatus status)
        {
            return ValidConnectionStates.Contains(status);
        }

        /// <summary>
        /// Includes Connecting and AuthenticationFailed, so true does not mean the link is up;
        /// Disconnected, the hardware states and Other return false.
        /// </summary>
        private static readonly NetConnectionStatus[] ValidConnectionStates = {
            NetConnectionStatus.Connected,
            NetConnectionStatus.Connecting,
            NetConnectionStatus.Authenticating,
            NetConnectionStatus.AuthenticationSucceeded,
            NetConnectionStatus.AuthenticationFailed
        };
    }
}
