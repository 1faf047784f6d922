/*
 * Information dialog of one port of the tester: title, icon and description.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Custom
{
    public partial class ConnectionsMessageBox : MessageBoxControl
    {
        public ConnectionsMessageBox()
        {
            InitializeComponent();
        }
    }
}
