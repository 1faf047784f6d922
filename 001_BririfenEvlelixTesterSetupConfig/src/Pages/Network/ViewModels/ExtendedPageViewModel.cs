/*
 * Coordinates the WLAN, LAN and proxy tabs inside one navigation frame, and each tab page is built
 * around its own view model. The current tab id is kept in one field. Every tab change goes
 * through NavigateToExtendedPage, which updates that field, raises the change notification,
 * initializes the target page unless it holds imported settings, and queues the frame navigation
 * on the dispatcher. Leaving a tab with unsaved changes opens a save prompt, whose callbacks
 * re-initialize the old page, validate and save it, or stay put. Saving cross-checks the WLAN and
 * LAN static addresses and turns the resulting exceptions into error dialogs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    /// <summary>
    /// ViewModel for the extended pages.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExtendedPageViewModel : ViewModel
    {
        private static readonly ILog Logger = LogManager.GetLogger<ExtendedPageViewModel>();

        /// <summary>
        /// Created in the constructor from the message box service, the user settings service and
        /// the network API wrapper, and used only to warn about airplane mode when the WLAN tab is
        /// chosen.
        /// </summary>
        private readonly AirplaneModeHelper airplaneModeHelper;
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Starts as Proxy, so the constructor's assignment of Wlan differs from it, passes the
        /// setter's inequality check and runs a real navigation to the WLAN page.
        /// </summary>
        private MainTabPageId currentExtendedTabPage = MainTabPageId.Proxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The UI navigation service object.</param>
        /// <param name="wlanViewModel">Wlan network page view model</param>
        /// <param name="lanViewModel">Lan network page view model</param>
        /// <param name="proxyViewModel">Proxy network page view model</param>
        /// <param name="messageBoxService">IMessageBoxService instance</param>
        /// <param name="userSettingsService">Service to store user specific settings</param>
        /// <param name="networkApiWrapper">INetworkApiWrapper instance</param>
        public ExtendedPageViewModel(
            NavigationService navigationService,
            WlanPageViewModel wlanViewModel,
            LanPageViewModel lanViewModel,
            ProxyPageViewModel proxyViewModel,
            IMessageBoxService messageBoxService,
            IUserSettingsService userSettingsService,
            INetworkApiWrapper networkApiWrapper)
        {
            this.messageBoxService = messageBoxService;
            airplaneModeHelper = new AirplaneModeHelper(messageBoxService, userSettingsService, networkApiWrapper);

            // The pages are later reached through ExtendedTabs[pageId], so only Wlan, Lan and
            // Proxy have a page to navigate to.
            WlanPage = new WlanPage(wlanViewModel);
            LanPage = new LanPage(lanViewModel);
            ProxyPage = new ProxyPage(proxyViewModel);

            ExtendedTabs.Add(
                MainTabPageId.Wlan,
                WlanPage);
            ExtendedTabs.Add(
                MainTabPageId.Lan,
                LanPage);
            ExtendedTabs.Add(
                MainTabPageId.Proxy,
                ProxyPage);

            // The navigation service has to be set before the next line, because setting
            // CurrentExtendedTabPage queues a Navigate call on it.
            ExtendedTabNavigationService = navigationService;
            CurrentExtendedTabPage = MainTabPageId.Wlan;
        }

        /// <summary>
        /// Gets or sets the current visible extended tab page.
        /// </summary>
        public MainTabPageId CurrentExtendedTabPage
        {
            get => currentExtendedTabPage;

            set
            {
                // Setting the same id again does nothing. A different id navigates at once,
                // without the unsaved-changes prompt that TabNavigationToExtendedPage shows.
                if (currentExtendedTabPage != value)
                {
                    NavigateToExtendedPage(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the navigation service of the extended tab.
        /// </summary>
        public NavigationService ExtendedTabNavigationService { get; set; }

        /// <summary>
        /// Gets the Dictionary conntaining extende tabs as a dictionary.
        /// </summary>
        public Dictionary<MainTabPageId, Page> ExtendedTabs { get; } = new Dictionary<MainTabPageId, Page>();

        /// <summary>
        /// Gets the Lan page object.
        /// </summary>
        public LanPage LanPage { get; }

        /// <summary>
        /// Gets the Proxy page object.
        /// </summary>
        public ProxyPage ProxyPage { get; }

        /// <summary>
        /// Gets the Wlan page object.
        /// </summary>
        public WlanPage WlanPage { get; }

        /// <summary>
        /// Check if the user changed setting for the current tab page.
        /// </summary>
        /// <returns>True if user changed setting, otherwise false.</returns>
        public bool CheckConfigurationChanged()
        {
            // Reads the changed flag of the tab currently shown, which is the tab being left when
            // a switch is requested, not the target tab.
            switch (currentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    return WlanPage.ViewModel.Model.ConfigurationChanged;
                case MainTabPageId.Lan:
                    return LanPage.ViewModel.Model.ConfigurationChanged;
                case MainTabPageId.Proxy:
                    return ProxyPage.ViewModel.Model.ConfigurationChanged;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                    return false;
            }
        }

        /// <summary>
        /// Checks the Network configuration validity.
        /// </summary>
        public void CheckNetworkConfigValidity()
        {
            // Only the WLAN or LAN tab triggers the cross-check; from the proxy tab nothing is
            // compared.
            if (currentExtendedTabPage == MainTabPageId.Wlan
                || currentExtendedTabPage == MainTabPageId.Lan)
            {
                var wlanSettings = WlanPage.ViewModel.Model.Settings;
                var lanSettings = LanPage.ViewModel.Model.Settings;

                // Addresses of different protocols cannot clash, so the check ends when, for
                // example, WLAN uses Ipv4 and LAN uses Ipv6.
                if (wlanSettings.Protocol != lanSettings.Protocol)
                {
                    return;
                }

                // Picks the settings block of the active protocol on each side; both sides share
                // that protocol at this point.
                SettingsIp wlanIpConfig = wlanSettings.Protocol == InternetProtocol.Ipv4
                    ? wlanSettings.Ipv4
                    : wlanSettings.Ipv6;
                SettingsIp lanIpConfig = lanSettings.Protocol == InternetProtocol.Ipv4
                    ? lanSettings.Ipv4
                    : lanSettings.Ipv6;

                // An automatically assigned address is not known here, so if either side is
                // automatic there is nothing to compare.
                if (wlanIpConfig.IpAutomatic || lanIpConfig.IpAutomatic)
                {
                    return;
                }

                CheckWlanAndLanConfigValidity(wlanIpConfig, lanIpConfig);
            }
        }

        /// <summary>
        /// Navigate backward.
        /// </summary>
        public void NavigateBackward()
        {
            // Backward order is Proxy, then Lan, then Wlan, and on Wlan nothing happens. The page
            // being left is re-initialized first, then the setter navigates without the save
            // prompt.
            if (currentExtendedTabPage == MainTabPageId.Proxy)
            {
                ProxyPage.ViewModel.Init();
                CurrentExtendedTabPage = MainTabPageId.Lan;
            }
            else if (currentExtendedTabPage == MainTabPageId.Lan)
            {
                LanPage.ViewModel.Init();
                CurrentExtendedTabPage = MainTabPageId.Wlan;
            }
        }

        /// <summary>
        /// Navigate forward.
        /// </summary>
        public void NavigateForward()
        {
            // Forward order is Wlan, then Lan, then Proxy, and on Proxy nothing happens. As in
            // NavigateBackward, the page being left is re-initialized before the switch.
            if (currentExtendedTabPage == MainTabPageId.Wlan)
            {
                WlanPage.ViewModel.Init();
                CurrentExtendedTabPage = MainTabPageId.Lan;
            }
            else if (currentExtendedTabPage == MainTabPageId.Lan)
            {
                LanPage.ViewModel.Init();
                CurrentExtendedTabPage = MainTabPageId.Proxy;
            }
        }

        /// <summary>
        /// Navigate to a specific tab page defined in @pageId.
        /// </summary>
        /// <param name="pageId">Tab page id.</param>
        public void TabNavigationToExtendedPage(MainTabPageId pageId)
        {
            if (currentExtendedTabPage != pageId)
            {
                // With unsaved changes the switch is handed to the save prompt. Skip
                // re-initializes the old page and switches. Apply validates and saves before
                // switching, passing false so the WLAN/LAN cross-check runs. Cancel keeps the
                // current tab.
                if (CheckConfigurationChanged())
                {
                    messageBoxService.ShowSaveChangeMessage(
                        () =>
                        {
                            CallbackSkipSkip(pageId);
                        },
                        () =>
                        {
                            CallbackSkipApply(pageId, false);
                        },
                        () =>
                        {
                            CallbackSkipCancel();
                        });
                }
                else
                {
                    NavigateToExtendedPage(pageId);
                }

                // The airplane mode warning follows whenever WLAN is the target, whichever choice
                // the user makes in the save prompt.
                if (pageId == MainTabPageId.Wlan)
                {
                    airplaneModeHelper.ShowIsAirplaneModeOnWarning();
                }
            }
        }

        /// <summary>
        /// Validate your inputs, if current page is WLAN configuration then save or change it with ConfigAssist service.
        /// </summary>
        /// <param name="isMinorErrorOccurred">To identify minor error occurence while saving configuration</param>
        public void WlanSave(bool isMinorErrorOccurred)
        {
            // Validation runs before Save, and isMinorErrorOccurred is passed on to that
            // validation step.
            WlanPage.ViewModel.ValidateSettingsBeforeSaving(isMinorErrorOccurred);
            WlanPage.ViewModel.Save();
        }

        /// <summary>
        /// Method the call when UI is skipped to another page in the WLAN tab.
        /// </summary>
        /// <param name="pageId">Contains the UI page information.</param>
        /// <param name="isMinorErrorOccurred">To identify minor error occurence while saving configuration</param>
        private void CallbackSkipApply(MainTabPageId pageId, bool isMinorErrorOccurred)
        {
            try
            {
                // When the user has already accepted a minor error, the WLAN/LAN cross-check is
                // skipped so the same warning is not raised again.
                if (!isMinorErrorOccurred)
                {
                    CheckNetworkConfigValidity();
                }

                // Saves the tab being left; navigation to pageId happens only after that save
                // returns without throwing.
                switch (currentExtendedTabPage)
                {
                    case MainTabPageId.Wlan:
                        WlanSave(isMinorErrorOccurred);
                        break;
                    case MainTabPageId.Lan:
                        LanPage.ViewModel.Save();
                        break;
                    case MainTabPageId.Proxy:
                        ProxyPage.ViewModel.Save();
                        break;
                    default:
                        Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                        break;
                }

                NavigateToExtendedPage(pageId);
            }
            catch (Core.Exceptions.SetupException exception) when (exception is NetworkException || exception is MinorNetworkException)
            {
                // Only NetworkException and MinorNetworkException are handled here. For example,
                // equal WLAN and LAN addresses raise the former, and equal gateways raise the
                // latter.
                Logger.Error($"Network Save failed. Cause: '{exception.Message}'");
                Logger.Debug("StackTrace: ", exception);

                if (!isMinorErrorOccurred)
                {
                    // A minor error offers a third choice that retries the apply with
                    // isMinorErrorOccurred true, which skips the cross-check. A major error offers
                    // only cancel or skip.
                    if (exception is MinorNetworkException)
                    {
                        messageBoxService.ShowErrorMessage(
                            exception.Message,
                            exception.Title,
                            exception.CommentText,
                            () =>
                            {
                                CallbackSkipCancel();
                            },
                            () =>
                            {
                                CallbackSkipSkip(pageId);
                            },
                            () =>
                            {
                                CallbackSkipApply(pageId, true);
                            });
                    }
                    else
                    {
                        messageBoxService.ShowErrorMessage(
                            exception.Message,
                            exception.Title,
                            exception.CommentText,
                            () =>
                            {
                                CallbackSkipCancel();
                            },
                            () =>
                            {
                                CallbackSkipSkip(pageId);
                            });
                    }
                }
                else
                {
                    // On the retry path, any further network error is logged and the switch goes
                    // ahead anyway, so a confirmed minor error does not keep the user on the tab.
                    NavigateToExtendedPage(pageId);
                }
            }
        }

        /// <summary>
        /// Method to be called when user clicks Cancel.
        /// </summary>
        private void CallbackSkipCancel()
        {
            // Don't change current settings, nor navigate to new tab
        }

        /// <summary>
        /// Method the call when UI is skipped to another page in the WLAN tab.
        /// </summary>
        /// <param name="pageId">Contains the UI page information.</param>
        private void CallbackSkipSkip(MainTabPageId pageId)
        {
            // Re-initializes the page being left and then switches; this is the skip path of both
            // the save prompt and the error dialogs.
            switch (currentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    WlanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Lan:
                    LanPage.ViewModel.Init();
                    break;
                case MainTabPageId.Proxy:
                    ProxyPage.ViewModel.Init();
                    break;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(CheckConfigurationChanged)}: {currentExtendedTabPage}");
                    break;
            }

            NavigateToExtendedPage(pageId);
        }

        private void CheckWlanAndLanConfigValidity(SettingsIp wlanIpConfig, SettingsIp lanIpConfig)
        {
            if (!string.IsNullOrWhiteSpace(wlanIpConfig.Ip)
                && !string.IsNullOrWhiteSpace(lanIpConfig.Ip)
                && wlanIpConfig.Ip.Equals(lanIpConfig.Ip, StringComparison.Ordinal))
            {
                throw new NetworkException(
                    Resources.Network_Validation_Error_IpConflict_Title,
                    Resources.Network_Validation_Error_IpConflict_Message,
                    string.Empty,
                    ErrorCode.Network_WlanLan_SameIp);
            }

            if (!string.IsNullOrWhiteSpace(wlanIpConfig.Gateway)
                && !string.IsNullOrWhiteSpace(lanIpConfig.Gateway)
                && wlanIpConfig.Gateway.Equals(lanIpConfig.Gateway, StringComparison.Ordinal))
            {
                throw new MinorNetworkException(
                    Resources.Network_Validation_Error_TcpIpError_Title,
                    Resources.Network_Validation_Error_WlanAndLan_StandardGateway,
                    string.Empty,
                    ErrorCode.Network_WlanLan_StandardGateway);
            }
        }

        /// <summary>
        /// Initialize current tab page if it is not imported.
        /// </summary>
        private void InitializeIfNotImported()
        {
            switch (currentExtendedTabPage)
            {
                case MainTabPageId.Wlan:
                    // A page whose settings were imported keeps them; otherwise the page is
                    // re-initialized each time it becomes current.
                    if (!WlanPage.ViewModel.Model.IsSettingsImported)
                    {
                        WlanPage.ViewModel.Init();
                    }

                    break;
                case MainTabPageId.Lan:
                    if (!LanPage.ViewModel.Model.IsSettingsImported)
                    {
                        LanPage.ViewModel.Init();
                    }

                    break;
                case MainTabPageId.Proxy:
                    if (!ProxyPage.ViewModel.Model.IsSettingsImported)
                    {
                        ProxyPage.ViewModel.Init();
                    }

                    break;
                default:
                    Logger.Error($"Unknown selected Tab page reached in {nameof(InitializeIfNotImported)}: {currentExtendedTabPage}");
                    break;
            }
        }

        /// <summary>
        /// Navigate to extended page, identefied with @pageId.
        /// </summary>
        /// <param name="pageId">Tab page id.</param>
        private void NavigateToExtendedPage(MainTabPageId pageId)
        {
            // The field is set directly rather than through the setter, because the setter would
            // call back into this method.
            currentExtendedTabPage = pageId;

            OnPropertyChanged(nameof(CurrentExtendedTabPage));

            // Runs after the id is updated, because InitializeIfNotImported switches on the
            // current tab.
            InitializeIfNotImported();

            // To weaken race condition we have to transmit @ExtendedTabNavigationService.Navigate method to main dispatcher thread
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                // Queued with BeginInvoke, so the frame changes only after the current call
                // returns. The navigation service and the page are read when the delegate runs,
                // and an id missing from ExtendedTabs throws KeyNotFoundException at that point.
                ExtendedTabNavigationService.Navigate(ExtendedTabs[pageId]);
            }));
        }
    }
}
