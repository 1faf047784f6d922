/*
 * WPF page of the connections step; its content template follows the view model the wrapper sets as
 * data context (port information buttons, or the function button mapping).
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    public partial class ConnectionsPage : Page
    {
        public ConnectionsPage()
        {
            InitializeComponent();
        }
    }
}
