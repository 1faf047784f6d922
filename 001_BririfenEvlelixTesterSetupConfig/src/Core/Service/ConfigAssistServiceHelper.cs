using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Sockets;
using System.ServiceModel;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service
{
    /// <summary>
    /// Client of the ConfigAssist service (the contract <see cref="INetworkImplementedContract"/>),
    /// reached over NetTcpBinding at the address "ConfigAssistServiceAddress" of the program's
    /// configuration, the address that the service host serves at. A service that cannot be reached
    /// raises a <see cref="ConfigAssistServiceException"/>; a faulted result raises the exception
    /// its callers catch.
    /// </summary>
    public class ConfigAssistServiceHelper : IConfigAssistServiceHelper
    {
        private const string ServiceAddressKey = "ConfigAssistServiceAddress";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ConfigAssistServiceHelper));

        private readonly ConfigAssistMode applicationMode;
        private readonly IConfigService configService;
        private readonly NetworkRegistryHelper networkRegistryHelper;

        public ConfigAssistServiceHelper(IUserSettingsService userSettingsService, ConfigAssistMode applicationMode, ISupportToolHandling supportToolHandling, IConfigService configService, NetworkRegistryHelper networkRegistryHelper)
        {
            this.applicationMode = applicationMode;
            this.configService = configService;
            this.networkRegistryHelper = networkRegistryHelper;
        }

        public bool IsXusManagerEnabled => configService.IsXusManagerEnabled;

        public void ExecuteFileWithPrivilegedRightsOnStartup(string filePath)
        {
            var exitCode = RunExecutableFile(new ExecutableFileHelperOptions { FilePath = filePath, IsWaitForExit = true });
            Logger.Info($"'{filePath}' run by the ConfigAssistService exited with {exitCode}.");
        }

        public IEnumerable<string> GetAllWlanProfileXmlStrings(Guid interfaceGuid)
        {
            return Call(channel => channel.ExportAllWlanProfiles(interfaceGuid));
        }

        public string GetWlanProfileXmlString(Guid interfaceGuid, string wlanSsid)
        {
            return Call(channel => channel.ExportWlanProfile(interfaceGuid, wlanSsid));
        }

        public int RunExecutableFile(ExecutableFileHelperOptions options)
        {
            return Call(channel => channel.RunExecutableFile(options));
        }

        public void SaveHottabSettings(IniFile iniFile, HottabSettings hottabSettings, string filePath)
        {
            var result = Call(channel => channel.HottabSettingsSave(iniFile, hottabSettings, filePath));
            ThrowIfFaulted(result.HasFaulted, result.ErrorMessage, Resources.Connections_Error_ConfigFile, ErrorCode.Connections_HottabCfgIni_Write_Failed);
        }

        /// <summary>
        /// Applies the IP settings to the adapter's configuration, then restarts the adapter so
        /// that they take effect.
        /// </summary>
        public void SaveIpSettings(string configurationId, string hardwareId, SettingsIpv4Ipv6 ipSettings)
        {
            Call(channel =>
            {
                var result = channel.ApplyIpSettings(networkRegistryHelper.RegistryKeyNetworkAdapterConfigurationsPath, configurationId, ipSettings);
                ThrowIfFaulted(result.HasFaulted, result.ErrorMessage, result.ErrorMessage, ErrorCode.NetworkServiceError);
                NetworkDevconHelper.RestartDevice(channel, hardwareId);
                return result;
            });
        }

        public void SetDeviceEnabled(bool isEnabled, string hardwareId)
        {
            Call(channel =>
            {
                NetworkDevconHelper.SetDeviceEnabled(channel, isEnabled, hardwareId);
                return true;
            });
        }

        public void SetProxyConfiguration(SettingsProxy proxySettings)
        {
            var result = Call(channel => channel.SetProxyConfiguration(proxySettings));
            ThrowIfFaulted(result.HasFaulted, result.ErrorMessage, Resources.Network_Error_Proxy_WriteFailed, ErrorCode.Network_Proxy_Write_Failed);
        }

        public ConfigVci VciSettingsLoad(string path)
        {
            var result = Call(channel => channel.VciSettingsLoad(path));
            if (result.HasFaulted)
            {
                throw new VciSettingsException(result.ErrorMessage);
            }

            return result.VciSettings.ToConfigVci();
        }

        public void VciSettingsSave(string path, ConfigVci settings)
        {
            var result = Call(channel => channel.VciSettingsSave(path, settings.ToSettingsVci()));
            if (result.HasFaulted)
            {
                throw new VciSettingsException(result.ErrorMessage);
            }
        }

        private static void ThrowIfFaulted(bool hasFaulted, string errorMessage, string message, ErrorCode errorCode)
        {
            if (hasFaulted)
            {
                Logger.Error($"The ConfigAssistService failed: {errorMessage}");
                throw new ConfigAssistServiceException(Resources.Common_Error, message, string.Empty, errorCode);
            }
        }

        private T Call<T>(Func<INetworkImplementedContract, T> call)
        {
            var factory = new ChannelFactory<INetworkImplementedContract>(new NetTcpBinding(), ConfigurationManager.AppSettings[ServiceAddressKey]);
            try
            {
                var result = call(factory.CreateChannel());
                factory.Close();
                return result;
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException || ex is SocketException)
            {
                Logger.Error($"The ConfigAssistService at '{factory.Endpoint.Address}' could not be reached: {ex.Message}");
                var comment = applicationMode.IsXdPad() ? Resources.ConfigAssistService_NotFound_Kit4 : Resources.ConfigAssistService_NotFound_OpenShell;
                throw new ConfigAssistServiceException(Resources.Common_Error, Resources.MessageBox_ConfigService_NotFound, comment, ErrorCode.ServiceNotReached, ex);
            }
            finally
            {
                if (factory.State != CommunicationState.Closed)
                {
                    factory.Abort();
                }
            }
        }
    }
}
