// Stand-in for the Diagnosis Platform's exceptions (a host, not rebuilt): each specific exception
// derives from the core exception of its API, as the callers catch them in that order.
using System;

namespace Evlelix.DiagnosisPlatform.Exceptions
{
    public class DiagnosisCoreException : Exception
    {
        public DiagnosisCoreException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class DiagnosisConfigurationException : DiagnosisCoreException
    {
        public DiagnosisConfigurationException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class DiagnosisSimulationException : DiagnosisCoreException
    {
        public DiagnosisSimulationException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class DiagnosisStartKeyException : DiagnosisCoreException
    {
        public DiagnosisStartKeyException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class PlatformCoreException : Exception
    {
        public PlatformCoreException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class PlatformSimulationException : PlatformCoreException
    {
        public PlatformSimulationException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class PlatformSystemInfoException : PlatformCoreException
    {
        public PlatformSystemInfoException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkCoreException : Exception
    {
        public NetworkCoreException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkPlatformException : NetworkCoreException
    {
        public NetworkPlatformException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkProxyConfigException : NetworkCoreException
    {
        public NetworkProxyConfigException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkRegistryException : NetworkCoreException
    {
        public NetworkRegistryException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkSettingsException : NetworkCoreException
    {
        public NetworkSettingsException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class NetworkSetupApiException : NetworkCoreException
    {
        public NetworkSetupApiException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    /// <summary>Thrown when settings are read that were never set.</summary>
    public class NotConfiguredException : NetworkCoreException
    {
        public NotConfiguredException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class DownloadCoreException : Exception
    {
        public DownloadCoreException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
