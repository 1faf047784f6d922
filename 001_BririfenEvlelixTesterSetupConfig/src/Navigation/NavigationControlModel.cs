/*
 * Backs a page navigation bar. It creates the Home, Back, Exit, Apply, Continue, Export and Skip
 * buttons, whose callbacks only post MediatorMessage commands. It tracks one NavigationIcon per
 * page in NavigationIcons, and the list order defines page order for every index comparison. On
 * each page change, UpdateSelection raises the farthest visited index, recomputes each icon's
 * state and click permission, marks the current icon, then rebuilds image paths. UpdatePageStatus
 * keeps reported states hidden on icons past the farthest visited index until selection reaches
 * them.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    public class NavigationControlModel
    {

        //  Selection of button images
        private static readonly string ButtonIconBackPath = AssetsFolderPath + IconFolder + "btn_back.svg";
        private static readonly string ButtonIconDoorPath = AssetsFolderPath + IconFolder + "btn_door.svg";
        private static readonly string ButtonIconExportPath = AssetsFolderPath + IconFolder + "btn_export.svg";
        private static readonly string ButtonIconNextPath = AssetsFolderPath + IconFolder + "btn_next.svg";
        private static readonly string ButtonIconSkipPath = AssetsFolderPath + IconFolder + "btn_skip.svg";
        private static readonly string ButtonIconStartPath = AssetsFolderPath + IconFolder + "btn_home.svg";
        /// <summary>
        /// Suffix per NavigationIconState, appended to the page's icon name. A state missing here
        /// leaves the icon's path unchanged.
        /// </summary>
        private static readonly Dictionary<NavigationIconState, string> NavigationIconItemStates = new Dictionary<NavigationIconState, string>
        {
            { NavigationIconState.Inactive , "_inactive" },
            { NavigationIconState.InProgress , "_progress" },
            { NavigationIconState.Finished , "_finished" }
        };
        /// <summary>
        /// Base icon name per page. A page not listed here never gets an IconPath, so its icon
        /// keeps the null set by CreateNavigationIcon.
        /// </summary>
        private static readonly Dictionary<PageId, string> NavigationIconPathPages = new Dictionary<PageId, string>
        {
            { PageId.SupplyOverview , "welcome" },
            { PageId.Connections , "usb" },
            { PageId.TesterInformation , "infodevice" },
            { PageId.Network , "network" },
            { PageId.StartKey , "startkey" },
            { PageId.Vci , "vci" },
            { PageId.OnlineUpdate , "updatecenter" },
            { PageId.VehicleNetwork , "vehiclenetwork" },
            { PageId.FinalOverview , "overview" },
            { PageId.TipsAndTricks , "tippstricks" },
        };
        /// <summary>
        /// State each page shows once revealed, until UpdatePageStatus reports a real one. A page
        /// not listed gets no HiddenPageState from CreateNavigationIcon.
        /// </summary>
        private static readonly Dictionary<PageId, PageState> InitialHiddenPageStates = new Dictionary<PageId, PageState>()
        {
            { PageId.SupplyOverview, PageState.Info },
            { PageId.Connections, PageState.Info },
            { PageId.TesterInformation, PageState.Info },
            { PageId.Network, PageState.Init },
            { PageId.StartKey, PageState.Init },
            { PageId.Vci, PageState.Init },
            { PageId.OnlineUpdate, PageState.Init },
            { PageId.VehicleNetwork, PageState.Init },
            { PageId.FinalOverview, PageState.Info },
            { PageId.TipsAndTricks, PageState.Info },
        };

        //  Selection of images path
        private const string AssetsFolderPath = @"pack://application:,,,/Assets/";
        private const string IconFolder = @"Icons/";
        private const string NavigationFolder = @"Navigation/";

        //  Image path parts
        private const string NavigationIconPathFileExtension = ".svg";
        private const string NavigationIconPathPrefix = "ic_";

        private readonly IMediator<MediatorMessage> mediator;
        private readonly IUserSettingsService userSettingsService;
        /// <summary>
        /// Icon of the page last passed to UpdateSelection, or null if that page has no icon. Back
        /// and icon clicks read its PageState to choose between apply and skip.
        /// </summary>
        private NavigationIcon currentNavigationIcon;
        /// <summary>
        /// Highest icon index ever selected. It starts at 0 and never decreases, and it decides
        /// which icons reveal their hidden page state.
        /// </summary>
        private int farthestVisitedPageIndex;

        public NavigationControlModel(IMediator<MediatorMessage> mediator, IUserSettingsService userSettingsService)
        {
            this.mediator = mediator;
            this.userSettingsService = userSettingsService;
            ConfigureButtons();
            // Every icon from CreateNavigationIcon shares this one command, which hands the
            // clicked icon to CallbackNavigationItemClick.
            NavigationIconClickCommand = new RelayCommand<NavigationIcon>(icon => CallbackNavigationItemClick(icon));
            NavigationIcons = new List<NavigationIcon>();
        }

        public NavigationButtonViewModel ApplyButton { get; private set; }
        public NavigationButtonViewModel BackButton { get; private set; }
        public NavigationButtonViewModel ContinueButton { get; private set; }
        public NavigationButtonViewModel ExitButton { get; private set; }
        public NavigationButtonViewModel ExportButton { get; private set; }
        public NavigationButtonViewModel HomeButton { get; private set; }
        public ICommand NavigationIconClickCommand { get; private set; }
        public List<NavigationIcon> NavigationIcons { get; }
        public NavigationButtonViewModel SkipButton { get; private set; }


        public NavigationIcon CreateNavigationIcon(PageId pageId)
        {
            var icon = new NavigationIcon
            {
                NavigationPageId = pageId,
                Command = NavigationIconClickCommand,
                IconPath = null,
                IsIconVisited = false,
                IsNextIconVisited = false,
                PageState = Pages.PageState.Init
            };

            // With configuration already completed, every new icon starts Finished. This class
            // never moves an icon back to Inactive, so after a selection all icons except the
            // current one stay clickable.
            if (userSettingsService.CurrentData.IsConfigCompleted)
            {
                icon.NavigationIconState = NavigationIconState.Finished;
            }

            if (InitialHiddenPageStates.ContainsKey(pageId))
            {
                icon.HiddenPageState = InitialHiddenPageStates[pageId];
            }

            return icon;
        }


        public int GetIconIndex(PageId pageId)
        {
            return NavigationIcons.FindIndex(icon => icon.NavigationPageId == pageId);
        }

        public NavigationIcon GetNavigationIcon(PageId pageId)
        {
            var index = GetIconIndex(pageId);
            NavigationIcon icon;

            // A missing page gives index -1, which the list indexer rejects with
            // ArgumentOutOfRangeException. That exception is turned into a null result.
            try
            {
                icon = NavigationIcons[index];
            }
            catch(ArgumentOutOfRangeException)
            {
                icon = null;
            }

            return icon;
        }

        /// <summary>
        /// Callable from any thread. It runs the private overload directly when already on the
        /// icon's dispatcher thread, and otherwise blocks on Dispatcher.Invoke. An unknown page
        /// yields false on either branch, because the null-conditional result is not true.
        /// </summary>
        public bool UpdatePageStatus(PageId pageId, PageState pageState)
        {
            bool result = false;

            var icon = GetIcon(pageId);

            if (icon?.Dispatcher.CheckAccess() == true)
            {
                result = UpdatePageStatus(icon, pageId, pageState);
            }
            else
            {
                result = icon?.Dispatcher.Invoke(() => UpdatePageStatus(icon, pageId, pageState)) == true;
            }

            return result;
        }

        /// <summary>
        /// Order matters. The farthest index is raised first so the icon loop reveals states up to
        /// it. The current icon then overrides the loop's values with InProgress and a disabled
        /// command. Images are built last, from the final states. An unknown page gives index -1
        /// and never raises the farthest index.
        /// </summary>
        public void UpdateSelection(PageId pageId)
        {
            var currentIconIndex = GetIconIndex(pageId);
            if (farthestVisitedPageIndex < currentIconIndex)
            {
                farthestVisitedPageIndex = currentIconIndex;
            }

            UpdateAllNavigationIcons(pageId);
            UpdateCurrentNavigationIcon(pageId);
            UpdateAllNavigationItemsImages();
        }


        //  Action callbacks for button click events
        private void CallbackApply()
        {
            mediator.NotifyColleagues(MediatorMessage.ApplyCommand);
        }

        private void CallbackBack()
        {
            // Back applies the current page only when its state is Complete. Otherwise, including
            // when no icon is current, it skips back.
            var message = currentNavigationIcon?.PageState == PageState.Complete
                ? MediatorMessage.ApplyBackCommand
                : MediatorMessage.SkipBackCommand;
            mediator.NotifyColleagues(message);
        }

        private void CallbackExit()
        {
            mediator.NotifyColleagues(MediatorMessage.ApplyToCommand, PageId.Exit);
        }

        private void CallbackExport()
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
            {
                Function = SysMonFunction.FinalPageExportConfiguration
            });

            mediator.NotifyColleagues(MediatorMessage.ExportConfigOpen);

        }

        private void CallbackHome()
        {
            mediator.NotifyColleagues(MediatorMessage.HomeCommand);
        }

        private void CallbackNavigationItemClick(NavigationIcon icon)
        {
            bool isInactive = icon?.NavigationIconState == NavigationIconState.Inactive;
            bool isComplete = currentNavigationIcon?.PageState == PageState.Complete;

            // Applies when the target is Inactive or the current page is Complete, otherwise
            // skips. A null icon sends a null page id. Example: current page Complete and target
            // Finished gives ApplyToCommand.
            MediatorMessage message = isInactive | isComplete
                ? MediatorMessage.ApplyToCommand
                : MediatorMessage.SkipToCommand;

            mediator.NotifyColleagues(message, icon?.NavigationPageId);
        }

        private void CallbackSkip()
        {
            mediator.NotifyColleagues(MediatorMessage.SkipCommand);
        }


        //  Internal helpers
        private void ConfigureButtons()
        {
            HomeButton = new NavigationButtonViewModel(Resources.Common_Button_Home, ButtonIconStartPath, CallbackHome, true);

            BackButton = new NavigationButtonViewModel(
                Resources.Common_Button_Back,
                ButtonIconBackPath,
                CallbackBack,
                true);

            ExitButton = new NavigationButtonViewModel(
                Resources.Common_Button_Exit,
                ButtonIconDoorPath,
                CallbackExit,
                true);

            ApplyButton = new NavigationButtonViewModel(
                Resources.Common_Button_ApplyAndContinue,
                ButtonIconNextPath,
                CallbackApply,
                true);

            // Continue shows the same next icon as Apply but calls CallbackSkip, so it posts
            // SkipCommand rather than ApplyCommand.
            ContinueButton = new NavigationButtonViewModel(
                Resources.Common_Button_Continue,
                ButtonIconNextPath,
                CallbackSkip,
                true);

            ExportButton = new NavigationButtonViewModel(
                Resources.Common_Button_Export,
                ButtonIconExportPath,
                CallbackExport,
                true);

            SkipButton = new NavigationButtonViewModel(
                Resources.Common_Button_Skip,
                ButtonIconSkipPath,
                CallbackSkip,
                true);
        }

        private NavigationIcon GetIcon(PageId pageId)
        {
            return NavigationIcons.Find(icon => icon.NavigationPageId == pageId);
        }

        private void SetNavigationIconImage(NavigationIcon icon)
        {
            // convert and build images' path, e.g.: ".../Navigation/ic_network_progress.svg"
            if (NavigationIconPathPages.TryGetValue(icon.NavigationPageId, out var iconName) &&
                NavigationIconItemStates.TryGetValue(icon.NavigationIconState, out string itemState))
            {
                // The path is replaced only when both lookups succeed, so an unmapped page or
                // state keeps its previous IconPath.
                icon.IconPath = AssetsFolderPath + NavigationFolder + NavigationIconPathPrefix + iconName + itemState + NavigationIconPathFileExtension;
            }
        }

        private void UpdateAllNavigationIcons(PageId currentPageId)
        {
            // Example for current index 1: icon 0 becomes visited and Finished, icons up to index
            // 2 are clickable, and later ones only if Finished. An unknown page (-1) marks nothing
            // visited and, among icons not Finished, enables only index 0.
            var currentIconIndex = GetIconIndex(currentPageId);
            //  handle navigation icons next to the current page
            for (var i = 0; i < NavigationIcons.Count; i++)
            {
                var icon = NavigationIcons[i];
                // Icons before the current one always become visited and Finished. From the
                // current one on, only the previously current InProgress icon drops to Finished,
                // so going back leaves later pages Finished.
                if (i < currentIconIndex)
                {
                    icon.IsIconVisited = true;
                    icon.NavigationIconState = NavigationIconState.Finished;
                }
                else if (icon.NavigationIconState == NavigationIconState.InProgress)
                {
                    icon.NavigationIconState = NavigationIconState.Finished;
                }

                // Reveals every icon before the farthest index, and the farthest icon itself only
                // while the user stands earlier than it. Example: farthest 2 with current 0
                // reveals icons 0 to 2. Farthest 2 with current 2 reveals only 0 and 1, and icon 2
                // keeps its own state.
                if (i < farthestVisitedPageIndex ||
                    (i == farthestVisitedPageIndex && currentIconIndex < i))
                {
                    // Reset page state - shows available selection but keeps the page unvisited.
                    icon.PageState = icon.HiddenPageState;
                }

                // prevent jumping more than one page
                icon.IsCommandEnabled = icon.NavigationIconState == NavigationIconState.Finished || i <= currentIconIndex + 1;
            }
        }

        private void UpdateAllNavigationItemsImages()
        {
            // Runs after states are final. A visited icon marks its predecessor IsNextIconVisited,
            // which this class only ever sets to true and never clears.
            for (var i = 0; i < NavigationIcons.Count; i++)
            {
                var icon = NavigationIcons[i];
                SetNavigationIconImage(icon);
                // if icon is visited then indicate it on previous icon
                if (i != 0 && icon.IsIconVisited)
                {
                    NavigationIcons[i - 1].IsNextIconVisited = true;
                }
            }
        }

        private void UpdateCurrentNavigationIcon(PageId currentPageId)
        {
            // Called after UpdateAllNavigationIcons so the InProgress state and disabled command
            // override the loop's values for the current icon.
            currentNavigationIcon = GetIcon(currentPageId);
            if (currentNavigationIcon != null)
            {
                currentNavigationIcon.NavigationIconState = NavigationIconState.InProgress;
                currentNavigationIcon.IsIconVisited = true;
                currentNavigationIcon.IsCommandEnabled = false;
            }
        }

        private bool UpdatePageStatus(NavigationIcon icon, PageId pageId, PageState pageState)
        {
            var result = false;

            // Compares against the shown PageState, not the hidden one. A repeated report for an
            // unrevealed icon therefore still returns true and rewrites the hidden state.
            if (icon != null && icon.PageState != pageState)
            {
                icon.HiddenPageState = pageState;

                var index = GetIconIndex(pageId);
                // Icons past the farthest visited index keep their shown state until
                // UpdateSelection reaches them and copies the hidden one.
                if (index <= farthestVisitedPageIndex)
                {
                    icon.PageState = pageState;
                }

                result = true;
            }

            return result;
        }
    }
}
