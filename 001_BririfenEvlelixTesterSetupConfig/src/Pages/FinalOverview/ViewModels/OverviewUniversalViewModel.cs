/*
 * Holds the bindable state of one entry on the final overview: which page's icon to show and in
 * which state, an information text and the entry's visibility. Each setter raises PropertyChanged
 * only on an actual change.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using System;
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.ViewModels
{
    internal class OverviewUniversalViewModel : ViewModel
    {
        /// <summary>
        /// Starts as an empty string rather than null, so bindings have text to read from the
        /// outset.
        /// </summary>
        private string information = string.Empty;
        private PageId iconPageId;
        private PageState iconPageState;
        /// <summary>
        /// Set to Collapsed because the enum's default, Visible, would show the entry before
        /// anything assigns it.
        /// </summary>
        private Visibility visibility = Visibility.Collapsed;

        public PageId IconPageId
        {
            get => iconPageId;
            set
            {
                if (iconPageId != value)
                {
                    iconPageId = value;
                    OnPropertyChanged(nameof(IconPageId));
                }
            }
        }

        public PageState IconPageState
        {
            get => iconPageState;
            set
            {
                if (iconPageState != value)
                {
                    iconPageState = value;
                    OnPropertyChanged(nameof(IconPageState));
                }
            }
        }

        public string Information
        {
            get => information;
            set
            {
                if (!string.Equals(information, value, StringComparison.Ordinal))
                {
                    information = value;
                    OnPropertyChanged(nameof(Information));
                }
            }
        }

        public Visibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    OnPropertyChanged(nameof(Visibility));
                }
            }
        }
    }
}
