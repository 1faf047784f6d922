/*
 * Identifies one VCI by name, serial number, type and interface, using unsigned numbers; Name
 * starts null.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SettingsVci
    {
        #region "Properties"

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public uint SerialNumber { get; set; }

        [DataMember]
        public uint Type { get; set; }

        [DataMember]
        public uint VciInterface { get; set; }

        #endregion
    }
}
