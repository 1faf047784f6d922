/*
 * Overall state passed to IImportStartKeyListener.SetStartKeyCheckState: in progress, ok or error.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels.StartKey
{
    public enum CheckState
    {
        InProgress,
        Ok,
        Error
    }
}
