/*
 * Narrows HTTP access to awaitable GET and POST calls that return HttpResponseMessage, behind a
 * replaceable interface.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter
{
    public interface IHttpClient
    {
        Task<HttpResponseMessage> GetAsync(string uri);

        Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content);
    }
}
