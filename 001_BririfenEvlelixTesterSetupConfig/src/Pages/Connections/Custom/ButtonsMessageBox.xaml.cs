/*
 * Information dialog of the buttons below the tester's screen.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Custom
{
    public partial class ButtonsMessageBox : MessageBoxControl
    {
        public ButtonsMessageBox()
        {
            InitializeComponent();
        }
    }
}
