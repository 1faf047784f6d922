/*
 * Abstract base for major setup errors. Like its minor and input-validation siblings, it adds
 * nothing to SetupException and only forwards constructor arguments, so its meaning lies entirely
 * in the type that catch blocks test for.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public abstract class MajorSetupException : SetupException
    {
        protected MajorSetupException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        protected MajorSetupException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        protected MajorSetupException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
