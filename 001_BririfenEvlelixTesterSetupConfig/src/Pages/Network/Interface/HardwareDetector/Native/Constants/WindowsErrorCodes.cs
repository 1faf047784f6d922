namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Constants
{
    internal static class WindowsErrorCodes
    {
        /// <summary>
        ///     The operation completed successfully.
        /// </summary>
        public const int Success = 0;
      
    }
}
