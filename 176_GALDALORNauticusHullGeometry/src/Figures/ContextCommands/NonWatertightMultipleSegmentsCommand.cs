/*
 * Adds a checkable entry that marks all selected segments as non-watertight, or reverts them.
 * BuildMenu checks it when segments are selected and none is watertight.
 */
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using System.Windows.Controls;

    public class NonWatertightMultipleSegmentsCommand : MultipleGeometrySegmentsCommandBase
    {
        public override string DisplayTitle => "Non Watertight (All segments)";
        public override bool IsCheckable => true;

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (context.AreMultipleSegmentsSelected)
            {
                var menuItem = args.OriginalSource as MenuItem;
                if (menuItem != null)
                {
                    // The watertight value passed is the negation of the clicked item's IsChecked
                    // at execution time. A source that is not a MenuItem does nothing.
                    SwitchWaterTightSegments(!menuItem.IsChecked, context);
                }
            }
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menu = base.BuildMenu(context) as MenuItem;
            var watertightSegments = CountWatertightSegments(context);
            // An empty selection stays unchecked even though zero segments are watertight.
            menu.IsChecked = watertightSegments == 0 && context.SelectedSegments.Count > 0;
            return menu;
        }
    }
}
