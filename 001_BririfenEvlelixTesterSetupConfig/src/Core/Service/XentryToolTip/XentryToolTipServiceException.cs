using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip
{
    /// <summary>
    /// Raised when a tooltip message can't be built or handed to the tooltip application.
    /// </summary>
    [Serializable]
    public class XentryToolTipServiceException : Exception
    {
        public XentryToolTipServiceException(string message) : base(message)
        {
        }

        public XentryToolTipServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected XentryToolTipServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
