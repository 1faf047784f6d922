/*
 * Runs a setup wizard whose pages are keyed by PageId. The pages are held in a dictionary, and
 * their navigation order is held in a linked list of ids. The constructor creates only the start
 * page. CreateAllPages then swaps in the full id list and creates every other page. Navigation
 * moves along that list, and Current changes only through MoveTo. Import reads an XML Config and
 * pushes each section into its page, then saves it through the config service. Export pulls each
 * page's data back into one Config. The completeness checks look only at each page's PageState.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;
using Properties = Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

#pragma warning disable 1591
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller
{
  public class PageController : IPageController
  {
    private static readonly ILog Logger = LogManager.GetLogger<PageController>();

    /// <summary>
    /// Order here sets the insertion order of the dictionary that GetOverviewPages builds for the
    /// final overview page.
    /// </summary>
    private static readonly PageId[] OverviewPageIds = new PageId[4]
    {
      PageId.Network,
      PageId.StartKey,
      PageId.OnlineUpdate,
      PageId.Vci
    };

    private static readonly PageId StartPageId = PageId.Init;
    private readonly IConfigService configService;
    private readonly IMessageBoxService messageBoxService;
    private readonly IPageCreationManager pageCreationManager;
    private readonly IUserSettingsService userSettingsService;
    /// <summary>
    /// Maps boxed PageId keys to ISetupPage values. ListDictionary returns null for a missing key,
    /// which is what lets GetPage report pages that were never created. It also enumerates in
    /// insertion order, so InitAllPages visits the start page first and then the others in list
    /// order.
    /// </summary>
    private readonly ListDictionary pages;

    public PageController(
      IUserSettingsService userSettingsService,
      IMessageBoxService messageBoxService,
      IBackendServerAvailabilityManager backendServerManager,
      IConfigService configService,
      IPageCreationManager pageCreationManager)
    {
      this.messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof (messageBoxService));
      BackendServerManager = backendServerManager ?? throw new ArgumentNullException(nameof (backendServerManager));
      this.configService = configService ?? throw new ArgumentNullException(nameof (configService));
      this.pageCreationManager = pageCreationManager ?? throw new ArgumentNullException(nameof (pageCreationManager));
      this.userSettingsService = userSettingsService ?? throw new ArgumentNullException(nameof (userSettingsService));
      // The list is seeded with the start id and the start page is created eagerly, so Current and
      // Next/Previous work before CreateAllPages runs.
      LinkedPageIdList = new LinkedList<PageId>();
      LinkedPageIdList.AddFirst(PageController.StartPageId);
      pages = new ListDictionary() { { PageController.StartPageId, this.pageCreationManager.CreatePage(PageController.StartPageId) } };
      Current = GetPage(PageController.StartPageId);
    }

    public IBackendServerAvailabilityManager BackendServerManager { get; }

    public ISetupPage Current { get; private set; }

    public LinkedList<PageId> LinkedPageIdList { get; private set; }

    public async Task CreateAllPages()
    {
      // Replaces the seeded list wholesale. Current stays on the start page whether or not the new
      // list contains it.
      this.LinkedPageIdList = this.pageCreationManager.CreatePageIdsList();
      // When no OnlineUpdate page will exist, its configuration is still read once here, directly
      // through OnlineUpdateConfigManager.
      if (!this.LinkedPageIdList.Contains(PageId.OnlineUpdate))
      {
        await App.LogStartupAndDelay("OnlineUpdateConfigManager().Read()");
        new OnlineUpdateConfigManager(this.userSettingsService, new XmlValidator()).Read();
      }
      foreach (PageId linkedPageId in this.LinkedPageIdList)
      {
        // The start page already sits in pages from the constructor. ListDictionary.Add throws on
        // a duplicate key, so it must be skipped, and a second call of this method would throw on
        // the first id it re-adds.
        if (linkedPageId != PageController.StartPageId)
        {
          await App.LogStartupAndDelay(string.Format("pageCreationManager.CreatePage({0})", linkedPageId));
          this.pages.Add(linkedPageId, this.pageCreationManager.CreatePage(linkedPageId));
        }
      }
    }

    public FileInfo ExportConfigurationFile(string filePath)
    {
      // Any page export failure propagates out of this method after its SysMon error log, so no
      // file is written in that case.
      Configuration.Types.Config config = this.ExportConfig();
      return this.configService.ExportConfigurationXml(filePath, config);
    }

    public bool GetIsConfigured()
    {
      // First group: StartKey and Vci count only when Complete or PartlyComplete. A page still in
      // Init makes the whole result false.
      List<ISetupPage> list1 = new List<ISetupPage>();
      this.AddPageToListIfNotNull(this.GetPage(PageId.StartKey), list1);
      this.AddPageToListIfNotNull(this.GetPage(PageId.Vci), list1);
      if (!list1.TrueForAll((x => this.GetPageIsNullOrComplete(x))))
        return false;
      // Second group: Network, OnlineUpdate and VehicleNetwork only need to be free of Error. For
      // example, Network in Init with StartKey Complete still gives true. Pages that don't exist
      // are skipped in both groups.
      List<ISetupPage> list2 = new List<ISetupPage>();
      this.AddPageToListIfNotNull(this.GetPage(PageId.Network), list2);
      this.AddPageToListIfNotNull(this.GetPage(PageId.OnlineUpdate), list2);
      this.AddPageToListIfNotNull(this.GetPage(PageId.VehicleNetwork), list2);
      return !((IEnumerable<ISetupPage>) list2).Any(x => this.GetPageHasError(x));
    }

    /// <summary>
    /// Returns (all four overview-type pages complete, any of them still Init, any of them in
    /// Error). If none of the pages exist, the result is (true, false, false).
    /// </summary>
    public (bool, bool, bool) GetIsConfiguredWell()
    {
      List<ISetupPage> list = new List<ISetupPage>();
      this.AddPageToListIfNotNull(this.GetPage(PageId.Network), list);
      this.AddPageToListIfNotNull(this.GetPage(PageId.StartKey), list);
      this.AddPageToListIfNotNull(this.GetPage(PageId.OnlineUpdate), list);
      this.AddPageToListIfNotNull(this.GetPage(PageId.Vci), list);
      bool item1 = ((IEnumerable<ISetupPage>) list).All(x => this.GetPageIsNullOrComplete(x));
      bool item2 = ((IEnumerable<ISetupPage>) list).Any(x => x.PageState == PageState.Init);
      bool item3 = ((IEnumerable<ISetupPage>) list).Any(x => x.PageState == PageState.Error);
      return (item1, item2, item3);
    }

    /// <summary>
    /// Compares against the last id of the navigation list, not against the created pages.
    /// </summary>
    public bool GetIsLastPage(PageId pageId) => pageId == this.LinkedPageIdList.Last.Value;

    public ISetupPage GetPage(PageId pageId) => this.pages[pageId] is ISetupPage setupPage ? setupPage : null;

    public ImportResults ImportConfig(string filePath)
    {
      try
      {
        // A ConfigException from here or below is rethrown to the caller unchanged. Any other
        // exception is logged and turned into an empty ImportResults. A null result also yields an
        // empty ImportResults.
        Configuration.Types.Config data = this.configService.ImportConfigurationXml(filePath);
        if (data == null)
        {
          PageController.Logger.Error("Could not retrieve information from import file.");
          return new ImportResults();
        }
        // The object initializer runs the section imports in the order written. Each import that
        // succeeds saves its page before the next section starts, so a later failure does not undo
        // earlier saves.
        ImportResults importResults = new ImportResults()
        {
          XdPad2ButtonStatus = this.ImportXdPad2ButtonConfig(data),
          NetworkStatus = this.ImportNetworkConfig(data),
          StartKeyStatus = this.ImportStartKeyConfig(data),
          XUSStatus = this.ImportOnlineUpdateConfig(data),
          VCIStatus = this.ImportVciConfig(data),
          VehicleNetworkStatus = this.ImportVehicleNetworkConfig(data)
        };
        importResults.SetFollowUpPageId();
        importResults.LogResults();
        return importResults;
      }
      catch (ConfigException)
      {
        throw;
      }
      catch (Exception ex)
      {
        PageController.Logger.Error("An error occurred during import of the configuration file.", ex);
        return new ImportResults();
      }
    }

    public void InitAllPages()
    {
      // Each page runs InitOnce and is then saved straight away, so the config service receives
      // every page's initial data in dictionary order.
      foreach (PageId key in this.pages.Keys)
      {
        ISetupPage page = this.GetPage(key);
        page.InitOnce();
        this.SaveConfig(page.Id);
      }
    }

    /// <summary>
    /// An id with no page leaves Current unchanged and returns null.
    /// </summary>
    public ISetupPage MoveTo(PageId pageId)
    {
      ISetupPage page = this.GetPage(pageId);
      if (page != null)
      {
        this.Current = page;
        PageController.Logger.InfoFormat(string.Format("Current ID: {0}", page.Id));
      }
      return page;
    }

    /// <summary>
    /// Only looks up the neighbour and does not change Current; callers must follow with MoveTo. It
    /// returns null at the end of the list or when Current's id is not in the list. For example,
    /// with Init→Network→StartKey and Current on Network, Next gives the StartKey page and Previous
    /// gives the Init page.
    /// </summary>
    public ISetupPage Next()
    {
      LinkedListNode<PageId> linkedListNode = this.LinkedPageIdList.Find(this.Current.Id);
      return linkedListNode?.Next != null ? this.GetPage(linkedListNode.Next.Value) : null;
    }

    public ISetupPage Previous()
    {
      LinkedListNode<PageId> linkedListNode = this.LinkedPageIdList.Find(this.Current.Id);
      return linkedListNode?.Previous != null ? this.GetPage(linkedListNode.Previous.Value) : null;
    }

    public void SaveConfig(PageId pageId)
    {
      try
      {
        // Each case casts the page to its typed ISetupPage<T> and hands the exported data to the
        // matching config service save. OnlineUpdate only logs, and pages that carry no config
        // data fall through with nothing done.
        switch (pageId)
        {
          case PageId.Connections:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            this.configService.SaveXdPad2ButtonData(this.ExportConfig<ConfigXdPad2Button>(this.GetPage(pageId)));
            break;
          case PageId.Network:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            this.configService.SaveNetworkData(this.ExportConfig<Configuration.Types.ConfigNetwork>(this.GetPage(pageId)));
            break;
          case PageId.StartKey:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            this.configService.SaveStartKeyData(this.ExportConfig<Configuration.Types.ConfigStartKey>(this.GetPage(pageId)));
            break;
          case PageId.Vci:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            this.configService.SaveVciData(this.ExportConfig<Configuration.Types.ConfigVci>(this.GetPage(pageId)));
            break;
          case PageId.OnlineUpdate:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            break;
          case PageId.VehicleNetwork:
            PageController.Logger.Debug(string.Format("Try to save page {0}", pageId));
            this.configService.SaveVehicleNetworkData(this.ExportConfig<Configuration.Types.ConfigVehicleNetwork>(this.GetPage(pageId)));
            break;
          case PageId.Init:
          case PageId.SupplyOverview:
          case PageId.TesterInformation:
          case PageId.FinalOverview:
          case PageId.TipsAndTricks:
          case PageId.Exit:
            break;
          default:
            PageController.Logger.Warn(string.Format("Could not save configuration for unknown page {0}", pageId));
            break;
        }
      }
      catch (SetupException ex)
      {
        PageController.Logger.Error(string.Format("An error occurred during Save operation on {0} page.", pageId), ex);
        // Dispatcher.Invoke runs the message box on the UI thread, so this method can be called
        // from import or background work.
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, ex.CommentText)));
      }
    }

    public void UpdateFinalOverviewData()
    {
      // Holds only those of Network, StartKey, OnlineUpdate and Vci that were created.
      Dictionary<PageId, ISetupPage> overviewPages = this.GetOverviewPages();
      Configuration.Types.Config currentData = this.configService.CurrentData;
      Pages.FinalOverview.FinalOverviewWrapper finalOverviewPage = this.pages[PageId.FinalOverview] as Pages.FinalOverview.FinalOverviewWrapper;
      // The final overview page first receives the full current Config from the config service,
      // then the individual overview pages.
      this.ImportConfig<Configuration.Types.Config>((ISetupPage) finalOverviewPage, currentData);
      finalOverviewPage?.UpdatePageInformation(overviewPages);
    }

    private void AddPageToListIfNotNull(ISetupPage page, ICollection<ISetupPage> list)
    {
      if (page == null)
        return;
      list.Add(page);
    }

    /// <summary>
    /// Every section import follows one pattern. It returns Hidden when the page id is not in the
    /// navigation list and Unconfigured when the section is absent. Otherwise it returns
    /// Successful, or Error when a SetupException is thrown. If the page id is listed but no page
    /// was created, TryToImportConfig only warns, and the result is still Successful.
    /// </summary>
    private ImportConfigSubState ImportVciConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.Vci))
        return ImportConfigSubState.Hidden;
      if (config.Vci == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        this.TryToImportConfig(this.GetPage(PageId.Vci), config.Vci, SysMonErrorCode.ImportFailedVci);
        this.SaveConfig(PageId.Vci);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private ImportConfigSubState ImportOnlineUpdateConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.OnlineUpdate))
        return ImportConfigSubState.Hidden;
      if (config.OnlineUpdate == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        this.TryToImportConfig(this.GetPage(PageId.OnlineUpdate), config.OnlineUpdate, SysMonErrorCode.ImportFailedOnlineUpdate);
        this.SaveConfig(PageId.OnlineUpdate);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private ImportConfigSubState ImportStartKeyConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.StartKey))
        return ImportConfigSubState.Hidden;
      if (config.StartKey == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        this.TryToImportConfig(this.GetPage(PageId.StartKey), config.StartKey, SysMonErrorCode.ImportFailedStartKey);
        this.SaveConfig(PageId.StartKey);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private ImportConfigSubState ImportNetworkConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.Network))
        return ImportConfigSubState.Hidden;
      if (config.Network == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        // Only SetupException maps to Error; other exceptions from the page import propagate to
        // ImportConfig.
        this.TryToImportConfig(this.GetPage(PageId.Network), config.Network, SysMonErrorCode.ImportFailedNetwork);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private ImportConfigSubState ImportVehicleNetworkConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.VehicleNetwork))
        return ImportConfigSubState.Hidden;
      if (config.VehicleNetwork == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        this.TryToImportConfig(this.GetPage(PageId.VehicleNetwork), config.VehicleNetwork, SysMonErrorCode.ImportFailedVehicleNetwork);
        this.SaveConfig(PageId.VehicleNetwork);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private ImportConfigSubState ImportXdPad2ButtonConfig(Configuration.Types.Config config)
    {
      if (!this.LinkedPageIdList.Contains(PageId.Connections))
        return ImportConfigSubState.Hidden;
      // Even with a Connections page present, the button section counts as hidden unless the app
      // runs in XdPad2WithXdVci mode. ExportConfig applies the same mode check.
      if (Properties.Settings.Default.ConfigAssistMode != ConfigAssistMode.XdPad2WithXdVci)
        return ImportConfigSubState.Hidden;
      if (config.XdPad2Button == null)
        return ImportConfigSubState.Unconfigured;
      try
      {
        this.TryToImportConfig(this.GetPage(PageId.Connections), config.XdPad2Button, SysMonErrorCode.ImportXdPad2ButtonFailed);
        this.SaveConfig(PageId.Connections);
        return ImportConfigSubState.Successful;
      }
      catch (SetupException)
      {
        return ImportConfigSubState.Error;
      }
    }

    private Configuration.Types.Config ExportConfig()
    {
      // Sections stay null for pages that were not created, so the exported Config carries only
      // existing pages.
      Configuration.Types.Config config = new Configuration.Types.Config();
      ISetupPage page1 = this.GetPage(PageId.Connections);
      ISetupPage page2 = this.GetPage(PageId.Network);
      ISetupPage page3 = this.GetPage(PageId.OnlineUpdate);
      ISetupPage page4 = this.GetPage(PageId.StartKey);
      ISetupPage page5 = this.GetPage(PageId.Vci);
      ISetupPage page = this.GetPage(PageId.VehicleNetwork);
      if (page1 != null && Properties.Settings.Default.ConfigAssistMode == ConfigAssistMode.XdPad2WithXdVci)
        config.XdPad2Button = this.TryToExportConfig<ConfigXdPad2Button>(page1, SysMonErrorCode.ExportXdPad2ButtonFailed);
      if (page2 != null)
        config.Network = this.TryToExportConfig<Configuration.Types.ConfigNetwork>(page2, SysMonErrorCode.ExportFailedNetwork);
      if (page3 != null)
        config.OnlineUpdate = this.TryToExportConfig<ConfigOnlineUpdate>(page3, SysMonErrorCode.ExportFailedOnlineUpdate);
      if (page4 != null)
        config.StartKey = this.TryToExportConfig<Configuration.Types.ConfigStartKey>(page4, SysMonErrorCode.ExportFailedStartKey);
      if (page5 != null)
        config.Vci = this.TryToExportConfig<Configuration.Types.ConfigVci>(page5, SysMonErrorCode.ExportFailedVci);
      if (page != null)
        config.VehicleNetwork = this.TryToExportConfig<Configuration.Types.ConfigVehicleNetwork>(page, SysMonErrorCode.ExportFailedVehicleNetwork);
      return config;
    }

    /// <summary>
    /// The cast assumes the page implements ISetupPage&lt;T&gt; for exactly the T that the caller's
    /// PageId implies; a mismatch throws InvalidCastException.
    /// </summary>
    private T ExportConfig<T>(ISetupPage page) where T : class, new() => ((ISetupPage<T>) page).ExportConfig();

    private Dictionary<PageId, ISetupPage> GetOverviewPages()
    {
      Dictionary<PageId, ISetupPage> overviewPages = new Dictionary<PageId, ISetupPage>();
      foreach (PageId overviewPageId in PageController.OverviewPageIds)
      {
        ISetupPage page = this.GetPage(overviewPageId);
        if (page != null)
          overviewPages.Add(overviewPageId, page);
      }
      return overviewPages;
    }

    /// <summary>
    /// A missing page never counts as an error.
    /// </summary>
    private bool GetPageHasError(ISetupPage page) => page != null && page.PageState == PageState.Error;

    /// <summary>
    /// PartlyComplete is accepted as complete. A missing page counts as complete, so optional pages
    /// don't block the checks.
    /// </summary>
    private bool GetPageIsNullOrComplete(ISetupPage page) => page == null || page.PageState == PageState.PartlyComplete || page.PageState == PageState.Complete;

    private void ImportConfig<T>(ISetupPage page, T data) where T : class, new() => ((ISetupPage<T>) page).ImportConfig(data);

    /// <summary>
    /// Any export exception is reported to SysMon with the section's own error code and then
    /// rethrown unchanged, so callers still see the original failure.
    /// </summary>
    private T TryToExportConfig<T>(ISetupPage page, SysMonErrorCode errorCode) where T : class, new()
    {
      try
      {
        return this.ExportConfig<T>(page);
      }
      catch
      {
        SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters() { Function = SysMonFunction.Error, ErrorCode = errorCode });
        throw;
      }
    }

    /// <summary>
    /// A missing target page is not an error here; it is logged and the data is dropped. Import
    /// failures, like export failures, are sent to SysMon with the given code and then rethrown so
    /// the caller can map them to a result state.
    /// </summary>
    private void TryToImportConfig<T>(ISetupPage page, T data, SysMonErrorCode errorCode) where T : class, new()
    {
      if (page == null)
      {
        PageController.Logger.Warn("Target page for configuration '" + data.GetType().Name + "' data doesn't exist.");
      }
      else
      {
        try
        {
          this.ImportConfig<T>(page, data);
        }
        catch
        {
          SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters() { Function = SysMonFunction.Error, ErrorCode = errorCode });
          throw;
        }
      }
    }
  }
}
#pragma warning restore 1591
