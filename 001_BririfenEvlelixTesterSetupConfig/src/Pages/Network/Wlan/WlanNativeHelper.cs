/*
 * Reaches the machine's WLAN client API for the WLAN manager: notifications, the interface of a
 * configuration id, and the profiles stored on an interface. A missing interface or a profile that
 * can't be stored is reported as the page's NetworkException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using WlanNative;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    internal static class WlanNativeHelper
    {
        private static readonly WlanClient Client = new WlanClient();

        public static void RegisterForNotifications(WlanNotificationCallback callback)
        {
            Client.RegisterNotification(callback);
        }

        /// <summary>
        /// The configuration id is the interface GUID without braces.
        /// </summary>
        /// <exception cref="NetworkException">No WLAN interface has this id.</exception>
        public static WlanInterface GetWlanInterface(string configId)
        {
            var wlanInterface = Guid.TryParse(configId, out var interfaceGuid)
                ? Client.Interfaces.FirstOrDefault(candidate => candidate.InterfaceGuid == interfaceGuid)
                : null;

            return wlanInterface ?? throw new NetworkException(
                       Resources.Common_Error,
                       Resources.Network_Error_Wlan_NoInterfaceFound,
                       string.Empty,
                       ErrorCode.Network_Wlan_NoInterfaceFound);
        }

        /// <exception cref="NetworkException">There is no interface, or the profile was not stored.</exception>
        public static void AddWlanProfileToSystem(string profileName, string profileXml, WlanInterface wlanInterface)
        {
            try
            {
                if (wlanInterface == null)
                {
                    throw new InvalidOperationException("No WLAN interface to add the profile to.");
                }

                wlanInterface.SetProfile(profileName, profileXml);
            }
            catch (Exception exception) when (exception is InvalidOperationException || exception is IOException || exception is UnauthorizedAccessException)
            {
                throw new NetworkException(
                    Resources.Common_Error,
                    Resources.Network_Error_Wlan_Profile_NoProfileCreated,
                    string.Empty,
                    ErrorCode.Network_Wlan_Profile_NoProfileCreated,
                    exception);
            }
        }

        public static IEnumerable<WlanProfileInfo> GetWlanProfiles(WlanInterface wlanInterface)
        {
            return wlanInterface.GetProfiles();
        }
    }
}
