/*
 * Reads INI key values with fallbacks, so a missing key or an unusable value yields the caller's
 * default instead of null or an exception.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Extensions;

using MadMilkman.Ini;

internal static class MadMilkmanIniExtension
{
    /// <summary>
    /// A null key or a null value returns the fallback; an empty string is returned as it is.
    /// </summary>
    public static string GetValueOrDefault(this IniKey source, string fallbackValue)
    {
        return source?.Value ?? fallbackValue;
    }

    /// <summary>
    /// Null, blank or unparsable values give the fallback: "42" gives 42, "-1" or "abc" give the
    /// fallback.
    /// </summary>
    public static uint GetValueOrDefault(this IniKey source, uint fallbackValue)
    {
        uint value = fallbackValue;

        if (source.HasValue() && !uint.TryParse(source.Value, out value))
        {
            // Needed because a failed TryParse has already set value to 0.
            value = fallbackValue;
        }

        return value;
    }

    private static bool HasValue(this IniKey source)
    {
        return !string.IsNullOrWhiteSpace(source?.Value);
    }
}
