// Stand-in for the machine's native WLAN client API (a device, not rebuilt): only the members that
// the project calls. Its interfaces are this machine's wireless network adapters. Each interface
// keeps its profiles as XML files, one per profile name, in a folder under the user's temp folder,
// so all programs of the user see the same profiles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace WlanNative
{
    public class WlanClient
    {
        public IEnumerable<WlanInterface> Interfaces => NetworkInterface.GetAllNetworkInterfaces()
            .Where(adapter => adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
            .Select(adapter => new WlanInterface(ToGuid(adapter.Id)))
            .ToList();

        public WlanInterface GetInterface(Guid interfaceGuid)
        {
            return Interfaces.FirstOrDefault(wlanInterface => wlanInterface.InterfaceGuid == interfaceGuid)
                ?? throw new WlanException($"No WLAN interface with the GUID '{interfaceGuid}' was found.");
        }

        // Windows names an adapter by its GUID; elsewhere the adapter's name gives a fixed GUID.
        private static Guid ToGuid(string adapterId)
        {
            using (var md5 = MD5.Create())
            {
                return Guid.TryParse(adapterId, out var guid) ? guid : new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(adapterId)));
            }
        }
    }

    public class WlanInterface
    {
        public WlanInterface(Guid interfaceGuid)
        {
            InterfaceGuid = interfaceGuid;
        }

        public Guid InterfaceGuid { get; }

        private string ProfileFolder => Path.Combine(Path.GetTempPath(), "WlanNative", InterfaceGuid.ToString());

        public IEnumerable<string> GetProfileNames()
        {
            return Directory.Exists(ProfileFolder)
                ? Directory.GetFiles(ProfileFolder, "*.xml").Select(Path.GetFileNameWithoutExtension).ToList()
                : new List<string>();
        }

        /// <summary>
        /// Gets the profile's XML as it was stored, the key in plain text.
        /// </summary>
        public string GetProfile(string profileName)
        {
            var profilePath = Path.Combine(ProfileFolder, profileName + ".xml");
            return File.Exists(profilePath)
                ? File.ReadAllText(profilePath)
                : throw new WlanException($"The WLAN profile '{profileName}' was not found on the interface '{InterfaceGuid}'.");
        }
    }

    [Serializable]
    public class WlanException : Exception
    {
        public WlanException(string message) : base(message)
        {
        }
    }
}
