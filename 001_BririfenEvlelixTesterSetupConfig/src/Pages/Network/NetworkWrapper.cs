/*
 * Connects the network setup page to the setup wizard's page contract. It builds a
 * NetworkViewModel, binds it to a NetworkPage, and forwards navigation, import, export, save and
 * skip calls to that view model. Page state is recomputed from internet availability and backend
 * server reachability whenever PageState is read, when the backend check is refreshed, or when the
 * view model reports a change in internet availability. Each recomputation is broadcast through
 * the mediator as a navigation status update. Export and import call InitOnce first, so the view
 * model is initialised before it is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network;

public class NetworkWrapper : ISetupPage<ConfigNetwork>
{
    private static readonly ILog Logger = LogManager.GetLogger<NetworkWrapper>();
    /// <summary>
    /// Created during field initialisation, before the constructor body runs, so its mainFrame is
    /// available when the view model is configured.
    /// </summary>
    private readonly NetworkPage networkPage = new();

    private readonly IBackendServerAvailabilityManager backendServerManager;
    private readonly IMediator<MediatorMessage> mediator;
    private readonly IUserSettingsService userSettingsService;
    /// <summary>
    /// Stays false until the first Init; every later Init also runs the airplane mode warning
    /// check.
    /// </summary>
    private bool isInitDone;

    /// <summary>
    /// Holds the last computed state; the getter of PageState overwrites it on every read.
    /// </summary>
    private PageState pageState;

    public NetworkWrapper(
        IBackendServerAvailabilityManager backendServerManager,
        IMediator<MediatorMessage> mediator,
        IMessageBoxService messageBoxService,
        IUserSettingsService userSettingsService,
        IInternetConnectionHelper internetConnectionHelper,
        IConfigAssistServiceHelper configAssistServiceHelper,
        INetworkApiWrapper networkApiWrapper,
        INetworkInterfaceManager networkInterfaceManager,
        ConfigAssistMode applicationMode)
    {
        this.userSettingsService = userSettingsService;
        ApplicationMode = applicationMode;
        ViewModel = new NetworkViewModel(
            mediator,
            messageBoxService,
            userSettingsService,
            internetConnectionHelper,
            configAssistServiceHelper,
            networkApiWrapper,
            networkInterfaceManager);

        // Passing the page frame's navigation service lets the view model switch sub pages inside
        // the network page.
        ViewModel.Configure(networkPage.mainFrame.NavigationService);
        networkPage.DataContext = ViewModel;

        this.backendServerManager = backendServerManager;
        this.mediator = mediator;

        // Invoke waits until the registration has run on the UI thread, so the refresh handler is
        // in place when the constructor returns.
        Application.Current.Dispatcher.Invoke(() =>
        {
            this.mediator.Register(MediatorMessage.BackendServerCheckRefreshed, GetNetworkPageState);
        });

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    public ConfigAssistMode ApplicationMode { get; }

    public bool BackwardAllowed => ViewModel.NavigationBackwardAllowed;

    public bool ForwardAllowed => ViewModel.NavigationForwardAllowed;

    public PageId Id => PageId.Network;

    public bool IsChanged => ViewModel.ConfigurationChanged;

    public PageState PageState
    {
        get
        {
            // Reading the state has side effects: it recomputes the state and sends
            // UpdateNavigationStatus on every read.
            GetNetworkPageState();
            return pageState;
        }

        private set => pageState = value;
    }

    public Page PageView => networkPage;

    private NetworkViewModel ViewModel { get; }

    public void Close()
    {
        ViewModel.LeavingNetworkPage();
    }

    public ConfigNetwork ExportConfig()
    {
        InitOnce();

        return ViewModel.Export();
    }

    public void ImportConfig(ConfigNetwork configuration)
    {
        Logger.Trace("ImportConfig");

        if (configuration == null)
        {
            return;
        }

        InitOnce();

        ViewModel.Import(configuration);
    }

    public void Init(Direction direction)
    {
        PageState = PageState.Init;

        if (direction == Direction.Forward)
        {
            ViewModel.NavigateForward();
        }
        else if (direction == Direction.Backward)
        {
            ViewModel.NavigateBackward();
        }
        else
        {
            ViewModel.Init();
        }

        // The first Init only records that initialisation happened, and the airplane mode check
        // runs from the second call on.
        if (!isInitDone)
        {
            isInitDone = true;
        }
        else
        {
            ViewModel.CheckAirplaneModeWarning();
        }

        ViewModel.EnteringNetworkPage();

        SetSkipAndApplyButtonEnabled();
    }

    public void InitOnce()
    {
        if (!isInitDone)
        {
            Init(Direction.Start);
        }
    }

    public void Save(bool throwError)
    {
        Logger.Trace("Save");
        // The view model takes the opposite flag, so throwError true means a non-graceful save.
        var graceful = !throwError;
        ViewModel.Save(graceful);
        // Complete may not last: if the internet is up but no backend server is reachable, the
        // next read of PageState turns it back into Init.
        PageState = PageState.Complete;
    }

    public void Skip()
    {
        // Skipping does not save anything; it restarts the page as a fresh Start initialisation.
        Init(Direction.Start);
    }

    public void TryToSkip()
    {
        // When the user setting always allows skipping, nothing is asked, and the skip goes ahead
        // without the view model's check.
        if (!userSettingsService.CurrentData.IsAlwaysAllowedToSkipNetworkOnlineUpdate)
        {
            ViewModel.TryToSkip();
        }
    }

    /// <summary>
    /// Example: internet up and a backend reachable gives Complete, and no internet gives Error.
    /// Internet up with no backend turns Complete into Init and leaves Init or Error unchanged.
    /// </summary>
    private void GetNetworkPageState()
    {
        if (ViewModel.IsInternetConnectionAvailable && backendServerManager.IsAnyBackendServerAccessible)
        {
            pageState = PageState.Complete;
        }
        else if (!ViewModel.IsInternetConnectionAvailable)
        {
            pageState = PageState.Error;
        }
        else if (pageState == PageState.Complete)
        {
            pageState = PageState.Init;
        }

        var navigationOptions = new NavigationOptions(ApplicationMode)
        {
            PageId = PageId.Network,
            PageState = pageState,
        };

        mediator.NotifyColleagues(
            MediatorMessage.UpdateNavigationStatus,
            navigationOptions);
    }

    private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (string.Equals(e.PropertyName, nameof(NetworkViewModel.IsInternetConnectionAvailable)))
        {
            GetNetworkPageState();
        }

        // The skip button is disabled only on the standard tab, for a WlanAdapterState change,
        // with automatic IP and DNS, while WLAN is connected. Any other property change re-enables
        // both buttons.
        if (ViewModel.CurrentExtendedTabPage == MainTabPageId.Standard
            && string.Equals(e.PropertyName, nameof(ViewModel.WlanAdapterState))
            && ViewModel.IsIpAdressAutomaticConfigured
            && ViewModel.IsDnsAutomaticConfigured)
        {
            SetNavigationButtons(ViewModel.WlanAdapterState != HardwareAdapters.HardwareAdapterState.WlanConnected, true);
        }
        else
        {
            SetNavigationButtons(true, true);
        }
    }

    private void SetSkipAndApplyButtonEnabled()
    {
        SetNavigationButtons(true, true);
    }

    private void SetNavigationButtons(bool isSkipButtonEnabled, bool isApplyButtonEnabled)
    {
        // The tuple carries the page id so receivers can tell which page the button states belong
        // to.
        mediator.NotifyColleagues(
            MediatorMessage.SetSkipAndApplyButtonsEnabled,
            (isSkipButtonEnabled, isApplyButtonEnabled, PageId.Network));
    }
}
