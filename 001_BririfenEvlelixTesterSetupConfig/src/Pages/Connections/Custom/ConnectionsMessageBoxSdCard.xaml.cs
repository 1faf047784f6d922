/*
 * Information dialog of the SD card slot and the headphone jack beside it.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Custom
{
    public partial class ConnectionsMessageBoxSdCard : MessageBoxControl
    {
        public ConnectionsMessageBoxSdCard()
        {
            InitializeComponent();
        }
    }
}
