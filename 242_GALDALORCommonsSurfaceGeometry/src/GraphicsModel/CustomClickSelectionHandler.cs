/*
 * Turns left clicks in a 3D view into selection changes. Completed records each click's position,
 * count and modifier keys in fields. A single click is then delayed by the system double-click
 * time, while a double click is handled at once and the pending single click is dropped.
 * OnCompleted hit-tests the recorded position and sends the result to standard model selection,
 * legend handling or custom-provider selection. HandleSelection and GetSelectionModifier are
 * static, so the drag handler applies the same Set/Toggle rules. GetSelectedModels widens a click
 * to whole surfaces in combined mode or on a double click.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    public class CustomClickSelectionHandler : ClickSelectionHandler
    {
        /// <summary>
        /// Returns the system double-click interval in milliseconds, which is used as the delay
        /// before a single click is acted on.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetDoubleClickTime();

        private readonly View3D view;
        /// <summary>
        /// Created on the first single click and reused after that; while it is running, a later
        /// multi-click stops it and the pending single click is not processed.
        /// </summary>
        private DispatcherTimer _singleClickDelayTimer;
        /// <summary>
        /// These fields hold the most recent click, so when the timer fires, OnCompleted uses the
        /// values from the latest Completed call.
        /// </summary>
        private Point _clickArgsPosition;
        private int _clickArgsClickCount;
        private ModifierKeys _clickArgsModifiers;

        public CustomClickSelectionHandler(View3D v)
        {
            view = v;
        }

        /// <summary>
        /// Only Control on its own gives Toggle; no modifier, Control with Shift, or any other
        /// combination gives Set.
        /// </summary>
        public static SelectionModifier GetSelectionModifier(ModifierKeys modifiers)
        {
            if (modifiers == ModifierKeys.Control)
                return SelectionModifier.Toggle;

            return SelectionModifier.Set;
        }

        /// <summary>
        /// SelectionChangedEventArgs takes (added, removed). Set adds the hit models and removes
        /// the whole current selection. Add and Subtract touch only the given models. Toggle splits
        /// the models by their current selection state. A null view leaves everything unchanged.
        /// </summary>
        public static void HandleSelection(View3D view, IEnumerable<Model> models, IVisualizationView sender, SelectionModifier modifier)
        {
            if (view == null)
                return;

            switch (modifier)
            {
                case SelectionModifier.Set:
                    var selectionManager = sender.SelectionManager;
                    view.HandleSelectedModelsCollectionChanged(sender, new SelectionChangedEventArgs(models, selectionManager.GetSelectedModels()));
                    break;
                case SelectionModifier.Add:
                    view.HandleSelectedModelsCollectionChanged(sender, new SelectionChangedEventArgs(models, null));
                    break;
                case SelectionModifier.Subtract:
                    view.HandleSelectedModelsCollectionChanged(sender, new SelectionChangedEventArgs(null, models));
                    break;
                case SelectionModifier.Toggle:
                    // modelList1 collects unselected models to add and modelList2 collects
                    // selected ones to remove; clicking A (unselected) and B (selected) together
                    // selects A and deselects B.
                    List<Model> modelList1 = new List<Model>();
                    List<Model> modelList2 = new List<Model>();
                    foreach (var model in models)
                    {
                        if (!view.IsSelected(model))
                            modelList1.Add(model);
                        else
                            modelList2.Add(model);
                    }
                    view.HandleSelectedModelsCollectionChanged(sender,
                        new SelectionChangedEventArgs(modelList1, modelList2));
                    break;
            }
        }

        /// <summary>
        /// In a finite element view, publishes an empty Set to the custom hit-test subscriber so
        /// that its selection is cleared.
        /// </summary>
        private void ClearCustomSelectionIfNeeded()
        {
            if (view.IsFiniteElementView)
            {
                view.PublishCustomHitTestSelectionAction?.Invoke(Enumerable.Empty<object>(),
                    SelectionModifier.Set);
            }
        }

        private void OnCompleted(IVisualizationView sender)
		{
			// Uses the stored position rather than a parameter, because this call may come from
			// the timer after Completed has already returned.
			var hitTestResult = GraphicsModelHelpers.HitTestWithPriority(sender, _clickArgsPosition, view);

			switch (hitTestResult.Type)
			{
                case HitTestResultType.StandardModel:
                    ClearCustomSelectionIfNeeded();
                    HandleSelection(view, GetSelectedModels(hitTestResult.Model, _clickArgsClickCount), sender, GetSelectionModifier(_clickArgsModifiers));
					break;
                case HitTestResultType.LegendModel:
                    view.HandleClickOnLegend(hitTestResult.Model);
					break;
                case HitTestResultType.CustomProviderObject:
                    // Custom provider objects are published with the same Set/Toggle modifier and
                    // do not go through HandleSelection.
                    view.PublishCustomHitTestSelectionAction?.Invoke(new[] { hitTestResult.CustomObject }, GetSelectionModifier(_clickArgsModifiers));
                    break;
                case HitTestResultType.None:
                    // With Ctrl held, clicking empty space keeps the standard selection; the
                    // custom selection is still cleared below either way.
                    if (_clickArgsModifiers != ModifierKeys.Control)
                    {
                        HandleSelection(view, new List<Model>(), sender, SelectionModifier.Set);
                    }
                    ClearCustomSelectionIfNeeded();
                    break;
			}
		}

        public override void Completed(IVisualizationView sender, ClickGestureHandler.Args args)
        {
            _clickArgsPosition = new Point(args.Position.X, args.Position.Y);
            _clickArgsClickCount = args.ClickCount;
            _clickArgsModifiers = args.Modifiers;

            // A ClickCount of 1 is deferred. Any higher count stops the timer, so the earlier
            // single click is never processed, and the multi-click is handled right away.
            if (args.ClickCount == 1)
            {
                if (_singleClickDelayTimer == null)
                {
                    _singleClickDelayTimer = new DispatcherTimer
                    {
                        Interval = System.TimeSpan.FromMilliseconds(GetDoubleClickTime())
                    };
                    // The handler is attached only once, when the timer is created, so it always
                    // passes the sender from that first call. Stopping the timer first makes each
                    // delay fire only once.
                    _singleClickDelayTimer.Tick += (obj, en) =>
                    {
                        _singleClickDelayTimer.Stop();
                        OnCompleted(sender);
                    };
                }
                _singleClickDelayTimer.Start();
            }
            else
            {
                if (_singleClickDelayTimer != null)
                {
                    _singleClickDelayTimer.Stop();
                }

                OnCompleted(sender);
            }
        }

        /// <summary>
        /// Returns just the clicked model unless combined surface mode is active or the click is a
        /// double click, and face mode is off; in that case it tries to expand the selection to a
        /// whole surface.
        /// </summary>
        private List<Model> GetSelectedModels(Model model, int clickCount)
        {
			if (model == null)
                return new List<Model>();

            if (view.IsCombinedSurfaceModeActive || clickCount == 2)
            {
				if (!view.IsFaceModeActive)
				{
					var targetPrimitive = model.Parent as Primitive3D;
					if (targetPrimitive != null)
					{
                        // If the group is a combined surface, the user can select nested faces.
						if (targetPrimitive.Tag is SurfaceTag && targetPrimitive.IsPartOfCombined(out var fillModeObjects))
						{
							// Collects every mesh model under the view root whose parent
							// primitive's SurfaceTag belongs to one of the combined objects. The
							// result is returned even when empty, with no fallback to the clicked
							// model.
							var allModels = View3D.GetMeshModels(view.Root);
							var models = new List<Model>();
							foreach (var obj in fillModeObjects)
							{
								foreach (var meshModel in allModels)
								{
									if (meshModel.Parent is Primitive3D meshModelParent &&
									meshModelParent.Tag is SurfaceTag surfaceTag &&
									surfaceTag.Parent == obj)
									{
										models.Add(meshModel);
									}
								}
							}
							return models;
						}
						// Otherwise expands to related primitives that are both selectable and
						// visible. If none qualify, or the list is null, it falls through to the
						// clicked model alone.
						var primitives = targetPrimitive.GetRelatedPrimitives();
						var filteredModels = primitives?.Where(a => a.IsSelectable && a.IsVisible);
						if (filteredModels?.Count() > 0)
						{
							var models = new List<Model>();
							foreach (var primitive in filteredModels)
							{
								models.Add(primitive);
							}
							return models;
						}
					}
				}
			}

			return new List<Model> { model };
        }
    }
}
