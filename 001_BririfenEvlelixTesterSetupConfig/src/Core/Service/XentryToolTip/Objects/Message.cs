using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects
{
    /// <summary>
    /// <para>
    /// Entity of a user message: its titles and texts, one of each per language.
    /// </para>
    /// <para>
    /// <strong>This class supports deserialization (Be careful with initializations).</strong>
    /// </para>
    /// </summary>
    [Serializable]
    public class Message
    {
        /// <summary>
        /// The message titles (XML elements "title") for serialization.
        /// </summary>
        [XmlElement("title", Order = 1)]
        public List<Title> Title { get; set; } = new List<Title>();

        /// <summary>
        /// The message texts (XML elements "text") for serialization.
        /// </summary>
        [XmlElement("text", Order = 2)]
        public List<Text> Text { get; set; } = new List<Text>();
    }
}
