using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions
{
    /// <summary>
    /// An invalid input on the network page.
    /// </summary>
    [Serializable]
    public class NetworkInputValidationException : InputValidationSetupException
    {
        public NetworkInputValidationException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
        {
        }

        protected NetworkInputValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
