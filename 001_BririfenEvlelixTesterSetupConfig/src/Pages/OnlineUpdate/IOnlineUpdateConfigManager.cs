/*
 * Reads and writes OnlineUpdateSettings as one whole object, in either direction.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate
{
    public interface IOnlineUpdateConfigManager
    {
        OnlineUpdateSettings Read();
        void Write(OnlineUpdateSettings settings);
    }
}
