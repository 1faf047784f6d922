/*
 * Reports whether the internet is reachable by racing three tasks: an HTTP request to the
 * configured check URL, the online flag from the network API wrapper, and a timer that yields
 * false. The first task to return true decides the result. A task that returns false is dropped
 * and the rest are awaited again. When the timer finishes first, or only one task is left, its
 * result is returned.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core
{
    /// <summary>
    ///     Definition for helper class for internet connection checks
    /// </summary>
    public class InternetConnectionHelper : IInternetConnectionHelper
    {
        #region attributes

        private static readonly ILog Logger = LogManager.GetLogger(typeof(InternetConnectionHelper));
        /// <summary>
        /// Read once when the type is first used, so later changes to the setting have no effect;
        /// for example, a setting of 10 seconds gives 10000 ms. It is used both as the race timer
        /// and as the timeout of the web request.
        /// </summary>
        private static readonly int TimeoutInternetMilliseconds = Settings.Default.Internet_Timeout_Seconds * MilliSecondsInSecond;
        #endregion

        #region members

        private const int MilliSecondsInSecond = 1000;
        private readonly INetworkApiWrapper networkApiWrapper;

        #endregion

        #region constructor

        /// <summary>
        ///     Defines the <see cref="InternetConnectionHelper" /> class.
        /// </summary>
        public InternetConnectionHelper(INetworkApiWrapper networkApiWrapper)
        {
            // The wrapper supplies both the online flag and the web proxy, so every check depends
            // on it.
            this.networkApiWrapper = networkApiWrapper ?? throw new ArgumentNullException(nameof(networkApiWrapper));
        }
        #endregion

        #region methods

        /// <summary>
        /// Checks for internet connection.
        /// A web request to the configured server, the DP API online state and a timeout run in parallel;
        /// the first successful check returns <c>true</c>, otherwise <c>false</c> is returned.
        /// </summary>
        /// <returns><c>true</c> if this instance has connection; otherwise, <c>false</c>.</returns>
        public async Task<bool> CheckForInternetConnectionAsync()
        {
            // Cancel all tasks accordingly if one succeeds
            var cancellationTokenSource = new CancellationTokenSource();

            var evlelixUrlRequestTask = Task.Run(async () =>
            {
                // Create HttpWebRequest with basic uri
                var request = GetEvlelixServerWebRequest();
                
                try
                {
                    Logger.Debug($"Testing internet connection asynchronously with '{request.Address}' ...");
                    // Any answer that is not an HTTP response skips this block and ends in the
                    // false return below.
                    if (await request.GetResponseAsync() is HttpWebResponse response)
                    {
                        using (response)
                        {
                            Logger.Info($"The internet connection test for '{request.Address}' resulted with '{response.StatusCode} ({(int)response.StatusCode}) - {response.StatusDescription}'.");
                            return response.StatusCode == HttpStatusCode.OK;
                        }
                    }
                }
                catch (WebException e)
                {
                    // GetResponseAsync throws on 4xx and 5xx statuses, which arrive here as
                    // ProtocolError with the response attached. That status is logged, and the
                    // check returns true only if the status is OK.
                    if (e.Status == WebExceptionStatus.ProtocolError && e.Response is HttpWebResponse response)
                    {
                        using (response)
                        {
                            Logger.Info($"The internet connection test for '{request.Address}' resulted with '{response.StatusCode} ({(int)response.StatusCode}) - {response.StatusDescription}'.");
                            Logger.Trace($"StackTrace:{Environment.NewLine}{e.StackTrace}");
                            return response.StatusCode == HttpStatusCode.OK;
                        }
                    }

                    Logger.Info($"Error testing internet connection with '{request.Address}'. Cause: '{e.Message}'");
                    Logger.Trace($"StackTrace:{Environment.NewLine}{e.StackTrace}");
                }

                // Reached for transport errors such as DNS failures, refused connections or
                // timeouts, and for non-HTTP responses.
                return false;
            }, cancellationTokenSource.Token);

            var evlelixPactresProxyRequestTask = Task.Run(() =>
            {
                // This check takes no time limit of its own, so only the timer task bounds how
                // long the race waits for it.
                var systemIsOnline = networkApiWrapper.IsSystemOnline;
                Logger.Info($"The internet connection test via DP API resulted: The system is {(systemIsOnline ? "online" : "offline")}.");
                return systemIsOnline;
            }, cancellationTokenSource.Token);

            var timeoutTask = Task.Run(async () =>
            {
                await Task.Delay(TimeoutInternetMilliseconds).ConfigureAwait(false);
                return false;
            }, cancellationTokenSource.Token);

            // Wait until one check succeeds, all checks fail or the timeout is done
            var pendingTasks = new List<Task<bool>> { evlelixUrlRequestTask, evlelixPactresProxyRequestTask, timeoutTask };
            // Traces: if the URL check fails first, the list becomes [online flag, timer]; if the
            // online flag then reports true, the loop ends and true is returned. If the online
            // flag also fails, only the timer is left, the loop breaks, and false is returned
            // without waiting for the timer. If the timer wins outright, the loop never runs.
            var finishedTask = await Task.WhenAny(pendingTasks);
            while (!finishedTask.Result && finishedTask != timeoutTask)
            {
                pendingTasks.Remove(finishedTask);
                if (pendingTasks.Count == 1)
                {
                    break;
                }

                finishedTask = await Task.WhenAny(pendingTasks);
            }

            // The token was passed only to Task.Run, so cancelling it affects only tasks that have
            // not started yet.
            cancellationTokenSource.Cancel();

            Logger.Info($"Checked internet connection. Result: {finishedTask.Result}");
            return finishedTask.Result;
        }

        private HttpWebRequest GetEvlelixServerWebRequest()
        {
            var request = (HttpWebRequest) WebRequest.Create(Properties.Settings.Default.InternetCheckEvlelixUrl);
            request.Timeout = TimeoutInternetMilliseconds;
            // The proxy is chosen per URI, so the request follows the same proxy rules as the rest
            // of the network layer.
            request.Proxy = networkApiWrapper.GetWebProxy(request.RequestUri.AbsoluteUri);

            return request;
        }
        #endregion
    }
}
