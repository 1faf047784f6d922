/*
 * XML-serializable group of backend server URLs with a name and information text; the defaults
 * keep the strings empty and the URL array non-null when XML elements are absent.
 */
using System;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types
{
    [Serializable]
    public class BackendServerGroup
    {
        public string Name { get; set; } = string.Empty;

        public string Information { get; set; } = string.Empty;

        [XmlArray("ArrayOfBackendServerUrl")]
        [XmlArrayItem("BackendServerUrl")]
        public BackendServerUrl[] BackendServerUrls { get; set; } = new BackendServerUrl[0];
    }
}
