/*
 * Abstract base for minor setup errors, set apart from major ones only by its type. Every
 * constructor is protected and forwards the title, message, comment text, error code and optional
 * inner exception straight to SetupException.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public abstract class MinorSetupException : SetupException
    {
        protected MinorSetupException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        protected MinorSetupException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        protected MinorSetupException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
