/*
 * Two connectivity flags, both false until a caller sets them.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService
{
    public class XusConnectionState
    {
        public bool IsBackendConnected { get; set; }

        public bool IsXusConnected { get; set; }
    }
}
