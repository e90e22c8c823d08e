/*
 * Lets the user drag a bearing or propeller model along the X axis with the left mouse button and
 * no modifier keys. A mouse down hit-tests the view, resolves the hit to its bearing or propeller
 * element and records the starting X. Each mouse move then translates that element by its offset
 * from the start. A mouse up compares the final X with the start and, past a tolerance, asks the
 * panel's view model to move the element, identified by its Tag. The fields carry drag state
 * between calls, so the events must arrive in down, move, up order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;
using GALDALOR.NMCP.Common.Graphics.Models;
using GALDALOR.NMCP.Common.Graphics.Utilities;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{

    public class ModelMoveGestureRecognizer : MouseDragGestureRecognizer
    {
        /// <summary>
        /// Scaled by the camera width at mouse up, so with a width of 10 the pointer must end more
        /// than 1e-5 from its start X before a move is sent.
        /// </summary>
        private const double MoveTolerance = 1e-6;

        /// <summary>
        /// True from a mouse down that found a bearing or propeller until the matching mouse up.
        /// </summary>
        private bool isRecognizing = false;
        /// <summary>
        /// Set by MoveModel once a nonzero translation is applied, and tells mouse up to clear
        /// selection and re-enable rectangle selection.
        /// </summary>
        private bool isModelMoved = false;
        /// <summary>
        /// X from the camera ray at mouse down, used as the base for every drag offset and for the
        /// final comparison.
        /// </summary>
        private double initialX;
        /// <summary>
        /// The element being dragged, resolved from the hit model rather than the hit model itself.
        /// </summary>
        private Model? moveModel = null;

        public ModelMoveGestureRecognizer()
        {
            Button = MouseButton.Left;
            ModifierKeys = ModifierKeys.None;
        }

        public override bool Handle(IVisualizationView sender, InputEventArgs args)
        {
            // The view must sit directly inside a GraphicPanel whose DataContext is a
            // GraphicPanelViewModel, or the event is left unhandled.
            var panel = sender as System.Windows.Controls.Control;

            var parentPanel = panel?.Parent as GraphicPanel;
            if (parentPanel == null)
                return false;

            var datacontext = parentPanel.DataContext as GraphicPanelViewModel;
            if (datacontext == null)
                return false;

            if (args is MouseDownArgs mouseDown && Button == mouseDown.Button
                && ModifierKeys == mouseDown.ModifierKeys)
            {
                IEnumerable<PointHitTestResult> hitResults = sender.HitTest(mouseDown.Position);
                if (hitResults is not null)
                {
                    // Only the nearest listed hit is considered.
                    Model? firstModel = hitResults.FirstOrDefault()?.Model;

                    moveModel = GetBearingOrPropellerModel(firstModel);
                    if (moveModel == null)
                    {
                        // The press is consumed even when nothing movable was hit, but no drag
                        // starts.
                        return true;
                    }

                    isRecognizing = true;
                    isModelMoved = false;

                    initialX = sender.Camera!.GetRay(sender, mouseDown.Position).GetPositionFromPixel(Axis.X);
                }
                else
                {
                    moveModel = null;
                }

                return true;
            }

            else if (args is MouseMoveArgs mouseMove
                && moveModel != null
                && isRecognizing)
            {                
                // Rectangle selection is turned off around each move and turned back on unless the
                // model has actually been moved, so a drag that has shifted nothing leaves
                // selection usable.
                datacontext.DisableRectangleSelection();

                bool isMoved = MoveModel(sender, mouseMove);

                if (!isModelMoved)
                {
                    datacontext.EnableRectangleSelection();
                }

                return isMoved;
            }

            else if (args is MouseUpArgs mouseUp)
            {
                // Runs for any mouse up, whatever the button, so selection is restored after a
                // drag that moved the model.
                if (isModelMoved)
                {
                    datacontext.SelectionManager?.ClearSelection();
                    datacontext.EnableRectangleSelection();

                    isModelMoved = false;
                }

                if (isRecognizing
                    && moveModel != null
                    && Button == mouseUp.Button
                    && ModifierKeys == mouseUp.ModifierKeys)
                {
                    // Without a camera the threshold is the unscaled 1e-6.
                    double cameraWidth = sender.Camera != null ? sender.Camera.Width : 1;

                    double currentX = sender.Camera!.GetRay(sender, mouseUp.Position).GetPositionFromPixel(Axis.X);

                    // Example: initialX 2.0 and currentX 2.5 differ by 0.5, far past the
                    // threshold, so the move is sent; releasing at the start point sends nothing.
                    if (Math.Abs(initialX - currentX) > MoveTolerance * cameraWidth)
                    {
                        if (IsBearingModel(moveModel))
                        {
                            // The id is parsed from the element's Tag, and the target is the
                            // absolute X at release, not the offset.
                            datacontext.MoveBearingModel(new(Utility.ParseGuid(moveModel.Tag), currentX));
                        }
                        else if (IsPropellerModel(moveModel))
                        {
                            datacontext.MovePropellerModel(new(Utility.ParseGuid(moveModel.Tag), currentX));
                        }
                    }

                    // Cleared whether or not a move was sent, so the next press starts fresh.
                    isRecognizing = false;
                    moveModel = null;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when exactly one child of the view model's model is selected and it is
        /// a bearing or propeller; a missing view, panel, view model or drag target gives false.
        /// </summary>
        private bool IsNeededToDisableSelection(IVisualizationView sender, InputEventArgs args)
        {
            if (sender is null || sender is not System.Windows.Controls.Control panel 
                || panel.Parent is not GraphicPanel parentPanel)
                return false;

            if (moveModel == null)
                return false;

            if (parentPanel.DataContext is not GraphicPanelViewModel datacontext)
                return false;

            var selectedItems = datacontext.Model.Children.Where(x => datacontext.SelectionManager.IsSelected(x)).Cast<ElementModel>().ToList();

            if (selectedItems.Count == 1 && (selectedItems.First().Type == ShaftObjectType.Bearing ||
                    selectedItems.First().Type == ShaftObjectType.Propeller))
                return true;

            return false;
        }

        private bool MoveModel(IVisualizationView sender, MouseMoveArgs args)
        {
            if (moveModel != null)
            {
                GraphicPanelViewModel? datacontext = (sender as System.Windows.Controls.Control)?.Parent is GraphicPanel panel
                                ? panel.DataContext as GraphicPanelViewModel
                                : null;
                if (datacontext == null)
                    return false;

                Ray3D ray = sender.Camera!.GetRay(sender, args.Position);

                // With rotation enabled the offset uses the ray's pixel-based X, otherwise the ray
                // origin's X; both subtract initialX.
                double positionX = datacontext.IsRotationEnabled
                        ? ray.GetPositionFromPixel(Axis.X) - initialX
                        : ray.Origin.X - initialX;

                if (positionX != 0)
                {
                    // Built from identity each time, so the transform holds the whole offset since
                    // mouse down and replaces the previous one instead of adding to it; for
                    // example, initialX 2.0 and a ray X of 2.5 give a translation of +0.5 along X.
                    Matrix3D transform = Matrix3D.Identity;

                    transform = transform.Translate(new Vector3D(positionX, 0, 0));

                    moveModel.Transform = transform;

                    isModelMoved = true;

                    return true;
                }
            }

            return false;
        }

        private bool IsBearingModel(Model? model)
        {
            // Covers both a hit cone, through its element, and the ElementModel that
            // GetBearingModel returns.
            return (model as ConeModel2)?.ElementModel.Type == ShaftObjectType.Bearing
                || (model as ElementModel)?.Type == ShaftObjectType.Bearing;
        }

        private bool IsPropellerModel(Model? model)
        {
            // A mesh reports through its own element, a grid line through its parent, and a
            // composite only when it is itself an ElementModel.
            if (model is MeshModel elementModel)
            {
                return elementModel.ElementModel.Type == ShaftObjectType.Propeller;
            }
            else if (model is GridLineModel gridLineModel)
            {
                return (gridLineModel.Parent as ElementModel)?.Type == ShaftObjectType.Propeller;
            }
            else if (model is CompositeModel compositeModel)
            {
                return (compositeModel as ElementModel)?.Type == ShaftObjectType.Propeller;
            }

            return false;
        }

        private Model? GetBearingOrPropellerModel(Model? model)
        {
            // Cones resolve to bearings, while meshes and grid lines resolve to propellers
            // starting from their parent; anything else cannot be dragged.
            if (model is ConeModel2 coneModel)
            {
                if (coneModel !=null)
                {
                    return GetBearingModel(coneModel);
                }
                
            }
            else if (model is MeshModel || model is GridLineModel)
            {
                return GetPropellerModel(model.Parent);
            }

            return null;
        }

        private ElementModel? GetBearingModel(Model? model)
        {
            ElementModel? element = (model as ConeModel2)?.ElementModel;

            // A bearing whose parent is also a bearing element belongs to a group, and the whole
            // group is returned to be moved.
            if (element != null && element.Type == ShaftObjectType.Bearing)
            {
                var group = element.Parent as ElementModel;

                if (group != null && group.Type == ShaftObjectType.Bearing)
                {
                    return group;
                }
            }

            // An ungrouped bearing is returned only when it has no parent or its parent is an
            // ElementModel with no parent of its own; any other nesting gives null.
            if (element != null && element.Type == ShaftObjectType.Bearing)
            {
                if (element.Parent != null)
                {
                    var group = element.Parent as ElementModel;

                    if (group == null || group.Parent != null)
                    {
                        return null;
                    }
                }

                return element;
            }

            return null;
        }

        private ElementModel? GetPropellerModel(Model? model)
        {
            var item = model as ElementModel;
            if (item == null)
            {
                return null;
            }

            // If propellers are inside a group.
            if (item.Type == ShaftObjectType.Propeller
                && item.Model is MeshModel)
            {
                // Climbs parent by parent until it reaches a propeller backed by a CompositeModel,
                // which is returned; reaching anything else gives null.
                return GetPropellerModel(item.Parent);
            }
            else if (item.Type == ShaftObjectType.Propeller
                && item.Model is CompositeModel)
            {
                return item;
            }

            return null;
        }

    }
}
