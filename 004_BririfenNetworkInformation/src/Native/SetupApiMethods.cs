/*
 * Imports the SetupAPI functions used to enumerate devices of a class. SetupDiGetClassDevs returns
 * a device information set handle, or INVALID_HANDLE_VALUE on failure. SetupDiEnumDeviceInfo is
 * then called with memberIndex 0, 1, 2 and so on, filling a DeviceInfoData each time, until it
 * returns false with ERROR_NO_MORE_ITEMS. SetupDiGetDeviceRegistryProperty reads one
 * DevicePropertyCode property; calling it with a zero-size buffer returns false,
 * ERROR_INSUFFICIENT_BUFFER and the needed requiredSize. SetupDiDestroyDeviceInfoList must release
 * every set that SetupDiGetClassDevs returned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bririfen.NetworkInformation.Native.Enums;
using Bririfen.NetworkInformation.Native.Structs;

namespace Bririfen.NetworkInformation.Native
{
	/// <summary>
	/// Every import except SetupDiDestroyDeviceInfoList sets SetLastError, so
	/// Marshal.GetLastWin32Error is meaningful right after a false return. The four
	/// SetupDiGetDeviceRegistryProperty overloads differ only in buffer type: StringBuilder,
	/// char[], byte[] or a raw IntPtr.
	/// </summary>
	internal static class SetupApiMethods
	{
		/// <summary>
		/// With CharSet.Auto the string imports bind to the Unicode entry points on Windows NT.
		/// propertyBufferSize counts bytes, so a char[] of 64 characters is passed as 128.
		/// </summary>
		private const string LibraryName = "SetupApi.dll";

		// https://msdn.microsoft.com/windows/desktop/ff551069
		// https://msdn.microsoft.com/en-us/library/windows/hardware/ff550987(v=vs.85).aspx
		[DllImport(LibraryName, CharSet = CharSet.Auto, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern bool SetupDiEnumDeviceInfo(
			IntPtr deviceInfoSet,
			uint memberIndex,
			ref DeviceInfoData deviceInfoData);


		// https://msdn.microsoft.com/windows/desktop/bb540741
		[DllImport(LibraryName, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern IntPtr SetupDiGetClassDevs(ref Guid gClass,
			uint iEnumerator,
			IntPtr hParent,
			DeviceGetterFilter nFlags);

		// https://msdn.microsoft.com/windows/desktop/ff550966
		[DllImport(LibraryName, CharSet = CharSet.Auto, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr deviceInfoSet,
			ref DeviceInfoData deviceInfoData,
			uint property,
			out RegistryValueType propertyRegDataType,
			System.Text.StringBuilder propertyBuffer,
			uint propertyBufferSize,
			out uint requiredSize);

		// https://msdn.microsoft.com/windows/desktop/ff550966
		[DllImport(LibraryName, CharSet = CharSet.Auto, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr deviceInfoSet,
			ref DeviceInfoData deviceInfoData,
			uint property,
			out RegistryValueType propertyRegDataType,
			char[] propertyBuffer,
			uint propertyBufferSize,
			out uint requiredSize);

		// https://msdn.microsoft.com/windows/desktop/ff550966
		[DllImport(LibraryName, CharSet = CharSet.Auto, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr deviceInfoSet,
			ref DeviceInfoData deviceInfoData,
			uint property,
			out RegistryValueType propertyRegDataType,
			byte[] propertyBuffer,
			uint propertyBufferSize,
			out uint requiredSize);

		// https://msdn.microsoft.com/windows/desktop/ff550966
		[DllImport(LibraryName, CharSet = CharSet.Auto, SetLastError = true)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr deviceInfoSet,
			ref DeviceInfoData deviceInfoData,
			uint property,
			out RegistryValueType propertyRegDataType,
			IntPtr propertyBuffer,
			uint propertyBufferSize,
			out uint requiredSize);

		//https://msdn.microsoft.com/en-us/library/windows/hardware/ff550989(v=vs.85).aspx
		[DllImport(LibraryName)]
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining | MethodImplOptions.PreserveSig)]
		internal static extern int SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
	}
}
