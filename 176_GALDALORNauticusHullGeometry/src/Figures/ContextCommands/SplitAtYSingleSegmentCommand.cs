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
    /// The setter only switches this to X, so once a general cross-section has been shown the title
    /// stays "Split at X".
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
      if (context.IsGeneralCrossSection)
        Coordinate = EnumCoordinate.X;

      return base.IsVisible(context);
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      if (context.IsSingleSegmentSelected)
      {
        var bb = context.SelectedSegment.BoundingBox;
        // Offered only when the segment's Y extent is larger than the snap tolerance, because a
        // split at a Y value needs the segment to span Y. The check uses Y even when the title
        // says X.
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
