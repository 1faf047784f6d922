using System;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects
{
    /// <summary>
    /// <para>
    /// Entity of a text object.
    /// </para>
    /// <para>
    /// <strong>This class supports deserialization (Be careful with initializations).</strong>
    /// </para>
    /// </summary>
    [Serializable]
    public class Text
    {
        /// <summary>
        /// The content of an XML text node of parameter entity for serialization.
        /// </summary>
        [XmlText]
        public string InnerText { get; set; }

        /// <summary>
        /// The text language as XML "lang" attribute for serialization and deserialization.
        /// </summary>
        [XmlAttribute("lang")]
        public string Language { get; set; }
    }
}
