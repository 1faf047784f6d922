/*
 * WPF page of the scope of supply step: a button that opens the list of supplied items.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview
{
    public partial class SupplyOverviewPage : Page
    {
        public SupplyOverviewPage()
        {
            InitializeComponent();
        }
    }
}
