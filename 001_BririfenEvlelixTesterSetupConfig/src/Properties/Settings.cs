/*
 * The program's settings with their defaults. All are application-scoped: nothing in the program
 * assigns one, and the application configuration file may override any of them. Data files that
 * ship with the program are named relative to its folder (Data\...); the files the program writes
 * lie under C:\ProgramData\ConfigAssist; the tester's own tools, which do not ship with the
 * program, are named under C:\Program Files\ConfigAssist\Tools; servers are this machine.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties
{
    using System.Configuration;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        [ApplicationScopedSetting, DefaultSettingValue("Data/BackendServers.xml")]
        public string BackendServersConfigPath => (string)this[nameof(BackendServersConfigPath)];

        [ApplicationScopedSetting, DefaultSettingValue("Tls12")]
        public System.Net.SecurityProtocolType BackendServersSecurityProtocol => (System.Net.SecurityProtocolType)this[nameof(BackendServersSecurityProtocol)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/BackendServers.xsd")]
        public string BackendServersValidatingSchema => (string)this[nameof(BackendServersValidatingSchema)];

        [ApplicationScopedSetting, DefaultSettingValue("OpenShellWithUnknownVci")]
        public ConfigAssistMode ConfigAssistMode => (ConfigAssistMode)this[nameof(ConfigAssistMode)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\Simulation.bat")]
        public string ConfigAssistModeSimulationBatch => (string)this[nameof(ConfigAssistModeSimulationBatch)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\XdVci.bat")]
        public string ConfigAssistModeXdVciBatch => (string)this[nameof(ConfigAssistModeXdVciBatch)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\devcon.exe")]
        public string Devcon_Path => (string)this[nameof(Devcon_Path)];

        [ApplicationScopedSetting, DefaultSettingValue("ConfigAssist")]
        public string ExportSettingsDefaultFileName => (string)this[nameof(ExportSettingsDefaultFileName)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\ProgramData\\ConfigAssist\\Export")]
        public string ExportSettingsDefaultPath => (string)this[nameof(ExportSettingsDefaultPath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Users\\Public\\Documents")]
        public string ExportSettingsFallbackPath => (string)this[nameof(ExportSettingsFallbackPath)];

        [ApplicationScopedSetting, DefaultSettingValue("1048576")]
        public long ExportSettingsMinFreeSpace => (long)this[nameof(ExportSettingsMinFreeSpace)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool FinalOverview_PageAvailable => (bool)this[nameof(FinalOverview_PageAvailable)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/Hottab.ini")]
        public string FunctionButtonsHottabIniPath => (string)this[nameof(FunctionButtonsHottabIniPath)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/FunctionButtonsMapping.xsd")]
        public string FunctionButtonsMappingValidationPath => (string)this[nameof(FunctionButtonsMappingValidationPath)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/FunctionButtonsMapping.xml")]
        public string FunctionButtonsMappingXmlPath => (string)this[nameof(FunctionButtonsMappingXmlPath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\FunctionButtons.exe")]
        public string FunctionButtonsTool => (string)this[nameof(FunctionButtonsTool)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string FunctionButtonsToolArguments => (string)this[nameof(FunctionButtonsToolArguments)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/Config.xsd")]
        public string ImportConfigSchema => (string)this[nameof(ImportConfigSchema)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/UserSettings.xsd")]
        public string ImportUserSettingsSchema => (string)this[nameof(ImportUserSettingsSchema)];

        [ApplicationScopedSetting, DefaultSettingValue("http://localhost/")]
        public string InternetCheckEvlelixUrl => (string)this[nameof(InternetCheckEvlelixUrl)];

        [ApplicationScopedSetting, DefaultSettingValue("10")]
        public int Internet_Timeout_Seconds => (int)this[nameof(Internet_Timeout_Seconds)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool IsAllowedRestartingWlanService => (bool)this[nameof(IsAllowedRestartingWlanService)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool IsSysMonLoggingOn => (bool)this[nameof(IsSysMonLoggingOn)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool IsVehicleNetworkCustomSubnetCheckEnabled => (bool)this[nameof(IsVehicleNetworkCustomSubnetCheckEnabled)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool IsVehicleNetworkEnabled => (bool)this[nameof(IsVehicleNetworkEnabled)];

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool IsXsfTicketApplicationEnabled => (bool)this[nameof(IsXsfTicketApplicationEnabled)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string LegacyVciServiceArguments => (string)this[nameof(LegacyVciServiceArguments)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\LegacyVciService.exe")]
        public string LegacyVciServiceFilePath => (string)this[nameof(LegacyVciServiceFilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/Links.xml")]
        public string LinksXmlPath => (string)this[nameof(LinksXmlPath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\MsEdgeLauncher.exe")]
        public string MsEdgeLauncher_Path => (string)this[nameof(MsEdgeLauncher_Path)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/NetworkAdapters.xml")]
        public string Network_Adapter_Path => (string)this[nameof(Network_Adapter_Path)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/NetworkAdapters.xsd")]
        public string Network_Adapter_ValidatingSchema => (string)this[nameof(Network_Adapter_ValidatingSchema)];

        [ApplicationScopedSetting, DefaultSettingValue("10000")]
        public int Network_Check_InternetConnection_Interval_MilliSeconds => (int)this[nameof(Network_Check_InternetConnection_Interval_MilliSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("2000")]
        public int Network_Check_NetworkAdapter_Interval_MilliSeconds => (int)this[nameof(Network_Check_NetworkAdapter_Interval_MilliSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool Network_PageAvailable => (bool)this[nameof(Network_PageAvailable)];

        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public int Network_Wlan_Poll_Repeats => (int)this[nameof(Network_Wlan_Poll_Repeats)];

        [ApplicationScopedSetting, DefaultSettingValue("2000")]
        public int Network_Wlan_Poll_Time => (int)this[nameof(Network_Wlan_Poll_Time)];

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool Network_Wlan_Search_AdHoc => (bool)this[nameof(Network_Wlan_Search_AdHoc)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool Network_Wlan_Search_Hidden => (bool)this[nameof(Network_Wlan_Search_Hidden)];

        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public int Network_Wlan_SignalStrength_BufferSize => (int)this[nameof(Network_Wlan_SignalStrength_BufferSize)];

        [ApplicationScopedSetting, DefaultSettingValue("60")]
        public int Network_Wlan_SignalStrength_Good => (int)this[nameof(Network_Wlan_SignalStrength_Good)];

        [ApplicationScopedSetting, DefaultSettingValue("40")]
        public int Network_Wlan_SignalStrength_Normal => (int)this[nameof(Network_Wlan_SignalStrength_Normal)];

        [ApplicationScopedSetting, DefaultSettingValue("80")]
        public int Network_Wlan_SignalStrength_Strong => (int)this[nameof(Network_Wlan_SignalStrength_Strong)];

        [ApplicationScopedSetting, DefaultSettingValue("20")]
        public int Network_Wlan_SignalStrength_Weak => (int)this[nameof(Network_Wlan_SignalStrength_Weak)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/OnlineUpdate.xml")]
        public string OnlineUpdateConfigPath => (string)this[nameof(OnlineUpdateConfigPath)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/OnlineUpdate.xsd")]
        public string OnlineUpdateValidatingSchema => (string)this[nameof(OnlineUpdateValidatingSchema)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool OnlineUpdate_PageAvailable => (bool)this[nameof(OnlineUpdate_PageAvailable)];

        [ApplicationScopedSetting, DefaultSettingValue("30")]
        public int OnlineUpdate_SearchTimeout_Seconds => (int)this[nameof(OnlineUpdate_SearchTimeout_Seconds)];

        [ApplicationScopedSetting, DefaultSettingValue("500")]
        public int OpenShellCycleTimeInMilliseconds => (int)this[nameof(OpenShellCycleTimeInMilliseconds)];

        [ApplicationScopedSetting, DefaultSettingValue("30000")]
        public int OpenShellWaitingTimeInMilliseconds => (int)this[nameof(OpenShellWaitingTimeInMilliseconds)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool ShowXusDeactivated => (bool)this[nameof(ShowXusDeactivated)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/Contact.xml")]
        public string StartKeyContactFilePath => (string)this[nameof(StartKeyContactFilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public int StartKey_AnimationDuration_Final => (int)this[nameof(StartKey_AnimationDuration_Final)];

        [ApplicationScopedSetting, DefaultSettingValue("500")]
        public int StartKey_AnimationDuration_Icons => (int)this[nameof(StartKey_AnimationDuration_Icons)];

        [ApplicationScopedSetting, DefaultSettingValue("512")]
        public int StartKey_MaxLength => (int)this[nameof(StartKey_MaxLength)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool StartKey_OnlineOptionAvailable => (bool)this[nameof(StartKey_OnlineOptionAvailable)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool StartKey_PageAvailable => (bool)this[nameof(StartKey_PageAvailable)];

        [ApplicationScopedSetting, DefaultSettingValue("30")]
        public int StartKey_Timeout_Seconds => (int)this[nameof(StartKey_Timeout_Seconds)];

        [ApplicationScopedSetting, DefaultSettingValue("support@localhost")]
        public string SupportToolEmail => (string)this[nameof(SupportToolEmail)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\SupportTool.exe")]
        public string SupportToolFilepath => (string)this[nameof(SupportToolFilepath)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string SupportToolParameter => (string)this[nameof(SupportToolParameter)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\ProgramData\\ConfigAssist\\Screenshots")]
        public string SupportToolScreenshotPath => (string)this[nameof(SupportToolScreenshotPath)];

        [ApplicationScopedSetting, DefaultSettingValue("http://localhost/news")]
        public string TesterInformationNewsLink => (string)this[nameof(TesterInformationNewsLink)];

        [ApplicationScopedSetting, DefaultSettingValue("10")]
        public uint UsbWlanDongleRestartTime => (uint)this[nameof(UsbWlanDongleRestartTime)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\ProgramData\\ConfigAssist\\UserSettings.xml")]
        public string UserSettings_FilePath => (string)this[nameof(UserSettings_FilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool VciIsCheckingWifiStickEnabled => (bool)this[nameof(VciIsCheckingWifiStickEnabled)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\VciManagerConsole.exe")]
        public string VciManagerConsoleFilePath => (string)this[nameof(VciManagerConsoleFilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\VciManager.exe")]
        public string VciManagerFilePath => (string)this[nameof(VciManagerFilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\ProgramData\\ConfigAssist\\VciManager.ini")]
        public string VciManagerIniPath => (string)this[nameof(VciManagerIniPath)];

        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public uint VciManagerWaitTimeInSeconds => (uint)this[nameof(VciManagerWaitTimeInSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("retus/state")]
        public string VehicleNetworkCheckRdsUriPath => (string)this[nameof(VehicleNetworkCheckRdsUriPath)];

        [ApplicationScopedSetting, DefaultSettingValue("8080")]
        public int VehicleNetworkCheckRdsUriPort => (int)this[nameof(VehicleNetworkCheckRdsUriPort)];

        [ApplicationScopedSetting, DefaultSettingValue("30")]
        public int VehicleNetworkCheckTimeoutInSeconds => (int)this[nameof(VehicleNetworkCheckTimeoutInSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("3")]
        public int VideoControlsVisibleDelayInSeconds => (int)this[nameof(VideoControlsVisibleDelayInSeconds)];

        [ApplicationScopedSetting, DefaultSettingValue("Data/Welcome.mp4")]
        public string WelcomeVideoPath => (string)this[nameof(WelcomeVideoPath)];

        [ApplicationScopedSetting, DefaultSettingValue("C:\\Program Files\\ConfigAssist\\Tools\\ToolTip.exe")]
        public string XentryToolTipApplicationFilePath => (string)this[nameof(XentryToolTipApplicationFilePath)];

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool XusManager => (bool)this[nameof(XusManager)];

        [ApplicationScopedSetting, DefaultSettingValue("8081")]
        public int XusManagerPort => (int)this[nameof(XusManagerPort)];

        [ApplicationScopedSetting, DefaultSettingValue("8080")]
        public int XusPort => (int)this[nameof(XusPort)];

        [ApplicationScopedSetting, DefaultSettingValue("retus/state")]
        public string XusRetusStatePath => (string)this[nameof(XusRetusStatePath)];
    }
}
