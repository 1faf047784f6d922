/*
 * Declares the diagnosis platform side of the download service: it returns the platform's
 * IXusStateInformation rather than the wrapped form, and it maps an XusMode to an int.
 */
using Evlelix.DiagnosisPlatform.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces
{
    public interface IDownloadApiWrapper
    {
        Task<IXusStateInformation> GetXusState(bool force);

        int GetXusMode(XusMode mode);
    }
}
