// Stand-in for the machine's native WLAN client API (a device, not rebuilt): only the members that
// the project calls. Its interfaces are this machine's wireless network adapters, and each folder
// under the user's temp folder (WlanNative/<interface GUID>) that holds a networks list, a stand-in
// adapter. Each interface keeps its profiles as XML files, one per profile name, in that folder,
// so all programs of the user see the same profiles. The networks it finds are the lines of that
// networks list (see WlanNetwork.Parse), else none; its connection state is kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace WlanNative
{
    public class WlanClient
    {
        internal static readonly ConcurrentBag<WlanNotificationCallback> Callbacks = new ConcurrentBag<WlanNotificationCallback>();

        public IEnumerable<WlanInterface> Interfaces => NetworkInterface.GetAllNetworkInterfaces()
            .Where(adapter => adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
            .Select(adapter => ToGuid(adapter.Id))
            .Concat(StandInAdapterGuids())
            .Distinct()
            .Select(guid => new WlanInterface(guid))
            .ToList();

        /// <summary>
        /// The callback is called on a pool thread after each scan, connect and disconnect.
        /// </summary>
        public void RegisterNotification(WlanNotificationCallback callback)
        {
            Callbacks.Add(callback);
        }

        private static IEnumerable<Guid> StandInAdapterGuids()
        {
            var folder = Path.Combine(Path.GetTempPath(), "WlanNative");
            return Directory.Exists(folder)
                ? Directory.GetDirectories(folder)
                    .Where(path => File.Exists(Path.Combine(path, WlanInterface.NetworksFileName)))
                    .Select(path => Guid.TryParse(Path.GetFileName(path), out var guid) ? guid : Guid.Empty)
                    .Where(guid => guid != Guid.Empty)
                : Enumerable.Empty<Guid>();
        }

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

    public delegate void WlanNotificationCallback(ValueType interfaceGuid, string source, int code, int bufferSize, IntPtr buffer);

    public class WlanInterface
    {
        internal const string NetworksFileName = "networks.txt";
        private const string NotificationSource = "WlanNative";
        private const int NotificationScanComplete = 1;
        private const int NotificationConnected = 2;
        private const int NotificationDisconnected = 3;

        // Connection state and last scan of each interface, shared by all instances in this process.
        private static readonly ConcurrentDictionary<Guid, ConnectionState> States = new ConcurrentDictionary<Guid, ConnectionState>();

        public WlanInterface(Guid interfaceGuid)
        {
            InterfaceGuid = interfaceGuid;
        }

        public Guid InterfaceGuid { get; }

        /// <summary>
        /// "Connected" or "Disconnected".
        /// </summary>
        public string InterfaceState => State.ConnectedProfile == null ? "Disconnected" : "Connected";

        public string CurrentConnectedProfile => State.ConnectedProfile ?? string.Empty;

        private ConnectionState State => States.GetOrAdd(InterfaceGuid, guid => new ConnectionState());

        public void ScanForNetworks()
        {
            var networksPath = Path.Combine(ProfileFolder, NetworksFileName);
            State.Networks = File.Exists(networksPath)
                ? File.ReadAllLines(networksPath).Where(line => !string.IsNullOrWhiteSpace(line)).Select(WlanNetwork.Parse).ToList()
                : new List<WlanNetwork>();
            Notify(NotificationScanComplete);
        }

        /// <summary>
        /// The networks of the last scan; hidden ones (SSID empty) only when asked for. The list
        /// holds no ad hoc networks.
        /// </summary>
        public List<WlanNetwork> GetAvailableNetworks(bool adHoc, bool hidden)
        {
            if (State.Networks == null)
            {
                ScanForNetworks();
            }

            return State.Networks.Where(network => hidden || !network.IsHidden).Select(network => network.AsSeen()).ToList();
        }

        /// <summary>
        /// Connects with a profile: it succeeds when the profile names a network of the last scan
        /// with that network's authentication and, if it has one, its key.
        /// </summary>
        public void Connect(string profileXml)
        {
            var profile = XDocument.Parse(profileXml).Root;
            var name = profile.Elements().FirstOrDefault(e => e.Name.LocalName == "name")?.Value;
            var ssid = profile.Descendants().FirstOrDefault(e => e.Name.LocalName == "SSID")?.Elements().FirstOrDefault(e => e.Name.LocalName == "name")?.Value;
            var authentication = profile.Descendants().FirstOrDefault(e => e.Name.LocalName == "authentication")?.Value;
            var key = profile.Descendants().FirstOrDefault(e => e.Name.LocalName == "keyMaterial")?.Value ?? string.Empty;
            var network = (State.Networks ?? new List<WlanNetwork>()).FirstOrDefault(n => n.Name == ssid);
            var isAccepted = network != null && network.Authentication == authentication && network.Key == key;
            State.ConnectedProfile = isAccepted ? name : null;
            Notify(isAccepted ? NotificationConnected : NotificationDisconnected);
        }

        public void Disconnect()
        {
            State.ConnectedProfile = null;
            Notify(NotificationDisconnected);
        }

        public IEnumerable<WlanProfileInfo> GetProfiles()
        {
            return GetProfileNames().Select(profileName => new WlanProfileInfo { ProfileName = profileName }).ToList();
        }

        public string GetProfile(WlanProfileInfo profileInfo)
        {
            return GetProfile(profileInfo.ProfileName);
        }

        /// <summary>
        /// Adds the profile, or replaces the one of that name.
        /// </summary>
        public void SetProfile(string profileName, string profileXml)
        {
            Directory.CreateDirectory(ProfileFolder);
            File.WriteAllText(Path.Combine(ProfileFolder, profileName + ".xml"), profileXml);
        }

        private void Notify(int code)
        {
            foreach (var callback in WlanClient.Callbacks)
            {
                Task.Run(() => callback(InterfaceGuid, NotificationSource, code, 0, IntPtr.Zero));
            }
        }

        private class ConnectionState
        {
            public volatile string ConnectedProfile;
            public volatile List<WlanNetwork> Networks;
        }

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

    public class WlanProfileInfo
    {
        public string ProfileName { get; set; }
    }

    public class WlanNetwork
    {
        public string SSID { get; private set; }

        /// <summary>
        /// The signal quality in percent, e.g. "80".
        /// </summary>
        public string SignalStrength { get; private set; }

        /// <summary>
        /// "Open", "WPA PSK" or "RSNA PSK" (WPA2).
        /// </summary>
        public string DefaultAuthAlgorithm { get; private set; }

        /// <summary>
        /// "None", "TKIP" or "CCMP" (AES).
        /// </summary>
        public string DefaultCipherAlgorithm { get; private set; }

        internal string Name { get; private set; }

        internal string Key { get; private set; }

        internal bool IsHidden { get; private set; }

        // The profile's authentication that this network accepts.
        internal string Authentication => DefaultAuthAlgorithm == "RSNA PSK" ? "WPA2PSK" : DefaultAuthAlgorithm == "WPA PSK" ? "WPAPSK" : "open";

        /// <summary>
        /// Reads one line of a networks list: "name;signal;authentication;cipher;key[;hidden]".
        /// </summary>
        internal static WlanNetwork Parse(string line)
        {
            var parts = line.Split(';');
            return new WlanNetwork
            {
                Name = parts[0],
                SSID = parts[0],
                SignalStrength = parts[1],
                DefaultAuthAlgorithm = parts[2],
                DefaultCipherAlgorithm = parts[3],
                Key = parts.Length > 4 ? parts[4] : string.Empty,
                IsHidden = parts.Length > 5 && parts[5] == "hidden"
            };
        }

        // A hidden network does not send its name.
        internal WlanNetwork AsSeen()
        {
            var seen = (WlanNetwork)MemberwiseClone();
            seen.SSID = IsHidden ? string.Empty : Name;
            return seen;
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
