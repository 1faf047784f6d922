/*
 * Builds the summary layout for the OpenShell device from its XAML. When the online update page is
 * switched off, it widens the network panel across two grid columns and gives it new margins.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Layouts
{
    using Properties;

    using System.Windows.Controls;
    using System.Windows;

    /// <summary>
    /// Interaktionslogik für LayoutOpenShell.xaml
    /// </summary>
    public partial class LayoutOpenShell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutOpenShell"/> class.
        /// </summary>
        public LayoutOpenShell()
        {
            // InitializeComponent creates the named XAML elements, so it must run before
            // NetworkControl is used below.
            this.InitializeComponent();

            if (Settings.Default.OnlineUpdate_PageAvailable == false)
            {
                // A span of 2 lets the panel cover its own column and the next one.
                this.NetworkControl.SetValue(Grid.ColumnSpanProperty, 2);
                this.NetworkControl.Margin = new Thickness(6, 6, 6, 3);
            }
        }
    }
}
