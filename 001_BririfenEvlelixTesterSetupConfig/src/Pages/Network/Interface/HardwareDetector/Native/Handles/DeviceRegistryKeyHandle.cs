/*
 * Owns a device registry key pointer: passing true to the base marks it as owned, so disposal
 * closes it unless it is zero or minus one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32.SafeHandles;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Handles
{
    [ExcludeFromCodeCoverage]
    public sealed class DeviceRegistryKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public DeviceRegistryKeyHandle(IntPtr handle) : base(true)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            // Only a zero result from CloseRegistryKey counts as a successful release.
            return AdvApiWrapper.CloseRegistryKey(handle) == 0;
        }
    }
}
