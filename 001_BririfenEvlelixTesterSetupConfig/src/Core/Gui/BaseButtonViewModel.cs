using System;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    /// Base Button ViewModel
    /// </summary>
    public class BaseButtonViewModel
    {
        #region constructor

        /// <summary>
        /// Initializes the <see cref="BaseButtonViewModel"/> class.
        /// </summary>
        public BaseButtonViewModel(string text, string imagePath, Action action, bool visible)
        {
            Text = text;

            if (action != null)
            {
                Action = action;
                Command = new RelayCommand(action);
            }

            ImagePath = imagePath;
            IsVisible = visible;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public Action Action { get; private set; }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public ICommand Command { get; private set; }

        /// <summary>
        /// Gets the image path.
        /// </summary>
        /// <value>
        /// The image path.
        /// </value>
        public string ImagePath { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; private set; }
        #endregion
    }
}
