/*
 * Exception for failures when calling an external library. It derives directly from Exception, has
 * no parameterless constructor, and forwards the message and optional inner exception to the base
 * unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public class ExternalLibraryException : Exception
    {
        public ExternalLibraryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ExternalLibraryException(string message) : base(message)
        {
        }

        protected ExternalLibraryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
