/*
 * Serializes request objects to JSON content and runs GET and POST calls through IHttpClient
 * synchronously, blocking on each task's Result. The status code and body text are copied into a
 * WebResponse. A null URI, and the listed transport failures, surface as
 * HttpClientServiceException. POST filters exceptions by type, while GET unwraps the
 * AggregateException that blocking on Result produces.
 */
using System;
using System.Net.Http;
using System.Text;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Exceptions;

using Newtonsoft.Json;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient
{
    public class HttpClientService : IHttpClientService
    {
        private readonly IHttpClient httpClient;

        public HttpClientService(IHttpClient httpClient)
        {
            this.httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        /// <inheritdoc />
        public HttpContent CreateStringContent(object request)
        {
            // Null is rejected before serialization. Any other object is serialized by Json.NET
            // and sent as UTF-8 application/json.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request), "Content source cannot be null.");
            }

            var serializedContent = JsonConvert.SerializeObject(request);
            return new StringContent(serializedContent, Encoding.UTF8, "application/json");
        }

        /// <inheritdoc />
        public IWebResponse GetPostWebResponesFrom(string requestUri, HttpContent content)
        {
            if (requestUri is null)
            {
                throw new HttpClientServiceException($"'{nameof(requestUri)}' was null.");
            }

            try
            {
                // Result blocks until the task completes and wraps any failure in an
                // AggregateException. The body is read before the using disposes the response
                // message.
                using (var webResponseMessage = this.httpClient.PostAsync(requestUri, content).Result)
                {
                    return new WebResponse(webResponseMessage.StatusCode, webResponseMessage.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
                when (ex is AggregateException || ex is ArgumentNullException || ex is HttpRequestException
                      || ex is NetworkApiException)
            {
                // Only the four listed exception types are wrapped; any other exception propagates
                // unchanged.
                throw new HttpClientServiceException($"Error while handling post request and response.", ex);
            }
        }

        /// <inheritdoc />
        public IWebResponse GetWebResponesFrom(string requestUri)
        {
            if (requestUri is null)
            {
                throw new HttpClientServiceException($"'{nameof(requestUri)}' was null.");
            }

            try
            {
                using (var webResponseMessage = this.httpClient.GetAsync(requestUri).Result)
                {
                    return new WebResponse(webResponseMessage.StatusCode, webResponseMessage.Content.ReadAsStringAsync().Result);
                }
            }
            catch (AggregateException exception)
            {
                // Handle runs the lambda once for each inner exception. InvalidOperationException,
                // NetworkApiException and HttpRequestException leave as HttpClientServiceException
                // carrying the URI, and any other inner exception is thrown as itself.
                exception.Handle(
                    ex =>
                    {
                        if (ex is InvalidOperationException)
                        {
                            throw new HttpClientServiceException($"Invalid operation on '{requestUri}'.", ex);
                        }

                        if (ex is NetworkApiException || ex is HttpRequestException)
                        {
                            throw new HttpClientServiceException($"The request on '{requestUri}' failed due to an underlying issue such as network connectivity.", ex);
                        }

                        throw ex;
                    });

                throw;
            }
        }
    }
}
