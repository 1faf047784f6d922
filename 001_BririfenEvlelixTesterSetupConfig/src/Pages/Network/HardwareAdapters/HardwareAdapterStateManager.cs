/*
 * Reports LAN and WLAN adapter states by looking up the configured interface ids among the
 * system's network interfaces. Each query is throttled by an interval read once from application
 * settings. Each adapter keeps its own timestamp, and within the interval the caller's previous
 * state comes back unchanged, so callers pass their last known state on every poll. Airplane mode
 * takes precedence over the WLAN interface status.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.HardwareAdapters
{
    internal class HardwareAdapterStateManager : IHardwareAdapterStateManager
    {
        private static readonly int NetworkAdapterTimeoutInMilliSeconds =
            Settings.Default.Network_Check_NetworkAdapter_Interval_MilliSeconds;

        private readonly INetworkApiWrapper networkApiWrapper;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first LAN query always reads the interfaces.
        /// </summary>
        private DateTime lastLanStateTimeStamp;

        private DateTime lastWlanStateTimeStamp;

        public HardwareAdapterStateManager(INetworkApiWrapper networkApiWrapper)
        {
            this.networkApiWrapper = networkApiWrapper;
        }

        public HardwareAdapterState GetLanAdapterState(HardwareAdapterState previousState,
            Interface.INetworkInterfaceManager networkInterfaceManager)
        {
            var state = previousState;

            // With an interval of 1000 ms, a call 400 ms after the last read returns previousState
            // without touching the interfaces.
            if (DateTime.Now.Subtract(lastLanStateTimeStamp).TotalMilliseconds < NetworkAdapterTimeoutInMilliSeconds)
            {
                return state;
            }

            // The timestamp is updated before the lookup, so the next read happens one interval
            // after this one even if the lookup throws.
            lastLanStateTimeStamp = DateTime.Now;

            var lan = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(adapter =>
                string.Equals(adapter.Id, networkInterfaceManager.LanConfigurationId, StringComparison.OrdinalIgnoreCase));


            // A missing interface or one that is Down counts as LanOff; every other operational
            // status, such as Testing or Dormant, counts as LanOn.
            state = (lan == null) || (lan.OperationalStatus == OperationalStatus.Down) ? HardwareAdapterState.LanOff : HardwareAdapterState.LanOn;

            return state;
        }

        public HardwareAdapterState GetWlanAdapterState(HardwareAdapterState previousState,
            Interface.INetworkInterfaceManager networkInterfaceManager)
        {
            var state = previousState;
            if (DateTime.Now.Subtract(lastWlanStateTimeStamp).TotalMilliseconds >= NetworkAdapterTimeoutInMilliSeconds)
            {
                lastWlanStateTimeStamp = DateTime.Now;

                state = networkApiWrapper.IsAirplaneModeActivated
                    ? HardwareAdapterState.FlightMode
                    : GetWlanAdapterStateFromNetworkInterface(previousState, networkInterfaceManager);
            }

            return state;
        }

        private HardwareAdapterState GetWlanAdapterStateFromNetworkInterface(HardwareAdapterState previousState,
            Interface.INetworkInterfaceManager networkInterfaceManager)
        {
            var state = previousState;
            var wlan = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(adapter =>
                string.Equals(adapter.Id, networkInterfaceManager.WlanConfigurationId, StringComparison.OrdinalIgnoreCase));
            // Up means connected and Down means switched on but not connected; any other status
            // keeps previousState.
            if (wlan == null)
            {
                state = HardwareAdapterState.WlanDisabled;
            }
            else if (wlan.OperationalStatus == OperationalStatus.Up)
            {
                state = HardwareAdapterState.WlanConnected;
            }
            else if (wlan.OperationalStatus == OperationalStatus.Down)
            {
                state = HardwareAdapterState.WlanOn;
            }

            return state;
        }
    }
}
