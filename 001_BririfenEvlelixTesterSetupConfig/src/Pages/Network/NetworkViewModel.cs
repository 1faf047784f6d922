/*
 * Coordinates a network configuration page whose single extended page hosts WLAN, LAN and proxy
 * sub-pages, routing tab changes, saving, skipping, import and export to the current sub-page view
 * model. The constructor builds the whole page graph, handing one hardware adapter state manager
 * to both the WLAN and LAN models. Two timers, started in EnteringNetworkPage and stopped in
 * LeavingNetworkPage, keep the cached internet flag and the WLAN adapter state binding fresh;
 * network address change events also refresh the flag. A tab change with unsaved edits goes
 * through a save prompt, and its callbacks save, reset or keep the current tab before navigating.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Timer = System.Timers.Timer;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network
{
    /// <summary>Defines the <see cref="NetworkViewModel" />.</summary>
    public class NetworkViewModel : ViewModel, INetworkMvvm<ConfigNetwork>
    {
        #region Constants and Statics

        /// <summary>Defines the <see cref="InternetConnectionCheckPollTime" />.</summary>
        private static readonly int InternetConnectionCheckPollTime =
            Properties.Settings.Default.Network_Check_InternetConnection_Interval_MilliSeconds;

        /// <summary>Defines the Logger.</summary>
        private static readonly ILog Logger = LogManager.GetLogger<NetworkViewModel>();

        /// <summary>Defines the <see cref="NetworkAdapterCheckPollTime" />.</summary>
        private static readonly int NetworkAdapterCheckPollTime =
            Properties.Settings.Default.Network_Check_NetworkAdapter_Interval_MilliSeconds;

        /// <summary>Defines the <see cref="importConnectivityCheckRetryCounter" />.</summary>
        private readonly int importConnectivityCheckRetryCounter = 3;

        /// <summary>Defines the <see cref="importConnectivityCheckRetryDelay" />.</summary>
        private readonly int importConnectivityCheckRetryDelay = 2000;

        #endregion

        #region Statics and Globals

        /// <summary>Defines the <see cref="airplaneModeHelper" />.</summary>
        private readonly AirplaneModeHelper airplaneModeHelper;

        /// <summary>Defines the <see cref="extendedPage" />.</summary>
        private readonly ExtendedPage extendedPage;

        /// <summary>Defines the <see cref="internetConnectionHelper" />.</summary>
        private readonly IInternetConnectionHelper internetConnectionHelper;

        /// <summary>Defines the <see cref="messageBoxService" />.</summary>
        private readonly IMessageBoxService messageBoxService;

        /// <summary>Defines the <see cref="refreshInternetConnectionTimer" />.</summary>
        private readonly Timer refreshInternetConnectionTimer;

        /// <summary>Defines the <see cref="refreshNetworkAdapterTimer" />.</summary>
        private readonly Timer refreshNetworkAdapterTimer;

        /// <summary>Defines the <see cref="userSettingsService" />.</summary>
        private readonly IUserSettingsService userSettingsService;

        /// <summary>Defines the <see cref="wlanModel" />.</summary>
        private readonly WlanPageModel wlanModel;

        /// <summary>Defines the <see cref="currentMainTabPage" />.</summary>
        private MainTabPageId currentMainTabPage;

        /// <summary>Defines the <see cref="isInitializedOnce" />.</summary>
        private bool isInitializedOnce;

        /// <summary>Defines the <see cref="isInternetConnectionAvailable" />.</summary>
        private bool isInternetConnectionAvailable;

        /// <summary>Defines the <see cref="isMainTabInitValueSet" />.</summary>
        private bool isMainTabInitValueSet;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="NetworkViewModel" /> class.</summary>
        /// <param name="mediator">The mediator<see cref="IMediator{T}" /></param>
        /// <param name="messageBoxService">The messageBoxService<see cref="IMessageBoxService" /></param>
        /// <param name="userSettingsService">The userSettingsService<see cref="IUserSettingsService" /></param>
        /// <param name="internetConnectionHelper">The internetConnectionHelper<see cref="IInternetConnectionHelper" /></param>
        /// <param name="configAssistServiceHelper">The configAssistServiceHelper<see cref="IConfigAssistServiceHelper" /></param>
        /// <param name="networkApiWrapper">The networkApiWrapper<see cref="INetworkApiWrapper" /></param>
        /// <param name="networkInterfaceManager">The networkInterfaceManager<see cref="INetworkInterfaceManager" /></param>
        public NetworkViewModel(IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            IUserSettingsService userSettingsService,
            IInternetConnectionHelper internetConnectionHelper,
            IConfigAssistServiceHelper configAssistServiceHelper,
            INetworkApiWrapper networkApiWrapper,
            INetworkInterfaceManager networkInterfaceManager)
        {
            this.messageBoxService = messageBoxService;
            this.userSettingsService = userSettingsService;
            this.internetConnectionHelper = internetConnectionHelper;

            // Tab commands only assign CurrentMainTabPage; its setter decides whether to prompt
            // for unsaved changes before any navigation happens.
            this.TabExtendedWlanClick = new RelayCommand(() => { this.CurrentMainTabPage = MainTabPageId.Wlan; });
            this.TabExtendedLanClick = new RelayCommand(() => { this.CurrentMainTabPage = MainTabPageId.Lan; });
            this.TabExtendedProxyClick = new RelayCommand(() => { this.CurrentMainTabPage = MainTabPageId.Proxy; });

            this.airplaneModeHelper =
                new AirplaneModeHelper(messageBoxService, userSettingsService, networkApiWrapper);

            // The same adapter state manager instance is passed to both the WLAN and LAN models,
            // so both work from one shared source of adapter state.
            var hardwareAdapterStateManager = new HardwareAdapterStateManager(networkApiWrapper);

            var wlanConfigurationId = networkInterfaceManager.WlanConfigurationId;
            var wlanServiceHelper = new WlanServiceHelper(configAssistServiceHelper);
            var wlanManager = new WlanManager(wlanConfigurationId, configAssistServiceHelper, wlanServiceHelper);

            // wlanModel is kept as a field because IsDnsAutomaticConfigured and
            // IsIpAdressAutomaticConfigured read it directly; the LAN and proxy models are reached
            // later only through the extended page's view models.
            this.wlanModel = new WlanPageModel(configAssistServiceHelper, hardwareAdapterStateManager,
                networkInterfaceManager, wlanManager, mediator);
            var lanModel = new LanPageModel(configAssistServiceHelper, hardwareAdapterStateManager,
                networkInterfaceManager);
            var proxyModel = new ProxyPageModel(configAssistServiceHelper, networkApiWrapper);

            var wlanVm = new WlanPageViewModel(this.wlanModel, messageBoxService);
            var lanVm = new LanPageViewModel(lanModel);
            var proxyVm = new ProxyPageViewModel(proxyModel);

            this.extendedPage = new ExtendedPage(wlanVm, lanVm, proxyVm, messageBoxService, userSettingsService,
                networkApiWrapper);

            // MainTabs holds only this one entry, so the extended page is the only main-frame page
            // and switches among WLAN, LAN and proxy internally; NavigateToMainPage therefore
            // always navigates to the Wlan key.
            this.MainTabs.Add(MainTabPageId.Wlan, this.extendedPage);

            // Both timers are created disabled and repeat once started; Elapsed runs on a
            // thread-pool thread, so the handlers only start a background check or raise a
            // property change.
            this.refreshInternetConnectionTimer = new Timer
            {
                AutoReset = true,
                Enabled = false,
                Interval = InternetConnectionCheckPollTime
            };

            this.refreshInternetConnectionTimer.Elapsed += (sender, e) => { this.RefreshInternetConnection(); };

            this.refreshNetworkAdapterTimer = new Timer
            {
                AutoReset = true,
                Enabled = false,
                Interval = NetworkAdapterCheckPollTime
            };

            this.refreshNetworkAdapterTimer.Elapsed += (sender, e) => { this.RefreshNetworkAdapterStates(); };

            // Address changes refresh the internet flag at once, independent of the polling timer
            // and also while the timers are stopped.
            NetworkChange.NetworkAddressChanged += (sender, e) => { this.RefreshInternetConnection(); };
        }

        #endregion

        #region Properties

        /// <summary>Gets a value indicating whether IsOnlyWlanSelected.</summary>
        public bool IsOnlyWlanSelected { get; private set; } = true;

        /// <summary>Gets the MainTabs.</summary>
        public Dictionary<MainTabPageId, Page> MainTabs { get; } = new Dictionary<MainTabPageId, Page>();

        #endregion

        /// <summary>Defines the value, if changes have been made to the current site.</summary>
        public bool ConfigurationChanged => this.CheckConfigurationChanged();

        /// <summary>Defines the CurrentExtendedTabPage.</summary>
        public MainTabPageId CurrentExtendedTabPage
        {
            // The extended tab is owned by the extended page's view model; this class keeps its
            // own currentMainTabPage, which NavigateBackward, NavigateForward and
            // NavigateToMainPage bring back in line after each move.
            get => this.extendedPage.ViewModel.CurrentExtendedTabPage;
            set => this.extendedPage.ViewModel.CurrentExtendedTabPage = value;
        }

        /// <summary>Defines the CurrentMainTabPage.</summary>
        public MainTabPageId CurrentMainTabPage
        {
            get => this.currentMainTabPage;
            private set
            {
                // The init flag lets the first assignment through even when the value equals the
                // field's default, so Configure's initial Wlan assignment always navigates once;
                // later assignments of the already current tab do nothing.
                if (this.currentMainTabPage != value || !this.isMainTabInitValueSet)
                {
                    this.isMainTabInitValueSet = true;
                    // Unsaved edits on the tab being left route the change through the prompt;
                    // navigation then happens only inside the callbacks, and the cancel callback
                    // leaves both tabs where they are.
                    if (this.extendedPage.ViewModel.CheckConfigurationChanged())
                    {
                        // The apply callback starts with isError false, so the validity check runs
                        // first; CallbackSkipApply may then offer a retry with isError true.
                        this.messageBoxService.ShowSaveChangeMessage(
                            () => { this.CallbackSkipSkip(value); },
                            () => { this.CallbackSkipApply(value, false); },
                            this.CallbackSkipCancel);
                    }
                    else
                    {
                        // The inner page is switched first, then NavigateToMainPage records the
                        // tab, saves user settings and shows the extended page in the main frame.
                        this.extendedPage.NavigateToPage(value);
                        this.NavigateToMainPage(value);
                    }
                }
            }
        }

        /// <summary>Gets a value indicating whether IsDnsAutomaticConfigured.</summary>
        public bool IsDnsAutomaticConfigured => this.wlanModel.DnsAutomatic;

        /// <summary>Defines a value indicating whether the internet connection is avaible on the client.</summary>
        public bool IsInternetConnectionAvailable
        {
            get => this.isInternetConnectionAvailable;

            private set
            {
                // Notification is raised only on an actual change, so repeated polls that return
                // the same result raise nothing.
                if (this.isInternetConnectionAvailable != value)
                {
                    this.isInternetConnectionAvailable = value;
                    this.OnPropertyChanged(nameof(this.IsInternetConnectionAvailable));
                }
            }
        }

        /// <summary>Gets a value indicating whether IsIpAdressAutomaticConfigured.</summary>
        public bool IsIpAdressAutomaticConfigured => this.wlanModel.IpAutomatic;

        /// <summary>Gets or sets the MainTabNavigationService.</summary>
        public NavigationService MainTabNavigationService { get; set; }

        /// <summary>Defines the NavigationBackwardAllowed.</summary>
        public bool NavigationBackwardAllowed => this.CurrentExtendedTabPage == MainTabPageId.Wlan;

        /// <summary>Defines the NavigationForwardAllowed.</summary>
        public bool NavigationForwardAllowed
        {
            get
            {
                // Forward is allowed on WLAN only while no LAN or proxy tab has been opened,
                // always on the proxy tab, and never on LAN. Example: open Lan, then return to
                // Wlan; IsOnlyWlanSelected is now false, so the result is false.
                return ((this.CurrentExtendedTabPage == MainTabPageId.Wlan) && this.IsOnlyWlanSelected) ||
                       this.CurrentExtendedTabPage == MainTabPageId.Proxy;
            }
        }

        /// <summary>Gets the TabExtendedLanClick.</summary>
        public ICommand TabExtendedLanClick { get; }

        /// <summary>Gets the TabExtendedProxyClick.</summary>
        public ICommand TabExtendedProxyClick { get; }

        /// <summary>Gets the TabExtendedWlanClick.</summary>
        public ICommand TabExtendedWlanClick { get; }

        /// <summary>Gets the state off the WLAN devices.</summary>
        public HardwareAdapterState WlanAdapterState
        {
            get
            {
                // WlanDisabled is the value reported when the service call throws
                // ConfigAssistServiceException; other exception types propagate to whoever reads
                // the property.
                var state = HardwareAdapterState.WlanDisabled;

                try
                {
                    // The state is queried on every read, so each RefreshNetworkAdapterStates
                    // notification makes bound views fetch a fresh state.
                    state = this.extendedPage.ViewModel.WlanPage.ViewModel.GetWlanAdapterState();
                }
                catch (ConfigAssistServiceException ex)
                {
                    Logger.Error($"An error occurred while getting the WLAN state. Cause: '{ex.Message}'");
                    Logger.Debug($"StackTrace:{Environment.NewLine}{ex.StackTrace}");
                }

                // A connected adapter is reported as WlanIssues while the cached internet check is
                // false; for example, WlanConnected plus a failed last check gives WlanIssues,
                // which TryToSkip still accepts.
                if (state == HardwareAdapterState.WlanConnected && !this.IsInternetConnectionAvailable)
                {
                    return HardwareAdapterState.WlanIssues;
                }

                return state;
            }
        }

        /// <summary>Defines the CheckAirplaneModeWarning.</summary>
        public void CheckAirplaneModeWarning()
        {
            // The warning is suppressed until the first Init has run all three pages, and it is
            // shown only on the WLAN tab.
            if (this.isInitializedOnce && (this.CurrentExtendedTabPage == MainTabPageId.Wlan))
            {
                this.airplaneModeHelper.ShowIsAirplaneModeOnWarning();
            }
        }

        /// <summary>Defines the Configure.</summary>
        /// <param name="navigationService">The navigationService<see cref="NavigationService" /></param>
        public void Configure(NavigationService navigationService)
        {
            // The navigation service must be set before the assignment below, because
            // NavigateToMainPage uses it to show the extended page.
            this.MainTabNavigationService = navigationService;
            this.CurrentMainTabPage = MainTabPageId.Wlan;
        }

        /// <summary>Defines the EnteringNetworkPage.</summary>
        public void EnteringNetworkPage()
        {
            // The immediate refresh calls below fill the state without waiting a full poll
            // interval after the timers start.
            this.refreshInternetConnectionTimer.Enabled = true;
            this.refreshNetworkAdapterTimer.Enabled = true;
            this.refreshInternetConnectionTimer.Start();
            this.refreshNetworkAdapterTimer.Start();
            this.RefreshInternetConnection();
            this.RefreshNetworkAdapterStates();
            // WLAN model refresh stays on while the page is shown and is turned off again in
            // LeavingNetworkPage.
            this.extendedPage.ViewModel.WlanPage.ViewModel.Model.SetRefreshOn(true);
        }

        /// <summary>Defines the Export.</summary>
        /// <returns>The <see cref="ConfigNetwork" /></returns>
        public ConfigNetwork Export()
        {
            // Each sub-page exports its own section, and all three are taken regardless of which
            // tab is current.
            return new ConfigNetwork
            {
                Wifi = this.extendedPage.ViewModel.WlanPage.ViewModel.Export(),
                Local = this.extendedPage.ViewModel.LanPage.ViewModel.Export(),
                Proxy = this.extendedPage.ViewModel.ProxyPage.ViewModel.Export()
            };
        }

        /// <summary>Defines the Import.</summary>
        /// <param name="config">The config<see cref="object" /></param>
        public void Import(object config)
        {
            Logger.Trace("Import");
            // A non-ConfigNetwork argument, null included, fails the pattern and is only logged;
            // no exception reaches the caller.
            if (config is ConfigNetwork networkConfig)
            {
                this.NetworkConfigImport(networkConfig);
                // The connectivity check reads the cached flag, so it depends on background
                // refreshes (timers or address-change events) updating it during the wait.
                if (!this.IsInternetConnectedAfterImport())
                {
                    // Thrown after all three sections have already been imported and saved, so the
                    // imported settings stay applied even though the import is reported as failed.
                    throw new ConfigException(title: "Import Network Error",
                        message: "Device not online, after importing configuration",
                        commentText: string.Empty,
                        errorCode: ErrorCode.Network_Internet_No_Connectivity);
                }
            }
            else
            {
                Logger.Error("Importing NetworkConfig failed, because the config-object is not of type 'ConfigNetwork'.");
            }
        }

        /// <summary>Defines the Init.</summary>
        public void Init()
        {
            try
            {
                // isInitializedOnce is set only after all three Init calls return; if one throws
                // NetworkException, the next Init retries every page.
                if (!this.isInitializedOnce)
                {
                    this.InitializeAllPages();
                    this.isInitializedOnce = true;
                }
                else
                {
                    // Later calls reinitialize only the tab that is currently shown.
                    this.InitializeCurrentPage();
                }
            }
            catch (NetworkException networkException)
            {
                // Only NetworkException is caught and shown to the user; any other exception from
                // page initialization propagates to the caller.
                Logger.Error($"Network Init failed. Cause: '{networkException.Message}'");
                Logger.Debug($"StackTrace:{Environment.NewLine}{networkException.StackTrace}");
                this.messageBoxService.ShowErrorMessage(networkException.Message, networkException.Title, networkException.CommentText);
            }
        }

        /// <summary>Defines the LeavingNetworkPage.</summary>
        public void LeavingNetworkPage()
        {
            // The address-change handler stays subscribed, so RefreshInternetConnection can still
            // run after the timers stop.
            this.refreshInternetConnectionTimer.Stop();
            this.refreshNetworkAdapterTimer.Stop();
            this.extendedPage.ViewModel.WlanPage.ViewModel.Model.SetRefreshOn(false);
        }

        /// <summary>Defines the NavigateBackward.</summary>
        public void NavigateBackward()
        {
            // Backward acts on the WLAN main tab or once LAN or proxy has been opened; otherwise
            // the call has no effect.
            if ((this.currentMainTabPage == MainTabPageId.Wlan) || !this.IsOnlyWlanSelected)
            {
                this.extendedPage.ViewModel.NavigateBackward();
                // The field is written directly instead of through CurrentMainTabPage, so moves
                // made by the extended page skip the save prompt and renavigation and only notify
                // bindings.
                if (this.currentMainTabPage != this.CurrentExtendedTabPage)
                {
                    this.currentMainTabPage = this.CurrentExtendedTabPage;
                    this.OnPropertyChanged(nameof(this.CurrentMainTabPage));
                }
            }
        }

        /// <summary>Defines the NavigateForward.</summary>
        public void NavigateForward()
        {
            // Forward steps are delegated only after LAN or proxy has been opened; while only WLAN
            // is selected the call has no effect.
            if (!this.IsOnlyWlanSelected)
            {
                this.extendedPage.ViewModel.NavigateForward();
                if (this.currentMainTabPage != this.CurrentExtendedTabPage)
                {
                    this.currentMainTabPage = this.CurrentExtendedTabPage;
                    this.OnPropertyChanged(nameof(this.CurrentMainTabPage));
                }
            }
        }

        /// <summary>Defines the Save.</summary>
        public void Save()
        {
        }

        /// <summary>Defines the Save.</summary>
        public void Save(bool isMinorErrorOccurred)
        {
            Logger.Debug(
                $"Try to save page '{this.CurrentExtendedTabPage}'");

            // A retry after a minor error skips the validity check; the first attempt always
            // validates, and if that check throws, the switch below is never reached.
            if (!isMinorErrorOccurred)
            {
                this.extendedPage.ViewModel.CheckNetworkConfigValidity();
            }

            // Only the current tab's settings are saved and reported; the other tabs are left as
            // they are.
            switch (this.CurrentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    this.extendedPage.ViewModel.WlanSave(isMinorErrorOccurred);
                    // The monitoring log is sent only after the save returned without throwing.
                    this.LogSysMonNetwork(SysMonFunction.WlanExtendedConfigure);
                    break;

                case MainTabPageId.Lan:
                    this.extendedPage.ViewModel.LanPage.ViewModel.Save();
                    this.LogSysMonNetwork(SysMonFunction.LanExtendedConfigure);
                    break;

                case MainTabPageId.Proxy:
                    this.extendedPage.ViewModel.ProxyPage.ViewModel.Save();
                    this.LogSysMonNetwork(SysMonFunction.ProxyExtendedConfigure);
                    break;

                // Any other tab value is rejected; CallbackSkipApply catches only NetworkException
                // and MinorNetworkException, so this ArgumentException propagates out of it.
                default:
                    throw new ArgumentException(
                        $"Invalid argument: CurrentExtendedTabPage : {this.CurrentExtendedTabPage}");
            }
        }

        /// <summary>Defines the TryToSkip.</summary>
        /// <exception cref="NetworkException">Skip not possible, because no Wlan connection. </exception>
        public void TryToSkip()
        {
            // Skipping is checked only on the WLAN tab; on LAN and proxy the method returns
            // without throwing.
            if (this.CurrentExtendedTabPage == MainTabPageId.Wlan)
            {
                switch (this.WlanAdapterState)
                {
                    // WlanIssues is accepted too, so an adapter that reports a connection without
                    // a confirmed internet check still allows skipping.
                    case HardwareAdapterState.WlanConnected:
                    case HardwareAdapterState.WlanIssues:
                        break;
                    default:
                        throw new NetworkException(title: Resources.MessageBox_Skip_Really_Title,
                            message: Resources.Network_Skip_Wlan_NoConnection,
                            commentText: string.Empty,
                            errorCode: ErrorCode.Network_Wlan_NotConnected);
                }
            }
        }

        /// <summary>Defines the CallbackSkipApply.</summary>
        /// <param name="pageId">The pageId<see cref="MainTabPageId" /></param>
        /// <param name="isError">The isError<see cref="bool" /></param>
        /// <exception cref="ArgumentException">Save parameter not allowed</exception>
        private void CallbackSkipApply(MainTabPageId pageId, bool isError)
        {
            // Order is save, then the inner page switch, then the main-page update; if Save
            // throws, neither navigation in this block runs.
            try
            {
                this.Save(isError);
                this.extendedPage.NavigateToPage(pageId);
                this.NavigateToMainPage(pageId);
            }
            catch (SetupException ex) when (ex is NetworkException || ex is MinorNetworkException)
            {
                // isError tells the first attempt apart from the retry started from the error
                // dialog.
                Logger.Error($"Network Save failed. Cause: '{ex.Message}'");
                Logger.Debug("StackTrace: ", ex);
                // On the first attempt a minor error offers cancel, skip or a retry with isError
                // true, while other network errors offer only cancel or skip.
                if (!isError)
                {
                    if (ex is MinorNetworkException)
                    {
                        this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText,
                                this.CallbackSkipCancel,
                                () => this.CallbackSkipSkip(pageId),
                                () => this.CallbackSkipApply(pageId, true))
                            ;
                    }
                    else
                    {
                        this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText, this.CallbackSkipCancel,
                            () => this.CallbackSkipSkip(pageId));
                    }
                }
                else
                {
                    // On the retry a second failure no longer prompts, and the tab change goes
                    // ahead even though the save threw.
                    this.extendedPage.NavigateToPage(pageId);
                    this.NavigateToMainPage(pageId);
                }
            }
        }

        /// <summary>Defines the CallbackSkipCancel.</summary>
        private void CallbackSkipCancel()
        {
        }

        /// <summary>Defines the CallbackSkipSkip.</summary>
        /// <param name="pageId">The pageId<see cref="MainTabPageId" /></param>
        /// <exception cref="ArgumentException">Save parameter not allowed</exception>
        private void CallbackSkipSkip(MainTabPageId pageId)
        {
            // The page being left is reinitialized, not the target page. Example: while editing
            // Lan, choosing skip toward Proxy calls Init on the LAN view model and then opens
            // Proxy.
            switch (this.CurrentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    this.extendedPage.ViewModel.WlanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Lan:
                    this.extendedPage.ViewModel.LanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Proxy:
                    this.extendedPage.ViewModel.ProxyPage.ViewModel.Init();
                    break;
                default:
                    throw new ArgumentException(
                        $"Invalid argument: CurrentExtendedTabPage : {this.CurrentExtendedTabPage}");
            }

            this.extendedPage.NavigateToPage(pageId);
            this.NavigateToMainPage(pageId);
        }

        /// <summary>Defines the CheckConfigurationChanged.</summary>
        /// <returns>The <see cref="bool" /></returns>
        private bool CheckConfigurationChanged()
        {
            // An unknown tab value reports no change here, whereas Save and InitializeCurrentPage
            // throw for it.
            bool result;
            switch (this.CurrentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    result = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.ConfigurationChanged;
                    break;
                case MainTabPageId.Lan:
                    result = this.extendedPage.ViewModel.LanPage.ViewModel.Model.ConfigurationChanged;
                    break;
                case MainTabPageId.Proxy:
                    result = this.extendedPage.ViewModel.ProxyPage.ViewModel.Model.ConfigurationChanged;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>Defines the Import.</summary>
        /// <typeparam name="T">.</typeparam>
        /// <param name="viewModel">The viewModel<see cref="INetworkMvvm{T}" /></param>
        /// <param name="networkConfig">The networkConfig<see cref="ConfigNetwork" /></param>
        private void ImportToPageViewModel<T>(INetworkMvvm<T> viewModel, ConfigNetwork networkConfig)
        {
            // Each sub-page view model receives the whole config and is saved straight after its
            // import, independent of which tab is current.
            viewModel.Import(networkConfig);
            viewModel.Save();
        }

        /// <summary>Defines the InitializeAllPages.</summary>
        private void InitializeAllPages()
        {
            // Pages initialize in the order WLAN, LAN, proxy; an exception stops the remaining
            // pages from initializing.
            this.extendedPage.ViewModel.WlanPage.ViewModel.Init();
            this.extendedPage.ViewModel.LanPage.ViewModel.Init();
            this.extendedPage.ViewModel.ProxyPage.ViewModel.Init();
        }

        /// <summary>Defines the InitializeCurrentPage.</summary>
        /// <exception cref="ArgumentException">Save parameter not allowed</exception>
        private void InitializeCurrentPage()
        {
            switch (this.CurrentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    this.extendedPage.ViewModel.WlanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Lan:
                    this.extendedPage.ViewModel.LanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Proxy:
                    this.extendedPage.ViewModel.ProxyPage.ViewModel.Init();
                    break;
                default:
                    throw new ArgumentException(
                        $"Invalid argument: CurrentExtendedTabPage : {this.CurrentExtendedTabPage}");
            }
        }

        /// <summary>Defines the IsInternetConnectedAfterImport.</summary>
        /// <returns>The <see cref="bool" /></returns>
        private bool IsInternetConnectedAfterImport()
        {
            Logger.Debug("Check if online connection is successful.");
            // Three checks, each preceded by a 2000 ms sleep on the calling thread: a connection
            // found on the first check returns true after about 2 s, and none found returns false
            // after about 6 s.
            for (var retryCounter = 1; retryCounter <= this.importConnectivityCheckRetryCounter; retryCounter++)
            {
                // The flag is never read before the first delay has passed.
                Thread.Sleep(this.importConnectivityCheckRetryDelay);
                Logger.Trace($"Check if system is offline #{retryCounter}");
                if (this.IsInternetConnectionAvailable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Defines the LogSysMonNetwork.</summary>
        /// <param name="sysMonFunction">The sysMonFunction<see cref="SysMonFunction" /></param>
        /// <exception cref="ArgumentException">Save parameter not allowed</exception>
        private void LogSysMonNetwork(SysMonFunction sysMonFunction)
        {
            // Each case reads the fields of the matching page, so the caller must pass the
            // function for the tab that was just saved.
            SysMonLogParameters sysMonLogParameters;
            // log sysmon
            switch (sysMonFunction)
            {
                case SysMonFunction.WlanExtendedConfigure:
                    sysMonLogParameters = new SysMonLogParameters
                    {
                        Function = sysMonFunction,
                        WlanSsid = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.Ssid,
                        WlanEncryption = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.Encryption,
                        WlanStandard = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.Security,
                        IpVersion = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.Protocol,
                        IpSettingsIsSetAutomatically = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.IpAutomatic,
                        DnsSettingsIsSetAutomatically = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.DnsAutomatic,
                        WlanIsManualConfiguration = this.extendedPage.ViewModel.WlanPage.ViewModel.Model.IsSetUpManually
                    };
                    break;
                case SysMonFunction.LanExtendedConfigure:
                    sysMonLogParameters = new SysMonLogParameters
                    {
                        Function = sysMonFunction,
                        IpVersion = this.extendedPage.ViewModel.LanPage.ViewModel.Model.Protocol,
                        IpSettingsIsSetAutomatically = this.extendedPage.ViewModel.LanPage.ViewModel.Model.IpAutomatic,
                        DnsSettingsIsSetAutomatically =
                            this.extendedPage.ViewModel.LanPage.ViewModel.Model.DnsAutomatic
                    };
                    break;
                case SysMonFunction.ProxyExtendedConfigure:
                    // Authentication counts as used when the proxy user name is not null, empty or
                    // whitespace; for example, a user of three spaces gives false.
                    sysMonLogParameters = new SysMonLogParameters
                    {
                        Function = sysMonFunction,
                        ProxyIsAutomaticDetection = this.extendedPage.ViewModel.ProxyPage.ViewModel.AutoRecognizeSettings,
                        ProxyIsUsingScript = this.extendedPage.ViewModel.ProxyPage.ViewModel.UseAutoConfig,
                        ProxyIsUsed = this.extendedPage.ViewModel.ProxyPage.ViewModel.Enabled,
                        ProxyIsAuthentificationUsed =
                            !string.IsNullOrWhiteSpace(this.extendedPage.ViewModel.ProxyPage.ViewModel.User)
                    };
                    break;
                default:
                    throw new ArgumentException($"Invalid argument: sysMonFunction : {sysMonFunction}");
            }

            // Reached only when one of the three cases built the parameters, because any other
            // value throws first.
            SysMonLoggingHelper.SendSysMonLog(sysMonLogParameters);
        }

        /// <summary>Defines the NavigateToMainPage.</summary>
        /// <param name="pageId">The pageId<see cref="MainTabPageId" /></param>
        private void NavigateToMainPage(MainTabPageId pageId)
        {
            // The field is set directly so the property setter and its prompt are not re-entered,
            // then bindings are notified.
            this.currentMainTabPage = pageId;
            this.OnPropertyChanged(nameof(this.CurrentMainTabPage));
            // Once LAN or proxy has been opened, IsOnlyWlanSelected stays false, since nothing
            // shown sets it back to true; this changes forward and backward navigation for the
            // lifetime of this view model.
            if (pageId == MainTabPageId.Lan || pageId == MainTabPageId.Proxy)
            {
                this.IsOnlyWlanSelected = false;
            }

            // User settings are saved on every main-page navigation.
            this.userSettingsService.Save();

            // Navigation runs on the UI dispatcher because callers such as prompt callbacks may
            // not be on it, and the target is always the extended page, the only MainTabs entry.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.MainTabNavigationService.Navigate(this.MainTabs[MainTabPageId.Wlan]);
            });
            // The airplane-mode check follows every main-page navigation and is subject to
            // CheckAirplaneModeWarning's own conditions.
            this.CheckAirplaneModeWarning();
        }

        /// <summary>Defines the NetworkConfigImport.</summary>
        /// <param name="networkConfig">The networkConfig<see cref="ConfigNetwork" /></param>
        private void NetworkConfigImport(ConfigNetwork networkConfig)
        {
            // If one section throws, the later sections are not imported and Import never reaches
            // its connectivity check.
            this.ImportToPageViewModel(this.extendedPage.ViewModel.WlanPage.ViewModel, networkConfig);
            this.ImportToPageViewModel(this.extendedPage.ViewModel.LanPage.ViewModel, networkConfig);
            this.ImportToPageViewModel(this.extendedPage.ViewModel.ProxyPage.ViewModel, networkConfig);
        }

        /// <summary>Defines the RefreshInternetConnection.</summary>
        private void RefreshInternetConnection()
        {
            // The check runs on the thread pool without being awaited, and its result is assigned
            // to IsInternetConnectionAvailable, which notifies only when the value changes.
            _ = Task.Run(async () =>
            {
                var result = await this.internetConnectionHelper.CheckForInternetConnectionAsync().ConfigureAwait(false);
                return this.IsInternetConnectionAvailable = result;
            });
        }

        /// <summary>Defines the RefreshNetworkAdapterStates.</summary>
        private void RefreshNetworkAdapterStates()
        {
            // This only raises a notification; bindings then re-read WlanAdapterState, whose
            // getter does the actual query.
            this.OnPropertyChanged(nameof(this.WlanAdapterState));
        }
    }
}
