/*
 * Copies one of three device identifiers to the Windows clipboard and then shows a confirmation
 * tool tip. Each public method supplies the value plus a fixed label and the resource key names
 * for the title and message, and all three go through one private helper. The helper skips empty
 * input, copies first, and only then builds and shows the message through the injected feedback
 * service. Clipboard and tool tip failures are logged and never reach the caller.
 */
using System;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey
{
    public class StartKeyUserFeedbackService : IStartKeyUserFeedbackService
    {
        private static readonly Common.Logging.ILog Logger =
            Common.Logging.LogManager.GetLogger(typeof(XentryToolTipService));
        /// <summary>
        /// Labels that go into the log lines and are passed to ShowMessage as the message
        /// identifier; they are not part of the copied text.
        /// </summary>
        private readonly string appIdClipboardMessageIdentifier = "AppId";
        private readonly string hardwareIdClipboardMessageIdentifier = "HardwareId";
        private readonly string systemNumberClipboardMessageIdentifier = "Systemnumber";
        private readonly IUserFeedbackService userFeedbackService;

        /// <summary>
        ///     Creates an instance of <see cref="StartKeyUserFeedbackService" />.
        /// </summary>
        /// <param name="userFeedbackService">Interface of an user feedback service.</param>
        public StartKeyUserFeedbackService(IUserFeedbackService userFeedbackService)
        {
            this.userFeedbackService = userFeedbackService ?? throw new ArgumentNullException(nameof(userFeedbackService));
        }

        /// <inheritdoc />
        public void CopyAppIdToClipboard(string information)
        {
            // nameof gives the resource property names such as "AppId_Title", not the localized
            // texts, so CreateMessage receives keys.
            this.CopyInfoToClipboardAndShowMessage(information, this.appIdClipboardMessageIdentifier, nameof(Resources.XentryToolTips.AppId_Title), nameof(Resources.XentryToolTips.AppId_Message));
        }

        /// <inheritdoc />
        public void CopyHardwareIdToClipboard(string information)
        {
            this.CopyInfoToClipboardAndShowMessage(information, this.hardwareIdClipboardMessageIdentifier, nameof(Resources.XentryToolTips.HardwareId_Title), nameof(Resources.XentryToolTips.HardwareId_Message));
        }

        /// <inheritdoc />
        public void CopySystemNumberToClipboard(string information)
        {
            this.CopyInfoToClipboardAndShowMessage(information, this.systemNumberClipboardMessageIdentifier, nameof(Resources.XentryToolTips.Systemnumber_Title), nameof(Resources.XentryToolTips.Systemnumber_Message));
        }

        #region Methods

        private void CopyInfoToClipboardAndShowMessage(string information, string identifier, string title, string message)
        {
            // A null or empty value is not copied and no tool tip is shown; the caller gets no
            // signal beyond the warning in the log.
            if (string.IsNullOrEmpty(information))
            {
                Logger.Warn("Device information is empty and was not copy to clipboard");

                return;
            }

            try
            {
                // A COMException from the clipboard, for example while another process holds it
                // open, skips the message and lands in the second catch.
                System.Windows.Clipboard.SetText(information);

                Logger.Debug($"{identifier} has been copied to the clipboard");

                // Reached only after a successful copy, so a tool tip failure leaves the value on
                // the clipboard but shows nothing to the user.
                XentryToolTipMessage userMessage = this.userFeedbackService.CreateMessage(XentryToolTip.Enumerations.MessageType.Message, title, message);
                this.userFeedbackService.ShowMessage(userMessage, identifier);
            }
            catch (XentryToolTipServiceException)
            {
                Logger.Error("User message can not be dispayed");
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                Logger.Error($"{identifier} can not be copied to the clipboard");
            }
        }

        #endregion Methods
    }
}
