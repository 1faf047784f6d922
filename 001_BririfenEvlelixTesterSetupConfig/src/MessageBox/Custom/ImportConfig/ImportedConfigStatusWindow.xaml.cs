/*
 * Dialog that shows the result of a configuration import per section (ImportedConfigStatusViewModel
 * as DataContext). Either button closes it; the state machine then opens the follow-up page.
 */
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox.Custom.ImportConfig
{
    public partial class ImportedConfigStatusWindow : Window
    {
        public ImportedConfigStatusWindow()
        {
            this.InitializeComponent();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
