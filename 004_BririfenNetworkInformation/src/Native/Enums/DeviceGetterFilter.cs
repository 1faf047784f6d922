using System;

namespace Bririfen.NetworkInformation.Native.Enums
{
	/// <summary>
	/// Flag values combined with bitwise OR and passed to SetupDiGetClassDevs as nFlags.
	/// </summary>
	[Flags]
	internal enum DeviceGetterFilter : uint
	{
		Default = 0x0001,
		Present = 0x0002,
		AllClasses = 0x0004,
		Profile = 0x0008,
		DeviceInterface = 0x0010
	}
}
