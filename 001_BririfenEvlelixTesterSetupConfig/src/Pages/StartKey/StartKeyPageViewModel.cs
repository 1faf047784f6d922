using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey
{
    /// <summary>
    /// ViewModel for StartKeyPage.
    /// </summary>
    /// <seealso cref="StartKeyPageModel"/>
    /// <seealso cref="StartKeyWrapper"/>
    /// <seealso cref="StartKeyPage"/>
    internal class StartKeyPageViewModel : ViewModel<StartKeyPageModel>
    {
        private readonly IMessageBoxService messageBoxService;
        private static readonly ILog Logger = LogManager.GetLogger<StartKeyPageViewModel>();

        public StartKeyPageViewModel(
            StartKeyPageModel model,
            IMessageBoxService messageBoxService,
            IPlatformApiWrapper platformApiWrapper,
            ConfigAssistMode applicationMode,
            IStartKeyUserFeedbackService startKeyUserFeedbackService)
        : base(model)
        {
            this.messageBoxService = messageBoxService;

            ApplicationMode = applicationMode;
            DeviceDataViewModel = new DeviceDataViewModel(model, messageBoxService, applicationMode, startKeyUserFeedbackService);
            OnPropertyChanged(nameof(DeviceDataViewModel));
            ImportStartKeyViewModel = new ImportStartKeyViewModel(model, messageBoxService);
            OnPropertyChanged(nameof(ImportStartKeyViewModel));
            OrderStartKeyViewModel = new OrderStartKeyViewModel(model, platformApiWrapper, applicationMode);
            OnPropertyChanged(nameof(OrderStartKeyViewModel));

            Model.PropertyChanged += OnModelPropertyChanged;
            model.UpdatedVisibleValues += OnModelUpdatedVisibleValues;
        }

        public string StartKey
        {
            get => Model.StartKey;
            set => Model.StartKey = value;
        }

        public string AppId => Model.AppId.ToString();

        /// <summary>
        /// Gets the application mode.
        /// </summary>
        /// <remarks>
        /// Note: Used in StartKeyPage.xaml.
        /// </remarks>
        public ConfigAssistMode ApplicationMode { get; }

        public DeviceDataViewModel DeviceDataViewModel { get; }

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        public DateTime? ExpirationDate => Model.ExpirationDate;

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        public string HardwareId => Model.HardwareId;

        /// <summary>
        /// Gets the import start key view model.
        /// </summary>
        /// <remarks>
        /// Note: Used in StartKeyPage.xaml.
        /// </remarks>
        public ImportStartKeyViewModel ImportStartKeyViewModel { get; }

        /// <summary>
        /// Gets the in progress state text.
        /// </summary>
        public string? InProgressStateText => Model.InProgressStateText;

        /// <summary>
        /// Gets the in progress state text with line breaks after each sentence.
        /// </summary>
        public string? InProgressStateTextWithLineBreak => InProgressStateText?.Replace(". ", "." + Environment.NewLine);

        public Visibility OnlineCheckVisiblity => Model.IsOnlineOptionAvailable ? Visibility.Visible : Visibility.Collapsed;

        public Visibility OrderStartKeyAddressVisibility => string.IsNullOrWhiteSpace(OrderStartKeyViewModel.OrderStartKeyAddress) ? Visibility.Collapsed : Visibility.Visible;

        public OrderStartKeyViewModel OrderStartKeyViewModel { get; }

        /// <summary>
        /// Gets the start date.
        /// </summary>
        public DateTime? StartDate => Model.StartDate;

        /// <summary>
        /// Gets the start key check state.
        /// </summary>
        public CheckState StartKeyCheckState => Model.StartKeyCheckState;

        /// <summary>
        /// Gets the overall state of the internet connection.
        /// </summary>
        public CheckConnectionState StateInternet => Model.StateInternet;

        /// <summary>
        /// Gets the overall state of the connection to the license server.
        /// </summary>
        public CheckConnectionState StateKeyServer => Model.StateKeyServer;

        /// <summary>
        /// Gets the state of setup start key.
        /// </summary>
        public CheckConnectionState StateTestStartKey => Model.StateTestStartKey;

        /// <summary>
        /// Gets the wait handle used in the StartKeyPage used for testing.
        /// </summary>
        /// <remarks>
        /// Note: Used in tests only.
        /// </remarks>
        public System.Threading.ManualResetEvent WaitHandle { get; } = new(true);

        /// <summary>
        /// Initializes the necessary methods for page to work async.
        /// </summary>
        public void Init()
        {
            Task.Run(async () =>
            {
                await LoadIdsAsync().ConfigureAwait(true);

                if (Settings.Default.StartKey_OnlineOptionAvailable)
                {
                    await ImportStartKeyViewModel.CheckStartKeyStatesAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
                else
                {
                    await ImportStartKeyViewModel.CheckStartKeyAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
            });

            OrderStartKeyViewModel.Init();
        }

        /// <summary>
        /// Method called to load app id and hardware id.
        /// </summary>
        public void LoadIds()
        {
            Model.LoadIds();
        }

        /// <summary>
        /// Method called to load app id and hardware id async.
        /// </summary>
        public async Task LoadIdsAsync()
        {
            try
            {
                await Task.Run(() => Model.LoadIds());
            }
            catch (SetupException exception)
            {
                Logger.Error($"{nameof(LoadIdsAsync)} failed. Cause: {exception.Message}", exception);
                messageBoxService.ShowErrorMessage(exception.Message, exception.Title, exception.CommentText);
            }
        }

        /// <summary>
        /// Method called to skip setup after user has confirmed the warning.
        /// </summary>
        public void TryToSkip()
        {
            if (ImportStartKeyViewModel.StartKeyCheckState != CheckState.Ok)
            {
                throw new StartKeyException(Localization.Resources.MessageBox_Skip_Really_Title, Localization.Resources.StartKey_Skip, string.Empty, ErrorCode.StartKey_Skipped);
            }
        }

        /// <summary>
        /// Used to notify changes of model properties.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event args.</param>
        private void OnModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);

            if (string.Equals(e.PropertyName, nameof(Model.InProgressStateText), StringComparison.Ordinal))
            {
                OnPropertyChanged(nameof(InProgressStateTextWithLineBreak));
            }
        }

        /// <summary>
        /// Called when Model should update visibility value.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event args.</param>
        private void OnModelUpdatedVisibleValues(object? sender, EventArgs e)
        {
            ImportStartKeyViewModel.SetStartKeyValidity();
        }
    }
}
