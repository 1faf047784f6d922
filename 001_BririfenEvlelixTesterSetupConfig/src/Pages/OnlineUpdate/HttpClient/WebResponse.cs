/*
 * Immutable pair of an HTTP status code and the body text. HttpClientService fills it after
 * reading the body, so it stays usable once the response message is disposed.
 */
using System.Net;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient
{
    /// <inheritdoc />
    public class WebResponse : IWebResponse
    {
        /// <inheritdoc />
        public WebResponse(HttpStatusCode statusCode, string responseStreamContent)
        {
            this.StatusCode = statusCode;
            this.ResponseStreamContent = responseStreamContent;
        }

        /// <inheritdoc />
        public string ResponseStreamContent { get; }

        /// <inheritdoc />
        public HttpStatusCode StatusCode { get; }
    }
}
