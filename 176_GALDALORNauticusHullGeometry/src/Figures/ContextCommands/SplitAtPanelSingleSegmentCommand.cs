/*
 * Offers a context-menu entry that splits the selected geometry segment at a panel, with one child
 * item for each panel the segment can be split at. BuildMenu takes the item made by the base class
 * and adds a child for each panel from GetPossibleSplitPanels, keeping the panel in the child's
 * Tag. Clicking a child reads that panel back and splits the segment there. Focusing a child
 * highlights the drawn segments of the panel's first general panel, and losing focus clears them
 * again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitAtPanelSingleSegmentCommand : SingleGeometrySegmentCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Split at panel"; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      // Hidden when no split panel is returned, so the entry never opens an empty submenu.
      return base.IsVisible(context) && context.SelectedSegment.GetPossibleSplitPanels().Any();
    }

    public override object BuildMenu(ContextMenuContext context)
    {
      var menu = base.BuildMenu(context) as MenuItem;
      foreach (var panel in context.SelectedSegment.GetPossibleSplitPanels())
      {
        var panelItem = new MenuItem
        {
          Header = panel.Name,
          Tag = panel
        };

        panelItem.Click += (sender, args) => SplitAtPanel(args, context);
        panelItem.GotFocus += (sender, args) => MenuOnGotFocus(args, context);
        panelItem.LostFocus += (sender, args) => MenuOnLostFocus(args, context);
        menu?.Items.Add(panelItem);
      }
      return menu;
    }

    private static void SplitAtPanel(RoutedEventArgs e, ContextMenuContext context)
    {
      if (context.IsSingleSegmentSelected)
      {
        var menuItem = e.OriginalSource as MenuItem;
        // The Tag carries the chosen panel, so an item without one does nothing.
        if (menuItem?.Tag == null)
          return;

        context.SelectedSegment.SplitAtPanel((GeneralPanel3DBase)menuItem.Tag);
      }
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
    }

    private static void MenuOnGotFocus(RoutedEventArgs e, ContextMenuContext context)
    {
      var panel = (e.OriginalSource as MenuItem)?.Tag as GeneralPanel3DBase;
      if (panel == null)
        return;

      // MenuOnLostFocus uses the same filter, so it deselects exactly the segments selected here.
      var drawingSegments = context.Drawing.Figures.OfType<IGrUVSegment>().Where(s => s.ParentPanel == panel.GeneralPanels.FirstOrDefault());
      foreach (var grUvSegment in drawingSegments)
        grUvSegment.Selected = true;
    }

    private static void MenuOnLostFocus(RoutedEventArgs e, ContextMenuContext context)
    {
      var panel = (e.OriginalSource as MenuItem)?.Tag as GeneralPanel3DBase;
      if (panel == null)
        return;

      var drawingSegments = context.Drawing.Figures.OfType<IGrUVSegment>().Where(s => s.ParentPanel == panel.GeneralPanels.FirstOrDefault());
      foreach (var grUvSegment in drawingSegments)
        grUvSegment.Selected = false;
    }
  }
}
