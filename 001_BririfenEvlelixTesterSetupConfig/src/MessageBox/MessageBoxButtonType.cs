/*
 * Selects whether a message box button shows text, an image or both, with Text as the default
 * value 0.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public enum MessageBoxButtonType
    {
        Text,
        Image,
        TextImage
    }
}
