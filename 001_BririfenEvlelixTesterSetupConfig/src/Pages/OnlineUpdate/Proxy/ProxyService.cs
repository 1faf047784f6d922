/*
 * Turns the proxy that the network API wrapper reports for a URL into an IWebProxy for
 * HttpClientHandler. A null result, or one with no address, no port and no credentials, falls back
 * to WebRequest.DefaultWebProxy. Otherwise a WebProxy is built from the address and port.
 */
using System;
using System.Net;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions;

using DpApi = Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Proxy
{
    internal class ProxyService : IProxyService
    {
        private readonly INetworkApiWrapper networkApiWrapper;

        public ProxyService(INetworkApiWrapper networkApiWrapper)
        {
            this.networkApiWrapper = networkApiWrapper ?? throw new ArgumentNullException(nameof(networkApiWrapper));
        }

        public IWebProxy GetProxy(string url)
        {
            var sdkProxy = this.networkApiWrapper.GetProxy(url);

            if (sdkProxy is null || this.IsEmptyProxy(sdkProxy))
            {
                return WebRequest.DefaultWebProxy;
            }

           ICredentials proxyCredentials = null;
            // A user name that is missing or only whitespace means no credentials are set, even
            // when a password is present.
            if (!string.IsNullOrWhiteSpace(sdkProxy.UserName))
            {
                proxyCredentials = new NetworkCredential(sdkProxy.UserName, sdkProxy.Password);
            }

            var proxy = new WebProxy(sdkProxy.Address, sdkProxy.Port);
            if (proxyCredentials != null)
            {
                proxy.Credentials = proxyCredentials;
            }

            return proxy;
        }

        private bool IsEmptyProxy(DpApi.Objects.Proxy proxy)
        {
            // Empty only when all four fields are unset. For example, a port of 8080 with a null
            // address is not empty and goes on to build a WebProxy.
            return proxy.Address == null && proxy.Port == 0 && proxy.UserName == null && proxy.Password == null;
        }
    }
}
