namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    using Common.Logging;

    using Core;
    using Core.Exceptions;
    using Core.Validation;

    using Types;

    using Localization;

    using Properties;

    using Resources = Localization.Resources;

    /// <summary>
    /// Represents a service that provides access to user specific settings.
    /// </summary>
    public class UserSettingsService : IUserSettingsService
    {
        /// <summary>
        /// The name of this application.
        /// </summary>
        private static readonly string ApplicationName = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// The version of this application.
        /// </summary>
        private static readonly string ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// The logger instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<UserSettingsService>();

        /// <summary>
        /// The UserSettings filepath.
        /// </summary>
        private static readonly string UserSettingsFilePath = Settings.Default.UserSettings_FilePath;

        /// <summary>
        /// mode in which the application is running. e.g.: XdPad / OpenShell
        /// </summary>
        private ConfigAssistMode applicationMode;

        /// <summary>
        /// Service to validate xml content against an xml schema (xsd).
        /// </summary>
        private readonly IXmlValidator xmlValidator;

        /// <summary>
        /// The user settings backing field.
        /// </summary>
        private UserSettings currentData;

        /// <summary>
        /// is application mode set once.
        /// </summary>
        private bool isApplicationModeSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsService"/> class.
        /// </summary>
        /// <param name="applicationMode">The application mode.</param>
        /// <param name="xmlValidator">A service to validate xml schema definitions (xsd) against an xml file.</param>
        public UserSettingsService(ConfigAssistMode applicationMode, IXmlValidator xmlValidator)
        {
            this.applicationMode = applicationMode;
            this.xmlValidator = xmlValidator;
        }

        /// <summary>
        /// Gets the current data.
        /// </summary>
        public UserSettings CurrentData
        {
            get
            {
                if (this.currentData == null)
                {
                    if (!File.Exists(UserSettingsFilePath))
                    {
                        this.currentData = new UserSettings();
                        this.SetVersion();
                    }
                    else
                    {
                        this.currentData = this.Import(UserSettingsFilePath);
                    }
                }

                return this.currentData;
            }

            private set
            {
                this.currentData = value;
            }
        }

        /// <summary>
        /// Saves the current user settings.
        /// </summary>
        public void Save()
        {
            this.Export(UserSettingsFilePath, this.CurrentData);
        }

        /// <summary>
        /// Sets the application mode once.
        /// </summary>
        /// <param name="applicationMode">application mode</param>
        public void SetApplicationModeOnce(ConfigAssistMode applicationMode)
        {
            if (!this.isApplicationModeSet)
            {
                this.applicationMode = applicationMode;

                this.isApplicationModeSet = true;

                Logger.Info($"Set ConfigAssist Mode to '{applicationMode}'");
            }
            else
            {
                Logger.Warn($"Tried to set ConfigAssist Mode to '{applicationMode}' but it has been set already.");
                Logger.Info($"The current ConfigAssist Mode is '{this.applicationMode}'");
            }
        }

        /// <summary>
        /// Sets the last used RDS-IP, e.g. for the BenchSetup.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetStoredRdsIp(string value)
        {
            this.CurrentData.StoredRdsIp = value;
        }

        /// <summary>
        /// Checks the free space on the export path.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <exception cref="UserSettingsException">
        /// will be thrown if there is not enough free space on the export path.
        /// </exception>
        private void CheckFreeSpace(string filePath)
        {
            var driveInfo = new DriveInfo(Path.GetPathRoot(filePath));

            if (driveInfo.AvailableFreeSpace < Settings.Default.ExportSettingsMinFreeSpace)
            {
                this.HandleUserSettingsExceptions(
                    Resources.Common_Error,
                    Resources.Config_Export_Error_FreeSpace_Text,
                    ErrorCode.FreeSpace);
            }
        }

        /// <summary>
        /// Compares the version within the user settings file with the current version of the application.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        private void CheckVersion(UserSettingsVersion data)
        {
            if (data == null)
            {
                // previous version of user settings file without version information. No direct check possible.
                Logger.Warn("Loading an older version of the user settings file without Version information.");
                return;
            }

            if (!string.Equals(data.ApplicationName, ApplicationName, StringComparison.Ordinal))
            {
                Logger.Warn("Loading the user settings file generated by a different application.");
                Logger.Warn($"Application Name from user settings file: '{data.ApplicationName}', Application Name of the running application '{ApplicationName}'.");
                return;
            }

            if (data.ApplicationMode != (int)this.applicationMode)
            {
                Logger.Warn("Loading the user settings file generated in a different mode.");
                Logger.Warn($"Application Mode of the user settings file: '{(ConfigAssistMode)data.ApplicationMode}', Application Mode of the running application '{this.applicationMode}'.");
                return;
            }

            if (!string.Equals(data.ApplicationVersion, ApplicationVersion, StringComparison.OrdinalIgnoreCase))
            {
                Logger.Warn("Loading a different version of the user settings file.");
                Logger.Warn($"User settings file Version: '{data.ApplicationVersion}', running application Version '{ApplicationVersion}'.");
            }
            else
            {
                Logger.Info("Loading the user settings file with the same version information like the running application.");
            }
        }

        /// <summary>
        /// Exports the specified configuration into an xml file on the file system.
        /// </summary>
        /// <param name="filePath">
        /// The path where the data has to be saved.
        /// </param>
        /// <param name="userSettings">
        /// The user settings to write to the filesystem.
        /// </param>
        private void Export(string filePath, UserSettings userSettings)
        {
            this.CheckFreeSpace(filePath);

            this.SetVersion();

            try
            {
                FileHelper.CheckAndCreateDirectory(Path.GetDirectoryName(filePath));

                var serializer = new XmlSerializer(typeof(UserSettings));

                using (var stream = File.Open(filePath, FileMode.Create, FileAccess.Write))
                {
                    serializer.Serialize(stream, userSettings);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                this.HandleUserSettingsExceptions(
                    Resources.Config_Export_Error_AccessWrite_Title,
                    Resources.Config_Export_Error_AccessWrite_Text,
                    ErrorCode.UnauthorizedAccess,
                    e);
            }
            catch (IOException e)
            {
                this.HandleUserSettingsExceptions(
                    Resources.Common_Error,
                    Resources.Config_Export_Error_Default_Text_UserSettings,
                    ErrorCode.UserSettings_Export_IO,
                    e);
            }
            catch (Exception e)
            {
                this.HandleUserSettingsExceptions(
                    Resources.Common_Error,
                    Resources.Config_Export_Error_Default_Text_UserSettings,
                    ErrorCode.UserSettings_Export,
                    e);
            }
        }

        /// <summary>
        /// Handles the user settings exceptions.
        /// </summary>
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
        /// <exception cref="UserSettingsException">
        /// will be thrown as a custom UserSettingsException.
        /// </exception>
        private void HandleUserSettingsExceptions(string title, string message, ErrorCode errorCode, Exception exception = null)

        {
            if (exception != null)
            {
                throw new UserSettingsException(title, message, exception.Message, errorCode, exception);
            }

            throw new UserSettingsException(title, message, string.Empty, errorCode);
        }

        /// <summary>
        /// Imports and parses the UserSettings from the specified file path.
        /// </summary>
        /// <param name="filePath">
        /// The path of the UserSettings file.
        /// </param>
        /// <returns>
        /// Returns the Imported UserSettings object or null in case the specified file contains invalid data.
        /// </returns>
        private UserSettings Import(string filePath)
        {
            UserSettings userSettings = null;

            try
            {
                this.xmlValidator.Validate(filePath, Settings.Default.ImportUserSettingsSchema);
            }
            catch (XmlValidationException e)
            {
                switch (e.ErrorType)
                {
                    case XmlValidationError.SchemaCheckError:
                    case XmlValidationError.NotWellFormed:
                        this.HandleUserSettingsExceptions(
                            Resources.Config_Import_Error_Schema_Title,
                            Resources.Config_Import_Error_Schema_Text_UserSettings,
                            ErrorCode.UserSettings_Import,
                            e);
                        break;
                    case XmlValidationError.FileNotExists:
                        this.HandleUserSettingsExceptions(
                            Resources.Common_Error,
                            Resources.Config_Import_Error_FileNotExists_Text,
                            ErrorCode.UserSettings_Import,
                            e);
                        break;
                    case XmlValidationError.AccessReadError:
                        this.HandleUserSettingsExceptions(
                            Resources.Config_Import_Error_AccessRead_Title,
                            Resources.Config_Import_Error_AccessRead_Text,
                            ErrorCode.UserSettings_Import,
                            e);
                        break;
                    default:
                        this.HandleUserSettingsExceptions(
                            Resources.Common_Error,
                            Resources.Config_Import_Error_Default_Text,
                            ErrorCode.UserSettings_Import,
                            e);
                        break;
                }
            }

            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    var serializer = new XmlSerializer(typeof(UserSettings));
                    userSettings = (UserSettings)serializer.Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                this.HandleUserSettingsExceptions(
                    Resources.Config_Import_Error_Schema_Title,
                    Resources.Config_Import_Error_Schema_Text_UserSettings,
                    ErrorCode.UserSettings_Import,
                    e);
            }

            try
            {
                this.CheckVersion(userSettings?.Version);
            }
            catch (SetupException e)
            {
                this.HandleUserSettingsExceptions(e.Title, e.Message, e.ErrorCode);
            }

            return userSettings;
        }

        /// <summary>
        /// Sets the version information in the current UserSettings data.
        /// </summary>
        private void SetVersion()
        {
            this.CurrentData.Version = new UserSettingsVersion
                                           {
                                               ApplicationName = ApplicationName,
                                               ApplicationVersion = ApplicationVersion,
                                               ApplicationMode = (int)this.applicationMode
                                           };
        }
    }
}
