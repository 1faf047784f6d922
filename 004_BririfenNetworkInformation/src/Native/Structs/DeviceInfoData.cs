/*
 * Managed layout of SP_DEVINFO_DATA; CurrentBufferSize must hold Marshal.SizeOf of this struct
 * before any SetupAPI call fills it.
 */
using System;
using System.Runtime.InteropServices;

namespace Bririfen.NetworkInformation.Native.Structs
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct DeviceInfoData
	{
		public uint CurrentBufferSize;
		public Guid ClassGuid;
		public uint DevInst;
		private UIntPtr Reserved;
	}
}
