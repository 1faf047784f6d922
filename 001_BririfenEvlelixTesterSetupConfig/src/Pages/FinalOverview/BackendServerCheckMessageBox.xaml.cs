/*
 * Box of the backend server check: the server groups with each server's status, help, a restart
 * of the check and close; its view model is OverviewBackendServersViewModel.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public partial class BackendServerCheckMessageBox : MessageBoxControl
    {
        public BackendServerCheckMessageBox()
        {
            InitializeComponent();
        }
    }
}
