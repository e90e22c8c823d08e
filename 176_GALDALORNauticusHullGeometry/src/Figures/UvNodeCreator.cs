/*
 * Turns mouse and keyboard input on the drawing into new UV nodes for the current panel and shows
 * a rubber-band segment from the panel's last node to the pointer. MouseMove checks whether the
 * pointer lies in panels that fit the segment, applies optional snapping, colours the rubber band
 * red on error and picks a tooltip. MouseDown repeats the snapping on the click point, raises
 * NodeAdded with the final coordinates and then drops the rubber band, so the next move draws a
 * new one from the new last node. A short, nearly still right click, Escape or Stopping ends or
 * restarts the mode; either way a panel left with fewer than two nodes is deleted. The rubber
 * band, the hovered snap target and the right-click gesture data are state shared across these
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DynamicGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;


namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class UvNodeCreator : Dragger
    {
        #region Private Fields

        /// <summary>
        /// Builds and times the node, stiffener and grid tooltips; it is created in the constructor
        /// and never replaced.
        /// </summary>
        private readonly TooltipCreationHelper _tooltipCreationHelper;
        /// <summary>
        /// Pointer position at the last right-button press, from which MouseMove measures how far
        /// the pointer has travelled.
        /// </summary>
        private Point _rightMouseDownClick;
        /// <summary>
        /// Largest distance from the right-click point seen by MouseMove since the last right
        /// press; MouseRightUp treats a right click as a gesture only while this stays under 0.02.
        /// </summary>
        private double _maxDistance;
        /// <summary>
        /// Started on each right press and read on release, so a click held 600 ms or longer does
        /// not end or restart the mode.
        /// </summary>
        private Stopwatch _stopWatch;
        /// <summary>
        /// Rubber-band style taken on the first ModifyRubberband call and restored whenever the
        /// pointer position is valid again.
        /// </summary>
        private IFigureStyle _defaultRubberBandStyle;
        /// <summary>
        /// Clone of the rubber-band style, coloured red when it is a LineStyle, shown while the
        /// pointer position is invalid.
        /// </summary>
        private IFigureStyle _errorRubberBandStyle;
        /// <summary>
        /// Stiffener, seam or other figure now highlighted as a snap target; it is set only by the
        /// snap methods and is un-highlighted once a move or click snaps to none of them.
        /// </summary>
        private IFigure _currentOver;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Raised by AddNode with the X and Y of the clicked point after any snapping has been
        /// applied.
        /// </summary>
        public event AddNodeHandler NodeAdded;

        /// <summary>
        /// Raised when the mode ends, with the current panel and the Type, after a panel with fewer
        /// than two nodes has been deleted.
        /// </summary>
        public event AddNodeModeExitHandler AddNodeModeExit;

        /// <summary>
        /// Raised when the mode restarts, on reaching MaxNumberOfPoints or on a short right click
        /// in TransverseTTBulkhead mode.
        /// </summary>
        public event AddNodeModeExitHandler AddNodeModeReset;

        /// <summary>
        /// Raised with true when the pointer position is invalid and with false when it is valid.
        /// </summary>
        public event CustomDraggerChangeCursorHandler AddNodeModeChangeCursor;

        #endregion Public Events

        #region Private Properties

        /// <summary>
        /// Segment from the panel's last node to the pointer; it has two FreePoint dependencies and
        /// is null until the first CreateRubberband call and again after ClearRubberband.
        /// </summary>
        private Segment LineRubberband { get; set; }

        /// <summary>
        /// Moving end of the rubber band, which follows the pointer and is kept hidden; null when
        /// there is no rubber band.
        /// </summary>
        private FreePoint EndPointLineRubberband =>
            LineRubberband?.Dependencies.LastOrDefault() as FreePoint;

        /// <summary>
        /// Fixed start of the rubber band, kept on the panel's last node.
        /// </summary>
        private FreePoint StartPointLineRubberband =>
            LineRubberband?.Dependencies.FirstOrDefault() as FreePoint;

        #endregion Private Properties

        #region Public Properties

        private int _maxNumberOfPoints = Int32.MaxValue;

        public int MaxNumberOfPoints
        {
            get => _maxNumberOfPoints;
            // Zero or negative values mean no limit: setting 0 stores Int32.MaxValue, while
            // setting 3 makes MouseDown restart the mode once the panel holds three nodes.
            set => _maxNumberOfPoints = value > 0 ? value : Int32.MaxValue;
        }

        /// <summary>
        /// Selects the snapping applied, whether feasible-panel checks run and whether a short
        /// right click ends or restarts the mode.
        /// </summary>
        public AddNodeType Type { get; set; }

        #endregion Public Properties

        #region Constructor

        public UvNodeCreator()
        {
            _tooltipCreationHelper = new TooltipCreationHelper();
        }

        #endregion Constructor

        #region Public Methods

        public GeneralPanel CurrentPanel { get; set; }

        /// <summary>
        /// Fallback after an exception in a mouse handler: hands the drawing back to its default
        /// behaviour, hides the rubber band and closes tooltip and highlight.
        /// </summary>
        private void SwitchToDefaultBehavior(object sender)
        {
            Drawing.SetDefaultBehavior();
            ResetRubberband();
            ForceCloseTooltip(sender);
            ResetHighlighted();
        }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Double and later clicks are ignored, so a double-click adds one node, not two.
            if (e.ClickCount != 1) return;
            try
            {
                var coordinates = Coordinates(e);
                var flagTrvPlateStiffener = false;
                var flagLongStiffener = false;
                var flagPlateSeam = false;
                var snappedHorVert = false;
                // With Shift held and a rubber band present, the point is aligned through
                // SnapHorVertToPoints and the stiffener or seam snapping below is skipped.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                {
                    var start = StartPointLineRubberband;
                    if (start != null)
                    {
                        // Holding A as well leaves the rubber-band start out of the reference
                        // points passed to SnapHorVertToPoints.
                        if (Keyboard.IsKeyDown(Key.A))
                        {
                            coordinates = SnapHorVertToPoints(coordinates, EndPointLineRubberband);
                        }
                        else
                        {
                            coordinates = SnapHorVertToPoints(coordinates, EndPointLineRubberband, new[] { start.Coordinates });
                        }
                        snappedHorVert = true;
                    }
                }

                if (!snappedHorVert)
                {
                    // Type decides the snap target: transverse plate stiffeners first and then
                    // longitudinal stiffeners in TransverseTTBulkhead mode, plate seams in
                    // GridCuts mode, each only when its setting is on.
                    if (Type == AddNodeType.TransverseTTBulkhead &&
                        Settings.Instance.EnableSnapToStiff)
                    {
                        flagTrvPlateStiffener = SnapToTrvPlateStiffener(ref coordinates);
                        if (!flagTrvPlateStiffener)
                            flagLongStiffener = SnapToLongitudinalStiffener(ref coordinates);
                    }
                    else if (Type == AddNodeType.GridCuts &&
                        Settings.Instance.EnableSnapToLine)
                    {
                        flagPlateSeam = SnapToPlateSeam(ref coordinates);
                    }
                }

                // When no stiffener or seam caught the click, the figure still highlighted from
                // the last move is cleared so it does not stay lit after the node is placed.
                if (!flagTrvPlateStiffener && !flagLongStiffener && !flagPlateSeam &&
                    _currentOver != null)
                {
                    ResetCurrentOver();
                    _currentOver = null;
                }

                // Runs before AddNode, so it still measures from the node that was last before
                // this click.
                PreparePerpendicularOutSnapping(coordinates);

                AddNode(coordinates);
                ForceCloseTooltip(sender);
                ResetHighlighted();

                // Compares the panel's node count after the NodeAdded handlers have run; a null
                // panel never equals the limit.
                if (CurrentPanel?.UVNodes.Count == MaxNumberOfPoints)
                {
                    ResetAddNodeMode();
                }
            }
            catch (Exception ex)
            {
                // Any failure while adding a node is logged and the tool falls back to default
                // behaviour instead of passing the exception on.
                Console.WriteLine(@"Failure occurs on mouse down event: " + ex.Message +
                    @" (Switch back to default geometry mode)");
                SwitchToDefaultBehavior(sender);
            }
        }

        /// <summary>
        /// Sets the inherited snapAngle to the normal of the direction from the panel's last node
        /// to the click, or of the snapped figure's angle when the panel has no nodes. For last
        /// node (0,0) and click (1,1), Atan2 gives π/4, the 90° turn makes it 3π/4, and
        /// snapAnglePoint becomes (1,1). Directions within about 0.57° of horizontal or vertical
        /// (sine or cosine under 0.01) clear snapAngle instead, e.g. a click at (1,0) gives angle 0
        /// and sine 0.
        /// </summary>
        private void PreparePerpendicularOutSnapping(Point coordinates)
        {
            if (CurrentPanel?.UVNodes.Count > 0)
            {
                var selectedNode = CurrentPanel.UVNodes.Last();
                snapAngle = Math.Atan2(coordinates.Y - selectedNode.Y, coordinates.X - selectedNode.X);
            }
            else
            {
                snapAngle = SnappedFigure?.GetAngle(coordinates);
            }

            if (snapAngle.HasValue)
            {
                if (Math.Abs(Math.Sin(snapAngle.Value)) < 0.01 || Math.Abs(Math.Cos(snapAngle.Value)) < 0.01)
                {
                    snapAngle = null;
                    return;
                }

                snapAngle += Math.PI / 2;
                snapAnglePoint = new Point(coordinates.X, coordinates.Y);
            }
        }

        public override void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            // Resets the gesture data so the distance and time of this right click are measured
            // from zero.
            _maxDistance = 0;
            _rightMouseDownClick = Coordinates(e);
            base.MouseRightDown(sender, e);
            _stopWatch = new Stopwatch();
            _stopWatch.Start();
        }

        public override void MouseRightUp(object sender, MouseButtonEventArgs e)
        {
            base.MouseRightUp(sender, e);
            _stopWatch.Stop();
            // Only a click released within 600 ms after moving less than 0.02 counts as the exit
            // or reset gesture; a longer hold or a drag leaves the mode as it is.
            if (_stopWatch.ElapsedMilliseconds < 600 && _maxDistance < 0.02)
            {
                switch (Type)
                {
                    case AddNodeType.GirdersBulkheads:
                    case AddNodeType.GridCuts:
                    case AddNodeType.TransversePlateBulkhead:
                        ExitAddNodeMode();
                        break;

                    case AddNodeType.TransverseTTBulkhead:
                        ResetAddNodeMode();
                        break;

                    // Any other Type throws here; this handler does not catch it.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override void KeyDown(object sender, KeyEventArgs e)
        {
            base.KeyDown(sender, e);

            // Only Escape ends the mode; other keys only reach the base handler.
            if (e.Key != Key.Escape) return;
            ExitAddNodeMode();
        }

        private void ResetAddNodeMode()
        {
            HandleInvalidGeneralPanel();
            AddNodeModeReset?.Invoke(CurrentPanel, Type);
        }

        private void ExitAddNodeMode()
        {
            HandleInvalidGeneralPanel();
            AddNodeModeExit?.Invoke(CurrentPanel, Type);
            _tooltipCreationHelper?.StopTooltipAndVanishDelayTimer();
        }

        /// <summary>
        /// Deletes the current panel from its parent part when it has fewer than two nodes, e.g.
        /// when the mode ends after a single click. EndUnsafeSuspend is called on every exit and
        /// reset, whether or not the panel was deleted.
        /// </summary>
        private void HandleInvalidGeneralPanel()
        {
            if (CurrentPanel == null || CurrentPanel.UVNodes.Count < 2)
            {
                using (new InitializationScope(false, false))
                {
                    CurrentPanel?.ParentPart?.DeleteGeneralPanelParent(CurrentPanel);
                }
            }

            NauticusHullUndoRedoService.EndUnsafeSuspend();
        }

        public override void Stopping()
        {
            ExitAddNodeMode();
        }

        public override void KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing either Shift key clears the guide lines left over from Shift alignment.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                ClearVisibleGuiderLines();
            }

            base.KeyUp(sender, e);
        }

        /// <summary>
        /// Holding Ctrl turns off the inherited snapping for as long as it is held.
        /// </summary>
        protected override bool IsSnappingTemporarilyDisabled =>
            _forceDisableSnapping || (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        /// <summary>Drops the nodes being dragged, so the next pointer move drags nothing.</summary>
        public void ResetMoving()
        {
            moving.Clear();
            startedMoving = false;
        }

        /// <summary>
        /// Hides the segment and its visible points but keeps them in the drawing, so
        /// CreateRubberband can show them again without rebuilding.
        /// </summary>
        public void ResetRubberband()
        {
            if (LineRubberband == null) return;
            LineRubberband.Visible = false;
            LineRubberband.UpdateVisual();
            foreach (var d in LineRubberband.Dependencies)
            {
                if (d.Visible)
                {
                    d.Visible = false;
                    d.UpdateVisual();
                }
            }
        }

        /// <summary>
        /// Removes both points and the segment from the drawing and forgets the segment, so the
        /// next CreateRubberband call builds a new one.
        /// </summary>
        public void ClearRubberband()
        {
            if (LineRubberband == null) return;
            foreach (var d in LineRubberband.Dependencies)
            {
                Actions.Remove(d);
            }
            Actions.Remove(LineRubberband);
            LineRubberband = null;
        }

        private void AddNode(Point coordinates)
        {
            // The rubber band is dropped after the event, so the next move starts the segment from
            // whatever node is now last.
            NodeAdded?.Invoke(coordinates.X, coordinates.Y);
            ClearRubberband();
        }

        /// <summary>
        /// On error the rubber band is first created or moved to the pointer, so it exists to be
        /// coloured red. Both styles are cached from the first segment seen, so segments created
        /// later switch between the same two style objects.
        /// </summary>
        private void ModifyRubberband(bool error, Point coordinates)
        {
            if (error)
            {
                CreateRubberband(coordinates);
            }

            if (LineRubberband != null)
            {
                _defaultRubberBandStyle ??= LineRubberband.Style;
                if (_errorRubberBandStyle == null)
                {
                    _errorRubberBandStyle = LineRubberband.Style.Clone();
                    if (_errorRubberBandStyle is LineStyle st)
                    {
                        st.Color = Colors.Red;
                    }
                }
                LineRubberband.Style = error ? _errorRubberBandStyle : _defaultRubberBandStyle;
                LineRubberband.ApplyStyle();
                EndPointLineRubberband?.MoveTo(coordinates);
                LineRubberband.UpdateVisual();
            }
        }

        private void ModifyCursorAndRubberband(bool error, Point coordinates)
        {
            AddNodeModeChangeCursor?.Invoke(error);
            ModifyRubberband(error, coordinates);
        }

        /// <summary>
        /// Checks whether the pointer and the segment being drawn lie in panels that fit together,
        /// and returns those panels in feasiblePanels. GirdersBulkheads skips every check.
        /// Otherwise the pointer must lie in at least one feasible panel; with a rubber band
        /// present, those panels are also run through MatchFeasiblePanels with the panels at the
        /// start point, and the match must not be empty. If the segment midpoint lies in exactly
        /// one panel that is not among the matched ones, the segment is rejected. The cursor and
        /// rubber band are updated to match the result.
        /// </summary>
        private bool AreFeasiblePanelsMatching(Point coordinates, out List<object> feasiblePanels)
        {
            feasiblePanels = new List<object>();

            if (Type == AddNodeType.GirdersBulkheads) // No feasible panel restrictions for girder/bulkhead
            {
                ModifyCursorAndRubberband(false, coordinates);
                return true;
            }

            feasiblePanels = TrvBulkHelper.ResolveFeasiblePanels(coordinates, Drawing);
            if (feasiblePanels.Count < 1)
            {
                ModifyCursorAndRubberband(true, coordinates);
                return false;
            }

            var start = StartPointLineRubberband;
            if (start != null)
            {
                var feasiblePanelsAtStartPos = TrvBulkHelper.ResolveFeasiblePanels(new Point(start.X, start.Y), Drawing);

                feasiblePanels = TrvBulkHelper.MatchFeasiblePanels(feasiblePanels, feasiblePanelsAtStartPos);
                if (feasiblePanels.Count < 1)
                {
                    ModifyCursorAndRubberband(true, coordinates);
                    return false;
                }

                var feasiblePanelsAtSegmentMidPos = TrvBulkHelper.ResolveFeasiblePanels(
                    new Point((start.X + coordinates.X) / 2, (start.Y + coordinates.Y) / 2), Drawing);

                if (feasiblePanelsAtSegmentMidPos.Count == 1 &&
                    !feasiblePanels.Contains(feasiblePanelsAtSegmentMidPos[0]))
                {
                    ModifyCursorAndRubberband(true, coordinates);
                    return false;
                }

                // From here on the panels at the midpoint, not the matched ones, are what the
                // overlap check receives.
                feasiblePanels = feasiblePanelsAtSegmentMidPos;
            }

            ModifyCursorAndRubberband(false, coordinates);
            return true;
        }

        /// <summary>
        /// Checks for an overlap only when the current panel belongs to a GeneralUVPath. The path's
        /// first node, in metres, and the pointer give the proposed segment; a seam path is checked
        /// first and a stiffener path only when the seam check does not report an overlap.
        /// </summary>
        private bool IsOverlapping(Point coordinates, List<object> feasiblePanels)
        {
            if (CurrentPanel?.GetParent() is GeneralUVPath iPath)
            {
                var flagSeam = Utilities.PathIsSeam(iPath, out var seam);
                var flagStiffener = Utilities.PathIsStiffener(iPath, out var sff);
                var u = iPath.GeneralPanel.UVNodes.First().UPos.ValueInMeter;
                var v = iPath.GeneralPanel.UVNodes.First().VPos.ValueInMeter;
                if (flagSeam && Utilities.IsPathOverlappingWithExisting(seam, iPath, u, v,
                    coordinates.X, coordinates.Y, feasiblePanels))
                {
                    return true;
                }
                else if (flagStiffener && Utilities.IsPathOverlappingWithExisting(sff, iPath, u, v,
                    coordinates.X, coordinates.Y, feasiblePanels))
                {
                    return true;
                }
            }
            return false;
        }

        private void ResetToolTipAndHighlight(object sender)
        {
            // Only a tooltip that is already set is closed; the highlight is cleared together with
            // it.
            if ((sender as System.Windows.FrameworkElement)?.ToolTip != null)
            {
                ResetTooltip(sender);
                ResetHighlighted();
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                base.MouseMove(sender, e);
                // Reads the pointer position the base handler has just stored; later snapping only
                // changes this local copy.
                var coordinates = oldCoordinates;
                var panelsMatching = AreFeasiblePanelsMatching(coordinates, out List<object> feasiblePanels);
                var flagTrvPlateStiffener = false;
                var flagLongStiffener = false;
                var flagPlateSeam = false;
                if (panelsMatching)
                {
                    // The distance from the last right click is tracked only while the panels
                    // match, so the gesture check in MouseRightUp sees only these moves.
                    var maxDistance = (coordinates - _rightMouseDownClick).Length;
                    if (maxDistance > _maxDistance)
                    {
                        _maxDistance = maxDistance;
                    }
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                    {
                        var start = StartPointLineRubberband;
                        if (start != null)
                        {
                            coordinates = SnapHorVertToPoints(coordinates, EndPointLineRubberband, new[] { start.Coordinates });
                        }
                    }
                    // A node tooltip under the pointer takes priority: stiffener and seam snapping
                    // run only when point snapping is off or no node tooltip was made.
                    if (!Settings.Instance.EnableSnapToPoint || !HandleTooltip(sender, e))
                    {
                        ResetToolTipAndHighlight(sender);

                        if (Type == AddNodeType.TransverseTTBulkhead &&
                            Settings.Instance.EnableSnapToStiff)
                        {
                            flagTrvPlateStiffener = SnapToTrvPlateStiffener(ref coordinates);
                            if (!flagTrvPlateStiffener)
                                flagLongStiffener = SnapToLongitudinalStiffener(ref coordinates);
                        }
                        else if (Type == AddNodeType.GridCuts &&
                            Settings.Instance.EnableSnapToLine)
                        {
                            flagPlateSeam = SnapToPlateSeam(ref coordinates);
                        }
                    }
                }
                else
                {
                    if (!HandleTooltip(sender, e))
                    {
                        ResetToolTipAndHighlight(sender);
                    }
                }

                // A move that snaps to no stiffener or seam un-highlights the last snap target.
                if (!flagTrvPlateStiffener && !flagLongStiffener && !flagPlateSeam &&
                    _currentOver != null)
                {
                    ResetCurrentOver();
                    _currentOver = null;
                }

                if (Type != AddNodeType.GirdersBulkheads) // For bulkhead check drawing handles overlapping
                {
                    var start = StartPointLineRubberband;
                    // The overlap check waits until the pointer is more than Tolerance.Snap1D from
                    // the start in X or Y, so a segment of near-zero length is never tested.
                    if (start != null && (Math.Abs(coordinates.X - start.X) > Tolerance.Snap1D
                            || Math.Abs(coordinates.Y - start.Y) > Tolerance.Snap1D))
                    {
                        if (IsOverlapping(coordinates, feasiblePanels))
                        {
                            // The red style set here stays on, because CreateRubberband below only
                            // moves the points and does not change the style.
                            ModifyCursorAndRubberband(true, coordinates);
                        }
                    }
                }

                // When the panels do not match, the rubber band was already moved and coloured red
                // inside AreFeasiblePanelsMatching.
                if (panelsMatching)
                    CreateRubberband(coordinates);
                // The tooltip follows the snap result: transverse plate stiffener first, then
                // longitudinal stiffener, otherwise the grid line under the pointer.
                if (flagTrvPlateStiffener)
                    HandleTrvPlateStiffenerTooltip(sender, e);
                else if (flagLongStiffener)
                    HandleLongitudinalStiffenerTooltip(sender, e);
                else
                    HandleGridTooltip(sender, e);
            }
            catch (Exception ex)
            {
                // Any failure during a move is logged and the tool falls back to default
                // behaviour.
                Console.WriteLine(@"Failure occurs on mouse move event: " + ex.Message);
                SwitchToDefaultBehavior(sender);
            }
        }

        private bool SnapToTrvPlateStiffener(ref Point coordinates)
        {
            GrTrvPlateStiffener tmpChosen = null;
            // The first stiffener whose SnapTo succeeds wins, and SnapTo may change coordinates
            // through ref. The tolerance setting is divided by 1000, so a setting of 5 gives
            // 0.005.
            foreach (var figure in Drawing.Figures.Where(f => f is GrTrvPlateStiffener).Cast<GrTrvPlateStiffener>())
            {
                if (figure.SnapTo(ref coordinates, tolerance: Settings.Instance.SnapTolerance / 1000))
                {
                    tmpChosen = figure;
                    break;
                }
            }
            if (tmpChosen != null)
            {
                // Other snap highlights are cleared, and the new target is lit only when it
                // differs from the current one, so resting on one stiffener does not toggle its
                // style on each move.
                ClearSnappedFiguresAndStyles();
                if (_currentOver != tmpChosen)
                {
                    ResetCurrentOver();
                    _currentOver = tmpChosen;

                    SetCurrentOver(_currentOver, true);
                }
                return true;
            }
            return false;
        }

        private bool SnapToPlateSeam(ref Point coordinates)
        {
            GrPlateSeam tmpChosen = null;
            // Same first-match rule and tolerance as the stiffener snap, applied to plate seams
            // for GridCuts.
            foreach (var figure in Drawing.Figures.OfType<GrPlateSeam>())
            {
                if (figure.SnapTo(ref coordinates, tolerance: Settings.Instance.SnapTolerance / 1000))
                {
                    tmpChosen = figure;
                    break;
                }
            }
            if (tmpChosen != null)
            {
                ClearSnappedFiguresAndStyles();
                if (_currentOver != tmpChosen)
                {
                    ResetCurrentOver();
                    _currentOver = tmpChosen;

                    SetCurrentOver(_currentOver, true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a tooltip only for a transverse plate stiffener highlighted by the last snap; any
        /// other target leaves the tooltip alone.
        /// </summary>
        private void HandleTrvPlateStiffenerTooltip(object sender, MouseEventArgs e)
        {
            if (_tooltipCreationHelper == null || !(_currentOver is GrTrvPlateStiffener)) return;

            var toolTip = _tooltipCreationHelper.InitTooltip(sender);
            var sb = new System.Text.StringBuilder();
            var figures = new List<IFigure>() { _currentOver };
            _tooltipCreationHelper.CreateTrvBulkStiffenerTooltip(figures, sb);
            _tooltipCreationHelper.AdjustToolTipForDisplay(toolTip, sender, e, sb);
        }

        private bool SnapToLongitudinalStiffener(ref Point coordinates)
        {
            // Takes the stiffener hit at the pointer and, unlike the other snaps, replaces the
            // coordinates with the stiffener's own position.
            var closeGh = Drawing.Figures.HitTest<GrStiffener2D>(coordinates);
            if (closeGh != null)
            {
                ClearSnappedFiguresAndStyles();
                if (_currentOver != closeGh)
                {
                    ResetCurrentOver();
                    _currentOver = closeGh;

                    SetCurrentOver(_currentOver, true);
                }
                coordinates = new Point(closeGh.Stiffener.Position.X, closeGh.Stiffener.Position.Y);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Figures with their own hover display get a hover style; any other figure is marked as
        /// selected instead, and unmarked with false.
        /// </summary>
        private static void SetCurrentOver(IFigure figure, bool iMouseOver)
        {
            if (figure is IHoverDisplay h)
            {
                // Set hover-style over GrTrvPlateStiffener
                h.AssignHoverStyle(iMouseOver);
            }
            else
            {
                figure.Selected = iMouseOver;
            }
        }

        /// <summary>
        /// Does not clear _currentOver; callers either replace it or set it to null themselves.
        /// </summary>
        private void ResetCurrentOver()
        {
            if (_currentOver == null) return;
            SetCurrentOver(_currentOver, false);
        }

        private void HandleLongitudinalStiffenerTooltip(object sender, MouseEventArgs e)
        {
            // Only a longitudinal stiffener highlighted by the last snap gets this tooltip.
            if (_tooltipCreationHelper == null || !(_currentOver is GrStiffener2D)) return;

            var toolTip = _tooltipCreationHelper.InitTooltip(sender);
            var sb = new System.Text.StringBuilder();
            _tooltipCreationHelper.CreateStiffenerTooltipForSnapping(_currentOver, sb);
            _tooltipCreationHelper.AdjustToolTipForDisplay(toolTip, sender, e, sb);
        }

        /// <summary>
        /// Returns true only when a node tooltip was built for a visible node at the raw pointer
        /// position. The match uses exact equality of coordinates, not a tolerance. When no node
        /// matches, or the drawing has no figures, the delay timer is stopped and any open tooltip
        /// and highlight are cleared.
        /// </summary>
        private bool HandleTooltip(object sender, MouseEventArgs e)
        {
            if (_tooltipCreationHelper == null) return false;

            var createdNodeTooltip = false;
            var missedCoordinates = false;
            var mainFigures = this.Drawing.Figures;
            if (mainFigures != null && mainFigures.Count > 0)
            {
                var xCursorPos = Coordinates(e);

                // Node snapping puts its position at the cursor coordinates (xCursorPos)
                var selectedNode = mainFigures.OfType<GrUVNode>().FirstOrDefault(
                    node => node.Visible && node.Shape != null && node.Coordinates == xCursorPos);

                var toolTip = _tooltipCreationHelper.InitTooltip(sender);
                var sb = new System.Text.StringBuilder();

                if (selectedNode != null)
                {
                    _tooltipCreationHelper.CreateNodeTooltip(selectedNode, sb);
                    createdNodeTooltip = true;
                }
                else
                {
                    missedCoordinates = true;
                }

                if (!missedCoordinates)
                {
                    _tooltipCreationHelper.AdjustToolTipForDisplay(toolTip, sender, e, sb);
                }
                else
                {
                    _tooltipCreationHelper.StopTooltipDelayTimer();
                }
            }
            else
            {
                missedCoordinates = true;
            }

            if (sender is System.Windows.FrameworkElement f && missedCoordinates
                && f.ToolTip != null)
            {
                ResetTooltip(sender);
                ResetHighlighted();
            }
            return createdNodeTooltip;
        }

        private void HandleGridTooltip(object sender, MouseEventArgs e)
        {
            // Grid tooltips appear only with grid snapping on and a coordinate grid present.
            if (_tooltipCreationHelper == null || Drawing?.CoordinateGrid == null
                || !Settings.Instance.EnableSnapToGrid) return;

            // The pointer is converted to logical coordinates relative to ParentCanvas, and only
            // the first grid line found under it is used.
            var bestGridLineX = this.Drawing.CoordinateGrid.GridLines.
                GridLineUnderPoint(this.ToLogical(e.GetPosition(ParentCanvas))).
                    FirstOrDefault();

            if (bestGridLineX != null)
            {
                var toolTip = _tooltipCreationHelper.InitTooltip(sender);

                var sb = new System.Text.StringBuilder();
                var createdGridToolTip =
                    _tooltipCreationHelper.CreateGridLineTooltip(bestGridLineX, sb);

                if (!createdGridToolTip)
                {
                    _tooltipCreationHelper.AdjustToolTipForDisplay(toolTip, sender, e, sb);
                }
                else
                {
                    _tooltipCreationHelper.StopTooltipDelayTimer();
                }

                if (sender is System.Windows.FrameworkElement f && createdGridToolTip
                    && f.ToolTip != null)
                {
                    ResetTooltip(sender);
                    ResetHighlighted();
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Keeps the rubber band running from the panel's last node to iArrowPosition, creating it
        /// on first use. A panel without a parent part clears the rubber band, and a panel without
        /// nodes leaves it as it is.
        /// </summary>
        private void CreateRubberband(Point iArrowPosition)
        {
            if (CurrentPanel.ParentPart == null)
            {
                if (LineRubberband != null)
                {
                    ClearRubberband();
                }
                return;
            }

            var nodes = CurrentPanel?.UVNodes;
            if (nodes == null || !nodes.Any())
                return;

            var selectedNode = nodes.Last();

            var p1 = new Point(selectedNode.X, selectedNode.Y);
            var p2 = iArrowPosition;

            // update
            if (LineRubberband != null)
            {
                // A segment that no longer has exactly two points cannot be moved by the code
                // below, so it is removed; the next call builds a new one.
                if (LineRubberband.Dependencies.Count != 2)
                {
                    ClearRubberband();
                    return;
                }
                EndPointLineRubberband?.MoveTo(p2);
                // The start point moves only when it differs from the last node beyond tolerance.
                if (StartPointLineRubberband != null && !StartPointLineRubberband.Coordinates.EqualsWithTolerance(p1))
                {
                    StartPointLineRubberband.MoveTo(p1);
                }
                // Shows the segment and its start point again after ResetRubberband; the end point
                // stays hidden.
                LineRubberband.Visible = true;
                LineRubberband.UpdateVisual();

                if (LineRubberband.Dependencies.FirstOrDefault() is FreePoint fp && fp.Visible == false)
                {
                    fp.Visible = true;
                    fp.UpdateVisual();
                }
            }
            else // create
            {
                IList<IFigure> points = new IFigure[]
                {
                    Factory.CreateFreePoint(this.Drawing, p1),
                    Factory.CreateFreePoint(this.Drawing, p2),
                };
                // The end point under the pointer is hidden from creation on, so only the line and
                // its start point show.
                points[1].Visible = false;
                LineRubberband = Factory.CreateSegment(this.Drawing, points);
                Actions.AddFigureAndDependencies(this.Drawing, this.LineRubberband);
            }
        }

        public void ForceCloseTooltip(object sender)
        {
            // Senders that are not FrameworkElements are ignored, and their tooltip timers keep
            // running.
            if (!(sender is FrameworkElement)) return;

            _tooltipCreationHelper?.StopTooltipAndVanishDelayTimer();
            ResetTooltip(sender);
        }

        public void ResetTooltip(object sender)
        {
            if (sender != null)
            {
                if (sender is FrameworkElement targetElement)
                {
                    // Only a ToolTip object is closed; other tooltip content set on the element is
                    // left untouched.
                    var tooltip = targetElement.ToolTip as ToolTip;
                    if (tooltip != null)
                    {
                        tooltip.Visibility = Visibility.Collapsed;
                        tooltip.IsOpen = false;
                    }
                }
            }
        }

        public void ResetHighlighted()
        {
            _tooltipCreationHelper?.ResetHighlighted();
        }

        public override FrameworkElement CreateIcon()
        {
            // The toolbar icon is a single point at the centre of the icon canvas.
            return IconBuilder.BuildIcon().Point(0.5, 0.5).Canvas;
        }

        #endregion Private Methods

        #region Public Properties

        public override string Name => "Node";

        public override string HintText => "Click to create a node.";

        #endregion Public Properties
    }
}
