/*
 * Command binding that forwards routed command events to plain delegates. Executed calls the
 * action. Only when a predicate is given is PreviewCanExecute answered by it.
 */
using System;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DelegateCommandBinding : CommandBinding
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommandBinding(ICommand command, Action execute, Func<bool> canExecute = null) : base(command)
        {
            this.execute = execute;
            this.canExecute = canExecute;

            Executed += ExecuteDelegate;

            if (canExecute != null)
            {
                PreviewCanExecute += CanExecuteDelegate;
            }
        }

        private void ExecuteDelegate(object sender, ExecutedRoutedEventArgs e)
        {
            execute();
        }

        private void CanExecuteDelegate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = canExecute();
            // Marking the query handled stops its routing here, so the predicate's answer is
            // final.
            e.Handled = true;
        }
    }
}
