/*
 * Offers to split the selected plate at a horizontal coordinate, labelled X in a general
 * cross-section and Y otherwise. Execute stores the plate in the static Plate, sets IsActive and
 * runs the global SplitAtY command. The title follows Coordinate, so it reflects the last
 * IsVisible call that got past the global-model check.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitPlateGroupAtYCommand : SinglePanelCommandBase
  {
    public static EnumCoordinate Coordinate { get; private set; } = EnumCoordinate.Y;
    public static Plate Plate;
    public static bool IsActive;
    public override string DisplayTitle
    {
      get { return "Split at " + Coordinate; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      // This early return leaves Coordinate unchanged from the previous call.
      if (context.IsGlobalModel && context.IsSinglePlateSelected)
        return false;

      // Set each time the menu is shown: X in a general cross-section, Y otherwise.
      Coordinate = context.IsGeneralCrossSection ? EnumCoordinate.X : EnumCoordinate.Y;

      return base.IsVisible(context);
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      if (context.IsSinglePlateSelected)
      {
        var bb = context.SelectedPlate.Plate.Plate.GetBoundingBox();
        // The Y extent is compared whatever label Coordinate shows. A plate from Y 1.0 to Y 1.0
        // has an extent of 0, so the entry is disabled.
        return Math.Abs(bb.MaxPoint.Y - bb.MinPoint.Y) > Tolerance.Snap;
      }
      return false;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.IsSinglePlateSelected)
      {
        IsActive = true;
        Plate = context.SelectedPlate.Plate.Plate;
        GlobalCommands.SplitAtY.Execute(null, null);
      }
    }
  }
}
