/*
 * Shows a tooltip for the cone model under the mouse by reacting to enter, move and leave input on
 * a view whose parent is a GraphicPanel. The last hovered cone is cached in _hitModel, so tooltips
 * are rebuilt only when the pointer reaches a different cone. Entering and leaving the view clear
 * both the cache and the tooltips.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using System.Linq;
using System.Windows.Controls;
using GestureManager = OBBEBEX.One.Graphics.GestureManager;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    class ToolTipGestureRecognizer : MouseHoverGestureRecognizer
    {
        /// <summary>
        /// Cone whose tooltip is currently shown, or null when none is.
        /// </summary>
        private Models.ConeModel2 _hitModel;

        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            var control = (sender as Control);
            var graphicPanel = control.Parent as GraphicPanel;

            if (args is GestureManager.MouseEnterArgs)
            {
                _hitModel = null;
                
                if (graphicPanel != null && graphicPanel.ToolTip != null)
                {
                    graphicPanel.ToolTip = null;
                }

                return true;
            }

            var mouseMoveArgs = args as GestureManager.MouseMoveArgs;
            if (mouseMoveArgs != null)
            {
                var point = mouseMoveArgs.Position;

                var hitResults = sender.HitTest(point);
                
                if (hitResults != null)
                {
                    // Only the first hit is checked: if it is not a ConeModel2, the tooltip is
                    // hidden even when a cone lies behind it.
                    var firstHit = hitResults.FirstOrDefault()?.Model as Models.ConeModel2;

                    if (firstHit != null)
                    {
                        // Same cone as before: returning early keeps the existing tooltip instead
                        // of hiding and recreating it on every move.
                        if (firstHit == _hitModel)
                        {  
                            return true;
                        }

                        _hitModel = firstHit;

                        graphicPanel?.HideToolTips();
                        graphicPanel?.CreateToolTips(_hitModel.ElementModel);
                    }
                    else
                    {
                        _hitModel = null;
                        graphicPanel?.HideToolTips();
                    }
                    return true;
                }
            }

            if (args is GestureManager.MouseLeaveArgs)
            {
                _hitModel = null;
                graphicPanel?.HideToolTips();
                return true;
            }

            // Every path returns true, including a move whose hit test returned null.
            return true;
        }
    }
}
