using System.CodeDom.Compiler;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.ViewModels;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Pages
{
    public partial class ExtendedPage : Page
    {
        private static readonly ILog Logger = LogManager.GetLogger<ExtendedPage>();

        public ExtendedPage(IMessageBoxService messageBoxService, LanPageViewModel lanPageViewModel, ProxyPageViewModel proxyPageViewModel)
        {
            Logger.Trace(System.Reflection.MethodBase.GetCurrentMethod()?.Name);
            InitializeComponent();

            ViewModel = new ExtendedPageViewModel(mainFrame.NavigationService, messageBoxService, lanPageViewModel, proxyPageViewModel);
            DataContext = ViewModel;
        }

        public ExtendedPageViewModel ViewModel { get; set; }

        public void NavigateToPage(TabId pageId)
        {
            ViewModel.TabNavigationToExtendedPage(pageId);
        }
    }
}
