/*
 * Lists message box icons; None is value 0 and is therefore the default of an unset field.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public enum MessageBoxIcon
    {
        None,
        Information,
        Warning,
        Error
    }
}
