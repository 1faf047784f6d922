/*
 * WPF page code-behind that keeps the view model passed to its constructor and sets it as the
 * page's DataContext for data binding.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Pages
{
    public partial class LanPage : Page
    {
        public LanPageViewModel ViewModel { get; set; }

        public LanPage(LanPageViewModel lanViewModel)
        {
            InitializeComponent();
            ViewModel = lanViewModel;
            DataContext = ViewModel;
        }
    }
}
