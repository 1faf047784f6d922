/*
 * Raised by HttpClientService when a request cannot be sent or its response cannot be read; the
 * XUS service catches it and reports the server as not reachable.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Exceptions
{
    [Serializable]
    public class HttpClientServiceException : Exception
    {
        public HttpClientServiceException(string message) : base(message)
        {
        }

        public HttpClientServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected HttpClientServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
