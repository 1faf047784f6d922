/*
 * Declares three clipboard actions, one each for an app id, a hardware id and a system number,
 * each taking a string.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey
{
    public interface IStartKeyUserFeedbackService
    {
        void CopyAppIdToClipboard(string information);

        void CopyHardwareIdToClipboard(string information);

        void CopySystemNumberToClipboard(string information);
    }
}
