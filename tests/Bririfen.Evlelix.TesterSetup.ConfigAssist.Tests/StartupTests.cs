using System.Linq;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import;
using Xunit;
using P = Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.PageId;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class StartupTests
    {
        [Fact]
        public void ModeRules_SeparateRecoveryAndOpenShellModes()
        {
            Assert.True(ConfigAssistMode.XdPadRecovery.IsXdPad());
            Assert.True(ConfigAssistMode.XdPadRecovery.IsMinimalistic());
            Assert.False(ConfigAssistMode.XdPadRecovery.IsXdPadExcludingRecovery());
            Assert.False(ConfigAssistMode.XdPadRecovery.IsXdVci());
            Assert.True(ConfigAssistMode.OpenShellWithXdVci.IsXdVci());
            Assert.True(ConfigAssistMode.OpenShellWithoutVci.IsOpenShell());
            Assert.True(ConfigAssistMode.BasisSetupMSI.IsOpenShell());
            Assert.False(ConfigAssistMode.BasisSetupMSI.IsMinimalistic());
            Assert.False(ConfigAssistMode.XdPad2WithXdVci.IsOpenShell());
        }

        [Fact]
        public void ImportResults_FollowUpIsFirstFailedSectionInPageOrder()
        {
            var results = new ImportResults
            {
                XdPad2ButtonStatus = ImportConfigSubState.Hidden,
                NetworkStatus = ImportConfigSubState.Successful,
                StartKeyStatus = ImportConfigSubState.Successful,
                VCIStatus = ImportConfigSubState.Error,
                XUSStatus = ImportConfigSubState.Error,
                VehicleNetworkStatus = ImportConfigSubState.Successful,
            };
            results.SetFollowUpPageId();
            Assert.Equal(P.Vci, results.FollowUpPageId);

            results.VCIStatus = results.XUSStatus = ImportConfigSubState.Successful;
            results.SetFollowUpPageId();
            Assert.Equal(P.FinalOverview, results.FollowUpPageId);

            results.SetAllErrors();
            results.SetFollowUpPageId();
            Assert.Equal(P.Connections, results.FollowUpPageId);
        }
    }
}
