using System;
using System.Xml.Serialization;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects
{
    /// <summary>
    /// <para>
    /// Entity of a tool tip message parameter.
    /// </para>
    /// <para>
    /// <strong>This class supports deserialization (Be careful with initializations).</strong>
    /// </para>
    /// </summary>
    [Serializable]
    public class Parameter
    {
        /// <summary>
        /// The content of an XML text node of parameter entity for serialization.
        /// </summary>
        [XmlText]
        public string InnerText { get; set; }

        /// <summary>
        /// The parameter type as XML "name" attribute for serialization and deserialization.
        /// </summary>
        /// <remarks>
        /// We use string for XML deserialization. Use the <see cref="Type"/> property for mapping the name to an enumeration value.
        /// </remarks>
        [XmlAttribute("name")]
        public string Name
        {
            get => Type.MapParameterTypeToName();
            set
            {
                if (Enum.TryParse<ParameterType>(value, true, out var newType))
                    Type = newType;
            }
        }

        /// <summary>
        /// Parameter type.
        /// </summary>
        [XmlIgnore]
        public ParameterType Type { get; set; }
    }
}
