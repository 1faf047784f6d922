/*
 * Adapts the connections page to the setup assistant's page interface. It builds the page and a
 * view model chosen by application mode, then forwards init, save, import and export to that view
 * model. Any ConnectionsException is shown in a message box. Init tells the navigation bar through
 * the mediator whether skip and apply may be enabled, and marks the page initialized. Because of
 * that flag, ExportConfig's call to InitOnce runs Init at most once, unless Init throws something
 * other than a ConnectionsException. Import and export only act in XdPad2WithXdVci mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;


namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections
{
    /// <summary>
    /// Connections wrapper.
    /// </summary>
    public class ConnectionsWrapper : ISetupPage<ConfigXdPad2Button>
    {
        private static readonly ILog Logger = LogManager.GetLogger<ConnectionsWrapper>();
        private readonly ConnectionsPage connectionsPage;

        private readonly IMediator<MediatorMessage> mediator;

        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Set by Init only after ViewModel.Init returns or fails with a ConnectionsException; any
        /// other exception skips this, so InitOnce will call Init again next time.
        /// </summary>
        private bool isInitDone;

        public PageState PageState { get; } = PageState.Info;

        public ConnectionsWrapper(IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService,
            ConfigAssistMode applicationMode, IConfigAssistServiceHelper configAssistServiceHelper)
        {
            this.mediator = mediator;
            this.messageBoxService = messageBoxService;
            ApplicationMode = applicationMode;

            connectionsPage = new ConnectionsPage();

            // Only XdPad2WithXdVci mode gets the view model built from the mapping, validation,
            // ini and tool settings; every other mode gets the simpler view model, whose import
            // and export this class never calls.
            if (applicationMode == ConfigAssistMode.XdPad2WithXdVci)
            {
                var xmlValidator = new XmlValidator();

                // The settings paths go through Path.GetFullPath, so relative values resolve
                // against the process's current working directory at construction time.
                ViewModel = new ConnectionsPageKit4ViewModel(
                    Path.GetFullPath(Properties.Settings.Default.FunctionButtonsMappingXmlPath),
                    Path.GetFullPath(Properties.Settings.Default.FunctionButtonsMappingValidationPath),
                    Path.GetFullPath(Properties.Settings.Default.FunctionButtonsHottabIniPath),
                    Path.GetFullPath(Properties.Settings.Default.FunctionButtonsTool),
                    Properties.Settings.Default.FunctionButtonsToolArguments,
                    applicationMode,
                    configAssistServiceHelper,
                    xmlValidator);
            }
            else
            {
                ViewModel = new ConnectionsPageViewModel(messageBoxService, applicationMode);
            }

            // Bindings in the page resolve against whichever of the two view models was picked
            // above.
            connectionsPage.DataContext = ViewModel;
        }

        /// <summary>
        /// Application mode calculated via preset command line args.
        /// </summary>
        public ConfigAssistMode ApplicationMode { get; }

        public bool BackwardAllowed => true;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.Connections;

        public bool IsChanged => false;

        public Page PageView => connectionsPage;

        internal IConnectionsPageViewModel ViewModel { get; private set; }

        public void Close()
        {
        }

        /// <summary>
        /// Ensures that the connections page is loaded and extracts user made connections configuration.
        /// </summary>
        /// <returns>CON xml fragment.</returns>
        public ConfigXdPad2Button ExportConfig()
        {
            // Runs Init first, even in modes that then return null, so the page's checks and the
            // mediator notification happen before the first export.
            InitOnce();

            if (ApplicationMode != ConfigAssistMode.XdPad2WithXdVci)
            {
                return null;
            }

            return ViewModel.ExportConfig();
        }

        /// <summary>
        /// Fill ui of connections page with data from CON xml fragment.
        /// </summary>
        /// <param name="configuration">CON xml fragment.</param>
        public void ImportConfig(ConfigXdPad2Button configuration)
        {
            // A null fragment or any other mode leaves the page unchanged and shows no message.
            if (configuration == null || ApplicationMode != ConfigAssistMode.XdPad2WithXdVci)
            {
                return;
            }

            ViewModel.ImportConfig(configuration);
        }

        /// <summary>
        /// Initializes the connections page but only in case when some user interaction has happened.
        /// The actual intention is to only check the connections set in ToolSettings when the user has reached the connections page.
        /// </summary>
        /// <param name="direction">Indicates wether the navigation state is forward or backwards.</param>
        public void Init(Direction direction)
        {
            bool initSuccessful = true;

            try
            {
                ViewModel.Init();
            }
            catch (ConnectionsException exception)
            {
                Logger.Error("Initializing the Connections page failed.");
                Logger.Debug("StackTrace:" + Environment.NewLine + exception.StackTrace);
                messageBoxService.ShowErrorMessage(exception.Message, exception.Title, exception.CommentText);
                initSuccessful = false;
            }

            // The tuple is (skip enabled, apply enabled, page id): skip follows the mode and apply
            // follows init success. For example, a failed init in XdPad2WithXdVci mode sends
            // (true, false, Connections). The navigation view model applies it only while
            // Connections is the selected page, and turns both buttons on anyway on the last page.
            mediator.NotifyColleagues(MediatorMessage.SetSkipAndApplyButtonsEnabled,
                (ApplicationMode == ConfigAssistMode.XdPad2WithXdVci, initSuccessful, PageId.Connections));

            if (!isInitDone)
            {
                isInitDone = true;
            }
        }

        /// <summary>
        /// Trigger the connections page initialization if no user interaction has happened yet.
        /// </summary>
        public void InitOnce()
        {
            if (!isInitDone)
            {
                Init(Direction.Start);
            }
        }

        /// <summary>
        /// Overwrites the tool settings with the connections defined in the connection page.
        /// </summary>
        /// <param name="throwError">Should be set to false when Save-method is not called from UI.</param>
        public void Save(bool throwError)
        {
            try
            {
                // A ConnectionsException is rethrown to the caller when throwError is set;
                // otherwise it is shown to the user.
                ViewModel.Save();
            }
            catch (ConnectionsException exception)
            {
                if (throwError)
                {
                    throw;
                }

                messageBoxService.ShowErrorMessage(exception.Message, exception.Title, exception.CommentText);
            }
        }

#pragma warning disable CA1822
        public void Skip()
        {
        }

        /// <summary>
        /// Setting the tool is not a mandatory step within the configuration workflow, thus don't trigger the initialization.
        /// </summary>
        public void TryToSkip()
        {
        }
#pragma warning restore CA1822
    }
}
