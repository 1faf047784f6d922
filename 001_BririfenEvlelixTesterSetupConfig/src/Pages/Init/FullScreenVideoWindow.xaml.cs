/*
 * Plays a welcome video in a full-screen window and closes the window when the video ends, fails
 * to load or its file is missing. Video setup waits for the Loaded event. A DispatcherTimer and
 * mouse movement together drive the sound, play and skip controls: each real mouse move shows them
 * with an arrow cursor and restarts the timer, and each tick hides them and the cursor again.
 * Every path that closes the window stops the timer first.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Init
{
    /// <summary>
    /// Interaktionslogik für FullScreenVideoWindow.xaml
    /// </summary>
    public partial class FullScreenVideoWindow : Window
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(FullScreenVideoWindow));

        /// <summary>
        /// A value of zero or less means StartTimer never starts the timer, so controls stay
        /// visible once a mouse move has shown them.
        /// </summary>
        private readonly int videoControlsFadeOutDelayInSeconds = Settings.Default.VideoControlsVisibleDelayInSeconds;
        private readonly System.Windows.Threading.DispatcherTimer timer;
        private Point lastMousePos;
        /// <summary>
        /// Volume to restore on unmute; set to the player's starting volume so unmuting before any
        /// mute has a defined value.
        /// </summary>
        private double lastVolume;

        #region Constructors

        public FullScreenVideoWindow()
        {
            InitializeComponent();

            this.lastVolume = this.WelcomeVideo.Volume;

            // The window opens with controls and cursor hidden, so the video starts unobstructed.
            this.SetVisibility(Visibility.Collapsed, true);

            this.timer = new System.Windows.Threading.DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(Math.Max(0, this.videoControlsFadeOutDelayInSeconds));
            this.timer.Tick += this.OnTimerTick;
            this.Closed += (s, e) => this.timer.Stop();

            this.StartTimer();

            // An impossible position, so the first real mouse event always counts as a move.
            this.lastMousePos = new Point(-1, -1);

            this.WelcomeVideo.MediaFailed += this.OnWelcomeVideoMediaFailed;
            // ConfigureVideo waits until the window has loaded, when the player control is ready
            // to take a source.
            this.Loaded += this.OnLoaded;
        }

      #endregion

        #region methods
        private void ConfigureVideo()
        {
            try
            {
                var path = Path.GetFullPath(Settings.Default.WelcomeVideoPath);
                FullScreenVideoWindow.Logger.Info($"Video Full Path: {path}");
                if (File.Exists(path))
                {
                    this.WelcomeVideo.Source = new Uri(path);
                    // MediaEnded is hooked only when a source is set, so the window closes after a
                    // video that actually played.
                    this.WelcomeVideo.MediaEnded += this.OnWelcomeVideoMediaEnded;
                    this.WelcomeVideo.IsPlaying = true;
                    this.WelcomeVideo.Play();
                }
                else
                {
                    FullScreenVideoWindow.Logger.Error($"Video with path {path} doesn't exist");
                    // The timer is stopped before closing, so it raises no further ticks against a
                    // closed window.
                    this.timer.Stop();
                    Close();
                }
            }
            catch (Exception ex)
            {
                FullScreenVideoWindow.Logger.Error($"Configure video failed. Cause: '{ex.Message}'");
                FullScreenVideoWindow.Logger.Debug($"StackTrace:{Environment.NewLine}{ex.StackTrace}");
                this.timer.Stop();
                this.Close();
            }

        }

        #endregion

        #region event handlers
        private void OnButtonMuteClick(object sender, RoutedEventArgs e)
        {
            // Mute and unmute share one button. Example: at volume 0.5 a click stores 0.5 and sets
            // 0, and the next click restores 0.5.
            if (this.WelcomeVideo.Volume > 0)
            {
                this.lastVolume = this.WelcomeVideo.Volume;
                this.WelcomeVideo.Volume = 0;
            }
            else
            {
                this.WelcomeVideo.Volume = this.lastVolume;
            }
        }

        private void OnButtonPauseClick(object sender, RoutedEventArgs e)
        {
            this.WelcomeVideo.Pause();
            this.WelcomeVideo.IsPlaying = false;
        }

        private void OnButtonPlayClick(object sender, RoutedEventArgs e)
        {
            this.WelcomeVideo.Play();
            this.WelcomeVideo.IsPlaying = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.ConfigureVideo();
            });
        }

        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point pos = e.GetPosition(this.PanelButtons);
            // Coordinates are truncated to whole pixels, so sub-pixel jitter does not reshow the
            // controls. Example: 10.3 and 10.8 both become 10 and count as no move.
            if ((int)pos.X == (int)this.lastMousePos.X && (int)pos.Y == (int)this.lastMousePos.Y) return;
            
            this.lastMousePos = pos;

            this.SetVisibility(Visibility.Visible, false);

            // Stopping before starting restarts the countdown, so the controls hide a full delay
            // after the latest move.
            this.timer.Stop();
            this.StartTimer();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // DispatcherTimer repeats, so later ticks just collapse controls that are already
            // hidden.
            this.SetVisibility(Visibility.Collapsed, true);
        }

        private void OnWelcomeVideoMediaEnded(object sender, RoutedEventArgs e)
        {
            this.timer.Stop();
            this.Close();
        }

        private void OnWelcomeVideoMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            FullScreenVideoWindow.Logger.Error("WelcomeVideo_MediaFailed", e.ErrorException);
            this.timer.Stop();
            this.Close();
        }

        private void SetVisibility(Visibility visibility, bool hideCursor)
        {
            // The cursor is hidden whenever the controls are hidden, because callers always pair
            // Collapsed with true.
            this.Cursor = hideCursor ? System.Windows.Input.Cursors.None : System.Windows.Input.Cursors.Arrow;
            this.GridSound.Visibility = visibility;
            this.PlayButton.Visibility = visibility;
            this.SkipVideoStackPanel.Visibility = visibility;
        }

        private void StartTimer()
        {
            if (this.videoControlsFadeOutDelayInSeconds > 0) this.timer.Start();
        }

      #endregion
    }
}
