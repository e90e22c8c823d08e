/*
 * Generic form of the delegate command binding. The routed event's parameter is cast with "as T"
 * before reaching either delegate, so a parameter of another type arrives as null instead of
 * throwing.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DelegateCommandBinding<T> : CommandBinding where T : class
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommandBinding(ICommand command, Action<T> execute, Func<T, bool> canExecute = null) : base(command)
        {
            this.execute = execute;
            this.canExecute = canExecute;

            Executed += ExecuteDelegate;

            if (canExecute != null)
            {
                // Without a predicate no handler is attached, and the CanExecute query routes as
                // usual.
                PreviewCanExecute += CanExecuteDelegate;
            }
        }

        private void ExecuteDelegate(object sender, ExecutedRoutedEventArgs e)
        {
            execute(e.Parameter as T);
        }

        private void CanExecuteDelegate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = canExecute(e.Parameter as T);
            // Handled ends routing, so no later handler overrides this answer.
            e.Handled = true;
        }
    }
}
