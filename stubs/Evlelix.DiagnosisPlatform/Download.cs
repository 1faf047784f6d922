// Stand-in for the Diagnosis Platform's download API (a host, not rebuilt): it answers the state of
// the update service from the platform's kept state. No update service runs beside this stand-in,
// so every connection state reads "not connected".
using System;
using System.Net;
using System.Threading.Tasks;
using Evlelix.DiagnosisPlatform.Enumerations;
using Evlelix.DiagnosisPlatform.Exceptions;
using Evlelix.DiagnosisPlatform.Interfaces;
using Evlelix.DiagnosisPlatform.VehicleNetworkSettings.Objects;

namespace Evlelix.DiagnosisPlatform
{
    public static class DownloadFactory
    {
        public static IDownload CreateInstance(string dataDistributionType) => new Download();

        private sealed class Download : IDownload
        {
            /// <summary>The connection state for a connection that is not up (0 is connected).</summary>
            private const int NotConnected = 1;

            public Task<IXusStateInformation> GetXusState(bool force)
            {
                Func<string, Exception, Exception> error = (m, e) => new DownloadCoreException(m, e);
                var mode = Network.Read(Network.XusModeName, XusMode.deactivated, error);
                var rdsHostName = Network.Read<NetworkSettings>(Network.VehicleNetworkSettingsName, null, error)?.LanSettings?.RdsFullyQualifiedHostName;

                IXusStateInformation information = new XusStateInformation
                {
                    LocalState = new XusState
                    {
                        IpAddress = IPAddress.Loopback.ToString(),
                        Mode = mode,
                        RemoteHostname = mode == XusMode.full ? rdsHostName : null,
                        State = NotConnected
                    },
                    RdsState = new XusState { Mode = mode, RemoteHostname = rdsHostName, State = NotConnected },
                    UpstreamOverallState = NotConnected
                };

                return Task.FromResult(information);
            }
        }

        private sealed class XusStateInformation : IXusStateInformation
        {
            public IXusState LocalState { get; set; }

            public IXusState RdsState { get; set; }

            public int UpstreamOverallState { get; set; }
        }

        private sealed class XusState : IXusState
        {
            public string IpAddress { get; set; }

            public XusMode Mode { get; set; }

            public string RemoteHostname { get; set; }

            public string RemoteIpAddress { get; set; }

            public int State { get; set; }
        }
    }
}

namespace Evlelix.DiagnosisPlatform.Enumerations
{
    public enum XusMode
    {
        deactivated,
        full,
        light
    }
}

namespace Evlelix.DiagnosisPlatform.Interfaces
{
    public interface IDownload
    {
        Task<IXusStateInformation> GetXusState(bool force);
    }

    public interface IXusStateInformation
    {
        IXusState LocalState { get; }

        IXusState RdsState { get; }

        int UpstreamOverallState { get; }
    }

    public interface IXusState
    {
        string IpAddress { get; }

        Enumerations.XusMode Mode { get; }

        string RemoteHostname { get; }

        string RemoteIpAddress { get; }

        int State { get; }
    }
}
