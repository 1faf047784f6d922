/*
 * The proxy settings as the final overview shows them; equal when all fields are equal, so the
 * overview raises a change only for new values.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public class ProxyInfo
    {
        public string Address { get; set; }

        public string AutoScript { get; set; }

        public bool AutoDetect { get; set; }

        public string BypassList { get; set; }

        public bool BypassLocal { get; set; }

        public bool IsEnabled { get; set; }

        public string Password { get; set; }

        public string Port { get; set; }

        public string User { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ProxyInfo other
                && Address == other.Address
                && AutoScript == other.AutoScript
                && AutoDetect == other.AutoDetect
                && BypassList == other.BypassList
                && BypassLocal == other.BypassLocal
                && IsEnabled == other.IsEnabled
                && Password == other.Password
                && Port == other.Port
                && User == other.User;
        }

        public override int GetHashCode()
        {
            return (Address, AutoScript, AutoDetect, BypassList, BypassLocal, IsEnabled, Password, Port, User).GetHashCode();
        }
    }
}
