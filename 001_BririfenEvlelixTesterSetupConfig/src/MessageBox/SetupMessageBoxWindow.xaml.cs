using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// A window hosting one setup message box (its DataContext is the box's view model); it
    /// closes when the box asks to close.
    /// </summary>
    public partial class SetupMessageBoxWindow : Window
    {
        public SetupMessageBoxWindow()
        {
            InitializeComponent();
            SetupBox.OnCloseRequested += (sender, e) => Close();
        }
    }
}
