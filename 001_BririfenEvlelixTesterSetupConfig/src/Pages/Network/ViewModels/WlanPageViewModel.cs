/*
 * View model for the WLAN page: it exposes WlanPageModel values and commands to the UI and
 * validates edited fields through WlanPageValidationViewModel. Property changes from both the
 * model and the validation view model are re-raised here under the same names. Picking a network
 * from the list opens a key dialog whose Connect or Close command either connects to the selected
 * network (hidden or visible) or cancels and clears the selection. A separate manual setup dialog
 * collects SSID, key, security and encryption, then calls Model.ConnectManually. The model's
 * refresh is switched off while a key dialog is open and on again after a successful connect call
 * or a cancel.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Config;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    public class WlanPageViewModel : ViewModel<WlanPageModel>, INetworkMvvm<ConfigNetworkWifi>
    {
        /// <summary>
        /// List index meaning "nothing selected". Selection handling ignores it, and cancelling
        /// resets the model to it.
        /// </summary>
        private const int InvalidSelectionIndex = -1;

        private static readonly ILog Logger = LogManager.GetLogger<WlanPageViewModel>();

        private readonly IMessageBoxService messageBoxService;

        private ManualWlanSetupControl manualWlanSetupControl;

        private WlanKeyMessageBox wlanKeyMessageBox;

        public WlanPageViewModel(WlanPageModel model, IMessageBoxService messageBoxService)
            : base(model)
        {
            ValidationViewModel = new WlanPageValidationViewModel();
            // Forwards validation changes so bindings on this view model's validation-related
            // properties refresh.
            ValidationViewModel.PropertyChanged += TriggerPropertyChanged;
            this.messageBoxService = messageBoxService;
            ManualSetupCommand = new RelayCommand(OpenManualWlanSetupBox);
            AutomaticSetupCommand = new RelayCommand(() => Model.AutomaticSetup = true);
            ConnectManuallyCommand = new RelayCommand(OnConnectManuallyPressed);

            SelectWpa2Command = new RelayCommand(() => Model.ManualSecurity = WlanSecurity.WPA2);
            SelectWpaCommand = new RelayCommand(() => Model.ManualSecurity = WlanSecurity.WPA);

            SelectTkipCommand = new RelayCommand(() => Model.ManualEncryption = WlanEncryption.TKIP);
            SelectAesCommand = new RelayCommand(() => Model.ManualEncryption = WlanEncryption.AES);
            SelectAsciiCommand = new RelayCommand(() => ManualKeyType = WlanKeyType.ASCII);
            SelectHexCommand = new RelayCommand(() => ManualKeyType = WlanKeyType.Hexadecimal);

            SetIpv4Command = new RelayCommand(() => Model.Protocol = InternetProtocol.Ipv4);
            SetIpv6Command = new RelayCommand(() => Model.Protocol = InternetProtocol.Ipv6);
            // Automatic IP also turns on automatic DNS. The manual IP and manual DNS commands both
            // switch IP and DNS to manual together.
            SetIpAutomaticallyCommand = new RelayCommand(SetIpAndDnsAutomatically);
            SetIpManuallyCommand = new RelayCommand(SetIpAndDnsManually);
            SetDnsAutomaticallyCommand = new RelayCommand(() => Model.DnsAutomatic = true);
            SetDnsManuallyCommand = new RelayCommand(SetIpAndDnsManually);
            ConnectButtonCommand = new RelayCommand(OnConnectButtonPressed);
            CloseButtonCommand = new RelayCommand(OnCancelButtonPressed);
            CloseManualWlanSetupBoxCommand = new RelayCommand(OnCloseManualWlanSetupPressed);

            // Model events are re-raised by name, so bindings refresh only where the model's
            // property names match those exposed here.
            Model.PropertyChanged += TriggerPropertyChanged;
            // A failed connection reported by the model reopens the key dialog with an error text,
            // via OnConnectionNotEstablished.
            Model.ConnectionNotEstablished += OnConnectionNotEstablished;
        }

        public string AlternativeDns
        {
            get
            {
                return Model.AlternativeDns;
            }

            set
            {
                string processedValue = value.Trim();
                Model.AlternativeDns = processedValue;
                ValidationViewModel.ValidationValueAlternativeDns.ValidateString(processedValue);
            }
        }

        public ICommand AutomaticSetupCommand
        {
            get;
        }

        public ICommand CloseButtonCommand
        {
            get;
        }

        public ICommand CloseManualWlanSetupBoxCommand
        {
            get;
        }

        public ICommand ConnectButtonCommand
        {
            get;
        }

        public ICommand ConnectManuallyCommand
        {
            get;
        }

        public string DnsServer
        {
            get
            {
                return Model.DnsServer;
            }

            set
            {
                string processedValue = value.Trim();
                Model.DnsServer = processedValue;
                ValidationViewModel.ValidationValueDnsServer.ValidateString(processedValue);
            }
        }

        public string Gateway
        {
            get
            {
                return Model.Gateway;
            }

            set
            {
                string processedValue = value.Trim();
                Model.Gateway = processedValue;
                ValidationViewModel.ValidationValueGateway.ValidateString(processedValue);
            }
        }

        public string HiddenNetworkSsid { get; set; }

        public string Ip
        {
            get
            {
                return Model.Ip;
            }

            set
            {
                Model.Ip = value;
                ValidationViewModel.ValidationValueIp.ValidateString(value);
            }
        }

        public bool IsConnectManuallyButtonEnabled
        {
            get
            {
                // Computed value with no backing field; the ManualSsid and ManualKey setters raise
                // its change notification by name.
                return !string.IsNullOrEmpty(ManualSsid) && !SecureStringHelper.IsNullOrEmpty(ManualKey);
            }
        }

        public bool IsDisplayingWlanKeyMessageBox
        {
            get
            {
                return Model.IsDisplayingWlanKeyMessageBox;
            }

            private set
            {
                Model.IsDisplayingWlanKeyMessageBox = value;
            }
        }

        /// <summary>
        /// True when the user must type a key: for a hidden network, a secured network with no
        /// stored key, or a secured network whose connection failed.
        /// </summary>
        public bool IsWlanNetworkKeyEnabled
        {
            get;
            set;
        }

        public SecureString Key
        {
            get
            {
                return Model.Key;
            }

            set
            {
                Model.Key = value;
            }
        }

        public SecureString ManualKey
        {
            get
            {
                return Model.ManualKey;
            }

            set
            {
                Model.ManualKey = value;
                // The key's validity depends on the key type, so this setter and the ManualKeyType
                // setter both rerun the combined check.
                ValidationViewModel.RunValidationManualKeyAndKeyType(value, ManualKeyType);
                OnPropertyChanged("IsConnectManuallyButtonEnabled");
            }
        }

        public WlanKeyType ManualKeyType
        {
            get
            {
                return Model.ManualKeyType;
            }

            set
            {
                Model.ManualKeyType = value;
                ValidationViewModel.RunValidationManualKeyAndKeyType(ManualKey, value);
            }
        }

        public ICommand ManualSetupCommand
        {
            get;
        }

        public string ManualSsid
        {
            get
            {
                return Model.ManualSsid;
            }

            set
            {
                Model.ManualSsid = value;
                ValidationViewModel.ValidationValueManualSsid.ValidateString(value);
                OnPropertyChanged("IsConnectManuallyButtonEnabled");
            }
        }

        public ICommand SelectAesCommand
        {
            get;
        }

        public ICommand SelectAsciiCommand
        {
            get;
        }

        public SecureString SelectedWlanNetworkKey
        {
            get
            {
                // Returns a fresh empty SecureString when no network is selected, so callers never
                // get null.
                return Model.SelectedWlanNetwork?.Key ?? new SecureString();
            }

            set
            {
                // The key is decrypted to plain text only for validation. The result and its
                // message are stored in the validation view model before the key is written to the
                // selected network, which must not be null here.
                var resultWlanPopup = ValidationViewModel.ValidateWlanPopupKeyword(SecureStringHelper.Decrypt(value), System.Globalization.CultureInfo.CurrentCulture);
                ValidationViewModel.IsValidWlanPopupKeyword = resultWlanPopup.IsValid;
                ValidationViewModel.ValidationSelectedWlanNetworkKey = ValidationViewModel.IsValidWlanPopupKeyword ? string.Empty : resultWlanPopup.ErrorContent.ToString();
                Model.SelectedWlanNetwork.Key = value;
                // Both names are raised explicitly, because the view-model-level pass-throughs
                // have no setters of their own to notify.
                OnPropertyChanged("IsValidWlanPopupKeyword");
                OnPropertyChanged("ValidationSelectedWlanNetworkKey");
            }
        }

        public ICommand SelectHexCommand
        {
            get;
        }

        public ICommand SelectTkipCommand
        {
            get;
        }

        public ICommand SelectWpa2Command
        {
            get;
        }

        public ICommand SelectWpaCommand
        {
            get;
        }

        public ICommand SetDnsAutomaticallyCommand
        {
            get;
        }

        public ICommand SetDnsManuallyCommand
        {
            get;
        }

        public ICommand SetIpAutomaticallyCommand
        {
            get;
        }

        public ICommand SetIpManuallyCommand
        {
            get;
        }

        public ICommand SetIpv4Command
        {
            get;
        }

        public ICommand SetIpv6Command
        {
            get;
        }

        public string Subnetmask
        {
            get
            {
                return Model.Subnetmask;
            }

            set
            {
                Model.Subnetmask = value;
                ValidationViewModel.ValidationValueSubnetmask.ValidateString(value);
            }
        }

        /// <summary>
        /// Read-only pass-through. It refreshes through the explicit notification in the
        /// SelectedWlanNetworkKey setter or through forwarded validation events.
        /// </summary>
        public string ValidationSelectedWlanNetworkKey => ValidationViewModel.ValidationSelectedWlanNetworkKey;

        public WlanPageValidationViewModel ValidationViewModel
        {
            get;
        }

        public BindingList<WlanNetwork> WlanNetworks
        {
            get
            {
                return Model.WlanNetworks;
            }
        }

        public int WlanNetworkSelectedIndex
        {
            get
            {
                return Model.WlanNetworkSelectedIndex;
            }

            set
            {
                // A change notification is raised only on a real change, but selection handling
                // below runs on every set, including a repeated index.
                if (Model.WlanNetworkSelectedIndex != value)
                {
                    Model.WlanNetworkSelectedIndex = value;
                    OnPropertyChanged(nameof(WlanNetworkSelectedIndex));
                }

                // While a key dialog is showing, selection changes do not open a second one.
                if (IsDisplayingWlanKeyMessageBox == false)
                {
                    HandleNetworkSelectionClick();
                }
            }
        }

        public ConfigNetworkWifi Export()
        {
            return Model.Export();
        }

        public HardwareAdapterState GetWlanAdapterState()
        {
            return Model.GetWlanAdapterState();
        }

        public void Import(object config)
        {
            Logger.Trace("Import");
            // The incoming configuration is checked against the WLAN tab before the model imports
            // it.
            ConfigurationImportValidationHelper.Validate(config, MainTabPageId.Wlan);
            Model.Import(config);
        }

        public void Init()
        {
            Model.Init();
            // The manual key and its type are checked by their own call after the all-inputs pass,
            // both here and before saving.
            ValidationViewModel.RunValidationOfAllInputValues(Model, true);
            ValidationViewModel.RunValidationManualKeyAndKeyType(ManualKey, ManualKeyType);
        }

        public void Save()
        {
            Logger.Trace("Save");
            Model.Save();
        }

        /// <summary>
        /// Checks run in order: general input, then IP/subnet/gateway consistency (only for a
        /// manual IP), then adapter connection. Each failure throws. Passing true for
        /// isMinorErrorOccurred skips only the not-connected MinorNetworkException.
        /// </summary>
        public void ValidateSettingsBeforeSaving(bool isMinorErrorOccurred)
        {
            ValidationViewModel.RunValidationOfAllInputValues(Model, false);
            ValidationViewModel.RunValidationManualKeyAndKeyType(ManualKey, ManualKeyType);
            var validationRes = ValidationViewModel.CheckInputIsValid(Model);
            if (!validationRes.IsValid)
            {
                throw new NetworkInputValidationException(Resources.Network_Extended_Wlan_Tab, validationRes.ErrorContent.ToString(), string.Empty, ErrorCode.Network_Wlan_Input_NotValid);
            }

            if (Model.IpAutomatic == false)
            {
                var validationResIpSubnetGateway = Ipv4SubnetGatewayValidator.ValidateIpv4Ipv6Settings(Model.Settings);
                if (!validationResIpSubnetGateway.IsValid)
                {
                    throw new NetworkInputValidationException(Resources.Network_Extended_Wlan_Tab, validationResIpSubnetGateway.ErrorContent.ToString(), string.Empty, ErrorCode.Network_Wlan_Input_NotValid);
                }
            }
            var state = GetWlanAdapterState();
            // WlanIssues counts as connected, so only other adapter states with automatic setup
            // raise the minor error.
            var isWlanAdapterConnected = state == HardwareAdapterState.WlanConnected || state == HardwareAdapterState.WlanIssues;
            if (isMinorErrorOccurred == false && !isWlanAdapterConnected && Model.AutomaticSetup)
            {
                throw new MinorNetworkException(Resources.Network_Error_Wlan_NotConnected_Title, Resources.Network_Error_Wlan_NotConnected_Description, string.Empty, ErrorCode.Network_Wlan_NotConnected);
            }
        }

        public void ManualNetworkWlanSetupButtonPressed()
        {
            OpenManualWlanSetupBox();
        }

        private void ConnectToSelectedNetwork()
        {
            if (Model.SelectedWlanNetwork == null)
            {
                // With nothing selected, Connect does nothing and shows no message.
                return;
            }

            if (Model.SelectedWlanNetwork.Security != WlanSecurity.Open)
            {
                // IsValidWlanPopupKeyword is set only by the SelectedWlanNetworkKey setter, so a
                // secured network can connect only after a key was validated there.
                if (!ValidationViewModel.IsValidWlanPopupKeyword)
                {
                    string errorMessage = string.Format(Resources.Network_Error_Wlan_ConnectionFailed_Description, Model.SelectedWlanNetwork.DecodedSsid);
                    messageBoxService.ShowErrorMessage(ValidationViewModel.ValidationSelectedWlanNetworkKey, Resources.Common_Error, errorMessage);

                    return;
                }
            }

            try
            {
                if (Model.SelectedWlanNetwork.IsHidden)
                {
                    // A hidden network is joined with the SSID and key the user typed, not with
                    // data from the list entry.
                    Model.ConnectToHiddenNetwork(HiddenNetworkSsid, SelectedWlanNetworkKey);
                }
                else
                {
                    Model.ConnectToSelectedNetwork();
                }

                // Refresh is turned back on only when the connect call returns normally. After a
                // NetworkException it stays off, as the dialog left it.
                Model.SetRefreshOn(true);
            }
            catch (NetworkException ex)
            {
                Logger.Error("Network error occurred in WLAN Connect.");
                Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
                messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }
        }

        private void HandleNetworkSelectionClick()
        {
            if (WlanNetworkSelectedIndex != InvalidSelectionIndex)
            {
                // Refresh is turned off before the stored key is read and the dialog opens, so the
                // selection is not disturbed meanwhile.
                Model.SetRefreshOn(false);
                if (Model.SelectedWlanNetwork != null)
                {
                    if (Model.SelectedWlanNetwork.IsHidden)
                    {
                        IsWlanNetworkKeyEnabled = true;
                        // A hidden network needs both SSID and key typed, so key input is enabled
                        // and any earlier SSID is cleared.
                        HiddenNetworkSsid = string.Empty;
                    }
                    else if (Model.SelectedWlanNetwork.Security == WlanSecurity.Open)
                    {
                        IsWlanNetworkKeyEnabled = false;
                    }
                    else
                    {
                        // A secured visible network first tries the key stored in its profile.
                        ReadWlanKeyAndSetEnablePasswordBox();
                    }
                }

                // The dialog opens for any valid index, even when no network object is selected,
                // and starts with no error text.
                OpenWlanKeyMessageBox(string.Empty);
            }
        }

        private void OnCancelButtonPressed()
        {
            // Tolerates a missing dialog, so Cancel works even if no key dialog was created.
            wlanKeyMessageBox?.RequestClose();
            Model.DeleteConnectionAttemptNetwork();
            // Writes the model directly rather than WlanNetworkSelectedIndex, so resetting the
            // selection does not trigger selection handling and reopen the dialog.
            Model.WlanNetworkSelectedIndex = InvalidSelectionIndex;
            Model.SetRefreshOn(true);
        }

        private void OnCloseManualWlanSetupPressed()
        {
            manualWlanSetupControl.RequestClose();
        }

        private void OnConnectButtonPressed()
        {
            // The key dialog is closed before connecting, so any error box from the attempt is
            // shown without it.
            wlanKeyMessageBox.RequestClose();
            ConnectToSelectedNetwork();
        }

        private void OnConnectionNotEstablished(object sender, WlanManagerEventArgs e)
        {
            string errorMessage = string.Empty;
            // Events without a network are ignored, so no dialog opens.
            if (e.WlanNetwork != null)
            {
                errorMessage = string.Format(Resources.Network_Error_Wlan_ConnectionFailed_Description, e.WlanNetwork.DecodedSsid);
                Model.SetRefreshOn(false);
                Model.SelectedWlanNetwork = e.WlanNetwork;
                // A hidden SSID is prefilled from the failed network only when the user's field is
                // empty and the network has a decoded SSID, so typed input is never overwritten.
                if (Model.SelectedWlanNetwork.IsHidden && string.IsNullOrEmpty(HiddenNetworkSsid) &&
                    string.IsNullOrEmpty(Model.SelectedWlanNetwork.DecodedSsid) == false)
                {
                    HiddenNetworkSsid = Model.SelectedWlanNetwork.DecodedSsid;
                }

                IsWlanNetworkKeyEnabled = Model.SelectedWlanNetwork.Security != WlanSecurity.Open;

                // Dialog creation is marshalled to the WPF UI thread, where controls must be
                // created. Invoke blocks the raising thread until it finishes.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    OpenWlanKeyMessageBox(errorMessage);
                });
            }
        }

        private void OnConnectManuallyPressed()
        {
            // The manual dialog closes before validation, so a failing check shows its error box
            // with the dialog already gone, while the entered values stay in the model.
            manualWlanSetupControl.RequestClose();

            var valRes = ValidationViewModel.CheckWlanInputIsValid(Model);
            if (!valRes.IsValid)
            {
                string errorMessage = valRes.ErrorContent.ToString();
                messageBoxService.ShowErrorMessage(errorMessage, Resources.Common_Error, string.Empty);
                return;
            }

            // Connecting also requires both SSID and key, matching IsConnectManuallyButtonEnabled.
            // An empty pair gets its own error message.
            if (!string.IsNullOrEmpty(ManualSsid) && !SecureStringHelper.IsNullOrEmpty(ManualKey))
            {
                try
                {
                    Model.ConnectManually();
                    Model.SetRefreshOn(true);
                }
                catch (NetworkException ex)
                {
                    Logger.Error($"Network error occurred in WLAN Connect Manually. Cause: '{ex.Message}'");
                    Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
                    messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
                }
            }
            else
            {
                messageBoxService.ShowErrorMessage(Resources.Network_Validation_Error_Empty_Wlan_SsidAndKey, Resources.Common_Error, string.Empty);
            }
        }

        private void OnWlanKeyMessageBoxCloseRequested(object sender, MessageBoxCloseEventArgs e)
        {
            // Clearing the flag lets the next selection change open a new key dialog.
            IsDisplayingWlanKeyMessageBox = false;
        }

        private void OpenWlanKeyMessageBox(string errorMessage)
        {
            // The flag is set before the dialog is shown, so selection changes while it is
            // displayed do not open another one.
            IsDisplayingWlanKeyMessageBox = true;
            Model.SetRefreshOn(false);
            // Empty for a fresh selection, or the connection-failed text when reopened from
            // OnConnectionNotEstablished.
            ValidationViewModel.ValidationSelectedWlanNetworkKey = errorMessage;
            // A new dialog instance is created each time, with its close handler attached to that
            // instance.
            wlanKeyMessageBox = new WlanKeyMessageBox();
            wlanKeyMessageBox.OnCloseRequested += OnWlanKeyMessageBoxCloseRequested;
            messageBoxService.ShowMessageBox(wlanKeyMessageBox, this);
        }

        private void OpenManualWlanSetupBox()
        {
            // Opening manual setup turns off automatic setup; only AutomaticSetupCommand turns it
            // back on.
            Model.AutomaticSetup = false;
            manualWlanSetupControl = new ManualWlanSetupControl();
            messageBoxService.ShowMessageBox(manualWlanSetupControl, this);
        }

        private void ReadWlanKeyAndSetEnablePasswordBox()
        {
            string selectedNetWorkKey = null;
            try
            {
                // A NetworkException from the lookup is shown and then treated like a missing key,
                // so the user can type one instead.
                selectedNetWorkKey = Model.GetWlanProfileKey(Model.SelectedWlanNetwork.DecodedSsid,
                    nameof(ReadWlanKeyAndSetEnablePasswordBox));
            }
            catch (NetworkException ex)
            {
                Logger.Error("Network error occurred while getting the WLAN network's password.");
                Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
                messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }

            if (string.IsNullOrEmpty(selectedNetWorkKey))
            {
                IsWlanNetworkKeyEnabled = true;
            }
            else
            {
                // Assigns through the property rather than the model, so the stored key is
                // validated and IsValidWlanPopupKeyword set before any connect. The key box is
                // disabled because the key is already known.
                SelectedWlanNetworkKey = SecureStringHelper.Encrypt(selectedNetWorkKey);
                IsWlanNetworkKeyEnabled = false;
            }
        }

        private void SetIpAndDnsAutomatically()
        {
            Model.IpAutomatic = true;
            Model.DnsAutomatic = true;
        }

        private void SetIpAndDnsManually()
        {
            // Manual IP and manual DNS are always switched together, so choosing either makes both
            // manual.
            Model.IpAutomatic = false;
            Model.DnsAutomatic = false;
        }

        private void TriggerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises the same property name, for events from both the model and the validation
            // view model.
            OnPropertyChanged(e.PropertyName);
        }
    }
}
