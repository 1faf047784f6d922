namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.CustomControls.MessageBox
{
    /// <summary>
    /// Message box to enter a start key by hand.
    /// </summary>
    public partial class StartKeyManualMessageBox : ConfigAssist.MessageBox.MessageBoxControl
    {
        public StartKeyManualMessageBox()
        {
            InitializeComponent();
        }
    }
}
