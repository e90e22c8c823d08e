// Stand-in for the Frazer-Nash WPF utilities (FrazerNash.Utilities.Wpf), which can't be had here:
// a command that runs the given action with the command parameter; it can always execute.
using System;
using System.Windows.Input;

namespace FrazerNash.Utilities.Wpf.Commands
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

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
            execute(parameter);
        }
    }
}
