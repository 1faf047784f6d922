/*
 * Builds a NetworkInterfaceInformation for one adapter by matching its NetConfigInstanceId,
 * ignoring case, against the Id of each .NET system network interface. A match sets IsActivated.
 * If the matched interface is also Up, IsConnected is set too. For a Wi-Fi adapter, the id is then
 * parsed as a GUID and the WLAN API is queried for signal strength. An adapter with no match keeps
 * the defaults: false, false and 0.
 */
using Bririfen.NetworkInformation.Exceptions;
using Bririfen.NetworkInformation.Native;
using System;
using System.Linq;

namespace Bririfen.NetworkInformation.Helpers
{
    internal static class NetworkInterfaceInformationHelper
    {
        public static NetworkInterfaceInformation GetNetworkInterfaceInformation(NetworkInterface networkInterface)
        {
            var returnValue = new NetworkInterfaceInformation();

            // Only the first match is used, and a missing match leaves returnValue untouched.
            var systemNetworkInterface = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(systemInterface => string.Equals(systemInterface.Id, networkInterface.NetConfigInstanceId, StringComparison.OrdinalIgnoreCase));

            if (systemNetworkInterface != null)
            {
                returnValue.IsActivated = true;

                if (systemNetworkInterface.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                {
                    returnValue.IsConnected = true;

                    if (networkInterface.IsWifi)
                    {
                        Guid netConfigInstanceId;
                        try
                        {
                            netConfigInstanceId = new Guid(networkInterface.NetConfigInstanceId);
                        }
                        catch (FormatException exception)
                        {
                            // A non-GUID id is rethrown as NetworkInformationCoreException, with
                            // the FormatException kept as the inner exception.
                            throw new NetworkInformationCoreException("Failed converting GUID from: '" + networkInterface.NetConfigInstanceId + "'", exception);
                        }

                        // WlanApiManagement reads RSSI in dBm and returns it converted to a
                        // percentage.
                        returnValue.SignalStrength = WlanApiManagement.GetWlanSignalStrength(netConfigInstanceId);
                    }
                }
            }

            return returnValue;
        }
    }
}
