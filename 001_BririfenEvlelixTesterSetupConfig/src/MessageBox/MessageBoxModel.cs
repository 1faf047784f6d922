using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// What a setup message box shows: type, mode, texts and buttons. Its check box ("do not show
    /// again") writes the user setting that matches the check box type and saves the settings.
    /// </summary>
    public class MessageBoxModel
    {
        private readonly IUserSettingsService userSettingsService;

        public MessageBoxModel(IUserSettingsService userSettingsService)
        {
            this.userSettingsService = userSettingsService;
        }

        public MessageBoxType Type { get; set; }

        public MessageBoxMode Mode { get; set; }

        public MessageBoxCheckBoxType CheckBoxType { get; set; }

        public bool ShowCloseButton { get; set; }

        public bool ShowSupportButton { get; set; }

        public bool TextCenter { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string CommentText { get; set; }

        public MessageBoxButtonViewModel SupportButton { get; set; }

        public MessageBoxButtonViewModel LeftButton { get; set; }

        public MessageBoxButtonViewModel MiddleButton { get; set; }

        public MessageBoxButtonViewModel RightButton { get; set; }

        /// <summary>
        /// Gets or sets the user setting that the check box stands for; false for no check box.
        /// </summary>
        public bool IsAlwaysAllowedToSkip
        {
            get
            {
                var settings = userSettingsService.CurrentData;
                switch (CheckBoxType)
                {
                    case MessageBoxCheckBoxType.OpenShellImport:
                        return settings.IsAlwaysAllowedToSkipImportMessageBox;
                    case MessageBoxCheckBoxType.NetworkOrOnlineUpdate:
                        return settings.IsAlwaysAllowedToSkipNetworkOnlineUpdate;
                    case MessageBoxCheckBoxType.StartKeyOrVci:
                        return settings.IsAlwaysAllowedToSkipStartKeyVci;
                    case MessageBoxCheckBoxType.AirplaneMode:
                        return settings.IsAlwaysAllowedToSkipAirplaneModeMessageBox;
                    default:
                        return false;
                }
            }

            set
            {
                var settings = userSettingsService.CurrentData;
                switch (CheckBoxType)
                {
                    case MessageBoxCheckBoxType.OpenShellImport:
                        settings.IsAlwaysAllowedToSkipImportMessageBox = value;
                        break;
                    case MessageBoxCheckBoxType.NetworkOrOnlineUpdate:
                        settings.IsAlwaysAllowedToSkipNetworkOnlineUpdate = value;
                        break;
                    case MessageBoxCheckBoxType.StartKeyOrVci:
                        settings.IsAlwaysAllowedToSkipStartKeyVci = value;
                        break;
                    case MessageBoxCheckBoxType.AirplaneMode:
                        settings.IsAlwaysAllowedToSkipAirplaneModeMessageBox = value;
                        break;
                    default:
                        return;
                }

                userSettingsService.Save();
            }
        }
    }
}
