namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Constants
{
    internal static class PlugAndPlayEnumeratorSymbolicName
    {
        /// <summary>
        ///     Configuration Manager bus enumerated.
        /// </summary>
        public const string Pci = "PCI";

        /// <summary>
        ///     Configuration Manager bus enumerated.
        /// </summary>
        public const string Pcmcia = "PCMCIA";

        /// <summary>
        ///     Configuration Manager bus enumerated.
        /// </summary>
        public const string Scsi = "SCSI";

        /// <summary>
        ///     Configuration Manager bus enumerated.
        /// </summary>
        public const string Usb = "USB";        
    }
}
