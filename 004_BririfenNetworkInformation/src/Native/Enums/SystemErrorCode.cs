namespace Bririfen.NetworkInformation.Native.Enums
{
	/// <summary>
	/// Win32 error codes, of the kind WlanOpenHandle and WlanQueryInterface return as UInt32;
	/// Success is zero.
	/// </summary>
	internal enum SystemErrorCode : uint
	{
		Success = 0,
		AccessDenied = 5,
		ErrorInvalidHandle = 6,
		ErrorNotEnoughMemory = 8,
		ErrorInvalidData = 13,
		ErrorNoMoreFiles = 18,
		ErrorInsufficientBuffer = 122,
		ErrorNoMoreItems = 259,
		ErrorServiceNotActive = 1062,
		ErrorNotFound = 1168,
		ErrorRemoteSessionLimitExceeded = 1220,
		ErrorInvalidUserBuffer = 1784
	}
}
