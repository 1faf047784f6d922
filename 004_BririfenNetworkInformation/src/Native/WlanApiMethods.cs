using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Bririfen.NetworkInformation.Native.Enums;

namespace Bririfen.NetworkInformation.Native
{
	internal static class WlanApiMethods
	{
		/// <summary>
		/// Deregisters an Open handle to the WLAN API client, and frees memory allocated by the client for that handle.
		/// </summary>
		/// <param name="clientHandle"><para>[in]</para> Client's handle to the WLAN API.</param>
		/// <param name="reserved"><para>[in, optional]</para> Reserved. Set to NULL.</param>
		/// <returns>If the function succeeds, the function returns ERROR_SUCCESS. If the function fails, the function returns a Win32 error code.</returns>
		[DllImport("WlanApi.dll", EntryPoint = "WlanCloseHandle", CharSet = CharSet.Unicode, SetLastError = true)]
		[ResourceExposure(ResourceScope.Process)]
		[ResourceConsumption(ResourceScope.Process)]
		internal static extern UInt32 WlanCloseHandle
			(IntPtr clientHandle,
			IntPtr reserved);
        
        /// <summary>
        /// Frees memory allocated by calls to the WLAN API.
        /// </summary>
        /// <param name="memory"><para>[in]</para> Previously allocated memory to be freed.</param>
        [DllImport("WlanApi.dll", EntryPoint = "WlanFreeMemory", CharSet = CharSet.Unicode)]
        internal static extern void WlanFreeMemory
            (IntPtr memory);
        
        /// <summary>
        /// Opens a connection to the server to negotiate the parameters to be used for the client session.
        /// </summary>
        /// <param name="clientVersion"><para>[in]</para> Type: DWORD.	The highest version of the WLAN API that the caller supports.</param>
        /// <param name="reserved"><para>[in]</para> Type: PVOID. Reserved for future use. This parameter must be NULL.</param>
        /// <param name="negotiatedVersion"><para>[out]</para> Type: PDWORD. The negotiated WLAN API version that will be used by the client.</param>
        /// <param name="clientHandle"><para>[in, out]</para> Type: PHANDLE. Client's handle to the WLAN API in all subsequent function calls.</param>
        /// <returns>If the function succeeds, the function returns ERROR_SUCCESS. If the function fails, the function returns a Win32 error code.</returns>
        [DllImport("WlanApi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[ResourceExposure(ResourceScope.Process)]
		[ResourceConsumption(ResourceScope.Process)]
		internal static extern UInt32 WlanOpenHandle
			(ClientVersion clientVersion,
			IntPtr reserved,
			ref ClientVersion negotiatedVersion,
			ref IntPtr clientHandle);

        /// <summary>
        /// Queries data of an interface in wireless LAN.
        /// </summary>
        /// <param name="clientHandle"><para>[in]</para> The handle returned by the WlanOpenHandle function.</param>
        /// <param name="interfaceGuid"><para>[in]</para> Type: const GUID. The GUID of the interface to be queried.</param>
        /// <param name="opCode"><para>[in]</para> Type: WLAN_INTF_OPCODE. Operation code.</param>
        /// <param name="reserved"><para>[in]</para> Type: PVOID. Reserved for future use. Must be NULL.</param>
        /// <param name="dataSize"><para>[out]</para> Type: PDWORD. The size of pData buffer.</param>
        /// <param name="data"><para>[out]</para> Type: PVOID*. Data retrieved.</param>
        /// <param name="wlanOpcodeValueType"><para>[out, optional]</para> Type: PWLAN_OPCODE_VALUE_TYPE. Type of opCode. Can be NULL if application doesn't need the type.</param>
        /// <returns>If the function succeeds, the function returns ERROR_SUCCESS. If the function fails, the function returns a Win32 error code.</returns>
        [DllImport("WlanApi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[ResourceExposure(ResourceScope.Process)]
		[ResourceConsumption(ResourceScope.Process)]
		internal static extern UInt32 WlanQueryInterface
			(IntPtr clientHandle,
			[MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid,
			WlanInterfaceOpCodes opCode,
			IntPtr reserved,
			out UInt32 dataSize,
			out IntPtr data,
			out WlanOpcodeValueType wlanOpcodeValueType);
    }
}
