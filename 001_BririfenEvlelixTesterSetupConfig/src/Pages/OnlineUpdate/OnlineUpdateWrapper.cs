/*
 * Adapts the online-update page to the setup wizard's ISetupPage contract. It builds the model,
 * view model and WPF page, binds them, and hands lifecycle calls to the view model. Reading
 * PageState computes the page state and also sends it to the mediator as UpdateNavigationStatus,
 * and the same broadcast runs when XusMode or either connection state changes. ImportConfig
 * applies a configuration and saves it with errors enabled, and Save swallows SetupException
 * unless throwError is set.
 */
using System.Windows.Controls;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate
{
    public class OnlineUpdateWrapper : ISetupPage<ConfigOnlineUpdate>
    {
        private readonly IMediator<MediatorMessage> mediator;
        private readonly OnlineUpdatePage onlineUpdatePage;
        private readonly IUserSettingsService userSettingsService;

        public OnlineUpdateWrapper(IXusService xusService, IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, IUserSettingsService userSettingsService,
                                    IConfigAssistServiceHelper configAssistServiceHelper, IOnlineUpdateConfigManager onlineUpdateConfigManager, ConfigAssistMode applicationMode, IConfigService configService, IVehicleNetworkService vehicleNetworkService)
        {
            this.mediator = mediator;
            this.userSettingsService = userSettingsService;
            this.ApplicationMode = applicationMode;
            this.onlineUpdatePage = new OnlineUpdatePage();

            // The model is created here and shared by the view model and both handlers below. It
            // receives every injected service except the mediator and the application mode.
            ViewModel = new OnlineUpdateViewModel(new OnlineUpdateModel(xusService, userSettingsService, configAssistServiceHelper, onlineUpdateConfigManager, messageBoxService, configService, vehicleNetworkService), mediator, messageBoxService, applicationMode);

            this.onlineUpdatePage.DataContext = ViewModel;

            // Two subscriptions are needed: the view model raises the connection states again,
            // while XusMode is watched on the model itself, so each relevant change is broadcast
            // once.
            ViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
            ViewModel.Model.PropertyChanged += this.OnModelPropertyChanged;
        }

        public ConfigAssistMode ApplicationMode { get; }

        public bool BackwardAllowed => true;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.OnlineUpdate;

        public bool IsChanged => this.ViewModel.Model.ConfigurationChanged;

        /// <summary>
        /// Reading this property has a side effect, because every read sends UpdateNavigationStatus
        /// through the mediator.
        /// </summary>
        public PageState PageState => GetOnlineUpdatePageState();

        public Page PageView => this.onlineUpdatePage;

        internal OnlineUpdateViewModel ViewModel { get; }

        public void Close()
        {
        }

        /// <summary>
        /// InitOnce runs on every export, so LoadConfiguration is repeated before each
        /// ExportConfig.
        /// </summary>
        public ConfigOnlineUpdate ExportConfig()
        {
            InitOnce();
            return ViewModel.Model.ExportConfig();
        }

        /// <summary>
        /// A null configuration is ignored. Otherwise the save runs with throwError true, so
        /// validation and connection failures reach the importer.
        /// </summary>
        public void ImportConfig(ConfigOnlineUpdate configuration)
        {
            if (configuration != null)
            {
                this.ViewModel.Model.ImportConfig(configuration);
                Save(true);
            }
        }

        /// <summary>
        /// The direction is not used; every entry re-initialises the same way.
        /// </summary>
        public void Init(Direction direction)
        {
            this.ViewModel.Init();
        }

        public void InitOnce()
        {
            this.ViewModel.Model.LoadConfiguration();
        }

        /// <summary>
        /// Only SetupException is filtered, and any other exception type propagates. With
        /// throwError false a SetupException is swallowed, and because the view model throws before
        /// Model.Save, the model stays unsaved.
        /// </summary>
        public void Save(bool throwError)
        {
            try
            {
                this.ViewModel.Save(throwError);
            }
            catch (SetupException)
            {
                if (throwError)
                {
                    throw;
                }
            }
        }

        public void Skip()
        {
            this.ViewModel.Skip();
        }

        /// <summary>
        /// Users with IsAlwaysAllowedToSkipNetworkOnlineUpdate skip at once; for everyone else the
        /// view model's TryToSkip throws.
        /// </summary>
        public void TryToSkip()
        {
            if (this.userSettingsService.CurrentData.IsAlwaysAllowedToSkipNetworkOnlineUpdate)
            {
                Skip();
            }
            else
            {
                this.ViewModel.TryToSkip();
            }
        }

        /// <summary>
        /// Computes the state once and sends it, with the application mode, before returning it, so
        /// the navigation and the caller see the same value.
        /// </summary>
        private PageState GetOnlineUpdatePageState()
        {
            var pageState = this.ViewModel.OnlineUpdatePageState;
            var navigationOptions = new NavigationOptions(this.ApplicationMode)
            {
                PageId = PageId.OnlineUpdate,
                PageState = pageState
            };

            this.mediator.NotifyColleagues(MediatorMessage.UpdateNavigationStatus, navigationOptions);
            return pageState;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "XusMode", System.StringComparison.OrdinalIgnoreCase))
            {
                GetOnlineUpdatePageState();
            }
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Uses an exact, case-sensitive comparison, unlike the view model's handler. This
            // matches because the view model raises exactly these names.
            if (string.Equals(e.PropertyName, "StateRetailDataStorage") || string.Equals(e.PropertyName, "StateBackend"))
            {
                GetOnlineUpdatePageState();
            }
        }
    }
}
