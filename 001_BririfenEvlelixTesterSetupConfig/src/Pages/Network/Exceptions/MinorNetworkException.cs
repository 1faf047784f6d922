using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions
{
    /// <summary>
    /// A minor error of the network page: a warning the user may pass.
    /// </summary>
    [Serializable]
    public class MinorNetworkException : MinorSetupException
    {
        public MinorNetworkException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        protected MinorNetworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
