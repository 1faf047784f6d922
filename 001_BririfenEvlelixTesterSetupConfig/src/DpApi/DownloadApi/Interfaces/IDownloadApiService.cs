/*
 * Declares an asynchronous fetch of Xus state information, with a force flag, and a conversion of
 * an XusMode value to an int.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System.Threading.Tasks;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces
{
    public interface IDownloadApiService
    {
        Task<IXusStateInformationWrap> GetXusStateInformationAsync(bool force);

        int GetConvertedXusMode(XusMode mode);
    }
}
