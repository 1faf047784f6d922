namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip.Enumerations
{
    public static class ParameterTypeExtension
    {
        /// <summary>
        /// Maps a parameter type to its XML "name", the type's name starting in lower case
        /// (e.g. <see cref="ParameterType.MaxWidth"/> to "maxWidth").
        /// </summary>
        public static string MapParameterTypeToName(this ParameterType parameterType)
        {
            string name = parameterType.ToString();

            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }
    }
}
