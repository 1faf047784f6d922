using System;
using System.Security.AccessControl;
using System.Security.Principal;
using Bririfen.ExtendableServiceHost.Core.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager;
using SystemWrapper.IO;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension
{
    /// <summary>
    /// Provides the extendable service that enables the Diagnosis-Platform Home to communicate with the service program
    /// "ConfigAssistService".<para>NETWORK CONNECTION SERVICES:</para>
    /// IsNetworkAdapterIdConnected, SetDeviceEnabled, RestartDevice, ApplyIpSettings.<para>HOT-T/VCI-T SETTINGS SERVICES:</para>
    /// HottabSettingsSave, HottabSettingsLoad, VciSettingsSave, VciSettingsLoad.
    /// </summary>
    /// <seealso cref="INetworkImplementedContract" />
    [System.ServiceModel.ServiceContract]
    public class ConfigAssistService : IExtendService
    {
        #region Properties

        /// <summary>
        /// Gets extension info.
        /// </summary>
        /// <value>
        /// The extension info.
        /// </value>
        public IExtensionInfo ExtensionInfo { get; }

        /// <summary>
        /// Gets the implemented contract type.
        /// </summary>
        /// <value>
        /// The type of the implemented contract.
        /// </value>
        public Type ImplementedContract { get; }

        /// <summary>
        /// Gets type of the service.
        /// </summary>
        /// <value>
        /// The type of the service.
        /// </value>
        public Type ServiceType { get; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigAssistService"/> class.
        /// </summary>
        public ConfigAssistService()
        {
            ExtensionInfo = new ConfigAssistServiceInfo();

            ImplementedContract = typeof(INetworkImplementedContract);
            ServiceType = typeof(ConfigAssistServiceType);
            string startKeyPath = Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Properties.Settings.Default.StartKeyPath;
            SecurityIdentifier userIdentifier =
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            FileManager fileManager = new FileManager(new DirectoryInfoWrap(startKeyPath),
                userIdentifier, FileSystemRights.Modify, AccessControlType.Allow,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit);
            fileManager.GiveUsersAccess();
        }

        #endregion Constructor
    }
}
