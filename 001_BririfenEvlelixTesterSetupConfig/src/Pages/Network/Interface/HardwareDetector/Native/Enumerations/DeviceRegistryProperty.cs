/*
 * Property selectors for SetupApiWrapper.GetDeviceProperty; their implicit values 0 and 1 are
 * passed directly to the native call.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations
{
    internal enum DeviceRegistryProperty
    {
        DeviceDescription,

        HardwareId
    }
}
