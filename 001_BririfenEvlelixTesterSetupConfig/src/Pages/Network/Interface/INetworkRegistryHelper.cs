/*
 * Declares registry-based lookups that map a hardware id to its network configuration id or to its
 * IP settings, and exposes the registry path of the adapter configurations.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    public interface INetworkRegistryHelper
    {
        string RegistryKeyNetworkAdapterConfigurationsPath { get; }

        SettingsIp GetIpSettingsForHardwareId(string hardwareId);

        string GetNetworkConfigurationIdFromHardwareId(string hardwareId);
    }
}
