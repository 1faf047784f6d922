/*
 * Copies an IXusStateInformation into local wrapper types, turning its local and RDS states into
 * XusStateWrap instances and copying the upstream state code.
 */
using Evlelix.DiagnosisPlatform.Interfaces;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces
{
    [ExcludeFromCodeCoverage]
    public class XusStateInformationWrap : IXusStateInformationWrap
    {
        #region Constructor

        public XusStateInformationWrap(IXusStateInformation xusStateInformation)
        {
            if (xusStateInformation != null)
            {
                LocalState = new XusStateWrap(xusStateInformation.LocalState);
                RdsState = new XusStateWrap(xusStateInformation.RdsState);
                UpstreamOverallState = xusStateInformation.UpstreamOverallState;
            }
            else
            {
                // With null input both states are still created, from null. LocalState and
                // RdsState are therefore non-null after construction and report Mode Deactivated,
                // and UpstreamOverallState becomes 0.
                LocalState = new XusStateWrap(null);
                RdsState = new XusStateWrap(null);
                UpstreamOverallState = 0;
            }
        }
        #endregion

        #region Properties

        public IXusStateWrap LocalState { get; set; }

        public IXusStateWrap RdsState { get; set; }

        public int UpstreamOverallState { get; set; }

        #endregion
    }
}
