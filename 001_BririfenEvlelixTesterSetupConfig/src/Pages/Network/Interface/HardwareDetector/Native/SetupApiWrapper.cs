/*
 * Declares P/Invoke entries into setupapi for walking a device information set.
 * GetDeviceInformationSet opens a set filtered by enumerator and flags, and
 * EnumerateDeviceInformationSet fills a DeviceInstance for each index. GetDeviceProperty reads a
 * property of that device, and OpenRegistryKeyOfDevice opens its registry key for AdvApiWrapper to
 * query. FreeDeviceInfoList releases the set once the walk is finished.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Structs;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native
{
    [ExcludeFromCodeCoverage]
    internal static class SetupApiWrapper
    {
        private const string LibraryName = "setupapi.dll";

        /// <summary>
        /// Call it with MemberIndex 0, 1, 2 and so on; DeviceInfoData.cbSize must hold the struct
        /// size first, and a false return with ERROR_NO_MORE_ITEMS ends the walk.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "SetupDiEnumDeviceInfo", SetLastError = true)]
        public static extern bool EnumerateDeviceInformationSet(IntPtr DeviceInfoSet, uint MemberIndex,
            ref DeviceInstance DeviceInfoData);

        [DllImport(LibraryName, EntryPoint = "SetupDiDestroyDeviceInfoList", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool FreeDeviceInfoList(IntPtr hDevInfo);

        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE (-1) rather than zero; a valid handle is
        /// released with FreeDeviceInfoList.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDeviceInformationSet([In, Optional] IntPtr ClassGuid,
            [In, Optional] string Enumerator, [In, Optional] IntPtr hwndParent, GetDeviceInformationSetFlags Flags);

        /// <summary>
        /// The usual pattern calls it twice: first with a zero buffer size, which returns false and
        /// sets RequiredSize in bytes, then again with a buffer of that size.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "SetupDiGetDeviceRegistryPropertyW", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetDeviceProperty(IntPtr DeviceInfoSet, ref DeviceInstance DeviceInfoData,
            DeviceRegistryProperty Property, ref uint PropertyRegDataType, IntPtr PropertyBuffer,
            uint PropertyBufferSize, ref uint RequiredSize);

        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE; a key it opens is closed with
        /// AdvApiWrapper.CloseRegistryKey.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "SetupDiOpenDevRegKey", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr OpenRegistryKeyOfDevice(IntPtr hDeviceInfoSet, ref DeviceInstance DeviceInfoData,
            DeviceInformationConfiguration Scope, uint HwProfile, DeviceRegistryKeyType KeyType,
            RegistrySecurityAccess samDesired);
    }
}
