/*
 * Runs the pairing flow behind the VCI page's dialogs. The pair command asks for confirmation
 * before replacing an existing pairing, then runs the model's pairing on a pool thread while a
 * progress dialog is shown. The resulting exit code becomes a success dialog, an error dialog, or
 * a follow-up action. Follow-ups (firmware update, recovery after an outdated-DLL dialog, retry
 * after an already-running error, dongle restart plus wait) end by calling StartPairing again, so
 * the flow loops through HandlePairingCommandAsync. Because the work runs off the UI thread, every
 * dialog goes through the application dispatcher. MessageBoxText and
 * MessageBoxCloseButtonVisibility are set before each progress dialog is queued, since that dialog
 * reads them from this object.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Localization = Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization.Resources;

public class VciViewModel : ViewModel<VciModel>, IDisposable
{
    /// <summary>
    /// Each tuple holds message text, title and comment text, passed in that order to the message
    /// box service. The table is built once at type initialization, so the two settings paths
    /// formatted into the first messages are read at that moment. Success, WlanDongleNotFound and
    /// MultipleVCIConnectedViaUSB are handled in ShowMessageBoxForVciExitCode without this table.
    /// </summary>
    private static readonly Dictionary<VciExitCode, Tuple<string, string, string>> ErrorMessageStrings = new()
    {
        { VciExitCode.FileNotFound, Tuple.Create(string.Format(Localization.VCI_Error_FileNotFound, Settings.Default.VciManagerConsoleFilePath), Localization.Common_Error, Localization.VCI_Error_Comment) },
        { VciExitCode.VciIniException, Tuple.Create(string.Format(Localization.VCI_Error_ErrorIniFile, Settings.Default.VciManagerIniPath), Localization.Common_Error, Localization.VCI_Error_Comment) },
        { VciExitCode.DeviceInUse, Tuple.Create(Localization.VCI_Error_DeviceInUse, Localization.VCI_Error_PairingNotPossible, Localization.VCI_Error_Comment_DeviceInUse) },
        { VciExitCode.SerialNumberNotFound, Tuple.Create(Localization.VCI_Error_SerialNumberNotFound, Localization.VCI_Error_PairingNotPossible, Localization.VCI_Error_Comment_SerialNumberNotFound) },
        { VciExitCode.ApplicationAlreadyRunning, Tuple.Create(Localization.VCI_Error_ApplicationAlreadyRunning, Localization.VCI_Error_PairingNotPossible, Localization.VCI_Error_Comment_ApplicationAlreadyRunning) },
        { VciExitCode.VciControllerException, Tuple.Create(Localization.VCI_Error_VCIController, Localization.VCI_Error_PairingNotPossible, Localization.VCI_Error_Comment_VCIController) },
        { VciExitCode.VciStateNotOk, Tuple.Create(Localization.VCI_Error_State_NotOK, Localization.VCI_Error_PairingNotPossible, string.Empty) },
        { VciExitCode.VciStateRecovery, Tuple.Create(Localization.VCI_Error_State_Recovery, Localization.VCI_Error_PairingNotPossible, string.Empty) },
        { VciExitCode.VciStateFirmwareOutOfDate, Tuple.Create(Localization.VCI_Error_State_FirmwareOutOfDate, Localization.VCI_Error_PairingNotPossible, string.Empty) },
        { VciExitCode.VciStateDllOutOfDate, Tuple.Create(Localization.VCI_Error_State_DllOutOfDate, Localization.VCI_Error_PairingNotPossible, string.Empty) },
        { VciExitCode.NotDefined, Tuple.Create(Localization.VCI_Error_Undefined, Localization.Common_Error, Localization.VCI_Error_Comment) },
    };

    private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetLogger<VciViewModel>();
    /// <summary>
    /// Read once per process; RunWiFiDongleRepairAsync waits this many seconds after a successful
    /// dongle restart before pairing again, e.g. a setting of 20 gives a 20-second connecting
    /// dialog.
    /// </summary>
    private static readonly uint UsbWlanDongleRestartTimeInSeconds = Settings.Default.UsbWlanDongleRestartTime;
    /// <summary>
    /// A serial number of 0 means nothing is paired: TryToSkip refuses, and InitiatePairing neither
    /// logs nor asks before overwriting.
    /// </summary>
    private const uint NoSerialNumber = 0;
    /// <summary>
    /// Both flags choose the mode-specific dongle and multiple-VCI texts; the open shell check is
    /// tested first, so it wins over isKit4.
    /// </summary>
    private readonly bool isKit4;
    private readonly bool isOpenShell;
    private readonly IMessageBoxService messageBoxService;
    private bool disposedValue;

    /// <summary>
    /// Replaced on every StartPairing; cancelled by the close button and on dispose.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource = new();

    public VciViewModel(VciModel model, IMessageBoxService messageBoxService, ConfigAssistMode configAssistMode) : base(model)
    {
        this.messageBoxService = messageBoxService;
        this.ConfigAssistMode = configAssistMode;
        this.PairCommand = new RelayCommand(() => this.InitiatePairing());
        this.CloseCommand = new RelayCommand<MessageBoxControl>(messageBox => this.StopPairingAndClose(messageBox));
        this.isOpenShell = ConfigAssistModeExtensions.IsOpenShell(this.ConfigAssistMode);
        this.isKit4 = this.ConfigAssistMode == ConfigAssistMode.XdPad2WithXdVci;
        this.Model.IniFileReloaded += (sender, e) => this.OnPropertyChanged(nameof(this.Model));
    }

    public ConfigAssistMode ConfigAssistMode
    {
        get; }

    public ICommand CloseCommand
    {
        get; }

    public ICommand PairCommand
    {
        get; }

    public bool IsChanged => this.Model.IsChanged;

    /// <summary>
    /// Visible while connecting so the user can close the dialog and drop the result; Collapsed
    /// during update and recovery, where no close button is offered.
    /// </summary>
    public Visibility MessageBoxCloseButtonVisibility
    {
        get; set;
    }

    public string MessageBoxText
    {
        get; set;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public ConfigVci Export()
    {
        return this.Model.Export();
    }

    public void Import(ConfigVci config)
    {
        this.Model.Import(config);
    }

    public void Init()
    {
        this.Model.Init();
    }

    public void Save()
    {
        this.Model.Save();
    }

    /// <summary>
    /// Returns silently when a VCI is paired; otherwise throws a VciException whose title, text and
    /// error code the caller can show to explain why skipping is refused.
    /// </summary>
    public void TryToSkip()
    {
        if (this.Model.Config.SerialNumber == NoSerialNumber)
        {
            throw new VciException(Localization.MessageBox_Skip_Really_Title,
                Localization.VCI_Skip_Not_Paired, string.Empty,
                ErrorCode.VCI_Not_Paired);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposedValue)
        {
            if (disposing)
            {
                // Cancelling before disposing suppresses the result dialog of a pairing that is
                // still running.
                this.cancellationTokenSource?.Cancel();
                this.cancellationTokenSource?.Dispose();
            }

            this.disposedValue = true;
        }
    }

    private void CloseCallback(MessageBoxControl messageBox)
    {
        messageBox.RequestClose();
    }

    /// <summary>
    /// Queues the connecting dialog, capturing its control through the callback. It then runs
    /// PairVci on a pool thread and closes the dialog synchronously. The result dialog appears only
    /// if the close button was not used meanwhile.
    /// </summary>
    private async Task HandlePairingCommandAsync()
    {
        // The token is captured once, so a later StartPairing that replaces the source does not
        // affect this run.
        var cancellationToken = this.cancellationTokenSource.Token;
        MessageBoxControl connectingMessageBox = null;
        this.MessageBoxText = Localization.VCI_Connecting;
        this.MessageBoxCloseButtonVisibility = Visibility.Visible;
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            this.messageBoxService.ShowVciProcessMessage(this, messageBox => connectingMessageBox = messageBox);
        }));

        // The token only stops the task from starting if already cancelled; PairVci itself is not
        // given it, so cancellation is checked after it returns.
        var exitCode = await Task.Run(() => this.Model.PairVci(), cancellationToken);
        Application.Current.Dispatcher.Invoke(new Action(() => connectingMessageBox?.RequestClose()));

        // Set by StopPairingAndClose: the dialog was closed by the user, so the exit code is
        // dropped silently.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        Application.Current.Dispatcher.Invoke(new Action(() => this.ShowMessageBoxForVciExitCode(exitCode)));
    }

    /// <summary>
    /// Logs the paired event for an existing pairing, then starts pairing directly or, when a
    /// serial number is stored, only after the user confirms the overwrite warning.
    /// </summary>
    private void InitiatePairing()
    {
        this.LogSysMonVciPaired();

        if (this.Model.Config.SerialNumber != NoSerialNumber)
        {
            this.messageBoxService.ShowCustomMessageBox(Localization.VCI_Pairing_Overwrite_Description,
                Localization.VCI_Pairing_Overwrite_Title, string.Empty, MessageBoxType.Warning, this.StartPairing,
                isCancelButtonAvailable: true);
        }
        else
        {
            this.StartPairing();
        }
    }

    private void LogSysMonVciPaired()
    {
        if (this.Model.Config.SerialNumber != NoSerialNumber)
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters { Function = SysMonFunction.VciPaired });
        }
    }

    /// <summary>
    /// Pairing restarts after recovery for every exit code except ApplicationAlreadyRunning,
    /// including failed recoveries whose error dialog has already been queued.
    /// </summary>
    private async Task RunVciManagerRecoveryAndPairAgainAsync()
    {
        var vciExitCode = await this.RunVciManagerRecoveryAsync().ConfigureAwait(continueOnCapturedContext: false);

        if (vciExitCode != VciExitCode.ApplicationAlreadyRunning)
        {
            this.StartPairing();
        }
    }

    /// <summary>
    /// Shows a working dialog without a close button and awaits the recovery GUI. On failure it
    /// logs the code and queues its error dialog, then closes the working dialog and returns the
    /// code so the caller decides whether to pair again.
    /// </summary>
    private async Task<VciExitCode> RunVciManagerRecoveryAsync()
    {
        MessageBoxControl vciWorkingMessageBox = null;
        this.MessageBoxText = Localization.VCI_ManagerWorking;
        this.MessageBoxCloseButtonVisibility = Visibility.Collapsed;

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            this.messageBoxService.ShowVciProcessMessage(this, messageBox => vciWorkingMessageBox = messageBox);
        }));

        var exitCode = await this.Model.OpenRecoveryGui();
        if (exitCode != VciExitCode.Success)
        {
            Logger.Error($"Executing VCI Manager failed with ExitCode: {exitCode}");
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.ShowMessageBoxForVciExitCode(exitCode)));
        }

        Application.Current.Dispatcher.Invoke(new Action(() => vciWorkingMessageBox?.RequestClose()));

        return exitCode;
    }

    /// <summary>
    /// Restarts the dongle synchronously; on failure it shows a mode-specific error and stops. On
    /// success it shows the connecting dialog for the fixed restart time, closes it and pairs
    /// again.
    /// </summary>
    private async Task RunWiFiDongleRepairAsync()
    {
        var vciExitCode = this.Model.RestartWlanUsbDongle();

        if (vciExitCode != VciExitCode.Success)
        {
            var messageText = this.isOpenShell
                ? Localization.VCI_Error_DongleNotFound_ResetError_OpenShell
                : this.isKit4
                    ? Localization.VCI_Error_DongleNotFound_ResetError_Kit4
                    : Localization.VCI_Error_DongleNotFound_ResetError;
            this.messageBoxService.ShowErrorMessage(messageText, Localization.Common_Error, string.Empty);
            return;
        }

        var cancellationToken = this.cancellationTokenSource.Token;
        MessageBoxControl connectingMessageBox = null;
        this.MessageBoxText = Localization.VCI_Connecting;
        this.MessageBoxCloseButtonVisibility = Visibility.Visible;

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            this.messageBoxService.ShowVciProcessMessage(this, messageBox => connectingMessageBox = messageBox);
        }));

        await Task
            .Delay(TimeSpan.FromSeconds(UsbWlanDongleRestartTimeInSeconds))
            .ConfigureAwait(false);
        Application.Current.Dispatcher.Invoke(new Action(() => connectingMessageBox?.RequestClose()));

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        this.StartPairing();
    }

    /// <summary>
    /// Runs on the UI thread through the dispatcher and maps each exit code to its dialog; several
    /// branches pass a callback that leads back into StartPairing.
    /// </summary>
    private void ShowMessageBoxForVciExitCode(VciExitCode exitCode)
    {
        switch (exitCode)
        {
            case VciExitCode.Success:
                this.messageBoxService.ShowVCISuccess(this);
                break;
            case VciExitCode.VciStateFirmwareOutOfDate:
                // Handed to a pool thread because ShowVciUpdatingMessage blocks with Thread.Sleep
                // and Dispatcher.Invoke, which would stall the UI thread this method runs on.
                Task.Run(async () => await this.ShowVciUpdatingMessage().ConfigureAwait(continueOnCapturedContext: false));
                break;
            case VciExitCode.VciStateDllOutOfDate:
                this.ShowVciOutdatedErrorMessage(exitCode);
                break;
            case VciExitCode.ApplicationAlreadyRunning:
                // The callback re-enters StartPairing through the dispatcher, so confirming the
                // dialog retries the pairing.
                this.messageBoxService.ShowErrorMessage(ErrorMessageStrings[exitCode].Item1, ErrorMessageStrings[exitCode].Item2, ErrorMessageStrings[exitCode].Item3,
                    () => Application.Current.Dispatcher.BeginInvoke(new Action(this.StartPairing)));
                break;
            case VciExitCode.WlanDongleNotFound:
                var titleDongleNotFound = this.isOpenShell
                    ? Localization.VCI_Error_DongleNotFound_Title_OpenShell
                    : this.isKit4
                        ? Localization.VCI_Error_DongleNotFound_Title_Kit4
                        : Localization.VCI_Error_DongleNotFound_Title;
                var messageDongleNotFound = this.isOpenShell
                    ? Localization.VCI_Error_DongleNotFound_OpenShell
                    : this.isKit4
                        ? Localization.VCI_Error_DongleNotFound_Kit4
                        : Localization.VCI_Error_DongleNotFound;

                // The dialog action restarts the dongle and pairs again.
                this.messageBoxService.ShowErrorMessage(messageDongleNotFound, titleDongleNotFound, string.Empty, async () =>
                    await this
                        .RunWiFiDongleRepairAsync()
                        .ConfigureAwait(continueOnCapturedContext: false),
                    true);
                break;
            case VciExitCode.MultipleVCIConnectedViaUSB:
                var messageMultipleVciUsb = this.isOpenShell
                    ? Localization.VCI_Error_MultipleVCIConnected_OpenShell
                    : this.isKit4
                    ? Localization.VCI_Error_MultipleVCIConnected_Kit4
                    : Localization.VCI_Error_MultipleVCIConnected;

                this.messageBoxService.ShowErrorMessage(messageMultipleVciUsb, Localization.VCI_Error_PairingNotPossible, string.Empty);
                break;
            default:
                // Codes outside the table are logged and mapped to NotDefined so the indexer below
                // always finds an entry; e.g. VciStateNotOk uses its own entry with an empty
                // comment.
                if (!ErrorMessageStrings.ContainsKey(exitCode))
                {
                    Logger.Error($"PairVci returned unknown ExitCode: {exitCode}");
                    exitCode = VciExitCode.NotDefined;
                }

                this.messageBoxService.ShowErrorMessage(ErrorMessageStrings[exitCode].Item1, ErrorMessageStrings[exitCode].Item2, ErrorMessageStrings[exitCode].Item3);
                break;
        }
    }

    /// <summary>
    /// The dialog's action runs the recovery GUI and then pairs again; the task is discarded, not
    /// awaited.
    /// </summary>
    private void ShowVciOutdatedErrorMessage(VciExitCode exitCode)
    {
        this.messageBoxService.ShowVciOutdatedErrorMessage(ErrorMessageStrings[exitCode].Item1, ErrorMessageStrings[exitCode].Item2, ErrorMessageStrings[exitCode].Item3,
            () => _ = this.RunVciManagerRecoveryAndPairAgainAsync().ConfigureAwait(continueOnCapturedContext: false));
    }

    /// <summary>
    /// Runs the firmware update behind a progress dialog without a close button. On success it
    /// waits VciManagerWaitTimeInSeconds on the pool thread, closes the dialog and pairs again. On
    /// failure it closes the dialog and shows the dialog for the update's own exit code.
    /// </summary>
    private async Task ShowVciUpdatingMessage()
    {
        MessageBoxControl updatingMessageBox = null;
        this.MessageBoxText = Localization.VCI_Updating;
        this.MessageBoxCloseButtonVisibility = Visibility.Collapsed;

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            this.messageBoxService.ShowVciProcessMessage(this, messageBox => updatingMessageBox = messageBox);
        }));

        var exitCode = await this.Model
            .UpdateVci()
            .ConfigureAwait(continueOnCapturedContext: false);

        if (exitCode == VciExitCode.Success)
        {
            Thread.Sleep(TimeSpan.FromSeconds(Settings.Default.VciManagerWaitTimeInSeconds));
        }

        Application.Current.Dispatcher.Invoke(new Action(() => updatingMessageBox?.RequestClose()));

        if (exitCode == VciExitCode.Success)
        {
            this.StartPairing();
        }
        else
        {
            Application.Current.Dispatcher.Invoke(new Action(() => this.ShowMessageBoxForVciExitCode(exitCode)));
        }
    }

    /// <summary>
    /// A fresh source per start means an earlier cancel cannot suppress the new run.
    /// </summary>
    private void StartPairing()
    {
        this.cancellationTokenSource = new CancellationTokenSource();
        Task.Run(async () => await this
                .HandlePairingCommandAsync()
                .ConfigureAwait(continueOnCapturedContext: false),
            this.cancellationTokenSource.Token);
    }

    /// <summary>
    /// The dialog closes first; cancelling then makes HandlePairingCommandAsync drop the result
    /// when PairVci returns.
    /// </summary>
    private void StopPairingAndClose(MessageBoxControl messageBox)
    {
        this.CloseCallback(messageBox);
        this.cancellationTokenSource.Cancel();
    }
}
