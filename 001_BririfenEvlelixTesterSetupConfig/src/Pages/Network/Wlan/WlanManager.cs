/*
 * Keeps a bound list of nearby wireless networks current and drives connection attempts by working
 * through a queue of candidate profiles. The refresh timer and native wireless notifications both
 * lead to StartUpdatingWlanList. It rescans when the last scan is too old, rebuilds the list
 * through GetWlanList and applies the result on the UI dispatcher. The connect methods fill
 * connectingNetworkQueue and call ConnectToNextQueuedNetwork, which records the running candidate
 * as ConnectionAttemptNetwork. Each later refresh checks that candidate in GetWlanList: it tries
 * the next candidate on failure, or saves the profile and raises ConnectionEstablished on success.
 * The queue, the attempt network, the key cache and the busy flags are shared by the timer thread,
 * the notification callback and outside callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Timers;
using System.Windows;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Extensions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;
using WlanNative;
using WlanInterface = WlanNative.WlanInterface;
using WlanNetwork = Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types.WlanNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    /// <summary>
    /// Timer and notification refreshes run off the UI thread, so the bound list is changed only
    /// through the dispatcher, and the busy flags are checked and set under locker.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Disposable members are disposed in the Dispose method which is called by the OnDeactivated method of the parent page.")]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "The manager has a lot of things to do and its own interface as well, hence the necessity of a lot of couplings to other types.")]
    public class WlanManager : IWlanManager, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WlanManager));
        /// <summary>
        /// Minimum gap in milliseconds between handled notifications, and the window in which
        /// ConnectionAttemptNetwork refuses to be set to null; for example, two notifications 400
        /// ms apart cause only one refresh.
        /// </summary>
        private const int DefaultNetworkSearchDelay = 1000;
        /// <summary>
        /// Both state strings are compared ordinally with InterfaceState, so the case must match
        /// exactly.
        /// </summary>
        private const string WlanConnectedStateString = "Connected";
        private const string WlanDisconnectedStateString = "Disconnected";
        private readonly IConfigAssistServiceHelper configAssistServiceHelper;
        private readonly string configId;
        private readonly Timer refreshNetworkTimer;
        private readonly IWlanServiceHelper wlanServiceHelper;
        /// <summary>
        /// Holds the last key used for each decoded SSID; the ConnectionAttemptNetwork setter fills
        /// it, and the list build copies the key back onto the connected entry, so that entry keeps
        /// its key across refreshes; a later attempt with a new key replaces the stored one.
        /// </summary>
        private readonly Dictionary<string, SecureString> knownKeywords = new Dictionary<string, SecureString>();
        /// <summary>
        /// Makes the check and set of isTryingToConnect and isGettingWlanList atomic against the
        /// other refresh and connect paths.
        /// </summary>
        private readonly object locker = new object();
        private readonly bool searchAdHocNetworks = Settings.Default.Network_Wlan_Search_AdHoc;
        private readonly bool searchHiddenNetworks = Settings.Default.Network_Wlan_Search_Hidden;
        /// <summary>
        /// While the interface reports one of these states, an attempt counts as still running; any
        /// other state ends it on the next refresh.
        /// </summary>
        private readonly string[] wlanConnectingStateStrings = { "Authenticating", "Associating" };
        /// <summary>
        /// These count as still running only while isStateDisconnectingAccepted is set, i.e. just
        /// after this manager disconnected an interface that was not yet Disconnected.
        /// </summary>
        private readonly string[] wlanDisconnectingStateStrings = { "Disconnecting", "Disconnected" };
        /// <summary>
        /// wlanPollTime is the timer interval in milliseconds; multiplied by this value it gives
        /// the maximum scan age, e.g. 2000 ms times 5 means a new scan at most every 10 s.
        /// </summary>
        private readonly int wlanPollRepeats = Settings.Default.Network_Wlan_Poll_Repeats;
        private readonly int wlanPollTime = Settings.Default.Network_Wlan_Poll_Time;
        /// <summary>
        /// Candidate being connected right now; null when no attempt is running. Access goes
        /// through the property so the key cache and the delay window stay in step.
        /// </summary>
        private WlanNetwork connectionAttemptNetwork;
        private bool disposedValue;
        /// <summary>
        /// Checked by the timer and notification handlers; it starts true even though the timer
        /// starts disabled.
        /// </summary>
        private bool isAnyRefreshOn;
        private bool isGettingWlanList;
        private bool isStateDisconnectingAccepted;
        private bool isTryingToConnect;
        /// <summary>
        /// Candidates still to try, first entry next; each connect method replaces it, and success
        /// empties it.
        /// </summary>
        private List<WlanNetwork> connectingNetworkQueue = new List<WlanNetwork>();
        /// <summary>
        /// Lets the ConnectionAttemptNetwork setter ignore null within DefaultNetworkSearchDelay of
        /// the last accepted set.
        /// </summary>
        private DateTime lastConnectionAttemptNetworkSetTime = DateTime.MinValue;
        private DateTime lastReceivedNotificationDate = DateTime.MinValue;
        private DateTime lastWlanScanTime = DateTime.MinValue;
        /// <summary>
        /// Hidden networks seen in the last list build; while non-empty, one hidden placeholder
        /// entry is appended to the displayed list.
        /// </summary>
        private List<WlanNetwork> listOfHiddenNetworks = new List<WlanNetwork>();

        public WlanManager(
            string wlanConfigId,
            IConfigAssistServiceHelper configAssistServiceHelper,
            IWlanServiceHelper wlanServiceHelper)
        {
            this.configAssistServiceHelper = configAssistServiceHelper;
            // Surrounding braces are stripped, so "{id}" and "id" give the same configId; a null
            // id stays null and makes ExportWlanProfiles return an empty list.
            configId = wlanConfigId?.Trim('{', '}');
            isAnyRefreshOn = true;

            // Created disabled; SetRefreshOn or the notification handler starts it, and AutoReset
            // makes it fire every wlanPollTime ms from then on.
            refreshNetworkTimer = new Timer { AutoReset = true, Enabled = false, Interval = wlanPollTime };
            refreshNetworkTimer.Elapsed += OnRefreshNetworkTimerElapsed;

            this.wlanServiceHelper = wlanServiceHelper;
            // When the service is not running no notifications arrive, so refreshes can only come
            // from the timer.
            if (this.wlanServiceHelper.IsWlanServiceRunning)
            {
                WlanNativeHelper.RegisterForNotifications(OnWlanNativeNotificationReceived);
            }
            else
            {
                Logger.Error(
                    "Could not register for WLAN notifications because the WLAN service is not running.");
            }
        }

        public BindingList<WlanNetwork> WlanNetworks { get; } = new BindingList<WlanNetwork>();

        /// <summary>
        /// Looked up again on every read, which is why methods that use it more than once copy it
        /// into a local. It returns null when the service is down or no interface matches configId.
        /// </summary>
        public WlanInterface WlanInterface
        {
            get
            {
                if (!wlanServiceHelper.IsWlanServiceRunning)
                {
                    Logger.Error("Could not get the WlanInterface because the WLAN service is not running.");
                    return null;
                }

                try
                {
                    return WlanNativeHelper.GetWlanInterface(configId);
                }
                catch (NetworkException exception)
                {
                    Logger.Warn($"No WlanInterface with the configId '{configId}' was found. Returning null.");
                    Logger.Debug("StackTrace:" + Environment.NewLine + exception.StackTrace);
                    return null;
                }
            }
        }

        private WlanNetwork ConnectionAttemptNetwork
        {
            get => connectionAttemptNetwork;
            set
            {
                // A non-null value is always stored, but null is ignored within
                // DefaultNetworkSearchDelay of the last set: a set at t=0 followed by null at
                // t=600 ms leaves the attempt in place, while null at t=1200 ms clears it.
                if (value != null
                    || DateTime.Now.Subtract(lastConnectionAttemptNetworkSetTime) > TimeSpan.FromMilliseconds(
                        DefaultNetworkSearchDelay))
                {
                    connectionAttemptNetwork = value;

                    if (connectionAttemptNetwork != null
                        && !string.IsNullOrEmpty(connectionAttemptNetwork.DecodedSsid)
                        && !SecureStringHelper.IsNullOrEmpty(connectionAttemptNetwork.Key))
                    {
                        // Remembers the key so the connected entry in the list still has it after
                        // the attempt has been cleared.
                        knownKeywords[connectionAttemptNetwork.DecodedSsid] = connectionAttemptNetwork.Key;
                    }

                    lastConnectionAttemptNetworkSetTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// ConnectionEstablished is raised after the profile has been saved,
        /// ConnectionNotEstablished only once the queue is used up; both run on the thread that
        /// called GetWlanList, usually the timer or notification thread.
        /// </summary>
        public event EventHandler<WlanManagerEventArgs> ConnectionEstablished;
        public event EventHandler<WlanManagerEventArgs> ConnectionNotEstablished;

        public void AddWlanNetworkToSystem(WlanNetwork wlan)
        {
            // KeyType is derived from the key before the XML is built so the saved profile carries
            // it. The XML is built before the service check, so a bad profile throws
            // NetworkException even when the service is down.
            wlan.KeyType = WlanProfileHelper.WlanKeyTypeFromKey(wlan.Key);
            var wlanXmlString = CreateWlanXmlStringFromWlanNetwork(wlan);

            if (wlanServiceHelper.IsWlanServiceRunning)
            {
                WlanNativeHelper.AddWlanProfileToSystem(wlan.DecodedSsid, wlanXmlString, WlanInterface);
            }
            else
            {
                Logger.Error("Could not add WlanProfile to system because the WLAN service is not running.");
            }
        }

        public void ClearConnectionAttemptNetwork()
        {
            // Bypasses the setter's delay check and clears the attempt at once; the queue and the
            // key cache are left as they are.
            connectionAttemptNetwork = null;
            lastConnectionAttemptNetworkSetTime = DateTime.Now;
        }

        public void ConnectToHiddenNetwork(string ssid, SecureString key)
        {
            // A hidden network's security cannot be read from a scan, so one base entry is copied
            // with each security and encryption pairing below.
            var hiddenNetwork = new WlanNetwork
                                {
                                    IsHidden = true,
                                    Key = key,
                                    DecodedSsid = ssid,
                                    WlanSsid = WlanNetwork.EncodeWlanSsid(ssid),
                                    HexSsid = string.Empty,
                                    SignalStrength = WlanSignalStrength.Strong,
                                    SignalStrengthBuffer = new List<int> { 100 }
                                };
            // Candidates are tried in this order: WPA2 with AES, WPA1 with TKIP, WPA1 with AES,
            // WPA2 with TKIP.
            connectingNetworkQueue = new List<WlanNetwork>
                                     {
                                         new WlanNetwork(hiddenNetwork)
                                         {
                                             Security = WlanSecurity.WPA2,
                                             Encryption = WlanEncryption.AES
                                         }, // WPA2
                                         new WlanNetwork(hiddenNetwork)
                                         {
                                             Security = WlanSecurity.WPA,
                                             Encryption = WlanEncryption.TKIP
                                         }, // WPA1
                                         new WlanNetwork(hiddenNetwork)
                                         {
                                             Security = WlanSecurity.WPA,
                                             Encryption = WlanEncryption.AES
                                         }, // WPA1 Alt.
                                         new WlanNetwork(hiddenNetwork)
                                         {
                                             Security = WlanSecurity.WPA2,
                                             Encryption = WlanEncryption.TKIP
                                         } // WPA2 Alt.
                                     };
            // Doubles the queue to eight: after the four pairings, each one is tried again with
            // WlanSsid set to the plain SSID.
            AddAlternativeVersionsToQueue();
            Logger.Info("ConnectToHiddenNetwork - ConnectToSelectedNetwork: Initial Connect command.");
            ConnectToNextQueuedNetwork();
        }

        public void ConnectToManuallySetNetwork(WlanNetwork wlanSettings)
        {
            // One candidate plus its plain-SSID variant, so at most two attempts.
            connectingNetworkQueue = new List<WlanNetwork> { wlanSettings };
            AddAlternativeVersionsToQueue();
            Logger.Info("ConnectToNextQueuedNetwork - ConnectToManuallySetNetwork: Initial Connect command.");
            ConnectToNextQueuedNetwork();
        }

        public void ConnectToSelectedNetwork(WlanNetwork wlanSettings)
        {
            // A single candidate with no variants, so one failed attempt raises
            // ConnectionNotEstablished on the next refresh that sees it has ended.
            connectingNetworkQueue = new List<WlanNetwork> { wlanSettings };
            Logger.Info("ConnectToNextQueuedNetwork - ConnectToSelectedNetwork: Initial Connect command.");
            ConnectToNextQueuedNetwork();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public List<ConfigNetworkWlanProfile> ExportWlanProfiles()
        {
            Guid wlanConfigId;
            // A configId that is null or not a Guid gives an empty list instead of an exception.
            return Guid.TryParse(configId, out wlanConfigId)
                       ? WlanProfileConfigHelper.ExportWlanProfiles(configAssistServiceHelper, wlanConfigId)
                       : new List<ConfigNetworkWlanProfile>();
        }

        public WlanNetwork GetCurrentConnectedWlanNetwork()
        {
            // When not connected, a freshly constructed WlanNetwork is returned, so callers
            // comparing against it match nothing real.
            var currentWlanNetwork = new WlanNetwork();
            if (GetIsConnected())
            {
                var wlanInterface = WlanInterface;
                var currentWlanProfileName = wlanInterface.CurrentConnectedProfile;
                var wlanProfileNames = WlanNativeHelper.GetWlanProfiles(wlanInterface);
                var currentProfileXml = string.Empty;
                foreach (var wlanProfileName in wlanProfileNames)
                {
                    // The stored profile must match the connected profile name exactly by ordinal
                    // comparison; if none matches, only DecodedSsid is filled, taken from the
                    // profile name.
                    if (!wlanProfileName.ProfileName.Equals(currentWlanProfileName, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    currentProfileXml = wlanInterface.GetProfile(wlanProfileName);
                    break;
                }

                if (!string.IsNullOrEmpty(currentProfileXml))
                {
                    currentWlanNetwork = WlanProfileHelper.WlanNetworkFromProfile(currentProfileXml);
                }
                else
                {
                    currentWlanNetwork.DecodedSsid = currentWlanProfileName;
                }
            }

            return currentWlanNetwork;
        }

        public bool GetIsConnected()
        {
            // Seeing Connected also ends the post-disconnect window, so Disconnecting and
            // Disconnected stop counting as still running. A null interface yields false.
            if (WlanInterface?.InterfaceState.Equals(WlanConnectedStateString, StringComparison.Ordinal) ?? false)
            {
                isStateDisconnectingAccepted = false;
                return true;
            }

            return false;
        }

        public List<WlanNetwork> GetWlanList()
        {
            var wlanList = new List<WlanNetwork>();
            var availableNetworks = GetAvailableNetworks();
            // With no scan results the attempt is not judged and the hidden list keeps its old
            // value, so a failure is reported only once networks are visible again.
            if (!availableNetworks.Any())
            {
                return wlanList;
            }

            // True while the interface reports a connecting state, or a disconnecting one right
            // after this manager disconnected; false means the attempt has ended, whatever its
            // outcome.
            var isConnecting = CheckConnectingAttempt();
            var connectedWlanNetwork = GetCurrentConnectedWlanNetwork();
            if (ConnectionAttemptNetwork != null)
            {
                if (!isConnecting)
                {
                    // A copy is taken before clearing. The clear is ignored if the attempt was set
                    // less than DefaultNetworkSearchDelay ago.
                    var connectingNetwork = new WlanNetwork(connectionAttemptNetwork);
                    ConnectionAttemptNetwork = null;
                    // case: current connection is not disconnected, e.g. when switching between networks.
                    var hasAttemptFailed = !connectingNetwork.Equals(connectedWlanNetwork)
                                         && !connectingNetwork.DecodedSsid.Equals(
                                             connectedWlanNetwork.DecodedSsid,
                                             StringComparison.Ordinal);
                    if (hasAttemptFailed)
                    {
                        connectingNetwork.State = WlanConnectionState.Disconnected;
                        // With candidates left, the next one is started and its Connecting entry
                        // is shown; ConnectionAttemptNetwork now refers to that new candidate.
                        if (connectingNetworkQueue.Count > 0)
                        {
                            Logger.Info(
                                "ConnectToNextQueuedNetwork - GetWlanList: Connect failed, try next queued network.");
                            ConnectToNextQueuedNetwork();
                            if (ConnectionAttemptNetwork != null)
                            {
                                wlanList.Add(ConnectionAttemptNetwork);
                            }
                        }
                        else
                        {
                            Logger.Info("Connection attempt failed. No WLANs left in Network Queue.");
                            // Only the final failure raises the event, carrying the network with
                            // State NotConnected.
                            FireConnectionEstablishedEvent(connectingNetwork, false);
                        }
                    }
                    else
                    {
                        // The remaining candidates are dropped so later refreshes do not retry,
                        // and the working profile is saved before listeners are told.
                        connectingNetworkQueue = new List<WlanNetwork>();
                        AddWlanNetworkToSystem(connectingNetwork);
                        FireConnectionEstablishedEvent(connectingNetwork, true);
                    }
                }
                else
                {
                    wlanList.Add(ConnectionAttemptNetwork);
                }
            }

            // Scan results come after the attempt entry, so a scanned network equal to it is
            // skipped by the Contains check and the Connecting entry is what is shown.
            AddNetworksToNewNetworksList(ref wlanList, availableNetworks, connectedWlanNetwork);
            return WlanListHelper.SortWlanNetworkList(wlanList);
        }

        public void ImportWlanProfiles(List<ConfigNetworkWlanProfile> wlanProfiles)
        {
            WlanProfileConfigHelper.ImportWlanProfiles(WlanInterface, wlanProfiles);
        }

        public void SetRefreshOn(bool isOn)
        {
            if (isOn)
            {
                // Turning refresh on starts a scan first, so the next refresh works on fresh
                // results; turning it off stops the timer and makes both handlers ignore later
                // events.
                ScanForNetworks();
            }

            SetRefreshTimerOn(isOn);
            isAnyRefreshOn = isOn;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the timer is released; repeated calls do nothing once disposedValue is set.
            if (!disposedValue)
            {
                if (disposing)
                {
                    refreshNetworkTimer?.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// For each queued candidate, a copy whose WlanSsid is replaced by the decoded SSID is
        /// appended. The count is read before the loop, so only original entries are copied: [A, B]
        /// becomes [A, B, A', B'], tried in that order. Null entries are skipped.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "This code is needed when Hidden Network is used and a reconnect attempt to it is done.")]
        private void AddAlternativeVersionsToQueue()
        {
            var queuedNetworkCount = connectingNetworkQueue.Count;
            for (var i = 0; i < queuedNetworkCount; i++)
            {
                var queuedNetwork = connectingNetworkQueue[i];
                if (queuedNetwork != null)
                {
                    var plainSsidVariant = new WlanNetwork(queuedNetwork) { WlanSsid = queuedNetwork.DecodedSsid };
                    connectingNetworkQueue.Add(plainSsidVariant);
                }
            }
        }

        private void AddNetworksToNewNetworksList(
            ref List<WlanNetwork> newWlanNetworkList,
            List<WlanNative.WlanNetwork> availableNetworkList,
            WlanNetwork connectedWlanNetwork)
        {
            // Hidden entries are deduplicated into listOfHiddenNetworks and are not shown one by
            // one; entries whose Security is NonWlanSecurity are dropped.
            var hiddenNetworkList = new List<WlanNetwork>();
            foreach (var network in availableNetworkList)
            {
                var wlanNetwork = network.Convert();
                if (wlanNetwork.IsHidden)
                {
                    if (!hiddenNetworkList.Any(wlan => wlan.Equals(wlanNetwork)))
                    {
                        hiddenNetworkList.Add(wlanNetwork);
                    }
                }
                else if (wlanNetwork.Security != WlanSecurity.None
                         && !newWlanNetworkList.Contains(wlanNetwork))
                {
                    // An entry matching the connected network by equality or by SSID is marked
                    // Connected and gets its remembered key back.
                    if (wlanNetwork.Equals(connectedWlanNetwork)
                        || wlanNetwork.DecodedSsid.Equals(connectedWlanNetwork.DecodedSsid, StringComparison.Ordinal))
                    {
                        wlanNetwork.State = WlanConnectionState.Connected;
                        if (knownKeywords.ContainsKey(wlanNetwork.DecodedSsid))
                        {
                            wlanNetwork.Key = knownKeywords[wlanNetwork.DecodedSsid];
                        }
                    }
                    else
                    {
                        wlanNetwork.State = WlanConnectionState.Disconnected;
                    }

                    newWlanNetworkList.Add(wlanNetwork);
                }
            }

            // Replaced on every build, so the hidden placeholder disappears once no hidden network
            // is seen.
            listOfHiddenNetworks = hiddenNetworkList;
        }

        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "It is hard to reduce the complexity in this method.")]
        private bool CheckConnectingAttempt()
        {
            // A null interface gives a null state, which matches no string, so the method returns
            // false.
            var interfaceState = WlanInterface?.InterfaceState;

            if (isStateDisconnectingAccepted)
            {
                foreach (var state in wlanDisconnectingStateStrings)
                {
                    if (string.Equals(interfaceState, state, StringComparison.Ordinal))
                    {
                        return true;
                    }
                }
            }

            foreach (var state in wlanConnectingStateStrings)
            {
                if (string.Equals(interfaceState, state, StringComparison.Ordinal))
                {
                    // Reaching a connecting state ends the post-disconnect window; later
                    // disconnecting states then mean the attempt failed.
                    isStateDisconnectingAccepted = false;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes the first queued candidate, disconnects, builds its profile XML, records it as the
        /// attempt and connects. The outcome is judged later, in GetWlanList.
        /// </summary>
        private void ConnectToNextQueuedNetwork()
        {
            var wlanInterface = WlanInterface;
            // Only one connect runs at a time: a caller arriving while another is busy returns and
            // its candidate stays queued. A missing interface empties the queue so nothing
            // retries.
            lock (locker)
            {
                if (wlanInterface == null)
                {
                    Logger.Warn("Failed to connect to a Wireless Network. The WlanInterface was not found.");
                    connectingNetworkQueue.Clear();
                    isTryingToConnect = false;
                    return;
                }

                if (isTryingToConnect)
                {
                    return;
                }

                isTryingToConnect = true;
            }

            try
            {
                // The disconnect happens even when the queue turns out to be empty.
                wlanInterface.Disconnect();

                if (connectingNetworkQueue.Count == 0)
                {
                    Logger.Info("Failed to connect to a Wireless Network. The Network Queue is empty.");
                    return;
                }

                var wlanNetwork = connectingNetworkQueue.First();
                connectingNetworkQueue.RemoveAt(0);

                Logger.Info(
                    $"Connecting to WLAN: {wlanNetwork.WlanSsid}, {wlanNetwork.Security} - {wlanNetwork.Encryption}");

                // If the interface is not yet Disconnected, its disconnecting states are accepted
                // for now, so the next refresh does not mistake them for a failed attempt.
                if (!wlanInterface.InterfaceState.Equals(WlanDisconnectedStateString, StringComparison.Ordinal))
                {
                    isStateDisconnectingAccepted = true;
                }

                wlanNetwork.KeyType = WlanProfileHelper.WlanKeyTypeFromKey(wlanNetwork.Key);

                var wlanXmlString = CreateWlanXmlStringFromWlanNetwork(wlanNetwork);

                wlanNetwork.State = WlanConnectionState.Connecting;
                // Setting the attempt here also stores its key and restarts the delay window
                // before the connect call.
                ConnectionAttemptNetwork = wlanNetwork;

                wlanInterface.Connect(wlanXmlString);
            }
            catch (COMException exception)
            {
                Logger.Error("Error while connecting to WLAN Network. Cause: '" + exception.Message + "'");
                Logger.Debug("StackTrace:" + Environment.NewLine + exception.StackTrace);
            }
            finally
            {
                // Always cleared so a thrown exception cannot block later attempts.
                isTryingToConnect = false;
            }
        }

        /// <summary>
        /// Only ArgumentException is wrapped, becoming a NetworkException with localized text and
        /// an error code; other exceptions pass through unchanged.
        /// </summary>
        private string CreateWlanXmlStringFromWlanNetwork(WlanNetwork wlan)
        {
            try
            {
                return WlanProfileHelper.CreateWlanProfileXmlString(wlan);
            }
            catch (ArgumentException exception)
            {
                throw new NetworkException(
                    Localization.Resources.Common_Error,
                    Localization.Resources.Network_Error_Wlan_Profile_InvalidArgument,
                    string.Empty,
                    ErrorCode.Network_Wlan_Profile_InvalidArgument,
                    exception);
            }
        }

        private void FireConnectionEstablishedEvent(WlanNetwork wlanNetwork, bool isEstablished)
        {
            // Handlers run synchronously on the calling thread before this method returns.
            var eventArgs = new WlanManagerEventArgs { WlanNetwork = wlanNetwork };
            if (isEstablished)
            {
                ConnectionEstablished?.Invoke(this, eventArgs);
            }
            else
            {
                ConnectionNotEstablished?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// A null interface or a COM failure yields an empty list instead of an exception.
        /// </summary>
        private List<WlanNative.WlanNetwork> GetAvailableNetworks()
        {
            var availableNetworks = new List<WlanNative.WlanNetwork>();
            try
            {
                availableNetworks = WlanInterface?.GetAvailableNetworks(
                                        searchAdHocNetworks,
                                        searchHiddenNetworks) ?? availableNetworks;
            }
            catch (COMException exception)
            {
                Logger.Error(
                    "Cannot get available WLAN Networks, because no WLAN devices were found. Cause: '" + exception.Message + "'");
                Logger.Debug("StackTrace:" + Environment.NewLine + exception.StackTrace);
            }

            return availableNetworks;
        }

        private List<WlanNetwork> GetUpdatedWlanList()
        {
            // The fresh list is merged with the bound one. listOfHiddenNetworks is read after
            // GetWlanList has rebuilt it in this same statement.
            var updatedWlanList = WlanListHelper.GetUpdatedWlanList(WlanNetworks, GetWlanList(), GetIsConnected());
            if (listOfHiddenNetworks.Any())
            {
                updatedWlanList.Add(WlanNetwork.GetHiddenNetwork());
            }

            return updatedWlanList;
        }

        private void OnRefreshNetworkTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so this refresh may overlap one started by a
            // notification; the busy flag keeps only one of them going.
            if (isAnyRefreshOn)
            {
                StartUpdatingWlanList();
            }
        }

        private void OnWlanNativeNotificationReceived(
            ValueType interfaceGuid,
            string source,
            int code,
            int bufferSize,
            IntPtr buffer)
        {
            // The notification's own arguments are not used; any notification is just a trigger
            // for a refresh.
            if (!isAnyRefreshOn)
            {
                return;
            }

            // Throttled to one refresh per DefaultNetworkSearchDelay. The timer is stopped and
            // restarted around the refresh, so the next tick comes a full wlanPollTime later;
            // since isAnyRefreshOn starts true, this also starts a timer that was never started.
            if (DateTime.Now.Subtract(lastReceivedNotificationDate) > TimeSpan.FromMilliseconds(
                    DefaultNetworkSearchDelay))
            {
                SetRefreshTimerOn(false);
                StartUpdatingWlanList();
                SetRefreshTimerOn(true);
                // Taken after the refresh, so the gap is measured from when the refresh ended.
                lastReceivedNotificationDate = DateTime.Now;
            }
        }

        private void ScanForNetworks()
        {
            try
            {
                // With a null interface nothing is scanned, but the time is still recorded; after
                // a COM failure it is not, so the next refresh tries again.
                WlanInterface?.ScanForNetworks();
                lastWlanScanTime = DateTime.Now;
            }
            catch (COMException exception)
            {
                Logger.Error(
                    "Cannot scan for WLAN Networks, because no WLAN devices were found. Cause: '" + exception.Message + "'");
                Logger.Debug("StackTrace:" + Environment.NewLine + exception.StackTrace);
            }
        }

        private void SetRefreshTimerOn(bool isOn)
        {
            if (isOn)
            {
                refreshNetworkTimer.Enabled = true;
                refreshNetworkTimer.Start();
            }
            else
            {
                // Stop keeps the interval, so a later Start resumes with the same timing.
                refreshNetworkTimer.Stop();
            }
        }

        private void StartUpdatingWlanList()
        {
            // The scan is requested before the busy check, so an overlapping refresh can still
            // trigger one; its results show up in a later refresh.
            if (DateTime.Now.Subtract(lastWlanScanTime)
                > TimeSpan.FromMilliseconds(wlanPollTime * wlanPollRepeats))
            {
                ScanForNetworks();
            }

            lock (locker)
            {
                if (isGettingWlanList)
                {
                    return;
                }

                isGettingWlanList = true;
            }

            try
            {
                var updatedWlanList = GetUpdatedWlanList();

                // Invoke blocks until the list has been applied on the UI thread; without an
                // Application the list is built but never applied.
                Application.Current?.Dispatcher?.Invoke(
                    () => { WlanListHelper.ApplyWlanList(WlanNetworks, updatedWlanList); });
            }
            finally
            {
                // Reset in finally so a failure while building or applying does not block later
                // refreshes.
                isGettingWlanList = false;
            }
        }
    }

    /// <summary>
    /// The default constructor sets a non-null WlanNetwork, so handlers can read it without a null
    /// check unless a caller sets it to null.
    /// </summary>
    public class WlanManagerEventArgs : EventArgs
    {
        public WlanManagerEventArgs()
        {
            WlanNetwork = new WlanNetwork();
        }

        public WlanNetwork WlanNetwork { get; set; }
    }
}
