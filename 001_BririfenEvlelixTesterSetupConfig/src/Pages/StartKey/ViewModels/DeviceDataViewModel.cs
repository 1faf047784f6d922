/*
 * Exposes the device identity from the shared start key page model, namely the app id, hardware id
 * and system number. It offers commands that copy each value through the user feedback service,
 * and one that exports system info to a file the user picks. Every model PropertyChanged is
 * re-raised under the same name, so bindings on same-named properties here refresh when the model
 * changes. Reading SystemNumber first recomputes SystemNumberVisibility and raises its
 * notification, so refreshing the number also refreshes whether it is shown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Microsoft.Win32;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels
{
    /// <summary>
    /// ViewModel displaying device info on <see cref="StartKeyPage"/>.
    /// </summary>
    /// <seealso cref="DeviceDataViewModel"/>
    /// <seealso cref="StartKeyPage"/>
    internal class DeviceDataViewModel : ViewModel<StartKeyPageModel>
    {
        private static readonly ILog Logger = LogManager.GetLogger<DeviceDataViewModel>();
        private readonly IStartKeyUserFeedbackService startKeyUserFeedbackService;
        /// <summary>
        /// Both constants are compared against the model's system number. Away from the pad
        /// platform, a match with either one collapses the system number field.
        /// </summary>
        private const string EmptySystemNumber = "000000";
        private const string ErrornousSystemNumber = "-1";

        public DeviceDataViewModel(StartKeyPageModel model, IMessageBoxService appMessageBoxService, ConfigAssistMode applicationMode, IStartKeyUserFeedbackService startKeyUserFeedbackService)
            : base(model)
        {
            MessageBoxService = appMessageBoxService;

            ApplicationMode = applicationMode;
            this.startKeyUserFeedbackService = startKeyUserFeedbackService;

            // Each lambda reads its property when the command runs, so it passes the model's
            // current value rather than the value from construction time.
            CopyAppIdClick = new RelayCommand(() => { this.startKeyUserFeedbackService.CopyAppIdToClipboard(AppId); });
            CopyHardwareIdClick = new RelayCommand(() => { this.startKeyUserFeedbackService.CopyHardwareIdToClipboard(HardwareId); });
            CopySystemNumberClick = new RelayCommand(() => { this.startKeyUserFeedbackService.CopySystemNumberToClipboard(SystemNumber); });
            Export = new RelayCommand(ExportDeviceInfoCallback);

            model.PropertyChanged += OnModelPropertyChanged;
        }

        public string AppId => Model.AppId.ToString();

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand CopyAppIdClick { get; set; }

        public ICommand CopyHardwareIdClick { get; set; }

        public ICommand CopySystemNumberClick { get; set; }

        /// <summary>
        /// Gets or sets the command to open the message box to export data of CA.
        /// </summary>
        public ICommand Export { get; set; }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        public string HardwareId => Model.HardwareId;

        /// <summary>
        /// Gets the system number.
        /// </summary>
        public string SystemNumber
        {
            get
            {
                // Visibility is recomputed on every read, before the value is returned. A binding
                // that re-reads SystemNumber after a model change therefore also gets a fresh
                // SystemNumberVisibility notification.
                SetSystemNumberVisibility();

                return Model.SystemNumber;
            }
        }

        /// <summary>
        /// Gets or sets the system number visibility.
        /// </summary>
        public Visibility SystemNumberVisibility { get; set; }

        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Method called to perform export action.
        /// </summary>
        public void ExportDeviceInfoCallback()
        {
            Logger.Info("Start exporting device data.");
            var sfd = new SaveFileDialog
            {
                CheckPathExists = true,
                OverwritePrompt = true,
                ValidateNames = true,
                FileName = "SystemInfo",
                DefaultExt = ".txt",
                Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*",
            };

            // ShowDialog returns a nullable bool, and only an explicit true leads to the export.
            // Cancelling or closing the dialog skips straight to the final log line.
            var showDialog = sfd.ShowDialog();

            try
            {
                if (showDialog == true)
                {
                    Model.ExportSystemInfo(sfd.FileName);

                    MessageBoxService.ShowOkMessage(Resources.StartKey_ExportSysInfo_Ok, string.Empty, false);
                }
            }
            catch (SetupException ex)
            {
                // Only SetupException is handled: its message, title and comment text feed the
                // error box, and the method still logs completion afterwards.
                Logger.Error($"StartKey export system info failed. Cause: {ex.Message}");
                MessageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }

            Logger.Info("Finished exporting device data.");
        }

        /// <summary>
        /// Used to notify changes of ViewModel properties dependent on Model properties.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event args.</param>
        private void OnModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Forwards the model's property name unchanged. A binding only reacts when this class
            // has a property of the same name, such as AppId, HardwareId or SystemNumber.
            OnPropertyChanged(e.PropertyName);
        }

        private void SetSystemNumberVisibility()
        {
            // The pad check comes first, so on that platform the number is shown even when it
            // equals one of the placeholder constants.
            if (Model.IsCurrentPlatformXentryPad)
            {
                Logger.Trace($"{nameof(SystemNumber)} '{Model.SystemNumber}' on XENTRY Pad is set to visible.");
                SystemNumberVisibility = Visibility.Visible;
            }
            else if (Model.SystemNumber.Equals(EmptySystemNumber) || Model.SystemNumber.Equals(ErrornousSystemNumber))
            {
                // For example, a non-pad model with SystemNumber "000000" lands here and collapses
                // the field, while "123456" reaches the else branch and stays visible.
                Logger.Trace($"{nameof(SystemNumber)} '{Model.SystemNumber}' on OpenShell is set to hidden.");
                SystemNumberVisibility = Visibility.Collapsed;
            }
            else
            {
                Logger.Trace($"{nameof(SystemNumber)} '{Model.SystemNumber}' on OpenShell is set to visible.");
                SystemNumberVisibility = Visibility.Visible;
            }

            // Raised on every call because the auto-property setter does not notify on its own.
            OnPropertyChanged(nameof(SystemNumberVisibility));
        }
    }
}
