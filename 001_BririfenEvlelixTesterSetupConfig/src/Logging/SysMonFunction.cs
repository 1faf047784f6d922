/*
 * Lists logged function identifiers, from GUI start and quit through start page choices, extended
 * network configuration, start key import and export paths, Vci pairing and online update, to
 * server checks and the final export. Values are implicit, from GuiStart at 0 to SystemFilesCheck
 * at 19, so inserting a member renumbers every member after it.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging
{
    public enum SysMonFunction
    {
        GuiStart,
        GuiQuit,
        Error,
        StartPageImportConfiguration,
        StartPageConfigure,
        StartPageExportConfiguration,
        WlanExtendedConfigure,
        LanExtendedConfigure,
        ProxyExtendedConfigure,
        WisExtendedConfigure,
        StartKeyDeviceDataExported,
        StartKeyOnlineImported,
        StartKeyUsbImported,
        StartKeyManualImported,
        VciPaired,
        OnlineUpdateConfigure,
        ServerCheck,
        AdditionalInformationUsed,
        FinalPageExportConfiguration,
        SystemFilesCheck
    }
}
