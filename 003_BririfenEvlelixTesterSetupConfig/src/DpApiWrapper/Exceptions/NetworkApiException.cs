/*
 * Defines the error raised when a call of the Diagnosis Platform network API fails, with the
 * failure as its inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Exceptions
{
    [Serializable]
    public class NetworkApiException : Exception
    {
        public NetworkApiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NetworkApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
