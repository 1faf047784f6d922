/*
 * Declares the Cfgmgr32 CM_Get_DevNode_Status import, which reports a device node's status flags
 * and problem number for a DEVINST such as DeviceInfoData.DevInst.
 */
using Bririfen.NetworkInformation.Native.Enums;
using System.Runtime.InteropServices;

namespace Bririfen.NetworkInformation.Native
{
	internal static class ConfigManagerMethods
	{
		private const string LibraryName = "Cfgmgr32.dll";

		[DllImport(LibraryName, EntryPoint = "CM_Get_DevNode_Status", SetLastError = true)]
		internal static extern ConfigManagerReturnCode GetDevNodeStatus
			(out DeviceInstanceStatus pulStatus,
			out ConfigManagerProblemCode pulPropblemNumber,
			uint dnDevInst,
			uint ulFlags);
	}
}
