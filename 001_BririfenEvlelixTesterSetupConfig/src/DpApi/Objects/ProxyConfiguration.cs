/*
 * Local copy of the platform proxy configuration: auto-config and auto-detect switches, bypass
 * rules and a manual Proxy, filled by the conversion helpers.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects
{
    public class ProxyConfiguration
    {

        #region Properties
        public bool AutoConfigEnabled { get; set; }

        public string AutoConfigUrl { get; set; }

        public bool AutoDetect { get; set; }

        public string BypassList { get; set; }

        public bool BypassOnLocal { get; set; }

        public Proxy Proxy { get; set; }

        public bool ProxyEnabled { get; set; }
        #endregion
    }
}
