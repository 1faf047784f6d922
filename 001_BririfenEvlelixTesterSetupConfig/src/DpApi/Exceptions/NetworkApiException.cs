/*
 * Defines the exception for network API failures, with the standard constructors for a message and
 * a wrapped cause.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Exceptions
{
    [Serializable]
    public class NetworkApiException : Exception
    {
        public NetworkApiException()
        {
        }

        public NetworkApiException(string message) : base(message)
        {
        }

        public NetworkApiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The runtime calls this to rebuild a serialized instance; without it, deserialization
        /// fails.
        /// </summary>
        protected NetworkApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
