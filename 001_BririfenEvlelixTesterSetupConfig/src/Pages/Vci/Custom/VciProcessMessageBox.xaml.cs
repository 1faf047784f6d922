/*
 * The VCI progress dialog (connecting, updating, recovering) with its optional close button.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Custom
{
    public partial class VciProcessMessageBox : MessageBoxControl
    {
        public VciProcessMessageBox()
        {
            InitializeComponent();
        }
    }
}
