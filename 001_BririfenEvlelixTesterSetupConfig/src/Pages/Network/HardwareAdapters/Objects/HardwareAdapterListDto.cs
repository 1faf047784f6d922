/*
 * Maps the networkAdapters XML root to three adapter lists, one for each of the lan, usb2lan and
 * wlan wrapper elements. Each wrapper holds adapter elements whose hardware id and priority are
 * XML attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters.Objects
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlRootAttribute("networkAdapters")]
    public class HardwareAdapterListDto
    {
        [XmlArray("lan")]
        [XmlArrayItem("adapter", typeof(HardwareAdapterDto))]
        public List<HardwareAdapterDto> LanAdapters { get; set; }

        [XmlArray("usb2lan")]
        [XmlArrayItem("adapter", typeof(HardwareAdapterDto))]
        public List<HardwareAdapterDto> Usb2LanAdapters { get; set; }

        [XmlArray("wlan")]
        [XmlArrayItem("adapter", typeof(HardwareAdapterDto))]
        public List<HardwareAdapterDto> WlanAdapters { get; set; }
    }
}
