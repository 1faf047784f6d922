/*
 * Setup exception for user-settings failures, kept in the configuration namespace rather than
 * Core. It derives directly from SetupException instead of a major, minor or input-validation
 * base, so catch blocks for those categories do not catch it.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
    [Serializable]
    public class UserSettingsException : SetupException
    {
        public UserSettingsException(string title, string message, string commentText, ErrorCode errorCode)
            : base(title, message, commentText, errorCode)
        {
        }

        public UserSettingsException(string title, string message, string commentText, ErrorCode errorCode,
            Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        protected UserSettingsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
