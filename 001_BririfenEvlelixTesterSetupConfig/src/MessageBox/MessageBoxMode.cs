/*
 * Lists message box layouts, from Simple, the default value 0, to three Advanced variants.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public enum MessageBoxMode
    {
        Simple,
        Advanced,
        AdvancedWithSkipCheckbox,
        AdvancedCustom
    }
}
