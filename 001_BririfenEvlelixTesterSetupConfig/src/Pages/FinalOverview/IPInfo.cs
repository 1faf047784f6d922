/*
 * The IP settings of a LAN or WLAN adapter as the final overview shows them; equal when all fields
 * are equal, so the overview raises a change only for new values.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public class IPInfo
    {
        public string Address { get; set; }

        public string Gateway { get; set; }

        public string Subnetmask { get; set; }

        public override bool Equals(object obj)
        {
            return obj is IPInfo other
                && Address == other.Address
                && Gateway == other.Gateway
                && Subnetmask == other.Subnetmask;
        }

        public override int GetHashCode()
        {
            return (Address, Gateway, Subnetmask).GetHashCode();
        }
    }
}
