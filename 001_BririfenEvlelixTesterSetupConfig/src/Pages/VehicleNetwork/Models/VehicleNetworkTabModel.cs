/*
 * The change notification shared by the LAN and proxy tabs of the vehicle network page. Any
 * notified change but the page's enabled state sets ConfigurationChanged; a tab clears it on its
 * next Init or Save.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models
{
    public abstract class VehicleNetworkTabModel : INotifyPropertyChanged
    {
        private bool _isVehicleNetworkPageEnabled;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ConfigurationChanged { get; protected set; }

        public bool IsVehicleNetworkPageEnabled
        {
            get => _isVehicleNetworkPageEnabled;
            protected set => SetField(ref _isVehicleNetworkPageEnabled, value);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (propertyName != nameof(IsVehicleNetworkPageEnabled))
            {
                ConfigurationChanged = true;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
