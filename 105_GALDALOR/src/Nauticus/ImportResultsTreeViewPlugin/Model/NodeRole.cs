using System;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Enumeration of roles a node might have in the visualisation process.
    /// </summary>
    [Flags]
    public enum NodeRole : short
    {
        /// <summary>
        /// The node has no additional roles in the visualisation
        /// </summary>
        ResultsNode = 0,
        /// <summary>
        /// Defines the node to give preference for results visualisation
        /// </summary>
        DefaultResultNode = 1,
        /// <summary>
        /// Defines the node as a type node for a type of scantling. (carries no direct information)
        /// </summary>
        DefaultScantlingTypeNode = 2
    }
}
