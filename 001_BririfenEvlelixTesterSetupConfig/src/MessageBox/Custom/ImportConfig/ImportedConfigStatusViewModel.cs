using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox.Custom.ImportConfig
{
    /// <summary>
    /// View model of the <see cref="MessageBoxImportResult"/> for handling the status indicators status.
    /// </summary>
    public class ImportedConfigStatusViewModel : ViewModel
    {
        private static readonly ILog Logger = LogManager.GetLogger<ImportedConfigStatusViewModel>();

        /// <summary>
        /// The close button visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility CloseButtonVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The configure button visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ConfigureButtonVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import network error icon visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportNetworkErrorIconVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import network ok icon visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportNetworkOkIconVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import start key error visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportStartKeyErrorVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import start key ok visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportStartKeyOkVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import vcii error visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportVCIIErrorVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import vcii ok visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportVCIIOkVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import vehicle network error visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportVehicleNetworkErrorVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import vehicle network ok visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportVehicleNetworkOkVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import XD pad2 buttons error icon visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportXdPad2ButtonsErrorIconVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import XD pad2 buttons ok icon visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportXdPad2ButtonsOkIconVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The uncofigured visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportXdPad2ButtonsUnconfiguredIconVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import XUS error visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportXUSErrorVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// The import XUS ok visibility. (Hard coded in <see cref="MessageBoxImportResult"/>.)
        /// </summary>
        public Visibility ImportXUSOkVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedConfigStatusViewModel" /> class.
        /// </summary>
        public ImportedConfigStatusViewModel()
        {
            // Needed for the designer.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportedConfigStatusViewModel" /> class.
        /// </summary>
        /// <param name="resultValues">The import values.</param>
        public ImportedConfigStatusViewModel(ImportResults resultValues)
        {
            ImportXdPad2ButtonStatus = resultValues.XdPad2ButtonStatus;
            ImportNetworkStatus = resultValues.NetworkStatus;
            ImportStartKeyStatus = resultValues.StartKeyStatus;
            ImportVciStatus = resultValues.VCIStatus;
            ImportXusStatus = resultValues.XUSStatus;
            ImportVehicleNetworkStatus = resultValues.VehicleNetworkStatus;

            CollapseResultRows();
            UpdateStatusIcons();
            EvaluateFinalResult();
        }

        /// <summary>
        /// Gets or sets the import network status.
        /// </summary>
        public ImportConfigSubState ImportNetworkStatus { get; set; }

        /// <summary>
        /// Gets or sets the import start key status
        /// </summary>
        public ImportConfigSubState ImportStartKeyStatus { get; set; }

        /// <summary>
        /// Gets or sets the import vci status.
        /// </summary>
        public ImportConfigSubState ImportVciStatus { get; set; }

        /// <summary>
        /// Gets or sets the import vehicle network status.
        /// </summary>
        public ImportConfigSubState ImportVehicleNetworkStatus { get; set; }

        /// <summary>
        /// Gets or sets the import XD pad2 button status.
        /// </summary>
        public ImportConfigSubState ImportXdPad2ButtonStatus { get; set; }

        /// <summary>
        /// Gets or sets the import XUS status.
        /// </summary>
        public ImportConfigSubState ImportXusStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the close button is enabled.
        /// </summary>
        public bool IsCloseButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the configure button is enabled.
        /// </summary>
        public bool IsConfigureButtonEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether this message box is an error window.
        /// </summary>
        public bool IsErrorWindow { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the network result row is collapsed.
        /// </summary>
        public bool IsNetworkRowCollapsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the start key result row is collapsed.
        /// </summary>
        public bool IsStartKeyRowCollapsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the vci result row is collapsed.
        /// </summary>
        public bool IsVciRowCollapsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the vehicle network result row is collapsed.
        /// </summary>
        public bool IsVehicleNetworkRowCollapsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the XD pad2 button result row is collapsed.
        /// </summary>
        public bool IsXdPad2ButtonRowCollapsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the xus result row is collapsed.
        /// </summary>
        public bool IsXusRowCollapsed { get; private set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get;  set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        private void CollapseResultRows()
        {
            IsXdPad2ButtonRowCollapsed = ImportXdPad2ButtonStatus == ImportConfigSubState.Hidden;
            IsNetworkRowCollapsed = ImportNetworkStatus == ImportConfigSubState.Hidden;
            IsStartKeyRowCollapsed = ImportStartKeyStatus == ImportConfigSubState.Hidden;
            IsVciRowCollapsed = ImportVciStatus == ImportConfigSubState.Hidden;
            IsXusRowCollapsed = ImportXusStatus == ImportConfigSubState.Hidden;
            IsVehicleNetworkRowCollapsed = ImportVehicleNetworkStatus == ImportConfigSubState.Hidden;
        }

        private void EvaluateFinalResult()
        {
            Logger.Debug("Evaluate import results.");

            if (ImportXdPad2ButtonStatus == ImportConfigSubState.Error ||
                ImportNetworkStatus == ImportConfigSubState.Error || ImportNetworkStatus == ImportConfigSubState.Unconfigured ||
                ImportStartKeyStatus == ImportConfigSubState.Error || ImportStartKeyStatus == ImportConfigSubState.Unconfigured ||
                ImportXusStatus == ImportConfigSubState.Error || ImportXusStatus == ImportConfigSubState.Unconfigured ||
                ImportVehicleNetworkStatus == ImportConfigSubState.Error || ImportVehicleNetworkStatus == ImportConfigSubState.Unconfigured)
            {
                ImportFailure();
            }
            else if (ImportVciStatus == ImportConfigSubState.Successful || ImportVciStatus == ImportConfigSubState.Hidden)
            {
                ImportSuccessful();
            }
            else
            {
                ImportPartialSuccessful();
            }
        }

        private Visibility GetErrorOrUnconfiguredVisiblity(ImportConfigSubState subState)
        {
            return subState == ImportConfigSubState.Error || subState == ImportConfigSubState.Unconfigured
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        private Visibility GetSuccessfulVisibility(ImportConfigSubState subState)
        {
            return subState == ImportConfigSubState.Successful ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ImportFailure()
        {
            Logger.Debug("Display import failure window.");

            Title = Resources.Config_Import_Error_Title;
            Message = Resources.Config_Import_Error_Text;
            IsConfigureButtonEnabled = true;
            IsErrorWindow = true;

            ConfigureButtonVisibility = Visibility.Visible;
        }

        private void ImportPartialSuccessful()
        {
            Logger.Debug("Display import partial successful window.");

            Title = Resources.Config_Import_Partial_Title;
            Message = Resources.Config_Import_Partial_Text;
            IsErrorWindow = false;
            IsCloseButtonEnabled = true;
            IsConfigureButtonEnabled = true;

            CloseButtonVisibility = Visibility.Visible;
            ConfigureButtonVisibility = Visibility.Visible;
        }

        private void ImportSuccessful()
        {
            Logger.Debug("Display import successful window.");

            Title = Resources.MessageBox_ImportConfig_Ok_Title;
            Message = Resources.Config_Import_Complete_Text;
            IsErrorWindow = false;
            IsCloseButtonEnabled = true;

            CloseButtonVisibility = Visibility.Visible;
        }

        private void UpdateStatusIcons()
        {
            ImportXdPad2ButtonsOkIconVisibility = GetSuccessfulVisibility(ImportXdPad2ButtonStatus);
            ImportXdPad2ButtonsErrorIconVisibility = ImportXdPad2ButtonStatus == ImportConfigSubState.Error ? Visibility.Visible : Visibility.Collapsed;
            ImportXdPad2ButtonsUnconfiguredIconVisibility = ImportXdPad2ButtonStatus == ImportConfigSubState.Unconfigured ? Visibility.Visible : Visibility.Collapsed;

            ImportNetworkOkIconVisibility = GetSuccessfulVisibility(ImportNetworkStatus);
            ImportStartKeyOkVisibility = GetSuccessfulVisibility(ImportStartKeyStatus);
            ImportVCIIOkVisibility = GetSuccessfulVisibility(ImportVciStatus);
            ImportXUSOkVisibility = GetSuccessfulVisibility(ImportXusStatus);
            ImportVehicleNetworkOkVisibility = GetSuccessfulVisibility(ImportVehicleNetworkStatus);

            ImportNetworkErrorIconVisibility = GetErrorOrUnconfiguredVisiblity(ImportNetworkStatus);
            ImportStartKeyErrorVisibility = GetErrorOrUnconfiguredVisiblity(ImportStartKeyStatus);
            ImportVCIIErrorVisibility = GetErrorOrUnconfiguredVisiblity(ImportVciStatus);
            ImportXUSErrorVisibility = GetErrorOrUnconfiguredVisiblity(ImportXusStatus);
            ImportVehicleNetworkErrorVisibility = GetErrorOrUnconfiguredVisiblity(ImportVehicleNetworkStatus);
        }
    }
}
