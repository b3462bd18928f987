using System;
using System.Windows.Input;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Command that runs the action it was built with.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            if (execute == null)
            {
                // Fails at construction rather than on the first Execute.
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
        }

        /// <summary>
        /// Forwards to CommandManager.RequerySuggested, so WPF asks again on input changes.
        /// CanExecute is always true, so bound controls stay enabled.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
