/*
 * Drives hover feedback in the 3D view. Each Delta hit-tests the cursor with priority, records the
 * hovered custom provider object or model, and resets any earlier hover when the target changes.
 * Three dispatcher timers then chain: after 80 ms the highlight timer applies the hover style and
 * starts the 600 ms tooltip timer, which shows the tooltip and starts the 5000 ms vanish timer
 * that hides it. Reset stops all timers, removes hover styles and hides the tooltip. The gesture
 * recognizer calls SuspendHovering and IgnoreModel, and Delta reads View without a null check, so
 * View has to be set first.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    public class CustomMouseHoverHandler : DragGestureHandler
    {
        public SurfaceGeometry.ViewModels.View3D View { get; set; }

        public bool IsMouseHoveringForModelEnabled { get; set; }

        /// <summary>
        /// Model currently highlighted or waiting to be highlighted; set in Delta and cleared in
        /// Reset.
        /// </summary>
        private Model _mouseOverModel = null;
        /// <summary>
        /// Custom provider object currently hovered; it is used instead of _mouseOverModel when set
        /// and the view is a finite element view with a root.
        /// </summary>
        private object _mouseOverHitTestProviderObject = null;
        /// <summary>
        /// Set by IgnoreModel; while a hit resolves to this model Delta resets instead of
        /// highlighting, and the first hit on another model clears it.
        /// </summary>
        private Model _ignoreModel = null;

        /// <summary>
        /// Static, so one tooltip is shared by every handler instance and stays attached to the
        /// element it was first created for.
        /// </summary>
        private static ToolTip _toolTip = null;
        private bool _isSuspended = false;

        private System.Windows.Threading.DispatcherTimer _highlightDelayTimer = null;
        private System.Windows.Threading.DispatcherTimer _tooltipDelayTimer = null;
        private System.Windows.Threading.DispatcherTimer _tooltipVanishTimer = null;

        /// <summary>
        /// Static and refreshed on every active Delta; AssignHoverStyle reads it to pass the
        /// primitive's selection state into the hover style.
        /// </summary>
        private static ISelectionManager _selectionManager;

        private bool additionalPickableObjectsEnabled => View.AdditionalPickableObjectsEnabled;
        private bool faceModeEnabled => View.IsFaceModeActive || View.FaceOfPanelPickingEnabled;

        private MouseHoverTooltipTextModes tooltipTextMode;
        /// <summary>
        /// Changing the mode re-applies the additional pickable models setting over the whole model
        /// tree; setting the same value does nothing.
        /// </summary>
        public MouseHoverTooltipTextModes TooltipTextMode
        {
            get => tooltipTextMode;
            set
            {
                if (tooltipTextMode != value)
                {
                    tooltipTextMode = value;
                    EnableAdditionalPickableModels(View.Root);
                }
            }
        }

        /// <summary>
        /// Walks the tree recursively: visible primitives get the View's additional pickable
        /// setting, invisible ones are skipped, composites recurse into their children, and other
        /// model kinds are ignored. Children of a primitive are not visited.
        /// </summary>
        private void EnableAdditionalPickableModels(Model model)
        {
            if (model is Primitive3D primitive3D)
            {
                if (primitive3D.IsVisible)
                {
                    primitive3D.EnableAdditionalPickableModels(additionalPickableObjectsEnabled);
                }
            }
            else if (model is CompositeModel compositeModel)
            {
                foreach (var child in compositeModel.Children)
                {
                    EnableAdditionalPickableModels(child);
                }
            }
        }

        public override void Delta(IVisualizationView sender, Args args)
        {
            // first check if hovering the legend
            var hitTestModel = SurfaceGeometry.ViewModels.View3D.HittestWithLegend(sender, args.Position);
            // A legend hover is handled here and stops all further processing, even when hovering
            // is disabled or suspended.
            if (View.TryHoverOverLegend(hitTestModel))
            {
                return;
            }
            // Returning before base.Delta means no hit test, no reset and no timer activity while
            // hovering is off.
            if (!IsMouseHoveringForModelEnabled || _isSuspended)
            {
                return;
            }
            _selectionManager = sender.SelectionManager;
            // Captured here for the timer lambdas, which are created once; later Deltas do not
            // update the element they use.
            var vc = sender as FrameworkElement;
            base.Delta(sender, args);
            var test = GraphicsModelHelpers.HitTestWithPriority(sender, args.Position, View);
            // reset legend hover: if the model is not a legend, reset the legend if it hovers over one before
            if (test.Type != HitTestResultType.LegendModel)
            {
                View.TryHoverOverLegend(null);
            }

            switch (test.Type)
            {
                case HitTestResultType.CustomProviderObject:
                    // Hovering the same object again returns before the timers restart, so
                    // highlight and tooltip run only once per target.
                    if (_mouseOverHitTestProviderObject == test.CustomObject)
                        return;

                    Reset();

                    _mouseOverHitTestProviderObject = test.CustomObject;
                    break;
                case HitTestResultType.StandardModel:
                    // Maps the hit model to its additional pickable model; a null result means
                    // nothing hoverable was hit.
                    var resultModel = View.GetAdditionalPickableModel(test.Model, additionalPickableObjectsEnabled);
                    if (resultModel == null || resultModel == _ignoreModel)
                    {
                        Reset();
                        return;
                    }
                    _ignoreModel = null;
                    // Clearing _ignoreModel first ensures a model ignored earlier can be
                    // highlighted again once the cursor has left it.
                    if (resultModel == _mouseOverModel)
                        return;

                    Reset();
                    _mouseOverModel = resultModel;
                    break;
                case HitTestResultType.None:
                case HitTestResultType.LegendModel:
                    Reset();
                    return;
            }

            // Each timer is created lazily on the first active Delta and reused afterwards; its
            // tick handler reads the current fields, not values captured at creation.
            if (_highlightDelayTimer == null)
            {
                _highlightDelayTimer = new System.Windows.Threading.DispatcherTimer();
                _highlightDelayTimer.Interval = TimeSpan.FromMilliseconds(80);
                _highlightDelayTimer.Tick += (object obj, EventArgs en) =>
                {
                    _tooltipDelayTimer?.Stop();
                    _tooltipVanishTimer?.Stop();
                    _highlightDelayTimer.Stop();
                    // Provider objects are highlighted through the first IHitTestProvider child of
                    // the root; the tooltip timer starts here even if no provider exists.
                    if (_mouseOverHitTestProviderObject != null && View.IsFiniteElementView && View.Root != null)
                    {
                        var provider = View.Root.Children.OfType<IHitTestProvider>().FirstOrDefault();
                        provider?.AssignHoverStyle(_mouseOverHitTestProviderObject, true);
                        _tooltipDelayTimer?.Start();
                    }
                    else if (AssignHoverStyle(_mouseOverModel, isMouseOver: true))
                    {
                        _tooltipDelayTimer?.Start();
                    }
                };
            }

            if (_tooltipDelayTimer == null)
            {
                const int defaultTooltipShowDelay = 600;
                _tooltipDelayTimer = new System.Windows.Threading.DispatcherTimer();
                _tooltipDelayTimer.Interval = TimeSpan.FromMilliseconds(defaultTooltipShowDelay);
                _tooltipDelayTimer.Tick += (object obj, EventArgs en) =>
                {
                    _tooltipDelayTimer.Stop();
                    _tooltipVanishTimer?.Stop();
                    if (_mouseOverHitTestProviderObject != null && View.IsFiniteElementView && View.Root != null)
                    {
                        var provider = View.Root.Children.OfType<IHitTestProvider>().FirstOrDefault();
                        var tooltipText = provider?.GetTooltipText(_mouseOverHitTestProviderObject);
                        if (!string.IsNullOrEmpty(tooltipText))
                        {
                            DisplayTooltip(vc, tooltipText);
                            _tooltipVanishTimer?.Start();
                        }
                    }
                    else if (_mouseOverModel != null)
                    {
                        // The tooltip is built from the owning primitive, so hovering a child or
                        // additional pickable model shows its primitive's text.
                        var primitive = SurfaceGeometry.ViewModels.View3D.GetPrimitive3DForAdditionalPickableModel(_mouseOverModel);
                        if (primitive != null)
                        {
                            DisplayTooltip(vc, GetTooltipText(primitive));
                            _tooltipVanishTimer?.Start();
                        }
                    }
                };
            }

            if (_tooltipVanishTimer == null)
            {
                const int defaultTooltipVanishDelay = 5000;
                _tooltipVanishTimer = new System.Windows.Threading.DispatcherTimer();
                _tooltipVanishTimer.Interval = TimeSpan.FromMilliseconds(defaultTooltipVanishDelay);
                _tooltipVanishTimer.Tick += (object obj, EventArgs en) =>
                {
                    _tooltipVanishTimer.Stop();
                    DisplayTooltip(null, string.Empty);
                };
            }

            _highlightDelayTimer.Start();
        }

        /// <summary>
        /// Creates the hover tooltips for plates and stiffeners
        /// </summary>
        private string GetTooltipText(Primitive3D primitive)
        {
            // Y and Z are shown as plain millimetre values, while X is additionally offered to the
            // frame table for a frame position string.
            switch (TooltipTextMode)
            {
                case MouseHoverTooltipTextModes.BoundingboxCenterX:
                    var centerX = primitive.GetBounds().Center.X;
                    return ConvertValueToFrameExpression(centerX);

                case MouseHoverTooltipTextModes.BoundingboxCenterY:
                    return ConvertValueToExpression(primitive.GetBounds().Center.Y);

                case MouseHoverTooltipTextModes.BoundingboxCenterZ:
                    return ConvertValueToExpression(primitive.GetBounds().Center.Z);
                default:
                    return primitive.GetTooltipText();
            }
        }

        /// <summary>
        /// Falls back to the millimetre string when no workspace service is resolved, the current
        /// workspace is not a PluginWorkspace, it has no IFrameTable child, or evaluation fails.
        /// </summary>
        private static string ConvertValueToFrameExpression(double valueInMeter)
        {
            var valueExpression = ConvertValueToExpression(valueInMeter);
            if (ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace is PluginWorkspace workspace)
            {
                var frameTable = workspace.Children.OfType<IFrameTable>().FirstOrDefault();
                if (frameTable?.TryEvaluateXPosString(valueExpression, out string xPosString, out double xPos, out var xInput) == true)
                {
                    return xPosString;
                }
            }

            return valueExpression;
        }


        private static string ConvertValueToExpression(double valueInMeter)
        {
            // Metres to whole millimetres with the default to-even rounding, for example 12.3456 m
            // becomes 12345.6 and then "12346mm".
            var roundedX = Math.Round(valueInMeter * 1000);
            return roundedX.ToString(CultureInfo.InvariantCulture) + "mm";
        }

        public void IgnoreModel(IVisualizationView sender, OBBEBEX.One.Geometry.Point position)
        {
            // Uses the same prioritized hit test as Delta; only a standard model hit is recorded,
            // and anything else leaves _ignoreModel unchanged.
            var test = GraphicsModelHelpers.HitTestWithPriority(sender, position, View);
            if (test.Type == HitTestResultType.StandardModel)
            {
                _ignoreModel = View.GetGraphicsModel(test.Model);
            }
        }

        /// <summary>
        /// Suspending also resets the current hover, while resuming only clears the flag, so
        /// highlighting returns with the next Delta.
        /// </summary>
        public void SuspendHovering(bool suspend)
        {
            if (suspend)
            {
                _isSuspended = true;
                Reset();
            }
            else
            {
                _isSuspended = false;
            }
        }

        private void Reset()
        {
            // Timers are stopped before styles are removed so that a pending tick cannot re-apply
            // a highlight or reopen the tooltip after the reset.
            if (_highlightDelayTimer != null)
            {
                _highlightDelayTimer.Stop();
            }
            if (_tooltipVanishTimer != null)
            {
                _tooltipVanishTimer.Stop();
            }
            if (_tooltipDelayTimer != null)
            {
                _tooltipDelayTimer.Stop();
            }
            // The provider object is unhighlighted under the same conditions used to highlight it;
            // the field is cleared below in every case.
            if (_mouseOverHitTestProviderObject != null && View.IsFiniteElementView && View.Root != null)
            {
                var provider = View.Root.Children.OfType<IHitTestProvider>().FirstOrDefault();
                provider?.AssignHoverStyle(_mouseOverHitTestProviderObject, false);
            }
            if (_mouseOverModel != null)
            {
                AssignHoverStyle(_mouseOverModel, isMouseOver: false);
                _mouseOverModel = null;
            }
            _mouseOverHitTestProviderObject = null;
            DisplayTooltip(null, string.Empty);
        }

        /// <summary>
        /// Returns true when a hover style was applied, which Delta uses to decide whether to
        /// schedule the tooltip; false when the model has no owning primitive or no face can be
        /// found in add-plates mode.
        /// </summary>
        private bool AssignHoverStyle(Model model, bool isMouseOver)
        {
            var primitive = SurfaceGeometry.ViewModels.View3D.GetPrimitive3DForAdditionalPickableModel(model);

            if (primitive == null)
                return false;

            // Edge lines of primitives with additional pickable models are drawn thicker in the
            // hover colour (width 3) and restored to their normal colour at width 2.
            if (additionalPickableObjectsEnabled && model is LineModel && primitive.HasAdditionalPickableModels)
            {
                if (isMouseOver)
                    primitive.AssignStyleLine(Primitive3D.DefaultHoverColor, 3);
                else
                    primitive.AssignStyleLine(Primitive3D.LineColorOfAdditionalPickableModels, 2);

                return true;
            }
            if (model is MeshGeometryModel mesh)
            {
                // In add-plates mode the whole face group of the hovered face is styled: every
                // mesh child of the primitive whose RefFace appears in any group from
                // GetFaceGroups is collected and styled together.
                if (View.AddPlatesModePickingEnabled)
                {
                    var refFace = GetRefFaceForModel(model);
                    if (refFace != null)
                    {
                        var faceGroups = GetFaceGroupsHelper.GetFaceGroups(new List<RefFace> { refFace });

                        var selectedModels = new List<Model>();
                        foreach (var child in primitive.Children)
                        {
                            var childModel = GetRefFaceForModel(child);
                            if (childModel != null)
                            {
                                foreach (var group in faceGroups)
                                {
                                    foreach (var @ref in group)
                                    {
                                        // A child whose face appears in several groups is added
                                        // once for each match and styled that many times.
                                        if (childModel == @ref)
                                            selectedModels.Add(child);
                                    }
                                }
                            }
                        }
                        foreach (var selectedModel in selectedModels)
                        {
                            SurfaceGeometry.ViewModels.View3D.GetPrimitive3DForAdditionalPickableModel(selectedModel).AssignStandardHoverStyleMeshChild(selectedModel as MeshGeometryModel, isMouseOver);
                        }
                        return true;
                    }
                    return false;
                }
                else if (faceModeEnabled)
                {
                    primitive.AssignStandardHoverStyleMeshChild(mesh, isMouseOver);
                    return true;
                }
            }
            // Fallback for everything else, including meshes when neither picking mode is active:
            // the whole primitive is styled, with its current selection state passed along.
            primitive.AssignHoverStyle(isMouseOver, _selectionManager.IsSelected(primitive));
            return true;
        }

        private static RefFace GetRefFaceForModel(Model model)
        {
            // Returns the owner's RefFace only for meshes tagged with a PanelTag; any other model
            // gives null.
            if (model is MeshGeometryModel mesh && mesh.Tag is PanelTag panelTag)
            {
                var refFace = panelTag.Owner.RefFace;
                if (refFace != null)
                {
                    return refFace;
                }
            }
            return null;
        }

        private static void DisplayTooltip(FrameworkElement vc, string tooltipText)
        {
            // An empty or null text hides the existing tooltip; this is how Reset and the vanish
            // timer close it.
            if (string.IsNullOrEmpty(tooltipText))
            {
                if (_toolTip != null)
                {
                    _toolTip.IsOpen = false;
                }
                return;
            }

            // The tooltip is created and attached to an element only on the first non-empty call,
            // so later calls reuse it even when another element is passed.
            if (_toolTip == null)
            {
                _toolTip = new ToolTip();
                vc.ToolTip = _toolTip;
            }
            _toolTip.Content = tooltipText;
            _toolTip.IsOpen = true;
        }
    }
}
