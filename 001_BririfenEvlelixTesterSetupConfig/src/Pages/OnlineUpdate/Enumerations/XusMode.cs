/*
 * Three selectable modes, passed together with a host to IXusService.SetXusConnectorMode.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations {
    public enum XusMode {
        XusFull,
        XusLight,
        Deactivated
    }
}
