/*
 * Codes are grouped by their high bits: 0x10xx for general and dispatcher errors, 0x20xx for API
 * and network service errors, 0x30xx for import failures and 0x31xx for export failures, all
 * stored as uint.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging
{
    /// <summary>
    /// Start at 0x1000 for error occurrences
    /// </summary>
    public enum SysMonErrorCode : uint
    {
        Unknown = 0x1000,
        CriticalError = 0x1001,
        DispatcherError = 0x1002,
        DpApiError = 0x2001,
        NetworkServiceError = 0x2002,
        /// <summary>
        /// ImportFailed at 0x3000 is the general import code; the specific import codes start at
        /// 0x3001 and jump to 0x3010 for the page-specific ones.
        /// </summary>
        ImportFailed = 0x3000,
        ImportFailedXmlFormat = 0x3001,
        ImportFailedXmlSchema = 0x3002,
        ImportFailedNetwork = 0x3010,
        ImportFailedStartKey = 0x3011,
        ImportFailedVci = 0x3012,
        ImportFailedOnlineUpdate = 0x3013,
        ImportXdPad2ButtonFailed = 0x3014,
        ImportFailedVehicleNetwork = 0x3015,
        /* start block beyond 0x31 */
        ExportFailed = 0x3100,
        /// <summary>
        /// 0x310F + 0x01 evaluates to 0x3110, so each export code equals its import counterpart
        /// plus 0x100. For example, ImportFailedNetwork is 0x3010 and ExportFailedNetwork is
        /// 0x3110, and the series ends at ExportFailedVehicleNetwork, 0x3115.
        /// </summary>
        ExportFailedNetwork = 0x310F + 0x01,
        ExportFailedStartKey = 0x310F + 0x02,
        ExportFailedVci = 0x310F + 0x03,
        ExportFailedOnlineUpdate = 0x310F + 0x04,
        ExportXdPad2ButtonFailed = 0x310F + 0x05,
        ExportFailedVehicleNetwork = 0x310F + 0x06
    }
}
