/*
 * Binds the vehicle network LAN page to its LanPageModel. The address string properties write
 * through to the model and validate each new value with their own ValidationValue rule. The
 * automatic and manual flags pass through without checks. Change events from the model, the
 * LanValidationViewModel and the five ValidationValue objects are re-raised under the same
 * property name, so bindings on this view model see them. Init resets the model and revalidates
 * with the initialization flag. Save and the connection test revalidate every field through
 * LanValidationViewModel and continue only when CheckInputIsValid succeeds. Save also stores the
 * model and, when a settings flag is on, warns about a subnet mismatch.
 */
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
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels
{
    public class LanPageViewModel : ViewModel<LanPageModel>, IVehicleNetworkMvvm<ConfigVehicleNetworkLan>
    {
        private static readonly ILog Logger = LogManager.GetLogger<LanPageViewModel>();

        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Assigned only by the five-argument constructor. Save consults it when the custom subnet
        /// check setting is enabled.
        /// </summary>
        private readonly ISubnetRulesValidator _subnetRulesValidator;

        private readonly IVehicleNetworkTestingService _vehicleNetworkTestingService;

        /// <summary>
        /// These instances validate values typed into the property setters and report their state
        /// to the view. The checks that gate Save and the connection test use the separate
        /// ValidationValue objects held by ValidationViewModel.
        /// </summary>
        public ValidationValue ValidationValueAlternativeDns { get; } = new ValidationValue
        {
            Name = nameof(ValidationValueAlternativeDns),
            Validator = new ProtocolIpv4AlternateDnsValidationRule()
        };

        public ValidationValue ValidationValueGateway { get; } = new ValidationValue
        {
            Name = nameof(ValidationValueGateway), Validator = new ProtocolIpv4GatewayValidationRule()
        };

        public ValidationValue ValidationValueIp { get; } = new ValidationValue
        {
            Name = nameof(ValidationValueIp), Validator = new ProtocolIpv4IpValidationRule()
        };

        public ValidationValue ValidationValuePreferredDns { get; } = new ValidationValue
        {
            Name = nameof(ValidationValuePreferredDns), Validator = new ProtocolIpv4DnsServerValidationRule()
        };

        public ValidationValue ValidationValueSubnet { get; } = new ValidationValue
        {
            Name = nameof(ValidationValueSubnet), Validator = new ProtocolIpv4SubnetmaskValidationRule()
        };

        public LanPageViewModel(LanPageModel model,
                                IMessageBoxService messageBoxService,
                                IVehicleNetworkTestingService vehicleNetworkTestingService,
                                ConfigAssistMode applicationMode)
            : base(model)
        {
            Logger.Trace($"{nameof(LanPageViewModel)}");

            // Relays model notifications so bindings to this view model's pass-through properties
            // refresh.
            Model.PropertyChanged += TriggerPropertyChanged;

            _messageBoxService = messageBoxService;

            ApplicationMode = applicationMode;

            ValidationViewModel = new LanValidationViewModel();
            // ValidationViewModel and each ValidationValue are relayed as well, so validation
            // state changes reach the view under their original property names.
            ValidationViewModel.PropertyChanged += TriggerPropertyChanged;
            ValidationValueIp.PropertyChanged += TriggerPropertyChanged;
            ValidationValueSubnet.PropertyChanged += TriggerPropertyChanged;
            ValidationValueGateway.PropertyChanged += TriggerPropertyChanged;
            ValidationValuePreferredDns.PropertyChanged += TriggerPropertyChanged;
            ValidationValueAlternativeDns.PropertyChanged += TriggerPropertyChanged;

            // The predicate always returns true, so switching to automatic or manual mode is
            // always enabled.
            SetIpDnsAutomaticCommand =
                new RelayCommand(Model.SetPropertiesToAutomatic, () => true);

            SetIpDnsManualCommand =
                new RelayCommand(Model.SetPropertiesToManual, () => true);

            TestConnectionCommand = new RelayCommand(TestUsb2LanConnection);

            // The message box to close arrives as the command parameter.
            CloseCommand =
                new RelayCommand<MessageBoxControl>(messageBox => CloseCallback(messageBox));

            _vehicleNetworkTestingService = vehicleNetworkTestingService;
        }

        /// <summary>
        /// Extends the four-argument constructor, which runs first, with the subnet rules validator
        /// that Save may need.
        /// </summary>
        public LanPageViewModel(LanPageModel model,
                                IMessageBoxService messageBoxService,
                                IVehicleNetworkTestingService vehicleNetworkTestingService,
                                ISubnetRulesValidator subnetRulesValidator,
                                ConfigAssistMode applicationMode)
            : this(model, messageBoxService, vehicleNetworkTestingService, applicationMode)
        {
            _subnetRulesValidator = subnetRulesValidator;
        }

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand CloseCommand { get; }

        public string Gateway
        {
            get => Model.Gateway;
            set
            {
                Model.Gateway = value;
                // Validates after writing to the model with the false flag, the same one Save and
                // the connection test use; Init passes true. Ip, PreferredDns and Subnet follow
                // the same pattern.
                ValidationValueGateway.ValidateString(value, false);
            }
        }

        public string Ip
        {
            get => Model.Ip;
            set
            {
                Model.Ip = value;
                ValidationValueIp.ValidateString(value, false);
            }
        }

        /// <summary>
        /// The four mode flags are plain pass-throughs with no validation. Their notifications
        /// reach the view only through the model relay set up in the constructor.
        /// </summary>
        public bool IsAutomaticDns
        {
            get => Model.IsAutomaticDns;
            set => Model.IsAutomaticDns = value;
        }

        public bool IsAutomaticIp
        {
            get => Model.IsAutomaticIp;
            set => Model.IsAutomaticIp = value;
        }

        public bool IsManualDns
        {
            get => Model.IsManualDns;
            set => Model.IsManualDns = value;
        }

        public bool IsManualIp
        {
            get => Model.IsManualIp;
            set => Model.IsManualIp = value;
        }

        /// <summary>
        /// Read-only here. Its change notification can only come from the model relay.
        /// </summary>
        public bool IsVehicleNetworkPageEnabled => Model.IsVehicleNetworkPageEnabled;

        public string PreferredDns
        {
            get => Model.PreferredDns;
            set
            {
                Model.PreferredDns = value;
                ValidationValuePreferredDns.ValidateString(value, false);
            }
        }

        public ICommand SetIpDnsAutomaticCommand { get; }

        public ICommand SetIpDnsManualCommand { get; }

        public string Subnet
        {
            get => Model.Subnet;
            set
            {
                Model.Subnet = value;
                ValidationValueSubnet.ValidateString(value, false);
            }
        }

        public ICommand TestConnectionCommand { get; }

        public LanValidationViewModel ValidationViewModel { get; }

        public ConfigVehicleNetworkLan Export()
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
        /// The model is reset first so that the validation below runs on the reset values, with the
        /// initialization flag set to true.
        /// </summary>
        public void Init()
        {
            Logger.Trace($"{nameof(Init)}");

            Model.Init();
            ValidationViewModel.RunValidationOfAllInputValues(Model, true);
        }

        public void Save()
        {
            Logger.Trace($"{nameof(Save)}");

            // Revalidation must come before the check, because CheckInputIsValid reads the IsValid
            // state left by the last ValidateString calls.
            ValidationViewModel.RunValidationOfAllInputValues(Model, false);

            // On invalid input the model is marked not configured, Model.Save is skipped, and the
            // NetworkException propagates to the caller. ExtendedPageViewModel's apply callback
            // then does not navigate.
            if (!ValidationViewModel.CheckInputIsValid(Model).IsValid)
            {
                Model.IsConfiguredSuccessfully = false;
                throw new NetworkException(
                    Resources.Common_Error,
                    Resources.VehicleNetwork_Error_Save,
                    string.Empty,
                    ErrorCode.VehicleNetwork_Error_Save_LanIp_Failed);
            }

            Model.IsConfiguredSuccessfully = true;
            Model.Save();

            // Runs only after the values are saved, and it only shows a warning. A failed subnet
            // rule check does not undo the save. When the setting is off, the short-circuit means
            // the validator is never called.
            if (Settings.Default.IsVehicleNetworkCustomSubnetCheckEnabled && !_subnetRulesValidator.CheckCustomSubnetRules())
            {
                _messageBoxService.ShowErrorMessageWithOutSupportToolButton(
                    Resources.VehicleNetwork_Subnet_Different,
                    Resources.FinalOverview_BackendServerTitleInformation,
                    string.Empty);
            }
        }

        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        /// <summary>
        /// Uses the same full revalidation and check as Save, but nothing is stored.
        /// </summary>
        private void TestUsb2LanConnection()
        {
            Logger.Trace($"{nameof(TestUsb2LanConnection)}");

            ValidationViewModel.RunValidationOfAllInputValues(Model, false);

            if (ValidationViewModel.CheckInputIsValid(Model).IsValid)
            {
                // Each test builds a new model around the shared testing service, so no earlier
                // test state is carried over.
                var usb2LanViewModel = new Usb2LanViewModel(new Usb2LanModel(_vehicleNetworkTestingService),
                                                            ApplicationMode);

                var usb2LanControl = new Usb2LanControl();

                _messageBoxService.ShowMessageBox(usb2LanControl, usb2LanViewModel);
                // Set once ShowMessageBox returns. No result from the dialog is inspected.
                Model.IsRecentConnectionCheck = true;
            }
            else
            {
                // On invalid input, only this error is shown. No dialog opens, and
                // IsRecentConnectionCheck is left unchanged.
                _messageBoxService.ShowErrorMessageWithOutSupportToolButton(
                    Resources.VehicleNetwork_Error_Save,
                    Resources.Common_Error,
                    string.Empty);
            }
        }

        /// <summary>
        /// Re-raises a change from any subscribed source under the same name, so the names must
        /// match this view model's property names for bindings to update.
        /// </summary>
        private void TriggerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
