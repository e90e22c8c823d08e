/*
 * Context-menu command that stores the single selected node in a static field and then runs the
 * global EditNodeCoordinates command.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	public class EditNodeCoordiantesCommand : ContextCommandBase
	{
		/// <summary>
		/// Static, so shared across instances; it keeps the node from the most recent Execute.
		/// </summary>
		public static UVNode SelectedNode;

		public override string DisplayTitle { get { return "Edit node coordinates"; } }

		public override bool IsVisible(ContextMenuContext context)
		{
			// Shown only for exactly one selected node, and hidden when the view is both a cross
			// section and the global model.
			return context.IsSingleNodeSelected && (!context.IsCrossSection || !context.IsGlobalModel);
		}

		public override bool IsEnabled(ContextMenuContext context)
		{
			return context.IsSingleNodeSelected && (!context.IsCrossSection || !context.IsGlobalModel);
		}

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			SelectedNode = context.SelectedNode;
			GlobalCommands.EditNodeCoordinates.Execute(null);
		}
	}
}
