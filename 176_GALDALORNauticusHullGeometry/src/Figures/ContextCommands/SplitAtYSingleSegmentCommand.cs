using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  /// <summary>
  /// Split at a coordinate is done in two steps. This command stores the segment in static fields,
  /// then the global command picks it up.
  /// </summary>
  public class SplitAtYSingleSegmentCommand : SingleSegmentCommandBase
  {
    /// <summary>
    /// Set each time the menu is shown: X in a general cross-section, Y otherwise.
    /// </summary>
    public static EnumCoordinate Coordinate { get; private set; } = EnumCoordinate.Y;
    public static UVSegment SelectedSegment;
    public static bool IsActive;
    public override string DisplayTitle
    {
      get { return "Split at " + Coordinate; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      Coordinate = context.IsGeneralCrossSection ? EnumCoordinate.X : EnumCoordinate.Y;

      return base.IsVisible(context);
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      if (context.IsSingleSegmentSelected)
      {
        var bb = context.SelectedSegment.BoundingBox;
        // Offered only when the segment's Y extent is larger than the snap tolerance, because a
        // split at a Y value needs the segment to span Y. A general cross-section names this
        // horizontal axis X, but its segments still lie in a transverse plane, so Y is checked.
        return Math.Abs(bb.MaxPoint.Y - bb.MinPoint.Y) > Tolerance.Snap;
      }
      return false;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.IsSingleSegmentSelected)
      {
        // Set before the global command runs, so the command can tell it was started from this
        // menu.
        IsActive = true;
        SelectedSegment = context.SelectedSegment;
        GlobalCommands.SplitAtY.Execute(null, null);
      }
    }
  }
}
