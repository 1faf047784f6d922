/*
 * Reports whether the WLAN service is running and, when settings allow, starts it once with "net
 * start" through the injected service helper. The IsWlanServiceRunning getter queries lazily and
 * caches its answer in two fields. A true result is never rechecked, and a failed start attempt is
 * never repeated for this instance.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    using System.ServiceProcess;
    using Common.Logging;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
    using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;

    /// <summary>
    /// Checks whether the WLAN service is running and, if allowed, tries once to start it.
    /// </summary>
    public class WlanServiceHelper : IWlanServiceHelper
    {
        private const string CommandArgumentStartService = "start";

        private const string CommandNetApplication = "net";

        private const string WlanServiceName = "wlansvc";

        /// <summary>
        /// Read once from application settings when the type is initialized; later changes to the
        /// setting do not affect existing instances.
        /// </summary>
        private static readonly bool IsAllowedRestartingWlanService = Properties.Settings.Default.IsAllowedRestartingWlanService;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(WlanServiceHelper));

        private readonly IConfigAssistServiceHelper configAssistServiceHelper;

        /// <summary>
        /// Set only after a start attempt, so later reads skip both the status query and any
        /// further start.
        /// </summary>
        private bool hasTriedStartingWlanService;

        private bool isWlanServiceRunning;

        /// <summary>
        /// Initializes a new instance of the <see cref="WlanServiceHelper" /> class.
        /// </summary>
        /// <param name="configAssistServiceHelper">The config assist service helper.</param>
        public WlanServiceHelper(IConfigAssistServiceHelper configAssistServiceHelper)
        {
            this.configAssistServiceHelper = configAssistServiceHelper;
        }

        /// <summary>
        /// Gets a value indicating whether [WLAN service is running].
        /// </summary>
        /// <value><c>true</c> if WLAN service is running; otherwise, <c>false</c>.</value>
        public bool IsWlanServiceRunning
        {
            get
            {
                // States: once true, the value is returned without querying again. If the service
                // is not running and starting is not allowed, hasTried stays false, so every read
                // queries the service afresh. If starting is allowed, one start attempt is made
                // and the result of the recheck is cached for good.
                if (!isWlanServiceRunning && !hasTriedStartingWlanService)
                {
                    Logger.Info("Checking whether the WLAN service is running...");
                    isWlanServiceRunning = CheckIsWlanServiceRunning();
                    Logger.Info("The WLAN service is " + (isWlanServiceRunning ? string.Empty : "not ") + "running.");
                    if (!isWlanServiceRunning && IsAllowedRestartingWlanService)
                    {
                        Logger.Info("Restarting the WLAN service...");
                        StartWlanService();
                        hasTriedStartingWlanService = true;

                        // The executable runs with IsWaitForExit set, so this recheck happens
                        // after the start command has finished.
                        isWlanServiceRunning = CheckIsWlanServiceRunning();
                        Logger.Info("Restarting the WLAN service was " + (isWlanServiceRunning ? string.Empty : "not ") + "successful.");
                    }
                }

                return isWlanServiceRunning;
            }
        }

        private bool CheckIsWlanServiceRunning()
        {
            using var wlanService = new ServiceController(WlanServiceName);
            // StartPending counts as running, so a service that is still starting up is reported
            // as available.
            var isWlanServiceRunning = wlanService.Status switch
            {
                ServiceControllerStatus.Running or ServiceControllerStatus.StartPending => true,
                _ => false,
            };
            return isWlanServiceRunning;
        }

        private void StartWlanService()
        {
            // Runs "net start wlansvc" as a command, without a visible window.
            var executableFileHelperOptions = new ExecutableFileHelperOptions
            {
                IsCommand = true,
                IsVisible = false,
                IsWaitForExit = true,
                FilePath = CommandNetApplication,
                Arguments = $"{CommandArgumentStartService} {WlanServiceName}",
            };
            this.configAssistServiceHelper.RunExecutableFile(executableFileHelperOptions);
        }
    }
}
