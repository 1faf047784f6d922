/*
 * The values are grouped by range: 0 to 3 for key states and completed updates or deletions, 100
 * to 111 for being offline, servers that cannot be reached and bad server responses, 200 to 203
 * for app id, hardware id and key storage problems, and 500 for an unknown state. Because the
 * values are explicit, reordering members does not change them.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Enumerations
{
    /// <summary>
    /// Holds diagnosis library exit codes for start key download and create operations
    /// </summary>
    public enum StartKeyExitCode
    {
        CurrentKeyOk = 0,
        KeyUpdateSuccessfully = 1,
        NoKeyOnServer = 2,
        KeyDeletedSuccessfully = 3,
        SystemIsOffline = 100,
        ServerNotAvailableType1 = 101,
        ServerNotAvailableType2 = 102,
        ServerResponseNotValid = 103,
        ResponseDecodingError = 104,
        ResponseDatabaseError = 105,
        ResponseIpBlocked = 106,
        ResponseInvalidInput = 107,
        ResponseXmlParsingError = 108,
        ResponseConnectionError = 109,
        ResponseSystemError = 110,
        ServerNotAvailableButMsNcsi = 111,
        NoValidAppId = 200,
        KeyNotSaved = 201,
        KeyNotDeleted = 202,
        NoValidHwdId = 203,
        UnknownState = 500
    }
}
