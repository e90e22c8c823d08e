/*
 * Offers to split the strake of the selected plate at a distance along a curve. GetStrake follows
 * the selected plate up to its parent group. It yields null when any link in that chain is missing
 * or the group is not a PlateStrake, and a null result hides the entry. Execute stores the strake
 * in the static PlateStrake, sets IsActive and runs the global SplitAtCurveDistance command.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitPlateGroupAtCurveDistCommand : SinglePanelCommandBase
  {
    public static PlateStrake PlateStrake;
    public static bool IsActive;

    public override string DisplayTitle
    {
      get { return "Split at distance"; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      return base.IsVisible(context) && GetStrake(context) != null;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      var plateStrake = GetStrake(context);
      if (context.IsSinglePlateSelected && plateStrake != null)
      {
        IsActive = true;
        PlateStrake = plateStrake;
        GlobalCommands.SplitAtCurveDistance.Execute(null, null);
      }
    }

    private static PlateStrake GetStrake(ContextMenuContext context)
    {
      return context?.SelectedPlate?.Plate?.Plate?.ParentGroup as PlateStrake;
    }
  }
}
