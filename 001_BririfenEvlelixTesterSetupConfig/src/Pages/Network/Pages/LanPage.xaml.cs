/*
 * Gives the wired network page the LanPageViewModel it is built with as its data context.
 */
using System.Windows;
using System.Windows.Controls;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages
{
    /// <summary>
    /// Interaction logic for the LanPage.xaml
    /// </summary>
    public partial class LanPage : Page
    {
        public LanPage(LanPageViewModel viewModel)
        {
            InitializeComponent();

            this.ViewModel = viewModel;
            this.DataContext = ViewModel;
        }
        /// <summary>
        /// The page's DataContext is set only in the constructor, so replacing this property
        /// afterwards does not rebind the page.
        /// </summary>
        public LanPageViewModel ViewModel { get; set; }
    }
}
