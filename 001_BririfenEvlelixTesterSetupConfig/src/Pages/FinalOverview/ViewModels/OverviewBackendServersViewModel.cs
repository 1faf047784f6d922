/*
 * Backs the backend server check summary and its message box. The server groups, common status and
 * accessibility are read from the availability manager on each access. When the manager's refresh
 * message arrives, RefreshServerCheckUi raises change notifications for them. While the box is
 * open, it also resets the box's DataContext on the UI thread. Commands open and close the box,
 * restart the check and toggle the help text. The isShowingBackendServerMessageBox flag ties the
 * open and close commands to the refresh behaviour.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.ViewModels
{
    internal class OverviewBackendServersViewModel : ViewModel
    {
        private readonly IBackendServerAvailabilityManager backendServerManager;

        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// The box created by the latest open command. The refresh logic touches it only while the
        /// open flag is set.
        /// </summary>
        private BackendServerCheckMessageBox backendServerMessageBox;

        /// <summary>
        /// Set by the open command and cleared by the close command.
        /// </summary>
        private bool isShowingBackendServerMessageBox;

        public OverviewBackendServersViewModel(
            IBackendServerAvailabilityManager backendServerManager,
            IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService)
        {
            this.backendServerManager = backendServerManager;
            this.messageBoxService = messageBoxService;

            Application.Current.Dispatcher.Invoke(
                () =>
                    {
                        // Registration runs synchronously on the UI thread, so refresh messages
                        // are handled from the moment the constructor returns.
                        mediator.Register(MediatorMessage.BackendServerCheckRefreshed, RefreshServerCheckUi);
                    });

            OpenBackendServerCheckCommand = new RelayCommand(OpenBackendServerCheckCallback);
            // The command parameter must be the MessageBoxControl that is to be closed.
            CloseBackendServerCheckCommand = new RelayCommand<MessageBoxControl>(
                messageBox =>
                    {
                        CloseBackendServerCheckCallback(messageBox);
                    });
            RestartBackendServerCheckCommand = new RelayCommand(() =>
                {
                    // Restarts the check through the manager. The UI updates later, through the
                    // refresh message.
                    backendServerManager.StartAvailabilityCheck(true);
                });
            ShowHelpCommand = new RelayCommand(() =>
                {
                    // Each execution flips the current help state.
                    ToggleShowHelp(!IsShowingHelpInformation);
                });
        }

        /// <summary>
        /// These three properties hold no cached value. Bindings see new values only after
        /// RefreshServerCheckUi raises their notifications.
        /// </summary>
        public BackendServerGroup[] BackendServerGroups => backendServerManager.BackendServerGroups;

        public BackendServerStatus BackendServersCommonStatus => backendServerManager.CommonStatus;

        public ICommand CloseBackendServerCheckCommand { get; private set; }

        public Visibility HelpInformationVisibility => IsShowingHelpInformation ? Visibility.Visible : Visibility.Collapsed;

        public bool IsAnyBackendServerAccessible => backendServerManager.IsAnyBackendServerAccessible;

        public bool IsShowingHelpInformation { get; private set; }

        public ICommand OpenBackendServerCheckCommand { get; }

        public ICommand RestartBackendServerCheckCommand { get; }

        public ICommand ShowHelpCommand { get; }

        public void RefreshServerCheckUi()
        {
            OnPropertyChanged(nameof(BackendServerGroups));
            OnPropertyChanged(nameof(BackendServersCommonStatus));
            OnPropertyChanged(nameof(IsAnyBackendServerAccessible));

            if (isShowingBackendServerMessageBox)
            {
                // Queued rather than run directly, because the box is created in a queued action
                // too. The null check covers a refresh that runs before the first box exists.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (backendServerMessageBox != null)
                        {
                            // reset data context to update ui
                            backendServerMessageBox.DataContext = null;
                            // Assigning the same instance again would not count as a DataContext
                            // change, so setting null first makes every binding in the box
                            // re-evaluate.
                            backendServerMessageBox.DataContext = this;
                        }
                    }));
            }
        }

        private void CloseBackendServerCheckCallback(MessageBoxControl messageBox)
        {
            // Closing also hides the help, so the next open starts without it.
            messageBox.RequestClose();
            isShowingBackendServerMessageBox = false;
            ToggleShowHelp(false);
        }

        private void OpenBackendServerCheckCallback()
        {
            // The flag is set before creation is queued, so a refresh arriving in between already
            // targets the new box.
            isShowingBackendServerMessageBox = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    backendServerMessageBox = new BackendServerCheckMessageBox();
                    messageBoxService.ShowMessageBox(backendServerMessageBox, this);
                }));
        }

        /// <summary>
        /// HelpInformationVisibility is derived from IsShowingHelpInformation, so both
        /// notifications are needed for bindings to both properties to update.
        /// </summary>
        private void ToggleShowHelp(bool isVisible)
        {
            IsShowingHelpInformation = isVisible;
            OnPropertyChanged(nameof(IsShowingHelpInformation));
            OnPropertyChanged(nameof(HelpInformationVisibility));
        }
    }
}
