/*
 * Runs the start page of the config assistant. It offers commands to start configuration, import
 * or export an XML configuration and launch a support tool, plus a busy flag the view can bind to.
 * Configure must be called after construction: it creates the commands and registers the mediator
 * handlers, and until then the command properties are null. Import and export let the user pick a
 * file with a standard file dialog and pass the chosen path on as a mediator message. Wait-message
 * notifications from other colleagues switch IsWorking on and off.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Microsoft.Win32;
using Settings = Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties.Settings;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public class MainWindowViewModel : ViewModel
    {
        private const string XmlExtension = ".xml";

        /// <summary>
        /// The filter is one display-text and pattern pair separated by a pipe, the form the file
        /// dialogs' Filter expects; it limits both dialogs to XML files.
        /// </summary>
        private const string XmlExtensionDescription = "*.xml |*.xml";

        private readonly ConfigAssistMode applicationMode;

        private readonly IMediator<MediatorMessage> mediator;

        private readonly IMessageBoxService messageBoxService;

        private readonly ISupportToolHandling supportToolHandling;

        private readonly IUserSettingsService userSettingsService;

        private bool isWorking;

        private MessageBoxType messageBoxType;

        public MainWindowViewModel(IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, IUserSettingsService userSettingsService, ConfigAssistMode applicationMode, ISupportToolHandling supportToolHandling)
        {
            this.mediator = mediator;
            this.messageBoxService = messageBoxService;
            this.userSettingsService = userSettingsService;
            this.applicationMode = applicationMode;
            // The title is chosen once, when the object is built: recovery mode gets its own title
            // and every other mode gets the main title.
            ApplicationTitle = this.applicationMode == ConfigAssistMode.XdPadRecovery ? Resources.Main_Title_Recovery : Resources.Main_Title;
            this.supportToolHandling = supportToolHandling;
        }

        public string ApplicationTitle { get; set; }

        /// <summary>
        /// Only reports whether the tool is enabled; StartSupportTool also checks that it can be
        /// executed before running it.
        /// </summary>
        public bool IsSupportToolEnabled => supportToolHandling.IsSupportToolEnabled;

        /// <summary>
        /// Raises PropertyChanged only on a real change. The setter is private, so only the
        /// wait-message handlers below change it.
        /// </summary>
        public bool IsWorking
        {
            get => isWorking;
            private set
            {
                if (value != isWorking)
                {
                    isWorking = value;
                    OnPropertyChanged();
                }
            }
        }

        public ICommand MainExportConfig { get; private set; }

        public ICommand MainImportConfig { get; private set; }

        public ICommand MainStartConfig { get; private set; }

        public ICommand SupportToolCommand { get; set; }

        /// <summary>
        /// Like IsWorking, this notifies bindings only when the new value differs from the stored
        /// one.
        /// </summary>
        public MessageBoxType MessageBoxType
        {
            get => messageBoxType;
            set
            {
                if (value != messageBoxType)
                {
                    messageBoxType = value;
                    OnPropertyChanged();
                }
            }
        }

        public void Configure()
        {
            // All three start-page commands can always execute. No PropertyChanged is raised for
            // these properties here, so they must be set before the view reads them.
            MainStartConfig = new RelayCommand(CallbackConfigure, () => true);
            MainImportConfig = new RelayCommand(CallbackImport, () => true);
            MainExportConfig = new RelayCommand(CallbackExport, () => true);
            SupportToolCommand = new RelayCommand(() => { StartSupportTool(); });

            // Dispatcher.Invoke is synchronous, so every handler is registered on the UI thread
            // before Configure returns.
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    mediator.Register(
                        MediatorMessage.ShowWaitMessage,
                        () => { ShowWaitMessage(); });

                    mediator.Register(
                        MediatorMessage.CloseWaitMessage,
                        () => { CloseWaitMessage(); });

                    // A reopen request carries the directory to start in. The plain open request
                    // passes an empty string, which ReactOnMainExportConfig replaces with the
                    // default export path.
                    mediator.Register<string>(
                        MediatorMessage.ExportConfigReopen,
                        initialDirectory => { ReactOnMainExportConfig(initialDirectory); });

                    mediator.Register(
                        MediatorMessage.ExportConfigOpen,
                        () => { ReactOnMainExportConfig(string.Empty); });
                });
        }

        private void CallbackConfigure()
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
                                              {
                                                  Function = SysMonFunction.StartPageConfigure
                                              });

            ReactOnMainStartConfig();
        }

        private void CallbackExport()
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
                                              {
                                                  Function = SysMonFunction.StartPageExportConfiguration
                                              });

            ReactOnMainExportConfig(string.Empty);
        }

        private void CallbackImport()
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
                                              {
                                                  Function = SysMonFunction.StartPageImportConfiguration
                                              });

            // The confirmation box is skipped when the user setting allows it or the mode is an
            // XdPad mode other than recovery. Otherwise the file dialog opens only from the box's
            // OK button.
            if (userSettingsService.CurrentData.IsAlwaysAllowedToSkipImportMessageBox || applicationMode.IsXdPadExcludingRecovery())
            {
                ReactOnMainImportConfig();
            }
            else
            {
                messageBoxService.ShowInfoMessage(
                    Resources.MessageBox_Import_Info_Content,
                    Resources.MessageBox_Import_Info_Title,
                    string.Empty,
                    Resources.MessageBox_Import_Info_OkButton,
                    () => { ImportInfoOkButtonCallback(); },
                    MessageBoxCheckBoxType.OpenShellImport);
            }
        }

        private void CloseWaitMessage()
        {
            IsWorking = false;
        }

        private void ImportInfoOkButtonCallback()
        {
            ReactOnMainImportConfig();
        }

        private void ReactOnMainExportConfig(string initialDirectory)
        {
            // The name is the configured base name, an underscore, a local 14-digit timestamp from
            // year to second, then ".xml". A base name "cfg" gives "cfg_yyyyMMddHHmmss.xml" with
            // the current time filled in.
            string preinstalledFileName = Settings.Default.ExportSettingsDefaultFileName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + XmlExtension;
            // AddExtension with DefaultExt appends ".xml" when the user types a name without an
            // extension.
            var dialog = new SaveFileDialog
                         {
                             FileName = preinstalledFileName,
                             AddExtension = true,
                             DefaultExt = XmlExtension,
                             Filter = XmlExtensionDescription,
                             ValidateNames = true,
                             InitialDirectory = string.IsNullOrWhiteSpace(initialDirectory) ? Settings.Default.ExportSettingsDefaultPath : initialDirectory
                         };

            // ShowDialog returns a nullable bool, so cancelling, closing or a null result all end
            // the method without sending anything.
            bool? result = dialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                // The dialog only chooses the path. The file is written by whichever colleague
                // handles ExportConfig.
                mediator.NotifyColleagues(MediatorMessage.ExportConfig, dialog.FileName);
            }
        }

        private void ReactOnMainImportConfig()
        {
            // No initial directory is set here, unlike export, so the dialog's own default
            // location is used.
            var dialog = new OpenFileDialog
                         {
                             DefaultExt = XmlExtension,
                             Filter = XmlExtensionDescription,
                             Multiselect = false
                         };

            // As with export, only an explicit true result sends the selected path on.
            bool? result = dialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                mediator.NotifyColleagues(MediatorMessage.ImportConfig, dialog.FileName);
            }
        }

        private void ReactOnMainStartConfig()
        {
            // Only a notification is sent; the configuration flow itself is handled by colleagues
            // registered for ConfigureCommand.
            mediator.NotifyColleagues(MediatorMessage.ConfigureCommand);
        }

        private void ShowWaitMessage()
        {
            // The value is set through the dispatcher so the binding change happens on the UI
            // thread, even when the mediator message arrives from another thread.
            Application.Current.Dispatcher.Invoke(() => IsWorking = true);
        }

        private void StartSupportTool()
        {
            // The tool runs only when it is both enabled and executable. In any other case the
            // user sees an error box, shown in the variant without the support-tool button.
            if (supportToolHandling.IsSupportToolEnabledAndExecutable)
            {
                supportToolHandling.StartSupportTool();
            }
            else
            {
                messageBoxService.ShowErrorMessageWithOutSupportToolButton(
                    Resources.MessageBox_Support_Tool_Error,
                    Resources.MessageBox_Support_Tool_Title, 
                    string.Empty);
            }
        }
    }
}
