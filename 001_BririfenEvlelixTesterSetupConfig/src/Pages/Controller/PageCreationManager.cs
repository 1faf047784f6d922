/*
 * Decides which setup wizard pages appear, in what order, and builds each page on request. The
 * constructor rejects null services and stores them with the mode, while the field initializers
 * copy page availability flags from the default application settings. CreatePageIdsList turns the
 * mode and those flags into an ordered sequence of page ids. CreatePage then builds a fresh
 * wrapper for one id, handing it only the services that page needs. The two methods do not depend
 * on each other, so a caller can build pages in any order, including pages the list leaves out.
 */
using System;
using System.Collections.Generic;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Init;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Properties = Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller
{
    /// <summary>
    /// Every page receives its services here, so a page type needing a new dependency means adding
    /// a constructor parameter, a field and the argument in CreatePage.
    /// </summary>
    internal class PageCreationManager : IPageCreationManager
    {
        /// <summary>
        /// These flags are copied once, when an instance is created, so settings changed afterwards
        /// do not reach an existing manager.
        /// </summary>
        private readonly bool isFinalOverviewPageAvailable = Properties.Settings.Default.FinalOverview_PageAvailable;
        /// <summary>
        /// The Network, StartKey and FinalOverview flags are only consulted in the BasisSetupMSI
        /// branch; in every other mode those pages are added unconditionally or not at all.
        /// </summary>
        private readonly bool isNetworkPageAvailable = Properties.Settings.Default.Network_PageAvailable;
        private readonly bool isOnlineUpdatePageAvailable = Properties.Settings.Default.OnlineUpdate_PageAvailable;
        private readonly bool isStartKeyPageAvailable = Properties.Settings.Default.StartKey_PageAvailable;
        /// <summary>
        /// Together with the online update flag, this gates its page in every mode, because each
        /// branch that adds pages calls the matching helper.
        /// </summary>
        private readonly bool isVehicleNetworkPageAvailable = Properties.Settings.Default.IsVehicleNetworkEnabled;

        /// <summary>
        /// Fixed for the instance's lifetime; it selects the branch in CreatePageIdsList and is
        /// passed to every wrapper except TipsAndTricks.
        /// </summary>
        private readonly ConfigAssistMode configAssistMode;
        private readonly IConfigAssistServiceHelper configAssistServiceHelper;
        private readonly IConfigService configService;
        private readonly IDiagnosisApiWrapper diagnosisApiWrapper;
        private readonly IInterfaceSettingsFactory interfaceSettingsFactory;
        private readonly IInternetConnectionHelper internetConnectionHelper;
        private readonly IMediator<MediatorMessage> mediator;
        private readonly IMessageBoxService messageBoxService;
        private readonly INetworkApiWrapper networkApiWrapper;
        private readonly INetworkInterfaceManager networkInterfaceManager;
        private readonly IOnlineUpdateConfigManager onlineUpdateConfigManager;
        private readonly IPlatformApiWrapper platformApiWrapper;
        private readonly IProxySettingsFactory proxySettingsFactory;
        private readonly IStartKeyUserFeedbackService startKeyUserFeedbackService;
        private readonly IUserSettingsService userSettingsService;
        private readonly IVehicleNetworkService vehicleNetworkService;
        private readonly IVehicleNetworkTestingService vehicleNetworkTestingService;
        private readonly IXusService xusService;

        /// <summary>
        /// Each service argument is checked, so a constructed manager never holds a null
        /// dependency; the mode is a value type and is stored as given.
        /// </summary>
        public PageCreationManager(
            IBackendServerAvailabilityManager backendServerManager,
            IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            IUserSettingsService userSettingsService,
            IInternetConnectionHelper internetConnectionHelper,
            IConfigAssistServiceHelper configAssistServiceHelper,
            ConfigAssistMode applicationMode,
            IDiagnosisApiWrapper diagnosisApiWrapper,
            IPlatformApiWrapper platformApiWrapper,
            INetworkApiWrapper networkApiWrapper,
            IOnlineUpdateConfigManager onlineUpdateConfigManager,
            IXusService xusService,
            IStartKeyUserFeedbackService startKeyUserFeedbackService,
            IConfigService configService,
            IVehicleNetworkService vehicleNetworkService,
            IInterfaceSettingsFactory interfaceSettingsFactory,
            IProxySettingsFactory proxySettingsFactory,
            IVehicleNetworkTestingService vehicleNetworkTestingService,
            INetworkInterfaceManager networkInterfaceManager)
        {
            // Exposed as a property rather than a private field, and the same instance is handed
            // to both the Network and FinalOverview pages.
            BackendServerManager = backendServerManager ??
                                   throw new ArgumentNullException(nameof(backendServerManager));
            this.mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this.messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));
            this.userSettingsService = userSettingsService ??
                                       throw new ArgumentNullException(nameof(userSettingsService));
            this.internetConnectionHelper = internetConnectionHelper ??
                                            throw new ArgumentNullException(nameof(internetConnectionHelper));
            this.configAssistServiceHelper = configAssistServiceHelper ??
                                             throw new ArgumentNullException(nameof(configAssistServiceHelper));
            configAssistMode = applicationMode;
            this.diagnosisApiWrapper = diagnosisApiWrapper ?? throw new ArgumentNullException(nameof(diagnosisApiWrapper));
            this.platformApiWrapper = platformApiWrapper ?? throw new ArgumentNullException(nameof(platformApiWrapper));
            this.networkApiWrapper = networkApiWrapper ?? throw new ArgumentNullException(nameof(networkApiWrapper));
            this.onlineUpdateConfigManager =
                onlineUpdateConfigManager ?? throw new ArgumentNullException(nameof(onlineUpdateConfigManager));
            this.xusService = xusService ?? throw new ArgumentNullException(nameof(xusService));
            this.startKeyUserFeedbackService = startKeyUserFeedbackService ?? throw new ArgumentNullException(nameof(startKeyUserFeedbackService));
            this.configService = configService ?? throw new ArgumentNullException(nameof(configService));
            // These five checks throw ArgumentException with the parameter name as its message,
            // rather than ArgumentNullException; a handler catching only ArgumentNullException
            // will not catch them, while one catching ArgumentException catches all of the checks.
            this.vehicleNetworkService = vehicleNetworkService ?? throw new ArgumentException(nameof(vehicleNetworkService));
            this.interfaceSettingsFactory = interfaceSettingsFactory ?? throw new ArgumentException(nameof(interfaceSettingsFactory));
            this.proxySettingsFactory = proxySettingsFactory ?? throw new ArgumentException(nameof(proxySettingsFactory));
            this.vehicleNetworkTestingService = vehicleNetworkTestingService ?? throw new ArgumentException(nameof(vehicleNetworkTestingService));
            this.networkInterfaceManager = networkInterfaceManager ?? throw new ArgumentException(nameof(networkInterfaceManager));
        }

        public IBackendServerAvailabilityManager BackendServerManager { get; }


        /// <summary>
        /// Each call constructs a new wrapper, so two calls with the same id give separate page
        /// objects; any state they share comes only through the injected services such as the
        /// mediator. The availability flags are not checked here.
        /// </summary>
        public ISetupPage CreatePage(PageId pageId)
        {
            // Stays null when the id matches no case, and that null is returned as is.
            ISetupPage setupPage = null;
            switch (pageId)
            {
                case PageId.Init:
                    setupPage = new InitWrapper(messageBoxService, configAssistMode);
                    break;
                case PageId.SupplyOverview:
                    setupPage = new SupplyOverviewWrapper(mediator, messageBoxService, configAssistMode);
                    break;
                case PageId.Connections:
                    setupPage = new ConnectionsWrapper(mediator, messageBoxService, configAssistMode, configAssistServiceHelper);
                    break;
                case PageId.TesterInformation:
                    setupPage = new TesterInformationWrapper(mediator, messageBoxService, configAssistMode);
                    break;
                case PageId.Network:
                    // Network receives the backend server manager and the network interface
                    // manager, which no other page except FinalOverview (for the former) is given.
                    setupPage = new NetworkWrapper(
                        BackendServerManager, mediator, messageBoxService, userSettingsService,
                        internetConnectionHelper, configAssistServiceHelper, networkApiWrapper, networkInterfaceManager, configAssistMode);
                    break;
                case PageId.StartKey:
                    setupPage = new StartKeyWrapper(mediator, messageBoxService, userSettingsService,
                        diagnosisApiWrapper, platformApiWrapper, networkApiWrapper, configAssistMode, startKeyUserFeedbackService);
                    break;
                case PageId.Vci:
                    setupPage = new VciWrapper(mediator, messageBoxService, userSettingsService, configAssistServiceHelper, networkApiWrapper, configAssistMode);
                    break;
                case PageId.OnlineUpdate:
                    // OnlineUpdate also takes the vehicle network service, so it shares that
                    // service instance with the VehicleNetwork page.
                    setupPage = new OnlineUpdateWrapper(
                        xusService, mediator, messageBoxService, userSettingsService,
                        configAssistServiceHelper, onlineUpdateConfigManager, configAssistMode, configService, vehicleNetworkService);
                    break;
                case PageId.VehicleNetwork:
                    setupPage = new VehicleNetworkWrapper(mediator, messageBoxService, vehicleNetworkService, interfaceSettingsFactory, proxySettingsFactory, configAssistMode, vehicleNetworkTestingService);
                    break;
                case PageId.TipsAndTricks:
                    // The only page built without the mode or the message box service.
                    setupPage = new TipsAndTricksWrapper(mediator);
                    break;
                case PageId.FinalOverview:
                    setupPage = new FinalOverviewWrapper(
                        BackendServerManager, mediator, messageBoxService, configAssistMode);
                    break;
            }

            return setupPage;
        }

        /// <summary>
        /// Builds a new list on every call, and Init is always the first entry whatever the mode.
        /// Example: in OpenShellWithXdVci with online update enabled and vehicle network disabled,
        /// the result is Init, SupplyOverview, TesterInformation, StartKey, Vci, OnlineUpdate,
        /// FinalOverview.
        /// </summary>
        public LinkedList<PageId> CreatePageIdsList()
        {
            var pageIdsList = new LinkedList<PageId>();
            pageIdsList.AddFirst(PageId.Init);

            switch (configAssistMode)
            {
                // The longest sequence; Connections and TipsAndTricks are only added in these two
                // modes.
                case ConfigAssistMode.XdPadWithXdVci:
                case ConfigAssistMode.XdPad2WithXdVci:
                    pageIdsList.AddLast(PageId.SupplyOverview);
                    pageIdsList.AddLast(PageId.Connections);
                    pageIdsList.AddLast(PageId.TesterInformation);
                    pageIdsList.AddLast(PageId.Network);
                    pageIdsList.AddLast(PageId.StartKey);
                    pageIdsList.AddLast(PageId.Vci);
                    // The helpers append to the end, so their call position fixes where the
                    // optional pages fall: after Vci and before TipsAndTricks here.
                    AddOnlineUpdatePage(pageIdsList);
                    AddVehicleNetworkPage(pageIdsList);
                    pageIdsList.AddLast(PageId.TipsAndTricks);
                    pageIdsList.AddLast(PageId.FinalOverview);
                    break;
                case ConfigAssistMode.OpenShellWithXdVci:
                    pageIdsList.AddLast(PageId.SupplyOverview);
                    pageIdsList.AddLast(PageId.TesterInformation);
                    pageIdsList.AddLast(PageId.StartKey);
                    pageIdsList.AddLast(PageId.Vci);
                    AddOnlineUpdatePage(pageIdsList);
                    AddVehicleNetworkPage(pageIdsList);
                    pageIdsList.AddLast(PageId.FinalOverview);
                    break;
                // No FinalOverview page in this mode; with both optional flags off the list is
                // just Init and Network.
                case ConfigAssistMode.XdPadRecovery:
                    pageIdsList.AddLast(PageId.Network);
                    AddOnlineUpdatePage(pageIdsList);
                    AddVehicleNetworkPage(pageIdsList);
                    break;
                // Like the default branch but without TesterInformation and StartKey.
                case ConfigAssistMode.OpenShellWithoutRelease:
                    pageIdsList.AddLast(PageId.SupplyOverview);   
                    AddOnlineUpdatePage(pageIdsList);
                    AddVehicleNetworkPage(pageIdsList);
                    pageIdsList.AddLast(PageId.FinalOverview);
                    break;
                // Every page after Init depends on a flag in this mode, so with all flags off the
                // list holds only Init.
                case ConfigAssistMode.BasisSetupMSI:
                    AddPagesForBasisSetup(pageIdsList);
                    break;
                // Any mode not named above, including values added to the enum later, gets this
                // sequence, which is the OpenShellWithXdVci list without Vci.
                default:
                    pageIdsList.AddLast(PageId.SupplyOverview);
                    pageIdsList.AddLast(PageId.TesterInformation);
                    pageIdsList.AddLast(PageId.StartKey);
                    AddOnlineUpdatePage(pageIdsList);
                    AddVehicleNetworkPage(pageIdsList);
                    pageIdsList.AddLast(PageId.FinalOverview);
                    break;
            }

            return pageIdsList;
        }

        /// <summary>
        /// Appends rather than inserts, so callers must invoke it at the point in the sequence
        /// where OnlineUpdate belongs; every branch calls it before AddVehicleNetworkPage, so
        /// OnlineUpdate always precedes VehicleNetwork when both are present.
        /// </summary>
        private void AddOnlineUpdatePage(LinkedList<PageId> linkedList)
        {
            if (isOnlineUpdatePageAvailable)
            {
                linkedList.AddLast(PageId.OnlineUpdate);
            }
        }

        /// <summary>
        /// Keeps the fixed order Network, StartKey, OnlineUpdate, VehicleNetwork, FinalOverview and
        /// skips each page whose flag is off; for example, with only StartKey and FinalOverview
        /// enabled the list becomes Init, StartKey, FinalOverview.
        /// </summary>
        private void AddPagesForBasisSetup(LinkedList<PageId> linkedList)
        {
            if (isNetworkPageAvailable)
            {
                linkedList.AddLast(PageId.Network);
            }

            if (isStartKeyPageAvailable)
            {
                linkedList.AddLast(PageId.StartKey);
            }

            AddOnlineUpdatePage(linkedList);
            AddVehicleNetworkPage(linkedList);

            if (isFinalOverviewPageAvailable)
            {
                linkedList.AddLast(PageId.FinalOverview);
            }
        }

        /// <summary>
        /// Appends at the end like AddOnlineUpdatePage, so it must run after the pages that should
        /// come before VehicleNetwork and before FinalOverview is added.
        /// </summary>
        private void AddVehicleNetworkPage(LinkedList<PageId> linkedList)
        {
            if (isVehicleNetworkPageAvailable)
            {
                linkedList.AddLast(PageId.VehicleNetwork);
            }
        }
    }
}
