using System.Linq;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller;
using Xunit;
using P = Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.PageId;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Tests
{
    public class StartupTests
    {
        // The page creation manager's only constructor refuses a missing message box service, and
        // none can exist under Mono (the interface names PresentationFramework types: no class of
        // it loads, and a remoting proxy of it crashes the runtime). The page list reads only the
        // mode and the page availability flags, so those are set on a bare instance.
        private static P[] PageIds(ConfigAssistMode mode, bool network, bool startKey, bool onlineUpdate, bool vehicleNetwork, bool finalOverview)
        {
            var manager = (PageCreationManager)FormatterServices.GetUninitializedObject(typeof(PageCreationManager));
            void Set(string name, object value) => typeof(PageCreationManager).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(manager, value);
            Set("configAssistMode", mode);
            Set("isNetworkPageAvailable", network);
            Set("isStartKeyPageAvailable", startKey);
            Set("isOnlineUpdatePageAvailable", onlineUpdate);
            Set("isVehicleNetworkPageAvailable", vehicleNetwork);
            Set("isFinalOverviewPageAvailable", finalOverview);
            return manager.CreatePageIdsList().ToArray();
        }

        [Fact]
        public void PageList_FollowsModeAndAvailableOptionalPages()
        {
            Assert.Equal(
                new[] { P.Init, P.SupplyOverview, P.Connections, P.TesterInformation, P.Network, P.StartKey, P.Vci, P.OnlineUpdate, P.VehicleNetwork, P.TipsAndTricks, P.FinalOverview },
                PageIds(ConfigAssistMode.XdPad2WithXdVci, false, false, true, true, false));
            Assert.Equal(
                new[] { P.Init, P.SupplyOverview, P.TesterInformation, P.StartKey, P.Vci, P.FinalOverview },
                PageIds(ConfigAssistMode.OpenShellWithXdVci, true, true, false, false, true));
            Assert.Equal(
                new[] { P.Init, P.Network, P.VehicleNetwork },
                PageIds(ConfigAssistMode.XdPadRecovery, false, false, false, true, true));
            Assert.Equal(
                new[] { P.Init, P.Network, P.OnlineUpdate },
                PageIds(ConfigAssistMode.BasisSetupMSI, true, false, true, false, false));
            Assert.Equal(
                new[] { P.Init, P.SupplyOverview, P.TesterInformation, P.StartKey, P.OnlineUpdate, P.FinalOverview },
                PageIds(ConfigAssistMode.OpenShellWithoutVci, false, false, true, false, false));
        }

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
