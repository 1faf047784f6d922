/*
 * Shows a skippable airplane-mode warning when the network API reports airplane mode and the user
 * has not chosen to always skip that message.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Resources = Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization.Resources;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Helper
{
    internal class AirplaneModeHelper
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly INetworkApiWrapper networkApiWrapper;
        private readonly IUserSettingsService userSettingsService;

        public AirplaneModeHelper(IMessageBoxService messageBoxService, IUserSettingsService userSettingsService, INetworkApiWrapper networkApiWrapper)
        {
            this.messageBoxService = messageBoxService;
            this.userSettingsService = userSettingsService;
            this.networkApiWrapper = networkApiWrapper;
        }

        public void ShowIsAirplaneModeOnWarning()
        {
            // The user setting is checked first, so the network wrapper is not queried when
            // skipping is allowed. Only messageBoxService is null-checked; with a null one the
            // call does nothing even when airplane mode is on.
            if (!userSettingsService.CurrentData.IsAlwaysAllowedToSkipAirplaneModeMessageBox && networkApiWrapper.IsAirplaneModeActivated)
            {
                messageBoxService?.ShowSkipWarningMessage(Resources.Network_Warning_AirplaneMode_Content, Resources.Network_Warning_AirplaneMode_Title, string.Empty, MessageBoxCheckBoxType.AirplaneMode, MessageBoxMode.AdvancedWithSkipCheckbox);
            }
        }
    }
}
