/*
 * Plain exception for failures in a serialization service. It derives from Exception rather than
 * SetupException, so it carries no title, comment text or error code, and its constructors only
 * forward a message and inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class SerializationServiceException : Exception
    {
        public SerializationServiceException()
        {
        }

        public SerializationServiceException(string message) : base(message)
        {
        }

        public SerializationServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SerializationServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
