/*
 * Returns the IWebProxy to use for a given URL.
 */
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Proxy
{
    public interface IProxyService
    {
        IWebProxy GetProxy(string url);
    }
}
