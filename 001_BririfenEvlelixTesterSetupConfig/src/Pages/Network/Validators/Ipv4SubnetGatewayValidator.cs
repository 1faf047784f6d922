namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

    /// <summary>
    ///     Provides methods to validate the Ipv4 subnetmask in combination with gateway settings.
    /// </summary>
    public static class Ipv4SubnetGatewayValidator
    {
        #region Constants & Statics

        private const char BinaryOneChar = '1';

        private const char BinaryZeroChar = '0';

        private const int Ipv4MaxSubnetPrefixLength = 32;

        #endregion

        #region Public methods

        /// <summary>
        ///     Validates the specified Ipv4 <paramref name="ipSettings"/> and returns a <see cref="ValidationResult"/>
        ///     containing the status of the check and an error message if <see cref="ValidationResult.IsValid"/> is false.
        /// </summary>
        /// <param name="ipSettings">
        ///     The value to be validated.
        /// </param>
        /// <returns>
        ///     A <see cref="ValidationResult"/> containing the result of the check.
        /// </returns>
        public static ValidationResult ValidateIpv4Ipv6Settings(SettingsIpv4Ipv6 ipSettings)
        {
            ValidationResult result;
            if (ipSettings.Protocol == InternetProtocol.Ipv4)
            {
                result = ValidateIpv4Settings(ipSettings.Ipv4);
            }
            else
            {
                result = new ValidationResult(false, Resources.Network_Validation_Error_Ip_InvalidProtocol);
            }

            return result;
        }

        #endregion

        #region Private methods

        private static ValidationResult ValidateBinaryIpv4Settings(
            SettingsIp ipSettings,
            string binaryIp,
            string binarySubnetmask)
        {
            ValidationResult result = ValidationResult.ValidResult;
            string binaryGateway = BinaryIpHelper.GetBinaryIpv4(ipSettings.Gateway);
            int lastSignificantBitOfSubnetmask = binarySubnetmask.IndexOf(BinaryZeroChar);
            if (lastSignificantBitOfSubnetmask < 0)
            {
                lastSignificantBitOfSubnetmask = Ipv4MaxSubnetPrefixLength;
            }

            string binaryNetworkId = binaryIp.Substring(0, System.Math.Min(lastSignificantBitOfSubnetmask, binaryIp.Length));
            var networkAddress = new System.Text.StringBuilder(binaryNetworkId);
            var broadcastAddress = new System.Text.StringBuilder(binaryNetworkId);
            for (int indexBits = 0; indexBits < (Ipv4MaxSubnetPrefixLength - lastSignificantBitOfSubnetmask); indexBits++)
            {
                networkAddress.Append(BinaryZeroChar);
                broadcastAddress.Append(BinaryOneChar);
            }

            // controls whether the ip address and the network id are equal
            if (binaryIp.Equals(networkAddress.ToString(), System.StringComparison.Ordinal))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Ip_IpAndNetworkIdAreEqual);
            }

            // controls whether the ip address and the broadcast address are equal
            else if (binaryIp.Equals(broadcastAddress.ToString(), System.StringComparison.Ordinal))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Ip_IpAndBroadcastIdAreEqual);
            }

            // controls whether the ip address and the gateway are equal
            else if (binaryIp.Equals(binaryGateway, System.StringComparison.Ordinal))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Ip_IpAndGatewayAreEqual);
            }

            // controls whether the gateway is in the same subnet as the ip address
            else if ((string.IsNullOrEmpty(binaryGateway) == false) && (!binaryGateway.StartsWith(binaryNetworkId)))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Ip_IpAndGatewayNotInSameSubnet);
            }

            return result;
        }

        private static ValidationResult ValidateIpv4Settings(SettingsIp ipSettings)
        {
            ValidationResult result = ValidationResult.ValidResult;
            string binaryIp = BinaryIpHelper.GetBinaryIpv4(ipSettings.Ip);
            string binarySubnetmask = BinaryIpHelper.GetBinaryIpv4(ipSettings.Subnetmask);

            // controls if address and subnetmask are both empty
            if (string.IsNullOrEmpty(binaryIp) && string.IsNullOrEmpty(binarySubnetmask))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Empty_Ipv4_Ip
                    + System.Environment.NewLine
                    + Resources.Network_Validation_Error_Empty_Ipv4_Subnetmask);
            }

            // controls if address is empty
            else if (string.IsNullOrEmpty(binaryIp))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Empty_Ipv4_Ip);
            }

            // controls if subnetmask is empty
            else if (string.IsNullOrEmpty(binarySubnetmask))
            {
                result = new ValidationResult(
                    false,
                    Resources.Network_Validation_Error_Empty_Ipv4_Subnetmask);
            }

            if (result.IsValid)
            {
                result = ValidateBinaryIpv4Settings(ipSettings, binaryIp, binarySubnetmask);
            }

            return result;
        }

        #endregion
    }
}
