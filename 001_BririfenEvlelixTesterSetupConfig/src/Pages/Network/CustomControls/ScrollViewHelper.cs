using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.CustomControls
{
    /// <summary>
    /// Helper class which provides methods to get controls from within a view.
    /// </summary>
    public static class ScrollViewHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ScrollViewHelper));

        /// <summary>
        /// Get the ScrollViewer from the current view via the visual tree.
        /// </summary>
        /// <param name="startObject">The visual element to start searching from.</param>
        /// <returns>If found the ScrollViewer</returns>
        public static DependencyObject GetScrollViewer(DependencyObject startObject)
        {
            if (startObject is ScrollViewer scrollViewer)
            {
                return scrollViewer;
            }
            try
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(startObject); ++i)
                {
                    var child = GetScrollViewer(VisualTreeHelper.GetChild(startObject, i));
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            catch (InvalidOperationException exception)
            {
                Logger.Debug("Failed to get the ScrollViewer from the view.", exception);
            }
            return null;
        }
    }
}
