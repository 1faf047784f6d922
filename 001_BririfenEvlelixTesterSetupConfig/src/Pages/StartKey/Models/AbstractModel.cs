/*
 * Gives derived models a NotifyModelChanged method that raises PropertyChanged with the given
 * property name, so bound screens refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models
{
    public abstract class AbstractModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyModelChanged(string propertyName)
        {
            // With no subscribers, the null-conditional call raises nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
