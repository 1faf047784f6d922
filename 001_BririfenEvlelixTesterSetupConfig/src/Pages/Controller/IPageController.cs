/*
 * Declares the controller over setup pages. CreateAllPages builds the pages asynchronously and
 * InitAllPages prepares them, after which Next, Previous and MoveTo move along LinkedPageIdList,
 * each returning the page that is then current. It also saves a page's configuration, imports from
 * and exports to a configuration file path, refreshes the final overview, and reports the
 * configuration state either as one flag or as a tuple with two level flags.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller
{
    public interface IPageController
    {
        IBackendServerAvailabilityManager BackendServerManager { get; }
        ISetupPage Current { get; }
        LinkedList<PageId> LinkedPageIdList { get; }

        Task CreateAllPages();

        FileInfo ExportConfigurationFile(string filePath);

        bool GetIsConfigured();

        (bool isConfigured, bool configurationLevelNok, bool configurationLevelPartlyOk) GetIsConfiguredWell();

        bool GetIsLastPage(PageId pageId);

        ISetupPage GetPage(PageId pageId);

        ImportResults ImportConfig(string filePath);

        void InitAllPages();

        ISetupPage MoveTo(PageId pageId);

        ISetupPage Next();

        ISetupPage Previous();

        void SaveConfig(PageId pageId);

        void UpdateFinalOverviewData();
    }
}
