using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Commands
{
    /// <summary>
    /// A command that runs a parameterless action; without a canExecute function it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <summary>Whether the action may run (the command takes no parameter).</summary>
        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        /// <summary>Runs the action (the command takes no parameter).</summary>
        public void Execute()
        {
            _execute();
        }

        /// <summary>
        /// Asks the commands to be queried again, so bound controls update their enabled state.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
