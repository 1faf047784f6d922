/*
 * Defines the error raised when a tablet settings action fails, with an optional inner cause. The
 * type is excluded from code coverage figures.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [Serializable]
    [ExcludeFromCodeCoverage]
    public class HottabSettingsActionException : Exception
    {
        public HottabSettingsActionException(string message) : base(message)
        {
        }

        public HottabSettingsActionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, restoring its message and cause.
        /// </summary>
        protected HottabSettingsActionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
