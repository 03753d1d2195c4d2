using System;
using System.Windows.Input;

namespace VideoSegmentPlayer.Utilities
{
    /// <summary>
    /// Runs the execute action when its condition allows. Bound buttons hear RaiseCanExecuteChanged
    /// and also every requery WPF suggests, so they follow the condition even where no code raises
    /// the change.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;
        event EventHandler _CanExecuteChanged;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                _CanExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _CanExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// A parameter that is not a T, such as the null WPF passes before CommandParameter is
        /// bound, is taken as default(T).
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter is T value ? value : default);
        }

        public void Execute(object parameter)
        {
            _execute(parameter is T value ? value : default);
        }

        public void RaiseCanExecuteChanged()
        {
            _CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : base(parameter => execute(), canExecute == null ? null : parameter => canExecute())
        {
        }
    }
}
