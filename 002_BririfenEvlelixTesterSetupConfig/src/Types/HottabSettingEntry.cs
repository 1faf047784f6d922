/*
 * Holds one key and value pair as plain strings that start out null.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    public class HottabSettingEntry
    {
        #region "Properties"

        public string Key { get; set; }

        public string Value { get; set; }

        #endregion
    }
}
