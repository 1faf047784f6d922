/*
 * Load result that carries either an error message or the loaded VCI settings.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class VciSettingsLoadResult : VciSettingsActionResult
    {
        #region "Constructors"

        public VciSettingsLoadResult()
        {
        }

        public VciSettingsLoadResult(string errorMessage) : base(errorMessage)
        {
        }

        /// <summary>
        /// Runs the base parameterless constructor first, so a successful load has HasFaulted false
        /// and an empty message; the other two constructors leave VciSettings null.
        /// </summary>
        public VciSettingsLoadResult(SettingsVci vciSettings) { VciSettings = vciSettings; }

        #endregion
        #region "Properties"

        [DataMember]
        public SettingsVci VciSettings { get; private set; }

        #endregion
    }
}
