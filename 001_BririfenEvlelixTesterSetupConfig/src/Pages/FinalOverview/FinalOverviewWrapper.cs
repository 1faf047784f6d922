/*
 * Adapts the final overview page to the ISetupPage<Config> contract that the setup navigation
 * drives. It is a read-only summary: ExportConfig contributes nothing, and Save, Skip and Close do
 * nothing. Data reaches the view model in three ways. ImportConfig pushes the network and VCI
 * sections. UpdatePageInformation pulls states, dates and the address from the other page objects.
 * Mediator navigation-status messages update a single icon state at a time. The constructor
 * subscribes to the mediator and creates the view and view model, so the page is ready before any
 * of these calls arrive.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public class FinalOverviewWrapper : ISetupPage<Config>
    {
        /// <summary>
        /// Shown in place of the serial when the VCI reports the NoSerialNumber value.
        /// </summary>
        private const string EmptyVciSerialNumberString = "-";
        private static readonly ILog Logger = LogManager.GetLogger<FinalOverviewWrapper>();
        private readonly IMediator<MediatorMessage> mediator;
        private readonly FinalOverviewPage view;
        private readonly FinalOverviewViewModel viewModel;

        public FinalOverviewWrapper(
            IBackendServerAvailabilityManager backendServerManager,
            IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            ConfigAssistMode applicationMode)
        {
            this.mediator = mediator;

            // Invoke runs the registration synchronously on the UI thread, so it has completed
            // before the constructor continues, whichever thread builds the wrapper.
            Application.Current.Dispatcher.Invoke(
                () =>
                    {
                        this.mediator.Register<NavigationOptions>(MediatorMessage.UpdateNavigationStatus, UpdatedPageState);
                    });

            view = new FinalOverviewPage();
            viewModel = new FinalOverviewViewModel(backendServerManager, mediator, messageBoxService, applicationMode);
            // Binds the XAML page to the view model. All later updates go through viewModel and
            // reach the page by data binding.
            view.DataContext = viewModel;
        }

        /// <summary>
        /// Navigation in both directions is always allowed, and the state is always Info. IsChanged
        /// has no setter, so it stays false.
        /// </summary>
        public bool BackwardAllowed { get; } = true;

        public bool ForwardAllowed { get; } = true;

        public PageId Id { get; } = PageId.FinalOverview;

        public bool IsChanged { get; }

        public Page PageView => view;

        public PageState PageState { get; } = PageState.Info;

        public void Close()
        {
            // no backend functionality
        }

        /// <summary>
        /// The summary page adds no settings of its own to the exported configuration.
        /// </summary>
        public Config ExportConfig()
        {
            return null;
        }

        public void ImportConfig(Config configuration)
        {
            // A null configuration is logged and otherwise ignored, so whatever the overview
            // already shows stays in place.
            if (configuration == null)
            {
                Logger.Error("Importing Config failed. Config object equals null.");
                return;
            }

            // The two sections are imported independently, so a null network section does not
            // prevent the VCI serial from being shown.
            ImportNetwork(configuration.Network);
            ImportVci(configuration.Vci);
        }

        /// <summary>
        /// Enables skip and apply whatever the direction. The tuple carries two true flags and this
        /// page's id.
        /// </summary>
        public void Init(Direction direction)
        {
            mediator.NotifyColleagues(
                MediatorMessage.SetSkipAndApplyButtonsEnabled,
                (true, true, PageId.FinalOverview));
        }

        public void InitOnce()
        {
            // The first display goes through the same path as any later Init, with
            // Direction.Start.
            Init(Direction.Start);
        }

        public void Save(bool throwError)
        {
            // no functionality needed
        }

        public void Skip()
        {
            // no functionality needed
        }

        public void TryToSkip()
        {
            // no functionality needed
        }

        /// <summary>
        /// Refreshes all four icons first. After that, the start key dates and the online update
        /// text are rebuilt, but only for pages that are present in the dictionary.
        /// </summary>
        public void UpdatePageInformation(IDictionary<PageId, ISetupPage> pages)
        {
            viewModel.OverviewNetworkViewModel.NetworkPageState = GetPageStateIfAvailable(pages, PageId.Network);
            viewModel.OverviewOnlineUpdateViewModel.IconPageState = GetPageStateIfAvailable(pages, PageId.OnlineUpdate);
            viewModel.OverviewStartKeyViewModel.IconPageState = GetPageStateIfAvailable(pages, PageId.StartKey);
            viewModel.OverviewVciViewModel.IconPageState = GetPageStateIfAvailable(pages, PageId.Vci);

            if (pages.TryGetValue(PageId.StartKey, out var startKeyPage))
            {
                SetStartKeyValidityDates(startKeyPage);
            }

            if (pages.TryGetValue(PageId.OnlineUpdate, out var onlineUpdatePage))
            {
                SetOnlineUpdateAddress(onlineUpdatePage);
            }
        }

        /// <summary>
        /// A page missing from the dictionary shows as Init. For example, with no Vci entry, the
        /// VCI icon gets PageState.Init.
        /// </summary>
        private PageState GetPageStateIfAvailable(IDictionary<PageId, ISetupPage> pages, PageId pageId)
        {
            var pageState = PageState.Init;
            if (pages.TryGetValue(pageId, out var setupPage))
            {
                pageState = setupPage.PageState;
            }

            return pageState;
        }

        private void ImportNetwork(ConfigNetwork network)
        {
            if (network == null)
            {
                Logger.Error("Importing Config Network failed. ConfigNetwork object equals null.");
                return;
            }

            viewModel.OverviewNetworkViewModel.ImportNetworkProxy(network.Proxy);
            viewModel.OverviewNetworkViewModel.ImportNetworkLan(network.Local);
            viewModel.OverviewNetworkViewModel.ImportNetworkWlan(network.Wifi);
        }

        private void ImportVci(ConfigVci vci)
        {
            if (vci == null)
            {
                Logger.Error("Importing Config VCI failed. ConfigVci object equals null.");
                return;
            }

            // The sentinel check comes first. Any other serial is shown through its ToString form.
            var sn = vci.SerialNumber == Vci.VciModel.NoSerialNumber ? EmptyVciSerialNumberString : vci.SerialNumber.ToString();
            viewModel.SetVciSerialNumber(sn);
        }

        private void SetOnlineUpdateAddress(ISetupPage setupPage)
        {
            // The concrete OnlineUpdateWrapper type is needed to reach its model. Any other
            // ISetupPage under this id is logged and leaves the previous text unchanged. Every
            // XusMode except Deactivated counts as enabled.
            if (setupPage is OnlineUpdateWrapper onlineUpdateWrapper)
            {
                viewModel.SetOnlineUpdateInformation(
                    onlineUpdateWrapper.ViewModel.Model.XusMode != OnlineUpdate.Enumerations.XusMode.Deactivated,
                    onlineUpdateWrapper.ViewModel.Model.RdsAddress);
            }
            else
            {
                Logger.Error("FinalOverview updating OnlineUpdate information failed.");
            }
        }

        private void SetStartKeyValidityDates(ISetupPage setupPage)
        {
            if (setupPage is StartKeyWrapper startKeyWrapper)
            {
                // ToShortDateString formats with the current culture. A missing date becomes an
                // empty string, which makes SetStartKeyValidity show the no-start-key text even
                // when the other date exists.
                var startDate = startKeyWrapper.ViewModel.StartDate.HasValue
                    ? startKeyWrapper.ViewModel.StartDate.Value.ToShortDateString()
                    : string.Empty;
                var endDate = startKeyWrapper.ViewModel.ExpirationDate.HasValue
                    ? startKeyWrapper.ViewModel.ExpirationDate.Value.ToShortDateString()
                    : string.Empty;
                viewModel.SetStartKeyValidity(startDate, endDate);
            }
            else
            {
                Logger.Error("FinalOverview updating StartKey information failed.");
            }
        }

        /// <summary>
        /// Handles mediator navigation-status messages for the four summarized pages. Other page
        /// ids are ignored. Only the icon state changes here, and the date and address texts wait
        /// for the next UpdatePageInformation.
        /// </summary>
        private void UpdatedPageState(NavigationOptions options)
        {
            switch (options.PageId)
            {
                case PageId.Network:
                    viewModel.OverviewNetworkViewModel.NetworkPageState = options.PageState;
                    break;

                case PageId.StartKey:
                    viewModel.OverviewStartKeyViewModel.IconPageState = options.PageState;
                    break;

                case PageId.OnlineUpdate:
                    viewModel.OverviewOnlineUpdateViewModel.IconPageState = options.PageState;
                    break;

                case PageId.Vci:
                    viewModel.OverviewVciViewModel.IconPageState = options.PageState;
                    break;
            }
        }
    }
}
