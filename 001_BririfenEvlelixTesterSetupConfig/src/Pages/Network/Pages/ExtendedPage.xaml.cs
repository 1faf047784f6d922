/*
 * Code-behind for the extended network page. It wraps the shared WLAN, LAN and proxy view models,
 * together with this page's own frame navigation service, in an ExtendedPageViewModel and binds it
 * as the data context. NavigateToPage passes tab selection on to that view model.
 */
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages;

/// <summary>
/// Interaction logic for ExtendedPage.xaml.
/// </summary>
public partial class ExtendedPage
{
    public ExtendedPage(
        WlanPageViewModel wlanViewModel,
        LanPageViewModel lanViewModel,
        ProxyPageViewModel proxyViewModel,
        IMessageBoxService messageBoxService,
        IUserSettingsService userSettingsService,
        INetworkApiWrapper networkApiWrapper)
    {
        // Must run first, because mainFrame only exists after the XAML is loaded and its
        // NavigationService is passed to the view model.
        this.InitializeComponent();

        ViewModel = new ExtendedPageViewModel(
            this.mainFrame.NavigationService,
            wlanViewModel,
            lanViewModel,
            proxyViewModel,
            messageBoxService,
            userSettingsService,
            networkApiWrapper);

        DataContext = ViewModel;
    }

    public ExtendedPageViewModel ViewModel { get; set; }

    public void NavigateToPage(MainTabPageId pageId)
    {
        ViewModel.TabNavigationToExtendedPage(pageId);
    }
}
