/*
 * Loads the universal overview panel from its XAML, and the constructor only calls
 * InitializeComponent, so all of the panel's elements and layout come from that markup.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Custom
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OverviewUniversal.xaml
    /// </summary>
    public partial class OverviewUniversal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewUniversal"/> class.
        /// </summary>
        public OverviewUniversal()
        {
            this.InitializeComponent();
        }
    }
}
