namespace Bririfen.NetworkInformation.Native.Enums
{
	// source: https://msdn.microsoft.com/en-us/library/windows/desktop/ms724884(v=vs.85).aspx
	internal enum RegistryValueType
	{
		String = 0x00000001,           // A null-terminated string.
		Binary = 0x00000003,           // Binary data in any form.
		DoubleWord = 0x00000004,       // A 32-bit number.
		MultiString = 0x00000007       // A sequence of null-terminated strings have terminated by an empty string (\0).
	}
}
