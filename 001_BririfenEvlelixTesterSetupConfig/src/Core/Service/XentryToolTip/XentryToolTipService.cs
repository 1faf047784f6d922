using System;
using System.Globalization;
using System.IO;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey.Resources;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Objects;
using SystemInterface.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip
{
    /// <summary>
    /// Shows user messages through the tooltip application: a message is written as an XML file
    /// that the application, configured in <see cref="IConfigService"/>, is started with.
    /// </summary>
    public class XentryToolTipService : IUserFeedbackService
    {
        private static readonly ILog Logger = LogManager.GetLogger<XentryToolTipService>();
        private readonly IConfigService configService;
        private readonly IOsHelper osHelper;
        private readonly IPath path;

        public XentryToolTipService(IConfigService configService, IOsHelper osHelper, IPath path)
        {
            this.configService = configService ?? throw new ArgumentNullException(nameof(configService));
            this.osHelper = osHelper ?? throw new ArgumentNullException(nameof(osHelper));
            this.path = path ?? throw new ArgumentNullException(nameof(path));
        }

        /// <summary>
        /// Builds a message of the given type from the <see cref="XentryToolTips"/> resources of
        /// the current UI language.
        /// </summary>
        public XentryToolTipMessage CreateMessage(MessageType type, string titleResourceName, string textResourceName)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string title = XentryToolTips.ResourceManager.GetString(titleResourceName, culture);
            string text = XentryToolTips.ResourceManager.GetString(textResourceName, culture);

            if (title == null || text == null)
            {
                throw new XentryToolTipServiceException($"The tooltip resources '{titleResourceName}' and '{textResourceName}' are not both defined.");
            }

            var message = new XentryToolTipMessage
            {
                Message = new Message(),
            };
            message.Parameter.Add(new Parameter { Type = ParameterType.Type, InnerText = type.ToString().ToLowerInvariant() });
            message.Message.Title.Add(new Title { Language = culture.Name, InnerText = title });
            message.Message.Text.Add(new Text { Language = culture.Name, InnerText = text });

            return message;
        }

        /// <summary>
        /// Writes the message to "<paramref name="fileName"/>.xml" in the temporary folder and
        /// starts the tooltip application with that file.
        /// </summary>
        public void ShowMessage(XentryToolTipMessage message, string fileName)
        {
            string messageFilePath = path.Combine(Path.GetTempPath(), fileName + ".xml");

            try
            {
                message.SerializeXmlToFile(messageFilePath);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is InvalidOperationException)
            {
                throw new XentryToolTipServiceException($"The tooltip message file '{messageFilePath}' could not be written.", exception);
            }

            Logger.Debug($"Tooltip message written to '{messageFilePath}'.");
            osHelper.RunProcess(configService.XentryToolTipApplicationFilePath, $"\"{messageFilePath}\"");
        }
    }
}
