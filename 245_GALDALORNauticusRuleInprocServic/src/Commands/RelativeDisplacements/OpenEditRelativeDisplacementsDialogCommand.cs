/*
 * Opens the edit dialog for relative displacements through an OpenDialogCommand. That command is
 * built by a factory which another component registers statically, and it is usable only if a
 * factory existed when this instance was constructed.
 */
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements
{
	public class OpenEditRelativeDisplacementsDialogCommand : ICommand
	{
		private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Shared by every instance. RegisterCommand replaces it, but instances built earlier keep
        /// the command they already made.
        /// </summary>
        private static Func<string, CrossSectionPart, OpenDialogCommand> _commandConstructor;
		private readonly OpenDialogCommand _command;
		public event EventHandler CanExecuteChanged = (a, e) => {};

		public OpenEditRelativeDisplacementsDialogCommand(string deflectionId, CrossSectionPart crossSectionPart, IEventAggregator eventAggregator)
		{
            _eventAggregator = eventAggregator;
            _command = _commandConstructor?.Invoke(deflectionId, crossSectionPart);
        }

        public static void RegisterCommand(Func<string, CrossSectionPart, OpenDialogCommand> commandConstructor)
        {
            _commandConstructor = commandConstructor;
        }

		public bool CanExecute(object parameter)
		{
			// False when no factory was registered, in which case Execute only clears the
			// selection.
			return _command != null;
        }

		public void Execute(object parameter)
		{
			_eventAggregator.Publish(new SelectedRelativeDisplacementChanged(null));
			_command?.OpenDialog(null);
		}
	}
}
