/*
 * Declares page creation: CreatePageIdsList gives the linked list of page ids in order, and
 * CreatePage builds the page for one id. It also exposes the backend server availability manager,
 * which IPageController exposes as well.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using System.Collections.Generic;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller
{
    public interface IPageCreationManager
    {
        IBackendServerAvailabilityManager BackendServerManager { get; }

        ISetupPage CreatePage(PageId pageId);

        LinkedList<PageId> CreatePageIdsList();
    }
}
