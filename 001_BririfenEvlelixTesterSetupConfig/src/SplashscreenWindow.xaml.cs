/*
 * Splash screen shown while the pages and the main window are built; App closes it once the main
 * window is active.
 */
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public partial class SplashscreenWindow : Window
    {
        public SplashscreenWindow()
        {
            this.InitializeComponent();
        }
    }
}
