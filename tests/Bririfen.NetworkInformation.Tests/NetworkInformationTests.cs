using Bririfen.NetworkInformation.Helpers;
using Bririfen.NetworkInformation.Native;
using Bririfen.NetworkInformation.Native.Enums;
using Xunit;

namespace Bririfen.NetworkInformation.Tests
{
    public class NetworkInformationTests
    {
        [Theory]
        [InlineData(0, -100)]
        [InlineData(50, -75)]
        [InlineData(100, -50)]
        public void SignalStrength_ConvertsPercentAndDbmWithinBounds(int percent, int dbm)
        {
            Assert.Equal(dbm, SignalStrengthHelper.GetDbmFromPercent(percent));
            Assert.Equal(percent, SignalStrengthHelper.GetPercentFromDbm(dbm));
        }

        [Theory]
        [InlineData("first\0second\0\0garbage", false, "first, second")]
        [InlineData("first\0second\0\0garbage", true, "first")]
        [InlineData("\0\0", true, "")]
        public void MultiString_SplitsAtNullsAndStopsAtDoubleNull(string buffer, bool onlyFirst, string expected)
        {
            Assert.Equal(expected, SetupApiManagement.GetDeviceRegistryPropertyMultiString(true, DevicePropertyCode.HardwareId, buffer.ToCharArray(), onlyFirst));
        }

        [Fact]
        public void DeviceIdComparison_NeedsDevicePrefixAndIgnoresCase()
        {
            const string id = "{4D36E972-E325-11CE-BFC1-08002BE10318}";
            Assert.True(NetworkInterfacesRegistryHelper.CompareDeviceAndNetConfigInstanceIds(@"\Device\" + id.ToLowerInvariant(), id));
            Assert.False(NetworkInterfacesRegistryHelper.CompareDeviceAndNetConfigInstanceIds(id, id));
            Assert.False(NetworkInterfacesRegistryHelper.CompareDeviceAndNetConfigInstanceIds(" ", id));
        }
    }
}
