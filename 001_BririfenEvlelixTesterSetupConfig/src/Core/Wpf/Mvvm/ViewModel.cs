using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bound properties.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged, IViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Base of the view models that present a model.
    /// </summary>
    public class ViewModel<TModel> : ViewModel, IViewModel<TModel>
    {
        public ViewModel(TModel model)
        {
            Model = model;
        }

        [Browsable(false)]
        [Bindable(false)]
        public TModel Model { get; set; }
    }
}
