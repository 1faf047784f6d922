/*
 * Finds network adapters by hardware id through the Windows device setup API and the registry, and
 * reads an adapter's IPv4 address. A hardware id prefix picks the PCI or USB device set. The first
 * present device whose first hardware id starts with the given id has its software registry key
 * read for the NetCfgInstanceId GUID. That GUID, wrapped in braces, matches the Id of a .NET
 * network interface, whose unicast addresses give the IPv4 address.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Handles;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Structs;
using Enumerations = Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class HardwareDetector : IHardwareDetector
    {
        private static readonly string _netCfgInstanceIdRegistryName = "NetCfgInstanceId";
        private static readonly ILog Logger = LogManager.GetLogger<HardwareDetector>();

        public IPAddress GetIpv4AddressForAdapterByNetCfgIntefaceId(Guid? guid)
        {
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            // A GUID formats as hyphenated hex digits without braces, so braces are added here; a
            // null GUID becomes "{}".
            var guidString = string.Format("{{{0}}}", guid);
            var networkInterface =
                networkInterfaces.FirstOrDefault(
                    i => i.Id.Equals(guidString, StringComparison.InvariantCultureIgnoreCase));
            if (networkInterface == null)
            {
                return null;
            }

            var ipProperties = networkInterface.GetIPProperties();
            if (ipProperties == null)
            {
                return null;
            }

            var ipUnicastInformationCollection = ipProperties.UnicastAddresses;
            if (ipUnicastInformationCollection == null)
            {
                return null;
            }

            // Only the first IPv4 unicast address is returned; an adapter with only IPv6 addresses
            // yields null.
            return ipUnicastInformationCollection.FirstOrDefault(u =>
                    u.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                ?.Address;
        }

        public Guid? GetNetCfgIntefaceIdFromHardwareId(string hardwareId)
        {
            Logger.Trace($"GetNetCfgIntefaceIdFromHardwareId called with '{hardwareId}'");

            if (hardwareId == null)
            {
                return null;
            }

            // The using block disposes the device set handle on every return path, including the
            // early returns inside the loop.
            using (var deviceInformationSet = GetDeviceInformationSetHandle(hardwareId))
            {
                if (deviceInformationSet.IsInvalid)
                {
                    return null;
                }

                var hasMoreData = true;
                uint index = 0;
                // cbSize carries the marshalled size of the struct, which the native enumeration
                // expects the caller to set.
                var devinfoData = new DeviceInstance
                {
                    cbSize = (uint)Marshal.SizeOf<DeviceInstance>()
                };
                // Devices are visited by index from 0 until enumeration reports no item at that
                // index.
                while (hasMoreData)
                {
                    hasMoreData = SetupApiWrapper.EnumerateDeviceInformationSet(deviceInformationSet.DangerousGetHandle(),
                        index, ref devinfoData);
                    if (!hasMoreData)
                    {
                        break;
                    }

                    uint propRegDataType = 0;
                    uint propBufferSize = 0;

                    // querying for buffer size to create buffer.
                    SetupApiWrapper.GetDeviceProperty(deviceInformationSet.DangerousGetHandle(), ref devinfoData,
                        Enumerations.DeviceRegistryProperty.HardwareId, ref propRegDataType, IntPtr.Zero, 0, ref propBufferSize);
                    // The buffer is sized from the size reported by the first call and freed at
                    // the end of each iteration.
                    using (var buffer = LocalAllocHandle.Alloc(propBufferSize))
                    {
                        SetupApiWrapper.GetDeviceProperty(deviceInformationSet.DangerousGetHandle(), ref devinfoData,
                            Enumerations.DeviceRegistryProperty.HardwareId, ref propRegDataType, buffer.DangerousGetHandle(), buffer.Size,
                            ref propBufferSize);

                        // Only the first string in the buffer is compared, and StartsWith uses the
                        // current culture; the first device that matches ends the search, whatever
                        // the outcome of the registry read.
                        if (Marshal.PtrToStringAuto(buffer.DangerousGetHandle())?.StartsWith(hardwareId) == true)
                        {
                            using (var registryKeyHandle = new DeviceRegistryKeyHandle(
                                SetupApiWrapper.OpenRegistryKeyOfDevice(deviceInformationSet.DangerousGetHandle(), ref devinfoData,
                                    Enumerations.DeviceInformationConfiguration.Global, 0, Enumerations.DeviceRegistryKeyType.Software,
                                    Enumerations.RegistrySecurityAccess.Read)))
                            {
                                if (registryKeyHandle.IsInvalid)
                                {
                                    Logger.Trace("Registry key handle is invalid");
                                    return null;
                                }

                                // The value is read into a 1024-character buffer whose capacity is
                                // passed in as the available size.
                                var netCfgInstanceId = new System.Text.StringBuilder(1024);
                                uint bufferSize = (uint)netCfgInstanceId.Capacity;
                                var result = AdvApiWrapper.QueryRegistryValue(registryKeyHandle.DangerousGetHandle(),
                                    _netCfgInstanceIdRegistryName, 0, out var registryValueType, netCfgInstanceId,
                                    ref bufferSize);

                                // Any non-zero status, such as a missing value, gives null.
                                if (result != 0)
                                {
                                    Logger.Trace($"Query registry key faild with code '{result}'.");
                                    return null;
                                }

                                // The registry text must be a GUID in a form Guid accepts,
                                // otherwise this constructor throws a FormatException.
                                return new Guid(netCfgInstanceId.ToString());
                            }
                        }
                    }

                    index++;
                }

                return null;
            }
        }

        private DeviceInformationSetHandle GetDeviceInformationSetHandle(string hardwareId)
        {
            string enumerator = "USB";
            // Ids starting with "PCI" in any case use the PCI enumerator; all others, including
            // USB ids, use USB.
            if (hardwareId?.StartsWith("PCI", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                enumerator = "PCI";
            }

            // Only devices currently present are included, across all device classes.
            return new DeviceInformationSetHandle(SetupApiWrapper.GetDeviceInformationSet(IntPtr.Zero, enumerator, IntPtr.Zero,
                Enumerations.GetDeviceInformationSetFlags.Present | Enumerations.GetDeviceInformationSetFlags.AllClasses));
        }
    }
}
