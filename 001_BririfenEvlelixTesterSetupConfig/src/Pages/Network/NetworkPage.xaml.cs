namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network;

/// <summary>
/// Network page with WLAN, LAN and proxy tabs
/// </summary>
public partial class NetworkPage : System.Windows.Controls.Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkPage" /> class.
    /// </summary>
    public NetworkPage() => InitializeComponent();
}
