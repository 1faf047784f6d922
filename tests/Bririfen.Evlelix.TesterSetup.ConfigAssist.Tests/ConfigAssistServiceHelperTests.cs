using System;
using System.IO;
using System.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension;
using Bririfen.ExtendableServiceHost;
using Xunit;

// The tests share the platform stand-in's state, the user settings file and the service address.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class ConfigAssistServiceHelperTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private readonly ConfigAssistServiceHelper helper = new ConfigAssistServiceHelper(null, ConfigAssistMode.OpenShellWithXdVci, null, null, null);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void VciSettingsAreSavedAndLoadedThroughTheService()
        {
            // The host stand-in serves the extension at the address the program is configured with.
            var address = new Uri(ConfigurationManager.AppSettings["ConfigAssistServiceAddress"]);
            var host = Program.Serve(new ConfigAssistService(), address);
            try
            {
                var path = Path.Combine(folder, "vci.ini");
                helper.VciSettingsSave(path, new ConfigVci { Name = "VCI 1", SerialNumber = 4711, Type = 2, VciInterface = 3 });

                var loaded = helper.VciSettingsLoad(path);
                Assert.Equal(new object[] { "VCI 1", 4711u, 2u, 3u }, new object[] { loaded.Name, loaded.SerialNumber, loaded.Type, loaded.VciInterface });
                Assert.Throws<VciSettingsException>(() => helper.VciSettingsLoad(Path.Combine(folder, "missing.ini")));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void AnUnreachableServiceRaisesConfigAssistServiceException()
        {
            var exception = Assert.Throws<ConfigAssistServiceException>(() => helper.VciSettingsLoad(Path.Combine(folder, "vci.ini")));
            Assert.Equal(ErrorCode.ServiceNotReached, exception.ErrorCode);
        }
    }
}
