/*
 * Receives the progress of a start key import: main and sub progress text, an overall CheckState,
 * and separate connection states for internet, key server and start key test status.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels.StartKey;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels
{
    public interface IImportStartKeyListener
    {
        void SetInProgressStateSubText(string inProgressStateSubText);
        void SetInProgressStateText(string inProgressStateText);
        void SetStartKeyCheckState(CheckState checkState);
        void SetStatusInternet(CheckConnectionState connectionState);
        void SetStatusKeyServer(CheckConnectionState connectionState);
        void SetStatusTestStartKey(CheckConnectionState connectionState);
    }
}
