/*
 * Adapts delegates to WPF's ICommand so that controls can bind to actions. Execute calls the given
 * action and CanExecute asks the optional predicate. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-checks whether the command is enabled on its own,
 * without an explicit raise.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RelayCommand : ICommand
    {
        #region Vars

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        #endregion

        #region Init

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Fails at construction rather than on first use.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            // With no predicate, the command is always enabled, whatever the parameter.
            return _canExecute == null ? true : _canExecute(parameters);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameters)
        {
            _execute(parameters);
        }
        #endregion
    }
}
