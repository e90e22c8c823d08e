using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// The model and selection messages the workspace sends through its event aggregator.
    /// </summary>
    public static class PluginWorkspaceMessages
    {
        extension(PluginWorkspace)
        {
            /// <summary>
            /// Tells the views that a part's model changed: a cross-section part as CrossSectionChanged (with the mode
            /// and the items added and removed), any other part as ModelChanged.
            /// </summary>
            public static void PublishModelChangedMessage(object sender, ModelChangeMode mode = ModelChangeMode.All,
                IEnumerable<object> itemsAdded = null, IEnumerable<object> itemsRemoved = null)
            {
                var eventAggregator = PluginWorkspace.CurrentInstance()?.GetEventAggregator();
                if (sender is ICrossSectionPart part)
                    eventAggregator?.Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, mode.ToCrossSectionChangeMode(), part, itemsAdded, itemsRemoved));
                else
                    eventAggregator?.Publish(new ModelChanged { Sender = sender });
            }
        }

        /// <summary>
        /// Selects the given object in the workspace's selection context (null: nothing selected) and tells the views,
        /// whose handlers read the selection from the context.
        /// </summary>
        public static void PublishSelectionChanged(this PluginWorkspace workspace, object selected, object sender)
        {
            if (selected == null)
                workspace.SelectionContext.Reset();
            else
                workspace.SelectionContext.SetSelected(selected);
            workspace.GetEventAggregator()?.Publish(new SelectionChanged { Sender = sender, Selected = selected, Item = workspace.CurrentItem });
        }
    }
}
