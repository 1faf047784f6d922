/*
 * Gives the proxy page the ProxyPageViewModel it is built with as the data context for its
 * checkbox and password box.
 */
using System.Windows;
using System.Windows.Controls;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages
{
    /// <summary>
    /// Interaction logic for the ProxyPage.xaml
    /// </summary>
    public partial class ProxyPage : Page
    {
        public ProxyPage(ProxyPageViewModel viewModel)
        {
            InitializeComponent();

            this.ViewModel = viewModel;
            // DataContext is set only here, so assigning ViewModel later does not rebind the page.
            this.DataContext = ViewModel;
        }

        public ProxyPageViewModel ViewModel { get; set; }
    }
}
