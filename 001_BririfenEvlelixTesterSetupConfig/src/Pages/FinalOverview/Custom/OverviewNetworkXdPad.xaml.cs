/*
 * Loads the XdPad network overview panel from its XAML, and the constructor adds no logic, so all
 * of the panel's elements and layout are defined in that markup.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Custom
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OverviewNetworkXdPad.xaml
    /// </summary>
    public partial class OverviewNetworkXdPad
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewNetworkXdPad"/> class.
        /// </summary>
        public OverviewNetworkXdPad()
        {
            this.InitializeComponent();
        }
    }
}
