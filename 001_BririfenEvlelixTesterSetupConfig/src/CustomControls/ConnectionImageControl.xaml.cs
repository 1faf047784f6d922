/*
 * Exposes a connection check result as a bindable property and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls
{
    /// <summary>
    /// Interaction logic for ConnectionImageControl.xaml
    /// </summary>
    public partial class ConnectionImageControl : UserControl
    {
        /// <summary>
        /// The default is Failure, so an unset control shows a failed check; a binding without a
        /// mode is two-way and writes back to its source.
        /// </summary>
        public static readonly DependencyProperty ConnectionStateProperty =
            DependencyProperty.Register(nameof(ConnectionState), typeof(CheckConnectionState),
                typeof(ConnectionImageControl),
                new FrameworkPropertyMetadata(
                    CheckConnectionState.Failure, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ConnectionImageControl()
        {
            this.InitializeComponent();
        }

        public CheckConnectionState ConnectionState
        {
            get => (CheckConnectionState) GetValue(ConnectionStateProperty);
            // Bindings and styles call SetValue directly, so code added to this setter would not
            // run for them.
            set => SetValue(ConnectionStateProperty, value);
        }
    }
}
