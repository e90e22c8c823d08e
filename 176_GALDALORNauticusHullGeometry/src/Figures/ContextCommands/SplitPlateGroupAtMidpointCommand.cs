/*
 * Splits the group of the selected plate at its midpoint through
 * StructuralModelCommands.SplitPlateGroup. The entry is hidden when a single plate is selected in
 * the global model, and otherwise the base class decides whether it is visible.
 */
using System.Windows;
using GALDALOR.Commons.StructuralModelConcept.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitPlateGroupAtMidpointCommand : SinglePanelCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Split at midpoint"; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      if (context.IsGlobalModel && context.IsSinglePlateSelected)
        return false;
      return base.IsVisible(context);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.IsSinglePlateSelected)
        StructuralModelCommands.SplitPlateGroup(context.SelectedPlate.Plate.Plate.ParentGroup);
    }
  }
}
