/*
 * Drives the start-key import page on top of StartKeyPageModel: most getters pass model state
 * straight through, and every model PropertyChanged is re-raised under the same name so the view
 * stays in sync. Three import paths are offered: the online state check, import from USB with a
 * file-dialog fallback, and manual entry through a message-box dialog that reopens after a failed
 * entry. Each path calls into the model, then refreshes the validity text or raises the date
 * notifications so bound controls read the new values. A SetupException is shown to the user in an
 * error box, while any other exception is only logged.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Common.Logging;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels
{
    internal class ImportStartKeyViewModel : ViewModel<StartKeyPageModel>
    {
        private static readonly int AnimationDurationFinal = Properties.Settings.Default.StartKey_AnimationDuration_Final;
        /// <summary>
        /// Read once from application settings when the type is first used. The value is passed to
        /// the model as the delay before the start key states are checked.
        /// </summary>
        private static readonly int AnimationDurationIcons = Properties.Settings.Default.StartKey_AnimationDuration_Icons;
        private static readonly ILog Logger = LogManager.GetLogger<ImportStartKeyViewModel>();
        /// <summary>
        /// Backing field for StartKeyValidity; it stays null until SetStartKeyValidity first runs.
        /// </summary>
        private string startKeyValidity;

        public ImportStartKeyViewModel(StartKeyPageModel model, IMessageBoxService messageBoxService)
            : base(model)
        {
            this.MessageBoxService = messageBoxService;
            // The command body awaits CheckStartKeyStatesAsync, which catches the model's
            // exceptions itself, so failures from the online check do not escape the command.
            this.LoadStartKeyOnline = new RelayCommand(async () => await this.CheckStartKeyStatesAsync().ConfigureAwait(false));
            this.LoadStartKeyUsb = new RelayCommand(this.LoadStartKeyUsbCallback);
            this.LoadStartKeyManual = new RelayCommand(this.LoadStartKeyManualCallback);
            // Pass-through getters such as StateInternet or StartKeyCheckState raise no
            // notification of their own; they rely on this handler re-raising the model's property
            // names.
            model.PropertyChanged += this.OnModelPropertyChanged;
        }

        /// <summary>
        /// gets the expiration date if existing
        /// </summary>
        public DateTime? ExpirationDate
        {
            get
            {
                return this.Model.ExpirationDate;
            }
        }

        /// <summary>
        /// gets the expiration date as string if existing
        /// </summary>
        public string ExpirationDateString
        {
            get { return this.Model.ExpirationDateString; }
        }

        /// <summary>
        /// gets or sets the command to import the start key manual
        /// </summary>
        public ICommand LoadStartKeyManual { get; set; }

        /// <summary>
        /// gets or sets the command to import the start key online
        /// </summary>
        public ICommand LoadStartKeyOnline { get; set; }

        /// <summary>
        /// gets or sets the command to import the start key from usb
        /// </summary>
        public ICommand LoadStartKeyUsb { get; set; }

        /// <summary>
        /// gets the message box service
        /// </summary>
        public IMessageBoxService MessageBoxService { get; private set; }

        /// <summary>
        /// gets the visibility of the online option
        /// </summary>
        public Visibility OnlineOptionVisiblity
        {
            get
            {
                // Collapsed hides the online import option completely, so it takes no space in the
                // layout.
                return this.Model.IsOnlineOptionAvailable ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets the start date as string if existing
        /// </summary>
        public string StartDateString
        {
            get { return this.Model.StartDateString; }
        }

        /// <summary>
        /// gets the start key status
        /// </summary>
        public StartKey.CheckState StartKeyCheckState
        {
            get { return this.Model.StartKeyCheckState; }
        }

        /// <summary>
        /// gets the start key validity text
        /// </summary>
        public string StartKeyValidity
        {
            get
            {
                return this.startKeyValidity;
            }

            set
            {
                // String inequality compares by value, so setting the same text again raises no
                // PropertyChanged.
                if (this.startKeyValidity != value)
                {
                    this.startKeyValidity = value;
                    this.OnPropertyChanged(nameof(this.StartKeyValidity));
                }
            }
        }

        /// <summary>
        /// gets the state check internet
        /// </summary>
        public CheckConnectionState StateInternet
        {
            get { return this.Model.StateInternet; }
        }

        /// <summary>
        /// gets the state check key server
        /// </summary>
        public CheckConnectionState StateKeyServer
        {
            get { return this.Model.StateKeyServer; }
        }

        /// <summary>
        /// gets the state check key valid
        /// </summary>
        public CheckConnectionState StateTestStartKey
        {
            get { return this.Model.StateTestStartKey; }
        }

        /// <summary>
        /// checks if exists start key exists, show respective start key status immediately, wait <see cref="Properties.Settings.StartKey_AnimationDuration_Icons"/>, and check start key states
        /// </summary>
        public async Task CheckStartKeyAsync()
        {
            // Order matters: SetStartKeyValidity reads the model's date strings, so it must run
            // after the model has finished its check.
            await this.Model.CheckStartKeyAsync(ImportStartKeyViewModel.AnimationDurationIcons);
            this.SetStartKeyValidity();
            this.UpdateStartKeyDate();
        }

        /// <summary>
        /// checks the internet state, key server state, then wait <see cref="Properties.Settings.StartKey_AnimationDuration_Icons"/>, prefetches data and checks 
        /// start key against key server
        /// </summary>
        public async Task CheckStartKeyStatesAsync()
        {
            try
            {
                // A SetupException goes to an error box, an AggregateException is unpacked leaf by
                // leaf, and anything else is only logged. SetStartKeyValidity runs after every
                // outcome, so the text shows whatever dates the model holds at that point.
                await this.Model.CheckStartKeyStates(ImportStartKeyViewModel.AnimationDurationIcons);
            }
            catch (SetupException exception)
            {
                this.HandleSetupException(exception);
            }
            catch (AggregateException exception)
            {
                this.HandleAggregationException(exception);
            }
            catch (Exception exception)
            {
                ImportStartKeyViewModel.Logger.Error($"Load Start Key Failed. Cause: {exception.Message}");
            }

            this.SetStartKeyValidity();
        }

        /// <summary>
        /// callback for loading start key manual
        /// </summary>
        public void LoadStartKeyManualCallback()
        {
            // When no manual key has been entered yet, the dialog is prefilled with the model's
            // current start key.
            if (string.IsNullOrWhiteSpace(this.Model.StartKeyManual))
            {
                this.Model.StartKeyManual = this.Model.StartKey;
            }

            // The dialog hands the text the user entered to HandleManualStartKeyInput, which may
            // reopen this same dialog.
            this.MessageBoxService.ShowStartKeyManual(this.Model.StartKeyManual, inputStartKey => this.HandleManualStartKeyInput(inputStartKey));
        }

        /// <summary>
        /// callback for loading start key from usb
        /// </summary>
        public void LoadStartKeyUsbCallback()
        {
            try
            {
                // On a SetupException no error box is shown here; the user is instead offered the
                // file-dialog fallback, which reports its own result.
                this.Model.LoadStartKeyFromUsb();
                this.MessageBoxService.ShowOkMessage(Localization.Resources.StartKey_ImportUsb_Ok, string.Empty, false);
            }
            catch (SetupException exception)
            {
                ImportStartKeyViewModel.Logger.Error($"Import or Loading StartKey from usb failed. Cause: {exception.Message}", exception);
                this.ImportStartKeyUsbFallback();
            }

            // Runs after success or failure, so the shown dates and the skip/apply buttons match
            // the model's state either way.
            this.UpdateStartKeyDate();
            this.Model.SetSkipAndApplyButtonEnabled();
        }

        /// <summary>
        /// sets the start key validity text
        /// </summary>
        public void SetStartKeyValidity()
        {
            // Both strings must be non-empty; if only one date is known, the text for "no start
            // key" is shown instead of a half-filled range.
            if (!string.IsNullOrEmpty(this.StartDateString) && !string.IsNullOrEmpty(this.ExpirationDateString))
            {
                var startKeyVailidty = string.Format(Localization.Resources.FinalOverview_Validity, this.StartDateString, this.ExpirationDateString);
                this.StartKeyValidity = startKeyVailidty;
            }
            else
            {
                this.StartKeyValidity = Localization.Resources.StartKey_ValidNoStartKey;
            }
        }

        /// <summary>
        /// notify properties start date string and expiration date string changed
        /// </summary>
        public void UpdateStartKeyDate()
        {
            this.OnPropertyChanged(nameof(this.StartDateString));
            this.OnPropertyChanged(nameof(this.ExpirationDateString));
        }

        private static void CheckStartKeyNotEmpty(string inputStartKey)
        {
            // Whitespace-only input counts as empty, so such input is rejected before it reaches
            // the model.
            if (string.IsNullOrWhiteSpace(inputStartKey))
            {
                throw new StartKeyException(
                    Localization.Resources.Common_Error,
                    Localization.Resources.StartKey_Manual_Validation_Empty,
                    string.Empty,
                    ErrorCode.StartKey_Invalid_Or_NotSet);
            }
        }

        private void HandleAggregationException(AggregateException aggregateException)
        {
            // Flatten lifts exceptions out of nested AggregateExceptions, so every leaf is
            // handled. Each SetupException gets its own error box, so several failures show
            // several boxes one after another.
            foreach (var innerException in aggregateException.Flatten().InnerExceptions)
            {
                if (innerException is SetupException)
                {
                    this.HandleSetupException(innerException as SetupException);
                    continue;
                }

                ImportStartKeyViewModel.Logger.Error($"Start Key Failed. Cause: {innerException.Message}");
            }
        }

        /// <summary>
        /// Validates the dialog input, hands it to the model and confirms success. On a
        /// SetupException the dialog reopens with the rejected text and an invalid-license message,
        /// and this method is its callback again, so the loop repeats for each failing entry.
        /// </summary>
        private void HandleManualStartKeyInput(string inputStartKey)
        {
            try
            {
                ImportStartKeyViewModel.CheckStartKeyNotEmpty(inputStartKey);

                this.Model.HandleManualStartKeyInput(inputStartKey);
                this.MessageBoxService.ShowOkMessage(Localization.Resources.StartKey_ImportManualOk, string.Empty, false);
                this.UpdateStartKeyDate();
            }
            catch (SetupException exception)
            {
                ImportStartKeyViewModel.Logger.Error($"Loading StartKey manually failed. Cause: {exception.Message}", exception);
                this.MessageBoxService.ShowStartKeyManual(inputStartKey, Localization.Resources.StartKey_Error_InvalidLicense, newInputStartKey => this.HandleManualStartKeyInput(newInputStartKey));
            }

            // Runs after both outcomes so the skip/apply buttons reflect whether a valid key is
            // now present.
            this.Model.SetSkipAndApplyButtonEnabled();
        }

        private void HandleSetupException(SetupException exception)
        {
            this.MessageBoxService.ShowErrorMessage(exception.Message, exception.Title, exception.CommentText);
        }

        private void ImportStartKeyUsbFallback()
        {
            string selectedFile = SelectLicenseFile();

            // An empty path means the dialog was cancelled or closed without a choice; then
            // nothing is imported and no message appears.
            if (!string.IsNullOrWhiteSpace(selectedFile))
            {
                try
                {
                    this.Model.ImportStartKeyUsbFallback(selectedFile);
                    this.MessageBoxService.ShowOkMessage(Localization.Resources.StartKey_ImportUsb_Ok, string.Empty, false);
                }
                catch (SetupException exception)
                {
                    ImportStartKeyViewModel.Logger.Error($"Import or Loading StartKey manually failed. Cause: {exception.Message}", exception);
                    this.MessageBoxService.ShowErrorMessage(exception.Message, exception.Title, exception.CommentText);
                }
            }
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }

        private string SelectLicenseFile()
        {
            string selectedFile = string.Empty;

            // Only a single .txt file can be picked, starting in the directory the model suggests.
            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".txt",
                Filter = "Text Files (*.txt)|*.txt",
                Multiselect = false,
                InitialDirectory = this.Model.GetInitialStartKeySearchDirectory()
            };

            // Show open file dialog box
            var result = openFileDialog.ShowDialog();

            // Process open file dialog box results
            if (result.HasValue && result.Value)
            {
                // ShowDialog returns a nullable bool; only true counts as a selection, and null or
                // false leave the empty string as the result.
                selectedFile = openFileDialog.FileName;
            }

            return selectedFile;
        }
    }
}
