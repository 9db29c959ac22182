/*
 * ICommand that delegates to the two supplied functions; a null canExecute means the command can
 * always run.
 */
using System;
using System.Windows.Input;

namespace patientcount.Resources
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so WPF rechecks CanExecute on its own
        /// triggers such as input and focus changes. RaiseCanExecuteChanged forces such a recheck.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        public bool CanExecute(object parameter)
        {
            return (_canExecute == null) ? true : _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
