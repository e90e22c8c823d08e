/*
 * Adapts a WPF CommandBinding to plain delegates. The constructor always hooks Executed to run the
 * action. It hooks PreviewCanExecute only when a predicate is supplied, and that handler reports
 * the predicate's result.
 */
using System.Windows;
using System.Windows.Input;

// RelationalGenerator:IgnoreFile - Manually coded. No generation needed

namespace GALDALOR.Commons.Plugin.Container.Commands
{
    // RelationalGenerator:IgnoreFile - Manually coded. No generation needed

    public class DelegateCommandBinding : CommandBinding
    {
        private readonly System.Action execute;
        private readonly System.Func<bool> canExecute;

        public DelegateCommandBinding(ICommand command, System.Action execute, System.Func<bool> canExecute = null)
        : base(command)
        {
            this.execute = execute;
            this.canExecute = canExecute;

            this.Executed += this.ExecuteDelegate;
            if (canExecute != null)
                this.PreviewCanExecute += this.CanExecuteDelegate;
        }

        private void ExecuteDelegate(object sender, ExecutedRoutedEventArgs e)
        {
            this.execute();
        }

        private void CanExecuteDelegate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.canExecute();
            // Marking the preview event handled keeps later CanExecute handlers from overriding
            // the predicate's answer.
            e.Handled = true;
        }
    }
}
