using System.IO;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;
using Xunit;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class VehicleNetworkServiceTests
    {
        private static VehicleNetworkService Service() => new VehicleNetworkService(NetworkApiWrapper.Instance, new Sanitizer(), new CryptoService());

        [Fact]
        public void SavedSettingsAreReadBackWithTheSecretDecrypted()
        {
            // The platform stand-in keeps its state in the temp folder.
            var state = Path.Combine(Path.GetTempPath(), "Evlelix.DiagnosisPlatform", "VehicleNetworkSettings.xml");
            File.Delete(state);
            try
            {
                var service = Service();
                service.SaveLanRdsSection("rds.local");
                service.SaveLanProxySection(new ProxySettings { FullyQualifiedHostName = "proxy.local", Port = 3128, User = "user", Password = "secret" }, false);

                var readBack = Service();
                Assert.Equal("rds.local", readBack.GetLanRdsSection());
                var proxy = readBack.GetLanProxySection();
                Assert.Equal(new object[] { "proxy.local", 3128, "user", "secret" }, new object[] { proxy.FullyQualifiedHostName, proxy.Port, proxy.User, proxy.Password });
            }
            finally
            {
                File.Delete(state);
            }
        }
    }
}
