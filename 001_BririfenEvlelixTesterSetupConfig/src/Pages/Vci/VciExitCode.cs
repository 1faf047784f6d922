/*
 * Gives each VCI exit code a name; Success is 0 and the other codes come in blocks by tens: 1–6,
 * 10–13, 20, 30–33, 40–41 and 50–52.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci
{
    public enum VciExitCode
    {
        /// <summary>
        /// Casting an exit code that is not listed, such as 7, gives an unnamed value rather than
        /// NotDefined.
        /// </summary>
        Success                      = 0,
        VciNotInRecoveryMode         = 1,
        VciNotConnectedViaUsb        = 2,
        VciFirmwareNotOutdated       = 3,
        VciDllOutdated               = 4,
        VciRecoveryMode              = 5,
        VciRecoveryFailure           = 6,
        VciControllerException       = 10,
        DeviceInUse                  = 11,
        SerialNumberNotFound         = 12,
        ApplicationAlreadyRunning    = 13,
        VciIniException              = 20,
        VciStateNotOk                = 30,
        VciStateRecovery             = 31,
        VciStateFirmwareOutOfDate    = 32,
        VciStateDllOutOfDate         = 33,
        MultipleVCIConnectedViaUSB   = 40,
        WlanDongleNotFound           = 41,

        NotDefined                   = 50,
        FileNotFound                 = 51,
        InvalidArgument              = 52,
    }
}
