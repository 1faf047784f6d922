/*
 * Box shown once when the final overview is reached with the tester configured; it has no view
 * model, so its OK button closes it here.
 */
using System.Windows;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview
{
    public partial class CongratulationsMessageBox : MessageBoxControl
    {
        public CongratulationsMessageBox()
        {
            InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            RequestClose();
        }
    }
}
