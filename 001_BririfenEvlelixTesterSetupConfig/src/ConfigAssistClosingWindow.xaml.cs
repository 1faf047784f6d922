/*
 * Window shown at startup when the setup service did not start within the waiting time or is not
 * installed.
 */
using System.Windows;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public partial class ConfigAssistClosingWindow : Window
    {
        public ConfigAssistClosingWindow(IMessageBoxService messageBoxService)
        {
            this.InitializeComponent();
        }
    }
}
