/*
 * Data shapes for the update service: a JSON body that sets the connector mode and host, and an
 * XML tree read from the state endpoint. In that tree ServerResponse holds ConnectionStates, which
 * holds the per-connection items and the overall result.
 */
using Newtonsoft.Json;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService.Objects
{
    internal class XusModeRequestDto
    {
        /// <summary>
        /// Written under the JSON key "mode"; XusService fills it with the download API's numeric
        /// conversion of a XusMode.
        /// </summary>
        [JsonProperty("mode")]
        public long Mode { get; set; }

        /// <summary>
        /// Written under the JSON key "rdsip"; XusService fills it with the host given to
        /// SetXusConnectorMode.
        /// </summary>
        [JsonProperty("rdsip")]
        public string RdsHost { get; set; }
    }

    [System.Serializable]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ConnectionStateItems
    {
        [System.Xml.Serialization.XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Success")]
        public bool Success { get; set; }
    }

    [System.Serializable]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ConnectionStates
    {
        /// <summary>
        /// Items are read from a ConnectionStateItems wrapper element whose children are each named
        /// ConnectionState.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ConnectionStateItems")]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "ConnectionState")]
        public ConnectionStateItems[] ConnectionStateItem { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "OverallResult")]
        public bool OverallResult { get; set; }
    }

    /// <summary>
    /// The root name and namespace must match the response, or XmlSerializer throws
    /// InvalidOperationException, which GetResponseResult turns into false.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot("RetusStateResponse", Namespace = "http://schemas.datacontract.org/2004/07/Bririfen.Evlelix.RetailUpdateService.RegioDiBaService.IB.Data")]
    public class ServerResponse
    {
        [System.Xml.Serialization.XmlElement("ConnectionStates")]
        public ConnectionStates ConnectionState { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SystemTime")]
        public string SystemTime { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Version")]
        public string Version { get; set; }
    }
}
