using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects
{
    /// <summary>
    /// <para>
    /// Entity of a XentryToolTip user message.
    /// </para>
    /// <para>
    /// <strong>This class supports deserialization (Be careful with initializations).</strong>
    /// </para>
    /// </summary>
    [Serializable]
    [XmlRoot(IsNullable = false, ElementName = "tooltip")]
    public class XentryToolTipMessage
    {
        /// <summary>
        /// The message's configuration XML attribute or name for serialization.
        /// </summary>
        [XmlAttribute(AttributeName = "config")]
        public string Config { get; set; }

        /// <summary>
        /// The list of message parameter items (XML element) for serialization.
        /// </summary>
        [XmlArray("parameter", Order = 1)]
        [XmlArrayItem("param", IsNullable = false)]
        public List<Parameter> Parameter { get; set; } = new List<Parameter>();

        /// <summary>
        /// The message definition for each language (XML element) for serialization.
        /// </summary>
        [XmlElement("message", Order = 2)]
        public Message Message { get; set; }
    }
}
