/*
 * Drives the licence step of a setup page: it reads the device identifiers, checks the stored
 * start key and publishes the outcome through change notifications, a mediator and an event. A
 * full check runs the key-server call, then an internet probe, then a local validity and date
 * check, and merges the results into per-check states and a combined progress text. The shorter
 * offline-only path skips the server and probe. Imports from USB, a chosen file or typed text all
 * apply the key, reload it locally and mark success. IsStartKeyCheckWorking marks busy periods and
 * drives a ManualResetEvent that other threads can wait on.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.StartKeyValidation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels.StartKey;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models
{
    internal class StartKeyPageModel : AbstractModel, IDisposable
    {
        /// <summary>
        /// The identifier source uses this value when no system number exists; SystemNumber maps it
        /// to a readable resource text.
        /// </summary>
        private const string SystemNumberNotAvailableString = "-1";

        private readonly CheckStartOnlineKeyHandler checkStartKeyHandler;

        private readonly ConfigAssistMode configAssistMode;

        private readonly Handler.LicenceFile.LicenseFileHandler licenseFileHandler;

        private readonly IMediator<MediatorMessage> mediator;

        private readonly INetworkApiWrapper networkApiWrapper;

        private readonly IStartKeyHelper startKeyHelper;

        /// <summary>
        /// Read directly by CheckIds, the import paths and the offline reload, so it must be loaded
        /// by LoadIds before any of them run.
        /// </summary>
        private int appId;

        private bool disposedValue;

        private string hardwareId;

        private bool isStartKeyCheckWorking;

        private CheckState startKeyCheckState;

        private CheckConnectionState stateInternet;

        private CheckConnectionState stateKeyServer;
        /// <summary>
        /// State of the local start-key test, one of the three check states shown next to each
        /// other.
        /// </summary>
        private CheckConnectionState stateTestStartKey;

        private string systemNumber;

        /// <summary>
        /// The two handlers are created here, not injected, so only the helper, mediator and
        /// wrappers can be replaced. The platform flag is read once and never refreshed.
        /// </summary>
        public StartKeyPageModel(
            IStartKeyHelper startKeyHelper,
            IMediator<MediatorMessage> mediator,
            IDiagnosisApiWrapper diagnosisApiWrapper,
            IPlatformApiWrapper platformApiWrapper,
            INetworkApiWrapper networkApiWrapper,
            ConfigAssistMode configAssistMode)
        {
            this.startKeyHelper = startKeyHelper;
            this.mediator = mediator;
            this.networkApiWrapper = networkApiWrapper;
            this.configAssistMode = configAssistMode;
            licenseFileHandler = new Handler.LicenceFile.LicenseFileHandler();
            checkStartKeyHandler = new CheckStartOnlineKeyHandler(
                diagnosisApiWrapper);

            IsCurrentPlatformXentryPad = platformApiWrapper.GetIsCurrentPlatformXentryPad();
        }

        public event EventHandler<EventArgs> UpdatedVisibleValues;

        public int AppId
        {
            get
            {
                return appId;
            }

            // Protected so only this class or a subclass can change the id; every assignment
            // raises a change notice, even for the same value.
            protected set
            {
                appId = value;
                NotifyModelChanged(nameof(AppId));
            }
        }

        public DateTime? ExpirationDate { get; private set; }

        public string ExpirationDateString { get; private set; }

        public string HardwareId
        {
            get
            {
                return hardwareId;
            }

            // Besides the change notice, the mediator forwards the new id to other pages on every
            // assignment, including null or empty values.
            protected set
            {
                hardwareId = value;
                NotifyModelChanged(nameof(HardwareId));
                mediator.NotifyColleagues(MediatorMessage.LoadedHardwareId, hardwareId);
            }
        }

        public string InProgressStateText
        {
            get
            {
                // The space is added only when both parts are non-empty. For example, "A" and "B"
                // give "A B", while "A" and "" give "A" with no trailing space.
                string divider = !string.IsNullOrEmpty(zBusProgressStateText) &&
                    !string.IsNullOrEmpty(offlineProgressStateText) ? " " : string.Empty;

                return zBusProgressStateText + divider + offlineProgressStateText;
            }
        }

        public bool IsCurrentPlatformXentryPad { get; private set; }

        public bool IsOnlineOptionAvailable
        {
            get
            {
                // Read from application settings on every get, so a change to the settings shows
                // up without rebuilding the model.
                return Properties.Settings
                    .Default
                    .StartKey_OnlineOptionAvailable;
            }
        }

        public bool IsStartKeyCheckWorking
        {
            get
            {
                return isStartKeyCheckWorking;
            }

            private set
            {
                // The equality guard keeps a repeated false from setting the event again and
                // avoids extra requery storms. InvalidateRequerySuggested makes WPF re-evaluate
                // CanExecute, so commands tied to the busy flag update at once.
                if (value != isStartKeyCheckWorking)
                {
                    isStartKeyCheckWorking = value;
                    NotifyModelChanged(nameof(IsStartKeyCheckWorking));
                    CommandManager.InvalidateRequerySuggested();

                    // The event starts signalled. Resetting it while busy blocks any WaitOne
                    // caller until the flag returns to false.
                    if (value)
                    {
                        WaitHandle.Reset();
                    }
                    else
                    {
                        WaitHandle.Set();
                    }
                }
            }
        }

        public DateTime? StartDate { get; private set; }

        public string StartDateString { get; private set; }

        public string StartKey { get; set; }

        public CheckState StartKeyCheckState
        {
            get
            {
                return startKeyCheckState;
            }

            private set
            {
                if (startKeyCheckState != value)
                {
                    startKeyCheckState = value;
                    NotifyModelChanged(nameof(StartKeyCheckState));
                }
            }
        }

        public string StartKeyManual { get; set; }

        public CheckConnectionState StateInternet
        {
            get
            {
                return stateInternet;
            }

            private set
            {
                if (stateInternet != value)
                {
                    stateInternet = value;
                    NotifyModelChanged(nameof(StateInternet));
                }
            }
        }

        public CheckConnectionState StateKeyServer
        {
            get
            {
                return stateKeyServer;
            }

            private set
            {
                if (stateKeyServer != value)
                {
                    stateKeyServer = value;
                    NotifyModelChanged(nameof(StateKeyServer));
                }
            }
        }

        public CheckConnectionState StateTestStartKey
        {
            get
            {
                return stateTestStartKey;
            }

            private set
            {
                if (stateTestStartKey != value)
                {
                    stateTestStartKey = value;
                    NotifyModelChanged(nameof(StateTestStartKey));
                }
            }
        }

        public string SystemNumber
        {
            get
            {
                // Both a blank value and the "-1" marker display as the resource text. Callers
                // such as ExportSystemInfo therefore receive that text, not the raw marker.
                if (string.IsNullOrWhiteSpace(systemNumber)
                    || systemNumber.Equals(SystemNumberNotAvailableString, StringComparison.Ordinal))
                {
                    return Resources.StartKey_NoSystemNumber;
                }

                return systemNumber;
            }

            protected set
            {
                systemNumber = value;
                NotifyModelChanged(nameof(SystemNumber));
            }
        }

        public Visibility SystemNumberVisibility { get; set; }

        public void CheckIds()
        {
            // Zero or negative app ids and blank hardware ids count as not set. For example, appId
            // 0 with any hardware id throws with ErrorCode.StartKey_SysInfo_NotSet.
            if (appId <= 0 || string.IsNullOrWhiteSpace(hardwareId))
            {
                throw new Core.Exceptions.StartKeyException(
                    Resources.Common_Error,
                    Resources.StartKey_Error_SysInfo_NotSet,
                    string.Empty,
                    ErrorCode.StartKey_SysInfo_NotSet);
            }
        }

        public StartKeyValidity CheckStartKey()
        {
            return startKeyHelper.CheckStartKeyValidity();
        }

        /// <summary>
        /// Offline-only path used when no server check applies. The progress text is cleared before
        /// the result handler runs, so only the offline message remains in InProgressStateText.
        /// Exceptions from the offline load propagate and leave the busy flag set.
        /// </summary>
        public async Task CheckStartKeyAsync(int duration)
        {
            IsStartKeyCheckWorking = true;
            ResetStates();

            Logger.Info("Start: checking start key offline.");
            SetZBusProgressText(Resources.StartKey_CheckingConfiguration);
            StartKeyValidity offlineExitCode = await CheckOfflineAsync(duration)
                .ConfigureAwait(continueOnCapturedContext: true);
            SetZBusProgressText(string.Empty);

            HandleOfflineResponseOnlineOptionUnavailable(offlineExitCode);
            SetSkipAndApplyButtonEnabled();
            IsStartKeyCheckWorking = false;
            Logger.Info("Finished: checking start key offline.");
        }

        /// <summary>
        /// Full check order: busy flag on, states reset, server check, internet probe, then the
        /// offline check with its animation delay, then the combined result. The key-server result
        /// decides which offline texts are suppressed, so the offline step must follow it.
        /// </summary>
        public async Task CheckStartKeyStates(int animationDuration)
        {
            IsStartKeyCheckWorking = true;
            ResetStates();

            try
            {
                StartKeyValidationResult result = new StartKeyValidationResult();
                SetInitialCheckState();

                result.OnlineCheckResult = await checkStartKeyHandler.CheckStartKeyOnline()
                    .ConfigureAwait(continueOnCapturedContext: true);

                await HandleOnlineCheckResults(result)
                    .ConfigureAwait(continueOnCapturedContext: true);

                result.OfflineCheckResult = await CheckOfflineAsync(animationDuration)
                    .ConfigureAwait(continueOnCapturedContext: true);

                HandleOfflineResponseOnlineOptionAvailable(
                    result.OfflineCheckResult,
                    result.OnlineCheckResult);
            }
            catch (Exception exception)
            {
                // A cancellation is logged and swallowed after the state is set to Error. Any
                // other exception is rethrown from here, after the finally block has cleared the
                // busy flag.
                HandleExceptionOnValidation(exception);
            }
            finally
            {
                IsStartKeyCheckWorking = false;
            }

            // Runs only when no exception escaped the catch, so a rethrown error leaves the
            // buttons as ResetStates set them.
            SetSkipAndApplyButtonEnabled();
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public void ExportSystemInfo(string fileName)
        {
            // The busy flag is set only around the export. An exception from the exporter
            // propagates and leaves it true.
            IsStartKeyCheckWorking = true;

            Helper.SystemInfoExporter.ExportSystemInfo(
                fileName,
                AppId,
                HardwareId,
                SystemNumber);

            IsStartKeyCheckWorking = false;
        }

        public string GetInitialStartKeySearchDirectory()
        {
            // Uses the raw fields, so LoadIds must have run for a meaningful directory.
            return licenseFileHandler.GetInitialStartKeySearchDirectory(hardwareId, appId);
        }

        /// <summary>
        /// Order matters: the key is applied and stored first, then reloaded so dates and StartKey
        /// reflect it, and only then reported as imported. ImportOk marks success whatever validity
        /// the reload returned; that value is only logged.
        /// </summary>
        public void HandleManualStartKeyInput(string inputStartKey)
        {
            IsStartKeyCheckWorking = true;
            LoadStartKeyManual(inputStartKey);
            StartKeyManual = inputStartKey;
            ImportOk();
            IsStartKeyCheckWorking = false;
        }

        /// <summary>
        /// Same sequence as the other imports, but with an explicit file, no busy flag and no id
        /// check before importing.
        /// </summary>
        public void ImportStartKeyUsbFallback(string selectedFilePath)
        {
            string startKey = ImportStartKeyUsb(new System.IO.FileInfo(selectedFilePath));
            LoadStartKeyManual(startKey);
            StartKeyManual = startKey;
            ImportOk();
        }

        /// <summary>
        /// Reads the ids in a fixed order, so the mediator hears the hardware id before the system
        /// number is known. Only a SetupException marks the check as Error before it is rethrown;
        /// other exceptions pass through untouched.
        /// </summary>
        public void LoadIds()
        {
            try
            {
                SetZBusProgressText(Resources.StartKey_ProgressText_ReadIds);
                AppId = startKeyHelper.GetConfigAssistAppId();
                HardwareId = startKeyHelper.GetHardwareId();
                SystemNumber = startKeyHelper.GetSystemId();
            }
            catch (ConfigAssist.Core.Exceptions.SetupException)
            {
                StartKeyCheckState = CheckState.Error;
                throw;
            }
        }

        public void LoadStartKeyFromUsb()
        {
            // The try/finally ensures the busy flag is cleared even if the id check or the import
            // throws. CheckIds runs first so no import is attempted without valid ids.
            IsStartKeyCheckWorking = true;
            try
            {
                CheckIds();
                string startKey = ImportStartKeyUsb(null);
                LoadStartKeyManual(startKey);
                StartKeyManual = startKey;
                ImportOk();
            }
            finally
            {
                IsStartKeyCheckWorking = false;
            }
        }

        public StartKeyValidity LoadStartKeyOffline()
        {
            // This default is returned when CheckStartKeyValidity itself throws a non-setup
            // exception. If only ReadStartKey fails, the validity already obtained is kept.
            StartKeyValidity startKeyValidity = StartKeyValidity.NoLicenseOrNotMatch;

            // Old dates are cleared and listeners notified before reading, so the view never shows
            // dates from a previous key while this one loads or fails.
            ExpirationDate = null;
            StartDate = null;
            StartDateString = string.Empty;
            ExpirationDateString = string.Empty;

            FireUpdatedVisibleValuesEvent();

            try
            {
                startKeyValidity = startKeyHelper.CheckStartKeyValidity();
                StartKey key;
                key = startKeyHelper.ReadStartKey(appId);

                if (key != null)
                {
                    SetLicenseData(key);
                }
            }
            catch (Exception e)
            {
                // Setup errors go to the caller. Everything else is logged and turned into a
                // validity result, so a corrupt key reads as a missing or mismatched licence.
                if (e is ConfigAssist.Core.Exceptions.SetupException)
                {
                    throw;
                }

                Logger.Error("Load offline key failed. Cause: " + e.Message);
            }

            return startKeyValidity;
        }

        public void SetLicenseData(StartKey startKey)
        {
            // A date that fails to parse becomes DateTime.MinValue rather than null, so the short
            // date text then shows that minimum date instead of being empty.
            ExpirationDate = ConvertStartKeyDateFromString(startKey.ExpirationDate);
            StartDate = ConvertStartKeyDateFromString(startKey.StartDate);
            StartKey = startKey.Value;
            ExpirationDateString = ToShortDateString(ExpirationDate);
            StartDateString = ToShortDateString(StartDate);

            FireUpdatedVisibleValuesEvent();
        }

        public void SetSkipAndApplyButtonEnabled()
        {
            // The short-circuit skips the helper call when no key is loaded. After ResetStates,
            // for example, StartKey is empty, so Skip is enabled and Apply disabled without
            // consulting the helper.
            bool isStartKeyValid = !string.IsNullOrWhiteSpace(StartKey)
                && CheckStartKey() == StartKeyValidity.Valid;

            SetButtonsEnabled(isStartKeyValid);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposedValue guard makes repeated Dispose calls harmless. Only the managed wait
            // handle is released, and only on the disposing path.
            if (!disposedValue)
            {
                if (disposing)
                {
                    WaitHandle.Dispose();
                }

                disposedValue = true;
            }
        }

        protected string ImportStartKeyUsb(System.IO.FileInfo licenseFile)
        {
            return licenseFileHandler.ImportStartKeyUsb(licenseFile, HardwareId, AppId);
        }

        private static readonly ILog Logger = LogManager.GetLogger<StartKeyPageModel>();

        private string offlineProgressStateText = string.Empty;

        private string zBusProgressStateText = string.Empty;

        private ManualResetEvent WaitHandle { get; } = new ManualResetEvent(true);

        /// <summary>
        /// The delay lets the in-progress icon animate for the given milliseconds; a duration of 0
        /// returns at once. ConfigureAwait(false) affects only this method's tail, and the callers
        /// await with true, so they resume on the UI context.
        /// </summary>
        private async Task<StartKeyValidity> CheckOfflineAsync(int animationDurationIcons)
        {
            StateTestStartKey = CheckConnectionState.InProgress;
            Logger.Info("Start offline check.");
            StartKeyValidity exitCode = LoadStartKeyOffline();
            Logger.Info($"Offline check done. Result: {exitCode}");
            await Task.Delay(animationDurationIcons)
                .ConfigureAwait(continueOnCapturedContext: false);
            return exitCode;
        }

        private DateTime ConvertStartKeyDateFromString(string dateTimeString)
        {
            // The exact invariant format accepts only four-digit year, two-digit month and
            // two-digit day joined by dashes. Dots, a time part or a null string all fail and give
            // DateTime.MinValue.
            if (!DateTime.TryParseExact(
                dateTimeString,
                "yyyy-MM-dd",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out DateTime date))
            {
                Logger.Error(
                    $"Failed converting DateTime object from the passed string '{dateTimeString}'. Returning empty Date.");
                return DateTime.MinValue;
            }

            return date;
        }

        private void FireUpdatedVisibleValuesEvent()
        {
            // The null check and the null-conditional both guard the same case; the handler runs
            // on the calling thread.
            if (UpdatedVisibleValues != null)
            {
                UpdatedVisibleValues?.Invoke(this, EventArgs.Empty);
            }
        }

        private void HandleExceptionOnValidation(Exception exception)
        {
            StartKeyCheckState = CheckState.Error;
            if (exception is OperationCanceledException)
            {
                Logger.Info("Canceled.");
                return;
            }

            throw exception;
        }

        /// <summary>
        /// Runs after HandleOnlineCheckResults, which has already cleared the offline text. When
        /// the key is valid but the server was offline or just updated the key, the online message
        /// stands alone. Likewise, a missing key is not repeated when the server reported none or
        /// deleted it.
        /// </summary>
        private void HandleOfflineResponseOnlineOptionAvailable(
            StartKeyValidity offlineCheckResult,
            StartKeyExitCode onlineExitCode)
        {
            switch (offlineCheckResult)
            {
                case StartKeyValidity.Valid:
                    {
                        if (onlineExitCode != StartKeyExitCode.SystemIsOffline
                            && onlineExitCode != StartKeyExitCode.KeyUpdateSuccessfully)
                        {
                            offlineProgressStateText = Resources.
                                StartKey_ProgressText_CheckOffline_Ok;
                        }

                        StateTestStartKey = CheckConnectionState.Success;
                        SetStartKeyCheckStateAsync(CheckState.Ok);
                    }

                    break;
                // Expired and NotActive always write their offline text, which appears after the
                // server message because InProgressStateText joins both parts.
                case StartKeyValidity.Expired:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_LicenseExpired,
                        CheckConnectionState.Failure);
                    SetStartKeyCheckStateAsync(CheckState.Error);

                    break;
                case StartKeyValidity.NotActive:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_LicenseNotActive,
                        CheckConnectionState.Failure);
                    SetStartKeyCheckStateAsync(CheckState.Error);

                    break;
                default:
                    {
                        if (onlineExitCode != StartKeyExitCode.NoKeyOnServer
                            && onlineExitCode != StartKeyExitCode.KeyDeletedSuccessfully)
                        {
                            offlineProgressStateText = Resources.
                                StartKey_ProgressText_CheckOffline_Failed;
                        }

                        StateTestStartKey = CheckConnectionState.Failure;
                        SetStartKeyCheckStateAsync(CheckState.Error);
                    }

                    break;
            }

            // Needed because the Valid and default branches assign the text field directly without
            // notifying.
            NotifyModelChanged(nameof(InProgressStateText));
        }

        /// <summary>
        /// Every branch writes its own offline text through the helper, so this path always shows
        /// exactly one offline message.
        /// </summary>
        private void HandleOfflineResponseOnlineOptionUnavailable(
            StartKeyValidity offlineCheckResult)
        {
            switch (offlineCheckResult)
            {
                case StartKeyValidity.Valid:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_Ok,
                        CheckConnectionState.Success);
                    SetStartKeyCheckStateAsync(CheckState.Ok);
                    break;
                case StartKeyValidity.Expired:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_LicenseExpired,
                        CheckConnectionState.Failure);
                    SetStartKeyCheckStateAsync(CheckState.Error);

                    break;
                case StartKeyValidity.NotActive:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_LicenseNotActive,
                        CheckConnectionState.Failure);
                    SetStartKeyCheckStateAsync(CheckState.Error);

                    break;
                default:
                    SetInProgressStateTextAndStatusTestStartKey(
                        Resources.StartKey_ProgressText_CheckOffline_Failed,
                        CheckConnectionState.Failure);
                    SetStartKeyCheckStateAsync(CheckState.Error);

                    break;
            }
        }

        /// <summary>
        /// Clearing the offline text first lets the later offline handler decide on a fresh text.
        /// StateInternet comes from the network probe alone and can succeed even when the server
        /// result is a failure, or fail when it succeeds.
        /// </summary>
        private async Task HandleOnlineCheckResults(
            StartKeyValidationResult result)
        {
            offlineProgressStateText = string.Empty;
            bool isOnline = false;
            // The probe runs on a pool thread so a slow network call does not block the UI.
            // ConfigureAwait(true) returns to the UI context before the state properties raise
            // notifications.
            await Task.Run(() => isOnline = networkApiWrapper.IsSystemOnline).ConfigureAwait(true);
            StateInternet = isOnline ? CheckConnectionState.Success : CheckConnectionState.Failure;
            switch (result.OnlineCheckResult)
            {
                case StartKeyExitCode.CurrentKeyOk:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_KeyIsUpToDate);
                    StateKeyServer = CheckConnectionState.Success;

                    break;
                case StartKeyExitCode.KeyUpdateSuccessfully:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_KeyWasUpdated);
                    StateKeyServer = CheckConnectionState.Success;

                    break;
                case StartKeyExitCode.NoKeyOnServer:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_NoKeyFound);
                    StateKeyServer = CheckConnectionState.Success;

                    break;
                case StartKeyExitCode.KeyDeletedSuccessfully:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_KeyWasDeleted);
                    StateKeyServer = CheckConnectionState.Success;

                    break;
                // The offline message depends on the mode: the open-shell modes first, then the
                // XdPad2WithXdVci mode, then the general text.
                case StartKeyExitCode.SystemIsOffline:
                    string statusText;
                    if (configAssistMode.IsOpenShell())
                    {
                        statusText = Resources.StartKey_ProgressText_CheckZBus_SystemOffline_OpenShell;
                    }
                    else if (configAssistMode == ConfigAssistMode.XdPad2WithXdVci)
                    {
                        statusText = Resources.StartKey_ProgressText_CheckZBus_SystemOffline_Kit4;
                    }
                    else
                    {
                        statusText = Resources.StartKey_ProgressText_CheckZBus_SystemOffline;
                    }

                    SetZBusProgressText(statusText);
                    StateKeyServer = CheckConnectionState.Failure;

                    break;
                case StartKeyExitCode.NoValidAppId:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_InvalidAppID);
                    StateKeyServer = CheckConnectionState.Failure;

                    break;
                case StartKeyExitCode.KeyNotSaved:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_KeyNotSaved);
                    StateKeyServer = CheckConnectionState.Failure;

                    break;
                case StartKeyExitCode.KeyNotDeleted:
                    SetZBusProgressText(Resources.
                        StartKey_ProgressText_CheckZBus_KeyNotDeleted);
                    StateKeyServer = CheckConnectionState.Failure;

                    break;
                default:
                    // Unknown exit codes are shown by their numeric value inserted into the
                    // generic server-failure text, so new codes still give a readable message.
                    string onlineCheckGeneralFailText = string.Format(Resources.
                        StartKey_ProgressText_CheckZBus_ServerFail, (int)result.OnlineCheckResult);
                    SetZBusProgressText(onlineCheckGeneralFailText);
                    StateKeyServer = CheckConnectionState.Failure;

                    break;
            }
        }

        /// <summary>
        /// Only sets success states and text; the caller must already have applied and reloaded the
        /// key.
        /// </summary>
        private void ImportOk()
        {
            StartKeyCheckState = CheckState.Ok;
            StateTestStartKey = CheckConnectionState.Success;
            SetZBusProgressText(Resources.StartKey_ProgressText_ImportOk);
        }

        private void LoadStartKeyManual(string startKeyManual)
        {
            // The key is applied for the current appId, so the ids must be loaded first. The
            // reload then refreshes dates and StartKey from what was stored.
            startKeyHelper.ApplyStartKey(startKeyManual, appId);
            StartKeyValidity startKeyOnlineServerCheck = LoadStartKeyOffline();
            Logger.Info($"The current offline StartKey validity is: '{startKeyOnlineServerCheck} ({(int)startKeyOnlineServerCheck})'.");
        }

        private void ResetStates()
        {
            StateInternet = CheckConnectionState.None;
            StateKeyServer = CheckConnectionState.None;
            StateTestStartKey = CheckConnectionState.None;
            // The overall state goes to InProgress while the three check states go to None.
            // Clearing StartKey makes the following button update treat the key as invalid.
            StartKeyCheckState = CheckState.InProgress;
            StartKey = string.Empty;

            SetSkipAndApplyButtonEnabled();
        }

        private void SetButtonsEnabled(bool isStartKeyValid)
        {
            // The tuple holds Skip enabled, Apply enabled and the page. A valid key sends (false,
            // true, StartKey), and an invalid one (true, false, StartKey), so exactly one button
            // is enabled.
            mediator.NotifyColleagues(
                MediatorMessage.SetSkipAndApplyButtonsEnabled,
                (!isStartKeyValid, // Skip button should be enabled
                 isStartKeyValid,
                 PageId.StartKey));
        }

        private void SetInitialCheckState()
        {
            SetZBusProgressText(Resources.StartKey_ProgressText_CheckZBus);
            StateInternet = CheckConnectionState.InProgress;
            StateKeyServer = CheckConnectionState.InProgress;
        }

        private void SetInProgressStateTextAndStatusTestStartKey(string inProgressStateText, CheckConnectionState connectionState)
        {
            offlineProgressStateText = inProgressStateText;
            NotifyModelChanged(nameof(InProgressStateText));
            StateTestStartKey = connectionState;
        }

        /// <summary>
        /// Runs synchronously; the property raises a notice only when the state actually changes.
        /// </summary>
        private void SetStartKeyCheckStateAsync(CheckState state)
        {
            StartKeyCheckState = state;
        }

        private void SetZBusProgressText(string progressString)
        {
            // Setting server text always wipes the offline text, so any offline message must be
            // written after the last call to this method.
            zBusProgressStateText = progressString;
            offlineProgressStateText = string.Empty;
            NotifyModelChanged(nameof(InProgressStateText));
        }

        private string ToShortDateString(DateTime? date)
        {
            if (!date.HasValue)
            {
                return string.Empty;
            }

            // Uses the current thread culture, so the display format follows the user's regional
            // settings.
            return date.Value.ToShortDateString();
        }
    }
}
