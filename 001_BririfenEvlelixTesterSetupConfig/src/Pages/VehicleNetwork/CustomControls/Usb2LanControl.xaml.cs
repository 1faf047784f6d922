/*
 * Dialog control derived from the shared message-box control. Its constructor logs a trace entry
 * and then loads the XAML-defined content.
 */
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.CustomControls
{
	public partial class Usb2LanControl : MessageBoxControl
	{
		public Usb2LanControl()
		{
			Logger.Trace("Usb2LanControl");

			InitializeComponent();
		}

		private static readonly ILog Logger = LogManager.GetLogger(typeof(Usb2LanControl));
	}
}
