/*
 * Declares an availability check across groups of backend servers that can be started manually or
 * otherwise. It exposes the groups, a combined status, whether any server can be reached, and
 * whether a check has run at least once.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck
{
    public interface IBackendServerAvailabilityManager
    {
        BackendServerGroup[] BackendServerGroups { get; }

        BackendServerStatus CommonStatus { get; }

        bool IsAnyBackendServerAccessible { get; }

        bool IsExecutedOnce { get; }

        void StartAvailabilityCheck(bool isStartedManually);
    }
}
