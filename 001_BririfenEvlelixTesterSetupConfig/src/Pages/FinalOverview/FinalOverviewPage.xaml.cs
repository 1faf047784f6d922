/*
 * WPF page of the final overview step: the layout for the application mode, and the data templates
 * that the overview's template selectors look up.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public partial class FinalOverviewPage : Page
    {
        public FinalOverviewPage()
        {
            InitializeComponent();
        }
    }
}
