using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging
{
    /// <summary>
    /// Bundled parameters for the diagnosis system monitor extension (called Sys-Mon).
    /// The current sys-mon configuration does not provide new parameters.
    /// Therefore it was refactored to a single call.
    /// </summary>
    public struct SysMonLogParameters
    {
        public string AdditionalInformationUsedUrl { get; set; }

        public string ApplicationVersion { get; set; }

        public bool DnsSettingsIsSetAutomatically { get; set; }

        public SysMonErrorCode ErrorCode { get; set; }

        public SysMonFunction Function { get; set; }

        public bool IpSettingsIsSetAutomatically { get; set; }

        public InternetProtocol IpVersion { get; set; }

        public string NotReachableServerList { get; set; }

        public bool OnlineUpdateIsActivated { get; set; }

        public bool OnlineUpdateIsRetusLight { get; set; }

        public bool ProxyIsAuthentificationUsed { get; set; }

        public bool ProxyIsAutomaticDetection { get; set; }

        public bool ProxyIsUsed { get; set; }

        public bool ProxyIsUsingScript { get; set; }

        public bool ServerCheckIsStartedManually { get; set; }

        public string WisServer { get; set; }

        public WlanEncryption WlanEncryption { get; set; }

        public bool WlanFrequencyBandIs24Ghz { get; set; }

        public bool WlanIsManualConfiguration { get; set; }

        public string WlanSsid { get; set; }

        /// <summary>
        /// Gets or sets WLAN Standard/Security.
        /// </summary>
        /// <remarks> Named "WlanStandard" instead of "WlanSecurity" for backwards compatibility. </remarks>
        public WlanSecurity WlanStandard { get; set; }
    }
}
