/*
 * Abstract base for setup errors caused by invalid input. It adds no state and passes title,
 * message, comment text and error code unchanged to SetupException, so catch blocks can tell input
 * failures from major and minor ones.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public abstract class InputValidationSetupException: SetupException
    {
        protected InputValidationSetupException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        protected InputValidationSetupException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor, which the [Serializable] attribute needs so the type can be
        /// rebuilt from serialized data.
        /// </summary>
        protected InputValidationSetupException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
