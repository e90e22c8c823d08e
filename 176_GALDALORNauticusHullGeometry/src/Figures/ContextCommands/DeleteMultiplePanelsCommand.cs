/*
 * Deletes several selected plates, from both the plate and the Trv plate selections, through a
 * single panel-level removal call. It then publishes a CrossSectionChanged delete event and
 * refreshes the selection. The same Remove is called by DeleteMultipleObjectsCommand through
 * IDeleteMultipleObjects, and GetSelecteddPlatesToDelete is public and static, so it can be used
 * without an instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DeleteMultiplePanelsCommand : MultiplePanelsCommandBase, IDeleteMultipleObjects
    {
        public override string DisplayTitle
        {
            get { return "Delete plates"; }
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Visible, and therefore enabled, when several plates or several Trv plates are
            // selected.
            return context.AreMultiplePlatesSelected || context.AreMultipleTrvPlatesSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Execute repeats the visibility test and publishes only when Remove reports success.
            if (context.AreMultiplePlatesSelected || context.AreMultipleTrvPlatesSelected)
            {
                var removedList = Remove(context);
                if (removedList != null)
                {
                    var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                    eventAggregator?.Publish(new CrossSectionChanged(CrossSectionChangeAction.Delete, CrossSectionChangeMode.Dimension, GetCrossSectionPart(context.Workspace), null, removedList));
                    context.UpdateSelection();
                }
            }
        }

        /// <summary>
        /// Builds the list from both selections, plates first and then Trv plates. A null or empty
        /// selection contributes nothing, so the result is never null but may be empty. With two
        /// plates and one Trv plate selected, it holds three entries.
        /// </summary>
        public static List<Plate> GetSelecteddPlatesToDelete(ContextMenuContext context)
        {
            List<Plate> removePlates = new List<Plate>();
            if (context.SelectedPlates != null && context.SelectedPlates.Count > 0)
            {
                removePlates.AddRange(context.SelectedPlates.Select(s => s.Plate.Plate).ToList());
            }
            if (context.SelectedTrvPlates != null && context.SelectedTrvPlates.Count > 0)
            {
                removePlates.AddRange(context.SelectedTrvPlates.Select(s => s.TrvPlate.Plate).ToList());
            }
            return removePlates;
        }
        
        public List<object> Remove(ContextMenuContext context)
        {
            var removePlates = GetSelecteddPlatesToDelete(context);
            // All plates go to one static removal call whose single boolean result covers the
            // whole list.
            var success = GALDALOR.Commons.StructuralModel.Model.Panel.RemovePlates(removePlates);
            if (success)
                return removePlates.Cast<object>().ToList();

            // null tells Execute and DeleteMultipleObjectsCommand that nothing should be reported.
            return null;
        }

        private static CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
        {
            // The event names the current item as the cross-section part, or null when it is not a
            // CrossSectionPart.
            return workspace.CurrentItem as CrossSectionPart;
        }

        private static readonly Image _delete = new Image
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new System.Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
        };

        public override object BuildMenu(ContextMenuContext context)
        {
            var mi = base.BuildMenu(context);
            if (_delete != null)
            {
                if (mi != null)
                {
                    var menuItem = mi as MenuItem;
                    if (menuItem != null)
                    {
                        // A fresh Image for each menu item reuses the shared size and bitmap,
                        // because one WPF element cannot have two parents.
                        menuItem.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
                    }
                }
            }
            return mi;
        }
    }
}
