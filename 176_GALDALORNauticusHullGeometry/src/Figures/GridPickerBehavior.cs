/*
 * Lets the user pick a grid line by clicking, as a CustomDragger behavior, and reports the pick
 * through OnGridLineSelected. MouseDown picks the snapped grid line, and Mode decides which grid
 * line types are tried. If no line is snapped, MouseDown fills the inherited moving list so that
 * MouseMove drags instead. With no drag under way, MouseMove highlights grid lines near the
 * pointer. Escape, or any exception in MouseDown, switches the drawing back to its default
 * behavior.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public delegate void GridLineSelectedHandler(string gridLine, object gridObject);
  public class GridPickerBehavior : CustomDragger
  {
    public GALDALOR.Commons.Plugin.Messages.GridPickerMode Mode
    {get;set;}=GALDALOR.Commons.Plugin.Messages.GridPickerMode.EnabledY;
    /// <summary>
    /// Decides whether MouseDown reports a line's label or its millimetre position; holding Alt on
    /// its own at click time flips this value for that click.
    /// </summary>
    public bool UseReferencesToYZGrid { get; set; } = false;
    public event GridLineSelectedHandler OnGridLineSelected;
    

    public override void MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      try
      {
        var usereference = UseReferencesToYZGrid;
        if (Keyboard.Modifiers == ModifierKeys.Alt)
        {
          usereference = !usereference;
        }
        if (Drawing?.CoordinateGrid?.GridLines != null)
        {
          RectangularGridLinesCollection.GridLineInfo gridLineInfo = null;
          // In EnabledYZ mode Y lines are tried first, so X lines are only consulted when no Y
          // line is snapped.
          if (Mode == GridPickerMode.EnabledY || Mode == GridPickerMode.EnabledYZ)
          {
            gridLineInfo = Drawing.CoordinateGrid.GridLines.CurrentSnap(RectangularGridLinesCollection.GridLineType.Y);
          }
          if (gridLineInfo == null)
          {
            if (Mode == GridPickerMode.EnabledZ || Mode == GridPickerMode.EnabledYZ)
            {
              gridLineInfo = Drawing.CoordinateGrid.GridLines.CurrentSnap(RectangularGridLinesCollection.GridLineType.X);
            }
          }
          if (gridLineInfo != null)
          {
            // The label is sent only when it is non-empty and either references are in effect or
            // UseCoordinate() returns false; otherwise the position is formatted, e.g. 1500
            // becomes "1500mm".
            if(!string.IsNullOrEmpty(gridLineInfo.gridLabel) &&(usereference || !RectangularGridLinesCollection.GridLineInfo.UseCoordinate()))
            {
              OnGridLineSelected?.Invoke(gridLineInfo.gridLabel, gridLineInfo);
            }
            else
            {
              OnGridLineSelected?.Invoke(gridLineInfo.gridPositionInMillimeter.ToString() + "mm", gridLineInfo);
            }
          }
          else
          {
            //just clear the selection.
            moving = new List<IMovable>();

            // With the grid unlocked, the coordinate system becomes the only movable item, so a
            // click away from any grid line followed by a drag moves the coordinate system.
            if (moving.IsEmpty() && !Drawing.CoordinateGrid.Locked)
              moving.Add(Drawing.CoordinateSystem);
          }
        }
      }
      catch (Exception ex)
      {
        // Logging and then resetting the behavior means a failed pick leaves the drawing in its
        // default mode.
        Console.WriteLine("Failure occurs on mouse down event: "+ex.Message+" (Switch back to default geometry mode)");
        Drawing?.SetDefaultBehavior();
      }
    }

    public override void MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // A non-null moving list means MouseDown found no grid line, so this branch drags; otherwise
      // the mouse is only hovering.
      if (moving != null)
      {
        var preferFigure = moving?.Count == 1 ? moving[0] : null;
        var coordinates = Coordinates(e, preferFigure, Settings.Instance.EnableSnapToPoint, Settings.Instance.EnableSnapToGrid, Settings.Instance.EnableSnapToCenter);
        coordinates = AdjustCoordinates(coordinates);

        if (!startedMoving)
        {
          // Coordinates equal to those at mouse-down mean the pointer has not moved yet, so
          // nothing is dragged.
          if (coordinates == coordinatesOnMouseDown)
            // do not allowed to move object until the mouse is moved from mouse down position
            return;
          startedMoving = true;
        }

        if (!moving.IsEmpty())
        {
          HandleHorVertToPointsSnapping(ref coordinates);
          MoveThings(moving, coordinates, oldCoordinates);
        }

        oldCoordinates = Coordinates(e, preferFigure, Settings.Instance.EnableSnapToPoint, Settings.Instance.EnableSnapToGrid, Settings.Instance.EnableSnapToCenter);
        if (moving != null && moving.Count == 1 && (moving[0] is IPoint) && found != null && found == moving[0])
        {
          // hack to prevent snapping to the moved point itself, as it snaps to itself
          oldCoordinates = moving[0].Coordinates;
        }
      }
      else
      {
        base.MouseMove(sender, e);
        var position = e.GetPosition(ParentCanvas);//mouse position in canvas
        position = ToLogical(position);//converted to logical coordinates

        oldCoordinates = Coordinates(e);

        HandleTooltip(sender, e, false);
        // While hovering, only the grid line types that Mode allows are highlighted near the
        // pointer's logical position.
        Drawing.CoordinateGrid.GridLines.HighlightGridLine(position, FromGridPickerMode(Mode));//gridlines that are nearby will be highlighted

      }
    }
    /// <summary>
    /// Maps EnabledY to ONLY_X and EnabledZ to ONLY_Y; EnabledYZ and any other value map to BOTH.
    /// </summary>
    private GridSnapFilter FromGridPickerMode(GridPickerMode mode)
    {
      switch (mode)
      {
        case GridPickerMode.EnabledY:
          return GridSnapFilter.ONLY_X;
        case GridPickerMode.EnabledZ:
          return GridSnapFilter.ONLY_Y;
        case GridPickerMode.EnabledYZ:
          return GridSnapFilter.BOTH;
        default:
          return GridSnapFilter.BOTH;
      }
    }
    public override void KeyDown(object sender, KeyEventArgs e)
    {
      base.KeyDown(sender, e);
      // Escape is checked after the base handler has run.
      if (e.Key == Key.Escape)
      {
        Drawing.SetDefaultBehavior();
      }
    }
  }
}
