/*
 * Hosts one spinner image and has no behaviour beyond loading its markup.
 */
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls
{
    /// <summary>
    /// Interaction logic for LoadingSpinnerPng.xaml
    /// </summary>
    public partial class LoadingSpinnerPng : UserControl
    {
        /// <summary>
        /// constructor 
        /// </summary>
        public LoadingSpinnerPng()
        {            
            // This loads the markup, so the named image field is set only after this call.
            this.InitializeComponent();
        }
    }
}
