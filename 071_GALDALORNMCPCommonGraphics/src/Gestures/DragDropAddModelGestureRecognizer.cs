/*
 * Routes drag-and-drop input on a visualization view to the GraphicPanelViewModel bound to its
 * parent panel, allowing copy only for text payloads. Enter and over events set the drop effect
 * and are always forwarded. Leave is forwarded only when the pointer is outside the view's bounds.
 * A drop of non-empty text first selects the element under the pointer when that hit is a
 * ConeModel2, then forwards the drop.
 */
using System.Linq;
using System.Windows.Forms;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GestureManager = OBBEBEX.One.Graphics.GestureManager;
using GALDALOR.NMCP.Common.Graphics.Events;
using GALDALOR.NMCP.Common.Graphics.Models;
using Control = System.Windows.Controls.Control;
using Point = System.Drawing.Point;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    public class DragDropAddModelGestureRecognizer : GestureRecognizer
    {
        #region Public methods

        /// <summary>
        /// Returns true when the event was forwarded to the view model, and false when no view
        /// model is reachable or the event is not handled here.
        /// </summary>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            // With no GraphicPanel parent whose DataContext is a GraphicPanelViewModel, there is
            // nowhere to forward events, so the gesture is declined.
            if((((sender as Control)?.Parent as GraphicPanel)?.DataContext is not GraphicPanelViewModel viewModel))
            {
                return false;
            }

            if (args is DragEnterInputEventArgs dragEnterArgs)
            {
                // Only text can be dropped; other data gets effect None, but the view model is
                // still notified.
                if (dragEnterArgs.DragEventArgs.Data.GetDataPresent(DataFormats.Text))
                {
                    dragEnterArgs.DragEventArgs.Effect = DragDropEffects.Copy;
                }
                else
                {
                    dragEnterArgs.DragEventArgs.Effect = DragDropEffects.None;
                }
                viewModel.OnDragEnter(dragEnterArgs);
                return true;
            }

            if (args is DragOverInputEventArgs dragOverArgs)
            {
                if (dragOverArgs.DragEventArgs.Data.GetDataPresent(DataFormats.Text))
                {
                    dragOverArgs.DragEventArgs.Effect = DragDropEffects.Copy;
                }
                else
                {
                    dragOverArgs.DragEventArgs.Effect = DragDropEffects.None;
                }
                viewModel.OnDragOver(dragOverArgs);
                return true;
            }

            if (args is DragLeaveInputEventArgs dragLeaveArgs)
            {
                var mousePoint = dragLeaveArgs.Point;
                // Only a point outside 0..ActualWidth by 0..ActualHeight counts as leaving, e.g. X
                // = -3; inside points fall through and return false.
                if (mousePoint.X < 0 || mousePoint.Y < 0 || 
                   mousePoint.X > (sender as Control)?.ActualWidth || mousePoint.Y > (sender as Control)?.ActualHeight)
                {
                    viewModel.OnDragLeave();
                    return true;
                }
            }
            else if(args is DragDropInputEventArgs dropEventArgs && !string.IsNullOrEmpty((string)dropEventArgs.DragEventArgs.Data.GetData(DataFormats.Text)))
            {
                // Takes the first non-null model among the non-null hits at the drop point.
                var treeItemViewModel = sender.HitTest(new OBBEBEX.One.Geometry.Point(dropEventArgs.Point.X, dropEventArgs.Point.Y))
                    ?.Where(h => h != null)
                    ?.Select(h => h.Model)
                    ?.FirstOrDefault(m => m != null);
                if (treeItemViewModel != null) //hit ray
                {
                    // Replaces the selection with the cone's ElementModel before OnDragDrop runs.
                    if (treeItemViewModel is ConeModel2 childModel)
                    {
                        viewModel.SelectionManager.ClearSelection();
                        viewModel.SelectionManager.Select(childModel.ElementModel);
                    }
                }

                // Runs for every non-empty text drop, whether or not a model was hit.
                viewModel.OnDragDrop(dropEventArgs);
                return true;
            }
            return false;
        }
        #endregion
    }
}
