/*
 * Results returned by IStartKeyHelper.CheckStartKeyValidity, one for each check outcome.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations
{
    public enum StartKeyValidity
    {
        Valid,
        NoLicenseOrNotMatch,
        Expired,
        NotActive
    }
}
