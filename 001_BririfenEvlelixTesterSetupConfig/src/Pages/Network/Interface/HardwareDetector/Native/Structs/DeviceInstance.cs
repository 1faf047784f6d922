/*
 * Managed layout of the Win32 SP_DEVINFO_DATA structure; cbSize must be set to the size of this
 * struct before it is passed to the setup calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Structs
{
    [ExcludeFromCodeCoverage]
    internal struct DeviceInstance
    {
        public uint cbSize;
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    }
}
