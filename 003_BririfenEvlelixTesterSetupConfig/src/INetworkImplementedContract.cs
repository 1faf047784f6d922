/*
 * Defines the WCF service contract for the network and device operations, eleven in all. These
 * cover IP and proxy settings, WLAN profile export, connection status, device restart and enable
 * through a devcon path and hardware id, running executables, and saving and loading Hottab and
 * VCI settings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension
{
  [ServiceContract]
  public interface INetworkImplementedContract
  {
    /// <summary>
    /// The registry key path and configuration id pick the adapter that the IPv4/IPv6 settings are
    /// written to.
    /// </summary>
    [OperationContract]
    NetworkOperationResult ApplyIpSettings(string registryKeyPath, string configurationId, SettingsIpv4Ipv6 ipSettings);
    
    [OperationContract]
    IEnumerable<string> ExportAllWlanProfiles(Guid interfaceGuid);
    
    [OperationContract]
    string ExportWlanProfile(Guid interfaceGuid, string profileName);
    
    [OperationContract]
    NetConnectionStatus GetIsNetworkAdapterIdConnected(string configurationId);
    
    /// <summary>
    /// The caller supplies the already parsed INI document along with the target file path.
    /// </summary>
    [OperationContract]
    HottabSettingsSaveResult HottabSettingsSave(IniFile iniFile, HottabSettings hottabSettings, string filePath);
    
    [OperationContract]
    NetworkOperationResult RestartDevice(string devconPath, string hardwareId);
    
    [OperationContract]
    int RunExecutableFile(ExecutableFileHelperOptions options);
    
    [OperationContract]
    NetworkOperationResult SetDeviceEnabled(bool isEnabled, string devconPath, string hardwareId);
    
    [OperationContract]
    NetworkOperationResult SetProxyConfiguration(SettingsProxy proxySettings);
    
    [OperationContract]
    VciSettingsLoadResult VciSettingsLoad(string path);
    
    [OperationContract]
    VciSettingsSaveResult VciSettingsSave(string path, SettingsVci settings);
  }
}
