/*
 * Adds insert-or-update and read-with-fallback helpers to MadMilkman.Ini files and sections, so
 * callers do not have to check for keys or sections themselves.
 */
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers
{
    public static class MadMilkmanExtensionMethods
    {
        #region "Methods"

        public static void AddOrUpdate(this IniSection source, string keyName, string value)
        {
            if (source.Keys.Contains(keyName))
            {
                source.Keys[keyName].Value = value;
            }
            else
            {
                source.Keys.Add(keyName, value);
            }
        }

        public static IniSection GetOrAddSection(this IniFile source, string sectionName)
        {
            return source.Sections.Contains(sectionName) ? source.Sections[sectionName] : source.Sections.Add(sectionName);
        }

        /// <summary>
        /// Converts the stored string with Convert.ChangeType; e.g. "5" read as int gives 5, while
        /// a missing key or null value returns defaultValue, and text that cannot be converted
        /// throws.
        /// </summary>
        public static T GetValueOrDefault<T>(this IniSection source, string keyName, T defaultValue)
        {
            return source.Keys.Contains(keyName) && source.Keys[keyName].Value != null
                ? ((T)System.Convert.ChangeType(source.Keys[keyName].Value, typeof(T)))
                : defaultValue;
        }

        #endregion
    }
}
