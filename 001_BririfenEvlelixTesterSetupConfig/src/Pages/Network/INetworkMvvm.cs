/*
 * Declares a network view model with Init and Save, an Import that takes an untyped config object,
 * and an Export that returns TReturn, made covariant by out.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network
{
    public interface INetworkMvvm<out TReturn>
    {
        TReturn Export();

        void Import(object config);

        void Init();

        void Save();
    }
}
