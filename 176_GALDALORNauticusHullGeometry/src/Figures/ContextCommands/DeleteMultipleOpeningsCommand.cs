/*
 * Deletes several selected cut-outs from their panels and, on success, publishes a
 * CrossSectionChanged delete event listing them. Remove is also called by
 * DeleteMultipleObjectsCommand through IDeleteMultipleObjects.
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
    public class DeleteMultipleOpeningsCommand : ContextCommandBase, IDeleteMultipleObjects
    {
        public override string DisplayTitle
        {
            get { return "Delete openings"; }
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Nothing happens unless several openings are selected. The event and the selection
            // refresh follow only a successful removal.
            if (context.AreMultipleOpeningsSelected)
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


        public List<object> Remove(ContextMenuContext context)
        {
            // Each selected entry is unwrapped twice, through CutOut.CutOut, to reach the model
            // cut-out that is passed to the panel-level removal.
            var removePlates = context.SelectecCutOut.Select(b => b.CutOut.CutOut).ToList();
            var success = GALDALOR.Commons.StructuralModel.Model.Panel.RemoveCutOutsOnPanels(removePlates);
            // On success the same cut-outs are returned as objects, and callers put them in the
            // change event. On failure null is returned and callers publish nothing.
            if (success)
                return removePlates.Cast<object>().ToList();

            return null;
        }

        private static CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
        {
            return workspace.CurrentItem as CrossSectionPart;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            // Always enabled. IsVisible alone decides whether the entry appears, by requiring
            // several selected openings.
            return true;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            return context.AreMultipleOpeningsSelected;
        }


        /// <summary>
        /// Shared icon: BuildMenu copies its size and bitmap into a new Image for each menu item,
        /// since a WPF element can have only one parent.
        /// </summary>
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
                        menuItem.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
                    }
                }
            }

            return mi;
        }
    }
}
