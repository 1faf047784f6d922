/*
 * WPF page code-behind whose markup holds a CustomPasswordBox for the proxy key; the constructor
 * stores the given view model and makes it the DataContext for bindings.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Pages
{
    public partial class ProxyPage : Page
    {
        public ProxyPageViewModel ViewModel { get; set; }

        public ProxyPage(ProxyPageViewModel proxyViewModel)
        {
            InitializeComponent();
            ViewModel = proxyViewModel;
            DataContext = ViewModel;
        }
    }
}
