// Stand-in for the Diagnosis Platform's vehicle network settings (a host, not rebuilt): plain
// settable data.
namespace Evlelix.DiagnosisPlatform.VehicleNetworkSettings.Objects
{
    public class NetworkSettings
    {
        public LanSettings LanSettings { get; set; }

        public WifiSettings WifiSettings { get; set; }
    }

    public class LanSettings
    {
        public InterfaceSettings InterfaceSettings { get; set; }

        public ProxySettings ProxySettings { get; set; }

        public string RdsFullyQualifiedHostName { get; set; }
    }

    public class InterfaceSettings
    {
        public string DnsIpAddress { get; set; }

        public string FullyQualifiedHostName { get; set; }

        public string Gateway { get; set; }

        public bool IsAutomaticDnsEnabled { get; set; }

        public bool IsDhcpEnabled { get; set; }

        public string SubnetMask { get; set; }
    }

    public class ProxySettings
    {
        public string FullyQualifiedHostName { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string User { get; set; }
    }

    public class WifiSettings
    {
    }
}
