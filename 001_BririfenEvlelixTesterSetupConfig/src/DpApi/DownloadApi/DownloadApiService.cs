/*
 * Fetches the XUS state through the download API wrapper and wraps it in local types, and passes
 * XusMode conversion straight through to the wrapper. A DownloadApiException is logged and turned
 * into a wrapper built from null, so callers get a default state object instead of that exception.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System;
using System.Threading.Tasks;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi
{
    public class DownloadApiService : IDownloadApiService
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger<DownloadApiService>();

        private readonly IDownloadApiWrapper downloadApiWrapper;

        #endregion

        #region Constructor

        public DownloadApiService(IDownloadApiWrapper downloadApiWrapper)
        {
            // The wrapper is required, so a missing one fails at construction instead of at the
            // first call.
            this.downloadApiWrapper = downloadApiWrapper ?? throw new ArgumentNullException(nameof(downloadApiWrapper));
        }

        #endregion

        #region Methods

        public async Task<IXusStateInformationWrap> GetXusStateInformationAsync(bool force)
        {
            try
            {
                var xusStateInformation = await downloadApiWrapper.GetXusState(force);
                Logger.Debug($"GetXusStateInformationAsync response from download service: '{xusStateInformation.LazyDump()}'");
                return new XusStateInformationWrap(xusStateInformation);
            }
            catch (DownloadApiException)
            {
                // Only DownloadApiException is caught, and any other exception propagates. The
                // fallback wrap holds local and RDS states built from null and an
                // UpstreamOverallState of 0.
                Logger.Error("Error while GetXusState from the download service.");
                return new XusStateInformationWrap(null);
            }
        }

        public int GetConvertedXusMode(XusMode mode)
        {
            return downloadApiWrapper.GetXusMode(mode);
        }

        #endregion
    }
}
