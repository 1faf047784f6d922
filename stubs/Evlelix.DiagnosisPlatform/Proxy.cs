// Stand-in for the Diagnosis Platform's proxy types: plain settable data.
namespace Evlelix.DiagnosisPlatform.Proxy
{
    public class Proxy
    {
        public string Address { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }
    }

    public class ProxyConfiguration
    {
        public bool AutoConfigEnabled { get; set; }

        public string AutoConfigUrl { get; set; }

        public bool AutoDetect { get; set; }

        public string BypassList { get; set; }

        public bool BypassOnLocal { get; set; }

        public Proxy Proxy { get; set; }

        public bool ProxyEnabled { get; set; }
    }
}
