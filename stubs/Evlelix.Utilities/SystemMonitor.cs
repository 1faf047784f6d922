// Stand-in for the tester's system monitoring client (not rebuilt): it writes each application
// message to the log instead of sending it to the monitoring service.
using Common.Logging;

namespace Evlelix.Utilities.Log
{
    public static class SystemMonitor
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SystemMonitor));

        public static void SendApplicationMessage(string application, string state, string function, string keyValues)
        {
            Logger.Info($"SysMon application '{application}', state '{state}', function '{function}': {keyValues}");
        }
    }
}

namespace Evlelix.Utilities.Log.SysMon
{
    /// <summary>Raised when a monitoring message can't be sent.</summary>
    public class SysmonClientException : System.Exception
    {
        public SysmonClientException(string message, System.Exception innerException = null) : base(message, innerException) { }
    }
}
