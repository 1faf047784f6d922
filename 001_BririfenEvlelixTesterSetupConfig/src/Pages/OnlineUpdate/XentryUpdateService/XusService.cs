/*
 * Queries and configures the local update service over HTTP and through the download API.
 * AdjustConfigurationInDependencyXusMode rewrites a settings object's enable flag and server
 * address from the reported mode. GetXusConnectionState compares the reported state codes with 0
 * to fill a XusConnectionState. IsXentryUpdateServerAccessible calls the state endpoint directly
 * and parses its XML, and SetXusConnectorMode posts a JSON mode request to the manager on
 * localhost. The exception types caught in each method are logged and mapped to default results
 * rather than rethrown.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService
{
    public class XusService : IXusService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XusService));

        private readonly IDownloadApiService downloadApiService;
        private readonly IHttpClientService httpClientService;

        private readonly string ipLoopbackAddress = IPAddress.Loopback.ToString();
        /// <summary>
        /// All three success codes are 0, and the state values from the download API are compared
        /// against them.
        /// </summary>
        private readonly int localConnectionStateSuccess = 0;
        private readonly int rdsConnectionStateSuccess = 0;
        private readonly int upstreamOverallConnectionStateSuccess = 0;
        private readonly string xusManagerConnectorModePath = "api/v1/connector-mode";
        /// <summary>
        /// Ports and path come from application settings and are read once, when the instance is
        /// created.
        /// </summary>
        private readonly int xusManagerPort = Settings.Default.XusManagerPort;
        private readonly string xusManagerRequestHost = "localhost";
        private readonly int xusPort = Settings.Default.XusPort;
        private readonly string xusRetusStatePath = Settings.Default.XusRetusStatePath;

        public XusService(IHttpClientService httpClientService, IDownloadApiService downloadApiService)
        {
            this.downloadApiService = downloadApiService ?? throw new ArgumentNullException(nameof(downloadApiService));
            this.httpClientService = httpClientService ?? throw new ArgumentNullException(nameof(httpClientService));
        }

        /// <summary>
        /// Queries the state with force false. For example, XusFull with an empty RemoteHostname
        /// takes RemoteIpAddress as ServerUrl. Only modes other than XusFull and XusLight disable
        /// online update. The settings object passed in is changed and returned.
        /// </summary>
        public async Task<OnlineUpdateSettings> AdjustConfigurationInDependencyXusMode(OnlineUpdateSettings configuration)
        {
            Logger.Trace(l => l($"{nameof(AdjustConfigurationInDependencyXusMode)}"));

            IXusStateInformationWrap xusStateInformation = await GetXusStateInformation(false);
            switch (xusStateInformation.LocalState.Mode)
            {
                case XusMode.XusFull:
                    configuration.OnlineUpdateEnabled = true;
                    configuration.ServerUrl = string.IsNullOrEmpty(xusStateInformation.LocalState.RemoteHostname) ? xusStateInformation.LocalState.RemoteIpAddress : xusStateInformation.LocalState.RemoteHostname;
                    break;
                case XusMode.XusLight:
                    configuration.OnlineUpdateEnabled = true;
                    configuration.ServerUrl = this.ipLoopbackAddress;
                    break;
                default:
                    configuration.OnlineUpdateEnabled = false;
                    configuration.ServerUrl = this.ipLoopbackAddress;
                    break;
            }

            return configuration;
        }

        public async Task<XusConnectionState> GetXusConnectionState()
        {
            Logger.Trace(l => l($"{nameof(GetXusConnectionState)}"));

            var result = new XusConnectionState();
            // Passes force true, unlike the adjustment path.
            IXusStateInformationWrap xusStateInformation = await GetXusStateInformation(true);

            // The backend flag comes from the upstream overall code, whatever the mode.
            result.IsBackendConnected = xusStateInformation.UpstreamOverallState == this.upstreamOverallConnectionStateSuccess;
            // XusFull judges the remote storage state and XusLight the local state; any other mode
            // leaves IsXusConnected false.
            if (xusStateInformation.LocalState.Mode.Equals(XusMode.XusFull))
            {
                result.IsXusConnected = xusStateInformation.RdsState.State == this.rdsConnectionStateSuccess;
            }
            else if (xusStateInformation.LocalState.Mode.Equals(XusMode.XusLight))
            {
                result.IsXusConnected = xusStateInformation.LocalState.State == this.localConnectionStateSuccess;
            }

            return result;
        }

        /// <summary>
        /// Runs synchronously. A non-OK status or an HttpClientServiceException gives both flags
        /// false. An OK response sets IsXusConnected true and takes IsBackendConnected from the XML
        /// overall result.
        /// </summary>
        public XusConnectionState IsXentryUpdateServerAccessible(string requestHost)
        {
            Logger.Trace(l => l($"{nameof(IsXentryUpdateServerAccessible)}"));

            // UriBuilder defaults to the http scheme, so the request goes to http, the given host,
            // XusPort and the configured state path.
            var targetUri = new UriBuilder
            {
                Host = requestHost,
                Port = this.xusPort,
                Path = this.xusRetusStatePath
            };

            try
            {
                var webResponseService = this.httpClientService.GetWebResponesFrom(targetUri.Uri.ToString());
                if (webResponseService.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Error(l => l($"The request to '{targetUri.Uri}' failed with status code '{webResponseService.StatusCode}'."));
                    return new XusConnectionState();
                }

                return new XusConnectionState { IsXusConnected = true, IsBackendConnected = this.GetResponseResult(webResponseService.ResponseStreamContent) };
            }
            catch (HttpClientServiceException)
            {
                Logger.Error(l => l($"Error while accessing URL '{targetUri.Uri}'."));
                return new XusConnectionState();
            }
        }

        /// <summary>
        /// Posts to localhost on the manager port at api/v1/connector-mode. A non-OK status and the
        /// caught exceptions are only logged, so the method returns normally in those cases.
        /// </summary>
        public void SetXusConnectorMode(XusMode xusMode, string host)
        {
            Logger.Trace(l => l($"{nameof(SetXusConnectorMode)}"));

            var requestUri = this.GetXusServiceRequestUri();

            XusModeRequestDto requestDto = this.GetXusModeRequestObject(xusMode, host);

            try
            {
                var bodyRequestObject = this.httpClientService.CreateStringContent(requestDto);

                // Task.Run moves the call onto a pool thread, and GetAwaiter().GetResult() blocks
                // until it ends. GetResult rethrows the original exception rather than an
                // AggregateException, so the filter below can match it.
                var webResponseService = Task.Run(() =>
                {
                    return this.httpClientService.GetPostWebResponesFrom(requestUri.Uri.ToString(), bodyRequestObject);
                }).GetAwaiter().GetResult();

                if (webResponseService.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Error(l => l($"The request to '{requestUri.Uri}' failed with status code '{webResponseService.StatusCode}'"));
                }
            }
            catch (Exception ex) when (ex is HttpClientServiceException || ex is ArgumentNullException)
            {
                // Only HttpClientServiceException and ArgumentNullException are caught; any other
                // exception reaches the caller.
                Logger.Error(l => l($"Error while accessing URL '{requestUri.Uri}'."));
            }
        }

        /// <summary>
        /// Blank or whitespace text gives false. Otherwise the XML's OverallResult is returned, and
        /// an InvalidOperationException from deserialization also gives false.
        /// </summary>
        private bool GetResponseResult(string responseStream)
        {
            Logger.Trace(l => l($"{nameof(GetResponseResult)}"));

            if (string.IsNullOrWhiteSpace(responseStream))
            {
                Logger.Info(l => l($"The response from update server is null or empty."));
                return false;
            }

            try
            {
                var retusStateResponse = responseStream.DeserializeXml<ServerResponse>();
                return retusStateResponse.ConnectionState.OverallResult;
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(l => l($"Error occurred by deserialize of server response stream '{responseStream}'."), ex);
                return false;
            }
        }

        /// <summary>
        /// The mode number comes from the download API's conversion, not from the enum's own value.
        /// </summary>
        private XusModeRequestDto GetXusModeRequestObject(XusMode mode, string host)
        {
            Logger.Trace(l => l($"{nameof(GetXusModeRequestObject)}"));

            return new XusModeRequestDto
            {
                Mode = this.downloadApiService.GetConvertedXusMode(mode),
                RdsHost = host
            };
        }

        private UriBuilder GetXusServiceRequestUri()
        {
            Logger.Trace(l => l($"{nameof(GetXusServiceRequestUri)}"));

            return new UriBuilder
            {
                Host = this.xusManagerRequestHost,
                Port = this.xusManagerPort,
                Path = this.xusManagerConnectorModePath
            };
        }

        /// <summary>
        /// On any of the four listed exception types, returns a wrapper built with null instead of
        /// rethrowing; other exceptions propagate.
        /// </summary>
        private async Task<IXusStateInformationWrap> GetXusStateInformation(bool force)
        {
            Logger.Trace(l => l($"{nameof(GetXusStateInformation)}"));

            // Built before the call so that it is ready as the fallback result.
            var result = new XusStateInformationWrap(null);
            try
            {
                return await this.downloadApiService.GetXusStateInformationAsync(force);
            }
            catch (Exception e) when (e is AggregateException || e is ArgumentNullException || e is ObjectDisposedException || e is TaskCanceledException)
            {
                Logger.Error("Error while getting xus state information.", e);
                return result;
            }
        }
    }
}
