/*
 * Scope flags for opening a device registry key, passed as the Scope argument of
 * SetupApiWrapper.OpenRegistryKeyOfDevice.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations
{
    internal enum DeviceInformationConfiguration : uint
    {
        Global = 0x00000001,
        Specific = 0x00000002,
    }
}
