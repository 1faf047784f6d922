using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{

    /// <summary>
    /// Open message box event args.
    /// </summary>
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs()
        {
            ShowWaitBackground = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the messagebox should be displayed with a background image overlay.
        /// </summary>
        public bool ShowWaitBackground { get; set; }

        public MessageBoxControl View { get; set; }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        public ViewModel ViewModel { get; set; }
    }
}
