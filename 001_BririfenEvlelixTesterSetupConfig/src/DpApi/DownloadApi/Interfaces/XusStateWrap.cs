/*
 * Translates a platform IXusState into this application's own state shape. It copies the IP
 * addresses, remote host name and state code, and maps the platform XusMode enum onto the local
 * XusMode.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi.Interfaces
{
    [ExcludeFromCodeCoverage]
    internal class XusStateWrap : IXusStateWrap
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(XusStateWrap));

        #endregion

        #region Constructor

        public XusStateWrap(global::Evlelix.DiagnosisPlatform.Interfaces.IXusState xusState)
        {
            // A null state leaves every property at its default: null strings, State 0 and Mode
            // Deactivated from the property initializer.
            if (xusState != null)
            {
                IpAddress = xusState.IpAddress;
                switch (xusState.Mode)
                {
                    case global::Evlelix.DiagnosisPlatform.Enumerations.XusMode.deactivated:
                        Mode = XusMode.Deactivated;
                        break;
                    case global::Evlelix.DiagnosisPlatform.Enumerations.XusMode.full:
                        Mode = XusMode.XusFull;
                        break;
                    case global::Evlelix.DiagnosisPlatform.Enumerations.XusMode.light:
                        Mode = XusMode.XusLight;
                        break;
                    default:
                        // A platform mode outside the three handled values is logged as a warning
                        // and treated as Deactivated, so an unexpected value does not throw.
                        Logger.Warn($"The {nameof(XusMode)}: '{xusState.Mode}' is unknown!");
                        Mode = XusMode.Deactivated;
                        break;
                }
                RemoteHostname = xusState.RemoteHostname;
                RemoteIpAddress = xusState.RemoteIpAddress;
                State = xusState.State;
            }
        }
        #endregion

        #region Properties

        public string IpAddress { get; set; }

        /// <summary>
        /// Deactivated is the default so that an instance built from null still reports a defined
        /// mode.
        /// </summary>
        public XusMode Mode { get; set; } = XusMode.Deactivated;

        public string RemoteHostname { get; set; }

        public string RemoteIpAddress { get; set; }

        public int State { get; set; }

        #endregion

    }
}
