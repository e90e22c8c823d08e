// Stand-in for the DynamicGeometry figure library: pointer behaviours (what a press, drag and key do on a drawing),
// the dragger that moves figures with snapping, and the undoable figure actions with their action manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DynamicGeometry
{
    /// <summary>What the pointer does on a drawing.</summary>
    public class Behavior
    {
        public static Behavior Default { get; set; }

        public Drawing Drawing { get; set; }

        public virtual string Name => GetType().Name;

        public virtual string HintText => "";

        /// <summary>The figure the pointer last snapped onto.</summary>
        public ISnapableFigure SnappedFigure { get; protected set; }

        /// <summary>The settings the behaviour shows in a property grid.</summary>
        public virtual object PropertyBag => null;

        private FrameworkElement icon;

        public FrameworkElement Icon => icon ?? (icon = CreateIcon());

        public virtual FrameworkElement CreateIcon() => new Canvas();

        public Canvas ParentCanvas => Drawing?.Canvas;

        /// <summary>Where the pointer is, in drawing coordinates.</summary>
        public Point Coordinates(MouseEventArgs e) => ToLogical(e.GetPosition(ParentCanvas));

        /// <summary>Where the pointer is, snapped to the grid lines when asked (and the settings allow it).</summary>
        public Point Coordinates(MouseEventArgs e, bool useSnapping) =>
            Coordinates(e, null, useSnapping && Settings.Instance.EnableSnapToPoint, useSnapping && Settings.Instance.EnableSnapToGrid, false);

        /// <summary>
        /// Where the pointer is, snapped onto a point of the drawing (other than the one given) within the snap
        /// tolerance, else onto the grid lines near it, as the flags allow.
        /// </summary>
        public Point Coordinates(MouseEventArgs e, object exceptFigure, bool snapToPoint, bool snapToGrid, bool snapToCenter)
        {
            var coordinates = Coordinates(e);
            var tolerance = Drawing.CoordinateSystem.ToLogical(Settings.Instance.SnapTolerance);
            if (snapToPoint)
            {
                var near = Drawing.Figures.OfType<IPoint>().Where(p => p != exceptFigure && p.Visible)
                    .OrderBy(p => p.Coordinates.Distance(coordinates)).FirstOrDefault();
                if (near != null && near.Coordinates.Distance(coordinates) <= tolerance) return near.Coordinates;
            }
            return snapToGrid ? Drawing.CoordinateGrid.GridLines.GetSnapToGridPosition(coordinates, GridSnapFilter.BOTH) : coordinates;
        }

        public Point ToLogical(Point physical) => Drawing.CoordinateSystem.ToLogical(physical);

        public Point ToPhysical(Point logical) => Drawing.CoordinateSystem.ToPhysical(logical);

        public IFigure HitTest(Point point) => Drawing.Figures.HitTest(point);

        public IEnumerable<IFigure> HitTestMany(Point point) => Drawing.Figures.HitTestMany(point);

        public virtual void MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        public virtual void MouseMove(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        public virtual void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
        }

        public virtual void MouseRightUp(object sender, MouseButtonEventArgs e)
        {
        }

        public virtual void MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        public virtual void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public virtual void KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>Called when the drawing changes to another behaviour.</summary>
        public virtual void Stopping()
        {
        }

        /// <summary>Puts a free point at the position and adds it to the drawing.</summary>
        protected virtual FreePoint CreatePointAtCurrentPosition(Point coordinates)
        {
            var point = Factory.CreateFreePoint(Drawing, coordinates);
            Actions.Add(Drawing, point);
            return point;
        }
    }

    public delegate void PreviewMouseMoveCoordinatesHandler(Point previousPoint, ref Point currentPoint);

    /// <summary>The pointer drags the movable figures it presses on, snapping to the grid and to points.</summary>
    public class Dragger : Behavior
    {
        protected IFigure found;
        protected List<IMovable> moving = new List<IMovable>();
        protected Point oldCoordinates;
        protected Point coordinatesOnMouseDown;
        protected Point originalMovingPoint;
        protected bool startedMoving;
        protected bool _forceDisableSnapping;

        /// <summary>The direction (radians) of the line the pointer snaps along, through snapAnglePoint; null for none.</summary>
        protected double? snapAngle;
        protected Point snapAnglePoint;

        /// <summary>Raised with the pointer's previous and new drawing position before the dragged figures move; a
        /// handler may change the new position.</summary>
        public event PreviewMouseMoveCoordinatesHandler PreviewMouseMoveCoordinates;

        protected void OnPreviewMouseMoveCoordinates(Point previous, ref Point current) => PreviewMouseMoveCoordinates?.Invoke(previous, ref current);

        /// <summary>The position moved onto the snap line (snapAngle through snapAnglePoint) when one is set.</summary>
        protected virtual Point AdjustCoordinates(Point coordinates)
        {
            if (!snapAngle.HasValue || IsSnappingTemporarilyDisabled) return coordinates;
            var line = new PointPair(snapAnglePoint, snapAnglePoint.GetTranslationPoint(1, snapAngle.Value));
            var foot = Math.GetProjection(coordinates, line);
            return foot.Distance(coordinates) <= Drawing.CoordinateSystem.ToLogical(Settings.Instance.SnapTolerance) ? foot : coordinates;
        }

        /// <summary>Snaps the position of a dragged point horizontally or vertically to the other points.</summary>
        protected void HandleHorVertToPointsSnapping(ref Point coordinates)
        {
            if (!IsSnappingTemporarilyDisabled && found is IPoint point) coordinates = SnapHorVertToPoints(coordinates, point);
        }

        /// <summary>Moves the figures by the pointer's move and redraws the drawing.</summary>
        protected void MoveThings(List<IMovable> figures, Point coordinates, Point previous)
        {
            var offset = coordinates.Minus(previous);
            foreach (var m in figures) m.MoveTo(m.Coordinates.Plus(offset));
            Drawing.Recalculate();
            var moved = figures.OfType<IFigure>().ToList();
            Drawing.RaiseFigureCoordinatesChanged(moved.Concat(DependencyAlgorithms.FindDescendants<IFigure>(f => f.Dependents, moved)).Distinct());
        }

        /// <summary>Shows the pointer's drawing coordinates as the canvas tooltip; true when one is shown.</summary>
        protected virtual bool HandleTooltip(object sender, MouseEventArgs e, bool showGrid = true)
        {
            if (ParentCanvas == null) return false;
            var p = Coordinates(e);
            ParentCanvas.ToolTip = string.Format(System.Globalization.CultureInfo.InvariantCulture, "y={0:0.000} z={1:0.000}", p.X, p.Y);
            return true;
        }

        /// <summary>Hides the midpoint marker of the segment last snapped to.</summary>
        protected void ClearVisibleGuiderLines() => Drawing.GuiderMidPoint.Visible = false;

        /// <summary>Forgets the figure last snapped to.</summary>
        protected void ClearSnappedFiguresAndStyles()
        {
            SnappedFigure = null;
            snapAngle = null;
        }

        /// <summary>Marks the figures being dragged as the selection.</summary>
        protected virtual void UpdateSelection()
        {
            foreach (var f in Drawing.Figures) f.Selected = found != null && f == found;
            Drawing.RaiseSelectionChanged();
        }

        /// <summary>Whether snapping is off for now (for example while a key is held).</summary>
        protected virtual bool IsSnappingTemporarilyDisabled => false;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            coordinatesOnMouseDown = oldCoordinates = Coordinates(e);
            found = HitTest(oldCoordinates);
            moving = found is IMovable m && !found.Locked ? new List<IMovable> { m } : new List<IMovable>();
            if (moving.Count > 0) originalMovingPoint = moving[0].Coordinates;
            startedMoving = false;
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (moving.Count == 0) return;
            var coordinates = AdjustCoordinates(Coordinates(e));
            HandleHorVertToPointsSnapping(ref coordinates);
            OnPreviewMouseMoveCoordinates(oldCoordinates, ref coordinates);
            MoveThings(moving, coordinates, oldCoordinates);
            oldCoordinates = coordinates;
            startedMoving = true;
        }

        public override void MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (startedMoving)
            {
                foreach (var m in moving.OfType<CoordinatesShapeBase<System.Windows.Shapes.Shape>>()) m.OnFinishedMoving();
            }
            moving.Clear();
            found = null;
            startedMoving = false;
        }

        /// <summary>The position moved onto the x or y of a point of the drawing within snap tolerance.</summary>
        protected virtual Point SnapHorVertToPoints(Point currentCoordinates, IPoint movingPoint)
        {
            return SnapHorVertToPoints(currentCoordinates, movingPoint,
                Drawing.Figures.OfType<IPoint>().Where(p => p != movingPoint && p.Visible).Select(p => p.Coordinates));
        }

        protected Point SnapHorVertToPoints(Point currentCoordinates, IPoint movingPoint, IEnumerable<Point> points)
        {
            if (!Settings.Instance.EnableSnapToPoint) return currentCoordinates;
            var tolerance = Drawing.CoordinateSystem.ToLogical(Settings.Instance.SnapTolerance);
            double x = currentCoordinates.X, y = currentCoordinates.Y;
            double dx = tolerance, dy = tolerance;
            foreach (var p in points)
            {
                if (System.Math.Abs(p.X - currentCoordinates.X) < dx)
                {
                    dx = System.Math.Abs(p.X - currentCoordinates.X);
                    x = p.X;
                }
                if (System.Math.Abs(p.Y - currentCoordinates.Y) < dy)
                {
                    dy = System.Math.Abs(p.Y - currentCoordinates.Y);
                    y = p.Y;
                }
            }
            return new Point(x, y);
        }
    }

    /// <summary>Adds, removes and moves figures of a drawing (the undoable edits of the drawing).</summary>
    public static class Actions
    {
        public static void Add(Drawing drawing, IFigure figure)
        {
            figure.Drawing = drawing;
            drawing.Figures.Add(figure);
        }

        public static void AddMany(Drawing drawing, IEnumerable<IFigure> figures)
        {
            foreach (var f in figures.ToList()) Add(drawing, f);
        }

        /// <summary>Adds the figure after those it depends on that the drawing does not hold yet.</summary>
        public static void AddFigureAndDependencies(Drawing drawing, IFigure figure)
        {
            foreach (var d in figure.Dependencies.Where(d => !drawing.Figures.Contains(d)).ToList()) AddFigureAndDependencies(drawing, d);
            if (!drawing.Figures.Contains(figure)) Add(drawing, figure);
        }

        /// <summary>Removes the figure and the figures that depend on it.</summary>
        public static void Remove(IFigure figure)
        {
            var drawing = figure.Drawing;
            foreach (var f in DependencyAlgorithms.FindDescendants<IFigure>(x => x.Dependents, new[] { figure }).Skip(0).Reverse())
            {
                f.Selected = false;
                drawing?.Figures.Remove(f);
            }
        }

        /// <summary>Removes the figure and its dependents, leaving the selection as it is.</summary>
        public static void RemoveKeepSelection(IFigure figure)
        {
            var drawing = figure.Drawing;
            foreach (var f in DependencyAlgorithms.FindDescendants<IFigure>(x => x.Dependents, new[] { figure }).Skip(0).Reverse())
            {
                drawing?.Figures.Remove(f);
            }
        }

        public static void RemoveMany(Drawing drawing, IEnumerable<IFigure> figures)
        {
            foreach (var f in figures.ToList()) Remove(f);
        }

        /// <summary>Puts the new figure in place of the old one: the old one's dependents now depend on the new one.</summary>
        public static void ReplaceWithNew(IFigure oldFigure, IFigure newFigure)
        {
            var drawing = oldFigure.Drawing;
            Add(drawing, newFigure);
            ReplaceWithExisting(oldFigure, newFigure);
        }

        public static void ReplaceWithExisting(IFigure oldFigure, IFigure newFigure)
        {
            foreach (var dependent in oldFigure.Dependents.ToList())
            {
                for (int i = 0; i < dependent.Dependencies.Count; i++)
                {
                    if (dependent.Dependencies[i] == oldFigure) dependent.Dependencies[i] = newFigure;
                }
                dependent.Recalculate();
                dependent.UpdateVisual();
            }
            oldFigure.Drawing?.Figures.Remove(oldFigure);
        }

        /// <summary>Moves the figures by the offset and recalculates the given dependents.</summary>
        public static void Move(Drawing drawing, IEnumerable<IMovable> figures, Point offset, IEnumerable<IFigure> toRecalculate)
        {
            foreach (var f in figures) f.MoveTo(f.Coordinates.Plus(offset));
            foreach (var f in toRecalculate ?? Enumerable.Empty<IFigure>())
            {
                f.Recalculate();
                f.UpdateVisual();
            }
        }

        /// <summary>Sets the value through the action manager, which keeps the former value so that it can be undone.</summary>
        public static void SetProperty(GuiLabs.Undo.ActionManager actionManager, IValueProvider value, object newValue)
        {
            actionManager.RecordAction(new KeyValuePair<IValueProvider, object>(value, value.GetValue<object>()));
            value.SetValue(newValue);
        }
    }
}

