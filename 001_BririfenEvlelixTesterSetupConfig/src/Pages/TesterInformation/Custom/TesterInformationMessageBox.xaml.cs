/*
 * Information dialog of one tester information topic: title, icon, circle title and the rich text
 * content built by ContentControlHelper.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Custom
{
    public partial class TesterInformationMessageBox : MessageBoxControl
    {
        public TesterInformationMessageBox()
        {
            InitializeComponent();
        }
    }
}
