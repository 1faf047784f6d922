/*
 * Loads the OpenShell network overview panel from its XAML, and the constructor adds no logic, so
 * all of the panel's elements and layout are defined in that markup.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Custom
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OverviewNetworkOpenShell.xaml
    /// </summary>
    public partial class OverviewNetworkOpenShell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewNetworkOpenShell"/> class.
        /// </summary>
        public OverviewNetworkOpenShell()
        {
            this.InitializeComponent();
        }
    }
}
