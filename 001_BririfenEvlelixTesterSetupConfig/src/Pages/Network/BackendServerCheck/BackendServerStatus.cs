/*
 * Lists server reachability states as uint, with NotAvailable explicitly set to 0, so a zero or
 * unset value reads as not available.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck
{
    public enum BackendServerStatus : uint
    {
        NotAvailable = 0,
        Checking = 1,
        Unknown = 2,
        Available = 3
    }
}
