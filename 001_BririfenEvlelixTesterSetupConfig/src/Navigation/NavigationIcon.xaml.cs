/*
 * Defines a navigation-bar icon control whose display state lives in dependency properties, so
 * bindings in its XAML react when the navigation view model changes them. The constructor makes
 * the control its own DataContext, so those bindings resolve against these properties directly.
 * Command, HiddenPageState, NavigationIconState and NavigationPageId are plain properties that
 * raise no change notification, so bindings only see the value they first read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    /// <summary>
    /// Interaction logic for NavigationIcon.xaml
    /// </summary>
    public partial class NavigationIcon : UserControl
    {
        /// <summary>
        /// Each registration names the wrapper property below and sets its default: null for the
        /// icon path, false for every flag and PageState.Init for the page state.
        /// </summary>
        public static readonly DependencyProperty IconPathProperty = DependencyProperty.Register("IconPath",
            typeof(string), typeof(NavigationIcon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsCommandEnabledProperty = DependencyProperty.Register(
            "IsCommandEnabled", typeof(bool), typeof(NavigationIcon), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsFirstProperty = DependencyProperty.Register("IsFirst",
            typeof(bool), typeof(NavigationIcon), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsIconVisitedProperty = DependencyProperty.Register("IsIconVisited",
            typeof(bool), typeof(NavigationIcon), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsLastProperty = DependencyProperty.Register("IsLast",
            typeof(bool), typeof(NavigationIcon), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsNextIconVisitedProperty = DependencyProperty.Register(
            "IsNextIconVisited", typeof(bool), typeof(NavigationIcon), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty PageStateProperty = DependencyProperty.Register("PageState",
            typeof(PageState), typeof(NavigationIcon), new FrameworkPropertyMetadata(PageState.Init));

        public NavigationIcon()
        {
            InitializeComponent();
            // Without this, bindings would resolve against the DataContext inherited from the
            // parent element instead of this control's own properties.
            DataContext = this;
        }

        /// <summary>
        /// A plain auto-property, so a command assigned after bindings have been evaluated is not
        /// picked up by them.
        /// </summary>
        public ICommand Command { get; set; }

        public PageState HiddenPageState { get; set; }

        public string IconPath
        {
            get => (string)GetValue(IconPathProperty);
            set => SetValue(IconPathProperty, value);
        }

        public bool IsCommandEnabled
        {
            get => (bool)GetValue(IsCommandEnabledProperty);
            set => SetValue(IsCommandEnabledProperty, value);
        }

        public bool IsFirst
        {
            get => (bool)GetValue(IsFirstProperty);
            set => SetValue(IsFirstProperty, value);
        }

        public bool IsIconVisited
        {
            get => (bool)GetValue(IsIconVisitedProperty);
            set => SetValue(IsIconVisitedProperty, value);
        }

        public bool IsLast
        {
            get => (bool)GetValue(IsLastProperty);
            set => SetValue(IsLastProperty, value);
        }

        public bool IsNextIconVisited
        {
            get => (bool)GetValue(IsNextIconVisitedProperty);
            set => SetValue(IsNextIconVisitedProperty, value);
        }

        public NavigationIconState NavigationIconState { get; set; }

        public PageId NavigationPageId { get; set; }

        /// <summary>
        /// The wrappers only call GetValue and SetValue, because bindings and styles set the
        /// dependency property directly and bypass these accessors; logic added here would not run
        /// for them.
        /// </summary>
        public PageState PageState
        {
            get => (PageState)GetValue(PageStateProperty);
            set => SetValue(PageStateProperty, value);
        }

        /// <summary>
        /// Command is read when the icon is clicked, as it raises no change notification, and runs
        /// with the icon itself as its parameter.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs e)
        {
            Command?.Execute(this);
        }
    }
}
