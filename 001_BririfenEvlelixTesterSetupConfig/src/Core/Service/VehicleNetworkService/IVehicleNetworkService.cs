/*
 * Declares reads and saves for three LAN sections of the vehicle network configuration: interface
 * settings, proxy settings and an Rds address held as a string. The proxy save also takes a flag
 * for using the network proxy settings, and NetworkProxyEqualsVehicleNetworkProxy compares the two
 * proxies.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService
{
    public interface IVehicleNetworkService
    {
        bool IsXusModeFull { get; }

        InterfaceSettings GetLanInterfaceSection();

        ProxySettings GetLanProxySection();

        string GetLanRdsSection();

        bool NetworkProxyEqualsVehicleNetworkProxy();

        void SaveLanInterfaceSection(InterfaceSettings interfaceSettings);

        void SaveLanProxySection(ProxySettings proxySettings, bool useNetworkProxySettings);

        void SaveLanRdsSection(string rdsAddress);
    }
}
