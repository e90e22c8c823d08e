/*
 * Turns an action and an optional condition into an ICommand. Bindings ask CanExecute, call
 * Execute and learn when to ask again through CommandManager.RequerySuggested, which WPF raises
 * for all commands at once, so the condition is re-evaluated often.
 */
namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action while its condition holds; WPF re-queries the condition.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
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
            // No condition means the command can always run; the parameter is ignored.
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            // Execute does not check the condition again before running the action.
            _execute();
        }
    }
}
