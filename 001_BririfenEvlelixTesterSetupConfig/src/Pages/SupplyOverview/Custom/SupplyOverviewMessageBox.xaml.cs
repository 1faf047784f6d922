/*
 * Information dialog of the scope of supply: the items supplied for the application mode.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview.Custom
{
    public partial class SupplyOverviewMessageBox : MessageBoxControl
    {
        public SupplyOverviewMessageBox()
        {
            InitializeComponent();
        }
    }
}
