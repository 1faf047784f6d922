/*
 * Lists checkbox variants for message boxes, with None as the default value 0, followed by four
 * topic-specific variants.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public enum MessageBoxCheckBoxType
    {
        None,
        NetworkOrOnlineUpdate,
        StartKeyOrVci,
        OpenShellImport,
        AirplaneMode
    }
}
