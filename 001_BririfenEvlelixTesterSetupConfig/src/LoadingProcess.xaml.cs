/*
 * Small window that shows one waiting text while startup waits, for example for the setup service.
 */
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public partial class LoadingProcess : Window
    {
        public LoadingProcess(string text)
        {
            this.InitializeComponent();
            this.TextBlock.Text = text;
        }
    }
}
