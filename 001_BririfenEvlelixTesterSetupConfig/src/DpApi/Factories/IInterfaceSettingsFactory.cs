/*
 * Declares a parameterless factory that produces an InterfaceSettings object for the vehicle
 * network.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects.VehicleNetwork;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories
{
    public interface IInterfaceSettingsFactory
    {
        InterfaceSettings Create();
    }
}
