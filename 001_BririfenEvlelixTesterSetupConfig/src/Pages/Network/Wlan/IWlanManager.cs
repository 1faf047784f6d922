using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    public interface IWlanManager : IDisposable
    {
        BindingList<WlanNetwork> WlanNetworks { get; }

        /// <summary>
        /// Adds a wlan as a profile for a connection to system.
        /// the profile will be generated temporally
        /// and will be added/deleted by implementation of IDisposable interface
        /// </summary>
        void AddWlanNetworkToSystem(WlanNetwork wlan);
        void ClearConnectionAttemptNetwork();
        
        /// <summary>
        /// Connect to new hidden network
        /// </summary>
        void ConnectToHiddenNetwork(string ssid, SecureString key);

        /// <summary>
        /// Connect to manually entered network.
        /// will be called if an available wlan network cannot be selected
        /// </summary>
        /// <param name="wlanSettings"> setting of a wlan to connect</param>
        void ConnectToManuallySetNetwork(WlanNetwork wlanSettings);

        /// <summary>
        /// Connect to wlan Network which selected by setting-tool
        /// </summary>
        /// <param name="wlanSettings">setting of a connection</param>
        void ConnectToSelectedNetwork(WlanNetwork wlanSettings);

        List<ConfigNetworkWlanProfile> ExportWlanProfiles();
        
        /// <summary>
        /// get information about connected wlan Network.
        /// return null if there is no network connected
        /// </summary>
        WlanNetwork GetCurrentConnectedWlanNetwork();

        bool GetIsConnected();

        List<WlanNetwork> GetWlanList();

        void ImportWlanProfiles(List<ConfigNetworkWlanProfile> wlanProfiles);
        void SetRefreshOn(bool isOn);
        event EventHandler<WlanManagerEventArgs> ConnectionEstablished;
        event EventHandler<WlanManagerEventArgs> ConnectionNotEstablished;
    }
}
