namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey
{
    /// <summary>
    /// Start key page: device ids, start key check and import, order contact.
    /// </summary>
    public partial class StartKeyPage : System.Windows.Controls.Page
    {
        public StartKeyPage()
        {
            InitializeComponent();
        }
    }
}
