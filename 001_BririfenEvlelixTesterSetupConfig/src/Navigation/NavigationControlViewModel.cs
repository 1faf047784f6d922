/*
 * Drives the navigation bar: it builds one grid column per page icon, tracks the selected page and
 * picks which buttons and enabled states the bar shows. Pages reach it only through mediator
 * messages registered in the constructor. Selection updates raise button change notifications,
 * status updates go to the model, and skip/apply enable requests apply only to the currently
 * selected page. On the last page, the skip slot shows the export button, the apply slot shows the
 * exit button, and both are forced on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    /// <summary>
    /// Navigation options
    /// </summary>
    public class NavigationControlViewModel : ViewModel<NavigationControlModel>
    {
        private readonly ConfigAssistMode applicationMode;
        private readonly IPageController pageController;
        /// <summary>
        /// Holds the selected page id and the skip/apply flags. ConfigureModel creates it before
        /// the mediator handlers are registered, so the handlers and getters never see it null.
        /// </summary>
        private NavigationOptions navigationOptions;

        public NavigationControlViewModel(NavigationControlModel model, IMediator<MediatorMessage> mediator,
            IPageController pageController, ConfigAssistMode applicationMode)
            : base(model)
        {
            this.pageController = pageController;
            this.applicationMode = applicationMode;
            ConfigureModel();

            // Dispatcher.CurrentDispatcher belongs to the constructing thread, so this Invoke runs
            // the registrations synchronously on that thread before the constructor continues.
            Dispatcher.CurrentDispatcher.Invoke(delegate
            {
                mediator.Register<NavigationOptions>(MediatorMessage.UpdateNavigationSelection,
                    UpdateNavigationSelection);
                mediator.Register<NavigationOptions>(MediatorMessage.UpdateNavigationStatus,
                    UpdateNavigationStatus);
                mediator.Register<ValueTuple<bool, bool, PageId>>(MediatorMessage.SetSkipAndApplyButtonsEnabled,
                    tuple => SetSkipAndApplyButtonsEnabled(tuple.Item1, tuple.Item2, tuple.Item3));
            });

            NavigationIconGrid = new Grid();
        }

        public NavigationButtonViewModel ApplyButton
        {
            get
            {
                NavigationButtonViewModel navigationButton = Model.ContinueButton;

                // The last-page check wins over the apply flag: there the exit button shows even
                // if the apply function is enabled. Otherwise, apply replaces continue only when
                // IsApplyFunctionEnabled is set.
                if (pageController.GetIsLastPage(navigationOptions.PageId))
                {
                    navigationButton = Model.ExitButton;
                }
                else if (navigationOptions.IsApplyFunctionEnabled)
                {
                    navigationButton = Model.ApplyButton;
                }

                return navigationButton;
            }
        }

        public NavigationButtonViewModel BackButton => Model.BackButton;

        public NavigationButtonViewModel HomeButton => Model.HomeButton;

        public bool IsApplyEnabled
        {
            get => navigationOptions.IsApplyEnabled;
            // Both setters write through to navigationOptions without raising PropertyChanged;
            // SetSkipAndApplyButtonsEnabled raises it after setting them.
            set => navigationOptions.IsApplyEnabled = value;
        }

        public bool IsSkipEnabled
        {
            get => navigationOptions.IsSkipEnabled;
            set => navigationOptions.IsSkipEnabled = value;
        }

        public Grid NavigationIconGrid { get; }

        public NavigationButtonViewModel SkipButton
        {
            get
            {
                if (pageController.GetIsLastPage(navigationOptions.PageId))
                {
                    return Model.ExportButton;
                }

                return Model.SkipButton;
            }
        }

        /// <summary>
        ///     Adds the NavigationBarIcons for each visualization page.
        /// </summary>
        /// <param name="pages">List of pages.</param>
        public void AddNavigationBarIcons(LinkedList<PageId> pages)
        {
            // Works on a copy, so the caller's list is untouched. List.Remove drops only the first
            // Init and the first Exit, and those get no icon. For example, five pages starting
            // with Init and ending with Exit yield three icons in columns 0, 1 and 2, with IsFirst
            // on column 0 and IsLast on column 2.
            List<PageId> _pages = pages.ToList();
            _ = _pages.Remove(PageId.Init);
            _ = _pages.Remove(PageId.Exit);
            // Every column gets the same star width, so the icons share the bar's width equally.
            GridLength columnsSize = new GridLength(1, GridUnitType.Star);

            for (int index = 0; index < _pages.Count; index++)
            {
                PageId pageId = _pages[index];
                NavigationIcon icon = Model.CreateNavigationIcon(pageId);
                icon.IsFirst = index == 0;
                icon.IsLast = index == _pages.Count - 1;
                Model.NavigationIcons.Add(icon);
                NavigationIconGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = columnsSize
                });
                Grid.SetColumn(icon, index);
                _ = NavigationIconGrid.Children.Add(icon);
            }
        }

        /// <summary>
        /// Updates the selection of the <see cref="NavigationIcon" /> based on the provided <paramref name="options" />.
        /// </summary>
        /// <param name="options">The <see cref="NavigationOptions" /> with the updated selection state. </param>
        public void UpdateNavigationSelection(NavigationOptions options)
        {
            // Only a real page change refreshes the model and the skip/apply button bindings,
            // since both getters depend on the stored page id; resending the same page does
            // nothing.
            if (SelectionChanged(options))
            {
                Model.UpdateSelection(options.PageId);
                OnPropertyChanged(nameof(SkipButton));
                OnPropertyChanged(nameof(ApplyButton));
                // Asks WPF to requery CanExecute, so command-bound buttons re-evaluate for the new
                // page.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void ConfigureModel()
        {
            navigationOptions = new NavigationOptions(applicationMode);
        }

        /// <summary>
        /// This is not a pure check: it also stores the new page id, which ApplyButton, SkipButton
        /// and SetSkipAndApplyButtonsEnabled compare against afterwards.
        /// </summary>
        private bool SelectionChanged(NavigationOptions options)
        {
            bool selectionChanged = false;

            if (navigationOptions.PageId != options.PageId)
            {
                navigationOptions.PageId = options.PageId;
                selectionChanged = true;
            }
            return selectionChanged;
        }

        private void SetSkipAndApplyButtonsEnabled(bool isSkipButtonEnabled, bool isApplyButtonEnabled, PageId pageId)
        {
            // Requests for any page but the selected one are dropped, for example when
            // ConnectionsWrapper.InitOnce runs from ExportConfig while another page is shown. On
            // the last page both buttons are enabled whatever the request says.
            if (navigationOptions.PageId == pageId)
            {
                IsSkipEnabled = pageController.GetIsLastPage(pageId) || isSkipButtonEnabled;
                IsApplyEnabled = pageController.GetIsLastPage(pageId) || isApplyButtonEnabled;
                OnPropertyChanged(nameof(IsSkipEnabled));
                OnPropertyChanged(nameof(IsApplyEnabled));
            }
        }

        private void UpdateNavigationStatus(NavigationOptions options)
        {
            // Commands are requeried only when the model reports that the page status actually
            // changed.
            if (Model.UpdatePageStatus(options.PageId, options.PageState))
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }
    }
}
