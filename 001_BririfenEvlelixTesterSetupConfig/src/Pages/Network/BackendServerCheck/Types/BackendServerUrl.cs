using System;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types
{
    [Serializable]
    public class BackendServerUrl
    {
        [XmlIgnore]
        public string BestUrl
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(VisibleUrl))
                    return VisibleUrl;

                // VisibleUrl is optional and ActualUrl might include login credentials 
                // => so ActualUrl is a fallback-Url, if VisibleUrl is not specified
                return ActualUrl;
            }
        }

        [XmlElement("ActualUrl")]
        public string ActualUrl { get; set; } = string.Empty;

        [XmlElement("VisibleUrl")]
        public string VisibleUrl { get; set; } = string.Empty;

        [XmlElement("Port")]
        public int Port { get; set; }

        [XmlIgnore]
        public BackendServerStatus ServerStatus { get; set; } = BackendServerStatus.Unknown;
    }
}
