namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork;

/// <summary>
/// Vehicle network page with LAN and proxy tabs
/// </summary>
public partial class VehicleNetworkPage : System.Windows.Controls.Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleNetworkPage" /> class.
    /// </summary>
    public VehicleNetworkPage() => InitializeComponent();
}
