/*
 * WPF page whose code-behind only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci
{
	public partial class VciPage : Page
	{
		public VciPage()
		{
			InitializeComponent();
		}
	}
}
