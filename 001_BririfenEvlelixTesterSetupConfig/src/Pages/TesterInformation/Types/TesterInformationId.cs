/*
 * Gives ten tester information entries fixed ids 0 to 9, so each number stays the same if members
 * are reordered.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Types
{
    public enum TesterInformationId
    {
        Components = 0, 
        StartKey = 1, 
        Metrology = 2, 
        ZeroTimeUpdate = 3, 
        OnlineUpdate = 4, 
        Input = 5, 
        Networking = 6, 
        NetworkingOpenShell = 7, 
        Vci = 8, 
        FirstTimeUse = 9,
    }
}
