/*
 * Finds, among the 2D node figures it is given, the first and last nodes of the selected stiffener
 * and plate seam paths, and marks them. It later moves each of these nodes along the line from its
 * neighbouring node by the entered length, then commits the moves. The moves go either through the
 * context's callback or, if there is none, one by one through the drawing actions. Initialize must
 * run first. CleanMoveEndNodesColoring undoes the marking and empties the set of end nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.HullGeometry.Figures;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Moves the end nodes of the selected stiffener and plate seam paths along their end segments by the entered
    /// length (a positive length lengthens the path); the end nodes are marked while the dialog is open.
    /// </summary>
    public class MoveEndNodesViewModel : SetValueViewModel
    {
        /// <summary>
        /// Every node figure of the view is kept here. MoveEndNodes uses it to find the figure of
        /// an end node's neighbour.
        /// </summary>
        private List<GrUVNode> _nodeFigures = new List<GrUVNode>();
        private List<GrUVNode> _endNodes = new List<GrUVNode>();

        public void Initialize(Projection2D projection, IEnumerable<IFigure> figures)
        {
            // With no workspace or no selection, the list is empty and no node counts as an end
            // node.
            var selected = PluginWorkspace.CurrentInstance()?.SelectionContext?.SelectedObjects?.Cast<object>().ToList() ?? new List<object>();
            _nodeFigures = figures?.OfType<GrUVNode>().ToList() ?? new List<GrUVNode>();
            _endNodes = _nodeFigures.Where(f => IsEndNodeOf(f.Node, selected)).ToList();
            _endNodes.ForEach(n => n.MarkNode());
            Initialize("0 mm", "Move by");
        }

        private static bool IsEndNodeOf(UVNode node, List<object> selected)
        {
            var nodes = node?.ParentPanel?.UVNodes;
            // A path needs at least two nodes to have an end segment. Only its first and last
            // nodes qualify, compared by reference.
            if (nodes == null || nodes.Count < 2 || (node != nodes[0] && node != nodes[nodes.Count - 1]))
                return false;
            // The owning stiffener is checked first; only if there is none is a plate seam
            // ancestor used. The owner itself must be selected, not just the node.
            object owner = (object)node.ParentPanel.GetAncestor<Stiffener>() ?? node.ParentPanel.GetAncestor<PlateSeam>();
            return owner != null && selected.Contains(owner);
        }

        public void MoveEndNodes(string dlgTitle, ContextMenuContext context)
        {
            try
            {
                // The using block disposes the scope even when a move throws.
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    foreach (GrUVNode endNode in _endNodes)
                    {
                        var nodes = endNode.Node.ParentPanel.UVNodes;
                        // The neighbour is the second node for the first end and the
                        // second-to-last node for the last end, so the direction points outward
                        // along the end segment.
                        var neighbour = endNode.Node == nodes[0] ? nodes[1] : nodes[nodes.Count - 2];
                        var neighbourFigure = _nodeFigures.FirstOrDefault(f => f.Node == neighbour);
                        // The neighbour figure's drawn position is used when there is one.
                        // Otherwise the node's own X and Y are the fallback.
                        Vector direction = neighbourFigure != null
                            ? new Vector(endNode.X - neighbourFigure.X, endNode.Y - neighbourFigure.Y)
                            : new Vector(endNode.Node.X - neighbour.X, endNode.Node.Y - neighbour.Y);
                        // An end node that sits on its neighbour has no direction and is left
                        // where it is.
                        if (direction.Length == 0)
                            continue;
                        direction.Normalize();
                        // For example, an end at (2, 0) with its neighbour at (1, 0) gives
                        // direction (1, 0). A value of 50 mm, which is 0.05 m, moves the end to
                        // (2.05, 0), and a negative value shortens the path.
                        endNode.MoveTo(new Point(endNode.X, endNode.Y) + direction * Value.ValueInMeter);
                    }

                    // The callback gets all end nodes in one call, with false as its second
                    // argument, before each node is told that it has finished moving.
                    if (context?.MoveNodesCallback != null)
                    {
                        context.MoveNodesCallback(_endNodes, false);
                        _endNodes.ForEach(x => x.OnFinishedMoving());
                    }
                    else
                    {
                        foreach (GrUVNode node in _endNodes)
                        {
                            // MoveTo has already placed each node, so Actions.Move is given a
                            // default point and only the node and its dependents.
                            Actions.Move(node.Drawing, new IMovable[] { node }, default(Point), node.Dependents);
                            node.OnFinishedMoving();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as a warning with the dialog title and are not rethrown.
                LogService.Warning("Modelling", dlgTitle + " failed :" + ex.Message, ex);
            }
        }

        public void CleanMoveEndNodesColoring()
        {
            // After clearing, MoveEndNodes has no nodes to move until Initialize runs again.
            _endNodes.ForEach(n => n.UnmarkNode());
            _endNodes.Clear();
        }
    }
}
