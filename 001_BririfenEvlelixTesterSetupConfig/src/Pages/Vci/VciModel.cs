/*
 * Keeps the VCI settings of a configuration page in step with an ini file, and runs the external
 * VCI Manager executables to pair, update, recover or restart the WLAN dongle. A working Config
 * and a previousConfig snapshot are read and written through the service helper, and the hardware
 * id from a mediator message is copied into both. After Import, the next Init only takes a
 * snapshot; otherwise Init writes the snapshot back when Config has diverged, then reloads. Each
 * completed external run reloads the ini file and raises IniFileReloaded. Save refuses to write
 * while the serial number is zero.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci
{
    public class VciModel
    {
        #region Constants and fields

        /// <summary>
        /// A serial number of zero means not paired; IsPairedSuccessfully and CreateEmptyConfig
        /// both use it.
        /// </summary>
        public const uint NoSerialNumber = 0;

        private const uint UndefinedUintValue = 0;

        /// <summary>
        /// Command-line switches for the VCI Manager executables; PairVci can combine several of
        /// them into one argument string.
        /// </summary>
        private const string VciCommandCheckWlanDongle = "-checkWlanDongle";
        private const string VciCommandPairing = "-pair";
        private const string VciCommandRecovery = "-recover";
        private const string VciCommandRestartWlan = "-restartWlan";
        private const string VciCommandUpdate = "-update";
        private const string VciCommandWait = "-wait";

        private static readonly string IniFilePath = Settings.Default.VciManagerIniPath;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(VciModel));

        /// <summary>
        /// When true, PairVci adds the dongle check switch.
        /// </summary>
        private static readonly bool VciIsCheckingWifiStickEnabled = Settings.Default.VciIsCheckingWifiStickEnabled;

        /// <summary>
        /// Used only by RestartWlanUsbDongle, after the quoted legacy tool path.
        /// </summary>
        private static readonly string VciLegacyToolArguments = Settings.Default.LegacyVciServiceArguments;

        private static readonly string VciLegacyToolFilePath = Settings.Default.LegacyVciServiceFilePath;

        private static readonly string VciManagerConsolePath = Settings.Default.VciManagerConsoleFilePath;

        private static readonly string VciManagerPath = Settings.Default.VciManagerFilePath;

        /// <summary>
        /// Zero leaves the wait switch out of the pairing arguments.
        /// </summary>
        private static readonly uint VciWaitTimeInSeconds = Settings.Default.VciManagerWaitTimeInSeconds;

        private readonly IConfigAssistServiceHelper configAssistServiceHelper;

        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Set by Import and cleared by the next Init, which then only snapshots the ini file
        /// instead of restoring and reloading it.
        /// </summary>
        private bool isSettingsImported;

        /// <summary>
        /// Last known ini file state; Init writes it back when Config no longer matches it.
        /// </summary>
        private ConfigVci previousConfig;

        private string hardwareId = string.Empty;

        #endregion Constants and fields

        #region Constructors and destructors

        public VciModel(
            Core.Wpf.IMediator<Core.MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            IConfigAssistServiceHelper configAssistServiceHelper)
        {
            this.configAssistServiceHelper = configAssistServiceHelper ?? throw new ArgumentNullException(nameof(configAssistServiceHelper));
            this.messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));

            // The handler assigns HardwareId, whose setter pushes the value into whichever configs
            // exist at that moment.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                mediator.Register<string>(Core.MediatorMessage.LoadedHardwareId, s =>
                {
                    this.HardwareId = s;
                });
            });
        }

        #endregion Constructors and destructors

        #region Public events

        /// <summary>
        /// Raised with null event args after every reload, when Config has been replaced by a newly
        /// loaded object.
        /// </summary>
        public event EventHandler IniFileReloaded;

        #endregion Public events

        #region Properties

        public ConfigVci Config { get; set; }

        /// <summary>
        /// Set by Import and by every RunVciApplication call, including one that finds no
        /// executable; cleared only by Init.
        /// </summary>
        public bool IsChanged { private set; get; }

        /// <summary>
        /// Example: a null Config or serial 0 gives false; serial 12345 gives true.
        /// </summary>
        public bool IsPairedSuccessfully => (Config?.SerialNumber ?? NoSerialNumber) != NoSerialNumber;

        /// <summary>
        /// Configs loaded later get the value from LoadIniFile, not from this setter.
        /// </summary>
        private string HardwareId
        {
            get => this.hardwareId;
            set
            {
                this.hardwareId = value;

                if (this.Config != null)
                {
                    this.Config.HardwareId = this.hardwareId;
                }

                if (this.previousConfig != null)
                {
                    this.previousConfig.HardwareId = this.hardwareId;
                }
            }
        }

        #endregion Properties

        #region Public methods and operators

        /// <summary>
        /// Returns the live Config reference, so later changes to Config show through it.
        /// </summary>
        public ConfigVci Export()
        {
            return this.Config;
        }

        public void Import(ConfigVci config)
        {
            this.isSettingsImported = true;

            // Config is created before the null check, so even Import(null) leaves a non-null
            // Config.
            if (this.Config == null)
            {
                this.Config = new ConfigVci();
            }

            if (config == null)
            {
                return;
            }

            // Example: incoming and current hardware ids both "A1" copy the serial number; an
            // empty id on either side or "A1" against "B2" keeps the current one.
            if (!string.IsNullOrEmpty(config.HardwareId) && !string.IsNullOrEmpty(this.Config.HardwareId) && string.Equals(config.HardwareId, this.Config.HardwareId, StringComparison.Ordinal))
            {
                this.Config.SerialNumber = config.SerialNumber;
            }

            // These three fields are copied unconditionally; the hardware id is never taken from
            // the imported config.
            this.Config.VciInterface = config.VciInterface;
            this.Config.Type = config.Type;
            this.Config.Name = config.Name;
            this.IsChanged = true;
        }

        public void Init()
        {
            if (this.isSettingsImported)
            {
                // The imported Config is kept and not written; the ini file is read only to become
                // the snapshot.
                this.previousConfig = this.LoadIniFile();
                this.IsChanged = false;
                this.isSettingsImported = false;
                return;
            }

            // AreConfigsEqual treats two nulls as equal, so nothing is written when neither
            // exists; otherwise unsaved edits are discarded by restoring the snapshot.
            if (!this.AreConfigsEqual(this.Config, this.previousConfig))
            {
                this.WriteIniFile(this.previousConfig);
            }

            this.IsChanged = false;
            this.ReloadConfigFromIniFile();
            // After this, previousConfig and Config refer to the same object.
            this.previousConfig = this.Config;
        }

        public async Task<VciExitCode> OpenRecoveryGui()
        {
            // Recovery uses the GUI executable, not the console one, and runs on a thread-pool
            // thread.
            return await Task.Run(() => this.RunVciApplication(VciCommandRecovery, false));
        }

        public VciExitCode PairVci()
        {
            // Example: with the dongle check enabled and a wait of 30 seconds, the arguments are
            // "-pair -checkWlanDongle -wait 30".
            var arguments = new StringBuilder(VciCommandPairing);

            if (VciIsCheckingWifiStickEnabled)
            {
                arguments.Append($" {VciCommandCheckWlanDongle}");
            }

            if (VciWaitTimeInSeconds > 0)
            {
                arguments.Append($" {VciCommandWait} {VciWaitTimeInSeconds}");
            }

            return this.RunVciApplication(arguments.ToString(), true);
        }

        public VciExitCode RestartWlanUsbDongle()
        {
            // Example: tool path C:\t\x.exe with arguments /s gives -restartWlan "C:\t\x.exe" /s.
            string arguments = $"{VciCommandRestartWlan} \"{VciLegacyToolFilePath}\" {VciLegacyToolArguments}";
            return this.RunVciApplication(arguments, true);
        }

        public void Save()
        {
            // The exception is thrown before anything is written, so the ini file and snapshot
            // stay unchanged.
            if (!this.IsPairedSuccessfully)
            {
                throw new VciException(
                    Resources.VCI_Error_NotPaired_Title,
                    Resources.VCI_Error_NotPaired_Description,
                    Resources.VCI_Error_NotPaired_Comment,
                    ErrorCode.VCI_Not_Paired);
            }

            this.WriteIniFile(this.Config);
            this.previousConfig = this.Config;
        }

        public async Task<VciExitCode> UpdateVci()
        {
            // Update runs the console executable on a thread-pool thread and waits for it to exit.
            return await Task.Run(() => this.RunVciApplication(VciCommandUpdate, true));
        }

        #endregion Public methods and operators

        #region Methods

        /// <summary>
        /// HardwareId is not compared, so configs that differ only in hardware id count as equal.
        /// </summary>
        private bool AreConfigParametersEqual(ConfigVci first, ConfigVci second)
        {
            bool valuesEqual = first.SerialNumber == second.SerialNumber
                               && first.VciInterface == second.VciInterface
                               && first.Type == second.Type;

            bool namesEqual = string.Equals(first.Name, second.Name, StringComparison.Ordinal);

            return valuesEqual && namesEqual;
        }

        /// <summary>
        /// Both null gives true, exactly one null gives false; only two non-null configs reach the
        /// field comparison.
        /// </summary>
        private bool AreConfigsEqual(ConfigVci first, ConfigVci second)
        {
            bool result = false;

            bool bothNull = first == null && second == null;
            bool anyNull = first == null || second == null;

            if (bothNull)
            {
                result = true;
            }
            else if (anyNull)
            {
                result = false;
            }
            else
            {
                result = this.AreConfigParametersEqual(first, second);
            }

            return result;
        }

        private ConfigVci CreateEmptyConfig()
        {
            return new ConfigVci
            {
                SerialNumber = NoSerialNumber,
                VciInterface = UndefinedUintValue,
                Type = UndefinedUintValue,
                Name = string.Empty
            };
        }

        /// <summary>
        /// Only VciSettingsException and ConfigAssistServiceException are caught; they are logged
        /// and replaced by an empty, unpaired config, while other exceptions propagate.
        /// </summary>
        private ConfigVci LoadIniFile()
        {
            try
            {
                var loadedConfig = this.configAssistServiceHelper.VciSettingsLoad(IniFilePath);
                // The loaded config is given the current hardware id before it is returned.
                loadedConfig.HardwareId = this.HardwareId;
                return loadedConfig;
            }
            catch (Exception ex) when (ex is VciSettingsException || ex is ConfigAssistServiceException)
            {
                Logger.Error($"Reading VCI-Settings file failed. Cause: '{ex.Message}'", ex);
                return this.CreateEmptyConfig();
            }
        }

        private void ReloadConfigFromIniFile()
        {
            this.Config = this.LoadIniFile();
            this.IniFileReloaded?.Invoke(this, null);
        }

        private VciExitCode RunVciApplication(string arguments, bool isConsoleMode)
        {
            // Set before the existence check, so a missing executable still marks the model
            // changed.
            this.IsChanged = true;

            var executablePath = isConsoleMode ? VciManagerConsolePath : VciManagerPath;
            var applicationName = isConsoleMode ? "VCI Manager Console" : "VCI Manager";

            if (!File.Exists(executablePath))
            {
                Logger.Error($"Failed starting {applicationName} with arguments '{arguments}'. The application '{executablePath}' was not found.");
                // This early return skips the ini reload, so Config and IniFileReloaded stay
                // untouched.
                return VciExitCode.FileNotFound;
            }

            // The executable is started by file name with its own folder as working directory.
            var fileName = Path.GetFileName(executablePath);
            var workingDirectory = Path.GetDirectoryName(executablePath);

            var exitCode = ExecutableFileHelper.RunExecutableFile(new ExecutableFileHelperOptions
            {
                FilePath = fileName,
                WorkingDirectory = workingDirectory,
                IsWaitForExit = true,
                Arguments = arguments
            });

            // The raw integer is cast directly, so an exit code with no matching VciExitCode
            // member still passes through as that number.
            var result = (VciExitCode)exitCode;
            Logger.Info($"{applicationName} with arguments '{arguments}' exited: {exitCode}, '{result}'.");

            // reload ini to get values set by witch VCI Manager. It won't do any harm to have the config reloaded even in error case
            this.ReloadConfigFromIniFile();

            return result;
        }

        /// <summary>
        /// Write failures of the two handled types never reach the caller; they are reported in a
        /// message box instead.
        /// </summary>
        private void WriteIniFile(ConfigVci config)
        {
            try
            {
                this.configAssistServiceHelper.VciSettingsSave(IniFilePath, config);
                Logger.Info("VCI Info file was written.");
            }
            catch (VciSettingsException ex)
            {
                Logger.Error($"Error writing VCI-Settings file. Cause: '{ex.Message}'", ex);
                // A settings exception gets a generic localized message that includes the ini
                // path.
                this.messageBoxService.ShowErrorMessage(string.Format(Resources.VCI_Error_ErrorIniFile, IniFilePath), Resources.Common_Error, Resources.VCI_Error_Comment);
            }
            catch (ConfigAssistServiceException ex)
            {
                // A service exception supplies its own message, title and comment text for the
                // box, and nothing is logged.
                this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText);
            }
        }

        #endregion Methods
    }
}
