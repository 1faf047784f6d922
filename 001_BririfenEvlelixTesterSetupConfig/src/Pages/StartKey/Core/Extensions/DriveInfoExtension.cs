using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Extensions
{
    /// <summary>
    /// Asks Windows for the bus a drive's device is attached to (storage property query of the
    /// volume); where that can't be read, the bus is <see cref="StorageBusType.Unknown"/>.
    /// </summary>
    public static class DriveInfoExtension
    {
        private const uint FileShareReadWrite = 3;
        private const uint IoctlStorageQueryProperty = 0x002D1400;
        private const uint OpenExisting = 3;

        /// <summary>Offset of the bus type in the storage device descriptor.</summary>
        private const int BusTypeOffset = 28;
        private const int DescriptorBufferSize = 1024;

        public static StorageBusType GetStorageBusType(this DriveInfo driveInfo)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return StorageBusType.Unknown;
            }

            string devicePath = @"\\.\" + driveInfo.Name.TrimEnd('\\');
            IntPtr buffer = Marshal.AllocHGlobal(DescriptorBufferSize);
            try
            {
                using (SafeFileHandle device = CreateFile(devicePath, 0, FileShareReadWrite, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero))
                {
                    // Property id 0 (device descriptor), query type 0 (standard query).
                    var query = new StoragePropertyQuery();
                    if (device.IsInvalid
                        || !DeviceIoControl(device, IoctlStorageQueryProperty, ref query, Marshal.SizeOf(query), buffer, DescriptorBufferSize, out int bytesReturned, IntPtr.Zero)
                        || bytesReturned < BusTypeOffset + sizeof(int))
                    {
                        return StorageBusType.Unknown;
                    }

                    return (StorageBusType)Marshal.ReadInt32(buffer, BusTypeOffset);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, ref StoragePropertyQuery inBuffer, int inBufferSize, IntPtr outBuffer, int outBufferSize, out int bytesReturned, IntPtr overlapped);

        [StructLayout(LayoutKind.Sequential)]
        private struct StoragePropertyQuery
        {
            public int PropertyId;
            public int QueryType;
            public byte AdditionalParameters;
        }
    }
}
