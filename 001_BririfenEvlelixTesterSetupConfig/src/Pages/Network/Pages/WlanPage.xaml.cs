/*
 * Shows the wireless network list from a WlanPageViewModel, keeps the list from holding a
 * selection, and scrolls it to the top whenever the view model's Model raises
 * ConnectionEstablished.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan;

using System;
using System.Windows;
using System.Windows.Controls;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Pages
{
    /// <summary>
    /// Interaction logic for the WlanPage.xaml
    /// </summary>
    public partial class WlanPage : Page
    {
        public WlanPage(WlanPageViewModel wlanViewModel)
        {
            InitializeComponent();

            this.ViewModel = wlanViewModel;
            this.DataContext = ViewModel;

            // ViewModel.Model must be non-null here, or construction throws.
            ViewModel.Model.ConnectionEstablished += OnModelConnectionEstablished;
        }

        public WlanPageViewModel ViewModel { get; set; }

        #region Event Handlers

        /// <summary>
        /// Clears any selection as soon as it is made, so no list item stays selected.
        /// </summary>
        private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as ListBox)?.UnselectAll();
        }

        private void OnModelConnectionEstablished(object sender, WlanManagerEventArgs e)
        {
            // Queued on the application dispatcher so the scroll runs on the UI thread whichever
            // thread raised the event; nothing happens if no ScrollViewer is found.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (ScrollViewHelper.GetScrollViewer(ExtendedWlanListBox) as ScrollViewer)?.ScrollToTop();
            }));
        }

        #endregion
    }
}
