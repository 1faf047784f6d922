using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels
{
    public class ProxyPageViewModel : ViewModel<ProxyPageModel>, IVehicleNetworkMvvm<ConfigVehicleNetworkProxy>
    {
        private static readonly ILog Logger = LogManager.GetLogger<ProxyPageViewModel>();
        private readonly IMessageBoxService _messageBoxService;
        private readonly IVehicleNetworkTestingService _vehicleNetworkTestingService;
        public ValidationValue ValidationValueProxyAddress { get; } = new ValidationValue { Name = "ValidationValueProxyAddress", Validator = new ProxyAddressValidationRule() };

        public ValidationValue ValidationValueProxyPort { get; } = new ValidationValue { Name = "ValidationValueProxyPort", Validator = new ProxyPortValidationRule() };

        public ProxyPageViewModel(ProxyPageModel model, IMessageBoxService messageBoxService,
            IVehicleNetworkTestingService vehicleNetworkTestingService,
            ConfigAssistMode applicationMode)
            : base(model)
        {
            Logger.Trace("ProxyPageViewModel");
            Model.PropertyChanged += TriggerPropertyChanged;
            _messageBoxService = messageBoxService;
            _vehicleNetworkTestingService = vehicleNetworkTestingService;

            ApplicationMode = applicationMode;

            ValidationValueProxyAddress.PropertyChanged += TriggerPropertyChanged;
            ValidationValueProxyPort.PropertyChanged += TriggerPropertyChanged;

            SetProxyAutomaticallyCommand = new RelayCommand(Model.SetProxyAutomatically, () => true);
            SetProxyManuallyCommand = new RelayCommand(Model.SetProxyManually, () => true);
            TestConnectionCommand = new RelayCommand(TestUsb2LanConnection);
            CloseCommand = new RelayCommand<MessageBoxControl>(CloseCallback);
        }

        public string Address
        {
            get => Model.Address;
            set
            {
                Logger.Trace($"{nameof(Address)} with '{value}'");
                Model.Address = value;
                ValidationValueProxyAddress.ValidateString(value);
            }
        }

        // ---properties---

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand CloseCommand { get; }

        public bool IsAutomaticProxyEnabled
        {
            get => Model.IsAutomaticProxyEnabled;
            set
            {
                Logger.Trace($"{nameof(IsAutomaticProxyEnabled)} with '{value}'");
                Model.IsAutomaticProxyEnabled = value;
                RunValidationOfAllInputValues();
            }
        }

        public bool IsManualProxyEnabled
        {
            get => Model.IsManualProxyEnabled;
            set
            {
                Logger.Trace($"{nameof(IsManualProxyEnabled)} with '{value}'");
                Model.IsManualProxyEnabled = value;
                RunValidationOfAllInputValues();
            }
        }

        public bool IsProxyEnabled
        {
            get => Model.IsProxyEnabled;
            set
            {
                Logger.Trace($"{nameof(IsProxyEnabled)} with '{value}'");
                Model.IsProxyEnabled = value;
                RunValidationOfAllInputValues();
            }
        }

        public bool IsVehicleNetworkPageEnabled => Model.IsVehicleNetworkPageEnabled;

        public SecureString Password
        {
            get => Model.Password;
            set => Model.Password = value;
        }

        public string Port
        {
            get => Model.Port;
            set
            {
                Logger.Trace($"{nameof(Port)} with '{value}'");
                Model.Port = value;
                ValidationValueProxyPort.ValidateString(value);
            }
        }

        // ---commands---
        public ICommand SetProxyAutomaticallyCommand { get; }

        public ICommand SetProxyManuallyCommand { get; }

        public ICommand TestConnectionCommand { get; }

        public string User
        {
            get => Model.User;
            set => Model.User = value;
        }

        // ---methods---

        public ConfigVehicleNetworkProxy Export()
        {
            Logger.Trace($"{nameof(Export)}");
            return Model.Export();
        }

        public void Import(object config)
        {
            Logger.Trace($"{nameof(Import)}");
            Model.Import(config);
        }

        /// <summary>
        /// Runs the validation of all input values of the page and initializes the model
        /// </summary>
        public void Init()
        {
            Logger.Trace($"{nameof(Init)}");
            RunValidationOfAllInputValues(isInitialization: true);
            Model.Init();
        }

        public void Save()
        {
            Logger.Trace($"{nameof(Save)}");
            RunValidationOfAllInputValues();
            var checkState = CheckInputIsValid();
            if (!checkState.IsValid)
            {
                Model.IsConfiguredSuccessfully = false;
                throw new NetworkInputValidationException(Resources.Network_Extended_Proxy_Tab, checkState.ErrorContent.ToString(), string.Empty, ErrorCode.Network_Proxy_Input_NotValid);
            }
            else
            {
                Model.IsConfiguredSuccessfully = true;
            }
            Model.Save();
        }

        private ValidationResult CheckInputIsValid()
        {
            StringBuilder sbError = new StringBuilder();
            if (IsManualProxyEnabled)
            {
                if (string.IsNullOrEmpty(Address))
                {
                    sbError.AppendLine(Resources.Network_Validation_Error_Empty_Proxy_Address);
                }
                else if (!ValidationValueProxyAddress.IsValid)
                {
                    sbError.AppendLine(Resources.Network_Validation_Error_Invalid_Proxy_Address);
                }

                if (string.IsNullOrEmpty(Port))
                {
                    sbError.AppendLine(Resources.Network_Validation_Error_Empty_Proxy_Port);
                }
                else if (!ValidationValueProxyPort.IsValid)
                {
                    sbError.AppendLine(Resources.Network_Validation_Error_Invalid_Proxy_Port);
                }
            }

            return string.IsNullOrWhiteSpace(sbError.ToString()) ? ValidationResult.ValidResult : new ValidationResult(false, sbError);
        }

        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        private void RunValidationOfAllInputValues(bool isInitialization = false)
        {
            ValidationValueProxyAddress.ValidateString(IsProxyEnabled && IsManualProxyEnabled ? Address : string.Empty, !IsProxyEnabled || (IsAutomaticProxyEnabled && !IsManualProxyEnabled) || isInitialization);
            ValidationValueProxyPort.ValidateString(IsProxyEnabled && IsManualProxyEnabled ? Port : string.Empty, !IsProxyEnabled || (IsAutomaticProxyEnabled && !IsManualProxyEnabled) || isInitialization);
        }

        private void TestUsb2LanConnection()
        {
            Logger.Trace($"{nameof(TestUsb2LanConnection)}");
            RunValidationOfAllInputValues();
            if (CheckInputIsValid().IsValid)
            {
                Usb2LanViewModel vm = new Usb2LanViewModel(new Usb2LanModel(_vehicleNetworkTestingService), ApplicationMode);
                Usb2LanControl control = new Usb2LanControl();
                _messageBoxService.ShowMessageBox(control, vm);
            }
            else
            {
                _messageBoxService.ShowErrorMessageWithOutSupportToolButton(Resources.VehicleNetwork_Error_Save, Resources.Common_Error, string.Empty);
            }
        }

        private void TriggerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
