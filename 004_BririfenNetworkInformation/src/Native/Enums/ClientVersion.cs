namespace Bririfen.NetworkInformation.Native.Enums
{
	/// <summary>
	/// WLAN API versions passed to WlanOpenHandle, which negotiates the version actually used.
	/// </summary>
	internal enum ClientVersion : uint
	{
		Unknown = 0,
		WindowsXP = 1,
		WindowsVista = 2
	}
}
