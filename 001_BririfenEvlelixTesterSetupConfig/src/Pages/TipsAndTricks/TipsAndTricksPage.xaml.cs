/*
 * WPF page of the tips and tricks step: the documents, tools and web links of the links file, each
 * opened through the view model's LinkCommand.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks
{
    public partial class TipsAndTricksPage : Page
    {
        public TipsAndTricksPage()
        {
            InitializeComponent();
        }
    }
}
