using System;
using System.Windows.Input;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm
{
    /// <summary>
    /// Command that runs an action; it asks again whether it can run whenever WPF requeries
    /// (CommandManager.InvalidateRequerySuggested).
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

        public void Execute(object parameter) => execute();
    }

    /// <summary>
    /// Command that runs an action with the command parameter, converted to T where needed (an
    /// enum given by name in XAML, for example).
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter == null || parameter is T)
            {
                execute(parameter is T value ? value : default);
            }
            else if (typeof(T).IsEnum)
            {
                execute((T)Enum.Parse(typeof(T), parameter.ToString()));
            }
            else
            {
                execute((T)Convert.ChangeType(parameter, typeof(T)));
            }
        }
    }
}
