namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;

    using Core;
    using Core.Exceptions;
    using Core.ExtensionMethods;
    using Core.Validation;
    using Logging;

    using Common.Logging;

    using Types;

    using Localization;

    using Properties;

    using Resources = Localization.Resources;

    /// <inheritdoc />
    /// <summary>
    /// Represents a service that offers access to configurations.
    /// </summary>
    public class ConfigService : IConfigService
    {
        /// <summary>
        /// The name of this application.
        /// </summary>
        private static readonly string ApplicationName = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// The version information of this application.
        /// </summary>
        private static readonly string ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// mode in which the application is running. e.g.: XdPad / OpenShell
        /// </summary>
        private readonly ConfigAssistMode applicationMode;

        /// <summary>
        /// The logger instance to log events from this class.
        /// </summary>
        private readonly ILog logger;

        /// <summary>
        /// Service to validate xml content against an xml schema (xsd).
        /// </summary>
        private readonly IXmlValidator xmlValidator;

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.ConfigService" /> class.
        /// </summary>
        /// <param name="applicationMode">Mode in which the application is running.</param>
        /// <param name="logger">The logger instance.</param>
        /// <param name="xmlValidator">Service to validate xml schema (xsd) against an xml file.</param>
        /// <exception cref="T:System.ArgumentNullException">The logger parameter cannot be Null and will throw an argument.</exception>
        public ConfigService(ConfigAssistMode applicationMode, ILog logger, IXmlValidator xmlValidator)
        {
            this.applicationMode = applicationMode;

            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));

            this.xmlValidator = xmlValidator;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the current configuration data.
        /// </summary>
        public Types.Config CurrentData { get; } = new Types.Config();

        /// <summary>
        /// Indicates whether the XusManager is enabled.
        /// </summary>
        public bool IsXusManagerEnabled => Settings.Default.XusManager;

        /// <summary>
        /// Gets the content of the mail recipient field (To).
        /// </summary>
        public string SupportToolEmail => Settings.Default.SupportToolEmail;

        /// <summary>
        /// Indicates whether the Application Support Tool ist enabled (XSF Ticket button).
        /// </summary>
        public bool SupportToolEnabled => Settings.Default.IsXsfTicketApplicationEnabled;

        /// <summary>
        /// Gets the file path of the Application Support Tool.
        /// </summary>
        public string SupportToolFilepath => Settings.Default.SupportToolFilepath;

        /// <summary>
        /// Gets the used command line parameter for the Application Support Tool.
        /// </summary>
        public string SupportToolParameter => Settings.Default.SupportToolParameter;

        /// <summary>
        /// Gets the required screenshot path.
        /// </summary>
        public string SupportToolScreenshotPath => Settings.Default.SupportToolScreenshotPath;

        /// <summary>
        /// Gets the file path of the Xentry tool tip application.
        /// </summary>
        public string XentryToolTipApplicationFilePath => Settings.Default.XentryToolTipApplicationFilePath;

        /// <inheritdoc />
        /// <summary>
        /// Exports the current configuration data to the specified file path.
        /// </summary>
        /// <param name="filePath">The file path to which the configuration should be exported to.</param>
        /// <param name="config">The current configuration.</param>
        /// <returns><see cref="FileInfo"/>: An object that holds generic data (name, size, directory, etc.) about the exported ConfigAssist file.</returns>
        public FileInfo ExportConfigurationXml(string filePath, Types.Config config)
        {
            this.CheckFreeSpace(filePath);

            this.Encrypt(config);

            this.SetVersion(config);

            FileInfo fileInfo = null;

            try
            {
                FileHelper.CheckAndCreateDirectory(Path.GetDirectoryName(filePath));

                var serializer = new XmlSerializer(typeof(Types.Config));

                using (var stream = File.Open(filePath, FileMode.Create, FileAccess.Write))
                {
                    serializer.Serialize(stream, config);
                }

                fileInfo = new FileInfo(filePath);
            }
            catch (UnauthorizedAccessException e)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ExportFailed,
                    Resources.Config_Export_Error_AccessWrite_Title,
                    Resources.Config_Export_Error_AccessWrite_Text,
                    ErrorCode.UnauthorizedAccess,
                    e);
            }
            catch (IOException e)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ExportFailed,
                    Resources.Common_Error,
                    Resources.Config_Export_Error_Default_Text,
                    ErrorCode.UserSettings_Export_IO,
                    e);
            }
            catch (Exception e)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ExportFailed,
                    Resources.Common_Error,
                    Resources.Config_Export_Error_Default_Text,
                    ErrorCode.Export,
                    e);
            }
            finally
            {
                // Only the file holds the encrypted values; the caller's configuration gets its plain ones back.
                this.Decrypt(config);
            }

            return fileInfo;
        }

        /// <inheritdoc />
        /// <summary>
        /// Imports a configuration from the specified configuration xml file.
        /// </summary>
        /// <param name="filePath">The file path to the configuration xml.</param>
        /// <returns><see cref="T:Configuration"/>: Returns the configuration data which were read from the file.</returns>
        public Types.Config ImportConfigurationXml(string filePath)
        {
            this.logger.Info($"Import configuration from xml file '{filePath}'");

            Types.Config config = null;

            try
            {
                this.xmlValidator.Validate(filePath, Settings.Default.ImportConfigSchema);
            }
            catch (XmlValidationException e)
            {
                switch (e.ErrorType)
                {
                    case XmlValidationError.NotWellFormed:
                        this.HandleConfigExceptions(
                            SysMonErrorCode.ImportFailedXmlFormat,
                            Resources.Config_Import_Error_Schema_Title,
                            Resources.Config_Import_Error_Schema_Text,
                            ErrorCode.Import,
                            e);
                        break;
                    case XmlValidationError.SchemaCheckError:
                        this.HandleConfigExceptions(
                            SysMonErrorCode.ImportFailedXmlSchema,
                            Resources.Config_Import_Error_Schema_Title,
                            Resources.Config_Import_Error_Schema_Text,
                            ErrorCode.Import,
                            e);
                        break;
                    case XmlValidationError.FileNotExists:
                        this.HandleConfigExceptions(
                            SysMonErrorCode.ImportFailed,
                            Resources.Common_Error,
                            Resources.Config_Import_Error_FileNotExists_Text,
                            ErrorCode.Import,
                            e);
                        break;
                    case XmlValidationError.AccessReadError:
                        this.HandleConfigExceptions(
                            SysMonErrorCode.ImportFailed,
                            Resources.Config_Import_Error_AccessRead_Title,
                            Resources.Config_Import_Error_AccessRead_Text,
                            ErrorCode.Import,
                            e);
                        break;
                    default:
                        this.HandleConfigExceptions(
                            SysMonErrorCode.ImportFailed,
                            Resources.Common_Error,
                            Resources.Config_Import_Error_Default_Text,
                            ErrorCode.Import,
                            e);
                        break;
                }
            }

            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    var serializer = new XmlSerializer(typeof(Types.Config));

                    config = (Types.Config)serializer.Deserialize(stream);
                }

                this.Decrypt(config);
            }
            catch (Exception e)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ImportFailed,
                    Resources.Config_Import_Error_Schema_Title,
                    Resources.Config_Import_Error_Schema_Text,
                    ErrorCode.Import,
                    e);
            }

            try
            {
                this.CheckVersion(config?.Version);
            }
            catch (SetupException e)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ImportFailed,
                    e.Title,
                    e.Message,
                    e.ErrorCode);
            }

            return config;
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the network client data to memory.
        /// </summary>
        /// <param name="data">The network client data.</param>
        public void SaveNetworkData(ConfigNetwork data)
        {
            this.CurrentData.Network = data;
        }

        /// <inheritdoc />
        /// <summary>
        /// Save the online update data to memory.
        /// </summary>
        /// <param name="data">The online update data.</param>
        public void SaveOnlineUpdateData(ConfigOnlineUpdate data)
        {
            this.CurrentData.OnlineUpdate = data;
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the start key settings.
        /// </summary>
        /// <param name="data">The start key settings.</param>
        public void SaveStartKeyData(ConfigStartKey data)
        {
            this.CurrentData.StartKey = data;
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the vcis data.
        /// </summary>
        /// <param name="data">The vci data.</param>
        public void SaveVciData(ConfigVci data)
        {
            this.CurrentData.Vci = data;
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the vehicle network data.
        /// </summary>
        /// <param name="data">The vehicle network data.</param>
        public void SaveVehicleNetworkData(ConfigVehicleNetwork data)
        {
            this.CurrentData.VehicleNetwork = data;
        }

        /// <inheritdoc />
        /// <summary>
        /// Saves the xd pad 2 button settings.
        /// </summary>
        /// <param name="data">The xd pad 2 button settings.</param>
        public void SaveXdPad2ButtonData(ConfigXdPad2Button data)
        {
            this.CurrentData.XdPad2Button = data;
        }

        /// <summary>
        /// Checks the free space on the export path.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <exception cref="ConfigException">
        /// The config exception will be thrown if no free space is available on the specified filepath.
        /// </exception>
        private void CheckFreeSpace(string filePath)
        {
            var driveInfo = new DriveInfo(Path.GetPathRoot(filePath));

            if (driveInfo.AvailableFreeSpace < Settings.Default.ExportSettingsMinFreeSpace)
            {
                this.HandleConfigExceptions(
                    SysMonErrorCode.ExportFailed,
                    Resources.Common_Error,
                    Resources.Config_Export_Error_FreeSpace_Text,
                    ErrorCode.FreeSpace);
            }
        }

        /// <summary>
        /// Compares the version within the imported config file with the current version of application.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <exception cref="ConfigException">
        /// Mismatch between the device which created the configuration file and the one which wants to load the file.
        /// </exception>
        private void CheckVersion(ConfigVersion data)
        {
            if (data == null)
            {
                // previous version of config file without version information. No direct check possible.
                this.logger.Warn("Loading an older version of the configuration file without Version information.");
                return;
            }

            if (!string.Equals(data.ApplicationName, ApplicationName))
            {
                this.logger.Warn("Loading a configuration file generated by a different application.");
                this.logger.Warn($"Application Name from configuration file: '{data.ApplicationName}', Application Name of the running application '{ApplicationName}'.");
                this.ThrowConfigVersionException(Resources.Config_Import_Error_Version_WrongApplication);
            }

            if (data.ApplicationMode != (int)this.applicationMode)
            {
                var isXdPadToXdPad = ((ConfigAssistMode)data.ApplicationMode).IsXdPad() && this.applicationMode.IsXdPad();

                if (!isXdPadToXdPad)
                {
                    this.logger.Warn("Loading a configuration file generated in a different mode.");
                    this.logger.Warn($"Application Mode of the configuration file: '{(ConfigAssistMode)data.ApplicationMode}', Application Mode of the running application '{this.applicationMode}'.");

                    var errorMessage = string.Empty;

                    switch (this.applicationMode)
                    {
                        case ConfigAssistMode.XdPadWithXdVci:
                        case ConfigAssistMode.XdPadRecovery:
                            errorMessage = Resources.Config_Import_Error_Version_WrongMode_XdPad;
                            break;
                        case ConfigAssistMode.XdPad2WithXdVci:
                            errorMessage = Resources.Config_Import_Error_Version_WrongMode_XdPad_Kit4;
                            break;
                        default:
                            errorMessage = Resources.Config_Import_Error_Version_WrongMode_OpenShell;
                            break;
                    }

                    this.ThrowConfigVersionException(errorMessage);
                }
                else
                {
                    this.logger.Info($"Loading configuration for a compatible mode: loaded mode '{(ConfigAssistMode)data.ApplicationMode}' -> current application mode '{this.applicationMode}'.");
                }
            }

            if (!string.Equals(data.ApplicationVersion, ApplicationVersion, StringComparison.OrdinalIgnoreCase))
            {
                this.logger.Warn("Loading a different version of the configuration file.");
                this.logger.Warn($"Configuration file Version: '{data.ApplicationVersion}', running application Version '{ApplicationVersion}'.");
            }
            else
            {
                this.logger.Info("Loading a configuration file with the same version information like the running application.");
            }
        }

        /// <summary>
        /// Decrypts the protected data from the specified configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        private void Decrypt(Types.Config config)
        {
            if (config.Network != null)
            {
                config.Network.Proxy.Password = CryptService.Decrypt(config.Network.Proxy.Password);
                config.Network.Wifi.Password = CryptService.Decrypt(config.Network.Wifi.Password);
            }

            if (config.VehicleNetwork != null)
            {
                config.VehicleNetwork.Proxy.Password = CryptService.Decrypt(config.VehicleNetwork.Proxy.Password);
                config.VehicleNetwork.Proxy.User = CryptService.Decrypt(config.VehicleNetwork.Proxy.User);
            }
        }

        /// <summary>
        /// Encrypts the protected data from the specified configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        private void Encrypt(Types.Config config)
        {
            if (config.Network != null)
            {
                config.Network.Proxy.Password = CryptService.Encrypt(config.Network.Proxy.Password);
                config.Network.Wifi.Password = CryptService.Encrypt(config.Network.Wifi.Password);
            }

            if (config.VehicleNetwork != null)
            {
                config.VehicleNetwork.Proxy.Password = CryptService.Encrypt(config.VehicleNetwork.Proxy.Password);
                config.VehicleNetwork.Proxy.User = CryptService.Encrypt(config.VehicleNetwork.Proxy.User);
            }
        }

        /// <summary>
        /// Handles the configuration exceptions.
        /// </summary>
        /// <param name="sysMonErrorCode">The sys mon error code.</param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        /// <param name="exception">
        /// The exception.
        /// </param>
        /// <exception cref="ConfigException">
        /// Will be thrown as custom exception.
        /// </exception>
        private void HandleConfigExceptions(SysMonErrorCode sysMonErrorCode, string title, string message, ErrorCode errorCode, Exception exception = null)
        {
            var sysMonLogParameters = new SysMonLogParameters
            {
                Function = SysMonFunction.Error,
                ErrorCode = sysMonErrorCode
            };

            SysMonLoggingHelper.SendSysMonLog(sysMonLogParameters);

            if (exception != null)
            {
                throw new ConfigException(title, message, exception.Message, errorCode, exception);
            }

            throw new ConfigException(title, message, string.Empty, errorCode);
        }

        /// <summary>
        /// Sets the version information in the current Config data.
        /// </summary>
        private void SetVersion(Types.Config config)
        {
            config.Version = new ConfigVersion
            {
                ApplicationName = ApplicationName,
                ApplicationVersion = ApplicationVersion,
                ApplicationMode = (int)this.applicationMode
            };
        }

        /// <summary>
        /// Uses the provided message to throw an exception of the correct type for a version mismatch.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <exception cref="ConfigException">
        /// will be thrown as a cusom ConfigException.
        /// </exception>
        private void ThrowConfigVersionException(string message)
        {
            throw new ConfigException(
                Resources.Config_Import_Error_Version_Title,
                message,
                string.Empty,
                ErrorCode.Import_VersionMismatch);
        }
    }
}
