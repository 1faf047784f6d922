namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Common.Logging;
    using Core;
    using Core.Wpf.Mvvm;
    using Localization;
    using MessageBox;
    using Properties;

    /// <summary>
    /// Implements the logic for the Connections page
    /// </summary>
    public class ConnectionsPageViewModel : ViewModel, IConnectionsPageViewModel
    {
        private static readonly string ImageFileNameAcInput =
            "pack://application:,,,/Assets/Pages/Connections/power.svg";
        private static readonly string ImageFileNameFan =
            "pack://application:,,,/Assets/Pages/Connections/fan.svg";
        private static readonly string ImageFileNameLan =
            "pack://application:,,,/Assets/Pages/Connections/lan.svg";
        private static readonly string ImageFileNameSdCard =
            "pack://application:,,,/Assets/Pages/Connections/sd_audio.svg";
        private static readonly string ImageFileNameUsb2Left =
            "pack://application:,,,/Assets/Pages/Connections/usb_2.0_01.svg";
        private static readonly string ImageFileNameUsb2LowerRight =
            "pack://application:,,,/Assets/Pages/Connections/usb_2.0_03.svg";
        private static readonly string ImageFileNameUsb2UpperRight =
            "pack://application:,,,/Assets/Pages/Connections/usb_2.0_02.svg";
        private static readonly string ImageFileNameUsb3 =
            "pack://application:,,,/Assets/Pages/Connections/usb_3.0.svg";
        private static readonly string ImageFileNameWifi =
            "pack://application:,,,/Assets/Pages/Connections/wifi.svg";
        private const string ImageFilePath = "pack://application:,,,/Assets/Pages/Connections/";

        private static readonly ILog Logger = LogManager.GetLogger<ConnectionsPageViewModel>();

        private readonly IMessageBoxService messageBoxService;

        private readonly Dictionary<ConnectionsId, System.Tuple<string, string, string>> popupData;

        /// <summary>
        /// Gets the current ConfigAssist application mode
        /// </summary>
        public ConfigAssistMode ConfigAssistMode { get; } = Settings.Default.ConfigAssistMode;

        public ConnectionsPageViewModel(IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
            this.messageBoxService = messageBoxService;
            this.ApplicationMode = applicationMode;

            this.popupData = this.CreatePopupData();

            this.OpenWifiCommand = new RelayCommand(this.OpenWifiCallback);
            this.OpenSdCardCommand = new RelayCommand(this.OpenSdCardCallback);

            this.OpenUsb3LeftCommand = new RelayCommand(this.OpenUsb3LeftCallback);
            this.OpenUsb2LeftCommand = new RelayCommand(this.OpenUsb2LeftCallback);

            this.OpenFanCommand = new RelayCommand(this.OpenFanCallback);
            this.OpenLanCommand = new RelayCommand(this.OpenLanCallback);

            this.OpenUsb2UpperRightCommand = new RelayCommand(this.OpenUsb2UpperRightCallback);
            this.OpenUsb2LowerRightCommand = new RelayCommand(this.OpenUsb2LowerRightCallback);

            this.OpenAcInputCommand = new RelayCommand(this.OpenAcInputCallback);

            this.OpenButtonsBottomCommand = new RelayCommand(this.OpenButtonsBottomCallback);

            this.CloseCommand = new RelayCommand<MessageBoxControl>((messageBox) => this.CloseCallback(messageBox));
        }

        public ConfigAssistMode ApplicationMode { get; }

        /// <summary>
        /// Gets the close command for popup window
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Gets/sets the path to the current info icon
        /// </summary>
        public string IconFilePath { get; set; }

        /// <summary>
        /// Gets the command to open the ac input info popup
        /// </summary>
        public ICommand OpenAcInputCommand { get; }

        /// <summary>
        /// Gets the command to open the buttons info popup
        /// </summary>
        public ICommand OpenButtonsBottomCommand { get; }

        /// <summary>
        /// Gets the command to open the fan info popup
        /// </summary>
        public ICommand OpenFanCommand { get; }

        /// <summary>
        /// Gets the command to open the LAN info popup
        /// </summary>
        public ICommand OpenLanCommand { get; }

        /// <summary>
        /// Gets the command to open the SD card info popup
        /// </summary>
        public ICommand OpenSdCardCommand { get; }

        /// <summary>
        /// Gets the command to open the USB2 left info popup
        /// </summary>
        public ICommand OpenUsb2LeftCommand { get; }

        /// <summary>
        /// Gets the command to open USB2 lower right info popup
        /// </summary>
        public ICommand OpenUsb2LowerRightCommand { get; }

        /// <summary>
        /// Gets the command to open USB2 upper right info popup
        /// </summary>
        public ICommand OpenUsb2UpperRightCommand { get; }

        /// <summary>
        /// Gets the command to open the USB3 info popup
        /// </summary>
        public ICommand OpenUsb3LeftCommand { get; }

        /// <summary>
        /// Gets the command to open the WiFi info popup
        /// </summary>
        public ICommand OpenWifiCommand { get; }

        /// <summary>
        /// Gets/sets the content of the current popup window
        /// </summary>
        public string PopupContent { get; set; }

        /// <summary>
        /// Gets/sets the title of the current popup window
        /// </summary>
        public string PopupTitle { get; set; }

        /// <inheritdoc/>
        public Configuration.Types.ConfigXdPad2Button ExportConfig()
        {
            return null;
        }

        /// <inheritdoc/>
        public void ImportConfig(Configuration.Types.ConfigXdPad2Button config)
        {
        }

        /// <inheritdoc/>
        public void Init()
        {
        }

        /// <inheritdoc/>
        public void Save()
        {
        }

        /// <summary>
        /// Close callback for the popup window
        /// </summary>
        /// <param name="messageBox"> The messageBox popup </param>
        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        /// <summary>
        /// Create the popup data for each connection image.
        /// </summary>
        /// <returns> A <see cref="Dictionary{TKey, TValue}"/> with a <see cref="ConnectionsId"/> as key and a <see cref="System.Tuple"/> as value </returns>
        private Dictionary<ConnectionsId, System.Tuple<string, string, string>> CreatePopupData()
        {
            return new Dictionary<ConnectionsId, System.Tuple<string, string, string>>()
            {
                { ConnectionsId.Wifi, System.Tuple.Create(Resources.Connections_DescriptionLeftWifi, Resources.Connections_PopupContentWifi, ImageFileNameWifi) },
                { ConnectionsId.SdCard, System.Tuple.Create(Resources.Connections_DescriptionLeftSdCard, Resources.Connections_PopupContentSdCard, ImageFileNameSdCard) },
                { ConnectionsId.Usb3Left, System.Tuple.Create(Resources.Connections_PopupDescriptionUsb3, Resources.Connections_PopupContentUsb3, ImageFileNameUsb3) },
                { ConnectionsId.Usb2Left, System.Tuple.Create(Resources.Connections_PopupDescriptionUsb2, Resources.Connections_PopupContentUsb2, ImageFileNameUsb2Left) },
                { ConnectionsId.Fan, System.Tuple.Create(Resources.Connections_DescriptionRightFan, Resources.Connections_PopupContentFan, ImageFileNameFan) },
                { ConnectionsId.Lan, System.Tuple.Create(Resources.Connections_DescriptionRightLan, Resources.Connections_PopupContentLan, ImageFileNameLan) },
                { ConnectionsId.Usb2UpperRight, System.Tuple.Create(Resources.Connections_DescriptionUsb2, Resources.Connections_PopupContentUsb2, ImageFileNameUsb2UpperRight) },
                { ConnectionsId.Usb2LowerRight, System.Tuple.Create(Resources.Connections_DescriptionUsb2, Resources.Connections_PopupContentUsb2, ImageFileNameUsb2LowerRight) },
                { ConnectionsId.AcInput, System.Tuple.Create(Resources.Connections_DescriptionRightAcInput, Resources.Connections_PopupContentAcInput, ImageFileNameAcInput) },
            };
        }

        /// <summary>
        ///  Callback to open the AcInput info popup
        /// </summary>
        private void OpenAcInputCallback()
        {
            this.SetValues(ConnectionsId.AcInput);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open the buttons info popup
        /// </summary>
        private void OpenButtonsBottomCallback()
        {
            this.messageBoxService.ShowButtonsInfo(this);
        }

        /// <summary>
        /// Callback to open the Fan info popup
        /// </summary>
        private void OpenFanCallback()
        {
            this.SetValues(ConnectionsId.Fan);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open the LAN info popup
        /// </summary>
        private void OpenLanCallback()
        {
            this.SetValues(ConnectionsId.Lan);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open the SD Card info popup
        /// </summary>
        private void OpenSdCardCallback()
        {
            this.SetValues(ConnectionsId.SdCard);
            this.messageBoxService.ShowConnectionsSdCardInfo(this);
        }

        /// <summary>
        /// Callback to open the USB2 left info popup
        /// </summary>
        private void OpenUsb2LeftCallback()
        {
            this.SetValues(ConnectionsId.Usb2Left);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open USB2 lower right info popup
        /// </summary>
        private void OpenUsb2LowerRightCallback()
        {
            this.SetValues(ConnectionsId.Usb2LowerRight);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open USB2 upper right info popup
        /// </summary>
        private void OpenUsb2UpperRightCallback()
        {
            this.SetValues(ConnectionsId.Usb2UpperRight);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open the USB3 info popup
        /// </summary>
        private void OpenUsb3LeftCallback()
        {
            this.SetValues(ConnectionsId.Usb3Left);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Callback to open the WiFi info popup
        /// </summary>
        private void OpenWifiCallback()
        {
            this.SetValues(ConnectionsId.Wifi);
            this.messageBoxService.ShowConnectionsInfo(this);
        }

        /// <summary>
        /// Set the popup properties with the connections data
        /// </summary>
        /// <param name="messageBoxId"> The messageBox id </param>
        private void SetValues(ConnectionsId messageBoxId)
        {
            if (this.popupData.ContainsKey(messageBoxId))
            {
                this.PopupTitle = this.popupData[messageBoxId].Item1;
                this.PopupContent = this.popupData[messageBoxId].Item2;
                this.IconFilePath = this.popupData[messageBoxId].Item3;
            }
            else
            {
                Logger.Error($"The selected Connection Id is invalid: {messageBoxId}");
                this.PopupTitle = string.Empty;
                this.PopupContent = string.Empty;
                this.IconFilePath = string.Empty;
            }
        }
    }
}
