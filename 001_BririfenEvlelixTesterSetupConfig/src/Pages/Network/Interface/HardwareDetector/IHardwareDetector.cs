/*
 * Declares a two-step lookup: a hardware id string maps to a nullable Guid, and that Guid maps to
 * the IPv4 address of the adapter.
 */
using System;
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector
{
    public interface IHardwareDetector
    {
        IPAddress GetIpv4AddressForAdapterByNetCfgIntefaceId(Guid? guid);

        Guid? GetNetCfgIntefaceIdFromHardwareId(string hardwareId);
    }
}
