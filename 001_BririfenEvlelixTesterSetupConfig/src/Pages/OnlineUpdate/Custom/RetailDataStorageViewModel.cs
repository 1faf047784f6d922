/*
 * View model for the retail data storage part of the online update page. Its address, validation
 * and button properties read and write a shared OnlineUpdateModel, and every model PropertyChanged
 * event is raised again here for the view. Choosing XusLight, or Deactivated while the model's
 * ShowXusDeactivated is true, first shows a message box, and the model's mode is set only from
 * that box's confirm callback. A change of the model's XusMode clears earlier connection results,
 * may restore the stored address, revalidates the address and starts a connection check. Until
 * Init runs, hideNextPopup stays true and is the flag each of those checks receives.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Helper;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Custom
{
    internal class RetailDataStorageViewModel : ViewModel<OnlineUpdateModel>
    {
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Starts true and only Init sets it false, so a mode change that happens before Init
        /// passes true to StartCheckingConnection.
        /// </summary>
        private bool hideNextPopup = true;

        public RetailDataStorageViewModel(OnlineUpdateModel model, IMessageBoxService messageBoxService)
            : base(model)
        {
            this.messageBoxService = messageBoxService;

            // Stays disabled while the model reports IsWorking; executing it validates the address
            // and starts the check in one model call.
            this.CheckConnectionCommand = new RelayCommand(
                execute: () =>
                {
                    this.Model.ValidateRdsAddressAndStartConnection();
                },
                canExecute: () => !this.Model.IsWorking);

            // The three info commands differ only in the title and text resources they give
            // OpenInfoPopup: with RDS, without RDS, and deactivated.
            this.XusFullInfoButtonCommand = new RelayCommand(
                () =>
                {
                    this.OpenInfoPopup(
                        Resources.OnlineUpdate_RetailDataStorage_WithRds_Info_Title,
                        Resources.OnlineUpdate_RetailDataStorage_WithRds_Info);
                });

            this.XusLightInfoButtonCommand = new RelayCommand(
               () =>
               {
                   this.OpenInfoPopup(
                       Resources.OnlineUpdate_RetailDataStorage_WithoutRds_Info_Title,
                       Resources.OnlineUpdate_RetailDataStorage_WithoutRds_Info);
               });

            this.XusDeactivatedInfoButtonCommand = new RelayCommand(
                () =>
                {
                    this.OpenInfoPopup(
                        Resources.OnlineUpdate_RetailDataStorage_Deactivated_Info_Title,
                        Resources.OnlineUpdate_RetailDataStorage_Deactivated_Info);
                });

            // This subscription is what makes model changes reach the view and what makes an
            // XusMode change run UpdateXusMode.
            model.PropertyChanged += this.OnModelPropertyChanged;
        }

        public ICommand CheckConnectionCommand { get; }

        public bool IsConnectionButtonEnabled
        {
            get => this.Model.IsConnectionButtonEnabled;
            private set => this.Model.IsConnectionButtonEnabled = value;
        }

        public bool IsValidRdsAddress
        {
            get => this.Model.IsValidRdsAddress;
            private set => this.Model.IsValidRdsAddress = value;
        }

        public string RdsAddress
        {
            get => this.Model.RdsAddress;
            set => this.Model.RdsAddress = value;
        }

        public bool ShowXusDeactivated => this.Model.ShowXusDeactivated;

        public ICommand UsbInfoButtonCommand { get; }

        public string ValidationRdsAddress
        {
            get => this.Model.ValidationRdsAddress;
            private set => this.Model.ValidationRdsAddress = value;
        }

        public ICommand XusDeactivatedInfoButtonCommand { get; }

        public ICommand XusFullInfoButtonCommand { get; }

        public ICommand XusLightInfoButtonCommand { get; }

        public XusMode XusMode
        {
            get => this.Model.XusMode;
            // XusLight always goes through a confirmation box. Deactivated does so only while
            // ShowXusDeactivated is true. Any other value is written straight to the model, and so
            // is Deactivated while the flag is false.
            set
            {
                if (value == XusMode.XusLight)
                {
                    this.DisplayXusModeMessageBox(value);
                }
                else if (value == XusMode.Deactivated && this.Model.ShowXusDeactivated)
                {
                    this.DisplayXusModeMessageBox(value);
                }
                else
                {
                    this.Model.XusMode = value;
                }
            }
        }

        /// <summary>
        /// A null or empty address is marked valid with no message instead of being validated. The
        /// connection button is enabled for every mode except Deactivated.
        /// </summary>
        public void Init()
        {
            if (string.IsNullOrEmpty(this.Model.RdsAddress))
            {
                this.IsValidRdsAddress = true;
                this.ValidationRdsAddress = string.Empty;
            }
            else
            {
                this.Model.ValidateRdsAddress();
            }

            this.IsConnectionButtonEnabled = this.XusMode != XusMode.Deactivated;
            this.hideNextPopup = false;
        }

        /// <summary>
        /// The model is changed only inside the confirm callbacks, so dismissing a box leaves the
        /// mode as it was.
        /// </summary>
        private void DisplayXusModeMessageBox(XusMode xusMode)
        {
            // Xus deactivated
            if (xusMode == XusMode.Deactivated && this.Model.ShowXusDeactivated)
            {
                // The Deactivated notice is an OK-only box whose callback applies the mode.
                this.messageBoxService.ShowCustomOkMessage(
                    Resources.OnlineUpdate_RetailDataStorage_Deactivated_Warning,
                    Resources.OnlineUpdate_RetailDataStorage_Deactivated_Info_Title,
                    string.Empty,
                    MessageBoxType.Information,
                    () =>
                    {
                        this.Model.XusMode = xusMode;
                    },
                    false);
            }

            // Xus Light
            else if (xusMode == XusMode.XusLight)
            {
                // On cancel, raising PropertyChanged for XusMode makes the bound control read the
                // model value again, and that value has not changed, so the control shows the
                // previous selection again.
                this.messageBoxService.ShowCustomMessageBox(
                    Resources.OnlineUpdate_RetailDataStorage_WithoutRds_Warning,
                    Resources.OnlineUpdate_RetailDataStorage_WithoutRds_Warning_Title,
                    string.Empty,
                    MessageBoxType.Warning,
                    () =>
                    {
                        this.Model.XusMode = xusMode;
                    },
                    () => this.OnPropertyChanged(nameof(this.XusMode)));
            }
        }

        /// <summary>
        /// Every model change is passed to the view under the same name, and property names are
        /// compared without regard to case.
        /// </summary>
        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);

            if (string.Equals(e.PropertyName, nameof(this.Model.XusMode), StringComparison.OrdinalIgnoreCase))
            {
                // UpdateXusMode can write RdsAddress and call Init, and the model changes those
                // cause come back through this handler.
                this.UpdateXusMode();
            }

            if (string.Equals(e.PropertyName, nameof(this.Model.IsValidRdsAddress), StringComparison.OrdinalIgnoreCase))
            {
                this.OnPropertyChanged(nameof(this.IsValidRdsAddress));
            }

            if (string.Equals(e.PropertyName, nameof(this.Model.ValidationRdsAddress), StringComparison.OrdinalIgnoreCase))
            {
                this.OnPropertyChanged(nameof(this.ValidationRdsAddress));
            }

            if (string.Equals(e.PropertyName, nameof(this.Model.RdsAddress), StringComparison.OrdinalIgnoreCase))
            {
                this.OnPropertyChanged(nameof(this.RdsAddress));
            }
        }

        private void OpenInfoPopup(string title, string content)
        {
            // The plain text is turned into a rich text list and wrapped in a ContentControl,
            // because the message box service takes a control rather than a string.
            var infoContent = new ContentControl
            {
                Content = ContentControlHelper.FillRichTextBoxWithList(content),
            };

            this.messageBoxService.ShowContentControlMessageBox(title, infoContent);
        }

        private void ResetConnectionCheckResult()
        {
            // Both check states go back to None so that results from the previous mode are cleared
            // before a new check may start.
            this.Model.StateRetailDataStorage = CheckConnectionState.None;
            this.Model.StateBackend = CheckConnectionState.None;
        }

        private void UpdateXusMode()
        {
            // The order matters: reset results, possibly restore the address, then either reset
            // validation and stop, or validate and check the connection.
            this.ResetConnectionCheckResult();

            // Change XusMode to XusFull while the XusLight address is set, then restore the stored RdsIp
            if (this.XusMode == XusMode.XusFull && this.Model.IsIpAddressXusLight(this.RdsAddress))
            {
                // Example: switching to XusFull while RdsAddress holds an address that
                // IsIpAddressXusLight accepts replaces it with Model.StoredRdsIp.
                this.RdsAddress = this.Model.StoredRdsIp;
            }

            // In case of updating the XusMode to XusFull and the RdsAddress property is empty,
            // the validation state is reset.
            if (this.XusMode == XusMode.XusFull && this.RdsAddress == string.Empty)
            {
                // Init resets the validation state and the button and clears hideNextPopup, and
                // the return skips both validation and the check. A null address does not equal
                // string.Empty and goes on to be validated.
                this.Init();
                return;
            }

            // Validate RdsAddress
            this.Model.ValidateRdsAddress();

            // Check connectivity
            this.Model.StartCheckingConnection(this.hideNextPopup);
        }
    }
}
