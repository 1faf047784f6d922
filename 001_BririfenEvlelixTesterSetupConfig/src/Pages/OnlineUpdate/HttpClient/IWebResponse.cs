/*
 * Holds the body of a response as a string, together with its HTTP status code.
 */
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient
{
    public interface IWebResponse
    {
        string ResponseStreamContent { get; }
        HttpStatusCode StatusCode { get; }
    }
}
