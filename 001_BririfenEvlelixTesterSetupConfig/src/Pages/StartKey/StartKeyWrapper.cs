using System;
using System.ComponentModel;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey
{
    /// <summary>
    /// Represents the StartKeyPage info displayed on the UI.
    /// </summary>
    public class StartKeyWrapper : ISetupPage<ConfigStartKey>
    {
        private const int AdditionalWaitTimeInSeconds = 10;
        private readonly ConfigAssistMode configAssistMode;
        private readonly IMediator<MediatorMessage> mediator;
        private readonly IUserSettingsService userSettingsService;
        private readonly StartKeyPage view;
        private bool isInitDone;
        private PageState pageState;

        public StartKeyWrapper(IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, IUserSettingsService userSettingsService, IDiagnosisApiWrapper diagnosisApiWrapper, IPlatformApiWrapper platformApiWrapper, INetworkApiWrapper networkApiWrapper, ConfigAssistMode configAssistMode, IStartKeyUserFeedbackService startKeyUserFeedbackService)
        {
            this.mediator = mediator;
            this.userSettingsService = userSettingsService;
            this.configAssistMode = configAssistMode;

            view = new StartKeyPage();

            var model = new StartKeyPageModel(new StartKeyHelper(diagnosisApiWrapper, platformApiWrapper), mediator, diagnosisApiWrapper, platformApiWrapper, networkApiWrapper, configAssistMode);
            ViewModel = new StartKeyPageViewModel(model, messageBoxService, platformApiWrapper, configAssistMode, startKeyUserFeedbackService);

            view.DataContext = ViewModel;
            PageState = PageState.Init;

            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Gets a value indicating whether the backward operation to the preceding page is allowed or not.
        /// </summary>
        public bool BackwardAllowed => true;

        /// <summary>
        /// Gets a value indicating whether the forward operation to the subsequent page is allowed or not.
        /// </summary>
        public bool ForwardAllowed => true;

        /// <summary>
        /// Gets the view id.
        /// </summary>
        public PageId Id => PageId.StartKey;

        /// <summary>
        /// Gets a value indicating whether the view model has been changed.
        /// </summary>
        public bool IsChanged => false;

        /// <summary>
        /// Gets the state of StartKeyPage.
        /// </summary>
        public PageState PageState
        {
            get
            {
                GetStartKeyPageState();

                return pageState;
            }

            private set => pageState = value;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        public Page PageView => view;

        internal StartKeyPageViewModel ViewModel { get; }

        private bool NeedLicenseRequest => ViewModel.StateInternet != CheckConnectionState.Success || ViewModel.StateKeyServer != CheckConnectionState.Success || ViewModel.StateTestStartKey != CheckConnectionState.Success || !(ViewModel.StartKeyCheckState == CheckState.Ok);

        /// <summary>
        /// Represents the close action.
        /// </summary>
        public void Close()
        {
            // Not necessary for this class
        }

        /// <summary>
        /// Creates a ConfigurationTypes object which represents the configuration of StartKeyPage that can be serialized.
        /// </summary>
        /// <returns>The ConfigurationTypes object.</returns>
        public ConfigStartKey ExportConfig()
        {
            InitOnce();

            return new ConfigStartKey { HardwareId = ViewModel.HardwareId, AppId = ViewModel.AppId, Key = ViewModel.StartKey };
        }

        /// <summary>
        /// Imports the specified ConfigurationTypes object into this object.
        /// </summary>
        /// <param name="configuration">The ConfigurationTypes object.</param>
        public void ImportConfig(ConfigStartKey configuration)
        {
            if (configuration != null)
            {
                ViewModel.LoadIds();

                if (!string.IsNullOrEmpty(configuration.HardwareId) &&
                    !string.IsNullOrEmpty(configuration.AppId) &&
                    !string.IsNullOrEmpty(configuration.Key) &&
                    configuration.HardwareId.Equals(ViewModel.HardwareId, StringComparison.Ordinal) &&
                    configuration.AppId.Equals(ViewModel.AppId, StringComparison.Ordinal))
                {
                    ViewModel.Model.HandleManualStartKeyInput(configuration.Key);
                }

                Save(true);
            }
        }

        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <remarks>
        /// This method is used for online and offline licensing.
        /// </remarks>
        public void Init(Direction direction)
        {
            ViewModel.Model.SetSkipAndApplyButtonEnabled();

            if (NeedLicenseRequest)
            {
                ViewModel.Init();
            }

            isInitDone = true;
        }

        /// <summary>
        /// Represents the init action.
        /// </summary>
        public void InitOnce()
        {
            if (!isInitDone)
            {
                Init(Direction.Start);
            }
        }

        /// <summary>
        /// Represents the save output action.
        /// </summary>
        /// <param name="throwError">Indicates whether to throw an error.</param>
        public void Save(bool throwError)
        {
            _ = ViewModel.WaitHandle.WaitOne(TimeSpan.FromSeconds(Settings.Default.StartKey_Timeout_Seconds + AdditionalWaitTimeInSeconds));

            // if not 'Ok' i.e. 'Error' state
            if (ViewModel.StartKeyCheckState != CheckState.Ok && throwError)
            {
                var commentText = configAssistMode.IsOpenShell() ? Localization.Resources.StartKey_Error_StartKey_NotFound_Comment_OpenShell : configAssistMode == ConfigAssistMode.XdPad2WithXdVci ? Localization.Resources.StartKey_Error_StartKey_NotFound_Comment_Kit4 : Localization.Resources.StartKey_Error_StartKey_NotFound_Comment;

                throw new StartKeyException(Localization.Resources.Common_Error, Localization.Resources.StartKey_Error_StartKey_NotFound, commentText, ErrorCode.StartKey_Invalid_Or_NotSet);
            }
        }

        /// <summary>
        /// Skips the page.
        /// </summary>
        public void Skip()
        {
            Init(Direction.Start);
        }

        /// <summary>
        /// Represents the try to skip action.
        /// </summary>
        public void TryToSkip()
        {
            if (!userSettingsService.CurrentData.IsAlwaysAllowedToSkipStartKeyVci)
            {
                ViewModel.TryToSkip();
            }
        }

        /// <summary>
        /// Gets the state of the StartKeyPage.
        /// </summary>
        private void GetStartKeyPageState()
        {
            pageState = ViewModel.StartKeyCheckState == CheckState.Ok ? PageState.Complete : PageState.Error;

            var options = new NavigationOptions(configAssistMode)
            {
                PageId = PageId.StartKey,
                PageState = pageState,
            };

            mediator.NotifyColleagues(MediatorMessage.UpdateNavigationStatus, options);
        }

        /// <summary>
        /// Called when view model properties changed.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event args.</param>
        private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ViewModel.StartKeyCheckState), StringComparison.Ordinal))
            {
                GetStartKeyPageState();
            }
        }
    }
}
