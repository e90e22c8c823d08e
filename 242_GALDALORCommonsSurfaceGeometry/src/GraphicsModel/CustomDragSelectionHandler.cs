/*
 * Applies rubber-band selection when a drag ends. It hit-tests the dragged rectangle with a mode
 * chosen from the selection mode and the drag direction. The distinct, visible hit models are
 * passed to the click handler's shared HandleSelection with the same Ctrl-toggle rule.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
	public class CustomDragSelectionHandler : RectangleSelectionHandler
	{
		private readonly View3D view;
		
		public CustomDragSelectionHandler(View3D v)
		{
			view = v;
		}

		public override void Completed(IVisualizationView sender, DragGestureHandler.Args args)
		{
			// Hidden before the size check, so the rectangle also disappears when a zero-width or
			// zero-height drag returns early.
			sender.HideRectangle();

			if (SelectionRectangle.Width == 0 || SelectionRectangle.Height == 0)
			{
				return;
			}

			SelectionModifier modifier = CustomClickSelectionHandler.GetSelectionModifier(args.Modifiers);

			HitTestOptions hitTestOptions = new HitTestOptions
			{
				RectangleHitMode = GetHitMode(SelectionMode, Start, End)
			};

			IEnumerable<OBBEBEX.One.Graphics.HitTestResult> hitTestResults = sender.HitTest(SelectionRectangle, hitTestOptions);
			var models = hitTestResults.ToArray();

			var hitTestResultModels = models.Select(hit => hit.Model).Distinct().Where(model => model.IsVisible).ToArray();

			CustomClickSelectionHandler.HandleSelection(view, hitTestResultModels, sender, modifier);
		}
	}
}
