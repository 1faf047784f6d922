/*
 * Creates vehicle-network ProxySettings objects, returning a new instance with default property
 * values on each call.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories
{
    public class ProxySettingsFactory : IProxySettingsFactory
    {
        #region Methods

        public ProxySettings Create() => new ProxySettings();

        #endregion
    }
}
