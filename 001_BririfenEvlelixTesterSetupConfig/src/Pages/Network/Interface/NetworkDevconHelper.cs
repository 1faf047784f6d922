/*
 * Asks the configuration service, through the given channel, to restart, enable or disable a
 * device by hardware id, passing the configured devcon path. Each call logs its progress. If the
 * service reports a fault, it throws a NetworkException with the devcon error code. Otherwise it
 * blocks the calling thread for two seconds before returning.
 */
using System.Threading;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    public static class NetworkDevconHelper
    {
        private static readonly string DevconPath = Settings.Default.Devcon_Path;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkDevconHelper));
        /// <summary>
        /// Pause applied only after a successful call, so callers get control back two seconds
        /// after the service reported the device change.
        /// </summary>
        private const int DefaultWaitingTimeInMs = 2000;

        public static void RestartDevice(INetworkImplementedContract channel, string hardwareId)
        {
            Logger.Info("Calling ConfigAssistService, method 'RestartDevice' with hardwareId '" + hardwareId + "'...");
            var result = channel.RestartDevice(DevconPath, hardwareId);

            if (result.HasFaulted)
            {
                Logger.Error("Failed restarting the device with the Id '" + hardwareId + "'. Cause: " + result.ErrorMessage);
                // The service's error message goes only to the log. The exception carries the
                // localized resource text and an empty detail string.
                throw new NetworkException(Resources.Common_Error, Resources.Network_Error_Devcon_Failed,
                    string.Empty, ErrorCode.Network_Devcon_Failed);
            }

            Logger.Info("Restarted the device with the Id '" + hardwareId + "' successfully.");
            Thread.Sleep(DefaultWaitingTimeInMs);
        }

        public static void SetDeviceEnabled(INetworkImplementedContract channel, bool isEnabled, string hardwareId)
        {
            Logger.Info("Calling ConfigAssistService, method 'SetDeviceEnabled' " +
                        (isEnabled ? "enabling" : "disabling") +
                        " the device with the hardwareId '" + hardwareId + "'...");
            // isEnabled chooses the action sent to the service: true enables the device and false
            // disables it.
            var result = channel.SetDeviceEnabled(isEnabled, DevconPath, hardwareId);

            if (result.HasFaulted)
            {
                Logger.Error("Failed " + (isEnabled ? "enabling" : "disabling") + " the device with the hardwareId '" + hardwareId + "'. Cause: " + result.ErrorMessage);
                throw new NetworkException(Resources.Common_Error, Resources.Network_Error_Devcon_Failed,
                    string.Empty, ErrorCode.Network_Devcon_Failed);
            }

            Logger.Info((isEnabled ? "Enabled" : "Disabled") + " the device with the hardwareId '" + hardwareId + "' successfully.");
            Thread.Sleep(DefaultWaitingTimeInMs);
        }
    }
}
