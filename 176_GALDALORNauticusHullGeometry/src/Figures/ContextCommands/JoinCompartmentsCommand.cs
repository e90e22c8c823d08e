/*
 * Context-menu entry titled Join that delegates both its enabled state and its action to the
 * global JoinCompartments command, passing null arguments.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	public class JoinCompartmentsCommand : CompartmentsCommandBase
	{
		public override string DisplayTitle { get { return "Join"; } }

		public override bool IsEnabled(ContextMenuContext context)
		{
			return GlobalCommands.JoinCompartments.CanExecute(null, null);
		}

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			GlobalCommands.JoinCompartments.Execute(null, null);
		}
	}
}
