/*
 * Handles mouse dragging and selection on a hull-geometry drawing, on top of the Dragger base
 * class. On mouse down it hit-tests through the workspace's selection filters and decides whether
 * the hit figure may move, which requires it and every one of its dependency roots to be unlocked.
 * It then collects the figures to recalculate, or, on empty and unlocked background, drags the
 * coordinate system with the right button or starts a rubberband box with the left. While a
 * GrUVNode is dragged, temporary segments join it to its neighbouring panel nodes; they follow the
 * node on each move and are removed on mouse up. Snapping is limited to one neighbouring panel
 * node unless A is held, and a popup list lets the user choose among overlapping hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DynamicGeometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class CommonDragger : Dragger
    {
        /// <summary>
        /// Descendants of the recalculation roots, reversed after collection; null when nothing
        /// movable was hit or when the coordinate system itself is being dragged.
        /// </summary>
        private List<IFigure> _toRecalculate;
        /// <summary>
        /// For a point this is zero; for another movable figure it is the click minus the figure's
        /// coordinates, e.g. a click at (10,5) on a figure at (8,2) gives (2,3).
        /// </summary>
        private Point _offsetFromFigureLeftTopCorner;
        /// <summary>
        /// Resolved once in the constructor; every access to Workspace goes through it.
        /// </summary>
        protected readonly IWorkspaceService WorkspaceService;

        public bool DoubleClickMode { get; set; }

        public bool ControlKeyModifier { get; set; }

        public bool ShiftKeyModifier { get; set; }

        public bool StartingRubberbandBox { get; set; }

        public RubberbandBox RubberbandBox { get; set; }

        /// <summary>
        /// Temporary segments drawn from the dragged node to each neighbour; set to null by
        /// RemoveLineRubberbands.
        /// </summary>
        protected List<Segment> LineRubberbands { get; set; }

        /// <summary>
        /// The node whose current position the moving end of every line rubberband follows.
        /// </summary>
        private GrUVNode LineRubberbandsReference { get; set; }

        public CommonDragger()
            : base()
        {
            WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            DoubleClickMode = false;
            ControlKeyModifier = false;
            ShiftKeyModifier = false;
            StartingRubberbandBox = false;
            RubberbandBox = null;
        }

        /// <summary>
        /// Null when there is no workspace service or the current workspace is not a
        /// PluginWorkspace; HitTest reads FilterContext from this value.
        /// </summary>
        protected PluginWorkspace Workspace => WorkspaceService?.CurrentWorkspace as PluginWorkspace;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point _coordinates = Coordinates(e);

            // The hit is kept in found so UpdateSelection and AskWhatToSelect can use it later.
            found = HitTest(_coordinates);

            // A double click on empty space zooms to extents and returns without starting a drag;
            // a double click on a figure sets DoubleClickMode and then carries on like a single
            // click.
            if (e.ClickCount == 2)
            {
                DoubleClickMode = true;

                if (found == null)
                {
                    DoubleClickMode = false;
                    // General cross sections zoom with false and 5-unit top and bottom margins,
                    // all other items with true and 22-unit margins.
                    var crossSection = Workspace?.CurrentItem as ICrossSectionPart;
                    if (crossSection != null && crossSection.IsGeneralCrossSection)
                    {
                        Drawing.CoordinateSystem.ZoomExtend(false, marginTop: 5, marginBottom: 5);
                    }
                    else
                    {
                        Drawing.CoordinateSystem.ZoomExtend(true, marginTop: 22, marginBottom: 22);
                    }
                    return;
                }
            }

            // Until a movable figure is found, the click point serves as offset, previous position
            // and mouse-down position alike.
            _offsetFromFigureLeftTopCorner = _coordinates;
            oldCoordinates = _offsetFromFigureLeftTopCorner;
            coordinatesOnMouseDown = _offsetFromFigureLeftTopCorner;
            startedMoving = false;
            moving = new List<IMovable>();

            IEnumerable<IFigure> roots = null;
            bool rootLocked = false;
            if (found is IMovable movable)
            {
                if (!found.Locked)
                {
                    if (movable is IPoint point)
                    {
                        // A point is dragged from its own coordinates, so the offset is zero and
                        // oldCoordinates starts at the point rather than at the click.
                        _offsetFromFigureLeftTopCorner = new Point();
                        oldCoordinates = movable.Coordinates;
                        originalMovingPoint = movable.Coordinates;
                    }
                    else
                    {
                        _offsetFromFigureLeftTopCorner = _offsetFromFigureLeftTopCorner.Minus(movable.Coordinates);
                    }

                    // Roots are found by following Dependencies upward from the hit figure; the
                    // figure moves only if none of those roots is locked.
                    roots = DependencyAlgorithms.FindRoots<IFigure>(f => f.Dependencies, new[] { found });

                    if (roots.All(root => !root.Locked))
                    {
                        moving.Add(movable);
                        // When the figure can move, the recalculation roots are narrowed to the
                        // hit figure itself, so only its dependents are recalculated.
                        roots = found.AsEnumerable<IFigure>();
                    }
                    else
                    {
                        // rootLocked keeps a click on a locked figure from dragging the coordinate
                        // system or starting a rubberband box below.
                        rootLocked = true;
                    }
                }
                else
                {
                    rootLocked = true;
                }
            }

            if (roots != null)
            {
                // Dependents are followed downward from the roots, and the collected list is then
                // reversed in place.
                _toRecalculate = DependencyAlgorithms.FindDescendants<IFigure>(f => f.Dependents, roots);
                _toRecalculate.Reverse();
            }
            else
            {
                _toRecalculate = null;
            }

            // Create line rubberbands
            CreateLineRubberbands(moving);


            //Click to background and not locked
            if (moving.IsEmpty() && !rootLocked && !Drawing.CoordinateGrid.Locked)
            {
                // Right button alone, with nothing moving, puts the coordinate system itself in
                // the moving list; _toRecalculate is cleared because no figures are recalculated
                // for it.
                if (e.LeftButton != MouseButtonState.Pressed && e.RightButton == MouseButtonState.Pressed)
                {
                    moving.Add(Drawing.CoordinateSystem);
                    _toRecalculate = null;
                }
                else if (e.LeftButton == MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed)
                {
                    //Only start rubberband box if we are onnit.
                    if (found == null)
                        BeginRubberbandBox(_coordinates);
                }
            }
        }

        /// <summary>
        /// Always replaces LineRubberbands with a new list, even when nothing is moving, so later
        /// updates only ever see the current drag's segments.
        /// </summary>
        protected void CreateLineRubberbands(List<IMovable> moveable)
        {
            // Create line rubberbands
            LineRubberbands = new List<Segment>();

            if (!moveable.Any()) return;

            var grUVNodes = moveable
                .OfType<GrUVNode>()
                .Select(mov => mov)
                .ToList();

            // Without any GrUVNode among the moving items no segments are made and
            // LineRubberbandsReference keeps its previous value.
            if (!grUVNodes.Any()) return;

            // all moving same for now, just take the first one, multi-select might have to be revised
            LineRubberbandsReference = grUVNodes[0];


            List<GrUVNode> neighbours;

            FindNodeNeighbors(LineRubberbandsReference, out neighbours);

            foreach (var grNode in neighbours)
            {
                // The neighbour end is index 0 and stays put; the reference end is index 1, the
                // one UpdateLineRubberbands moves.
                IPoint[] points = new IPoint[2];

                points[0] = Factory.CreateFreePoint(Drawing, new Point(grNode.X, grNode.Y));
                points[1] = Factory.CreateFreePoint(Drawing, new Point(LineRubberbandsReference.X, LineRubberbandsReference.Y));

                var lineRubberband = Factory.CreateSegment(Drawing, points);

                LineRubberbands.Add(lineRubberband);

                // Each segment is added to the drawing as it is made, so it is drawn while the
                // drag is in progress.
                Actions.Add(Drawing, lineRubberband);
            }
        }

        /// <summary>
        /// Moves the second dependency of each segment, its free end point, to the node's current
        /// Center and redraws the segment; the neighbour end is left where it was created.
        /// </summary>
        protected void UpdateLineRubberbands(GrUVNode currentNodeReference)
        {
            if (currentNodeReference == null) return;

            foreach (var lineRubberband in LineRubberbands)
            {
                var seg = lineRubberband as FigureBase;
                var point = seg.Dependencies[1] as FreePoint;

                // set point 
                point?.MoveTo(currentNodeReference.Center);

                // send create new visual and redraw to canvas
                seg.UpdateVisual();
            }
        }

        /// <summary>
        /// Each segment's dependencies are cleared before all segments are removed from the
        /// drawing, then the list and reference are dropped so HandleRubberband skips the update
        /// until the next drag.
        /// </summary>
        protected void RemoveLineRubberbands()
        {
            if (LineRubberbands == null) return;

            foreach (var line in LineRubberbands)
            {
                line.Dependencies.Clear();
            }

            Actions.RemoveMany(Drawing, LineRubberbands);

            LineRubberbands = null;
            LineRubberbandsReference = null;
        }

        /// <summary>
        /// Collects drawn neighbours of the node and of each of its slaves on their panels;
        /// Distinct drops duplicates when two of them share a neighbour. A GrUVNode without a Node
        /// yields an empty list.
        /// </summary>
        protected void FindNodeNeighbors(GrUVNode grNode, out List<GrUVNode> neighbors)
        {
            neighbors = new List<GrUVNode>();

            var node = grNode.Node;

            if (node == null) return;

            // find the neighbor nodes
            neighbors.AddRange(GetNodePreviousNext(node));

            var slaves = node.GetSlaves();

            if (slaves == null) return;

            foreach (var slave in slaves)
            {
                neighbors.AddRange(GetNodePreviousNext(slave));
            }

            neighbors = neighbors.Distinct().ToList();
        }

        /// <summary>
        /// Uses the node's position in its panel's UVNodes list: with three nodes, index 0 yields
        /// only the figure for index 1, index 1 yields both, index 2 only index 1.
        /// </summary>
        private List<GrUVNode> GetNodePreviousNext(UVNode node)
        {
            var neighborNodes = new List<GrUVNode>();

            int indexOfNode = node.ParentPanel.UVNodes.IndexOf(node);

            // check if it has a node before
            if (indexOfNode > 0)
            {
                // The graphic wrapper is found by scanning Drawing.Figures for a GrUVNode holding
                // that UVNode; a neighbour with no drawn figure is skipped.
                var nodePrevious = Drawing.Figures.OfType<GrUVNode>()
                    .FirstOrDefault(gr => gr.Node != null && gr.Node == node.ParentPanel.UVNodes[indexOfNode - 1]);

                if (nodePrevious != null)
                    neighborNodes.Add(nodePrevious);
            }

            // check if it has a node after
            if (indexOfNode < node.ParentPanel.UVNodes.Count - 1)
            {
                var nodeNext = Drawing.Figures.OfType<GrUVNode>()
                    .FirstOrDefault(gr => gr.Node != null && gr.Node == node.ParentPanel.UVNodes[indexOfNode + 1]);

                if (nodeNext != null)
                    neighborNodes.Add(nodeNext);
            }

            return neighborNodes;
        }

        /// <summary>
        /// While a box is active and the left button is held, the box follows the cursor; once the
        /// button is found released, the box is hidden and deactivated but, unlike
        /// ResetRubberbandBox, not reset.
        /// </summary>
        protected void HandleRubberband(MouseEventArgs e)
        {
            if (StartingRubberbandBox && RubberbandBox != null)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                    RubberbandBox.VisualUpdate(Coordinates(e));
                else
                {
                    StartingRubberbandBox = false;
                    RubberbandBox.MakeUnvisible();
                }
            }

            // Line rubberbands are refreshed on every move, whether or not a box is active.
            if (LineRubberbands != null && LineRubberbands.Any())
                UpdateLineRubberbands(LineRubberbandsReference);
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            // Base handling runs first, so the rubberbands read the reference node's position as
            // it stands afterward.
            base.MouseMove(sender, e);

            HandleRubberband(e);
        }

        /// <summary>
        /// Lets derived draggers run the base move handling without updating the box or the line
        /// rubberbands.
        /// </summary>
        protected void MouseMoveWithoutRubberBandHandling(object sender, MouseEventArgs e)
        {
            base.MouseMove(sender, e);
        }

        /// <summary>
        /// Guider lines, the rubberband box and the line rubberbands are all cleared on release;
        /// each step is skipped when there is nothing to clear.
        /// </summary>
        public override void MouseUp(object sender, MouseButtonEventArgs e)
        {
            ClearVisibleGuiderLines();
            ResetRubberbandBox();

            RemoveLineRubberbands();
        }

        protected override Point SnapHorVertToPoints(Point currentCoordinates, IPoint movingPoint)
        {
            // Holding A gives the base class's snapping against all points.
            var snapToAll = Keyboard.IsKeyDown(Key.A);
            if (snapToAll)
            {
                return base.SnapHorVertToPoints(currentCoordinates, movingPoint);
            }

            // Otherwise only a GrUVNode on a panel snaps, and to just one neighbour: the previous
            // node when there is one, else the next. A middle node at index 1 snaps to index 0;
            // the first node snaps to index 1.
            var grPoint = movingPoint as GrUVNode;

            if (grPoint != null && grPoint.Node?.ParentPanel != null)
            {

                int indexOfNode = grPoint.Node.ParentPanel.UVNodes.IndexOf(grPoint.Node);

                if (indexOfNode > 0)
                {
                    var nodePrevious = grPoint.Node.ParentPanel.UVNodes[indexOfNode - 1];

                    if (nodePrevious != null)
                        return base.SnapHorVertToPoints(currentCoordinates, movingPoint,
                            new[] { new Point(nodePrevious.X, nodePrevious.Y) });
                }

                if (indexOfNode < grPoint.Node.ParentPanel.UVNodes.Count - 1)
                {
                    var nodeNext = grPoint.Node.ParentPanel.UVNodes[indexOfNode + 1];

                    if (nodeNext != null)
                        return base.SnapHorVertToPoints(currentCoordinates, movingPoint,
                            new[] { new Point(nodeNext.X, nodeNext.Y) });
                }
            }

            // Figures other than panel nodes, and a node with no neighbours, keep the raw
            // coordinates without snapping.
            return currentCoordinates;
        }

        /// <summary>
        /// An existing box is reused by resetting its start point rather than creating a new one.
        /// </summary>
        private void BeginRubberbandBox(Point startPoint)
        {
            StartingRubberbandBox = true;

            if (RubberbandBox == null)
                RubberbandBox = new RubberbandBox(startPoint, Drawing);
            else RubberbandBox.ResetStartPoint(startPoint, Drawing);
        }

        public virtual void CheckAndPerformSelectionforRubberbandbox()
        {

        }

        /// <summary>
        /// Does nothing unless a box is active; when StartingRubberbandBox is set,
        /// BeginRubberbandBox has already created RubberbandBox.
        /// </summary>
        public void ResetRubberbandBox()
        {
            if (StartingRubberbandBox)
            {
                StartingRubberbandBox = false;
                RubberbandBox.MakeUnvisible();
                RubberbandBox.Reset();
            }
        }

        /// <summary>
        /// Clears the flags set by MouseDown and UpdateSelection.
        /// </summary>
        public void ResetModifiers()
        {
            DoubleClickMode = false;

            ControlKeyModifier = false;
            ShiftKeyModifier = false;
        }

        protected override void UpdateSelection()
        {
            // The modifier flags are read from the keyboard at selection time and kept for later
            // use.
            ControlKeyModifier = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            ShiftKeyModifier = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

            // With Ctrl or Shift the hit figure's selection is toggled and the rest stays;
            // otherwise the selection is cleared and only the hit figure is selected, so a click
            // on empty space deselects everything.
            if (ControlKeyModifier || ShiftKeyModifier)
            {
                if (found != null)
                    found.Selected = !found.Selected;
            }
            else
            {
                Drawing.Figures.ClearSelection();
                if (found != null)
                    found.Selected = true;
            }
        }

        /// <summary>
        /// When every filter entry is selectable, a plain hit test over all figures is used.
        /// Otherwise each selectable filter type is tested separately and the hit with the highest
        /// ZIndex wins; on equal ZIndex the stable OrderBy lets Last return the hit from the later
        /// filter. With no hits the default pair's null Value is returned.
        /// </summary>
        IFigure HitTest(Point point)
        {
            var workspace = Workspace;

            var filters = workspace.FilterContext.Entries;

            if (filters.All(i => i.Selectable))
                return Drawing.Figures.HitTest(point);

            var selected = new List<KeyValuePair<int, IFigure>>();

            foreach (var filter in filters.Where(i => i.Selectable))
            {
                var figure = HitTest(point, filter.ItemType);

                if (figure != null)
                    selected.Add(new KeyValuePair<int, IFigure>(figure.ZIndex, figure));
            }

            if (selected.Count > 1)
                return selected.OrderBy(b => b.Key).Last().Value;

            return selected.FirstOrDefault().Value;
        }

        /// <summary>
        /// Maps each filter kind to the figure types it covers; a kind with no case here returns
        /// null.
        /// </summary>
        IFigure HitTest(Point point, SelectionFilterEnum selectionEnum)
        {
            switch (selectionEnum)
            {
                case SelectionFilterEnum.CutOut:
                    {
                        var figure = Drawing.Figures.HitTest<GrCutOut2D>(point);
                        return figure;
                    }

                case SelectionFilterEnum.Node:
                    {
                        var figure = Drawing.Figures.HitTest<GrUVNode>(point);
                        return figure;
                    }


                case SelectionFilterEnum.Plate:
                    {
                        var figure = Drawing.Figures.HitTest<GrPlateProfile>(point);
                        return figure;
                    }

                case SelectionFilterEnum.Epp:
                    {
                        var figure = Drawing.Figures.HitTest<GrEppPlateIntersection2D>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvBulkPlateSeam:
                    {
                        var figure = Drawing.Figures.HitTest<GrPlateSeam>(point);
                        return figure;
                    }

                case SelectionFilterEnum.Segment:
                    
                    // Segments are tested first by tolerance around their Segment, then a Polyline
                    // that is not a GrUVSegmentPolyline, then a Bezier.
                    foreach (var segment in Drawing.Figures.Where(b => b is IGrUVSegment).Cast<IGrUVSegment>())
                    {
                        if (segment.Segment != null && segment.IsPointWithinTolerance(point))
                            return segment;
                    }

                    var gr = Drawing.Figures.HitTest<Polyline>(point);
                    if (gr != null && !(gr is GrUVSegmentPolyline))
                        return gr;
                    var figure2 = Drawing.Figures.HitTest<Bezier>(point);
                    return figure2;

                case SelectionFilterEnum.Stiffener:
                    {
                        var figure = Drawing.Figures.HitTest<GrStiffener2D>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvStiffener:
                    {
                        // The stiffener itself is tried first, and its span only when the
                        // stiffener is not hit.
                        var figure = (IFigure)Drawing.Figures.HitTest<GrTrvStiffener>(point) ??
                            Drawing.Figures.HitTest<GrTrvStiffenerSpan>(point);
                        return figure;
                    }

                case SelectionFilterEnum.PlateStiffenerSpanPlateIntersection:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvStiffenerSpanPlateIntersection>(point);
                        return figure;
                    }

                case SelectionFilterEnum.PlateCell:
                    {
                        var figure = Drawing.Figures.HitTest<GrCell2D>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvBulkPlate:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvPlate>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvSurfaceScantlings:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvSurfaceScantlings>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvSurfaceGeometry:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvSurfaceGeometry>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvBulkPlateStiffener:
                    {
                        var figure = (IFigure)Drawing.Figures.HitTest<GrTrvPlateStiffener>(point) ??
                            Drawing.Figures.HitTest<GrTrvPlateStiffenerSpan>(point);
                        return figure;
                    }

                case SelectionFilterEnum.TrvBulkEpp:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvEppPlateIntersection>(point);
                        return figure;
                    }

                case SelectionFilterEnum.Connections:
                    {
                        var figure = Drawing.Figures.HitTest<GrConnection>(point);
                        return figure;
                    }

                case SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection:
                    {
                        var figure = Drawing.Figures.HitTest<GrTrvPlateStiffenerSpanPlateIntersection>(point);
                        return figure;
                    }
            }

            return null;
        }

        /// <summary>
        /// All figures under the point are returned, filtered through CanSelect against the current
        /// workspace's filters.
        /// </summary>
        protected IEnumerable<IFigure> HitTestMany(Point point)
        {
            var foundItems = Drawing.Figures.HitTestMany(point);

            return foundItems.Where(f => CanSelect(f, Workspace.FilterContext));
        }

        /// <summary>
        /// The first matching type test wins, so the order of branches decides the filter for a
        /// figure matching several. Plain Polyline and Bezier figures and any unlisted type get no
        /// entry and are rejected; the rest need an entry that is both visible and selectable.
        /// </summary>
        private static bool CanSelect(IFigure f, ViewFilterContext filter)
        {
            ViewFilterEntry entry = null;
            if (f is GrCutOut2D)
                entry = filter.Get(SelectionFilterEnum.CutOut);
            else if (f is GrUVNode)
                entry = filter.Get(SelectionFilterEnum.Node);
            else if (f is GrPlateProfile)
                entry = filter.Get(SelectionFilterEnum.Plate);
            else if (f is GrEppPlateIntersection2D)
                entry = filter.Get(SelectionFilterEnum.Epp);
            else if (f is GrPlateSeam)
                entry = filter.Get(SelectionFilterEnum.TrvBulkPlateSeam);
            else if (f is IGrUVSegment)
                entry = filter.Get(SelectionFilterEnum.Segment);
            else if (f is Polyline || f is Bezier)
                entry = null; // should be hit by IGrUVSegment
            else if (f is GrStiffener2D)
                entry = filter.Get(SelectionFilterEnum.Stiffener);
            else if (f is GrTrvStiffener || f is GrTrvStiffenerSpan)
                entry = filter.Get(SelectionFilterEnum.TrvStiffener);
            else if (f is GrTrvStiffenerSpanPlateIntersection)
                entry = filter.Get(SelectionFilterEnum.PlateStiffenerSpanPlateIntersection);
            else if (f is GrCell2D)
                entry = filter.Get(SelectionFilterEnum.PlateCell);
            else if (f is GrTrvPlate)
                entry = filter.Get(SelectionFilterEnum.TrvBulkPlate);
            else if (f is GrTrvSurfaceGeometry)
                entry = filter.Get(SelectionFilterEnum.TrvSurfaceGeometry);
            else if (f is GrTrvSurfaceScantlings)
                entry = filter.Get(SelectionFilterEnum.TrvSurfaceScantlings);
            else if (f is GrTrvPlateStiffenerSpanPlateIntersection)
                entry = filter.Get(SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection);
            else if (f is TrvPlateStiffenerElement)
                entry = filter.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
            else if (f is GrConnection)
                entry = filter.Get(SelectionFilterEnum.Connections);
            else if (f is GrTrvEppPlateIntersection)
                entry = filter.Get(SelectionFilterEnum.TrvBulkEpp);

            if (entry == null)
                return false;

            return entry.Visible && entry.Selectable;
        }

        protected void AskWhatToSelect(IEnumerable<IFigure> foundItems, Action<IFigure> doSelect)
        {
            // StaysOpen false closes the popup on a click outside it; it opens at the mouse
            // position over the parent canvas.
            var popup = new Popup()
            {
                AllowsTransparency = true,
                StaysOpen = false,
                PlacementTarget = ParentCanvas,
                Placement = PlacementMode.MousePoint
            };

            ListBox list = new ListBox { ItemsSource = foundItems };
            popup.Child = list;

            // The current hit is preselected when it is among the candidates.
            if (foundItems.Contains(found))
            {
                list.SelectedItem = found;
            }

            // moving is emptied, so no figure remains in the drag list while the choice is open.
            moving.Clear();
            popup.IsOpen = true;

            // A change that only removes items puts the removed item back, so once something is
            // selected the list cannot be left with nothing selected.
            list.SelectionChanged += (s, e) =>
            {
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 0)
                {
                    (s as ListBox).SelectedItem = e.RemovedItems[0];
                    e.Handled = true;
                }
            };

            // Releasing the mouse on the list closes the popup and passes the selected figure to
            // doSelect.
            list.MouseUp += (s, e) =>
            {
                ((s as ListBox).Parent as Popup).IsOpen = false;

                doSelect(list.SelectedItem as IFigure);
            };

            list.KeyUp += (s, e) =>
            {
                // Escape closes without choosing; Enter closes and passes the selected figure to
                // doSelect.
                switch (e.Key)
                {
                    case Key.Escape:
                        ((s as ListBox).Parent as Popup).IsOpen = false;
                        break;
                    case Key.Enter:
                        ((s as ListBox).Parent as Popup).IsOpen = false;
                        doSelect(list.SelectedItem as IFigure);
                        break;
                }
            };

            // Focus goes to the list so Escape and Enter reach its KeyUp handler.
            list.Focus();
        }
    }
}
