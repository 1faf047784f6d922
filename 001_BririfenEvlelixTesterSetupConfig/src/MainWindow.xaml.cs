/*
 * Hosts the assistant's main window and switches its navigation area between a start template and
 * the page navigation bar, driven by mediator messages and user settings. Message boxes from the
 * message box service are shown one at a time: a semaphore shared by all instances is taken when a
 * box opens and released only when a box asks to close. A size handler moves the content, backdrop
 * and message box grids in or out of the scroll viewer at a fixed threshold. Closing is cancelled
 * and announced through the mediator unless the mediator's exit command has started the shutdown.
 * Configure must run after construction, since it registers every mediator and service handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Init;

#pragma warning disable CS1591
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public partial class MainWindow : IDisposable
    {
        /// <summary>
        /// Resource keys of data templates, looked up with FindResource by GetTemplateInstance.
        /// </summary>
        public const string TemplateConfigAvailableStart = "ConfigAvailableStart";

        public const string TemplateNameNavigation = "Navigation";

        public const string TemplateNoConfigAvailableStart = "NoConfigAvailableStart";

        /// <summary>
        /// Size thresholds: the window counts as small when its width is under 1280 or its height
        /// is under 660, so exactly 1280 by 660 is not small.
        /// </summary>
        private const int MinimumHeight = 660;

        private const int MinimumWidth = 1280;

        private static readonly ILog Logger = LogManager.GetLogger(nameof(MainWindow));

        /// <summary>
        /// Static, so open boxes and the lock are shared by every MainWindow instance; boxes are
        /// keyed by their MessageBoxId.
        /// </summary>
        private static readonly Dictionary<Guid, MessageBoxControl> MessageBoxes = new Dictionary<Guid, MessageBoxControl>();

        /// <summary>
        /// Count of one: a new message box waits until the one showing now has sent its close
        /// request.
        /// </summary>
        private static readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1, 1);

        private readonly ConfigAssistMode applicationMode;

        private readonly IMediator<MediatorMessage> mediator;

        private readonly IMessageBoxService messageBoxService;

        private readonly NavigationControlViewModel navigationControlViewModel;

        private readonly IUserSettingsService userSettingsService;

        private readonly MainWindowViewModel viewModel;

        private bool disposedValue;

        /// <summary>
        /// Set only by CloseApplication, so OnClosing lets that shutdown through.
        /// </summary>
        private bool isForceShutdown;

        /// <summary>
        /// Starts true because the XAML places the content inside the scroll viewer grids, so a
        /// first resize to a large size moves it out.
        /// </summary>
        private bool isMainWindowSmall = true;

        public MainWindow(MainWindowViewModel mainWindowViewModel, IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, IUserSettingsService userSettingsService, IPageController pageController, ConfigAssistMode applicationMode)
        {
            this.InitializeComponent();
            // The navigation model and view model are built here from the same mediator and
            // settings service the window itself uses.
            var model = new NavigationControlModel(mediator, userSettingsService);
            this.navigationControlViewModel = new NavigationControlViewModel(model, mediator, pageController, applicationMode);
            this.viewModel = mainWindowViewModel;
            this.mediator = mediator;
            this.messageBoxService = messageBoxService;
            this.userSettingsService = userSettingsService;
            this.applicationMode = applicationMode;
            this.SizeChanged += this.OnSizeChanged;
            this.Closing += this.OnClosing;
        }

        public void AddNavigationBarIcons(LinkedList<PageId> pages)
        {
            this.navigationControlViewModel.AddNavigationBarIcons(pages);
        }

        public void Configure()
        {
            // Picks the start template before the DataContext is set, so the template element
            // exists when binding begins.
            this.UpdateConfigurationNavigation();
            this.DataContext = this.viewModel;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Mediator handlers are registered on the window's dispatcher, so navigation and exit
            // callbacks run against this window's UI.
            this.Dispatcher.Invoke(() =>
            {
                this.mediator.Register<NavigationType>(MediatorMessage.Navigation, this.UpdateNavigation);
                this.mediator.Register(MediatorMessage.ExitCommand, this.CloseApplication);
            });

            this.messageBoxService.OnNewMessageBox += this.OnMessageBoxServiceNewMessageBox;
            this.messageBoxService.OnFullscreenVideo += this.OnMessageBoxServiceFullscreenVideo;
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Is not needed because destructor is not implemented.")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Disposes the static semaphore that every instance shares.
                    Semaphore.Dispose();
                }

                this.disposedValue = true;
            }
        }

        private void CloseApplication()
        {
            // Set before Shutdown so OnClosing sees it and does not cancel the close.
            this.isForceShutdown = true;
            Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
        }

        private FrameworkElement GetTemplateInstance(string key, object dataContext = null)
        {
            // LoadContent builds a new element tree on every call; FindResource throws if the key
            // is missing.
            var result = (FrameworkElement)((DataTemplate)this.FindResource(key)).LoadContent();
            if (dataContext != null)
            {
                result.DataContext = dataContext;
            }

            return result;
        }

        /// <summary>
        /// Failures are logged and not thrown, and OnSizeChanged updates its size flag either way.
        /// </summary>
        private void MoveContentBetweenGrids(Grid oldParent, Grid newParent, UIElement content)
        {
            try
            {
                oldParent.RemoveChild(content);
                newParent.AddChild(content);
            }
            catch (Exception e)
            {
                Logger.Error("An error occurred during resizing the application window.", e);
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!this.isForceShutdown)
            {
                this.mediator.NotifyColleagues(MediatorMessage.MainWindowClosing);
                // Without this flag the close is always cancelled; the mediator message leaves the
                // decision to whoever handles it, which can end in CloseApplication.
                e.Cancel = true;
            }
        }

        private void OnMessageBoxCloseRequested(object sender, MessageBoxCloseEventArgs e)
        {
            if (MessageBoxes.TryGetValue(e.MessageBoxId, out var messageBoxControl))
            {
                this.MessageBoxContentGrid.Children.Remove(messageBoxControl);
                MessageBoxes.Remove(e.MessageBoxId);
            }
            else
            {
                Logger.Debug($"Did not find MessageBox with id={e.MessageBoxId} in dictionary.");
            }

            // Backdrop and box layer are hidden only once no box is left in the dictionary.
            if (MessageBoxes.Count == 0)
            {
                this.MessageBoxBackground.Visibility = Visibility.Collapsed;
                this.MessageBoxGrid.Visibility = Visibility.Collapsed;
            }

            this.mediator.NotifyColleagues(MediatorMessage.CloseWaitMessage);
            // Releases the lock taken in OnMessageBoxServiceNewMessageBox; this runs on every
            // close request, including when the id was not found.
            Semaphore.Release();
        }

        private void OnMessageBoxServiceFullscreenVideo(object sender, System.EventArgs e)
        {
            var fullscreenVideoWindow = new FullScreenVideoWindow();
            this.BlackVideoPaneGrid.Visibility = Visibility.Visible;
            this.WindowStyle = WindowStyle.None;
            // ShowDialog blocks until the video window closes; meanwhile the black pane covers the
            // content and the border is removed, and both are restored afterwards.
            fullscreenVideoWindow.ShowDialog();
            this.BlackVideoPaneGrid.Visibility = Visibility.Hidden;
            this.WindowStyle = WindowStyle.SingleBorderWindow;
        }

        private async void OnMessageBoxServiceNewMessageBox(object sender, MessageBoxEventArgs e)
        {
            // Async void event handler: it waits without blocking while another box is open, and
            // ConfigureAwait(true) resumes on the captured context.
            await Semaphore.WaitAsync().ConfigureAwait(true);

            if (e.ShowWaitBackground)
            {
                this.mediator.NotifyColleagues(MediatorMessage.ShowWaitMessage);
            }

            var messageBox = e.View;
            messageBox.DataContext = e.ViewModel;

            // Dictionary entry and close subscription are added before the box becomes visible, so
            // a close request always finds its entry.
            this.Dispatcher.Invoke(() =>
            {
                MessageBoxes.Add(messageBox.MessageBoxId, messageBox);
                messageBox.OnCloseRequested += this.OnMessageBoxCloseRequested;
                this.MessageBoxContentGrid.Children.Add(messageBox);
                this.viewModel.MessageBoxType = messageBox.MessageBoxType;
                this.MessageBoxGrid.Visibility = Visibility.Visible;
                this.MessageBoxBackground.Visibility = Visibility.Visible;
            });

            // An empty call at Render priority lets queued work of that priority or higher run
            // first, so the box has been laid out before OnDisplayed is called.
            messageBox.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Render);

            this.Dispatcher.Invoke(messageBox.OnDisplayed);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Example: a 1200 by 800 window is small because the width is under 1280, so content
            // moves into the scroll viewer; at 1400 by 800 it moves back out.
            var isScreenSmall = e.NewSize.Width < MinimumWidth || e.NewSize.Height < MinimumHeight;
            // Content moves only when the size category changes, so repeated resizes within one
            // category do nothing.
            if (!this.isMainWindowSmall && isScreenSmall)
            {
                this.MoveContentBetweenGrids(this.FrameWindowContentGrid, this.ScrollViewContentGrid, this.ContentGrid);
                this.MoveContentBetweenGrids(this.FrameWindowContentGrid, this.WholeScrollViewContentGrid, this.MessageBoxBackground);
                this.MoveContentBetweenGrids(this.FrameWindowContentGrid, this.WholeScrollViewContentGrid, this.MessageBoxGrid);
                this.isMainWindowSmall = true;
            }
            else if (this.isMainWindowSmall && !isScreenSmall)
            {
                this.MoveContentBetweenGrids(this.ScrollViewContentGrid, this.FrameWindowContentGrid, this.ContentGrid);
                this.MoveContentBetweenGrids(this.WholeScrollViewContentGrid, this.FrameWindowContentGrid, this.MessageBoxBackground);
                this.MoveContentBetweenGrids(this.WholeScrollViewContentGrid, this.FrameWindowContentGrid, this.MessageBoxGrid);
                this.isMainWindowSmall = false;
            }

            // Leaves the routed SizeChanged event unhandled so other handlers still see it.
            e.Handled = false;
        }

        private void UpdateConfigurationNavigation()
        {
            // The minimalistic mode gets the configured start even when setup is not finished.
            if (this.userSettingsService.CurrentData.IsConfigCompleted || this.applicationMode.IsMinimalistic())
            {
                // Adds without clearing NavigationGrid; UpdatePagesNavigation and the Config case
                // of UpdateNavigation clear it.
                this.NavigationGrid.Children.Add(this.GetTemplateInstance(TemplateConfigAvailableStart));
                this.WelcomeTextBlock.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.NavigationGrid.Children.Add(this.GetTemplateInstance(TemplateNoConfigAvailableStart));
                this.WelcomeTextBlock.Visibility = Visibility.Visible;
            }
        }

        private void UpdateNavigation(NavigationType type)
        {
            switch (type)
            {
                case NavigationType.Config:
                    this.NavigationGrid.Children.Clear();
                    this.UpdateConfigurationNavigation();
                    break;

                case NavigationType.Pages:
                    this.WelcomeTextBlock.Visibility = Visibility.Collapsed;
                    this.UpdatePagesNavigation();
                    break;

                default:
                    // Any NavigationType other than Config or Pages throws here, inside the
                    // mediator callback.
                    throw new ArgumentException($"Invalid argument {type}.");
            }
        }

        private void UpdatePagesNavigation()
        {
            this.NavigationGrid.Children.Clear();
            // Selects SupplyOverview before the template is built, so the navigation bar opens
            // with that page selected.
            this.navigationControlViewModel.UpdateNavigationSelection(new NavigationOptions(this.applicationMode) { PageId = PageId.SupplyOverview });

            var content = this.GetTemplateInstance(TemplateNameNavigation, this.navigationControlViewModel);
            this.NavigationGrid.Children.Add(content);
        }
    }
}
#pragma warning restore CS1591
