using System;
using System.Collections.Generic;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager.Helpers;
using MadMilkman.Ini;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension
{

    /// <summary>
    /// INetworkImplementedContract contains methods to handle network requests in the hpc-2p.
    /// </summary>
    /// <seealso cref="INetworkImplementedContract" />
    public class ConfigAssistServiceType : INetworkImplementedContract
    {
        #region Variables

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ConfigAssistServiceType));

        #endregion Variables

        #region Public methods

        /// <summary>
        /// Applies the IP settings.
        /// </summary>
        /// <param name="registryKeyPath">The registry key path.</param>
        /// <param name="configurationId">The adapter configuration's unique id.</param>
        /// <param name="ipSettings">The ip settings as an IPv4 or an IPv6 configuration.</param>
        /// <returns>Contains the action's success/fail result.</returns>
        public NetworkOperationResult ApplyIpSettings(string registryKeyPath, string configurationId,
            SettingsIpv4Ipv6 ipSettings)
        {
            try
            {
                Manager.ProtocolManager.ApplyIpSettings(registryKeyPath, configurationId, ipSettings);
            }
            catch (Exception exception) when (exception is InvalidOperationException ||
                exception is System.Runtime.InteropServices.COMException) // System.Runtime.InteropServices.COMException
                /*---
                   $exhandler$
                   type: System.Runtime.InteropServices.COMException
                   reason: Failed to apply settings when calling ApplyIpSettingsImpl(...).
                   effect: No side effect.
                   ---*/
            {
                return new NetworkOperationResult(exception.Message);
            }

            return new NetworkOperationResult();
        }

        /// <summary>
        /// Export all WLAN profiles.
        /// </summary>
        /// <param name="interfaceGuid">Identifying the wlan interface.</param>
        /// <returns>
        /// Collection of transferred WLAN profiles from which the network SSIDs can be extracted.
        /// </returns>
        public IEnumerable<string> ExportAllWlanProfiles(Guid interfaceGuid)
        {
            try
            {
                Logger.Trace("ExportAllWlanProfiles was called.");
                return Manager.WlanProfilesManager.Instance.ExportAllWlanProfiles(interfaceGuid);
            }
            catch (global::Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions.WlanProfilesManagerException
                exception)
                /*---
                   $exhandler$
                   type: Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions.WlanProfilesManagerException
                   reason: 'WlanLibrary.NativeDll.Wlanwrap.NBwlapi.WlanException' or 'Bririfen.ExtendableServiceHost.Core.WlanLibrary.WlanException' or
                   'Bririfen.WlanLibrary.WlanException' or other 'WlanException' was thrown, when trying to export all WLAN profiles.
                   effect: Return an empty collection.
                   ---*/
            {
                Logger.Error($"Failed exporting all wlan profiles. Cause: '{exception.Message}'", exception);

                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Exports the WLAN profile.
        /// </summary>
        /// <param name="interfaceGuid">Identifying the wlan interface.</param>
        /// <param name="profileName">Name of the WLAN profile.</param>
        /// <returns>
        /// The exported WLAN profile contents or an empty string in the case of failure.
        /// </returns>
        public string ExportWlanProfile(Guid interfaceGuid, string profileName)
        {
            try
            {
                Logger.Trace("ExportWlanProfile was called.");
                return Manager.WlanProfilesManager.Instance.ExportWlanProfile(interfaceGuid, profileName);
            }
            catch (global::Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions.WlanProfilesManagerException
                exception)
                /*---
                   $exhandler$
                   type: Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions.WlanProfilesManagerException
                   reason: 'WlanLibrary.NativeDll.Wlanwrap.NBwlapi.WlanException' or 'Bririfen.ExtendableServiceHost.Core.WlanLibrary.WlanException'
                   or 'Bririfen.WlanLibrary.WlanException' or other 'WlanException' was thrown, when trying to export WlanProfile.
                   effect: Return an empty string.
                   ---*/
            {
                Logger.Error($"Failed exporting the WLAN Profile {profileName}. Cause: '{exception.Message}'");
                Logger.Debug($"StackTrace:{Environment.NewLine}{exception.StackTrace}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether [is network adapter id connected] [the specified configuration identifier].
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is network adapter id connected] [the specified configuration identifier]; otherwise, <c>false</c>.
        /// </returns>
        public NetConnectionStatus GetIsNetworkAdapterIdConnected(string configurationId)
        {
            return Manager.ProtocolManager.GetNetworkAdapteronnectionStatus(configurationId);
        }

        /// <summary>
        /// Saves the Hot-T/VCI-T Settings file.
        /// </summary>
        /// <param name="iniFile">The settings file to save.</param>
        /// <param name="hottabSettings">The HOT-T/VCI-T settings to use for saving.</param>
        /// <param name="filePath">The file path to save to.</param>
        /// <returns>Contains the execution's success/fail result.</returns>
        public HottabSettingsSaveResult HottabSettingsSave(IniFile iniFile, HottabSettings hottabSettings, string filePath)
        {
            Manager.HottabSettingsManager settingsManager = new Manager.HottabSettingsManager();
            if (settingsManager.Save(iniFile, hottabSettings, filePath) == false)
            /*---
               $exhandler$
               type: Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager.HottabSettingsManager
               reason: HottabSettingsManager can't save Settings file because of a DirectoryNotFound --> FileNotFound --> IO exception or
               the hottab settings has wrong values inside that can't written into the settings file.
               effect: Return a new HottabSettingsSaveResult with error message.
               ---*/
            {
                return new HottabSettingsSaveResult("Failed to save Hottab-Settings file, see ConfigAssistService log for more details.");
            }
            return new HottabSettingsSaveResult();
        }

        /// <summary>
        /// Enables and disables the network interface card to which the network adapter configuration refers.
        /// </summary>
        /// <param name="devconPath">The DevCon path for Windows SetupAPI (Device Console Utility).</param>
        /// <param name="hardwareId">The network hardware identifier.</param>
        /// <returns>Contains the action's success/fail result.</returns>
        public NetworkOperationResult RestartDevice(string devconPath, string hardwareId)
        {
            NetworkOperationResult resultDisabling = SetDeviceEnabled(isEnabled: false, devconPath, hardwareId);
            NetworkOperationResult resultEnabling = SetDeviceEnabled(isEnabled: true, devconPath, hardwareId);

            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (resultDisabling.HasFaulted)
            {
                stringBuilder.Append($"Disable failed. Cause: {resultDisabling.ErrorMessage}.");
            }
            if (resultEnabling.HasFaulted)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(" - ");
                }
                stringBuilder.Append($"Enable failed. Cause: {resultEnabling.ErrorMessage}.");
            }

            return stringBuilder.Length <= 0 ? new NetworkOperationResult() : new NetworkOperationResult(stringBuilder.ToString());
        }

        /// <summary>
        /// Runs an executable file.
        /// </summary>
        /// <param name="options">Options holder for the executable file. See <see cref="ExecutableFileHelperOptions"/>
        /// for further details.</param>
        /// <returns>
        /// Exit code, otherwise Nullable.
        /// </returns>
        public int RunExecutableFile(ExecutableFileHelperOptions options)
        {
            return ExecutableFileHelper.RunExecutableFile(options);
        }

        /// <summary>
        /// Enables and disables the network interface card to which the network adapter configuration refers.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        /// <param name="devconPath">The devcon path for Windows SetupAPI (Device Console Utility).</param>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>Contains the action's success/fail result.</returns>
        public NetworkOperationResult SetDeviceEnabled(bool isEnabled, string devconPath, string hardwareId)
        {
            try
            {
                DevconExitCode exitCode = Manager.ProtocolManager.SetDeviceEnabled(isEnabled, devconPath, hardwareId);
                return exitCode == DevconExitCode.Success ? new NetworkOperationResult() : 
                    new NetworkOperationResult(exitCode.ToString());
            }
            catch (Exception exception)
                /*---
                   $exhandler$
                   type: System.Exception
                   reason: Things may go wrong, SetDeviceEnabled can't be enabled.
                   effect: Set operation result with an error message.
                   ---*/
            {
                return new NetworkOperationResult(exception.Message);
            }
        }

        /// <summary>
        /// Sets/modifies the proxy configuration using the package 'Evlelix DiagnosisPlatform NetworkAPI'.
        /// </summary>
        /// <param name="proxySettings">The settings to be sent.</param>
        /// <returns>Contains the action's success/fail result.</returns>
        public NetworkOperationResult SetProxyConfiguration(SettingsProxy proxySettings)
        {
            try
            {
                Logger.Info($"Received request for {nameof(SetProxyConfiguration)}:\n{proxySettings}");

                DpApiWrapper.NetworkApiWrapper.Instance.SetProxyConfiguration(proxySettings);

                return new NetworkOperationResult();
            }
            catch (DpApiWrapper.Exceptions.NetworkApiException exception)
                /*---
                   $exhandler$
                   type: Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Exceptions.NetworkApiException
                   reason: 'Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.DpApiWrapper.Exceptions.NetworkApiException'
                   exception was thrown, because an exception was thrown from 'NetworkAPI.Net::SetProxyConfiguration(...)' method.
                   effect: Return operation result with error message.
                   ---*/
            {
                Logger.Error("Error while setting proxy in DP NetworkAPI.", exception);
                return new NetworkOperationResult(exception.Message);
            }
            catch (System.IO.FileNotFoundException exception)
                /*---
                   $exhandler$
                   type: System.IO.FileNotFoundException
                   reason: 'System.IO.FileNotFoundException' exception was thrown, because NetworkAPI.dll can't be found
                   when trying to create an instance of the network API.
                   effect: Return operation result with an error message.
                   ---*/
            {
                Logger.Error("Error while creating an instance of DP NetworkAPI.", exception);
                return new NetworkOperationResult(exception.Message);
            }
        }

        /// <summary>
        /// Loads HOT-T/VCI-T-VCI settings from a file.
        /// </summary>
        /// <param name="path">The path of the settings file.
        /// If the path is null or empty, the load path setting is used to find the settings file.</param>
        /// <returns>Contains the execution's success/fail result and the loaded settings object.</returns>
        public VciSettingsLoadResult VciSettingsLoad(string path)
        {
            try
            {
                var manager = new Manager.VciSettingsManager();
                var settings = manager.Load(path).ToContractVciSettings();
                return new VciSettingsLoadResult(settings);
            }
            catch (Objects.VciSettingsActionException exception)
                /*---
                   $exhandler$
                   type: 'Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects.VciSettingsActionException'
                   reason: 'Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects.VciSettingsActionException'
                   was thrown, because the function 'manager.Load(path)' has thrown an exception.
                   ---*/
            {
                return new VciSettingsLoadResult(exception.Message);
            }
        }

        /// <summary>
        /// Saves the VCI-Settings file.
        /// </summary>
        /// <param name="path">The path to save the settings to.</param>
        /// <param name="settings">The HOT-T/VCI-T-VCI settings.</param>
        /// <returns>Contains the execution's success/fail result.</returns>
        public VciSettingsSaveResult VciSettingsSave(string path, SettingsVci settings)
        {
            try
            {
                var manager = new Manager.VciSettingsManager();
                return manager.Save(path, settings.ToVciManagerSettings())
                    ? new VciSettingsSaveResult()
                    : new VciSettingsSaveResult(
                        "Failed to save VCI-Settings file, see ConfigAssistService log for more details.");
            }
            catch (Objects.VciSettingsActionException exception)
                /*---
                   $exhandler$
                   type: 'Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects.VciSettingsActionException'
                   reason: Exception is thrown, because destination directory can't be created or file can't be opened and saved.
                   effect: Return a VciSettingSaveResult with an error message.
                   ---*/
            {
                return new VciSettingsSaveResult(exception.Message);
            }
        }

        #endregion Public methods
    }
}
