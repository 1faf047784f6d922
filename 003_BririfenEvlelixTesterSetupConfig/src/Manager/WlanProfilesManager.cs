using System;
using System.Collections.Generic;
using System.Linq;
using WlanNative;
using WlanProfilesManagerException = Evlelix.DiagnosisPlatform.ConfigAssistServiceExtension.Manager.Exceptions.WlanProfilesManagerException;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
    /// <summary>
    /// Exports the WLAN profiles of a WLAN interface as XML, the keys in plain text.
    /// </summary>
    internal sealed class WlanProfilesManager
    {
        private static readonly Lazy<WlanProfilesManager> LazyInitializer = new Lazy<WlanProfilesManager>(() => new WlanProfilesManager());

        private readonly WlanClient wlanClient = new WlanClient();

        private WlanProfilesManager()
        {
        }

        public static WlanProfilesManager Instance => LazyInitializer.Value;

        /// <exception cref="WlanProfilesManagerException">The WLAN API failed.</exception>
        public IEnumerable<string> ExportAllWlanProfiles(Guid interfaceGuid)
        {
            try
            {
                var wlanInterface = wlanClient.GetInterface(interfaceGuid);
                return wlanInterface.GetProfileNames().Select(wlanInterface.GetProfile).ToList();
            }
            catch (WlanException exception)
            {
                throw new WlanProfilesManagerException($"Failed exporting the WLAN profiles of the interface '{interfaceGuid}'.", exception);
            }
        }

        /// <exception cref="WlanProfilesManagerException">The WLAN API failed.</exception>
        public string ExportWlanProfile(Guid interfaceGuid, string profileName)
        {
            try
            {
                return wlanClient.GetInterface(interfaceGuid).GetProfile(profileName);
            }
            catch (WlanException exception)
            {
                throw new WlanProfilesManagerException($"Failed exporting the WLAN profile '{profileName}' of the interface '{interfaceGuid}'.", exception);
            }
        }
    }
}
