using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions
{
    /// <summary>
    /// A major error of the network page.
    /// </summary>
    [Serializable]
    public class NetworkException : MajorSetupException
    {
        public NetworkException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        public NetworkException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
        {
        }

        /// <summary>
        /// Passes on a failure of the ConfigAssist service with its texts and error code.
        /// </summary>
        public NetworkException(ConfigAssistServiceException innerException) : base(innerException.Title, innerException.Message, innerException.CommentText, innerException.ErrorCode, innerException)
        {
        }

        protected NetworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
