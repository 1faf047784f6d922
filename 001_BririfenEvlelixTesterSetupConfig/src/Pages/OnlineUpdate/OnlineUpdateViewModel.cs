/*
 * Presents the online-update page to the view. Its bindable properties read and write straight
 * through to the model, and the model's change notifications are raised again under the same
 * names. Init must run first: it initialises the model and the retail-data-storage child view
 * model, then tells the mediator the button state. Save either calls the model's
 * SetXusConnectorMode in deactivated mode, or validates the address, can run a blocking connection
 * check, and throws one of several online-update exceptions when a check fails. The model is saved
 * and the SysMon log is sent only when nothing was thrown.
 */
using System;
using System.Windows.Input;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Custom;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions;

using Common.Logging;

using Keys = Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization.Resources;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate
{
    internal class OnlineUpdateViewModel : ViewModel<OnlineUpdateModel>
    {

        private static readonly ILog Logger = LogManager.GetLogger<OnlineUpdateViewModel>();
        /// <summary>
        /// Receives the SetSkipAndApplyButtonsEnabled message from Init and from every
        /// StateRetailDataStorage change.
        /// </summary>
        private readonly IMediator<MediatorMessage> mediator;

        public OnlineUpdateViewModel(OnlineUpdateModel model, IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, ConfigAssistMode applicationMode) : base(model)
        {
            this.mediator = mediator;
            this.ApplicationMode = applicationMode;

            // Subscribed before the child view model is built, so state changes raised from here
            // on reach OnModelPropertyChanged and from there the view and the mediator.
            model.PropertyChanged += OnModelPropertyChanged;

            this.RetailDataStorageViewModel = new RetailDataStorageViewModel(model, messageBoxService);

            // The localized text is read once, at construction, and the lambda below captures that
            // string rather than reading the resource again on each click.
            string infoStringBackendFailed = Keys.OnlineUpdate_CheckConnection_NoBackend_Info;
            this.BackendFailedInfoButtonCommand = new RelayCommand(() => { messageBoxService.ShowInfoMessage(infoStringBackendFailed); });
        }

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand BackendFailedInfoButtonCommand { get; }

        /// <summary>
        /// Deactivated mode returns PartlyComplete whatever the checks say. Otherwise, both states
        /// None or either one InProgress gives Init, and both Success gives Complete. Any other mix
        /// gives Error: for example, storage Success with backend None is neither fully
        /// uninitialized nor in progress.
        /// </summary>
        public PageState OnlineUpdatePageState
        {
            get
            {
                bool isOfflineMode = Model.XusMode == XusMode.Deactivated;
                if(isOfflineMode)
                {
                    return PageState.PartlyComplete;
                }

                bool areBothChecksSuccessful = StateRetailDataStorage == CheckConnectionState.Success && StateBackend == CheckConnectionState.Success;
                bool notInitialized = StateRetailDataStorage == CheckConnectionState.None && StateBackend == CheckConnectionState.None;
                bool checkInProgress = StateRetailDataStorage == CheckConnectionState.InProgress || StateBackend == CheckConnectionState.InProgress;

                if (notInitialized || checkInProgress)
                {
                    return PageState.Init;
                }

                return areBothChecksSuccessful ? PageState.Complete : PageState.Error;

            }
        }

        public RetailDataStorageViewModel RetailDataStorageViewModel { get; }

        public CheckConnectionState StateBackend
        {
            get => Model.StateBackend;
            set => Model.StateBackend = value;
        }

        public CheckConnectionState StateRetailDataStorage
        {
            get => Model.StateRetailDataStorage;
            set => Model.StateRetailDataStorage = value;
        }

        public XusMode XusMode
        {
            get => Model.XusMode;
            set => Model.XusMode = value;
        }

        public void Init()
        {
            Logger.Trace(x => x("Init"));
            Model.Init();
            this.RetailDataStorageViewModel.Init();

            SetSkipAndApplyButtonEnabled();
        }

        /// <summary>
        /// throwError only gates the blocking connection check. Address validation and the XusLight
        /// check below can throw either way, and the caller decides what to do with the exception.
        /// </summary>
        public void Save(bool throwError)
        {
            Logger.Trace(x => x("Save"));
            if(Model.XusMode == XusMode.Deactivated)
            {
                Model.SetXusConnectorMode();
            }
            else
            {
                // Throws OnlineUpdateInputValidationException before any connection work when the
                // child view model reports an invalid address.
                CheckIsRdsIpValid();

                // check on configurationChanged to avoid double connection checks if save is clicked twice
                bool hasConnectionSetChanged = this.Model.ConfigurationChanged || StateRetailDataStorage != CheckConnectionState.Success;

                if(hasConnectionSetChanged)
                {
                    // ValidateRdsAddress is called again here as a guard. When it returns false,
                    // the connection check and the server-reachable check are skipped, but the
                    // XusLight check still runs.
                    if(throwError && Model.ValidateRdsAddress())
                    {
                        // Wait blocks the calling thread until the check ends, so
                        // StateRetailDataStorage holds its final value for the checks that follow.
                        // A fault inside the task surfaces here as AggregateException.
                        this.Model.CheckConnectionAsync(true).Wait();
                        CheckIsServerReachable();
                    }

                    // Also runs when throwError is false, so inside this branch a XusLight setup
                    // whose storage state is not Success ends Save with a
                    // MajorOnlineUpdateException.
                    CheckIsXusLightReachable();
                }
            }

            // Reached only if no check above threw.
            Model.Save();
            LogSysMonOnlineUpdateConfigure();
        }

        public void Skip()
        {
        }

        /// <summary>
        /// Always throws an OnlineUpdateException with the skip-confirmation title and text and the
        /// OnlineUpdate_Skipped code; it does not call Skip.
        /// </summary>
        public void TryToSkip()
        {
            throw new OnlineUpdateException(Keys.MessageBox_Skip_Really_Title, Keys.OnlineUpdate_Skip, string.Empty, ErrorCode.OnlineUpdate_Skipped);
        }

        private void CheckIsRdsIpValid()
        {
            Logger.Trace(x => x("CheckIsRdsIpValid"));
            Model.ValidateRdsAddress();
            if (!this.RetailDataStorageViewModel.IsValidRdsAddress)
            {
                throw new OnlineUpdateInputValidationException(Keys.OnlineUpdate_Validation_Error_Title, this.RetailDataStorageViewModel.ValidationRdsAddress, Keys.OnlineUpdate_Validation_Error_Comment, ErrorCode.OnlineUpdate_InvalidServerUrl);
            }
        }

        private void CheckIsServerReachable()
        {
            Logger.Trace(x => x("CheckIsServerReachable"));
            // Any state other than Success fails here, including None, InProgress and Error.
            if (StateRetailDataStorage != CheckConnectionState.Success)
            {
                throw new MinorOnlineUpdateException(Keys.OnlineUpdate_RetailDataStorageNotFound_Title, Keys.OnlineUpdate_RetailDataStorageNotFound_Description, string.Empty, ErrorCode.OnlineUpdate_ServerNotFound);
            }
        }

        private void CheckIsXusLightReachable()
        {
            Logger.Trace(x => x("CheckIsXusLightReachable"));
            // Only XusLight mode needs the storage connection at this point; XusFull passes
            // whatever the state is.
            if (Model.XusMode == XusMode.XusLight && StateRetailDataStorage != CheckConnectionState.Success)
            {
                throw new MajorOnlineUpdateException(Keys.Common_Error, Keys.OnlineUpdate_RetailDataStorage_WithoutRds_Error, string.Empty, ErrorCode.OnlineUpdate_XusLight_ServerNotFound);
            }
        }

        private void LogSysMonOnlineUpdateConfigure()
        {
            Logger.Trace(x => x("LogSysMonOnlineUpdateConfigure"));
            // Reports to SysMon whether online update is active, meaning any mode other than
            // Deactivated.
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
            {
                Function = SysMonFunction.OnlineUpdateConfigure,
                OnlineUpdateIsActivated = Model.XusMode != XusMode.Deactivated,
                OnlineUpdateIsRetusLight = false
            });
        }

        /// <summary>
        /// Names are compared case-insensitively, and a null e raises nothing. Only a
        /// StateRetailDataStorage change refreshes the mediator buttons, because that is the one
        /// state SetSkipAndApplyButtonEnabled reads.
        /// </summary>
        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (string.Equals(e?.PropertyName, "XusMode", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("XusMode");
            }

            if (string.Equals(e?.PropertyName, "StateBackend", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("StateBackend");
            }

            if (string.Equals(e?.PropertyName, "StateRetailDataStorage", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("StateRetailDataStorage");
                SetSkipAndApplyButtonEnabled();
            }
        }

        private void SetSkipAndApplyButtonEnabled()
        {
            // The first flag is true for None, InProgress or Error and false only for Success; the
            // second flag is always true.
            mediator.NotifyColleagues(MediatorMessage.SetSkipAndApplyButtonsEnabled, (StateRetailDataStorage != CheckConnectionState.Success, true, PageId.OnlineUpdate));
        }
    }
}
