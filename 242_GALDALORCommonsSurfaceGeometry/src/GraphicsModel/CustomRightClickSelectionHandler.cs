/*
 * Opens a context menu on a single right click without changing the selection. The selection menu
 * is shown if the priority hit test finds anything, and the view menu is shown otherwise.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
	public class CustomRightClickSelectionHandler : ClickSelectionHandler
	{
		private readonly View3D view;

		public CustomRightClickSelectionHandler(View3D v)
		{
			view = v;
		}

		public override void Completed(IVisualizationView sender, ClickGestureHandler.Args args)
		{
			if (args.ClickCount == 1)
			{
				// This local shadows the field; this.view is the View3D that builds the menu,
				// which is then attached to the VisualizationView and opened.
				var view = sender as VisualizationView;
				if (view != null)
				{
					if (GraphicsModelHelpers.HitTestWithPriority(sender, args.Position, this.view).Type != HitTestResultType.None)
						this.view.AddAndShowSelectionContextMenu();
					else
						this.view.AddAndShowViewContextMenu();
					view.ContextMenu = this.view.ContextMenu;
					view.ContextMenu.IsOpen = true;
				}
			}
		}
	}
}
