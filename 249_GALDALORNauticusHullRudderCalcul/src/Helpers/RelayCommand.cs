/*
 * Adapts delegates to WPF's ICommand: Execute runs the required action, and CanExecute asks the
 * optional predicate, reporting true when none was given.
 */
#pragma warning disable S1199 // Nested block of code
using System;
using System.Windows.Input;
#pragma warning restore S1199 // Nested block of code

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
	public class RelayCommand : ICommand
	{
		private readonly Action<object> _execute;
		private readonly Predicate<object> _canExecute;

		public RelayCommand(Action<object> execute)
			: this(execute, null)
		{
		}

		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
			// Rejected here so that Execute never has to check for a missing action.
			if (execute == null)
				throw new ArgumentNullException("execute");
			_execute = execute;
			_canExecute = canExecute;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public bool CanExecute(object parameters)
		{
			return _canExecute == null ? true : _canExecute(parameters);
		}

		public event EventHandler CanExecuteChanged
		{
			// Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
			// own input events.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameters)
		{
			_execute(parameters);
		}
	}
}
