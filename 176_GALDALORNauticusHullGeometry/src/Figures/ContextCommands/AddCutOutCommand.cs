/*
 * Adds an "Add cut-out" entry to the geometry context menu and hands the work to the global
 * AddCutout command. The entry is shown and enabled only when a single geometry segment is
 * selected, outside the global model and not on a transverse bulkhead. BuildMenu takes the entry
 * made by the base class and gives it its own icon, copied from a shared static template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Service.Commands;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class AddCutOutCommand : ContextCommandBase
    {
        /// <summary>
        /// One static image is the template for the icon of every menu built from this command; a
        /// WPF element can have only one parent at a time.
        /// </summary>
        private static readonly Image _addCutOutImg = new Image()
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_CutOut32.png")),
        };

        public override string DisplayTitle => "Add cut-out";

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Runs the global command with a null parameter; the menu context and event arguments
            // are not passed on.
            GlobalCommands.AddCutout.Execute(null);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.IsSingleGeometrySegmentSelected;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Calls IsEnabled, so a visible entry is always enabled as well.
            return !context.IsGlobalModel && IsEnabled(context) && !context.IsTransverseBulkhead;
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menuItem = base.BuildMenu(context);
            if (_addCutOutImg != null)
            {
                // If the base class returns anything other than a MenuItem, it is passed back
                // unchanged with no icon.
                if (menuItem is MenuItem menuitem)
                {
                    menuitem.Icon = new Image()
                    {
                        Height = _addCutOutImg.Height,
                        Width = _addCutOutImg.Width,
                        Source = _addCutOutImg.Source,
                    };
                }
            }

            return menuItem;
        }
    }
}
