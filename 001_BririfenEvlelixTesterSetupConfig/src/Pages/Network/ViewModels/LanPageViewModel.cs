/*
 * Backs the LAN tab by exposing the model's IP, subnet mask, gateway and DNS fields to the view
 * and running each edit through the matching validation value. It also offers commands that switch
 * the protocol and choose automatic or manual addressing. Change notifications from both the model
 * and the validation view model are re-raised under the same names. Init resets the model and
 * revalidates, and Save revalidates every field and also checks the address, subnet and gateway
 * combination for manual setups. Save throws before calling the model's Save when either check
 * fails.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Config;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    /// <summary>
    /// Provide access to Lan settings.
    /// </summary>
    public class LanPageViewModel : ViewModel<LanPageModel>, INetworkMvvm<ConfigNetworkLocal>
    {
        /// <summary>
        /// The logger object that logs the logging messages.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<LanPageViewModel>();

        /// <summary>
        /// Holds the per-field validation state; the setters below update it on each edit, and Init
        /// and Save revalidate every field through it.
        /// </summary>
        public LanPageValidationViewModel ValidationViewModel { get; }

        public string AlternativeDns
        {
            get => Model.AlternativeDns;

            set
            {
                string valueTrimmed = value.Trim();
                Model.AlternativeDns = valueTrimmed;
                ValidationViewModel.ValidationValueAlternativeDns.ValidateString(valueTrimmed);
            }
        }

        public string DnsServer
        {
            get => Model.DnsServer;

            // Trimmed in the same way as AlternativeDns before it is stored and validated.
            set
            {
                string valueTrimmed = value.Trim();
                Model.DnsServer = valueTrimmed;
                ValidationViewModel.ValidationValueDnsServer.ValidateString(valueTrimmed);
            }
        }

        public string Gateway
        {
            get => Model.Gateway;

            // Uses the same trimming as the DNS setters.
            set
            {
                string valueTrimmed = value.Trim();
                Model.Gateway = valueTrimmed;
                ValidationViewModel.ValidationValueGateway.ValidateString(valueTrimmed);
            }
        }

        public string Ip
        {
            get => Model.Ip;

            // Unlike the DNS and gateway setters, the value is stored and validated as given,
            // without trimming.
            set
            {
                Model.Ip = value;
                ValidationViewModel.ValidationValueIp.ValidateString(value);
            }
        }

        public ICommand SetIpv4Command { get; }
        public ICommand SetIpv6Command { get; }
        public ICommand SetIpAutomaticallyCommand { get; }

        public ICommand SetIpManuallyCommand { get; }

        public ICommand SetDnsAutomaticallyCommand { get; }
        public ICommand SetDnsManuallyCommand { get; }

        public string Subnetmask
        {
            get => Model.Subnetmask;

            set
            {
                // Stored and validated untrimmed, as with Ip.
                Model.Subnetmask = value;
                ValidationViewModel.ValidationValueSubnetmask.ValidateString(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanPageViewModel"/> class
        /// </summary>
        /// <param name="model">The model of the lan page</param>
        public LanPageViewModel(LanPageModel model)
            : base(model)
        {
            // Both subscriptions forward PropertyChanged by name, so a binding to this view model
            // refreshes when the model or a validation value raises a change for a property of the
            // same name.
            ValidationViewModel = new LanPageValidationViewModel();
            ValidationViewModel.PropertyChanged += TriggerPropertyChanged;
            Model.PropertyChanged += TriggerPropertyChanged;

            // Every command's can-execute returns true, so these commands are always enabled.
            SetIpv4Command = new RelayCommand(() => Model.Protocol = InternetProtocol.Ipv4, () => true);
            SetIpv6Command = new RelayCommand(() => Model.Protocol = InternetProtocol.Ipv6, () => true);
            SetIpAutomaticallyCommand = new RelayCommand(SetIpAndDnsAutomatically, () => true);
            SetIpManuallyCommand = new RelayCommand(SetIpAndDnsManually, () => true);
            SetDnsAutomaticallyCommand = new RelayCommand(() => Model.DnsAutomatic = true, () => true);
            SetDnsManuallyCommand = new RelayCommand(SetIpAndDnsManually, () => true);
        }

        /// <summary>
        /// Export to a native class.
        /// </summary>
        /// <returns>Returns new object with exported data.</returns>
        public ConfigNetworkLocal Export()
        {
            return Model.Export();
        }

        /// <summary>
        /// Import a native class.
        /// </summary>
        /// <param name="config">Data to import</param>
        public void Import(object config)
        {
            Logger.Trace("Import");

            // The configuration is validated for the LAN tab before the model imports it.
            ConfigurationImportValidationHelper.Validate(config, MainTabPageId.Lan);

            Model.Import(config);
        }

        public void Init()
        {
            Model.Init();
            // Revalidates every field with true for isInitialization, where Save passes false.
            ValidationViewModel.RunValidationOfAllInputValues(Model, true);
        }

        public void Save()
        {
            Logger.Trace(nameof(Save));

            // Revalidates every field before reading the combined result, so values that were
            // never edited are checked too.
            ValidationViewModel.RunValidationOfAllInputValues(Model, false);
            var validationResult = ValidationViewModel.CheckInputIsValid(Model);
            if (!validationResult.IsValid)
            {
                throw new NetworkInputValidationException(
                    Resources.Network_Extended_Lan_Tab,
                    validationResult.ErrorContent.ToString(),
                    string.Empty,
                    ErrorCode.Network_Lan_Input_NotValid);
            }

            // The address, subnet and gateway combination is checked only for a static address and
            // is skipped when the IP is automatic.
            if (!Model.IpAutomatic)
            {
                var validationResultChangeConfig = Ipv4SubnetGatewayValidator.ValidateIpv4Ipv6Settings(Model.Settings);

                if (!validationResultChangeConfig.IsValid)
                {
                    throw new NetworkInputValidationException(
                        Resources.Network_Extended_Lan_Tab,
                        validationResultChangeConfig.ErrorContent.ToString(),
                        string.Empty,
                        ErrorCode.Network_Lan_Input_NotValid);
                }
            }

            // Reached only when both checks pass; each failure throws
            // NetworkInputValidationException with the LAN tab title and the collected error text.
            Model.Save();
        }

        /// <summary>
        /// Choosing automatic addressing also turns on automatic DNS.
        /// </summary>
        private void SetIpAndDnsAutomatically()
        {
            Model.IpAutomatic = true;
            Model.DnsAutomatic = true;
        }

        /// <summary>
        /// Choosing manual addressing also switches DNS to manual.
        /// </summary>
        private void SetIpAndDnsManually()
        {
            Model.IpAutomatic = false;
            Model.DnsAutomatic = false;
        }

        private void TriggerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
