/*
 * Creates vehicle-network InterfaceSettings objects, returning a new instance with default
 * property values on each call.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories
{
    public class InterfaceSettingsFactory : IInterfaceSettingsFactory
    {
        #region Methods

        public InterfaceSettings Create() => new InterfaceSettings();

        #endregion
    }
}
