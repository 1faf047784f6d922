/*
 * Groups key and value entries under one section name for data-contract transfer; Entries starts
 * null until it is assigned.
 */
using System.Collections.Generic;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public class HottabSettings
    {
        #region "Properties"

        [DataMember]
        public string Section { get; set; }

        [DataMember]
        public List<HottabSettingEntry> Entries { get; set; }

        #endregion
    }
}
