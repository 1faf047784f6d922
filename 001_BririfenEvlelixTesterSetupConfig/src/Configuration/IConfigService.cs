/*
 * Contract for the service that holds the current Config and exposes support-tool and XUS manager
 * settings. It moves a whole Config to and from an XML file at a given path. Each Save method
 * takes one of the section types that Config holds, so a single section can be stored without
 * passing the whole root.
 */
using System.IO;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
   public interface IConfigService
   {
      Config CurrentData { get; }

      bool IsXusManagerEnabled { get; }

      string SupportToolEmail { get; }

      bool SupportToolEnabled { get; }

      string SupportToolFilepath { get; }

      string SupportToolParameter { get; }

      string SupportToolScreenshotPath { get; }
      string XentryToolTipApplicationFilePath { get; }

      FileInfo ExportConfigurationXml(string filePath, Config config);

      Config ImportConfigurationXml(string filePath);

      void SaveNetworkData(ConfigNetwork data);

      void SaveOnlineUpdateData(ConfigOnlineUpdate data);

      void SaveStartKeyData(ConfigStartKey data);

      void SaveVciData(ConfigVci data);

      void SaveVehicleNetworkData(ConfigVehicleNetwork data);

      void SaveXdPad2ButtonData(ConfigXdPad2Button data);
   }
}
