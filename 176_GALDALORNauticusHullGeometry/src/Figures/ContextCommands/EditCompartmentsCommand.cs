/*
 * Context-menu entry titled Edit that delegates to the global EditCompartments command, taking its
 * enabled state from that command's CanExecute and showing a busy cursor before running it.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	public class EditCompartmentsCommand : CompartmentsCommandBase
	{
		public override string DisplayTitle { get { return "Edit"; } }

		public override bool IsEnabled(ContextMenuContext context)
		{
			return GlobalCommands.EditCompartments.CanExecute(null, null);
		}

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			MouseCursor.SetBusyState();
			GlobalCommands.EditCompartments.Execute(null, null);
		}
	}
}
