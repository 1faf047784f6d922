using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Validators
{
    public class SubnetRulesValidator : ISubnetRulesValidator
    {
        private static readonly ILog Logger = LogManager.GetLogger<SubnetRulesValidator>();
        private const string ClassCSubnetMask = "255.255.255.0";
        private readonly IVehicleNetworkService vehicleNetworkService;

        public SubnetRulesValidator(IVehicleNetworkService vehicleNetworkService)
        {
            this.vehicleNetworkService = vehicleNetworkService;
        }

        /// <summary>
        /// Generic check method for static ip addresses, to check both lan and proxy settings with rds.
        /// </summary>
        /// <returns></returns>
        public bool CheckCustomSubnetRules()
        {
            var usb2LanIpAddress = vehicleNetworkService.GetLanInterfaceSection().FullyQualifiedHostName;
            var rdsIpAddress = vehicleNetworkService.GetLanRdsSection();
            var usb2LanSubnetMask = vehicleNetworkService.GetLanInterfaceSection().SubnetMask;

            Logger.Trace($"Check custom subnet rules with usb2lan ip '{usb2LanIpAddress}', rds ip '{rdsIpAddress}' and subnetmask '{usb2LanSubnetMask}'.");
            if (string.IsNullOrEmpty(usb2LanIpAddress))
            {
                // don't check the addresses if usb2lan is not properly configured
                return true;
            }
            if (string.IsNullOrEmpty(rdsIpAddress) || !IPAddress.TryParse(rdsIpAddress, out var _))
            {
                return true;
            }
            if (!IsInSameClassCNetwork(usb2LanIpAddress, rdsIpAddress))
            {
                Logger.Info($"Usb2Lan adapter ip address '{usb2LanIpAddress}' and RDS ip address '{rdsIpAddress}' differ on the third octet.");
                return false;
            }
            if (!string.IsNullOrEmpty(usb2LanSubnetMask) && !IsInSameSubnet(usb2LanIpAddress, rdsIpAddress, usb2LanSubnetMask))
            {
                Logger.Info($"Usb2Lan adapter ip address '{usb2LanIpAddress}' and RDS ip address '{rdsIpAddress}' with subnetmask '{usb2LanSubnetMask}' are in different networks.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether a and b have the same high 24 bits address
        /// </summary>
        /// <param name="a">first ipaddress as string</param>
        /// <param name="b">second ipaddress as string</param>
        public bool IsInSameClassCNetwork(string a, string b)
        {
            return IsInSameSubnet(a, b, ClassCSubnetMask);
        }

        /// <summary>
        /// Checks whether ipaddress a and b are in the same subnet defined by the subnetmask applied to a
        /// </summary>
        /// <param name="a">first ipaddress as string</param>
        /// <param name="b">second ipaddress as string</param>
        /// <param name="subnetmask">the subnetmask to apply as string</param>
        public bool IsInSameSubnet(string a, string b, string subnetmask)
        {
            try
            {
                var ip1Bytes = IPAddress.Parse(a).GetAddressBytes();
                var range1MaskBytes = IPAddress.Parse(subnetmask).GetAddressBytes();
                var ip2Bytes = IPAddress.Parse(b).GetAddressBytes();
                for (var i = 0; i < 4; i++)
                {
                    if ((ip1Bytes[i] & range1MaskBytes[i]) != (ip2Bytes[i] & range1MaskBytes[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e) when (e is ArgumentNullException || e is FormatException || e is IndexOutOfRangeException)
            {
                return false;
            }
        }
    }
}
