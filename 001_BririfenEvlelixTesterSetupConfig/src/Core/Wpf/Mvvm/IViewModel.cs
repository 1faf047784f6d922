/*
 * Declares a view model that wraps a typed Model and raises change notifications; Model is hidden
 * from property browsers and from data binding.
 */
using System.ComponentModel;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm
{
    public interface IViewModel<TModel> : IViewModel, INotifyPropertyChanged
    {
        [Browsable(false)]
        [Bindable(false)]
        TModel Model { get; set; }
    }
}
