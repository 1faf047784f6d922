namespace Bririfen.NetworkInformation.Native.Enums
{
	/// <summary>
	/// Reported by WlanQueryInterface to say where a value came from; the members are numbered 0 to
	/// 3 implicitly.
	/// </summary>
	internal enum WlanOpcodeValueType : uint
	{
		QueryOnly,
		SetByGroupPolicy,
		SetByUser,
		Invalid
	}
}
