/*
 * Declares P/Invoke entries into advapi32 for reading a value from an open registry key and for
 * closing that key. Both return a Win32 status code, where 0 means success, matching
 * WindowsErrorCodes.Success.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native
{
    [ExcludeFromCodeCoverage]
    internal static class AdvApiWrapper
    {
        private const string LibraryName = "advapi32.dll";

        [DllImport(LibraryName, EntryPoint = "RegCloseKey", SetLastError = true)]
        public static extern int CloseRegistryKey(IntPtr hKey);

        /// <summary>
        /// lpcbData goes both ways: it passes the buffer size in bytes and receives the data size.
        /// Because CharSet is Unicode, each character in lpData takes two bytes, so a 256-character
        /// StringBuilder needs lpcbData set to 512.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "RegQueryValueExW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int QueryRegistryValue(IntPtr hKey, string lpValueName, uint lpReserved,
            out uint lpType, StringBuilder lpData, ref uint lpcbData);
    }
}
