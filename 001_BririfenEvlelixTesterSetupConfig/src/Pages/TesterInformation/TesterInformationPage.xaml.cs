/*
 * WPF page of the tester information step: one button a topic, each opening its information box,
 * and a button that opens the news link.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation
{
    public partial class TesterInformationPage : Page
    {
        public TesterInformationPage()
        {
            InitializeComponent();
        }
    }
}
