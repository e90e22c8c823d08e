/*
 * Drives the stiffener copy interaction. Presses and moves are hit-tested against visible figures
 * and UV nodes, and the results are passed to subscribers through OnItemSelected and OnItemMoving.
 * The subscriber feeds its selection back through UpdateGraphicSelection, which highlights up to
 * two figures. With exactly one figure, it draws a rubberband segment from that figure's center,
 * which MouseMove stretches to the cursor. Hovered UV nodes are highlighted without clearing the
 * two selections; Ctrl disables snapping, and Shift snaps the cursor against the rubberband start.
 */
using DynamicGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class CopyTrvStiffenerBehavior : CommonDragger
    {
        #region Members and properties
        /// <summary>
        /// First and second figures chosen through UpdateGraphicSelection; hover highlighting never
        /// clears their Selected flag.
        /// </summary>
        private IFigure _firstSelection;
        private IFigure _secondSelection;
        /// <summary>
        /// UV node currently highlighted by hover.
        /// </summary>
        private IFigure _currentOver;

        /// <summary>
        /// Sent as the X of every ClickData raised from MouseMove, whereas presses send 0.
        /// </summary>
        public double XPosition;

        public event CopyItemSelectedHandler OnItemSelected;
        public event MoveItemSelectedHandler OnItemMoving;
        #endregion Members and properties

        /// <summary>
        /// Segment whose first dependency is the fixed start at the first selection's center and
        /// whose last is the free end that follows the cursor.
        /// </summary>
        public Segment VectorRubberband { get; set; }
        private FreePoint EndPointLineRubberband
        {
            get
            {
                return this.VectorRubberband?.Dependencies.LastOrDefault() as FreePoint;
            }
        }

        private FreePoint StartPointLineRubberband
        {
            get
            {
                return this.VectorRubberband?.Dependencies.FirstOrDefault() as FreePoint;
            }
        }

        #region Ctor
        public CopyTrvStiffenerBehavior() : base()
        {
        }

        #endregion Ctor

        #region Methods

        protected override bool IsSnappingTemporarilyDisabled
        {
            // Snapping is off while Ctrl is held, in addition to the base class's forced flag.
            get { return _forceDisableSnapping || (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.None; }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                base.MouseMove(sender, e);

                var currentCoords = base.Coordinates(e);

                // Shift only has an effect with an active rubberband; the start point's
                // coordinates are the reference for the base class's horizontal/vertical snap.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                {
                    var freePoint = StartPointLineRubberband;
                    if (freePoint != null)
                    {
                        currentCoords = this.SnapHorVertToPoints(currentCoords, this.EndPointLineRubberband,
                            new Point[] { freePoint.Coordinates });
                    }
                }

                Highlight(currentCoords);

                UpdateRubberband(currentCoords);

                // UV nodes are looked up only when the Node selection filter is selectable; the
                // second hit test takes any visible figure, which may be that same node.
                var uvElem = Workspace.FilterContext.Get(GALDALOR.Commons.Plugin.Model.SelectionFilterEnum.Node).Selectable ?
                    this.Drawing.Figures.HitTest(
                            currentCoords,
                            (IFigure figure) =>
                            {
                                return figure is GrUVNode && figure.Visible;
                            }
                        ) as GrUVNode
                    : null;
                var figureSelected = this.Drawing.Figures.HitTest(
                        currentCoords,
                        (IFigure figure) =>
                        {
                            return figure.Visible;
                        }
                    );
                // Drawing X and Y become the Y and Z of the reported click, and XPosition supplies
                // the X.
                OnItemMoving?.Invoke(new GALDALOR.Commons.StructuralModel.ClickData { X = this.XPosition, Y = currentCoords.X, Z = currentCoords.Y }, uvElem, figureSelected);
            }
            catch (Exception ex)
            {
                // A failure is logged to the console and the drawing switches back to its default
                // behavior.
                System.Console.WriteLine("Failure occurs on mouse move event: " + ex.Message);
                this.Drawing.SetDefaultBehavior();
            }
        }

        private void Highlight(Point coordinates)
        {
            var figureAtUVNodePoint = Workspace.FilterContext.Get(GALDALOR.Commons.Plugin.Model.SelectionFilterEnum.Node).Selectable ?
                this.Drawing.Figures.HitTest<GrUVNode>(coordinates) : null;

            // The node under the cursor always becomes _currentOver, even when it is one of the
            // selections; the previous hover is cleared only when it is neither selection.
            if (figureAtUVNodePoint != null)
            {
                if (this._currentOver != null && this._currentOver != this._firstSelection && this._currentOver != this._secondSelection)
                {
                    this._currentOver.Selected = false;
                }

                this._currentOver = figureAtUVNodePoint;
                this._currentOver.Selected = true;
            }
            else
            {
                if (this._currentOver != null && this._currentOver != this._firstSelection && this._currentOver != this._secondSelection)
                {
                    this._currentOver.Selected = false;
                }
            }
        }

        public override void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            // With Ctrl held, base right-click handling is skipped; the report is sent only when
            // there is a first selection but no second, carrying an all-zero click, no node or
            // figure, and false.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (this._firstSelection != null && this._secondSelection == null)
                {
                    OnItemSelected?.Invoke(new GALDALOR.Commons.StructuralModel.ClickData { X = 0, Y = 0, Z = 0 }, null, null, false);
                    return;
                }
            }
            else
            {
                base.MouseRightDown(sender, e);
            }
        }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            var coordinates = Coordinates(e);

            var uvElem = Workspace.FilterContext.Get(GALDALOR.Commons.Plugin.Model.SelectionFilterEnum.Node).Selectable ?
                this.Drawing.Figures.HitTest(
                    coordinates,
                    (IFigure figure) =>
                    {
                        return figure is GrUVNode && figure.Visible;
                    }
                ) as GrUVNode
                : null;
            var figureSelected = this.Drawing.Figures.HitTest(
                coordinates,
                (IFigure figure) =>
                {
                    return figure.Visible;
                }
            );

            // Presses report X as 0 and pass true as the last argument, unlike the Ctrl
            // right-click report, which passes false.
            OnItemSelected?.Invoke(new GALDALOR.Commons.StructuralModel.ClickData { X = 0, Y = coordinates.X, Z = coordinates.Y }, uvElem, figureSelected, true);
        }

        public void UpdateGraphicSelection(List<IFigure> figures)
        {
            // Old highlights are cleared first, so figures dropped from the list lose their
            // selection.
            if (_firstSelection != null)
            {
                _firstSelection.Selected = false;
            }

            if (_secondSelection != null)
            {
                _secondSelection.Selected = false;
            }

            // Counts above two match no branch, so old highlights are cleared and the previous
            // references are kept.
            if (figures.Count == 0)
            {
                this._firstSelection = null;
                this._secondSelection = null;
                DeactivateRubberband();
            }

            // With one figure, _secondSelection keeps any earlier reference, and the rubberband
            // restarts at the new figure's center.
            if (figures.Count == 1)
            {
                this._firstSelection = figures[0];
                _firstSelection.Selected = true;
                InitializeStiffenerRubberband(_firstSelection);
            }

            if (figures.Count == 2)
            {
                this._firstSelection = figures[0];
                _firstSelection.Selected = true;
                this._secondSelection = figures[1];
                _secondSelection.Selected = true;
                DeactivateRubberband();
            }
        }

        /// <summary>
        /// Clears highlights and removes the rubberband but keeps both selection references.
        /// </summary>
        public void ResetBehaviorGraphics()
        {
            if (_firstSelection != null)
            {
                _firstSelection.Selected = false;
            }

            if (_secondSelection != null)
            {
                _secondSelection.Selected = false;
            }
            DeactivateRubberband();
        }

        private void InitializeStiffenerRubberband(IFigure figure)
        {
            if (figure == null)
            {
                return;
            }
            if (this.VectorRubberband != null)
            {
                DeactivateRubberband();
            }

            // Both points start on the figure's center, so the segment has zero length until the
            // first mouse move.
            var locationCenter = new Point(figure.Center.X, figure.Center.Y);

            var one = Factory.CreateFreePoint(this.Drawing, locationCenter);
            var two = Factory.CreateFreePoint(this.Drawing, locationCenter);
            this.VectorRubberband = Factory.CreateSegment(this.Drawing, new List<IFigure>() { one, two });
            // The segment is added through Actions, and DeactivateRubberband removes it the same
            // way.
            Actions.Add(this.Drawing, this.VectorRubberband);
        }

        private void DeactivateRubberband()
        {
            if (this.VectorRubberband == null)
            {
                return;
            }

            Actions.Remove(this.VectorRubberband);
            // Dependencies are cleared after removal, so the discarded segment no longer refers to
            // its points.
            this.VectorRubberband.Dependencies.Clear();
            this.VectorRubberband = null;
        }

        /// <summary>
        /// Moves only the second dependency (the end point) and redraws; the start stays on the
        /// selection's center.
        /// </summary>
        private void UpdateRubberband(Point currentCoordinates)
        {
            if (this.VectorRubberband == null)
            {
                return;
            }

            (this.VectorRubberband.Dependencies[1] as FreePoint)?.MoveTo(currentCoordinates);
            this.VectorRubberband.UpdateVisual();
        }

        #endregion Methods
    }
}
