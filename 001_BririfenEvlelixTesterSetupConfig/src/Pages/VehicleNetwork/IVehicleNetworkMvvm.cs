/*
 * Contract to initialise, import an untyped config, save, and export a TReturn result.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork
{
    public interface IVehicleNetworkMvvm<out TReturn>
    {
        TReturn Export();
        void Import(object config);
        void Init();
        void Save();
    }
}
