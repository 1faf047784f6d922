using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    /// Image Button
    /// </summary>
    public class ImageButton : Button
    {
        #region members
        /// <summary>
        /// The file path
        /// </summary>
        public static readonly DependencyProperty FilePathProperty;

        /// <summary>
        /// The icon height
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes the <see cref="ImageButton"/> class.
        /// </summary>
        static ImageButton()
        {
            FilePathProperty = DependencyProperty.Register(nameof(FilePath), typeof(string), typeof(ImageButton), new PropertyMetadata(null));
            IconHeightProperty = DependencyProperty.Register(nameof(IconHeight), typeof(double), typeof(ImageButton), new PropertyMetadata(0.0));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of the icon.
        /// </summary>
        /// <value>
        /// The height of the icon.
        /// </value>
        public double IconHeight
        {
            get => (double)GetValue(IconHeightProperty);
            set => SetValue(IconHeightProperty, value);
        }
        #endregion
    }
}
