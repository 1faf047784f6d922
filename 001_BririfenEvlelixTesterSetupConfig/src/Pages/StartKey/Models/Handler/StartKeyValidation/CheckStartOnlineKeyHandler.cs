/*
 * Runs the online start key download through the injected diagnosis API wrapper on a thread-pool
 * task, so callers can await it without blocking.
 */
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.StartKeyValidation
{
    public class CheckStartOnlineKeyHandler
    {
        private readonly IDiagnosisApiWrapper diagnosisApiWrapper;

        public CheckStartOnlineKeyHandler(IDiagnosisApiWrapper diagnosisApiWrapper)
        {
            this.diagnosisApiWrapper = diagnosisApiWrapper;
        }

        public async Task<StartKeyExitCode> CheckStartKeyOnline()
        {
            StartKeyExitCode exitCode = StartKeyExitCode.UnknownState;

            // An exception thrown by the wrapper surfaces at this await rather than being
            // swallowed.
            await Task.Run(() => exitCode = this.diagnosisApiWrapper.DownloadAndSaveXdStartKey());

            return exitCode;
        }
    }
}
