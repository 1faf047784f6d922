using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// The setup message box: shows a <see cref="MessageBoxViewModel"/> through the template of its
    /// mode. Every button but the support button closes the box; a button's command runs its action.
    /// </summary>
    public partial class SetupMessageBox : MessageBoxControl
    {
        public SetupMessageBox()
        {
            InitializeComponent();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button button && button.DataContext != (DataContext as MessageBoxViewModel)?.SupportButton)
            {
                RequestClose();
            }
        }
    }
}
