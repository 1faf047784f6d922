// Stand-in for the Diagnosis Platform's network API (a host, not rebuilt): it keeps what is set
// and returns it.
using Evlelix.DiagnosisPlatform.Proxy;

namespace Evlelix.DiagnosisPlatform
{
    public class Network
    {
        private static ProxyConfiguration proxyConfiguration = new ProxyConfiguration { Proxy = new Proxy.Proxy() };

        public ProxyConfiguration GetProxyConfiguration() => proxyConfiguration;

        public void SetProxyConfiguration(ProxyConfiguration configuration) => proxyConfiguration = configuration;
    }
}
