/*
 * Passes SelectionChanged events from the event aggregator to the current category's edit view for
 * the selected object's runtime type. Attach subscribes a handler that only acts when the event's
 * Item is a T. The handler lets the view's IEditSelectedViewModel react, tags the view with the
 * type, and then hands the event and the view to an optional callback.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class EditViewSelectionHandler
    {

        /// <summary>
        /// Returns null without subscribing when no event aggregator is registered.
        /// </summary>
        public static SubscriptionToken? Attach<T>(Action<SelectionChanged, UserControl> onSelectionChanged = null)
        {
            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                return eventAggregator.Subscribe<SelectionChanged>(OnSelectionChanged<T>(onSelectionChanged));

            }

            return null;
        }

        private static Action<SelectionChanged> OnSelectionChanged<T>(Action<SelectionChanged, UserControl> onSelectionChanged)
        {
            return new Action<SelectionChanged>(x =>
            {
                var editView = SelectionChanged<T>(x);
                // The callback also runs when no edit view was found, and then it receives null.
                if (onSelectionChanged != null)
                {
                    onSelectionChanged(x, editView);

                }

            });
        }

        public static UserControl SelectionChanged<T>(SelectionChanged selectionChanged)
        {
            if (!(selectionChanged.Item is T))
            {
                return null;
            }

            PluginService pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            if (pluginService == null)
            {
                return null;
            }

            object selected = selectionChanged.Selected;
            if (selected == null)
            {
                return null;
            }

            Type type = selected.GetType();
            // Handle the edit view
            if (!(pluginService.CurrentCategory.GetEditView(type) is UserControl editView))
            {
                return null;
            }
            // Handle the selection change
            if (editView.DataContext is IEditSelectedViewModel viewModel)
            {
                viewModel.SelectionChanged(selectionChanged);
            }
            // Set the tag to the type
            editView.Tag = type;
            // The Tag holds the selected object's runtime type, so callers can tell which type the
            // returned view was chosen for.
            return editView;
        }
    }
}
