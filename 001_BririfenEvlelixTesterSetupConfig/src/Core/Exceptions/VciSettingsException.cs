/*
 * Exception for errors in interface-device settings. It derives from Exception, not
 * SetupException, so it carries only a message and an optional inner exception, and it can also be
 * created with no arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public class VciSettingsException : Exception
    {
        public VciSettingsException()
        {
        }

        public VciSettingsException(string message) : base(message)
        {
        }

        public VciSettingsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected VciSettingsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
