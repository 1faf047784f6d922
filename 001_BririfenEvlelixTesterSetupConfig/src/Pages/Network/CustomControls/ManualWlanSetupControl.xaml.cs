using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls
{
    /// <summary>
    /// Lets the user set up a WLAN network by hand: SSID, security, encryption, key type and key;
    /// its data context is the <see cref="ViewModels.WlanPageViewModel"/>, whose commands connect
    /// or close the box.
    /// </summary>
    public partial class ManualWlanSetupControl : MessageBoxControl
    {
        public ManualWlanSetupControl()
        {
            InitializeComponent();
        }
    }
}
