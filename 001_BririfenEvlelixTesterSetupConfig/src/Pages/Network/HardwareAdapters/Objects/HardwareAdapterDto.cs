/*
 * Holds one network adapter entry, filled by the XML serializer from an element's hardwareId and
 * priority attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters.Objects
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class HardwareAdapterDto
    {
        [XmlAttribute("hardwareId")]
        public string HardwareId { get; set; }
        [XmlAttribute("priority")]
        public int Priority { get; set; }
    }
}
