/*
 * Context menu entry, visible only when nothing is selected, that builds a submenu with two
 * checkable items. One toggles the drawing's coordinate grid lines and the other toggles their
 * tooltip. BuildMenu seeds each check state from the current GridLines flags. Each click handler
 * inverts its flag instead of reading the item's check state, so flag and menu stay in step only
 * because the menu is rebuilt from the flags. Execute is empty, so all behaviour lives in the
 * click handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class YZShowStatusCommand : ContextCommandBase
    {
        public override string DisplayTitle
        {
            get
            {
                return "YZ-grid";
            }
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            return context.NothingSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            MenuItem menuItem = base.BuildMenu(context) as MenuItem;
            MenuItem menuItemShowHide = new MenuItem() { Header = "Show YZ-grid" };
            menuItemShowHide.IsCheckable = true;
            menuItemShowHide.Click += (sender, args) => { ClickShowYZgrid(args, context); };
            menuItemShowHide.IsChecked = context.Drawing.CoordinateGrid.GridLines.Visible;
            menuItemShowHide.IsEnabled = true;
            // If the base result is not a MenuItem, menuItem is null, so the sub-items are built
            // but attached nowhere and null is returned.
            menuItem?.Items.Add(menuItemShowHide);

            MenuItem menuItemToolTipShowHide = new MenuItem() { Header = "Show YZ-grid tooltip" };
            menuItemToolTipShowHide.IsCheckable = true;
            menuItemToolTipShowHide.Click += (sender, args) => { ClickShowYZgridTooltip(args, context); };
            menuItemToolTipShowHide.IsChecked = context.Drawing.CoordinateGrid.GridLines.TooltipVisible;
            // The tooltip item is enabled only while the grid lines are visible. This is read when
            // the menu is built, so toggling the grid takes effect on the tooltip item the next
            // time BuildMenu runs.
            menuItemToolTipShowHide.IsEnabled = context.Drawing.CoordinateGrid.GridLines.Visible;
            menuItem?.Items.Add(menuItemToolTipShowHide);
            return menuItem;
        }

        private void ClickShowYZgridTooltip(RoutedEventArgs args, ContextMenuContext context)
        {
            context.Drawing.CoordinateGrid.GridLines.TooltipVisible = !context.Drawing.CoordinateGrid.GridLines.TooltipVisible;
        }

        private void ClickShowYZgrid(RoutedEventArgs args, ContextMenuContext context)
        {
            context.Drawing.CoordinateGrid.GridLines.Visible = !context.Drawing.CoordinateGrid.GridLines.Visible;
        }
    }
}
