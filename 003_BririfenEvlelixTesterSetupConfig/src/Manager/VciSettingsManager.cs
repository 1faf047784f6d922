using System;
using System.IO;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
    /// <summary>
    /// Loads and saves the VCI settings in the section "VCI" of their INI file, keeping the rest of it.
    /// </summary>
    internal class VciSettingsManager : IVciSettingsManager
    {
        private const string VciSection = "VCI";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(VciSettingsManager));

        /// <exception cref="VciSettingsActionException">The file can't be read or holds no valid VCI settings.</exception>
        public VciSettings Load(string path)
        {
            try
            {
                var iniFile = new IniFile();
                iniFile.Load(path);
                var section = iniFile.Sections[VciSection]
                    ?? throw new VciSettingsActionException($"The VCI settings file '{path}' has no section '{VciSection}'.");
                return new VciSettings(
                    section.GetValueOrDefault(nameof(VciSettings.Name), string.Empty),
                    section.GetValueOrDefault(nameof(VciSettings.SerialNumber), 0u),
                    section.GetValueOrDefault(nameof(VciSettings.Type), 0u),
                    section.GetValueOrDefault(nameof(VciSettings.VciInterface), 0u));
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException ||
                                              exception is ArgumentException || exception is NotSupportedException ||
                                              exception is FormatException || exception is OverflowException)
            {
                throw new VciSettingsActionException($"Failed to load the VCI settings file '{path}'. Cause: {exception.Message}", exception);
            }
        }

        /// <returns><c>false</c> if the file can't be read or written.</returns>
        public bool Save(string path, VciSettings settings)
        {
            try
            {
                var iniFile = new IniFile();
                if (File.Exists(path))
                {
                    iniFile.Load(path);
                }

                var section = iniFile.GetOrAddSection(VciSection);
                section.AddOrUpdate(nameof(VciSettings.Name), settings.Name);
                section.AddOrUpdate(nameof(VciSettings.SerialNumber), settings.SerialNumber.ToString());
                section.AddOrUpdate(nameof(VciSettings.Type), settings.Type.ToString());
                section.AddOrUpdate(nameof(VciSettings.VciInterface), settings.VciInterface.ToString());
                iniFile.Save(path);
                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException ||
                                              exception is ArgumentException || exception is NotSupportedException)
            {
                Logger.Error($"Failed to save the VCI settings file '{path}'.", exception);
                return false;
            }
        }
    }
}
