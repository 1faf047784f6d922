/*
 * Concrete setup exception for the service layer. Unlike the abstract major, minor and
 * input-validation bases, it can be thrown directly, and its public constructors forward all four
 * setup values and an optional inner exception to SetupException.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public class ConfigAssistServiceException : SetupException
    {
        public ConfigAssistServiceException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        public ConfigAssistServiceException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        protected ConfigAssistServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
