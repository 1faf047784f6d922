/*
 * Builds the list of WLAN networks the page shows: a fresh scan merged with the shown list (each
 * network's signal averaged over its recent scans), sorted with the connected network on top,
 * then by signal and name, and applied to the bound list in one change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Wlan
{
    internal static class WlanListHelper
    {
        public static List<WlanNetwork> SortWlanNetworkList(List<WlanNetwork> wlanNetworks)
        {
            return wlanNetworks
                .OrderByDescending(network => network.State == WlanConnectionState.Connected || network.State == WlanConnectionState.Connecting)
                .ThenByDescending(network => network.SignalStrength)
                .ThenBy(network => network.DecodedSsid, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// A network already shown keeps its earlier signal values, so its strength is the average of
        /// the last scans; while nothing is connected, no network is shown as connected.
        /// </summary>
        public static List<WlanNetwork> GetUpdatedWlanList(BindingList<WlanNetwork> shownNetworks, List<WlanNetwork> scannedNetworks, bool isConnected)
        {
            foreach (var network in scannedNetworks)
            {
                var shownNetwork = shownNetworks.FirstOrDefault(shown => shown.Equals(network));
                if (shownNetwork != null)
                {
                    network.SignalStrengthBuffer.InsertRange(0, shownNetwork.SignalStrengthBuffer);
                    network.SetSignalStregthFromBuffer();
                }

                if (!isConnected && network.State == WlanConnectionState.Connected)
                {
                    network.State = WlanConnectionState.Disconnected;
                }
            }

            return SortWlanNetworkList(scannedNetworks);
        }

        public static void ApplyWlanList(BindingList<WlanNetwork> shownNetworks, List<WlanNetwork> updatedNetworks)
        {
            shownNetworks.RaiseListChangedEvents = false;
            shownNetworks.Clear();
            foreach (var network in updatedNetworks)
            {
                shownNetworks.Add(network);
            }

            shownNetworks.RaiseListChangedEvents = true;
            shownNetworks.ResetBindings();
        }
    }
}
