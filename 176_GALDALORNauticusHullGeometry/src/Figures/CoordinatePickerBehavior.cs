/*
 * Lets the user pick a reference on the hull drawing with the mouse. A press resolves a snapped
 * grid line, a panel under the cursor, or neither, and reports a grid line or panel through
 * OnCoordinateObjectSelected. Mode decides which grid kinds are consulted (panel point references,
 * normal grid, or both), and ObjectMode decides whether panels are picked and whether they
 * override grid snaps. When nothing is picked, the press starts a drag of the coordinate system,
 * which MouseMove then carries out through the inherited moving list. Without a drag, MouseMove
 * highlights grid lines and hovered panels, and Escape or any exception during a press returns the
 * drawing to its default behavior.
 */
using DynamicGeometry;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class CoordinatePickerBehavior : CustomDragger
    {
        // Should the X and the Y coordinate be the one referenced by the YZ-grid instead?
        public bool UseReferencesToYZGrid { get; set; } = false;

        #region ctors, properties
        /// <summary>
        /// Chooses which grid snaps MouseDown consults and which filter MouseMove passes to
        /// grid-line highlighting; values other than the three snap modes highlight as SnapBoth.
        /// </summary>
        public GALDALOR.Commons.Plugin.Messages.GridPickerMode Mode { get; set; }

        /// <summary>
        /// Disabled turns off panel picking and hover highlight; SnapToObject makes a picked panel
        /// win over any grid snap, while SnapWithObject lets a grid snap win and falls back to the
        /// panel.
        /// </summary>
        public ObjectPickerMode ObjectMode { get; set; } = ObjectPickerMode.Disabled;
        #endregion ctors, properties

        #region Methods

        private IFigure _currentSelected;
        /// <summary>
        /// Panel whose Selected flag was turned on by hover highlighting, kept so it can be turned
        /// off again when the cursor leaves or a press happens.
        /// </summary>
        private IFigure _currentOver;

        /// <summary>
        /// Receives the reference text (grid label, millimetre position with an "mm" suffix, or
        /// panel id), the grid snap info or picked figure, and the kind of pick.
        /// </summary>
        public event CoordinateObjectSelectedHandler OnCoordinateObjectSelected;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var useReferencesToYZGrid = UseReferencesToYZGrid;
                // Only Alt with no other modifier inverts the preference, and only for this press;
                // the property itself is not changed.
                if (Keyboard.Modifiers == ModifierKeys.Alt)
                {
                    useReferencesToYZGrid = !useReferencesToYZGrid;
                }

                // Coordinates represents the point that has been snapped against one of sensitive grida
                if (Drawing?.CoordinateGrid?.GridLines != null)
                {
                    RectangularGridLinesCollection.GridLineInfo snapResult = null;
                    // Point-referencing snaps are tried first; the normal grid is only a fallback
                    // when no point reference is snapped.
                    if (Mode == GridPickerMode.PanelPointSnap || Mode == GridPickerMode.SnapBoth)
                    {
                        // Check whether a point is active => Panel referencing mode
                        snapResult = Drawing.CoordinateGrid.GridLines.CurrentSnap(RectangularGridLinesCollection.GridLineType.PointReferencing);
                    }

                    if (snapResult == null)
                    {
                        // If no panel grid is active, return a normal grid or both in case picker snap in both mode
                        if (Mode == GridPickerMode.GridSnap || Mode == GridPickerMode.SnapBoth)
                        {
                            // No PanelGrid Coordinate snapped, returning a normal grid
                            snapResult = Drawing.CoordinateGrid.GridLines.CurrentSnap(RectangularGridLinesCollection.GridLineType.NormalGrid);
                        }
                    }

                    IFigure objPicked = null;
                    string objIdPicked = string.Empty;

                    if (ObjectMode == ObjectPickerMode.SnapToObject || ObjectMode == ObjectPickerMode.SnapWithObject)
                    {
                        // Reference objects in the panelGrid
                        objPicked = ObjectPicker.GetPanel4Coordinates(Drawing.Figures, Coordinates(e), out objIdPicked);

                        // Clear the highlight whenever it's there already
                        if (this._currentOver != null)
                        {
                            // In object mode the hover highlight is dropped on every press,
                            // whether or not a panel is found.
                            this._currentOver.Selected = false;
                        }

                        // Check whether there is an id, on element via workspace, no need to prompt for something which has no id
                        if (objPicked != null && string.IsNullOrEmpty(objIdPicked))
                        {
                            objPicked = null;
                        }
                    }

                    // In SnapToObject mode any grid snap is ignored here, so only a panel or a
                    // drag can result.
                    if (snapResult != null && ObjectMode != ObjectPickerMode.SnapToObject)
                    {
                        if (!string.IsNullOrEmpty(snapResult.gridLabel))
                        {
                            // Referencing element with the label attribute
                            if (useReferencesToYZGrid || !RectangularGridLinesCollection.GridLineInfo.UseCoordinate())
                            {
                                // The label is sent when the YZ-grid reference is wanted or the
                                // grid info says coordinates are not to be used; otherwise a
                                // position of 1200 is sent as the text "1200mm".
                                OnCoordinateObjectSelected?.Invoke(snapResult.gridLabel, snapResult, GridPickerMode.CoordinatesOnly);
                            }
                            else
                            {
                                // Cannot use references to YZ-Grid, use the coordinate anyway
                                OnCoordinateObjectSelected?.Invoke(snapResult.gridPositionInMillimeter.ToString() + "mm", snapResult, GridPickerMode.CoordinatesOnly);
                            }
                        }
                        else
                        {
                            // Snapping with coordinates either if the panel grid is disable
                            OnCoordinateObjectSelected?.Invoke(snapResult.gridPositionInMillimeter.ToString() + "mm", snapResult, GridPickerMode.CoordinatesOnly);
                        }
                    }
                    else if (objPicked != null)
                    {
                        // Reference to a panel in the workspace
                        OnCoordinateObjectSelected?.Invoke(objIdPicked, objPicked, GridPickerMode.ObjectSnap);
                    }
                    else
                    {
                        ///Moving points
                        moving = new List<IMovable>();
                        // The drag target is the coordinate system itself; with a locked grid the
                        // list stays empty, and MouseMove then takes the drag path but moves
                        // nothing.
                        if (moving.IsEmpty() && !Drawing.CoordinateGrid.Locked)
                        {
                            moving.Add(Drawing.CoordinateSystem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure ends the picker: the message goes to the console and the drawing
                // switches back to its default behavior.
                System.Console.WriteLine("Failure occurs on mouse down event: " + ex.Message + " (Switch back to default geometry mode)");
                Drawing?.SetDefaultBehavior();
            }
        }

        /// <summary>
        /// Modification of the inherited baseclass method to allow for fast snapping to axis lines
        /// </summary>
        public override void MouseMove(object sender, MouseEventArgs e)
        {
            // A non-null list means the press started a drag; otherwise the hover path below runs.
            if (moving != null)
            {
                IMovable key = moving?.Count == 1 ? moving[0] : null;
                var coordinates = this.Coordinates(e, key, Settings.Instance.EnableSnapToPoint, Settings.Instance.EnableSnapToGrid, Settings.Instance.EnableSnapToCenter);

                coordinates = AdjustCoordinates(coordinates);
                if (!startedMoving)
                {
                    // Until the snapped position differs from the press position, moves are
                    // ignored, so a plain click shifts nothing.
                    if (coordinates == coordinatesOnMouseDown)
                    {
                        return;
                    }

                    startedMoving = true;
                }

                if (!moving.IsEmpty())
                {
                    // Horizontal/vertical snapping adjusts the target before MoveThings shifts the
                    // moved items from oldCoordinates to it.
                    HandleHorVertToPointsSnapping(ref coordinates);
                    this.MoveThings(moving, coordinates, oldCoordinates);
                }

                oldCoordinates = this.Coordinates(e, key, Settings.Instance.EnableSnapToPoint, Settings.Instance.EnableSnapToGrid, Settings.Instance.EnableSnapToCenter);
                // oldCoordinates is the reference for the next move; when the single moved item is
                // the point found under the cursor, that point's own position is used instead.
                if (this.moving != null && this.moving.Count == 1 && this.moving[0] is IPoint && this.found != null && this.found == this.moving[0])
                {
                    this.oldCoordinates = this.moving[0].Coordinates;
                }
            }
            else
            {
                ///All was taken from the base class. The reason for overriding is to get access to the methods to get snapping active
                base.MouseMove(sender, e);
                // The canvas position is converted to logical coordinates before it is handed to
                // grid-line highlighting.
                Point position = e.GetPosition(this.ParentCanvas);
                position = this.ToLogical(position);
                this.oldCoordinates = this.Coordinates(e);
                HandleTooltip(sender, e, false);
                this.Drawing.CoordinateGrid.GridLines.HighlightGridLine(position, FromCoordinatePickerMode(Mode));
                // Panels are highlighted only when the cursor is snapped to no grid line in either
                // direction, so a grid snap takes visual priority.
                if (!this.Drawing.CoordinateGrid.GridLines.IsSnappedX && !this.Drawing.CoordinateGrid.GridLines.IsSnappedY && ObjectMode != ObjectPickerMode.Disabled)
                {
                    Highlight(Coordinates(e));
                }
            }
        }

        /// <summary>
        /// Maps the picker mode to the grid-line highlight filter; CoordinatesOnly, ObjectSnap and
        /// any other value fall to SnapBoth.
        /// </summary>
        private GridSnapFilter FromCoordinatePickerMode(GridPickerMode mode)
        {
            switch(mode)
            {
                case GridPickerMode.PanelPointSnap:
                    return GridSnapFilter.SnapPanelReferenceOnly;
                case GridPickerMode.GridSnap:
                    return GridSnapFilter.SnapGridOnly;
                case GridPickerMode.SnapBoth:
                    return GridSnapFilter.SnapBoth;
                default:
                    return GridSnapFilter.SnapBoth;
            }
        }

        /// <summary>
        /// With Escape, we exit that Mode.
        /// </summary>
        public override void KeyDown(object sender, KeyEventArgs e)
        {
            base.KeyDown(sender, e);
            if (e.Key == Key.Escape)
            {
                this.Drawing.SetDefaultBehavior();
            }
        }

        /// <summary>
        /// Selects the panel under the point and clears the previously hovered one unless it is
        /// _currentSelected; a panel that is already selected is left as is and does not become
        /// _currentOver.
        /// </summary>
        private void Highlight(Point coordinates)
        {
            string objectIdPicked;
            var objPicked = ObjectPicker.GetPanel4Coordinates(Drawing.Figures, coordinates, out objectIdPicked);
            if (objPicked != null)
            {
                if (this._currentOver != null && this._currentOver != this._currentSelected)
                {
                    this._currentOver.Selected = false;
                }

                if (!objPicked.Selected)
                {
                    this._currentOver = objPicked;
                    this._currentOver.Selected = true;
                }

                return;
            }
            else
            {
                // With nothing under the cursor the previous hover is cleared, but _currentOver
                // keeps its reference.
                if (this._currentOver != null && this._currentOver != this._currentSelected)
                {
                    this._currentOver.Selected = false;
                }
            }
        }
        #endregion
    }

}
