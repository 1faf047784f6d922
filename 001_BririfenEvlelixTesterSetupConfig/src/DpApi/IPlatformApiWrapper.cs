using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using System.Globalization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi
{
    public interface IPlatformApiWrapper
    {
        /// <summary>
        /// Fails if current mode does not match parameter
        /// </summary>
        /// <param name="applicationMode">Expected mode</param>
        void CheckCurrentPlatform(ConfigAssistMode applicationMode);

        string GetCountryIso();

        CultureInfo GetCultureInfo();

        string GetHardwareId();

        bool GetIsCurrentPlatformXentryPad();

        string GetSystemId();
    }
}