namespace GuiLabs.Undo
{
    /// <summary>Stand-in for the undo manager the DynamicGeometry figure library uses: it keeps the actions done.</summary>
    public class ActionManager
    {
        public List<object> History { get; } = new List<object>();

        public void RecordAction(object action) => History.Add(action);

        private readonly Stack<KeyValuePair<Action, Action>> done = new Stack<KeyValuePair<Action, Action>>();
        private readonly Stack<KeyValuePair<Action, Action>> undone = new Stack<KeyValuePair<Action, Action>>();

        /// <summary>Whether an action is being done, undone or redone now.</summary>
        public bool ActionIsExecuting { get; private set; }

        public bool CanUndo => done.Count > 0;

        public bool CanRedo => undone.Count > 0;

        /// <summary>Sets the value as an undoable action.</summary>
        public void SetProperty(DynamicGeometry.IValueProvider value, object newValue)
        {
            var oldValue = value.GetValue<object>();
            var action = new KeyValuePair<Action, Action>(() => value.SetValue(newValue), () => value.SetValue(oldValue));
            Run(action, true);
            done.Push(action);
            undone.Clear();
        }

        public void Undo()
        {
            var action = done.Pop();
            Run(action, false);
            undone.Push(action);
        }

        public void Redo()
        {
            var action = undone.Pop();
            Run(action, true);
            done.Push(action);
        }

        public void Clear()
        {
            done.Clear();
            undone.Clear();
            History.Clear();
        }

        private void Run(KeyValuePair<Action, Action> action, bool forward)
        {
            ActionIsExecuting = true;
            try { (forward ? action.Key : action.Value)(); }
            finally { ActionIsExecuting = false; }
        }
    }
}
