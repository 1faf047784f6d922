/*
 * Start page with an empty grid; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Init
{
  /// <summary>
  /// Interaktionslogik für InitPage.xaml
  /// </summary>
  public partial class InitPage : Page
  {
    #region Constructors

    public InitPage()
    {
      InitializeComponent();
    }

    #endregion
  }
}
