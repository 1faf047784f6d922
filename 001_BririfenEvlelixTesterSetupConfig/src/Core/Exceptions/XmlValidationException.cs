/*
 * Exception for XML validation failures that tags its message with an XmlValidationError kind,
 * which the constructors store in a read-only property.
 */
using System;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public class XmlValidationException : Exception
    {
        public XmlValidationException(string message, XmlValidationError errorType)
            : base(message)
        {
            ErrorType = errorType;
        }

        public XmlValidationException(string message, Exception innerException, XmlValidationError errorType)
            : base(message, innerException)
        {
            ErrorType = errorType;
        }

        protected XmlValidationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ErrorType = (XmlValidationError)info.GetValue(nameof(ErrorType), typeof(XmlValidationError));
        }

        public XmlValidationError ErrorType { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorType), ErrorType);
        }

        /// <summary>
        /// Puts the kind in brackets ahead of the base text, so a base message "Missing node"
        /// becomes "[&lt;ErrorType name&gt;] Missing node", with the enum value turned into text by
        /// string interpolation.
        /// </summary>
        public override string Message => $"[{ErrorType}] {base.Message}";
    }
}
