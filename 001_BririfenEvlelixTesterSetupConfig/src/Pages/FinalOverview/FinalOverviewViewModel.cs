/*
 * Builds the text and visibility state for the final overview page, which summarizes the network,
 * online update, start key and VCI setup pages. The constructor creates one sub-view-model per
 * area and sets their visibility once from the application mode and a settings flag. After that,
 * the Set methods are called from outside to replace each area's Information text. The two layout
 * visibilities are recomputed from the stored mode on every read. The bottom-row values are
 * assigned only in the constructor.
 */
using System;
using System.Net;
using System.Text;
using System.Windows;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    internal class FinalOverviewViewModel : ViewModel
    {
        /// <summary>
        /// Read at construction for the item visibilities, and again each time a layout visibility
        /// property is read.
        /// </summary>
        private readonly ConfigAssistMode applicationMode;

        public FinalOverviewViewModel(
            IBackendServerAvailabilityManager backendServerManager,
            IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            ConfigAssistMode applicationMode)
        {
            this.applicationMode = applicationMode;
            // Only the network summary takes services. The other three summaries come from
            // property initializers, which run before this body, so they already exist here.
            OverviewNetworkViewModel = new OverviewNetworkViewModel(backendServerManager, mediator, messageBoxService);

            // Must run after applicationMode is assigned, because it reads the mode. It sets every
            // visibility value that stays fixed afterwards.
            SetUniversalViewModelVisibilities();
        }

        /// <summary>
        /// IconPageId ties each item to its setup page. Its Information and IconPageState are
        /// filled in later by the Set methods and by whoever sets the icon state.
        /// </summary>
        public OverviewUniversalViewModel OverviewOnlineUpdateViewModel { get; } =
            new OverviewUniversalViewModel { IconPageId = PageId.OnlineUpdate };

        public OverviewUniversalViewModel OverviewStartKeyViewModel { get; } =
            new OverviewUniversalViewModel { IconPageId = PageId.StartKey };

        public OverviewUniversalViewModel OverviewVciViewModel { get; } =
            new OverviewUniversalViewModel { IconPageId = PageId.Vci };

        /// <summary>
        /// One star takes the remaining height of the grid row. Zero collapses the row together
        /// with BottomRowVisibility.
        /// </summary>
        public GridLength BottomRowHeight { get; private set; }

        public Visibility BottomRowVisibility { get; private set; }

        /// <summary>
        /// Exactly one of the two layouts is visible for any mode, because this property and
        /// LayoutXdPadVisibility use opposite results of the same test.
        /// </summary>
        public Visibility LayoutOpenShellVisibility =>
            applicationMode.IsXdPadExcludingRecovery() ? Visibility.Collapsed : Visibility.Visible;

        public Visibility LayoutXdPadVisibility =>
            applicationMode.IsXdPadExcludingRecovery() ? Visibility.Visible : Visibility.Collapsed;

        public OverviewNetworkViewModel OverviewNetworkViewModel { get; }

        public void SetOnlineUpdateInformation(bool isOnlinepdateEnabled, string onlineUpdateAddress)
        {
            var stringBuilder = new StringBuilder(Resources.FinalOverview_XentryUpdateService);
            stringBuilder.Append("\t");

            if (isOnlinepdateEnabled)
            {
                var statusText = string.Equals(onlineUpdateAddress, IPAddress.Loopback.ToString())
                    ? Resources.FinalOverview_XentryUpdateServiceLight
                    : Resources.FinalOverview_XentryUpdateServiceActive;

                stringBuilder.AppendLine(statusText);
                stringBuilder.Append(Resources.FinalOverview_RetailDataStorage);
                stringBuilder.Append("\t");
                stringBuilder.Append(onlineUpdateAddress);
            }
            else
            {
                stringBuilder.Append(Resources.FinalOverview_XentryUpdateServiceNotActive);
            }

            OverviewOnlineUpdateViewModel.Information = stringBuilder.ToString();
        }

        public void SetStartKeyValidity(string startKeyStartDate, string startKeyEndDate)
        {
            // Both dates must be non-empty to fill the {0} and {1} slots of the validity format.
            // If either one is missing, the whole line falls back to the no-start-key text.
            OverviewStartKeyViewModel.Information = !string.IsNullOrEmpty(startKeyStartDate)
                                                          && !string.IsNullOrEmpty(startKeyEndDate)
                ? string.Format(Resources.FinalOverview_Validity, startKeyStartDate, startKeyEndDate)
                : Resources.FinalOverview_ValidityNoStartKey;
        }

        /// <summary>
        /// The serial is appended verbatim after the label and a tab. The caller passes a dash when
        /// there is no serial.
        /// </summary>
        public void SetVciSerialNumber(string serialNumber)
        {
            var stringBuilder = new StringBuilder(Resources.FinalOverview_SerialNumber);
            stringBuilder.Append("\t");
            stringBuilder.Append(serialNumber);

            OverviewVciViewModel.Information = stringBuilder.ToString();
        }

        private void SetUniversalViewModelVisibilities()
        {
            // The settings flag is read only once, so a later change to it does not affect an
            // overview that already exists.
            OverviewOnlineUpdateViewModel.Visibility =
                Settings.Default.OnlineUpdate_PageAvailable ? Visibility.Visible : Visibility.Collapsed;
            OverviewVciViewModel.Visibility = applicationMode.IsXdVci() ? Visibility.Visible : Visibility.Collapsed;

            // Only this mode hides the start key item and collapses the bottom row to zero height.
            // Every other mode shows both and gives the row star height.
            if (applicationMode == ConfigAssistMode.OpenShellWithoutRelease)
            {
                OverviewStartKeyViewModel.Visibility = Visibility.Collapsed;
                BottomRowVisibility = Visibility.Collapsed;
                BottomRowHeight = new GridLength(0);
            }
            else
            {
                OverviewStartKeyViewModel.Visibility = Visibility.Visible;
                BottomRowVisibility = Visibility.Visible;
                BottomRowHeight = new GridLength(1, GridUnitType.Star);
            }
        }
    }
}
