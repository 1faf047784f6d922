/*
 * Adapts VehicleNetworkViewModel to the ISetupPage contract. It owns the page view, binds it to
 * the view model, and forwards navigation, save, import and export calls to that view model.
 * Status flows outward through the mediator: reading PageState publishes the navigation status,
 * and Init or any view model property change enables the Skip and Apply buttons. InitOnce makes
 * sure the sub-pages are loaded before a configuration is imported or exported.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Navigation;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork
{
    public class VehicleNetworkWrapper : ISetupPage<ConfigVehicleNetwork>
    {
        private static readonly ILog Logger = LogManager.GetLogger<VehicleNetworkWrapper>();

        private readonly IMediator<MediatorMessage> mediator;
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Set at the end of Init whichever direction is passed, so after a Forward or Backward
        /// call InitOnce no longer triggers ViewModel.Init.
        /// </summary>
        private bool isInitDone;
        private readonly VehicleNetworkPage vehicleNetworkPage = new VehicleNetworkPage();

        public VehicleNetworkWrapper(IMediator<MediatorMessage> mediator, 
            IMessageBoxService messageBoxService,
            IVehicleNetworkService vehicleNetworkService, 
            IInterfaceSettingsFactory interfaceSettingsFactory,
            IProxySettingsFactory proxySettingsFactory, ConfigAssistMode applicationMode,
            IVehicleNetworkTestingService vehicleNetworkTestingService)
        {
            Logger.Trace(MethodBase.GetCurrentMethod()?.Name ?? "");
            ApplicationMode = applicationMode;
            this.messageBoxService = messageBoxService;
            ViewModel = new VehicleNetworkViewModel(messageBoxService,
                vehicleNetworkService,
                interfaceSettingsFactory,
                proxySettingsFactory, vehicleNetworkTestingService, mediator, applicationMode);
            // Configure already navigates the page's frame to the extended page. The
            // PropertyChanged subscription comes later, so the change raised here does not reach
            // OnViewModelPropertyChanged.
            ViewModel.Configure(vehicleNetworkPage.mainFrame.NavigationService);
            vehicleNetworkPage.DataContext = ViewModel;
            this.mediator = mediator;
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        public ConfigAssistMode ApplicationMode { get; }
        public bool BackwardAllowed
        {
            get => ViewModel.NavigationBackwardAllowed;
        }
        public bool ForwardAllowed
        {
            get => ViewModel.NavigationForwardAllowed;
        }

        public PageId Id => PageId.VehicleNetwork;

        public bool IsChanged
        {
            get => ViewModel.ConfigurationChanged;
        }

        public PageState PageState
        {
            // Reading this has a side effect: each read sends UpdateNavigationStatus with the
            // current state to the mediator.
            get => GetVehicleNetworkPageState();
        }

        public Page PageView => vehicleNetworkPage;

        private VehicleNetworkViewModel ViewModel { get; }
        public void Close()
        {
        }

        public ConfigVehicleNetwork ExportConfig()
        {
            InitOnce();
            return ViewModel.Export();
        }

        public void ImportConfig(ConfigVehicleNetwork configuration)
        {
            Logger.Trace(MethodBase.GetCurrentMethod()?.Name ?? "");
            // A null configuration is ignored before InitOnce, so it neither loads nor changes any
            // page.
            if (configuration == null)
                return;
            InitOnce();
            ViewModel.Import(configuration);
        }

        public void Init(Direction direction)
        {
            // Forward and Backward only move between the inner sub-tabs. Any other direction, such
            // as Start, reloads pages through ViewModel.Init.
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

            if (isInitDone == false)
            {
                isInitDone = true;
            }
            SetSkipAndApplyButtonEnabled();
        }

        public void InitOnce()
        {
            if (isInitDone) return;
            Init(Direction.Start);
        }

        public void Save(bool throwError)
        {
            Logger.Trace(MethodBase.GetCurrentMethod()?.Name ?? "");
            try
            {
                ViewModel.Save();
            }
            catch (VehicleNetworkException ex)
            {
                // With throwError set, VehicleNetworkException goes to the caller; otherwise it is
                // shown to the user and swallowed. Other exception types always propagate.
                if (throwError)
                {
                    throw;
                }

                messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }
        }

        public void Skip()
        {
            // Uses the Start path, so after the first load only the visible sub-page is reloaded
            // from its source.
            Init(Direction.Start);
        }

        public void TryToSkip()
        {
            ViewModel.TryToSkip();
        }

        private PageState GetVehicleNetworkPageState()
        {
            Logger.Trace(MethodBase.GetCurrentMethod()?.Name ?? "");
            var pageState = ViewModel.VehicleNetworkPageState;
            var navigationOptions = new NavigationOptions(ApplicationMode) {PageId = PageId.VehicleNetwork, PageState = pageState };
            mediator.NotifyColleagues(MediatorMessage.UpdateNavigationStatus, navigationOptions);
            return pageState;
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the view model, including tab switches, enables both Skip and
            // Apply.
            SetNavigationButtons(isSkipButtonEnabled: true, isApplyButtonEnabled: true);
        }

        private void SetNavigationButtons(bool isSkipButtonEnabled, bool isApplyButtonEnabled)
        {
            // The payload is a tuple of skip flag, apply flag and page id, so receivers can tell
            // which page the flags belong to.
            mediator.NotifyColleagues(MediatorMessage.SetSkipAndApplyButtonsEnabled, 
                (isSkipButtonEnabled, isApplyButtonEnabled, PageId.VehicleNetwork));
        }

        private void SetSkipAndApplyButtonEnabled()
        {
            SetNavigationButtons(isSkipButtonEnabled: true, isApplyButtonEnabled: true);
        }
    }
}
