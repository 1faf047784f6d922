/*
 * Carries the WLAN profiles of the machine in the exported configuration: each profile's XML as
 * Base64 under its SSID, read through the ConfigAssist service and stored back on the interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using WlanNative;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    internal static class WlanProfileConfigHelper
    {
        /// <exception cref="NetworkException">The service failed.</exception>
        public static List<ConfigNetworkWlanProfile> ExportWlanProfiles(IConfigAssistServiceHelper configAssistServiceHelper, Guid interfaceGuid)
        {
            try
            {
                return configAssistServiceHelper.GetAllWlanProfileXmlStrings(interfaceGuid)
                    .Select(profileXml => new ConfigNetworkWlanProfile
                    {
                        Name = WlanProfileHelper.SsidFromXmlString(profileXml),
                        Base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(profileXml))
                    })
                    .ToList();
            }
            catch (ConfigAssistServiceException exception)
            {
                throw new NetworkException(exception);
            }
        }

        /// <exception cref="NetworkException">A profile is not Base64, or it could not be stored.</exception>
        public static void ImportWlanProfiles(WlanInterface wlanInterface, List<ConfigNetworkWlanProfile> wlanProfiles)
        {
            foreach (var wlanProfile in wlanProfiles ?? new List<ConfigNetworkWlanProfile>())
            {
                string profileXml;
                try
                {
                    profileXml = Encoding.UTF8.GetString(Convert.FromBase64String(wlanProfile.Base64String ?? string.Empty));
                }
                catch (FormatException exception)
                {
                    throw new NetworkException(
                        Resources.Common_Error,
                        Resources.Network_Error_Wlan_Profile_Invalid,
                        string.Empty,
                        ErrorCode.Network_Wlan_Profile_Invalid,
                        exception);
                }

                WlanNativeHelper.AddWlanProfileToSystem(wlanProfile.Name, profileXml, wlanInterface);
            }
        }
    }
}
