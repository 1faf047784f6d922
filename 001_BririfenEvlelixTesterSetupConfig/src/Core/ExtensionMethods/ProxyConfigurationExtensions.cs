/*
 * Flattens the nested Proxy section of a ProxyConfiguration into ProxySettings, mapping Address to
 * FullyQualifiedHostName. Null input returns default, and a non-null input must have Proxy set.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	internal static class ProxyConfigurationExtensions
	{
		public static ProxySettings ToProxySettings(this ProxyConfiguration input)
		{
			if (input is null)
			{
				return default;
			}
			else
			{
				return new ProxySettings
				{
					FullyQualifiedHostName = input.Proxy.Address,
					Password = input.Proxy.Password,
					Port = input.Proxy.Port,
					User = input.Proxy.UserName
				};
			}
		}
	}
}
