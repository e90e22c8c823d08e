/*
 * Runs a Task-returning action as an ICommand. The _running flag makes CanExecute false while the
 * action is awaited. The finally block clears the flag and asks WPF to re-query, so bound controls
 * become enabled again even when the action throws.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// A command that runs an asynchronous action while its condition holds; it cannot run again until the action has ended.
    /// </summary>
    public class AsyncDelegateCommand : ICommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;
        private bool _running;

        public AsyncDelegateCommand(Func<Task> execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => !_running && (_canExecute == null || _canExecute());

        /// <summary>
        /// In an async void method, an exception from the action is rethrown on the caller's
        /// context after the finally block.
        /// </summary>
        public async void Execute(object parameter)
        {
            // The flag is set before the first await, so CanExecute is false from the moment the
            // action starts.
            _running = true;
            try
            {
                await _execute();
            }
            finally
            {
                _running = false;
                // Without this, bound controls would stay disabled until WPF next re-queries on
                // its own.
                CommandManager.InvalidateRequerySuggested();
            }
        }
    }
}
