/*
 * Writes Hottab settings into a given INI document and file path, reporting success as a bool.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
  internal interface IHottabSettingsManager
  {
    bool Save(IniFile iniFile, HottabSettings hottabSettings, string filePath);
  }
}
