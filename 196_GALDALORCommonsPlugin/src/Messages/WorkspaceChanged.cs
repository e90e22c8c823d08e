namespace GALDALOR.Commons.Plugin.Messages
{
    using System.Collections.Generic;

    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>
    /// Message sent when the current workspace has changed.
    /// </summary>
    public class WorkspaceChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceChanged"/> class.
        /// </summary>
        /// <param name="action">
        /// The Action.
        /// </param>
        /// <param name="workspace">
        /// The workspace which was changed.
        /// </param>
        public WorkspaceChanged(WorkspaceChangeAction action, IWorkspace workspace)
        {
            // The constructors without an item argument always report CurrentItem.
            this.Action = action;
            this.Workspace = workspace;
            this.ItemChanged = EnumWorkspaceChangedItem.CurrentItem;

            // Building the message writes LastChange on the workspace, so constructing it has a
            // side effect even if it is never sent. A null workspace skips this step.
            if (this.Workspace != null)
            {
                this.Workspace.LastChange = EnumWorkspaceChangedItem.CurrentItem;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceChanged"/> class.
        /// </summary>
        /// <param name="action">
        /// The Action.
        /// </param>
        /// <param name="workspace">
        /// The workspace which was changed.
        /// </param>
        public WorkspaceChanged(WorkspaceChangeAction action, IWorkspace workspace, IEnumerable<object> itemsAdded, IEnumerable<object> itemsRemoved)
        {
            // Same as the first constructor, and also carries the added and removed items.
            this.Action = action;
            this.Workspace = workspace;
            this.ItemsAdded = itemsAdded;
            this.ItemsRemoved = itemsRemoved;
            this.ItemChanged = EnumWorkspaceChangedItem.CurrentItem;

            if (this.Workspace != null)
            {
                this.Workspace.LastChange = EnumWorkspaceChangedItem.CurrentItem;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceChanged"/> class.
        /// </summary>
        /// <param name="action">
        /// The Action.
        /// </param>
        /// <param name="workspace">
        /// The workspace which was changed.
        /// </param>
        /// <param name="item">
        /// The item that changed.
        /// </param>
        public WorkspaceChanged(WorkspaceChangeAction action, IWorkspace workspace, EnumWorkspaceChangedItem item)
        {
            this.Action = action;
            this.Workspace = workspace;
            this.ItemChanged = item;

            // Here LastChange takes the given item instead of CurrentItem.
            if (this.Workspace != null)
            {
                this.Workspace.LastChange = item;
            }
        }

        /// <summary>
        /// Like the item constructor but also records the change incident; ItemsAdded, ItemsRemoved
        /// and SenderDetails stay null.
        /// </summary>
        public WorkspaceChanged(WorkspaceChangeAction action, IWorkspace workspace, EnumWorkspaceChangedItem item, ChangeIncidents changeIncident)
        {
            this.Action = action;
            this.Workspace = workspace;
            this.ItemChanged = item;

            if (this.Workspace != null)
            {
                this.Workspace.LastChange = item;
            }

            ChangeInfo = changeIncident;
        }

        /// <summary>
        /// The only constructor that sets SenderDetails.
        /// </summary>
        public WorkspaceChanged(WorkspaceChangeAction action, IWorkspace workspace, EnumWorkspaceChangedItem item, ChangeIncidents changeIncident, object senderDetails)
        {
            this.Action = action;
            this.Workspace = workspace;
            this.ItemChanged = item;

            if (this.Workspace != null)
            {
                this.Workspace.LastChange = item;
            }

            this.ChangeInfo = changeIncident;
            this.SenderDetails = senderDetails;
        }


        /// <summary>
        /// Unlike the other properties, this one can be set after construction, and it keeps its
        /// default when the chosen constructor does not set it.
        /// </summary>
        public ChangeIncidents ChangeInfo { get; set; }

        /// <summary>Gets the action.</summary>
        public WorkspaceChangeAction Action { get; }

        /// <summary>Gets the workspace.</summary>
        public IWorkspace Workspace { get; }

        /// <summary>Gets the item that changed</summary>
        public EnumWorkspaceChangedItem ItemChanged { get; }

        /// <summary>Gets the items added.</summary>
        public IEnumerable<object> ItemsAdded { get; }

        /// <summary>Gets the items removed.</summary>
        public IEnumerable<object> ItemsRemoved { get; }

        public object SenderDetails { get; }
    }
}
