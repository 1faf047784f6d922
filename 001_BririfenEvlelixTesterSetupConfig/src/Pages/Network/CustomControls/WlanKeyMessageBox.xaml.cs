using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls
{
    /// <summary>
    /// Asks for the key (and, for a hidden network, the SSID) of the WLAN network selected on the
    /// page; its data context is the <see cref="ViewModels.WlanPageViewModel"/>, whose commands
    /// connect or cancel and close the box.
    /// </summary>
    public partial class WlanKeyMessageBox : MessageBoxControl
    {
        public WlanKeyMessageBox()
        {
            InitializeComponent();
        }
    }
}
