/*
 * Declares creation of an HttpWebRequest for a URI, given the IP address of an adapter.
 */
using System.Net;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface
{
    public interface IHttpWebRequestFactory
    {
        HttpWebRequest Create(System.Uri uri, IPAddress adapterIpAddress);
    }
}
