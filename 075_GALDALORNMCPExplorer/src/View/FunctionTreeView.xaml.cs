/*
 * Lets the user rearrange a function tree with the mouse by dropping a MachineryFunctionNode or
 * CalculationNode onto a ScopeNode or a MachineryFunctionNode, then hands the move to
 * FunctionsViewModel.MoveNode. The mouse-down handler records a start point, and the mouse-move
 * handler starts a drag once the pointer passes the system drag distance. The drag-enter,
 * drag-over and drop handlers choose the allowed effect and perform the move. The source item,
 * source node and dragging flag are shared fields, set while DoDragDrop runs and cleared by the
 * mouse-up, drop and drag-end paths. In offline mode the control is left uninitialized.
 */
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.NMCP.Explorer.ViewModel;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for FunctionTreeView.xaml
    /// </summary>
    public partial class FunctionTreeView : UserControl
    {
        /// <summary>
        /// The source item lets a drop back onto the same item be refused; _isDragging makes Drop
        /// and the effect checks ignore drags this instance did not start.
        /// </summary>
        private TreeViewItem _sourceItem;
        private TreeNode _sourceNode;
        private Point _dragStartPoint;
        private bool _isDragging = false;

        public FunctionTreeView()
        {
            if (OfflineService.IsOffline)
                return;

            InitializeComponent();
        }

        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Captured on every left press, even when no drag follows; GetPosition(null) is
            // relative to the window root, the same basis TreeView_MouseMove uses.
            _dragStartPoint = e.GetPosition(null);
        }

        private void TreeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && !_isDragging)
            {
                // The early return needs both axes under their thresholds, so exceeding either one
                // starts a drag: with thresholds of 4, a move of (3, 2) waits while (3, 5)
                // proceeds.
                var currentPoint = e.GetPosition(null);

                // Only trigger drag if mouse has moved beyond a minimum distance
                if (Math.Abs(currentPoint.X - _dragStartPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
                    Math.Abs(currentPoint.Y - _dragStartPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // OriginalSource is the innermost element under the pointer, such as a part of the
                // item template, so the visual tree is walked up to the containing TreeViewItem.
                var treeViewItem = FindAncestor<TreeViewItem>((DependencyObject)e.OriginalSource);
                if (treeViewItem == null)
                    return;

                var node = treeViewItem.DataContext as TreeNode;
                // Scope nodes and items without a TreeNode context are never used as drag sources.
                if (node == null || node is ScopeNode)
                {
                    e.Handled = true;
                    return;
                }
                
                if (node is MachineryFunctionNode functionNode)
                {
                    _sourceItem = treeViewItem;
                    _sourceNode = node;
                    _isDragging = true;

                    try
                    {
                        // DoDragDrop blocks until the drop or cancel completes, so the finally
                        // block resets the drag state after every drag, including a cancelled one
                        // or one that throws.
                        DragDrop.DoDragDrop(_sourceItem, functionNode, DragDropEffects.Move);
                    }
                    finally
                    {
                        _isDragging = false;
                        _sourceItem = null;
                        _sourceNode = null;
                    }
                    return;
                }

                // Calculation nodes follow the same path as function nodes; the node itself is the
                // drag payload, and Drop looks it up by its runtime type.
                if (node is CalculationNode calculationNode)
                {
                    _sourceItem = treeViewItem;
                    _sourceNode = node;
                    _isDragging = true;

                    try
                    {
                        DragDrop.DoDragDrop(_sourceItem, calculationNode, DragDropEffects.Move);
                    }
                    finally
                    {
                        _isDragging = false;
                        _sourceItem = null;
                        _sourceNode = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the drag state when the button is released.
        /// </summary>
        private void TreeView_MouseUp(object sender, MouseEventArgs e)
        {
            _isDragging = false;
            _sourceItem = null;
            _sourceNode = null;
        }

        private void TreeView_DragEnter(object sender, DragEventArgs e)
        {
            PresentDragMotion(sender, e);
            e.Handled = true;
        }

        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            // Prevent scope node dragging
            if (_sourceNode is ScopeNode)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            // Otherwise the same check as DragEnter chooses Move or None while the pointer moves
            // over items.
            PresentDragMotion(sender, e);
            e.Handled = true;
        }

        private void TreeView_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // A drop is processed only for a drag this control started and only onto a target
                // AllowItemDrop accepts; every exit marks the event handled, and the finally
                // clears the shared state.
                if (!_isDragging || !AllowItemDrop(sender, e))
                {
                    e.Handled = true;
                    return;
                }

                TreeNode dragItem = null;

                // Function nodes are checked before calculation nodes; the payload is whatever
                // TreeView_MouseMove passed to DoDragDrop.
                if (e.Data.GetDataPresent(typeof(MachineryFunctionNode)))
                    dragItem = e.Data.GetData(typeof(MachineryFunctionNode)) as MachineryFunctionNode;
                else if (e.Data.GetDataPresent(typeof(CalculationNode)))
                    dragItem = e.Data.GetData(typeof(CalculationNode)) as CalculationNode;
                if (dragItem == null || dragItem is ScopeNode)
                {
                    e.Handled = true;
                    return;
                }

                // The hit test at the drop point finds the element under the cursor; here that
                // element's own DataContext, not the enclosing TreeViewItem's, decides the target.
                var position = e.GetPosition(e.Source as UIElement);
                var result = VisualTreeHelper.HitTest(e.Source as Visual, position);
                if (result == null || result.VisualHit == null ||
                    !(result.VisualHit is FrameworkElement))
                {
                    e.Handled = true;
                    return;
                }

                var dropTarget = ((FrameworkElement) result.VisualHit).DataContext as TreeNode;
                // By operator precedence this means null, or neither ScopeNode nor
                // MachineryFunctionNode, so only those two target types reach MoveNode.
                if (dropTarget == null || !(dropTarget is ScopeNode) &&
                    !(dropTarget is MachineryFunctionNode))
                {
                    e.Handled = true;
                    return;
                }

                if (this.DataContext is FunctionsViewModel viewModel)
                {
                    viewModel?.MoveNode(dragItem, dropTarget);
                }
                
                e.Handled = true;
            }
            finally
            {
                _sourceItem = null;
                _sourceNode = null;
                _isDragging = false;
            }
        }

        /// <summary>
        /// Starts with current itself and follows visual parents, returning the first element of
        /// type T, or null when current is null or the root passes without a match.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            while (current != null)
            {
                T ancestor = current as T;
                if (ancestor != null)
                {
                    return ancestor;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }

        /// <summary>
        /// Used by both the effect feedback and Drop. The sender must be a TreeView, the element
        /// under the cursor must lie inside a TreeViewItem other than the one being dragged, and
        /// that item's node must be a ScopeNode or MachineryFunctionNode.
        /// </summary>
        private bool AllowItemDrop(object sender, DragEventArgs e)
        {
            if (!(sender is TreeView))
            {
                return false;
            }

            // Prevent ScopeNode dragging from being allowed
            if (_sourceNode is ScopeNode)
            {
                return false;
            }

            Point position = e.GetPosition(e.Source as UIElement);
            DependencyObject visualHit = VisualTreeHelper.HitTest(e.Source as Visual, position)?.VisualHit;

            if (visualHit != null)
            {
                var targetItem = FindAncestor<TreeViewItem>(visualHit);
                // Dropping an item onto itself is refused, and so is a point outside any
                // TreeViewItem.
                if (targetItem == null || targetItem == _sourceItem)
                {
                    return false;
                }

                if (targetItem.DataContext is TreeNode node)
                {
                    if (node is ScopeNode || node is MachineryFunctionNode)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void PresentDragMotion(object sender, DragEventArgs e)
        {
            // isAllow checks only that the data carries one of the two draggable node types;
            // AllowItemDrop supplies the target check.
            bool isAllow = e.Data.GetDataPresent(typeof(MachineryFunctionNode)) ||
                           e.Data.GetDataPresent(typeof(CalculationNode));

            if (_isDragging && isAllow && AllowItemDrop(sender, e))
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }
    }
}
