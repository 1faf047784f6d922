/*
 * Lists message box kinds; Default is value 0, followed by Information, Warning and Error.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public enum MessageBoxType
    {
        Default,
        Information,
        Warning,
        Error
    }
}
