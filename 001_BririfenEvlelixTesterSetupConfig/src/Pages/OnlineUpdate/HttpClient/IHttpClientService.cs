/*
 * Turns a request object into HttpContent, then runs GET or POST calls that return IWebResponse
 * rather than tasks.
 */
using System.Net.Http;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient
{
    public interface IHttpClientService
    {
        HttpContent CreateStringContent(object request);

        IWebResponse GetPostWebResponesFrom(string requestUri, HttpContent content);

        IWebResponse GetWebResponesFrom(string requestUri);
    }
}
