/*
 * Selects the hardware key or the software key of a device, passed as KeyType to
 * SetupApiWrapper.OpenRegistryKeyOfDevice.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations
{
    internal enum DeviceRegistryKeyType : uint
    {
        Hardware = 0x00000001,
        Software = 0x00000002
    }
}
