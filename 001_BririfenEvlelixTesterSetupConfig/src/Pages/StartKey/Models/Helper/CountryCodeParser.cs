using System;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper
{
    /// <summary>
    ///     Parsers and extensions for country code dependent functions.
    /// </summary>
    internal static class CountryCodeParser
    {
        /// <summary>
        ///     Logger instance for this class.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CountryCodeParser));

        /// <summary>
        ///     Function for get the current DAI code of the selected tester region/country on base of the tester region id /
        ///     country iso code.
        /// </summary>
        /// <param name="countryString"> The specified tester region/country iso code. </param>
        /// <returns> The correspondent value of the enum type <see cref="DaiCode" /> for precondition validation. </returns>
        public static DaiCode GetCurrentDaiCountryCode(string countryString)
        {
            Logger.Info($"Got CountryIso Code: '{countryString}'");

            DaiCode daiCountryCode = DaiCode.NotFound;

            foreach (string daiCodeName in Enum.GetNames(typeof(DaiCode)))
            {
                if (string.Equals(daiCodeName, countryString, StringComparison.OrdinalIgnoreCase))
                {
                    daiCountryCode = (DaiCode)Enum.Parse(typeof(DaiCode), daiCodeName);
                    break;
                }
            }

            Logger.Info($"Results in the Dai Country Code: '{daiCountryCode}', '{(int)daiCountryCode}'");

            return daiCountryCode;
        }
    }
}
