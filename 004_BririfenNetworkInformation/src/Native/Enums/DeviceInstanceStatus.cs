using System;

namespace Bririfen.NetworkInformation.Native.Enums
{
	// source: cfgmgr32.h
	[Flags]
	internal enum DeviceInstanceStatus : uint
	{
		RootEnumerated = 0x0001,   // Was enumerated by ROOT
		DriverLoaded = 0x0002,     // Has Register_Device_Driver
		EnumLoaded = 0x0004,       // Has Register_Enumerator
		Started = 0x0008,          // Is currently configured
		Manual = 0x0010,           // Manually installed
		NeedToEnum = 0x0020,       // May need reenumeration
		DriverBlocked = 0x0040,    // Reinstall not recommended
		HardwareEnum = 0x0080,     // Hardware enumerated node (info may be available in hardware registry directly)
		NeedRestart = 0x0100,      // Restart required to take effect
		ChildWithInvalidId = 0x0200, // A child devnode has invalid ID(s)
		HasProblem = 0x0400,       // Device is not working properly
		Filtered = 0x0800,         // Lower filter attached to this devnode
		LegacyDriver = 0x1000,     // Driver is a legacy driver
		Disableable = 0x2000,      // Devnode can be disabled
		Removable = 0x4000,        // Devnode can be removed by the user
		PrivateProblem = 0x8000,   // User should wait before handling problem
		QueryRemovePending = 0x10000,  // QueryRemove pending
		QueryRemoveActive = 0x20000,	// There are other devnodes depending on this one
		WillBeRemoved = 0x40000,      // We are about to remove this devnode
		NotFirstTime = 0x80000,       // This devnode has never been started
		StopFreeResources = 0x100000, // stop needed to free resources
		RebalanceCandidate = 0x200000, // Devnode can be re-balanced
		BadPartial = 0x400000,         // Partial log config is bad
		NtEnumerator = 0x800000,       // Devnode list is incomplete
		NtDriver = 0x1000000,          // Driver is NT style driver
		DeviceDisconnected = 0x2000000,
		ArmWakeup = 0x4000000,			// Armed for wakeup
		ApmEnumerator = 0x8000000,      // Is an APM aware enumerator
		ApmDriver = 0x10000000,			// Supports APM
		SilentInstall = 0x20000000,     // Silent install
		NotShownInDeviceManager = 0x40000000, // Disable showing this device node in Device Manager
		BootLogProblem = 0x80000000     // There's a problem logged for this device node
	}
}
