/*
 * Identifies ten device connections and controls: Wifi, SD card, USB ports on the left and right,
 * fan, LAN, AC input and the bottom buttons.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    public enum ConnectionsId
    {
        Wifi,
        SdCard,
        Usb3Left,
        Usb2Left,
        Fan,
        Lan,
        Usb2UpperRight,
        Usb2LowerRight,
        AcInput,
        ButtonsBottom
    }
}
