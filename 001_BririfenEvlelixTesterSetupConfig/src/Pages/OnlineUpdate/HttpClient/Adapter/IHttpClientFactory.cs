/*
 * Builds a System.Net.Http.HttpClient from a handler that the caller configures and passes in.
 */
using System.Diagnostics.CodeAnalysis;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter
{
    public interface IHttpClientFactory
    {
        System.Net.Http.HttpClient CreateHttpClient(System.Net.Http.HttpClientHandler httpClientHandler);
    }
}
