using System;
using System.Windows.Input;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.CustomControls.MessageBox
{
    /// <summary>
    /// View model of <see cref="StartKeyManualMessageBox"/>: save closes the box and hands the
    /// entered key to the save action, cancel only closes it.
    /// </summary>
    public class StartKeyManualViewModel : ViewModel
    {
        private string messageBoxComment;
        private string startKeyString;

        public StartKeyManualViewModel(Action<string> save)
        {
            SaveCommand = new RelayCommand<MessageBoxControl>(messageBox =>
            {
                messageBox.RequestClose();
                save(StartKeyString);
            });
            CancelCommand = new RelayCommand<MessageBoxControl>(messageBox => messageBox.RequestClose());
        }

        public ICommand CancelCommand { get; }

        public string MessageBoxComment
        {
            get => messageBoxComment;
            set
            {
                messageBoxComment = value;
                OnPropertyChanged(nameof(MessageBoxComment));
            }
        }

        public ICommand SaveCommand { get; }

        public string StartKeyString
        {
            get => startKeyString;
            set
            {
                startKeyString = value;
                OnPropertyChanged(nameof(StartKeyString));
            }
        }
    }
}
