/*
 * Creates an HttpClient over the given handler; HttpClientAdapter obtains its clients through this
 * factory.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter
{
    [ExcludeFromCodeCoverage]
    internal class HttpClientFactory : IHttpClientFactory
    {
        /// <inheritdoc />
        public System.Net.Http.HttpClient CreateHttpClient(HttpClientHandler httpClientHandler)
        {
            return new System.Net.Http.HttpClient(httpClientHandler);
        }
    }
}
