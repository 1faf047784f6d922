using System.Windows;
using System.Windows.Input;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels
{
    public class Usb2LanViewModel : ViewModel<Usb2LanModel>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Usb2LanViewModel));
        private bool isInstructionGraphicShown = true;

        public Usb2LanViewModel(Usb2LanModel model, ConfigAssistMode applicationMode) : base(model)
        {
            Logger.Trace($"{nameof(Usb2LanViewModel)}");
            ApplicationMode = applicationMode;
            Model.PropertyChanged += TriggerPropertyChanged;

            CopyIpAddressToClipboard = new RelayCommand(() => CopyTextToClipboard(AdapterIpAddress));
            CopyMacAddressToClipboard = new RelayCommand(() => CopyTextToClipboard(AdapterMacAddress));
            TestConnectionCommand = new RelayCommand(async () => await Model.CheckConnection());
            CloseCommand = new RelayCommand<MessageBoxControl>(CloseCallback);
        }

        public string AdapterIpAddress => Model.AdapterIpAddress;

        public string AdapterMacAddress => Model.AdapterMacAddress;

        // ---properties---

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand CloseCommand { get; }

        public CheckConnectionState ConnectionState
        {
            get => Model.ConnectionState;
            set => Model.ConnectionState = value;
        }

        /// <summary>
        /// Gets a value indicating whether [instruction graphic shown] or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if [instruction graphic shown]; otherwise, <c>false</c>.
        /// </value>
        public bool IsInstructionGraphicShown
        {
            get => isInstructionGraphicShown;
            set { isInstructionGraphicShown = value; OnPropertyChanged(nameof(IsInstructionGraphicShown)); }
        }

        public ICommand CopyIpAddressToClipboard { get; }

        public ICommand CopyMacAddressToClipboard { get; }

        public string ResultText
        {
            get => Model.ResultText;
            set => Model.ResultText = value;
        }

        public ICommand TestConnectionCommand { get; }

        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        private void CopyTextToClipboard(string text)
        {
            try
            {
                Clipboard.SetText(text);
                Logger.Debug(text + " has been copied to the clipboard.");
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                Logger.Error(text + " can not be copied to the clipboard.");
            }
        }

        private void TriggerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Logger.Trace($"{nameof(TriggerPropertyChanged)} {e.PropertyName}");
            if (IsInstructionGraphicShown && Model.ConnectionState == CheckConnectionState.InProgress)
            {
                IsInstructionGraphicShown = false;
            }
            OnPropertyChanged(e.PropertyName);
        }
    }
}
