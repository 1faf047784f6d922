/*
 * Gives navigation bar buttons their own view model type; BaseButtonViewModel handles the text,
 * image path, action and visibility.
 */
using System;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui;
using WpfButton = System.Windows.Controls.Button;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    public class NavigationButtonViewModel : BaseButtonViewModel
    {
        public NavigationButtonViewModel(string text, string imagePath, Action action, bool visible)
            : base(text, imagePath, action, visible)
        {
        }
    }
}
