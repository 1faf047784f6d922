/*
 * Defines the error raised when wireless profile management fails. It carries a message and,
 * optionally, the underlying exception that caused it.
 */
namespace Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class WlanProfilesManagerException : Exception
    {
        public WlanProfilesManagerException(string message) : base(message)
        {
        }

        public WlanProfilesManagerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the message and inner exception when an instance is deserialized, which the
        /// Serializable attribute relies on for a round trip.
        /// </summary>
        protected WlanProfilesManagerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
