/*
 * Owns a device information set pointer and frees it through SetupApiWrapper when disposed; a
 * value of zero or minus one counts as invalid and is never freed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32.SafeHandles;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Handles
{
    [ExcludeFromCodeCoverage]
    public sealed class DeviceInformationSetHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public DeviceInformationSetHandle(IntPtr handle) : base(true)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            // The returned flag tells the runtime whether freeing the set succeeded.
            return SetupApiWrapper.FreeDeviceInfoList(handle);
        }
    }
}
