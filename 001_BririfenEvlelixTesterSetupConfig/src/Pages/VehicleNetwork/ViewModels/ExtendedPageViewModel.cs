/*
 * Hosts the LAN and proxy tab pages inside a frame driven by a NavigationService, and tracks which
 * tab is shown. NavigateForward and NavigateBackward re-initialize the page being left and switch
 * directly. Tab clicks through TabNavigationToExtendedPage first ask the current page's model
 * whether its configuration changed. If it did, the message box service offers three callbacks
 * before any switch happens. Every switch ends in NavigateToExtendedPage, which stores the new tab
 * id, raises the change notification, re-initializes the target view model and queues the frame
 * navigation on the WPF dispatcher.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using Common.Logging;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels
{
    public class ExtendedPageViewModel : ViewModel
    {
        private static readonly ILog Logger = LogManager.GetLogger<ExtendedPageViewModel>();

        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Because this starts as Proxy, the constructor's assignment of Lan passes the setter's
        /// inequality check and performs the first navigation. Starting as Lan would skip that
        /// initial navigation.
        /// </summary>
        private TabId currentExtendedTabPage = TabId.Proxy;

        /// <summary>
        /// NavigateToExtendedPage indexes this dictionary, so a TabId that was never added throws
        /// KeyNotFoundException when the queued navigation runs.
        /// </summary>
        public Dictionary<TabId, Page> ExtendedTabs { get; } = new Dictionary<TabId, Page>();

        public ExtendedPageViewModel(NavigationService navigationService,
                                     IMessageBoxService messageBoxService,
                                     LanPageViewModel lanPageViewModel,
                                     ProxyPageViewModel proxyPageViewModel)
        {
            Logger.Trace($"{nameof(ExtendedPageViewModel)}");

            this.messageBoxService = messageBoxService;

            // Provide view model data to all available tab pages.
            LanPage = new LanPage(lanPageViewModel);
            ProxyPage = new ProxyPage(proxyPageViewModel);

            // Initialize TabPages Dictionary with all available tab pages.
            ExtendedTabs.Add(TabId.Lan, LanPage);
            ExtendedTabs.Add(TabId.Proxy, ProxyPage);

            // Set before the first tab selection below, because the queued navigation reads this
            // property when the dispatcher runs it.
            ExtendedTabNavigationService = navigationService;
            // Goes through the setter, so the LAN view model is initialized and the LAN page is
            // queued for display.
            CurrentExtendedTabPage = TabId.Lan;
        }

        public TabId CurrentExtendedTabPage
        {
            get => currentExtendedTabPage;
            set
            {
                // Assigning the tab that is already selected does nothing, with no
                // re-initialization. NavigateToExtendedPage, not the setter, writes the field.
                if (currentExtendedTabPage != value)
                {
                    NavigateToExtendedPage(value);
                }
            }
        }

        public NavigationService ExtendedTabNavigationService { get; set; }

        public LanPage LanPage { get; }

        public ProxyPage ProxyPage { get; }

        public bool CheckConfigurationChanged()
        {
            // Only the displayed tab's model is consulted, so unsaved changes on the other tab are
            // not reported here.
            switch (currentExtendedTabPage)
            {
                case TabId.Lan:
                    return LanPage.ViewModel.Model.ConfigurationChanged;
                case TabId.Proxy:
                    return ProxyPage.ViewModel.Model.ConfigurationChanged;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                    return false;
            }
        }

        public void NavigateBackward()
        {
            switch (currentExtendedTabPage)
            {
                case TabId.Lan:
                    // No previous sequential step -> no navigation needed.
                    break;

                // Resets the proxy view model, discarding its unsaved input, before switching back
                // to LAN.
                case TabId.Proxy:
                    ProxyPage.ViewModel.Init();
                    CurrentExtendedTabPage = TabId.Lan;
                    break;
            }
        }

        public void NavigateForward()
        {
            switch (currentExtendedTabPage)
            {
                // The LAN view model is reset when leaving it forward, and NavigateToExtendedPage
                // then initializes the proxy page.
                case TabId.Lan:
                    LanPage.ViewModel.Init();
                    CurrentExtendedTabPage = TabId.Proxy;
                    break;

                case TabId.Proxy:
                    // No sequential step ahead -> no navigation needed.
                    break;
            }
        }

        /// <summary>
        /// Unlike the sequential moves, a tab click respects unsaved changes. Two of the callbacks
        /// re-initialize or save the current page and then navigate to pageId. CallbackSkipCancel
        /// does nothing, so the current tab stays selected.
        /// </summary>
        public void TabNavigationToExtendedPage(TabId pageId)
        {
            if (currentExtendedTabPage != pageId)
            {
                if (CheckConfigurationChanged())
                {
                    messageBoxService.ShowSaveChangeMessage(
                        () => CallbackSkipSkip(pageId),
                        () => CallbackSkipApply(pageId),
                        CallbackSkipCancel);
                }
                else
                {
                    NavigateToExtendedPage(pageId);
                }
            }
        }

        /// <summary>
        /// Saves the page being left before switching. If Save throws, for example
        /// LanPageViewModel.Save on invalid input, the navigation below is never reached and the
        /// tab does not change.
        /// </summary>
        private void CallbackSkipApply(TabId pageId)
        {
            switch (currentExtendedTabPage)
            {
                case TabId.Lan:
                    LanPage.ViewModel.Save();
                    break;
                case TabId.Proxy:
                    ProxyPage.ViewModel.Save();
                    break;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                    break;
            }

            NavigateToExtendedPage(pageId);
        }

        private void CallbackSkipCancel()
        {
            // Nothing to do; answer is always cancel or close of messagebox.
        }

        /// <summary>
        /// Discards the leaving page's edits by re-initializing its view model, then switches.
        /// </summary>
        private void CallbackSkipSkip(TabId pageId)
        {
            switch (currentExtendedTabPage)
            {
                case TabId.Lan:
                    LanPage.ViewModel.Init();
                    break;
                case TabId.Proxy:
                    ProxyPage.ViewModel.Init();
                    break;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                    break;
            }

            NavigateToExtendedPage(pageId);
        }

        private void InitializeTab()
        {
            switch (currentExtendedTabPage)
            {
                case TabId.Lan:
                    LanPage.ViewModel.Init();
                    break;
                case TabId.Proxy:
                    ProxyPage.ViewModel.Init();
                    break;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(InitializeTab)}: {currentExtendedTabPage}");
                    break;
            }
        }

        /// <summary>
        /// The field must be assigned before InitializeTab, because InitializeTab switches on
        /// currentExtendedTabPage. Otherwise the old tab would be re-initialized instead of the
        /// target. The frame navigation is queued with BeginInvoke, so it runs after this method
        /// returns.
        /// </summary>
        private void NavigateToExtendedPage(TabId pageId)
        {
            // Store sub menu state in model and trigger notify changed
            currentExtendedTabPage = pageId;
            OnPropertyChanged(nameof(CurrentExtendedTabPage));

            // Initialize the selected tab page, before navigating to it.
            InitializeTab();

            // Must use dispatcher so ui changes work before page navigation to sub menu tab page.
            Application.Current.Dispatcher.BeginInvoke(
                new System.Action(() => ExtendedTabNavigationService.Navigate(ExtendedTabs[pageId])));
        }
    }
}
