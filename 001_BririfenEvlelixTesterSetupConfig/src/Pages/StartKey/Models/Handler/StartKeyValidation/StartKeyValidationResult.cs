/*
 * Holds the outcome of a start key check: internet and ZBus availability flags plus offline and
 * online results, which stay at no-license and unknown until set.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.StartKeyValidation
{
    public class StartKeyValidationResult
    {
        public bool IsInternetAvailable { get; set; }
        public bool IsZBusAvailable { get; set; }

        public StartKeyValidity OfflineCheckResult { get; set; } = StartKeyValidity.NoLicenseOrNotMatch;

        public StartKeyExitCode OnlineCheckResult { get; set; } = StartKeyExitCode.UnknownState;
    }
}
