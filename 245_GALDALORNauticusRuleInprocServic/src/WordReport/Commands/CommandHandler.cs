/*
 * Wraps a parameterless action as a WPF command whose enabled state is fixed at construction; both
 * members ignore their parameter.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    internal class CommandHandler : ICommand
    {
        private readonly Action _action;
        private readonly bool _canExecute;
        /// <summary>
        /// Nothing in this class raises the event, and the empty delegate lets it be invoked
        /// without a null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        public CommandHandler(Action action, bool canExecute)
        {
            _action = action;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            _action();
        }
    }
}
