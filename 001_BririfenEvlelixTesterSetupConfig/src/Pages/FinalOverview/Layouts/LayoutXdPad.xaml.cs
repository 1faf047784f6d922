namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Layouts
{
    using Properties;

    using System.Windows.Controls;
    using System.Windows;

    /// <summary>
    /// Interaktionslogik für LayoutXdPad.xaml
    /// </summary>
    public partial class LayoutXdPad
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutXdPad"/> class.
        /// </summary>
        public LayoutXdPad()
        {
            this.InitializeComponent();

            if (Settings.Default.OnlineUpdate_PageAvailable == false)
            {
                // A zero-height row takes no space but keeps the row numbering, so the other
                // panels' Grid.Row values still hold.
                this.OnlineUpdateRow.Height = new GridLength(0);
                this.StartKeyControl.Margin = new Thickness(3, 6, 6, 3);
            }
        }
    }
}
