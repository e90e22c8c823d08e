/*
 * Shows a measure line for the shaft part under the mouse pointer and removes it when the pointer
 * leaves such a part. On each mouse move it hit-tests the view and resolves the first hit model to
 * an ElementModel. For a bearing hit it substitutes the shaft whose cone profile contains the
 * pointer. The last measured element is remembered so that repeated moves over it skip the update.
 */
using OBBEBEX.One.Graphics;
using GestureManager = OBBEBEX.One.Graphics.GestureManager;
using GALDALOR.NMCP.Common.Graphics.Models;
using GALDALOR.NMCP.Common.Graphics.Utilities;
using GALDALOR.NMCP.Common.Unit;
using System;
using System.Linq;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    internal class MeasureLineGestureRecognizer : MouseHoverGestureRecognizer
    {
        /// <summary>
        /// Holds the element whose measure line is currently shown, or null after the line has been
        /// removed.
        /// </summary>
        private ElementModel _measureModel;
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {

            var panel = (sender as System.Windows.Controls.Control).Parent as GraphicPanel;
            var vm = panel?.DataContext as GraphicPanelViewModel;

            if (args is GestureManager.MouseMoveArgs mouseMoveArgs)
            {
                var p = mouseMoveArgs.Position;

                // This X position along the shaft is used both for the bearing containment test
                // and to place the measure line.
                double xPos = Utility.GetPositionFromPixel(sender.Camera.GetRay(sender, p), Axis.X);

                var hits = sender.HitTest(p, null);
                if (hits != null && hits.Any())
                {
                    ElementModel element = null;
                    var model = hits.Select(hit => hit.Model).FirstOrDefault(); // select the first one.
                    // A CircleLineModel hit resolves through its parent, and any other model
                    // resolves only if it is a ConeModel2. Other model types leave element null,
                    // so the line is removed.
                    if (model != null && model is CircleLineModel)
                    {
                        element = model.Parent as ElementModel;
                    }
                    else if (model != null)
                    {
                        element  = (model as ConeModel2)?.ElementModel;
                    }
                    // Uses |z| so the upper and lower halves of the profile test alike. If no
                    // shaft contains the point, element stays a bearing and the line is removed
                    // below.
                    if (element!=null && (element.Type == ShaftObjectType.Bearing || element.Type == ShaftObjectType.BearingGroup))
                    {
                        //only if hit the shaft/flang inside the bearing;
                        double zPos = Math.Abs(Utility.GetPositionFromPixel(sender.Camera.GetRay(sender, p), Axis.Z));
                        var bearingObjs = vm?.Elements.Where(e => e.Type == ShaftObjectType.Shaft && (e.Model is ConeModel2 coneModel && IsHitInside(xPos, zPos, coneModel.Bottom.X, coneModel.Top.X, coneModel.BottomOuterDiameter / 2, coneModel.TopOuterDiameter / 2))).ToList();
                        if (bearingObjs != null && bearingObjs.Count > 0) // only select the first one.
                        {
                            element = bearingObjs.First();
                        }
                    }
                    if (element != null && (element.Type == ShaftObjectType.Shaft || element.Type == ShaftObjectType.Flange || element.Type == ShaftObjectType.Spacerring || element.Type == ShaftObjectType.ShrinkFit))
                    {
                        // ShrinkFit skips this early return, so its line is redrawn at the new
                        // xPos on every move. This early return is the only place the method
                        // returns true.
                        if (_measureModel == element && element.Type != ShaftObjectType.ShrinkFit) 
                            return true;
                        _measureModel = element;
                        panel?.UpdateMeasureLine(_measureModel.Model, xPos);
                    }
                    else
                    {
                        _measureModel = null;
                        panel?.RemoveMeasureLine();
                    }
                }
                else
                {
                    _measureModel = null;
                    panel?.RemoveMeasureLine();
                }
            }
                
            // Non-move events and moves that update or remove the line all return false.
            return false;
        }

        /// <summary>
        /// Tests whether (xPos, zPos) lies within [xBottom, xTop] and on or below the straight
        /// radius line between the two ends. For example, with xBottom 0, xTop 10, zBottom 15, zTop
        /// 5 and xPos 4, the limit is (10/10)*(10-4)+5 = 11. Equal radii take the second branch and
        /// give a flat limit at zTop.
        /// </summary>
        private bool IsHitInside(double xPos, double zPos, double xBottom, double xTop, double zBottom, double zTop)
        {
            bool asc = zTop > zBottom;
            if (xPos < xBottom || xPos > xTop) return false;
            if (asc && zPos <= ((zTop - zBottom) / (xTop - xBottom)) * (xPos - xBottom) + zBottom) return true;
            if (!asc && zPos <= ((zBottom - zTop) / (xTop - xBottom)) * (xTop - xPos) + zTop) return true;
            return false;
        }

    }
}
