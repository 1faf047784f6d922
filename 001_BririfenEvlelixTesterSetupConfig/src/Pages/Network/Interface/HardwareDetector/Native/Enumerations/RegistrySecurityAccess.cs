namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations
{
    internal enum RegistrySecurityAccess : uint
    {
        /// <summary>
        ///     Combination of query value, enumerate subkeys and notify access rights.
        /// </summary>
        Read = 131097,
    }
}
