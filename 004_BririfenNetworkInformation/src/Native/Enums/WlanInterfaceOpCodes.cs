namespace Bririfen.NetworkInformation.Native.Enums
{
	/// <summary>
	/// Operation codes passed to WlanQueryInterface. The Start and End members mark ranges and are
	/// not queries themselves; Statistics and Rssi fall between MsmStart and MsmEnd.
	/// </summary>
	internal enum WlanInterfaceOpCodes
	{
		AutoconfStart = 0x00000000,
		AutoconfEnabled = 1,
		BackgroundScanEnabled = 2,
		MediaStreamingMode = 3,
		RadioState = 4,
		BssType = 5,
		InterfaceState = 6,
		CurrentConnection = 7,
		ChannelNumber = 8,
		SupportedInfrastructureAuthCipherPairs = 9,
		SupportedAdhocAuthCipherPairs = 10,
		SupportedCountryOrRegionStringList = 11,
		CurrentOperationMode = 12,
		SupportedSafeMode = 13,
		CertifiedSafeMode = 14,
		HostedNetworkCapable = 15,
		ManagementFrameProtectionCapable = 16,
		AutoconfEnd = 17,
		MsmStart = 18,
		Statistics = 0x10000101,
		Rssi = 0x10000102,
		MsmEnd = 0x10000103,
		SecurityStart = 0x20010000,
		SecurityEnd = 0x2FFFFFFF,
		IhvStart = 0x30000000,
		IhvEnd = 0x3FFFFFFF
	}
}
