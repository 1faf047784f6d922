/*
 * Defines the error raised when a vehicle interface settings action fails. It keeps an optional
 * inner exception as the cause.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class VciSettingsActionException : Exception
    {
        public VciSettingsActionException(string message) : base(message)
        {
        }

        public VciSettingsActionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the serializer rebuild the exception with its message and inner exception.
        /// </summary>
        protected VciSettingsActionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
