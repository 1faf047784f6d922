/*
 * Holds the current UserSettings and persists them through Save, with setters for the application
 * mode and the stored RDS IP.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
   public interface IUserSettingsService
   {
      UserSettings CurrentData { get; }
      void Save();

      void SetApplicationModeOnce(ConfigAssistMode applicationMode);
      void SetStoredRdsIp(string value);
   }
}
