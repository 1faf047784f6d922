using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// The setup message box: title, text, optional content, comment, the "do not show again"
    /// check box and the buttons of a <see cref="MessageBoxViewModel"/>. Every button but the
    /// support button closes the box; a button's command runs its action.
    /// </summary>
    public partial class SetupMessageBox : MessageBoxControl
    {
        public SetupMessageBox()
        {
            InitializeComponent();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            RequestClose();
        }
    }
}
