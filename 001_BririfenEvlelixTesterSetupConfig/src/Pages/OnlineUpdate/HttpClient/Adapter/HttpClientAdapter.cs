/*
 * Implements IHttpClient by building a new HttpClientHandler and HttpClient for each GET or POST,
 * using the proxy that IProxyService picks for that request's URI. The handler and the client are
 * disposed after the awaited call returns. The HttpResponseMessage is returned to the caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading.Tasks;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Proxy;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter
{
    [ExcludeFromCodeCoverage]
    internal sealed class HttpClientAdapter : IHttpClient
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly IProxyService proxyService;

        public HttpClientAdapter(IHttpClientFactory httpClientFactory, IProxyService proxyService)
        {
            this.httpClientFactory = httpClientFactory ?? throw new System.ArgumentNullException(nameof(httpClientFactory));
            this.proxyService = proxyService ?? throw new System.ArgumentNullException(nameof(proxyService));
        }

        /// <inheritdoc />
        public async Task<HttpResponseMessage> GetAsync(string uri)
        {
            using (var httpClientHandler = new HttpClientHandler())
            {
                // The proxy is looked up per URI, so requests to different addresses can go
                // through different proxies.
                httpClientHandler.Proxy = this.proxyService.GetProxy(uri);

                using (var httpClient = this.httpClientFactory.CreateHttpClient(httpClientHandler))
                {
                    // Awaiting inside the using blocks keeps the client and handler alive until
                    // the response arrives. Returning the task without awaiting it would dispose
                    // them too early.
                    return await httpClient.GetAsync(uri);
                }
            }
        }

        /// <inheritdoc />
        public async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
        {
            using (var httpClientHandler = new HttpClientHandler())
            {
                httpClientHandler.Proxy = this.proxyService.GetProxy(requestUri);

                using (var httpClient = this.httpClientFactory.CreateHttpClient(httpClientHandler))
                {
                    return await httpClient.PostAsync(requestUri, content);
                }
            }
        }
    }
}
