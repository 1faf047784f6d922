using System;
using System.IO;
using System.Linq;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
    /// <summary>
    /// Writes the Hot-T/VCI-T settings (e.g. the function keys) into their INI file, keeping the rest of it.
    /// </summary>
    internal class HottabSettingsManager : IHottabSettingsManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(HottabSettingsManager));

        /// <returns><c>false</c> if the settings have no section or a key is empty, or the file can't be read or written.</returns>
        public bool Save(IniFile iniFile, HottabSettings hottabSettings, string filePath)
        {
            if (string.IsNullOrEmpty(hottabSettings?.Section) || hottabSettings.Entries == null ||
                hottabSettings.Entries.Any(entry => string.IsNullOrEmpty(entry?.Key)))
            {
                Logger.Error("The Hottab settings to save have no section or an entry without a key.");
                return false;
            }

            try
            {
                if (File.Exists(filePath))
                {
                    iniFile.Load(filePath);
                }

                var section = iniFile.GetOrAddSection(hottabSettings.Section);
                foreach (var entry in hottabSettings.Entries)
                {
                    section.AddOrUpdate(entry.Key, entry.Value);
                }

                iniFile.Save(filePath);
                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException ||
                                              exception is ArgumentException || exception is NotSupportedException)
            {
                Logger.Error($"Failed to save the Hottab settings file '{filePath}'.", exception);
                return false;
            }
        }
    }
}
