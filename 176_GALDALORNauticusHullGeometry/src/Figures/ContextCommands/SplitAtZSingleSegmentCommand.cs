/*
 * Offers to split the selected segment at a height. Execute passes the segment on through the
 * static SelectedSegment, sets IsActive and then runs the global SplitAtZ command. The title
 * follows Coordinate, so it reflects the most recent IsVisible call.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitAtZSingleSegmentCommand : SingleSegmentCommandBase
  {
    public static EnumCoordinate Coordinate { get; private set; } = EnumCoordinate.Z;
    public static UVSegment SelectedSegment;
    public static bool IsActive;
    public override string DisplayTitle
    {
      get { return "Split at " + Coordinate; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      // Set each time the menu is shown: Y in a general cross-section, Z otherwise.
      Coordinate = context.IsGeneralCrossSection ? EnumCoordinate.Y : EnumCoordinate.Z;

      return base.IsVisible(context);
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      if (context.IsSingleSegmentSelected)
      {
        var bb = context.SelectedSegment.BoundingBox;
        // The Z extent must exceed the snap tolerance. A segment from Z 2.0 to Z 2.0 has an extent
        // of 0, so the entry is disabled.
        return Math.Abs(bb.MaxPoint.Z - bb.MinPoint.Z) > Tolerance.Snap;
      }
      return false;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.IsSingleSegmentSelected)
      {
        IsActive = true;
        SelectedSegment = context.SelectedSegment;
        GlobalCommands.SplitAtZ.Execute(null, null);
      }
    }
  }
}
