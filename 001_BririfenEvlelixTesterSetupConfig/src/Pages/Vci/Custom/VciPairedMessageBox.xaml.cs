/*
 * The dialog shown after a successful VCI pairing, with the paired VCI's name and serial number.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Custom
{
    public partial class VciPairedMessageBox : MessageBoxControl
    {
        public VciPairedMessageBox()
        {
            InitializeComponent();
        }
    }
}
