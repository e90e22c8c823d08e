/*
 * Adds an entry to the geometry context menu that runs the global AddLongStiffener command. Its
 * rules match the other "add" commands: the entry is enabled for a single selected geometry
 * segment and shown only outside the global model and off transverse bulkheads. The title depends
 * on the context, so IsVisible must run before DisplayTitle is read. BuildMenu gives each menu its
 * own 16x16 icon copied from a shared template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Service.Commands;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class AddLongStiffenerCommand : ContextCommandBase
    {
        /// <summary>
        /// This is per-instance mutable state that IsVisible overwrites. DisplayTitle therefore
        /// shows the title for the last context passed to IsVisible.
        /// </summary>
        private string _displayTitle = "Add longitudinal stiffener";

        private static readonly Image _addLongStiffImg = new Image()
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_LngStiffener32.png")),
        };

        /// <summary>
        /// Returns whatever IsVisible last stored. If IsVisible has not yet run, this is the
        /// longitudinal wording.
        /// </summary>
        public override string DisplayTitle => _displayTitle;

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.AddLongStiffener.Execute(null);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.IsSingleGeometrySegmentSelected;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Set for each context: it is confusing to call it longitudinal in a general
            // cross-section, so there it is just called stiffener.
            _displayTitle = context.IsGeneralCrossSection ? "Add stiffener" : "Add longitudinal stiffener";

            // Visibility implies enablement, because IsEnabled is part of the condition.
            return !context.IsGlobalModel && IsEnabled(context) && !context.IsTransverseBulkhead;
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menuItem = base.BuildMenu(context);
            if (_addLongStiffImg != null)
            {
                if (menuItem is MenuItem menuitem)
                {
                    // Copies height, width and source into a new Image instead of reusing the
                    // shared one.
                    menuitem.Icon = new Image { Height = _addLongStiffImg.Height, Width = _addLongStiffImg.Width, Source = _addLongStiffImg.Source };
                }
            }

            return menuItem;
        }
    }
}
