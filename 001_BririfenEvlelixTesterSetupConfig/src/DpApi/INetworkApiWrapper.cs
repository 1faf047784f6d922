/*
 * Declares read-only network state (airplane mode, online state and an integer update service
 * mode) and paired get and set calls for the proxy configuration and the vehicle network settings.
 * Reading vehicle network settings takes a public key string, and a proxy for a URL comes either
 * as a Proxy object or as an IWebProxy.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    public interface INetworkApiWrapper
    {
        bool IsAirplaneModeActivated { get; }

        bool IsSystemOnline { get; }

        int XentryUpdateServiceMode { get; }

        Proxy GetProxy(string url);

        ProxyConfiguration GetProxyConfiguration();

        NetworkSettings GetVehicleNetworkSettings(string publicKey);

        IWebProxy GetWebProxy(string url);

        void SetProxyConfiguration(ProxyConfiguration proxyConfiguration);

        void SetVehicleNetworkSettings(NetworkSettings networkSettings);
    }
}
