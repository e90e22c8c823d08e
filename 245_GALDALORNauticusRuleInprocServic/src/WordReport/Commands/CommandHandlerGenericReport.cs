/*
 * Wraps an action and a predicate as a WPF command whose enabled state is re-evaluated on every
 * CanExecute call, with the parameter ignored.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    internal class CommandHandlerGenericReport : ICommand
    {
        private readonly Action _action;
        private readonly Func<bool> _canExecute;

        public event EventHandler CanExecuteChanged
        {
            // Handlers are forwarded to CommandManager.RequerySuggested, so WPF itself prompts
            // re-queries of the predicate instead of this class raising the event.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public CommandHandlerGenericReport(Action action, Func<bool> canExecute)
        {
            _action = action;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute();
        }

        public void Execute(object parameter)
        {
            _action();
        }
    }
}
