/*
 * Backs the online-update settings page: it turns stored settings into a mode (full server, local
 * loopback, or deactivated) plus a server address, validates that address, runs a timed background
 * check of server and backend reachability, and writes the result back through the config manager.
 * Data enters through Init, either from the config manager directly or, when the XUS manager is
 * enabled, after the XUS service adjusts it, and always passes through SetInitialValues. Property
 * setters raise change notifications and, except for the ignored names, mark the page as changed.
 * Connection checks run off the UI thread and report through StateRetailDataStorage, StateBackend,
 * IsWorking and IsConnectionButtonEnabled.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XusProperties = Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties.Settings;

#nullable enable
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;

public class OnlineUpdateModel : INotifyPropertyChanged
{
    /// <summary>
    /// Value always written to AutoOnlineUpdate on save and forced on load, so automatic data
    /// provision cannot stay switched off.
    /// </summary>
    private const bool AutomaticDataProvision = true;

    private static readonly ILog Logger = LogManager.GetLogger<OnlineUpdateModel>();

    /// <summary>
    /// Properties whose changes must not flag the page as modified; IsConfigurationChanged itself
    /// is listed so that clearing the flag does not set it again through OnPropertyChanged.
    /// </summary>
    private static readonly List<String> PropertyChangedIgnoreList = new List<String> {
        nameof(IsConfigurationChanged),
        nameof(IsConnectionButtonEnabled),
        nameof(RdsAddress),
        nameof(IsValidRdsAddress),
        nameof(ValidationRdsAddress),
        nameof(StateBackend),
        nameof(StateRetailDataStorage),
    };

    /// <summary>
    /// Upper bound for one connection check, read once from application settings when the type is
    /// first used.
    /// </summary>
    private static readonly TimeSpan SearchTimeout = TimeSpan.FromSeconds(XusProperties.Default.OnlineUpdate_SearchTimeout_Seconds);

    private readonly IConfigAssistServiceHelper configAssistServiceHelper;

    private readonly IConfigService configService;

    private readonly IMessageBoxService messageBoxService;

    private readonly IOnlineUpdateConfigManager onlineUpdateConfigManager;

    /// <summary>
    /// When false, the Deactivated mode is never kept: the XusMode setter replaces it with XusFull.
    /// </summary>
    private readonly Boolean showXusDeactivated = XusProperties.Default.ShowXusDeactivated;

    private readonly IUserSettingsService userSettingsService;

    private readonly IVehicleNetworkService vehicleNetworkService;

    private readonly IXusService xusService;

    /// <summary>
    /// Address captured at the end of SetInitialValues and used as the baseline by
    /// ConfigurationChanged.
    /// </summary>
    private String? initRdsAddress;

    private Boolean isConfigurationChanged;

    private Boolean isConnectionButtonEnabled;

    private Boolean isSettingsImported;

    private Boolean isWorking;

    /// <summary>
    /// Starts true, so a check that arrives before CheckConnectionAsync has set this flag shows no
    /// progress popup; WaitForRdsConnectionStateAsync resets it to false after each check.
    /// </summary>
    private Boolean hideNextPopup = true;

    private Boolean isValidRdsAddress = true;

    private String rdsAddress = String.Empty;

    private CheckConnectionState stateBackend;

    private CheckConnectionState stateRetailDataStorage;

    /// <summary>
    /// Last full-server address, kept apart from RdsAddress so switching to local mode and back
    /// restores it.
    /// </summary>
    private String storedRdsIp = String.Empty;

    private String? validationRdsAddress;

    private XusMode xusMode;

    public OnlineUpdateModel(
        IXusService xusService,
        IUserSettingsService userSettingsService,
        IConfigAssistServiceHelper configAssistServiceHelper,
        IOnlineUpdateConfigManager onlineUpdateConfigManager,
        IMessageBoxService messageBoxService,
        IConfigService configService,
        IVehicleNetworkService vehicleNetworkService)
    {
        this.xusService = xusService ?? throw new ArgumentNullException(nameof(xusService));
        this.userSettingsService = userSettingsService ?? throw new ArgumentNullException(nameof(userSettingsService));
        this.configService = configService ?? throw new ArgumentNullException(nameof(configService));
        this.configAssistServiceHelper = configAssistServiceHelper ?? throw new ArgumentNullException(nameof(configAssistServiceHelper));
        this.onlineUpdateConfigManager = onlineUpdateConfigManager ?? throw new ArgumentNullException(nameof(onlineUpdateConfigManager));
        this.messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));
        this.vehicleNetworkService = vehicleNetworkService ?? throw new ArgumentNullException(nameof(vehicleNetworkService));

        Logger.Trace(nameof(OnlineUpdateModel));
    }

    /// <summary>
    /// Starts signalled and is reset while IsWorking is true, so waiters block only during a
    /// running check or load.
    /// </summary>
    private ManualResetEvent WaitHandle { get; } = new ManualResetEvent(true);

    public IValidatonRule RdsServerAddressValidator { get; } = new RetailDataStorageAddressValidationRule();

    #region 'INotifyPropertyChanged' implementations

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion

    #region 'Model' properties

    /// <summary>
    /// True when any tracked property changed or the address differs from the loaded one ignoring
    /// case; for example, a loaded "Server1" edited to "server1" does not count as a change on its
    /// own.
    /// </summary>
    public Boolean ConfigurationChanged => this.IsConfigurationChanged || !String.Equals(this.RdsAddress, this.initRdsAddress, StringComparison.OrdinalIgnoreCase);

    public Boolean IsConnectionButtonEnabled
    {
        get => this.isConnectionButtonEnabled;
        set
        {
            if (this.isConnectionButtonEnabled != value)
            {
                this.isConnectionButtonEnabled = value;
                this.OnPropertyChanged();
            }
        }
    }

    public Boolean IsFirstConfiguration { get; private set; }

    public Boolean IsValidRdsAddress
    {
        get => this.isValidRdsAddress;
        set
        {
            if (this.isValidRdsAddress != value)
            {
                this.isValidRdsAddress = value;
                this.OnPropertyChanged();
            }
        }
    }

    public Boolean IsWorking
    {
        get => this.isWorking;
        set
        {
            if (value != this.isWorking)
            {
                this.isWorking = value;
                // Runs on the UI dispatcher so command CanExecute states are requeried when the
                // busy state flips; it is skipped when there is no application.
                Application.Current?.Dispatcher?.Invoke(CommandManager.InvalidateRequerySuggested);
                if (value)
                {
                    this.WaitHandle.Reset();
                }
                else
                {
                    this.WaitHandle.Set();
                }
            }
        }
    }

    public OnlineUpdateSettings OnlineUpdateSettings { get; set; }

    /// <summary>
    ///     RDS address may be provided as domain name or IP address, or as IP4 address e.g. 192.168.97.99 to 192.168.97.111 or 192.168.97.98
    /// </summary>
    public String RdsAddress
    {
        get => this.rdsAddress;
        set
        {
            if (this.rdsAddress != value)
            {
                this.rdsAddress = value;
                this.OnPropertyChanged();
                // The loopback address and an empty address are both passed on as null, so only a
                // real server address reaches the LAN RDS section.
                String? passedRdsAddress = this.IsIpAddressXusLight(value) || String.IsNullOrEmpty(value) ? null : value;
                this.vehicleNetworkService.SaveLanRdsSection(passedRdsAddress);

                // Validation and the button state depend on XusMode, so the mode field must
                // already hold the new value when this setter runs.
                this.ValidateRdsAddress();
                this.IsConnectionButtonEnabled = this.XusMode == XusMode.XusFull;
            }
        }
    }

    public Boolean ShowXusDeactivated => this.showXusDeactivated;

    public CheckConnectionState StateBackend
    {
        get => this.stateBackend;
        set
        {
            if (this.stateBackend != value)
            {
                this.stateBackend = value;
                this.OnPropertyChanged();
            }
        }
    }

    public CheckConnectionState StateRetailDataStorage
    {
        get => this.stateRetailDataStorage;
        set
        {
            if (this.stateRetailDataStorage != value)
            {
                this.stateRetailDataStorage = value;
                this.OnPropertyChanged();
            }
        }
    }

    public String StoredRdsIp
    {
        get => this.storedRdsIp;
        set
        {
            if (this.storedRdsIp != value)
            {
                this.storedRdsIp = value;
                this.OnPropertyChanged();
            }
        }
    }

    public String? ValidationRdsAddress
    {
        get => this.validationRdsAddress;
        set
        {
            if (!String.Equals(this.validationRdsAddress, value))
            {
                this.validationRdsAddress = value;
                this.OnPropertyChanged();
            }
        }
    }

    public XusMode XusMode
    {
        get => this.xusMode;
        set
        {
            Logger.Trace($"Set {nameof(this.XusMode)} to '{value}'");

            // The second clause makes a disallowed Deactivated request always go through the
            // fallback, even when the field already holds that value.
            if (this.xusMode != value ||
                (value == XusMode.Deactivated && !this.showXusDeactivated))
            {
                if (value == XusMode.Deactivated && !this.showXusDeactivated)
                {
                    Logger.Warn($"{nameof(this.showXusDeactivated)} is {this.showXusDeactivated}, won't set {nameof(this.XusMode)} to {value}");
                    // The address is cleared before the field changes, so the RdsAddress setter
                    // still sees the previous mode.
                    this.RdsAddress = String.Empty;
                    this.xusMode = XusMode.XusFull;
                }
                else
                {
                    // The field is assigned before RdsAddress so that the address setter validates
                    // against the new mode.
                    this.xusMode = value;
                    switch (this.XusMode)
                    {
                        case XusMode.XusFull:
                            // Full mode brings back the last stored server address instead of the
                            // current text.
                            this.RdsAddress = this.StoredRdsIp;
                            break;
                        case XusMode.XusLight:
                            this.RdsAddress = IPAddress.Loopback.ToString();
                            break;
                        case XusMode.Deactivated:
                            this.RdsAddress = String.Empty;
                            break;
                    }
                }

                this.OnPropertyChanged();
            }
        }
    }

    private Boolean IsConfigurationChanged
    {
        get => this.isConfigurationChanged;
        set
        {
            if (this.isConfigurationChanged != value)
            {
                this.isConfigurationChanged = value;
                this.OnPropertyChanged();
            }
        }
    }

    #endregion

    public async Task CheckConnectionAsync(Boolean hidePopup)
    {
        Logger.Trace(nameof(this.CheckConnectionAsync));
        this.hideNextPopup = hidePopup;

        XusConnectionState result = new XusConnectionState();
        using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource())
        {
            // The lambda writes into result, so on timeout result keeps whatever the check had
            // assigned by then, otherwise the freshly constructed state.
            Task<XusConnectionState> checkTask = Task.Run(() => result = this.CheckServerConnectionAndState(cancellationTokenSource.Token), cancellationTokenSource.Token);
            // Races the check against SearchTimeout; whichever finishes first decides whether the
            // check counts as completed.
            Boolean isCheckCompleted = (await Task.WhenAny(checkTask, Task.Delay(SearchTimeout))) == checkTask;
            if (!isCheckCompleted)
            {
                Logger.Debug("Timeout reached on checking the RDS connection state asynchronously.");
                // Cancelling only affects a task that has not started yet; the results are still
                // applied below in either case.
                cancellationTokenSource.Cancel();
            }

            await this.SetTestResult(result);
            // Runs after the states are set, because the button state is derived from them.
            this.SetPropertyDependingOnConnection();
        }
    }

    public ConfigOnlineUpdate ExportConfig()
    {
        Logger.Trace(nameof(this.ExportConfig));

        // Exports what is stored, not unsaved edits on the page.
        OnlineUpdateSettings settings = this.onlineUpdateConfigManager.Read();
        return new ConfigOnlineUpdate
        {
            OnlineUpdateEnabled = settings.OnlineUpdateEnabled,
            AutoUpdateServerSearch = settings.AutoUpdateServerSearch,
            ServerUrl = settings.ServerUrl,
            AutoOnlineUpdate = settings.AutoOnlineUpdate,
            StoredRdsIp = settings.StoredRdsIp
        };
    }

    public void Init()
    {
        Logger.Trace(nameof(this.Init));
        // An import sets this flag so the next Init keeps the imported values instead of
        // reloading; the flag is consumed here.
        if (this.isSettingsImported)
        {
            this.isSettingsImported = false;
            return;
        }
        // With the XUS manager enabled, loading, initial values and the first check all happen
        // asynchronously in LoadConfigurationFromXusService.
        if (this.configAssistServiceHelper.IsXusManagerEnabled)
        {
            this.LoadConfigurationFromXusService();
            return;
        }

        this.LoadConfiguration();
        this.SetInitialValuesFromConfiguration();
        // Cleared after the initial values have been applied, since setting them raises
        // notifications that set the flag.
        this.IsConfigurationChanged = false;

        // checks connection in automatic on opening
        // same logic is in method ValidateRdsAddress
        // can't use method ValidateRdsAddress directly because of dependant on index or update data check
        if (this.XusMode != XusMode.XusFull
            || this.RdsServerAddressValidator.Validate(this.storedRdsIp, CultureInfo.CurrentCulture).IsValid)
        {
            // Skipped when the mode is full and the stored address fails validation;
            // StartCheckingConnection also does nothing in Deactivated mode.
            this.StartCheckingConnection(this.hideNextPopup);
        }
    }

    public Boolean IsIpAddressXusLight(String? passedRdsAddress)
    {
        return passedRdsAddress == null || String.Equals(passedRdsAddress, IPAddress.Loopback.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    public void Save()
    {
        Logger.Trace(nameof(this.Save));

        // Local-mode addresses are never stored, so the last full-server address survives a switch
        // to local mode; an empty address, as in Deactivated mode, is not local and replaces
        // StoredRdsIp.
        if (!this.IsIpAddressXusLight(this.RdsAddress))
        {
            this.StoredRdsIp = this.RdsAddress;
        }

        // AutoUpdateServerSearch is not set here and keeps the class default of true.
        var settings = new OnlineUpdateSettings
        {
            OnlineUpdateEnabled = this.XusMode != XusMode.Deactivated,
            ServerUrl = this.RdsAddress,
            StoredRdsIp = this.StoredRdsIp,
            AutoOnlineUpdate = AutomaticDataProvision
        };

        // Stored address goes to both the user settings service and the config manager.
        this.userSettingsService.SetStoredRdsIp(this.StoredRdsIp);
        this.onlineUpdateConfigManager.Write(settings);

        // Cleared last, because assigning StoredRdsIp above raises a notification that sets the
        // flag.
        this.IsConfigurationChanged = false;
    }

    public void SetInitialValuesFromConfiguration()
    {
        Logger.Trace(nameof(this.SetInitialValuesFromConfiguration));
        // Requires OnlineUpdateSettings to be loaded already, by LoadConfiguration or by the XUS
        // service continuation.
        if (!this.OnlineUpdateSettings.AutoOnlineUpdate)
        {
            this.OnlineUpdateSettings.AutoOnlineUpdate = AutomaticDataProvision;       // change default for automatic data provision to true
            this.onlineUpdateConfigManager.Write(this.OnlineUpdateSettings);    // write back immediately, not only on save
        }

        this.SetInitialValues(this.OnlineUpdateSettings.OnlineUpdateEnabled, this.OnlineUpdateSettings.ServerUrl, this.OnlineUpdateSettings.StoredRdsIp);
    }

    public void StartCheckingConnection(Boolean hidePopup)
    {
        Logger.Trace(nameof(this.StartCheckingConnection));
        if (this.XusMode != XusMode.Deactivated)
        {
            // Busy state and InProgress indicators are set synchronously so the page shows
            // progress before the background task starts; StartCheckingConnectionAsync clears
            // IsWorking when done.
            this.IsWorking = true;
            this.StateRetailDataStorage = CheckConnectionState.InProgress;
            this.StateBackend = CheckConnectionState.InProgress;

            Task.Run(() => this.StartCheckingConnectionAsync(hidePopup));
        }
    }

    public Boolean ValidateRdsAddress()
    {
        Logger.Trace(nameof(this.ValidateRdsAddress));

        // Only full mode has a user-entered address; other modes are always valid with an empty
        // message.
        if (this.XusMode != XusMode.XusFull)
        {
            this.IsValidRdsAddress = true;
            this.ValidationRdsAddress = String.Empty;
        }
        else
        {
            System.Windows.Controls.ValidationResult validationResult = this.RdsServerAddressValidator.Validate(this.RdsAddress, CultureInfo.CurrentCulture);
            this.IsValidRdsAddress = validationResult.IsValid;
            // Error text comes from the rule's ErrorContent and is shown by the page and reused as
            // the message of the validation exception.
            this.ValidationRdsAddress = this.IsValidRdsAddress ? String.Empty : validationResult.ErrorContent.ToString();

            if (this.XusMode == XusMode.XusFull && this.IsValidRdsAddress)
            {
                this.SetPropertyDependingOnConnection();
            }
        }
        return this.IsValidRdsAddress;
    }

    public void ValidateRdsAddressAndStartConnection()
    {
        Logger.Trace(nameof(this.ValidateRdsAddressAndStartConnection));
        // The result is not used to skip the check: an invalid address makes
        // StartCheckingConnectionAsync raise a validation warning instead.
        this.ValidateRdsAddress();
        this.StartCheckingConnection(false);
    }

    internal void ImportConfig(ConfigOnlineUpdate configuration)
    {
        Logger.Trace(nameof(this.ImportConfig));
        // This flag also suppresses the progress popup in WaitForRdsConnectionStateAsync until the
        // next Init consumes it.
        this.isSettingsImported = true;
        this.SetInitialValues(configuration.OnlineUpdateEnabled, configuration.ServerUrl, configuration.StoredRdsIp);
        // Set after SetInitialValues so imported values count as unsaved changes.
        this.IsConfigurationChanged = true;
    }

    internal void LoadConfiguration()
    {
        Logger.Trace(nameof(this.LoadConfiguration));

        this.OnlineUpdateSettings = this.onlineUpdateConfigManager.Read();

        if (this.configAssistServiceHelper.IsXusManagerEnabled)
        {
            // Waits on a pool thread for the XUS manager's state, so the settings used below are the
            // adjusted ones.
            this.OnlineUpdateSettings = Task.Run(() => this.xusService.AdjustConfigurationInDependencyXusMode(this.OnlineUpdateSettings)).Result;
        }

        var onlineUpdateConfig = new ConfigOnlineUpdate
        {
            AutoOnlineUpdate = this.OnlineUpdateSettings.AutoOnlineUpdate,
            AutoUpdateServerSearch = this.OnlineUpdateSettings.AutoUpdateServerSearch,
            OnlineUpdateEnabled = this.OnlineUpdateSettings.OnlineUpdateEnabled,
            ServerUrl = this.OnlineUpdateSettings.ServerUrl,
            StoredRdsIp = this.OnlineUpdateSettings.StoredRdsIp
        };
        // Mirrors the loaded settings into the config service, for example so a later export or
        // summary sees them.
        this.configService.SaveOnlineUpdateData(onlineUpdateConfig);

        this.IsConfigurationChanged = false;
    }

    internal void SetXusConnectorMode()
    {
        Logger.Trace(nameof(this.SetXusConnectorMode));
        if (this.configAssistServiceHelper.IsXusManagerEnabled)
        {
            Logger.Debug($"Set xus connector mode '{this.XusMode}' with ip address '{this.RdsAddress}'");
            // Pushes the current mode and address to the XUS service before its connection state
            // is queried.
            this.xusService.SetXusConnectorMode(this.XusMode, this.RdsAddress);
        }
    }

    protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = "")
    {
        // Listeners are notified first; only then is the change flag set, which raises its own
        // notification.
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        // check on modification of user controls
        Boolean triggerChange = !PropertyChangedIgnoreList.Any(name => String.Equals(propertyName, name, StringComparison.Ordinal));
        if (triggerChange)
        {
            this.IsConfigurationChanged = true;
        }
    }

    /// <summary>
    ///     To call the XUS may take up to 10 seconds so we add a timeout that skips the labeling,
    ///     as in this case it does not matter, as xentry can still use the usb stick if they were
    ///     not found. IsWorking remains false and the button is available.
    /// </summary>
    private XusConnectionState CheckServerConnectionAndState(CancellationToken cancellationToken)
    {
        // Runs on a thread-pool thread started by CheckConnectionAsync, so blocking on the service
        // tasks with Result does not block the UI.
        Logger.Trace(nameof(this.CheckServerConnectionAndState));

        // No address means nothing to check, so a fresh state is returned, which SetTestResult
        // reports as failure unless the mode is Deactivated.
        if (String.IsNullOrEmpty(this.RdsAddress))
        {
            return new XusConnectionState();
        }

        if (this.configAssistServiceHelper.IsXusManagerEnabled)
        {
            this.SetXusConnectorMode();
            return this.xusService.GetXusConnectionState().Result;
        }

        // no connecting done with this.xusService.IsXentryUpdateServerAccessible()
        if (this.XusMode == XusMode.Deactivated)
        {
            return new XusConnectionState();
        }

        // Direct check used when the XUS manager is not enabled and the mode is full or local.
        return this.WaitForRdsConnectionStateAsync().Result;
    }

    private void LoadConfigurationFromXusService()
    {
        Logger.Trace(nameof(this.LoadConfigurationFromXusService));

        // Busy state and InProgress indicators are shown while the XUS service adjusts the
        // settings; the check started in the continuation clears IsWorking.
        this.IsWorking = true;
        this.StateRetailDataStorage = CheckConnectionState.InProgress;
        this.StateBackend = CheckConnectionState.InProgress;

        _ = Task.Run(() => this.xusService.AdjustConfigurationInDependencyXusMode(this.onlineUpdateConfigManager.Read())).ContinueWith(
            (prozess) =>
            {
                // A failed read or adjustment ends the busy state with both checks failed.
                if (prozess.Status == TaskStatus.RanToCompletion)
                {
                    this.OnlineUpdateSettings = prozess.Result;
                    this.SetInitialValuesFromConfiguration();

                    _ = Task.Run(() => this.StartCheckingConnectionAsync(false));
                    // Cleared after the initial values have been applied, since setting them
                    // raises notifications that set the flag.
                    this.IsConfigurationChanged = false;
                }
                else
                {
                    Logger.Error("Adjusting the settings by the XUS service failed.", prozess.Exception);
                    this.StateRetailDataStorage = CheckConnectionState.Failure;
                    this.StateBackend = CheckConnectionState.Failure;
                    this.SetPropertyDependingOnConnection();
                    this.IsWorking = false;
                }
            });
    }

    private void SetInitialValues(Boolean isOnlineUpdateEnabled, String serverUrl, String storedUrl)
    {
        Logger.Trace(nameof(this.SetInitialValues));

        // Stored address is assigned first, so that XusMode switching to full mode restores it.
        this.StoredRdsIp = storedUrl;
        if (!isOnlineUpdateEnabled)
        {
            if (this.ShowXusDeactivated)
            {
                this.XusMode = XusMode.Deactivated;
                // Since the mode is Deactivated at this point, the address takes serverUrl.
                this.RdsAddress = this.XusMode == XusMode.XusLight ? IPAddress.Loopback.ToString() : serverUrl;
            }
            else
            {
                // Deactivated is not offered, so the entry falls back to full mode with an empty
                // address for the user to fill in.
                this.XusMode = XusMode.XusFull;
                this.RdsAddress = String.Empty;
            }
        }
        else if (this.IsIpAddressXusLight(serverUrl))
        {
            this.XusMode = XusMode.XusLight;
            this.RdsAddress = IPAddress.Loopback.ToString();
        }
        else
        {
            this.XusMode = XusMode.XusFull;
            this.RdsAddress = serverUrl;
        }

        // Baseline for ConfigurationChanged; set last so it reflects the address after all
        // mode-driven changes.
        this.initRdsAddress = this.RdsAddress;
    }

    private void SetPropertyDependingOnConnection()
    {
        Logger.Trace(nameof(this.SetPropertyDependingOnConnection));

        if (this.XusMode == XusMode.Deactivated)
        {
            this.IsConnectionButtonEnabled = false;
        }
        else if (this.XusMode == XusMode.XusLight ||
                 this.XusMode == XusMode.XusFull)
        {
            // The button is disabled only when both checks succeeded, so any failure or pending
            // state leaves a retry available.
            if (this.StateRetailDataStorage == CheckConnectionState.Success &&
                this.StateBackend == CheckConnectionState.Success)
            {
                this.IsConnectionButtonEnabled = false;
            }
            else
            {
                this.IsConnectionButtonEnabled = true;
            }
        }
        else
        {
            this.IsConnectionButtonEnabled = true;
        }
    }

    private async Task SetTestResult(XusConnectionState result)
    {
        Logger.Trace(nameof(this.SetTestResult));
        if (this.XusMode == XusMode.Deactivated)
        {
            this.StateRetailDataStorage = CheckConnectionState.None;
            this.StateBackend = CheckConnectionState.None;
        }
        else
        {
            // Retail data storage is reported first; when connected, a one-second pause separates
            // it from the backend result so the two indicators change one after the other.
            this.StateRetailDataStorage = result.IsXusConnected ? CheckConnectionState.Success : CheckConnectionState.Failure;
            if (result.IsXusConnected)
            {
                await Task.Delay(1000);
            }
            this.StateBackend = result.IsBackendConnected ? CheckConnectionState.Success : CheckConnectionState.Failure;
        }
    }

    private void ShowMessageBox(SetupException ex)
    {
        Logger.Trace(nameof(this.ShowMessageBox));
        // Any setup error marks both checks as failed before the message is shown.
        this.StateRetailDataStorage = CheckConnectionState.Failure;
        this.StateBackend = CheckConnectionState.Failure;

        // Invalid input gets a warning that can be skipped; every other setup error is shown as an
        // error message.
        if (ex is OnlineUpdateInputValidationException)
        {
            this.messageBoxService.ShowSkipWarningMessage(ex.Message, ex.Title, ex.CommentText, MessageBoxCheckBoxType.None, MessageBoxMode.Advanced);
        }
        else
        {
            this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
        }
    }

    private async Task StartCheckingConnectionAsync(Boolean hidePopup)
    {
        Logger.Trace(nameof(this.StartCheckingConnectionAsync));
        try
        {
            // When async, filling the data must be before async
            if (!this.IsValidRdsAddress)
            {
                throw new OnlineUpdateInputValidationException(Resources.OnlineUpdate_Validation_Error_Title,
                    this.ValidationRdsAddress,
                    Resources.OnlineUpdate_Validation_Error_Comment,
                    ErrorCode.OnlineUpdate_InvalidServerUrl);
            }

            await this.CheckConnectionAsync(hidePopup);
        }
        catch (SetupException ex)
        {
            this.ShowMessageBox(ex);
        }
        finally
        {
            // Always clears the busy state, which also signals WaitHandle and requeries commands.
            this.IsWorking = false;
        }
    }

    /// <summary>
    /// Checks the RDS state asynchronously with the support of a determined future waiting cancellation.
    /// </summary>
    /// <returns>The determined future waiting cancellation task.</returns>
    private async Task<XusConnectionState> WaitForRdsConnectionStateAsync()
    {
        Logger.Debug($"{nameof(this.WaitForRdsConnectionStateAsync)} called.");

        MessageBoxControl? connectingMessageBox = null;
        // The popup is skipped when the caller asked to hide it or while imported settings are
        // being applied.
        if (!this.hideNextPopup && !this.isSettingsImported)
        {
            String message = this.XusMode == XusMode.XusLight ?
                Resources.OnlineUpdate_RetailDataStorage_WithoutRds_Starting :
                Resources.OnlineUpdate_CheckConnection_XusFull_InProgress_Rds;
            if (Application.Current?.Dispatcher != null)
            {
                // The popup is created on the UI thread; the callback hands back the box so it can
                // be closed after the check.
                await Application.Current?.Dispatcher?.BeginInvoke(() =>
                {
                    this.messageBoxService.ShowProcessMessage(message!, messageBox => connectingMessageBox = messageBox);
                });
            }
        }

        Logger.Debug("Checking RDS server availability...");
        // Synchronous call that may take a while; this is what the timeout in CheckConnectionAsync
        // bounds.
        XusConnectionState xusConnectionState = this.xusService.IsXentryUpdateServerAccessible(this.RdsAddress!);

        // Closed on the box's own dispatcher because this method runs on a background thread.
        connectingMessageBox?.Dispatcher?.Invoke(() =>
        {
            connectingMessageBox?.RequestClose();
        });

        // Reset so the next check shows the popup unless its caller hides it again.
        this.hideNextPopup = false;
        return xusConnectionState;
    }
}
