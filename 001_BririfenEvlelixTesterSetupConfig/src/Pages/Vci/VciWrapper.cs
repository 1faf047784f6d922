/*
 * Adapts the VCI view model to the setup page contract used by navigation. It owns the page view,
 * with the view model as its data context. It reports the page state and skip/apply button state
 * through the mediator whenever the state is read, the page is initialized or closed, or the model
 * reports a reloaded INI file. The state is Complete when the model reports a successful pairing,
 * Error when computed while on the page, and Init otherwise. The first Init only marks
 * initialization done; later Inits also show the airplane mode warning. Import and export call
 * InitOnce so the model is loaded before a configuration is read or written.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci;

using System;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

public class VciWrapper : ISetupPage<ConfigVci>, IDisposable
{
    private readonly AirplaneModeHelper airplaneModeHelper;

    private readonly IMediator<MediatorMessage> mediator;
    private readonly IUserSettingsService userSettingsService;
    private readonly VciPage vciPage = new();
    private bool disposedValue;
    private bool isInitDone;
    private PageState pageState;

    public VciWrapper(IMediator<MediatorMessage> mediator,
        IMessageBoxService messageBoxService,
        IUserSettingsService userSettingsService,
        IConfigAssistServiceHelper configAssistServiceHelper,
        INetworkApiWrapper networkApiWrapper,
        ConfigAssistMode configAssistMode)
    {
        this.mediator = mediator;
        this.userSettingsService = userSettingsService;
        this.ApplicationMode = configAssistMode;
        this.airplaneModeHelper = new(messageBoxService, this.userSettingsService, networkApiWrapper);
        this.ViewModel = new(new(mediator, messageBoxService, configAssistServiceHelper), messageBoxService, configAssistMode);
        this.vciPage.DataContext = this.ViewModel;
        this.ViewModel.Model.IniFileReloaded += this.OnModelIniFileReloaded;
    }

    public bool BackwardAllowed { get; } = true;

    public bool ForwardAllowed { get; } = true;

    public ConfigAssistMode ApplicationMode { get; }

    public PageId Id => PageId.Vci;

    public bool IsChanged => this.ViewModel.IsChanged;

    /// <summary>
    /// Reading recomputes and broadcasts the state with isOnVciPage false, so every read sends
    /// navigation and button messages and yields only Complete or Init.
    /// </summary>
    public PageState PageState
    {
        get
        {
            this.UpdateVciPageState(false);
            return this.pageState;
        }

        private set
        {
            this.pageState = value;
        }
    }

    public Page PageView => this.vciPage;

    private VciViewModel ViewModel { get; }

    /// <summary>
    /// Leaving the page drops an unpaired state back to Init.
    /// </summary>
    public void Close()
    {
        this.UpdateVciPageState(false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public ConfigVci ExportConfig()
    {
        this.InitOnce();
        return this.ViewModel.Export();
    }

    /// <summary>
    /// A null configuration is ignored; otherwise the imported values are saved at once.
    /// </summary>
    public void ImportConfig(ConfigVci configuration)
    {
        if (configuration != null)
        {
            this.InitOnce();
            this.ViewModel.Import(configuration);
            this.Save(true);
        }
    }

    /// <summary>
    /// The first call reports with isInitDone false (Complete or Init); later calls report with
    /// true, giving Error while unpaired, and show the airplane mode warning.
    /// </summary>
    public void Init(Direction direction)
    {
        this.ViewModel.Init();
        this.UpdateVciPageState(this.isInitDone);

        if (!this.isInitDone)
        {
            this.isInitDone = true;
            return;
        }

        this.airplaneModeHelper.ShowIsAirplaneModeOnWarning();
    }

    public void InitOnce()
    {
        if (!this.isInitDone)
        {
            this.Init(Direction.Start);
        }
    }

    public void Save(bool throwError)
    {
        this.ViewModel.Save();
    }

    /// <summary>
    /// Re-runs Init, so after the first initialization this also shows the airplane mode warning.
    /// </summary>
    public void Skip()
    {
        this.Init(Direction.Start);
    }

    /// <summary>
    /// The user setting bypasses the check; otherwise the view model throws when no VCI is paired.
    /// </summary>
    public void TryToSkip()
    {
        if (!this.userSettingsService.CurrentData.IsAlwaysAllowedToSkipStartKeyVci)
        {
            this.ViewModel.TryToSkip();
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposedValue)
        {
            if (disposing)
            {
                // Unsubscribes before disposing the view model so a reload no longer reaches this
                // wrapper.
                this.ViewModel.Model.IniFileReloaded -= this.OnModelIniFileReloaded;
                this.ViewModel.Dispose();
            }

            this.disposedValue = true;
        }
    }

    private void OnModelIniFileReloaded(object sender, EventArgs e)
    {
        this.UpdateVciPageState(isOnVciPage: true);
    }

    /// <summary>
    /// The first two tuple values are always opposites: (true, false) while unpaired and (false,
    /// true) once paired successfully.
    /// </summary>
    private void SetSkipAndApplyButtonEnabled()
    {
        bool isPaired = this.ViewModel.Model.IsPairedSuccessfully;

        this.mediator.NotifyColleagues(
            MediatorMessage.SetSkipAndApplyButtonsEnabled,
            (!isPaired, isPaired, PageId.Vci));
    }

    private void UpdateVciPageState(bool isOnVciPage)
    {
        // E.g. unpaired and called from Init after the first time gives Error; unpaired and
        // called from the PageState getter gives Init.
        this.pageState = this.ViewModel.Model.IsPairedSuccessfully ? PageState.Complete : isOnVciPage ? PageState.Error : PageState.Init;
        NavigationOptions navigationOptions = new(this.ApplicationMode)
        {
            PageId = PageId.Vci,
            PageState = this.pageState,
        };

        this.mediator.NotifyColleagues(MediatorMessage.UpdateNavigationStatus, navigationOptions);
        this.SetSkipAndApplyButtonEnabled();
    }
}
