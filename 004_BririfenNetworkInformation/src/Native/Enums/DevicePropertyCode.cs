/*
 * Property codes for SetupDiGetDeviceRegistryProperty, which takes them as a uint, so each member
 * is cast when passed. The members run consecutively from 0 to 0x23, with no gaps.
 */
namespace Bririfen.NetworkInformation.Native.Enums
{
	// source: msdn.microsoft.com/en-us/library/windows/hardware/ff551967(v=vs.85).aspx
	internal enum DevicePropertyCode : uint
	{
		DeviceDescription = 0x00000000,  //DeviceDesc
		HardwareId = 0x00000001,         //HardwareID
		CompatibleIds = 0x00000002,
		/// <summary>
		/// Unused0, Unused1 and Unused2 fill codes 3, 5 and 6, so every code in the range has a
		/// member.
		/// </summary>
		Unused0 = 0x00000003,
		Service = 0x00000004,            //Service
		Unused1 = 0x00000005,
		Unused2 = 0x00000006,
		Class = 0x00000007,              //Class: name (string)
		ClassGuid = 0x00000008,          //ClassGUID (string)
		Driver = 0x00000009,             //Driver (string)
		ConfigFlags = 0x0000000A,		//ConfigFlags (DWORD)
		Mfg = 0x0000000B,                //Mfg (String)
		FriendlyName = 0x0000000C,		//FriendlyName (String)
		LocationInformation = 0x0000000D,
		PhysicalDeviceObjectName = 0x0000000E,
		Capabilities = 0x0000000F,
		UiNumber = 0x00000010,
		UpperFilters = 0x00000011,
		LowerFilters = 0x00000012,
		BusTypeGuid = 0x00000013,
		LegacyBusType = 0x00000014,
		BusNumber = 0x00000015,
		EnumeratorName = 0x00000016,
		SecurityBinary = 0x00000017,
		Security = 0x00000018,
		DeviceType = 0x00000019,
		DeviceIsExclusiveAccess = 0x0000001A,
		DeviceCharacteristics = 0x0000001B,
		DeviceAddress = 0x0000001C,
		UiNumberDescFormat = 0x0000001D,
		DevicePowerData = 0x0000001E,
		RemovalPolicy = 0x0000001F,
		HardwareRemovalPolicy = 0x00000020,
		SPDRP_REMOVAL_POLICY_OVERRIDE = 0x00000021,
		DeviceInstallState = 0x00000022,
		DeviceLocationPaths = 0x00000023
	}
}
