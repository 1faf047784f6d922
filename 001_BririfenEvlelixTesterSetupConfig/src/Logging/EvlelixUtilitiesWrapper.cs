/*
 * Forwards one application message to the external system monitor library. Its client exceptions
 * and FileNotFoundException are turned into ExternalLibraryException, so callers handle a single
 * exception type.
 */
using Evlelix.Utilities.Log.SysMon;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using System.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging
{
    internal static class EvlelixUtilitiesWrapper
    {
        public static void SendApplicationMessage(string messageApplication, string messageState, string messageFunction, string messageKeyValues)
        {
            try
            {
                global::Evlelix.Utilities.Log.SystemMonitor.SendApplicationMessage(messageApplication, messageState, messageFunction, messageKeyValues);
            }
            catch (SysmonClientException ex)
            {
                // The original exception is kept as the inner exception. Exception types other
                // than the two caught here pass through unchanged.
                throw new ExternalLibraryException("Failed loading Evlelix.Utilities.dll or sending SysMon logging message.", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new ExternalLibraryException("Failed loading Evlelix.Utilities.dll or sending SysMon logging message.", ex);
            }
        }
    }
}
