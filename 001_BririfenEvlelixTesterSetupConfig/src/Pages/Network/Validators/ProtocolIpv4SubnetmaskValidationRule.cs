namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;

    /// <summary>
    ///     Represents a validation rule to check the subnetmask setting value.
    /// </summary>
    public class ProtocolIpv4SubnetmaskValidationRule : ValidationRule, IValidatonRule
    {
        #region Constants

        private const string SubnetMaskWithAllMax = "255.255.255.255";

        #endregion

        #region Public methods

        /// <summary>
        ///     Validates the specified <paramref name="binarySubnetmask"/>.
        /// </summary>
        /// <param name="binarySubnetmask">
        ///     The subnetmask in binary format.
        /// </param>
        /// <returns>
        ///     A <see cref="ValidationResult"/> containing the result of the check.
        /// </returns>
        public static ValidationResult ValidateIpv4Subnetmask(string binarySubnetmask)
        {
            bool isInLeadingOnes = true;

            char[] binarySubnetmaskChars = binarySubnetmask.ToCharArray();
            foreach (char character in binarySubnetmaskChars)
            {
                if (isInLeadingOnes == true)
                {
                    if (character == '0')
                    {
                        isInLeadingOnes = false;
                    }
                    else if (character != '1')
                    {
                        return new ValidationResult(
                            false,
                            Resources.Network_Validation_Hint_Invalid_Ipv4_SubnetMask);
                    }
                }
                else
                {
                    if (character != '0')
                    {
                        return new ValidationResult(
                            false,
                            Resources.Network_Validation_Hint_Invalid_Ipv4_SubnetMask);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>
        ///     When derived in a class, performs validation checks on a <paramref name="value"/>.
        /// </summary>
        /// <param name="value">
        ///     The value from the binding target to check.
        /// </param>
        /// <param name="cultureInfo">
        ///     The culture to use in this rule.
        /// </param>
        /// <returns>
        ///     A <see cref="ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string data = value as string;
            if (string.IsNullOrWhiteSpace(data))
            {
                return new ValidationResult(
                    false,
                    string.Empty);
            }

            if (data.Equals(ProtocolIpv4SubnetmaskValidationRule.SubnetMaskWithAllMax)
                || data.IsValidIpv4() == false)
            {
                return new ValidationResult(
                    false,
                    Resources.Network_Validation_Hint_Invalid_Ipv4_SubnetMask);
            }

            string binaryData = BinaryIpHelper.GetBinaryIpv4(data);
            if (string.IsNullOrEmpty(binaryData))
            {
                return new ValidationResult(
                    false,
                    Resources.Network_Validation_Hint_Invalid_Ipv4_SubnetMask);
            }

            return ValidateIpv4Subnetmask(binaryData);
        }

        #endregion
    }
}
