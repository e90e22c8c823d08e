/*
 * Deletes a mixed selection by running the Remove step of the plate seam, plate, stiffener and
 * opening delete commands inside one undo scope. The objects each step reports as removed are
 * gathered. If any were removed, a single CrossSectionChanged delete event is published with them
 * and the selection is refreshed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    internal class DeleteMultipleObjectsCommand : ContextCommandBase
    {
        private readonly List<ContextCommandBase> _commandList = new List<ContextCommandBase>();
        public override string DisplayTitle
        {
            get { return "Delete"; }
        }

        public DeleteMultipleObjectsCommand()
        {
            // Removal runs in this order. Entries that do not implement IDeleteMultipleObjects are
            // skipped in Execute.
            _commandList.Add(new DeleteMultiplePlateSeamCommand());
            _commandList.Add(new DeleteMultiplePanelsCommand());
            _commandList.Add(new DeleteMultipleStiffenersCommand());
            _commandList.Add(new DeleteMultipleOpeningsCommand());
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var removedList = new List<object>();
            using (var undoTransaction = context.Workspace.BeginUndoScope())
            {
                foreach (var itemToDelete in _commandList)
                {
                    var deleteMultiple = itemToDelete as IDeleteMultipleObjects;
                    if (deleteMultiple != null)
                    {
                        // A null result from a step adds nothing, and the remaining steps still
                        // run.
                        var removed = deleteMultiple.Remove(context);
                        if (removed != null)
                            removedList.AddRange(removed);
                    }
                }
                // All steps share the one scope, and Complete is called after the last of them.
                undoTransaction.Complete();
            }

            // When no step removed anything, no event is sent and the selection is left as is.
            if (removedList.Count > 0)
            {
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                // The event names the current workspace item as the cross-section part, or null
                // when that item is not a CrossSectionPart.
                eventAggregator?.Publish(new CrossSectionChanged(CrossSectionChangeAction.Delete, CrossSectionChangeMode.Dimension, GetCrossSectionPart(context.Workspace), null, removedList));
                context.UpdateSelection();
            }
        }

        private static CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
        {
            return workspace.CurrentItem as CrossSectionPart;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return IsVisible(context);
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Shown only for a mixed selection, and enabled whenever it is shown.
            return context.IsMixedSelected;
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
                        // Each menu gets its own Image with the shared size and bitmap, since one
                        // WPF element cannot sit in two parents.
                        menuItem.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
                    }
                }
            }

            return mi;
        }
    }
}
