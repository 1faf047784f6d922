namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;

/// <summary>
/// Online update page: the retail data storage mode and address, and the connection check
/// </summary>
public partial class OnlineUpdatePage : System.Windows.Controls.Page
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OnlineUpdatePage" /> class.
    /// </summary>
    public OnlineUpdatePage() => InitializeComponent();
}
