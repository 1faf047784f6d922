using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations
{
    [Flags]
    internal enum GetDeviceInformationSetFlags : uint
    {
        Default = 0x1,

        /// <summary>
        ///     Return devices that are currently present in the system.
        /// </summary>
        Present = 0x2,

        /// <summary>
        ///     Return a list of installed devices for all device setup classes or all device interface classes.
        /// </summary>
        AllClasses = 0x4,

        /// <summary>
        ///     Return only devices that are a part of the current hardware profile.
        /// </summary>
        Profile = 0x8,

        DeviceInterface = 0x10,
    }
}
