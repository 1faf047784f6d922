/*
 * Loads backend server groups from an XML file that is checked against an XSD schema, then checks
 * each server URL for reachability on background tasks and reports status changes through the
 * mediator. The constructor tries a UI-language variant of the config file, then the given file,
 * then a generated fallback file; any load failure leaves an empty group array.
 * StartAvailabilityCheck aborts requests still running from an earlier check, resets every URL
 * status and queues one task per URL. Each task sends an FTP directory listing or an HTTP-style
 * request, depending on the URL scheme. In-flight requests are tracked in a static set shared by
 * all instances, so a new check can abort them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck
{
    public class BackendServerAvailabilityManager : IBackendServerAvailabilityManager
    {
        private static readonly ILog Logger = LogManager.GetLogger<BackendServerAvailabilityManager>();

        /// <summary>
        /// Holds the requests currently in flight and is static, so every instance shares it; all
        /// access goes through Locker because the check tasks add and remove entries concurrently.
        /// </summary>
        private static readonly HashSet<WebRequest> WebRequests = new HashSet<WebRequest>();
        private static readonly object Locker = new object();

        private const string ConfigFileExtension = ".xml";
        private const string ValidationFileExtension = ".xsd";

        /// <summary>
        /// Start time of the latest StartAvailabilityCheck call; each task compares its own start
        /// time with it to drop results from a superseded check.
        /// </summary>
        private DateTime timestampOfRecentCheck;
        
        private readonly IMediator<MediatorMessage> mediator;
        private readonly INetworkApiWrapper networkApiWrapper;
        private readonly IXmlValidator xmlValidator;

        /// <summary>
        /// Starts empty, so the status properties work before a load succeeds or when no load
        /// succeeds.
        /// </summary>
        private BackendServerGroup[] backendServerGroups = new BackendServerGroup[0];

        public BackendServerAvailabilityManager(IMediator<MediatorMessage> mediator, INetworkApiWrapper networkApiWrapper, string configurationFilePath, string validationFilePath, IXmlValidator xmlValidator)
        {
            this.mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this.networkApiWrapper = networkApiWrapper ?? throw new ArgumentNullException(nameof(networkApiWrapper));
            this.xmlValidator = xmlValidator ?? throw new ArgumentNullException(nameof(xmlValidator));

            // Sets the process-wide TLS protocol set used by every later WebRequest, not only this
            // instance's requests.
            ServicePointManager.SecurityProtocol = Settings.Default.BackendServersSecurityProtocol;

            try
            {
                // The null checks sit inside the try, so a null path raises ArgumentNullException,
                // which the ArgumentException filter below catches; the result is an empty group
                // list instead of a failed construction.
                var fullConfPath = configurationFilePath ?? throw new ArgumentNullException(nameof(configurationFilePath));
                var fullValPath = validationFilePath ?? throw new ArgumentNullException(nameof(validationFilePath));
                fullConfPath = Path.GetFullPath(fullConfPath);
                fullValPath = Path.GetFullPath(fullValPath);
                // Only the extensions and the schema file's existence are checked here; a missing
                // config file is allowed because LoadBackendServers falls back to other files.
                VerifyPassedFilesValidity(fullConfPath, fullValPath);

                LoadBackendServers(fullConfPath, fullValPath);
            }
            catch (PathTooLongException e)
            {
                HandleLoadBackendServersException(e, $"Failed creating new BackendServers Config file, because the filepath is too long. Cause: '{e.Message}'");
            }
            catch (Exception ex) when (ex is ArgumentException || ex is System.Security.SecurityException || ex is NotSupportedException)
            {
                HandleLoadBackendServersException(ex, $"Failed loading backend server config data. Cause: '{ex.Message}'");
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is XmlValidationException || ex is InvalidOperationException)
            {
                // These exceptions arrive from the fallback load, which runs with its own
                // exception handling turned off.
                HandleLoadBackendServersException(ex, $"Failed loading and deserializing backend server config data. Cause: '{ex.Message}'");
            }
        }

        private void LoadBackendServers(string configPath, string validationPath)
        {
            var xmlSerializer = new XmlSerializer(typeof(BackendServerGroup[]));

            // Example: configPath "C:\cfg\servers.xml" with a German UI culture gives
            // "C:\cfg\servers" here and "C:\cfg\servers_de.xml" as the language file.
            var fileNameWithoutExt = Path.Combine(Path.GetDirectoryName(configPath), Path.GetFileNameWithoutExtension(configPath));
            var langFilePath = fileNameWithoutExt + "_" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ConfigFileExtension;

            // Each failed attempt with handling on logs the error and resets the groups to empty
            // before the next file is tried.
            if (CheckFileAndDeserialize(xmlSerializer, langFilePath, validationPath, true))
                return;

            if (CheckFileAndDeserialize(xmlSerializer, configPath, validationPath, true))
                return;

            // For the example above this is "C:\cfg\servers_fallback.xml"; an existing file is
            // reused, not overwritten.
            var fallbackFilePath = fileNameWithoutExt + "_fallback.xml";
            CreateNewBackendServersFile(xmlSerializer, fallbackFilePath);
            // Handling is off for this last attempt, so a missing, invalid or undeserializable
            // fallback file throws to the constructor's catch blocks.
            CheckFileAndDeserialize(xmlSerializer, fallbackFilePath, validationPath, false);
        }

        public BackendServerGroup[] BackendServerGroups
        {
            get => backendServerGroups;
            // Every assignment, including a reset to an empty array, notifies colleagues so that
            // listeners refresh.
            private set
            {

                backendServerGroups = value;
                mediator.NotifyColleagues(MediatorMessage.BackendServerCheckRefreshed);
            }
        }

        public BackendServerStatus CommonStatus
        {
            get
            {
                // Starts at Available, and each URL lowers it to the smaller underlying enum
                // value, so the result is the lowest-valued status of all URLs; with no groups it
                // is Unknown, while groups that hold no URLs keep Available.
                var common = BackendServerStatus.Available;
                if (backendServerGroups.Length == 0)
                {
                    common = BackendServerStatus.Unknown;
                }

                foreach (var serverGroup in backendServerGroups)
                {
                    foreach (var url in serverGroup.BackendServerUrls)
                    {
                        common = (BackendServerStatus) Math.Min((uint) url.ServerStatus, (uint) common);
                    }
                }

                return common;
            }
        }

        /// <summary>
        /// True when at least one URL in any group currently has status Available; false when there
        /// are no groups.
        /// </summary>
        public bool IsAnyBackendServerAccessible => backendServerGroups
            .Any(serverGroup => serverGroup
                .BackendServerUrls
                .Any(url => url.ServerStatus == BackendServerStatus.Available));

        /// <summary>
        /// Becomes true on the first StartAvailabilityCheck call and is not reset by this class.
        /// </summary>
        public bool IsExecutedOnce { get; private set; } = false;

        public BackendServerStatus CheckServerAvailability(string url, int port)
        {
            var uriBuilder = new UriBuilder(url)
            {
                Port = port
            };

            return CheckServerAvailability(uriBuilder.Uri);
        }

        public BackendServerStatus CheckServerAvailability(Uri uri)
        {
            // Only the FTP scheme gets a directory listing; every other scheme, including non-HTTP
            // ones, goes through CheckHttpServerAvailability.
            var result = uri.Scheme == Uri.UriSchemeFtp ? CheckFtpServerAvailability(uri) : CheckHttpServerAvailability(uri);

            var inaccessible = result == BackendServerStatus.Available ? string.Empty : "not ";
            var message = $"Backend server availability check: '{uri.AbsoluteUri}' is {inaccessible}available.";
            Logger.Info(message);

            return result;
        }

        public void StartAvailabilityCheck(bool isStartedManually)
        {
            // Captured in a local so each task closure keeps the timestamp of the check that
            // created it.
            var timestampOfThisCheck = DateTime.Now;
            timestampOfRecentCheck = timestampOfThisCheck;
            IsExecutedOnce = true;

            // Requests aborted from the previous check make their GetResponse throw, and because
            // the set is then cleared, their RemoveRequest returns false.
            AbortPreviousRequests();
            foreach (var group in backendServerGroups)
            {
                foreach (var url in group.BackendServerUrls)
                {
                    // All statuses are reset first, without a notification, before any task can
                    // set Checking.
                    url.ServerStatus = BackendServerStatus.Unknown;
                }

                foreach (var url in group.BackendServerUrls)
                {
                    // Queues one task per URL; the tasks run concurrently and update the shared
                    // url object and the mediator from pool threads.
                    Task.Run(() =>
                    {
                        url.ServerStatus = BackendServerStatus.Checking;
                        mediator.NotifyColleagues(MediatorMessage.BackendServerCheckRefreshed);

                        BackendServerStatus result;
                        try
                        {
                            result = CheckServerAvailability(url.ActualUrl, url.Port);
                        }
                        catch (Exception ex)
                        {
                            // Any failure, such as an unparsable URL, counts as NotAvailable
                            // instead of ending the task silently.
                            Logger.Info($"Error testing backendServer availability of '{url.ActualUrl}'. Cause: '{ex.Message}'");
                            result = BackendServerStatus.NotAvailable;
                        }

                        // If a newer StartAvailabilityCheck has replaced timestampOfRecentCheck,
                        // this stale result is discarded and the URL keeps the status set by the
                        // newer check.
                        if (timestampOfThisCheck.CompareTo(timestampOfRecentCheck) != 0)
                            return;

                        url.ServerStatus = result;
                        mediator.NotifyColleagues(MediatorMessage.BackendServerCheckRefreshed);
                    });
                }
            }

            // Runs right after the tasks are queued, not after they finish, so it sees the
            // statuses at that moment.
            BackendServerLogger.LogSysMonServerCheck(backendServerGroups, isStartedManually);
        }

        private static void AddRequest(WebRequest request)
        {
            lock (Locker)
            {
                WebRequests.Add(request);
            }
        }

        /// <summary>
        /// Returns false when AbortPreviousRequests has already cleared the request, which tells
        /// the HTTP check that its request was aborted.
        /// </summary>
        private static bool RemoveRequest(WebRequest request)
        {
            lock (Locker)
            {
                if (WebRequests.Contains(request))
                {
                    WebRequests.Remove(request);
                    return true;
                }

                return false;
            }
        }

        private void AbortPreviousRequests()
        {
            lock (Locker)
            {
                foreach (var request in WebRequests)
                {
                    // Every tracked request is aborted, then the set is emptied so the owning
                    // tasks' RemoveRequest calls return false.
                    request?.Abort();
                }

                WebRequests.Clear();
            }
        }

        /// <summary>
        /// Returns true after the exists, schema and deserialize steps all succeed; with
        /// isExceptionHandlingActive the three expected exception types are logged and turned into
        /// false with empty groups, and without it they propagate to the caller.
        /// </summary>
        private bool CheckFileAndDeserialize(XmlSerializer xmlSerializer, string configPath, string validationPath, bool isExceptionHandlingActive)
        {
            try
            {
                VerifyFileExists(configPath);

                // Validation runs before deserialization, so a file that violates the schema never
                // reaches the serializer.
                xmlValidator.Validate(configPath, validationPath);

                DeserializeFile(xmlSerializer, configPath);

                return true;
            }
            catch (Exception ex) when (isExceptionHandlingActive && (ex is FileNotFoundException || ex is XmlValidationException || ex is InvalidOperationException))
            {
                HandleLoadBackendServersException(ex, $"Failed loading BackendServers config file. Cause: '{ex.Message}'");
            }

            return false;
        }

        private BackendServerStatus CheckFtpServerAvailability(Uri uri)
        {
            // The request is registered before it is sent, so a concurrent AbortPreviousRequests
            // can cancel it.
            var ftpRequest = WebRequest.Create(uri);
            ftpRequest.Proxy = networkApiWrapper.GetWebProxy(ftpRequest.RequestUri.AbsoluteUri);
            AddRequest(ftpRequest);

            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;

            WebResponse response = null;

            var result = BackendServerStatus.NotAvailable;

            try
            {
                Logger.Debug($"Checking backend server availability for '{uri.AbsoluteUri}' ...");
                // Only a successful FtpWebResponse yields Available; an error response carried by
                // a WebException is logged but leaves NotAvailable.
                if (ftpRequest.GetResponse() is FtpWebResponse ftpResponse)
                {
                    // if the response is valid, we assume that the server is available
                    response = ftpResponse;
                    result = BackendServerStatus.Available;
                    Logger.Debug($"The backendServer availability check for '{uri.AbsoluteUri}' resulted with '{ftpResponse.StatusCode} ({(int) ftpResponse.StatusCode}) - {ftpResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"The backendServer availability check for '{uri.AbsoluteUri}' did not receive a response.");
                }
            }
            catch (WebException ex)
            {
                if (ex.Response is FtpWebResponse ftpResponse)
                {
                    response = ftpResponse;
                    Logger.Info($"The backendServer availability check for '{uri.AbsoluteUri}' resulted with '{ftpResponse.StatusCode} ({(int) ftpResponse.StatusCode}) - {ftpResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"Error testing backendServer availability of '{uri.AbsoluteUri}'. Cause: '{ex.Message}'");
                }

                Logger.Trace("StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                // The response is closed on every path to release the connection.
                response?.Close();
            }

            // The return value is ignored here, so the FTP result depends only on the response
            // received.
            RemoveRequest(ftpRequest);
            return result;
        }

        private BackendServerStatus CheckHttpServerAvailability(Uri uri)
        {
            var httpRequest = WebRequest.Create(uri);
            httpRequest.Proxy = networkApiWrapper.GetWebProxy(httpRequest.RequestUri.AbsoluteUri);
            AddRequest(httpRequest);

            // HEAD asks only for headers; other schemes keep the request's default method.
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                httpRequest.Method = System.Net.Http.HttpMethod.Head.Method;
            }

            HttpWebResponse response = null;

            var result = BackendServerStatus.NotAvailable;

            try
            {
                Logger.Debug($"Checking backend server availability for '{uri.AbsoluteUri}' ...");

                // A response of another type, such as one from a file URI, is logged as no
                // response and stays NotAvailable.
                if (httpRequest.GetResponse() is HttpWebResponse httpResponse)
                {
                    response = httpResponse;
                    Logger.Debug($"The backendServer availability check for '{uri.AbsoluteUri}' resulted with '{httpResponse.StatusCode} ({(int) httpResponse.StatusCode}) - {httpResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"The backendServer availability check for '{uri.AbsoluteUri}' did not receive a response.");
                }
            }
            catch (WebException ex)
            {
                // Error status codes such as 404 or 500 arrive here with a response, which is kept
                // and can still count as Available below.
                if (ex.Response is HttpWebResponse httpResponse)
                {
                    response = httpResponse;
                    Logger.Info($"The backendServer availability check for '{uri.AbsoluteUri}' resulted with '{httpResponse.StatusCode} ({(int) httpResponse.StatusCode}) - {httpResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"Error testing backendServer availability of '{uri.AbsoluteUri}'. Cause: '{ex.Message}'");
                }

                Logger.Trace("StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                response?.Close();
            }

            // Available needs both that a newer check did not abort the request and that a
            // response carried at least one header, so any HTTP status code counts as reachable,
            // while a timeout or DNS failure does not.
            if (RemoveRequest(httpRequest))
                if (response?.Headers != null && response.Headers.Count > 0)
                    result = BackendServerStatus.Available;

            return result;
        }

        private void CreateNewBackendServersFile(XmlSerializer xmlSerializer, string configPath)
        {
            // An existing fallback file is left untouched and loaded afterwards.
            if (File.Exists(configPath))
                return;

            try
            {
                // Failures here are logged and empty the groups; the caller still tries to load
                // the file, so a missing file then surfaces as FileNotFoundException in the
                // constructor.
                BackendServerExampleFileCreator.CreateBackendServerConfig(xmlSerializer, configPath);
            }
            catch (PathTooLongException e)
            {
                HandleLoadBackendServersException(e, $"Failed creating new BackendServers Config file, because the filepath is too long. Cause: '{e.Message}'");
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
            {
                HandleLoadBackendServersException(ex, $"Failed creating new BackendServers Config file, because of insufficient access rights. Cause: '{ex.Message}'");
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentNullException || ex is IOException || ex is PathTooLongException)
            {
                HandleLoadBackendServersException(ex, $"Failed creating new BackendServers Config file. Cause: '{ex.Message}'");
            }
        }

        /// <summary>
        /// Leaves a usable empty state and, through the property setter, notifies listeners of the
        /// change.
        /// </summary>
        private void HandleLoadBackendServersException(Exception ex, string logMessage)
        {
            Logger.Error(logMessage);
            Logger.Debug($"StackTrace:{Environment.NewLine}{ex.StackTrace}");
            // just create empty fallback object
            BackendServerGroups = new BackendServerGroup[0];
        }

        private void DeserializeFile(XmlSerializer xmlSerializer, string configPath)
        {
            // Opens the file read-only while allowing other readers; XmlSerializer reports
            // malformed content as InvalidOperationException, which the callers filter on.
            using (var fileStream = new FileStream(configPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Assigning through the property notifies colleagues of the newly loaded groups.
                BackendServerGroups = (BackendServerGroup[]) xmlSerializer.Deserialize(fileStream);
            }
        }

        private void VerifyFileExists(string configPath)
        {
            if (!File.Exists(configPath))
            {
                throw new FileNotFoundException($"The BackendServers config file '{configPath}' was not found.", configPath);
            }
        }

        private void VerifyPassedFilesValidity(string configurationFilePath, string validationFilePath)
        {
            // The extension comparison ignores case, so "SERVERS.XML" passes.
            if (!string.Equals(ConfigFileExtension, Path.GetExtension(configurationFilePath), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException($"The passed configurationFilePath '{configurationFilePath}' is not valid, because it doesn't end with '.xml'.", "configurationFilePath");
            }

            if (!string.Equals(ValidationFileExtension, Path.GetExtension(validationFilePath), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException($"The passed validationFilePath '{validationFilePath}' is not valid, because it doesn't end with '.xsd'.", "validationFilePath");
            }

            // Only the schema file must exist; the config file may be absent because loading falls
            // back to other files.
            if (!File.Exists(validationFilePath))
            {
                throw new FileNotFoundException($"The passed validationFilePath '{validationFilePath}' does not exist.", validationFilePath);
            }
        }
    }
}
