namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// Shows the text of a running process; whoever started the process closes it.
    /// </summary>
    public partial class ProcessMessageBox : MessageBoxControl
    {
        public ProcessMessageBox()
        {
            InitializeComponent();
        }
    }
}
