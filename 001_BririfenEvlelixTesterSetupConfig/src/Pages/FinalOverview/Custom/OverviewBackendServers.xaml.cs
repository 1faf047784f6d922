/*
 * Loads the backend server overview panel from its XAML markup, and the constructor does nothing
 * else, so all of the panel's layout and content come from that markup.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Custom
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OverviewBackendServers.xaml
    /// </summary>
    public partial class OverviewBackendServers
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewBackendServers"/> class.
        /// </summary>
        public OverviewBackendServers()
        {
            this.InitializeComponent();
        }
    }
}
