/*
 * Data record for one adapter. SetupApiManagement fills Name and Description (both the friendly
 * name), DriverKey and HardwareId, and the helper reads IsWifi and NetConfigInstanceId.
 */
namespace Bririfen.NetworkInformation
{
    public class NetworkInterface
    {
        public string Description { get; set; }
        public string DriverKey { get; set; }
        public string HardwareId { get; set; }
        public bool IsWifi { get; set; }
        public string Name { get; set; }
        public string NetConfigInstanceId { get; set; }
    }
}
