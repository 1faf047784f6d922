using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    /// Button Press
    /// </summary>
    public class ButtonPress : Button
    {
        #region members
        /// <summary>
        /// The start button image
        /// </summary>
        public static readonly DependencyProperty ImageNormalProperty;

        /// <summary>
        /// The start button when pressing image
        /// </summary>
        public static readonly DependencyProperty ImagePressedProperty;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes the <see cref="ButtonPress"/> class.
        /// </summary>
        static ButtonPress()
        {
            ImageNormalProperty = DependencyProperty.Register(nameof(ImageNormal), typeof(string), typeof(ButtonPress), new PropertyMetadata(null));
            ImagePressedProperty = DependencyProperty.Register(nameof(ImagePressed), typeof(string), typeof(ButtonPress), new PropertyMetadata(null));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonPress), new FrameworkPropertyMetadata(typeof(ButtonPress)));
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the image normal.
        /// </summary>
        /// <value>
        /// The image normal.
        /// </value>
        public string ImageNormal
        {
            get => GetValue(ImageNormalProperty) as string;
            set => SetValue(ImageNormalProperty, value);
        }

        /// <summary>
        /// Gets or sets the image pressed.
        /// </summary>
        /// <value>
        /// The image pressed.
        /// </value>
        public string ImagePressed
        {
            get => GetValue(ImagePressedProperty) as string;
            set => SetValue(ImagePressedProperty, value);
        }
        #endregion
    }
}
