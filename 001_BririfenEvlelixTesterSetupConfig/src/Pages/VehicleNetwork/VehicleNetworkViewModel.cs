/*
 * Coordinates the vehicle network setup page, which shows a LAN sub-page and a proxy sub-page
 * inside one extended page. The constructor builds both page models and view models and hosts them
 * in that extended page. Configure must then be given the frame's navigation service before any
 * tab change, because every switch ends by navigating that frame. Tab switches go through the
 * CurrentTabPage setter, which shows a save-change prompt with apply, skip and cancel callbacks
 * when the visible sub-page has pending edits. Save, Init, Import and Export are routed to the
 * sub-page view models: to both of them, or to the one named by CurrentExtendedTabPage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Validators;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork
{
    public class VehicleNetworkViewModel : ViewModel, IVehicleNetworkMvvm<ConfigVehicleNetwork>
    {
        private static readonly ILog Logger = LogManager.GetLogger<VehicleNetworkViewModel>();
        private readonly ExtendedPage extendedPage;
        private readonly LanPageModel lanModel;
        private readonly IMessageBoxService messageBoxService;
        
        /// <summary>
        /// Holds a single entry, keyed Lan, which is the extended page hosting both sub-pages. The
        /// sub-page choice is made inside that page, so NavigateToMainPage always navigates to this
        /// entry.
        /// </summary>
        public Dictionary<TabId, Page> MainTabs { get; } = new Dictionary<TabId, Page>();
        private readonly ProxyPageModel proxyModel;

        private TabId currentTabPage;
        /// <summary>
        /// Set only after both sub-pages have initialised without error, so a NetworkException
        /// during the first Init makes the next Init load both pages again.
        /// </summary>
        private bool isInitializedOnce;
        /// <summary>
        /// Makes the first assignment of CurrentTabPage navigate even when the value equals the
        /// field's default.
        /// </summary>
        private bool isMainTabInitValueSet;

        public VehicleNetworkViewModel(IMessageBoxService messageBoxService,
            IVehicleNetworkService vehicleNetworkService,
            IInterfaceSettingsFactory interfaceSettingsFactory,
            IProxySettingsFactory proxySettingsFactory,
            IVehicleNetworkTestingService vehicleNetworkTestingService,
            IMediator<MediatorMessage> mediator, ConfigAssistMode applicationMode)
        {
            Logger.Trace(nameof(VehicleNetworkViewModel));
            this.messageBoxService = messageBoxService;
            TabLanClick = new RelayCommand(() => CurrentTabPage = TabId.Lan);
            TabProxyClick = new RelayCommand(() => CurrentTabPage = TabId.Proxy);
            lanModel = new LanPageModel(vehicleNetworkService, interfaceSettingsFactory, vehicleNetworkTestingService);
            proxyModel = new ProxyPageModel(vehicleNetworkService, proxySettingsFactory);
            LanPageViewModel lanPageViewModel;
            ProxyPageViewModel proxyPageViewModel;
            // With the custom subnet check enabled, the LAN view model also gets a
            // SubnetRulesValidator built on the same network service; otherwise the overload
            // without a validator is used.
            if (Properties.Settings.Default.IsVehicleNetworkCustomSubnetCheckEnabled)
            {
                var subnetRulesValidator = new SubnetRulesValidator(vehicleNetworkService);
                lanPageViewModel = new LanPageViewModel(lanModel, messageBoxService, vehicleNetworkTestingService,
                    subnetRulesValidator, applicationMode);
            }
            else
            {
                lanPageViewModel = new LanPageViewModel(lanModel, messageBoxService, vehicleNetworkTestingService, applicationMode);
            }
            proxyPageViewModel = new ProxyPageViewModel(proxyModel, messageBoxService, vehicleNetworkTestingService, applicationMode);
            extendedPage = new ExtendedPage(this.messageBoxService, lanPageViewModel, proxyPageViewModel);
            // Only the Lan key is added; the proxy sub-page is reached through the same extended
            // page.
            MainTabs.Add(TabId.Lan, extendedPage);
        }
        
        public bool ConfigurationChanged => CheckConfigurationChanged();

        public TabId CurrentExtendedTabPage
        {
            get => extendedPage.ViewModel.CurrentExtendedTabPage;
            set => extendedPage.ViewModel.CurrentExtendedTabPage = value;
        }
        public TabId CurrentTabPage
        {
            get => currentTabPage;
            // Private, so tab changes come only from the tab commands and Configure. Navigation
            // from the outer buttons updates the backing field directly in
            // NavigateForward/NavigateBackward, which avoids the save prompt.
            private set
            {
                if (currentTabPage == value && isMainTabInitValueSet)
                {
                    return;
                }

                isMainTabInitValueSet = true;
                // Asks the extended page's view model, not the local CheckConfigurationChanged,
                // whether the shown sub-page has unsaved edits.
                if (extendedPage.ViewModel.CheckConfigurationChanged())
                {
                    // Apply saves and then switches. Skip reloads the current sub-page and then
                    // switches. Cancel does nothing, so the tab and the backing field stay
                    // unchanged.
                    messageBoxService.ShowSaveChangeMessage(() => CallbackSkipSkip(value),
                        () => CallbackSkipApply(value), CallbackSkipCancel);
                }
                else
                {
                    extendedPage.NavigateToPage(value);
                    NavigateToMainPage(value);
                }
                
            }
        }

        public ICommand InfoButtonClick { get; }

        public NavigationService MainTabNavigationService { get; set; }

        /// <summary>
        /// Both flags depend only on the inner sub-tab: backward is allowed only while Lan is
        /// shown, and forward only while Proxy is shown.
        /// </summary>
        public bool NavigationBackwardAllowed => CurrentExtendedTabPage == TabId.Lan;

        public bool NavigationForwardAllowed => CurrentExtendedTabPage == TabId.Proxy;
        public ICommand TabLanClick { get; }

        public ICommand TabProxyClick { get; }

        public PageState VehicleNetworkPageState
        {
            get
            {
                Logger.Trace(nameof(VehicleNetworkPageState));
                Logger.Trace($"{nameof(lanModel.IsConfiguredSuccessfully)} '{lanModel.IsConfiguredSuccessfully}'");
                Logger.Trace($"{nameof(lanModel.IsConfiguredSuccessfully)} '{proxyModel.IsConfiguredSuccessfully}'");
                // Complete needs both models configured; one failing model is enough to report
                // Error.
                if (lanModel.IsConfiguredSuccessfully && proxyModel.IsConfiguredSuccessfully)
                {
                    Logger.Trace("Complete");
                    return PageState.Complete;
                }

                Logger.Trace("Error");
                return PageState.Error;
            }
        }

        /// <summary>
        /// Must run before any tab change, because the assignment below already navigates through
        /// MainTabNavigationService. On this first call the setter always proceeds, since
        /// isMainTabInitValueSet is still false.
        /// </summary>
        public void Configure(NavigationService navigationService)
        {
            MainTabNavigationService = navigationService;
            CurrentTabPage = TabId.Lan;
        }

        public ConfigVehicleNetwork Export()
        {
            return new ConfigVehicleNetwork
            {
                Lan = extendedPage.ViewModel.LanPage.ViewModel.Export(),
                Proxy = extendedPage.ViewModel.ProxyPage.ViewModel.Export()
            };
        }

        public void Import(object config)
        {
            Logger.Trace(nameof(Import));

            // Any other object type, or null, is only logged; nothing is imported and no exception
            // is thrown.
            if (config is ConfigVehicleNetwork vehicleNetworkConfig)
            {
                VehicleNetworkConfigImport(vehicleNetworkConfig);
            }
            else
            {
                Logger.Error("Importing NetworkConfig failed, " +
                              "because the config-object is not of type 'ConfigNetwork'.");
            }
        }

        public void Init()
        {
            try
            {
                // For example, the first call loads the LAN and proxy pages. Later calls reload
                // only the sub-page currently shown.
                if (isInitializedOnce == false)
                {
                    InitializeAllPages();
                    isInitializedOnce = true;
                }
                else
                {
                    InitializeCurrentPage();
                }

            }
            catch (NetworkException ex)
            {
                Logger.Error($"Network Init failed. Cause: '{ex.Message}'");
                Logger.Debug($"StackTrace:{Environment.NewLine}{ex.StackTrace}");
                // The error is shown rather than rethrown, so the caller continues even though the
                // pages may not be loaded.
                messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }
        }

        public void NavigateBackward()
        {
            // After the extended page moves, the outer tab field is copied from the inner one.
            // PropertyChanged is raised only when the value actually changed.
            extendedPage.ViewModel.NavigateBackward();
            if (currentTabPage == CurrentExtendedTabPage)
            {
                return;
            }
            currentTabPage = CurrentExtendedTabPage;
            OnPropertyChanged(nameof(CurrentTabPage));
        }

        public void NavigateForward()
        {
            extendedPage.ViewModel.NavigateForward();
            if (currentTabPage == CurrentExtendedTabPage)
            {
                return;
            }
            currentTabPage = CurrentExtendedTabPage;
            OnPropertyChanged(nameof(CurrentTabPage));
        }

        public void Save()
        {
            Logger.Debug($"Try to save page '{CurrentExtendedTabPage}'");
            // Saves only the visible sub-page. A TabId other than Lan or Proxy throws
            // ArgumentException, and errors from the sub-page Save reach the caller.
            switch (CurrentExtendedTabPage)
            {
                case TabId.Lan:
                    extendedPage.ViewModel.LanPage.ViewModel.Save();
                    break;
                case TabId.Proxy:
                    extendedPage.ViewModel.ProxyPage.ViewModel.Save();
                    break;
                default:
                    throw new ArgumentException($"Invalid argument: {nameof(CurrentExtendedTabPage)} : {CurrentExtendedTabPage}");
            }
        }

        public void TryToSkip()
        {
        }

        /// <summary>
        /// Even when saving fails with NetworkException or MinorNetworkException, the switch to the
        /// requested tab still happens. Other exception types leave the tab where it is.
        /// </summary>
        private void CallbackSkipApply(TabId pageId)
        {
            try
            {
                Save();
                extendedPage.NavigateToPage(pageId);
                NavigateToMainPage(pageId);
            }
            catch (Exception ex) when (ex is NetworkException || ex is MinorNetworkException)
            {
                extendedPage.NavigateToPage(pageId);
                NavigateToMainPage(pageId);
            }
        }

        private void CallbackSkipCancel()
        {
        }

        /// <summary>
        /// Reloads the currently shown sub-page, which replaces its unsaved edits with freshly
        /// loaded values, and only then switches to the requested tab.
        /// </summary>
        private void CallbackSkipSkip(TabId pageId)
        {
            switch (CurrentExtendedTabPage)
            {
                case TabId.Lan:
                    extendedPage.ViewModel.LanPage.ViewModel.Init();
                    break;
                case TabId.Proxy:
                    extendedPage.ViewModel.ProxyPage.ViewModel.Init();
                    break;
                default:
                    throw new ArgumentException($"Invalid argument: {nameof(CurrentExtendedTabPage)} : {CurrentExtendedTabPage}");
            }
            extendedPage.NavigateToPage(pageId);
            NavigateToMainPage(pageId);
        }

        /// <summary>
        /// Looks at the visible sub-page only; any other tab id counts as unchanged rather than
        /// throwing.
        /// </summary>
        private bool CheckConfigurationChanged()
        {
            switch (CurrentExtendedTabPage)
            {
                case TabId.Lan:
                    return extendedPage.ViewModel.LanPage.ViewModel.Model.ConfigurationChanged;
                case TabId.Proxy:
                    return extendedPage.ViewModel.ProxyPage.ViewModel.Model.ConfigurationChanged;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Import is followed immediately by Save, so imported values are persisted at once.
        /// </summary>
        private void ImportToPageViewModel<T>(IVehicleNetworkMvvm<T> viewModel,
            ConfigVehicleNetwork vehicleNetworkConfig)
        {
            viewModel.Import(vehicleNetworkConfig);
            viewModel.Save();
        }

        private void InitializeAllPages()
        {
            extendedPage.ViewModel.LanPage.ViewModel.Init();
            extendedPage.ViewModel.ProxyPage.ViewModel.Init();
        }

        private void InitializeCurrentPage()
        {
            switch (CurrentExtendedTabPage)
            {
                case TabId.Lan:
                    extendedPage.ViewModel.LanPage.ViewModel.Init();
                    break;
                case TabId.Proxy:
                    extendedPage.ViewModel.ProxyPage.ViewModel.Init();
                    break;
                default:
                    throw new ArgumentException($"Invalid argument: {nameof(CurrentExtendedTabPage)} : {CurrentExtendedTabPage}");
            }
        }

        /// <summary>
        /// Sets the backing field directly so the setter's guard and prompt are not re-entered. It
        /// then raises PropertyChanged so bindings refresh.
        /// </summary>
        private void NavigateToMainPage(TabId pageId)
        {
            Logger.Trace($"Navigate to page {pageId}");
            currentTabPage = pageId;
            OnPropertyChanged(nameof(CurrentTabPage));
            // Runs through the application dispatcher so the frame is navigated on the UI thread,
            // even when a callback arrives from another thread.
            Application.Current.Dispatcher.Invoke(() => MainTabNavigationService.Navigate(MainTabs[TabId.Lan]));
        }

        /// <summary>
        /// LAN is imported and saved before proxy, so an exception from the LAN step leaves the
        /// proxy page untouched.
        /// </summary>
        private void VehicleNetworkConfigImport(ConfigVehicleNetwork vehicleNetworkConfig)
        {
            ImportToPageViewModel(extendedPage.ViewModel.LanPage.ViewModel, vehicleNetworkConfig);
            ImportToPageViewModel(extendedPage.ViewModel.ProxyPage.ViewModel, vehicleNetworkConfig);
        }
    }
}
