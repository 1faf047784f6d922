/*
 * Declares access to three adapters, LAN, Usb2Lan and WLAN, each identified by a hardware id and a
 * configuration id and each with a getter for its current settings. The other calls resolve a
 * netCfgInterfaceId string to an IP address, a MAC address or Usb2Lan adapter IP settings, while
 * GetInterfaceById takes a configuration id and returns the NetworkInterface.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using System.Net;
using System.Net.NetworkInformation;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    public interface INetworkInterfaceManager
    {
        string LanConfigurationId { get; }

        string LanHardwareId { get; }

        string Usb2LanConfigurationId { get; }

        string Usb2LanHardwareId { get; }

        string WlanConfigurationId { get; }

        string WlanHardwareId { get; }

        SettingsLan GetCurrentLanSettings();

        SettingsLan GetCurrentUsb2LanSettings();

        SettingsWlan GetCurrentWlanSettings();

        NetworkInterface GetInterfaceById(string configurationId);

        IPAddress GetIpAddressFromNetCfgInterfaceId(string netCfgInterfaceId);

        PhysicalAddress GetMacAddressFromNetCfgInterfaceId(string netCfgInterfaceId);

        Usb2LanAdapterIpSettings GetUsb2LanAdapterSettingsFromNetCfgInterfaceId(string netCfgInterfaceId);
    }
}
