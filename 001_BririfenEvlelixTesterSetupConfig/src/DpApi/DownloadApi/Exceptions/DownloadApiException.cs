/*
 * Defines the exception for download API failures; it adds only the standard constructors and
 * serialization support, and coverage tools skip it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DownloadApiException : Exception
    {
        public DownloadApiException()
        {
        }

        public DownloadApiException(string message) : base(message)
        {
        }

        public DownloadApiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization calls this; without it, a serialized instance could not be restored.
        /// </summary>
        protected DownloadApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
