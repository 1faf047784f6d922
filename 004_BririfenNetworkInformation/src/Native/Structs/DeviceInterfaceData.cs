/*
 * Managed layout of SP_DEVICE_INTERFACE_DATA; the pointer-sized Reserved field keeps its size
 * matching the native struct on both 32-bit and 64-bit.
 */
using System;
using System.Runtime.InteropServices;

namespace Bririfen.NetworkInformation.Native.Structs
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct DeviceInterfaceData
	{
		public uint CurrentBufferSize;
		public Guid InterfaceClassGuid;
		public uint Flags;
		private IntPtr Reserved;
	}
}
