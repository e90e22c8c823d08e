namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Denote a node in the workspace's browser tree.
    /// </summary>
    public interface IBrowserNode
    {
        /// <summary>Gets or sets the name of the node.</summary>
        /// <value>The name of the node.</value>
        string Name { get; set; }

        /// <summary>Gets or sets the workspace item.</summary>
        IWorkspaceItem WorkspaceItem { get; set; }

        /// <summary>
        /// The domain object behind the node; it can differ from WorkspaceItem.
        /// </summary>
        object Object { get; set; }

        /// <summary>
        /// Gets the list of children.
        /// </summary>
        ObservableCollection<IBrowserNode> Children { get; }

        /// <summary>Gets or sets the URI for the image to show for this node in the GUI.</summary>
        /// <value>The image URI.</value>
        string ImageUri { get; set; }

        /// <summary>Gets or sets the tool tip.</summary>
        /// <value>The tool tip.</value>
        string ToolTip { get; set; }

        /// <summary>Gets or sets a value indicating whether the node is expanded or not.</summary>
        /// <value>
        /// <c>true</c> if this node is expanded; otherwise, <c>false</c>
        /// .</value>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets or sets the help context for this node.
        /// </summary>
        string HelpContext { get; set; }
    }
}
