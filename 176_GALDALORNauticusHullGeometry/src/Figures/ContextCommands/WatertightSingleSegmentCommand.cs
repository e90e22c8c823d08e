/*
 * Checkable context menu entry that shows and sets the watertight flag of the selected segment.
 * BuildMenu copies the segment's IsWaterTightGUIExpression into the item's check state. When a
 * single geometry segment is selected, Execute writes the check state back to the segment, then
 * calls Update on the first selected figure if that figure is an IGrUVSegment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class WatertightSingleSegmentCommand : SingleGeometrySegmentCommandBase

    {
        public override string DisplayTitle
        {
            get
            {
                return "Watertight";
            }
        }

        public override bool IsCheckable
        {
            get
            {
                return true;
            }
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (context.IsSingleGeometrySegmentSelected)
            {
                // Execute changes nothing unless the event's original source is a MenuItem.
                MenuItem menuItem = args.OriginalSource as MenuItem;
                if (menuItem is not null)
                {
                    context.SelectedSegment.IsWaterTightGUIExpression = menuItem.IsChecked;
                    var firstfigure = context.SelectedFigures.First() as IGrUVSegment;
                    firstfigure?.Update();
                }
            }
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menuItem = base.BuildMenu(context) as MenuItem;
            menuItem.IsChecked = context.SelectedSegment.IsWaterTightGUIExpression;
            return menuItem;
        }
    }
}
