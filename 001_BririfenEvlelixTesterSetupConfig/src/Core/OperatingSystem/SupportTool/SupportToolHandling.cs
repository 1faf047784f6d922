using System;
using System.Runtime.InteropServices;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using SystemInterface.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool
{
    /// <summary>
    /// Handling with Support-Tool
    /// </summary>
    internal class SupportToolHandling : ISupportToolHandling
    {
        #region attributes

        private static readonly ILog Logger = LogManager.GetLogger<SupportToolHandling>();

        #endregion

        #region members

        private readonly IConfigService configService;
        private readonly IFile file;
        private readonly IOsHelper osHelper;
        private readonly string screenshotFilePrefix = "Screenshot_";
        private readonly string screenshotFileTyp = ".png";
        private const int SmCxScreen = 0;
        private const int SmCyScreen = 1;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        #endregion

        #region constructor

        public SupportToolHandling(IConfigService configService, IOsHelper osHelper, IFile file)
        {
            this.configService = configService ?? throw new ArgumentNullException(nameof(configService));
            this.file = file ?? throw new ArgumentNullException(nameof(file));
            this.osHelper = osHelper ?? throw new ArgumentNullException(nameof(osHelper));
        }
        #endregion

        /// <summary>
        /// Gets the support tool email.
        /// </summary>
        /// <value>
        /// The support tool email.
        /// </value>
        public string GetSupportToolEmail => configService.SupportToolEmail;

        /// <summary>
        /// Gets a value indicating whether support tool enabled and executable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if support tool enabled and executable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportToolEnabledAndExecutable => IsSupportToolEnabled && IsSupportToolConfiguredAndAvaliable();

        /// <summary>
        /// Gets a value indicating whether support tool enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if support tool enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportToolEnabled => configService.SupportToolEnabled;

        /// <summary>
        /// Prepares the text message.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <returns></returns>
        public string PrepareTextMessage(string messageText)
        {
            return messageText + "\n\n" + configService.SupportToolEmail;
        }

        /// <summary>
        /// Starts the support tool.
        /// </summary>
        public void StartSupportTool()
        {
            CreateScreenshot();
            osHelper.RunProcess(configService.SupportToolFilepath, configService.SupportToolParameter);
        }

        /// <summary>
        /// Creates the screenshot.
        /// </summary>
        private void CreateScreenshot()
        {
            var filename = osHelper.GetFilePath(configService.SupportToolScreenshotPath, $"{screenshotFilePrefix}{DateTime.Now:yyyyMMddHHmmss}{screenshotFileTyp}");

            if (string.IsNullOrEmpty(filename))
            {
                Logger.Warn("The support tool screenshot path can not by configured.");
                return;
            }

            osHelper.CreateScreenshotFileFromSelection(filename, 0, 0, GetSystemMetrics(SmCxScreen), GetSystemMetrics(SmCyScreen));
        }

        /// <summary>
        /// Determines whether [is support tool configured and avaliable].
        /// </summary>
        /// <returns></returns>
        private bool IsSupportToolConfiguredAndAvaliable()
        {
            if (string.IsNullOrEmpty(configService.SupportToolFilepath))
            {
                Logger.Error("The support tool file '" + configService.SupportToolFilepath + "' was not configured.");
                return false;
            }

            return file.Exists(configService.SupportToolFilepath);
        }
    }
}
