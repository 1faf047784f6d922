/*
 * Names six tool tip parameter kinds: fallback language, heading, maximum height and width,
 * timeout and type.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations
{
    public enum ParameterType
    {
        FallbackLanguage,
        Heading,
        MaxHeight,
        MaxWidth,
        Timeout,
        Type,
    }
}
