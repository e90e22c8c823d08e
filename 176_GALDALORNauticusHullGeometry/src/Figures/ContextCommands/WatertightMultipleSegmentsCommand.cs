/*
 * Switches the watertight state of all selected geometry segments outside the global model.
 * BuildMenu shows the item checked only when every selected segment is already watertight. A click
 * passes the item's new checked state to SwitchWaterTightSegments.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class WatertightMultipleSegmentsCommand : MultipleGeometrySegmentsCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Watertight (All segments)"; }
    }

    public override bool IsCheckable
    {
      get { return true; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      return !context.IsGlobalModel && context.AreMultipleGeometrySegmentsSelected;
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      return context.AreMultipleGeometrySegmentsSelected;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.AreMultipleGeometrySegmentsSelected)
      {
        // A checkable WPF MenuItem toggles IsChecked before raising Click, so the value read here
        // is the state the user asked for.
        var menu = args.OriginalSource as MenuItem;
        if(menu != null) SwitchWaterTightSegments(menu.IsChecked, context);
      }
    }

    public override object BuildMenu(ContextMenuContext context)
    {
      var menu = base.BuildMenu(context) as MenuItem;
      if (menu == null) return null;

      var waterTightSegments = CountWatertightSegments(context);
      // Three selected segments with three watertight show as checked, and three with two
      // watertight show as unchecked. An empty selection is never checked.
      menu.IsChecked = context.SelectedSegments.Count == waterTightSegments && context.SelectedSegments.Count > 0;
      return menu;
    }
  }
}
