using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Evlelix.DiagnosisPlatform.Exceptions;
using Evlelix.DiagnosisPlatform.Interfaces;
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    /// <summary>
    /// This class represents the DpApi.DownloadAPI.Download object.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DownloadApiWrapper : IDownloadApiWrapper
    {
        /// <summary>
        /// The download instance
        /// </summary>
        private readonly IDownload downloadInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadApiWrapper"/> class.
        /// </summary>
        /// <param name="downloadInstance">An instance of the DP API Download API (this object should be created by the Ioc container only).</param>
        /// <exception cref="System.ArgumentNullException">downloadInstance</exception>
        public DownloadApiWrapper(IDownload downloadInstance) => this.downloadInstance = downloadInstance ?? throw new ArgumentNullException(nameof(downloadInstance));

        /// <summary>
        /// Gets the xus mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public int GetXusMode(XusMode mode)
        {
            switch (mode)
            {
                case ConfigAssist.Pages.OnlineUpdate.Enumerations.XusMode.XusFull:
                    return 1;

                case ConfigAssist.Pages.OnlineUpdate.Enumerations.XusMode.XusLight:
                    return 2;

                case ConfigAssist.Pages.OnlineUpdate.Enumerations.XusMode.Deactivated:
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the XUS state.
        /// </summary>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        /// <exception cref="DownloadApiException">Error while GetXusState from the DPAPI.DownloadAPI.</exception>
        public async Task<IXusStateInformation> GetXusState(bool force)
        {
            try
            {
                return await downloadInstance.GetXusState(force);
            }
            catch (DownloadCoreException ex)
            {
                throw new DownloadApiException("Error while GetXusState from the DPAPI.DownloadAPI.", ex);
            }
        }
    }
}
