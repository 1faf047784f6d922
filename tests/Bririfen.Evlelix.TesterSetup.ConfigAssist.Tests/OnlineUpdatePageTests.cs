// Tests of the online update page's jobs below the view: the connection test through XusService and
// HttpClientService against a small HTTP server on loopback, and the settings file through
// OnlineUpdateConfigManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Proxy;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

using Evlelix.DiagnosisPlatform;

using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class OnlineUpdatePageTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void ConnectionTestReadsTheOverallResultOfTheRetusState()
        {
            XusConnectionState connected, failed;
            using (var server = new LoopbackServer(RetusState(true), RetusState(false)))
            {
                Settings.Default["XusPort"] = server.Port;
                var xusService = CreateXusService();
                connected = xusService.IsXentryUpdateServerAccessible("localhost");
                failed = xusService.IsXentryUpdateServerAccessible("localhost");
                Assert.Equal("GET /" + Settings.Default.XusRetusStatePath, server.Requests[0].Line);
            }

            Assert.True(connected.IsXusConnected && connected.IsBackendConnected);
            Assert.True(failed.IsXusConnected);
            Assert.False(failed.IsBackendConnected);

            // The server is gone now: the check reports it unreachable instead of failing.
            var unreachable = CreateXusService().IsXentryUpdateServerAccessible("localhost");
            Assert.False(unreachable.IsXusConnected || unreachable.IsBackendConnected);
        }

        [Fact]
        public void ConnectorModeIsPostedAsJson()
        {
            using (var server = new LoopbackServer(string.Empty))
            {
                Settings.Default["XusManagerPort"] = server.Port;
                CreateXusService().SetXusConnectorMode(XusMode.XusFull, "rds-server");

                var request = server.Requests[0];
                Assert.Equal("POST /api/v1/connector-mode", request.Line);
                Assert.StartsWith("application/json", request.ContentType);
                Assert.Equal("{\"mode\":1,\"rdsip\":\"rds-server\"}", request.Body);
            }

            // The manager is gone now: the failed post is logged, not thrown at the page.
            CreateXusService().SetXusConnectorMode(XusMode.XusFull, "rds-server");
        }

        [Fact]
        public void ConfigManagerWritesSettingsAndReadsThemBack()
        {
            var manager = CreateConfigManager(out var userSettingsService);
            manager.Write(new OnlineUpdateSettings { OnlineUpdateEnabled = false, AutoUpdateServerSearch = false, ServerUrl = "rds-server" });
            userSettingsService.SetStoredRdsIp("stored-rds");

            var settings = manager.Read();

            Assert.False(settings.OnlineUpdateEnabled);
            Assert.False(settings.AutoUpdateServerSearch);
            Assert.True(settings.AutoOnlineUpdate);
            Assert.Equal("rds-server", settings.ServerUrl);
            Assert.Equal("stored-rds", settings.StoredRdsIp);
        }

        [Fact]
        public void ConfigManagerRefusesAFileThatBreaksItsSchema()
        {
            var manager = CreateConfigManager(out _);
            File.WriteAllText(Settings.Default.OnlineUpdateConfigPath, "<OnlineUpdateSettings><OnlineUpdateEnabled>maybe</OnlineUpdateEnabled></OnlineUpdateSettings>");

            var exception = Assert.Throws<ConfigReaderException>(() => manager.Read());
            Assert.Equal(ErrorCode.OnlineUpdate_ConfigFile_Invalid, exception.ErrorCode);
        }

        private static XusService CreateXusService()
        {
            var httpClient = new HttpClientAdapter(new HttpClientFactory(), new ProxyService(NetworkApiWrapper.Instance));
            var downloadApiService = new DownloadApiService(new DownloadApiWrapper(DownloadFactory.CreateInstance("configassist")));
            return new XusService(new HttpClientService(httpClient), downloadApiService);
        }

        private OnlineUpdateConfigManager CreateConfigManager(out IUserSettingsService userSettingsService)
        {
            Settings.Default["OnlineUpdateConfigPath"] = Path.Combine(folder, "OnlineUpdate.xml");
            Settings.Default["OnlineUpdateValidatingSchema"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "OnlineUpdate.xsd");

            var xmlValidator = new XmlValidator();
            userSettingsService = new UserSettingsService(ConfigAssistMode.OpenShellWithXdVci, xmlValidator);
            return new OnlineUpdateConfigManager(userSettingsService, xmlValidator);
        }

        private static string RetusState(bool overallResult) =>
            "<RetusStateResponse xmlns=\"http://schemas.datacontract.org/2004/07/Bririfen.Evlelix.RetailUpdateService.RegioDiBaService.IB.Data\">" +
            $"<ConnectionStates><OverallResult>{overallResult.ToString().ToLowerInvariant()}</OverallResult></ConnectionStates></RetusStateResponse>";

        /// <summary>Answers the given responses in turn on a free loopback port and records each request.</summary>
        private sealed class LoopbackServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public LoopbackServer(params string[] responses)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                this.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                this.listener.Prefixes.Add($"http://localhost:{this.Port}/");
                this.listener.Start();
                Task.Run(() => this.Serve(responses));
            }

            public int Port { get; }

            public List<(string Line, string ContentType, string Body)> Requests { get; } = new List<(string, string, string)>();

            public void Dispose() => this.listener.Close();

            private void Serve(string[] responses)
            {
                foreach (var response in responses)
                {
                    var context = this.listener.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        this.Requests.Add(($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath}", context.Request.ContentType, reader.ReadToEnd()));
                    }

                    var body = Encoding.UTF8.GetBytes(response);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
