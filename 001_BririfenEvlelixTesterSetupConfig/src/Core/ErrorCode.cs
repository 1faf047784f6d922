/*
 * Error identifiers grouped by area: general, user settings, start key, network, online update,
 * VCI, connections and vehicle network. Members take implicit values counted from 0 in declaration
 * order, so Unknown is 0 and the default value. Inserting or moving a member changes the number of
 * every member after it.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
   public enum ErrorCode
   {
      Unknown,

      Export,

      UnauthorizedAccess,

      FreeSpace,

      ServiceNotReached,

      Resources_InvalidFilePath,

      Import_VersionMismatch,

      Import,

      // user settings
      UserSettings_Import,

      /// <summary>
      /// Has the value 9: the eight general codes (0 to 7) and UserSettings_Import (8) come before
      /// it.
      /// </summary>
      UserSettings_Export_IO,

      UserSettings_Export,

      // start key
      StartKey_HardwareMissmatch,

      StartKey_Unknown,

      StartKey_LicenseExpired,

      StartKey_LicenseNotActive,

      StartKey_ExportSysInfo_UnauthorizedAccess,

      StartKey_ExportSysInfo_DirectoryNotFound,

      StartKey_ExportSysInfo_PathTooLong,

      StartKey_ExportSysInfo_IO,

      StartKey_ExportSysInfo_Security,

      StartKey_ExportSysInfo_Unknown,

      StartKey_SysInfo_NotSet,

      StartKey_ImportUsb_FileOpenToRead,

      StartKey_ImportUsb_NoLicenseFound,

      // state machine start key page.
      StartKey_Invalid_Or_NotSet,

      StartKey_Skipped,

      // network
      Network_WlanLan_SameIp,

      Network_WlanLan_StandardGateway,


      Network_Wlan_NoInterfaceFound,

      Network_Wlan_Profile_Invalid,

      Network_Wlan_Profile_InvalidArgument,

      Network_Wlan_Profile_NoProfileCreated,

      Network_Wlan_Invalid_Keyword,

      Network_Wlan_ImportConfigFailed,

      Network_Wlan_ImportConfigValidationFailed,

      Network_Wlan_NotConnected,

      Network_Wlan_Input_NotValid,


      Network_Lan_ImportConfigFailed,

      Network_Lan_ImportConfigValidationFailed,

      Network_Lan_Input_NotValid,


      Network_Proxy_ImportConfigFailed,

      Network_Proxy_ImportConfigValidationFailed,

      Network_Proxy_Input_NotValid,

      Network_Proxy_Read_Failed,

      Network_Proxy_Write_Failed,


      Network_WisAsra_ImportConfigFailed,

      Network_WisAsra_ImportConfigValidationFailed,


      Network_Devcon_Failed,


      Network_HardwareAdaptersFile_Invalid,

      Network_HardwareAdaptersFile_Failed,

      NetworkServiceError,

      // online update
      OnlineUpdate_ConfigFile_Invalid,

      OnlineUpdate_ConfigFile_Failed,

      OnlineUpdate_InvalidServerUrl,

      OnlineUpdate_ServerNotFound,

      OnlineUpdate_Skipped,

      OnlineUpdate_XusLight_ServerNotFound,

      // VCI
      VCI_Not_Paired,

      // user information

      Connections_MappingXml_NotFound,

      Connections_MappingXml_Invalid,

      Connections_MappingXsd_NotFound,

      Connections_HottabCfgIni_NotFound,

      Connections_HottabCfgIni_Write_Failed,

      /// <summary>
      /// Sits among the connection codes rather than the network group, so its value comes right
      /// after Connections_HottabCfgIni_Write_Failed.
      /// </summary>
      Network_Internet_No_Connectivity,

      VehicleNetwork_Error_Import_LanIp_Failed,

      VehicleNetwork_Error_Import_LanProxy_Failed,

      VehicleNetwork_Error_Import_LanRds_Failed,

      VehicleNetwork_Error_Save_LanIp_Failed,

      VehicleNetwork_Error_Save_LanProxy_Failed,

      VehicleNetwork_Error_Save_LanRds_Failed,
   }
}
