/*
 * Code-behind for the standard WLAN page. It binds the given WlanPageViewModel as data context,
 * clears list selections unless a WLAN key prompt is showing, and scrolls the network list back to
 * the top once a connection is established.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages;

/// <summary>
/// Interaction logic for StandardPage.xaml.
/// </summary>
public partial class MainStandardPage
{
    public MainStandardPage(WlanPageViewModel wlanViewModel)
    {
        this.InitializeComponent();
        ViewModel = wlanViewModel;
        DataContext = ViewModel;

        // The handler queues its scrolling on the UI dispatcher, so it works whichever thread
        // raises the event.
        ViewModel.Model.ConnectionEstablished += this.OnModelConnectionEstablished;
    }

    public WlanPageViewModel ViewModel { get; set; }

    private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var ctrl = sender as ListBox;
        // A selection is kept only while the WLAN key message box is displayed; otherwise it is
        // cleared immediately.
        if (!ViewModel.IsDisplayingWlanKeyMessageBox)
        {
            ctrl?.UnselectAll();
        }
    }

    private void OnModelConnectionEstablished(object sender, WlanManagerEventArgs e)
    {
        // If no ScrollViewer is found for the list, the as-cast yields null and the scroll is
        // skipped.
        Application.Current.Dispatcher.BeginInvoke(new Action(() => (ScrollViewHelper.GetScrollViewer(MainWlanListBox) as ScrollViewer)?.ScrollToTop()));
    }
}
