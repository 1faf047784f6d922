/*
 * Contract for system-level operations: starting a file with privileged rights at startup, reading
 * WLAN profile XML, running executables, writing Hottab settings to an INI file, saving IP and
 * proxy settings, enabling or disabling a device, and loading or saving VCI settings at a path.
 */
using System;
using System.Collections.Generic;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service
{
   public interface IConfigAssistServiceHelper
   {
      bool IsXusManagerEnabled { get; }

      void ExecuteFileWithPrivilegedRightsOnStartup(string filePath);

      /// <summary>
      /// Both WLAN methods identify the adapter by interface GUID; the single-profile form also
      /// takes the SSID.
      /// </summary>
      IEnumerable<string> GetAllWlanProfileXmlStrings(Guid interfaceGuid);

      string GetWlanProfileXmlString(Guid interfaceGuid, string wlanSsid);

      int RunExecutableFile(ExecutableFileHelperOptions options);

      /// <summary>
      /// The IniFile type comes from the MadMilkman.Ini library, and the caller passes it in along
      /// with the target file path.
      /// </summary>
      void SaveHottabSettings(IniFile iniFile, HottabSettings hottabSettings, string filePath);

      void SaveIpSettings(string configurationId, string hardwareId, SettingsIpv4Ipv6 ipSettings);

      void SetDeviceEnabled(bool isEnabled, string hardwareId);

      void SetProxyConfiguration(SettingsProxy proxySettings);

      ConfigVci VciSettingsLoad(string path);

      void VciSettingsSave(string path, ConfigVci settings);
   }
}
