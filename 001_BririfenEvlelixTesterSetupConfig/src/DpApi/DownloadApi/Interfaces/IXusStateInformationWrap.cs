/*
 * Declares read-only views of Xus state. The top-level wrap pairs a local state with an Rds state
 * and an integer upstream overall state. Each state carries a mode, an integer state, its own IP
 * address, and a remote host name and IP address, all given as strings.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces
{
    public interface IXusStateInformationWrap
    {
        IXusStateWrap LocalState { get; }

        IXusStateWrap RdsState { get; }

        int UpstreamOverallState { get; }
    }

    public interface IXusStateWrap
    {
        string IpAddress { get; }

        XusMode Mode { get; }

        string RemoteHostname { get; }

        string RemoteIpAddress { get; }

        int State { get; }
    }
}
