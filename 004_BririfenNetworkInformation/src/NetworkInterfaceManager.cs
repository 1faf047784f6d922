using Bririfen.NetworkInformation.Helpers;
using Bririfen.NetworkInformation.Native;
using System.Collections.Generic;
using System.Linq;

namespace Bririfen.NetworkInformation
{
    public static class NetworkInterfaceManager
    {
        //- Public methods

        /// <summary>
        /// Gets information about a <see cref="NetworkInterface"/>.
        /// </summary>
        public static NetworkInterfaceInformation GetNetworkInterfaceInformation(NetworkInterface networkInterface)
        {
            return NetworkInterfaceInformationHelper.GetNetworkInterfaceInformation(networkInterface);
        }


        /// <summary>
        /// Gets the network interface data stored in the user's computer.
        /// </summary>
        public static NetworkInterface[] GetNetworkInterfaces()
        {
            // Get the raw network devices data.
            List<NetworkInterface> networkInterfaces = SetupApiManagement.GetAllNetworkDevices();

            // Get the network interfaces data stored in the registry, and set the network interface properties according to the data.
            NetworkInterfacesRegistryHelper.SetNetworkInterfaceProperties(networkInterfaces);

            // The user may want only the ethernet and wireless adapters, because they are the ones with IP address, which can be preferable to identify the computer.
            NetworkInterfacesRegistryHelper.FilterOnlyTcpIpNetworkDevices(networkInterfaces);

            return networkInterfaces.ToArray();
        }

        /// <summary>
        /// Returns information if the system is in Airplane mode (system wide).
        /// </summary>
        public static bool IsAirplaneModeActivated()
        {
            return NetworkInterfacesRegistryHelper.GetIsAirplaneModeOn();
        }
    }
}
