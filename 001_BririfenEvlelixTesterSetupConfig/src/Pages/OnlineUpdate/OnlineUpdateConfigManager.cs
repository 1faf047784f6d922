/*
 * Reads and writes the online update settings file that ships with the program (named by the
 * OnlineUpdateConfigPath setting and checked against the OnlineUpdateValidatingSchema schema). The
 * stored retail data storage address comes from the user settings. A file that breaks its schema
 * or cannot be read or written raises a ConfigReaderException.
 */
using System;
using System.IO;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate
{
    public class OnlineUpdateConfigManager : IOnlineUpdateConfigManager
    {
        private static readonly ILog Logger = LogManager.GetLogger<OnlineUpdateConfigManager>();

        private static readonly ISerializationService SerializationService = new XmlSerializationService();

        private readonly IUserSettingsService userSettingsService;

        private readonly IXmlValidator xmlValidator;

        public OnlineUpdateConfigManager(IUserSettingsService userSettingsService, IXmlValidator xmlValidator)
        {
            this.userSettingsService = userSettingsService ?? throw new ArgumentNullException(nameof(userSettingsService));
            this.xmlValidator = xmlValidator ?? throw new ArgumentNullException(nameof(xmlValidator));
        }

        public OnlineUpdateSettings Read()
        {
            var filePath = Settings.Default.OnlineUpdateConfigPath;
            Logger.Trace($"{nameof(this.Read)} '{filePath}'");

            OnlineUpdateSettings settings;
            try
            {
                var document = this.xmlValidator.Validate(filePath, Settings.Default.OnlineUpdateValidatingSchema);
                settings = SerializationService.Deserialize<OnlineUpdateSettings>(document.ToString());
            }
            catch (XmlValidationException e) when (e.ErrorType == XmlValidationError.SchemaCheckError || e.ErrorType == XmlValidationError.NotWellFormed)
            {
                throw CreateException(Resources.OnlineUpdate_Error_OnlineUpdateFile_Invalid, ErrorCode.OnlineUpdate_ConfigFile_Invalid, e);
            }
            catch (SerializationServiceException e)
            {
                throw CreateException(Resources.OnlineUpdate_Error_OnlineUpdateFile_Invalid, ErrorCode.OnlineUpdate_ConfigFile_Invalid, e);
            }
            catch (Exception e) when (e is XmlValidationException || e is IOException || e is UnauthorizedAccessException)
            {
                throw CreateException(Resources.OnlineUpdate_Error_OnlineUpdateFile_Failed, ErrorCode.OnlineUpdate_ConfigFile_Failed, e);
            }

            settings.StoredRdsIp = this.userSettingsService.CurrentData.StoredRdsIp ?? string.Empty;
            return settings;
        }

        public void Write(OnlineUpdateSettings settings)
        {
            var filePath = Settings.Default.OnlineUpdateConfigPath;
            Logger.Trace($"{nameof(this.Write)} '{filePath}'");

            try
            {
                settings.SerializeXmlToFile(filePath);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw CreateException(Resources.OnlineUpdate_Error_OnlineUpdateFile_Failed, ErrorCode.OnlineUpdate_ConfigFile_Failed, e);
            }
        }

        private static ConfigReaderException CreateException(string message, ErrorCode errorCode, Exception exception)
        {
            Logger.Error(message, exception);
            return new ConfigReaderException(Resources.Common_Error, message, exception.Message, errorCode, exception);
        }
    }
}
