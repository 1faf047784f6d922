/*
 * Defines the exception a failing configuration step raises; every constructor passes its
 * arguments unchanged to SetupException and adds no state of its own.
 */
using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
    /// <summary> Exception for exceptions combined with config projects steps.</summary>
    [Serializable]
    public class ConfigException : SetupException
    {
        /// <summary>
        /// Use when no underlying exception caused the failure.
        /// </summary>
        public ConfigException(string title, string message, string commentText, ErrorCode errorCode)
            : base(title, message, commentText, errorCode)
        {
        }

        /// <summary>
        /// Use when wrapping a caught exception, which is passed on as the inner cause.
        /// </summary>
        public ConfigException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException)
            : base(title, message, commentText, errorCode, innerException)
        {
        }

        /// <summary>
        /// Called when a serialized instance is read back; it hands the stored data to the base
        /// constructor.
        /// </summary>
        protected ConfigException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
