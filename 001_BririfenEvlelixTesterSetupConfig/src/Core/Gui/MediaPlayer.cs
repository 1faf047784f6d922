using System;
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    /// Media Player
    /// </summary>
    public class MediaPlayer : MediaElement
    {
        #region members
        /// <summary>
        /// The current position
        /// </summary>
        public static readonly DependencyProperty CurrentPositionProperty;

        /// <summary>
        /// Is the player playing?
        /// </summary>
        public static readonly DependencyProperty IsPlayingProperty;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes static members of the <see cref="MediaPlayer" /> class.
        /// </summary>
        static MediaPlayer()
        {
            CurrentPositionProperty = DependencyProperty.Register(nameof(CurrentPosition), typeof(TimeSpan), typeof(MediaPlayer), new PropertyMetadata(new TimeSpan()));
            IsPlayingProperty = DependencyProperty.Register(nameof(IsPlaying), typeof(bool), typeof(MediaPlayer), new PropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MediaPlayer), new FrameworkPropertyMetadata(typeof(MediaPlayer)));
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the current position.
        /// </summary>
        /// <value>
        /// The current position.
        /// </value>
        public TimeSpan CurrentPosition
        {
            get => (TimeSpan)GetValue(CurrentPositionProperty);
            set => SetValue(CurrentPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }
        #endregion
    }
}
