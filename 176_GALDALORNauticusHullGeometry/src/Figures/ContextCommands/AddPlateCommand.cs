/*
 * Adds an "Add plate" entry to the geometry context menu and runs the global AddPlate command. The
 * entry is enabled for a single selected geometry segment and shown only outside the global model
 * and off transverse bulkheads. Each menu built from it gets a new 16x16 icon that takes its size
 * and source from one static template image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Service.Commands;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    internal class AddPlateCommand : ContextCommandBase
    {
        /// <summary>
        /// Shared by every instance. Menus receive copies of its size and source, because a WPF
        /// element can have only one parent.
        /// </summary>
        private static Image _addPlateImg = new Image()
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Plate32.png")),
        };

        public override string DisplayTitle => "Add plate";

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.AddPlate.Execute(null);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.IsSingleGeometrySegmentSelected;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            return !context.IsGlobalModel && IsEnabled(context) && !context.IsTransverseBulkhead;
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menuItem = base.BuildMenu(context);
            // The `is MenuItem` test already excludes null. Any other kind of menu object is
            // returned without an icon.
            if (_addPlateImg != null && menuItem != null && menuItem is MenuItem)
            {
                (menuItem as MenuItem).Icon = new Image { Height = _addPlateImg.Height, Width = _addPlateImg.Width, Source = _addPlateImg.Source };
            }
            return menuItem;
        }
    }
}
