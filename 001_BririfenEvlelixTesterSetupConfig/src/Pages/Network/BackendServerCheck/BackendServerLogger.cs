/*
 * Collects every server URL whose status is anything other than Available, across all groups, into
 * one comma-separated string. It sends that string to SysMon together with whether the check was
 * started manually. Each entry is normalized by UriBuilder using the entry's own port. An entry
 * that can't be built into a Uri falls back to a bracketed text form, so the list is still sent.
 * When every server is Available, the log is sent with an empty list.
 */
using System;
using System.Text;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck
{
    /// <summary>
    /// Class that provides functionality to log BackendServerCheck results to the SysMon.
    /// </summary>
    internal static class BackendServerLogger
    {
        private const string UrlDelimiter = ",";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(BackendServerLogger));

        /// <summary>
        /// Sends the server check notification to the SysMon.
        /// Gathering the respective not available servers is part of the functionality. Only not available servers are logged.
        /// </summary>
        internal static void LogSysMonServerCheck(BackendServerGroup[] backendServerGroups, bool isStartedManually)
        {
            var serverList = new StringBuilder();
            foreach (var backendServerGroup in backendServerGroups)
            {
                foreach (var backendServerUrl in backendServerGroup.BackendServerUrls)
                {
                    // Unknown counts as not reachable here, as does every other non-Available
                    // state.
                    if (backendServerUrl.ServerStatus != BackendServerStatus.Available)
                    {
                        if (serverList.Length > 0)
                        {
                            serverList.Append(UrlDelimiter);
                        }
                        serverList.Append(GetLoggableServer(backendServerUrl.ActualUrl, backendServerUrl.Port));
                    }
                }
            }
            // Log results to SysMon
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters()
            {
                Function = SysMonFunction.ServerCheck,
                ServerCheckIsStartedManually = isStartedManually,
                NotReachableServerList = serverList.ToString()
            });
        }

        private static string GetLoggableServer(string url, int port)
        {
            try
            {
                var uriBuilder = new UriBuilder(url)
                {
                    Port = port
                };
                return uriBuilder.Uri.AbsoluteUri;
            }
            catch (Exception exception) when (exception is ArgumentNullException || exception is UriFormatException || exception is InvalidOperationException)
            {
                Logger.Error($"Building Uri with URL '{url}' and port '{port}' failed. Cause: '{exception.Message}'");
                // The fallback still records both raw inputs, so an unparsable entry stays visible
                // in the SysMon list instead of being dropped.
                return $"[url='{url}',port={port}]";
            }
        }
    }
}
