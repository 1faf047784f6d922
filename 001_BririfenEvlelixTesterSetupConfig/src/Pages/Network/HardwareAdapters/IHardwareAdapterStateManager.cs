/*
 * Declares how LAN and WLAN adapter states are worked out: each call takes the previous
 * HardwareAdapterState and a network interface manager and returns the new state.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters
{
    public interface IHardwareAdapterStateManager
    {
        HardwareAdapterState GetLanAdapterState(HardwareAdapterState previousState, INetworkInterfaceManager networkInterfaceManager);

        HardwareAdapterState GetWlanAdapterState(HardwareAdapterState previousState, INetworkInterfaceManager networkInterfaceManager);
    }
}
