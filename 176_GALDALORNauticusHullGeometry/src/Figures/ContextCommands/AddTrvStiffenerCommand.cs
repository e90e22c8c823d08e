/*
 * Adds an "Add transverse stiffener" entry to the geometry context menu and runs the global
 * AddTrvStiffener command. The entry is enabled when exactly one geometry segment is selected, and
 * shown only when that holds outside the global model and off transverse bulkheads. BuildMenu
 * attaches a fresh icon built from the shared template's size and source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Service.Commands;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    internal class AddTrvStiffenerCommand : ContextCommandBase
    {
        private static readonly Image _addTrvStiffImg = new Image()
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_TrvStiffener32.png")),
        };
        public override string DisplayTitle => "Add transverse stiffener";

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.AddTrvStiffener.Execute(null);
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
            // Gives each MenuItem its own Image, since one WPF element cannot sit in two menus.
            if (_addTrvStiffImg != null && menuItem != null && menuItem is MenuItem)
            {
                (menuItem as MenuItem).Icon = new Image { Height = _addTrvStiffImg.Height, Width = _addTrvStiffImg.Width, Source = _addTrvStiffImg.Source };
            }
            return menuItem;
        }
    }
}
