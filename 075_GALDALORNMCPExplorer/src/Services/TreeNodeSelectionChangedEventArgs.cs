using System;

using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Carries the tree nodes gaining and losing selection; neither is checked for null.
    /// </summary>
    public sealed class TreeNodeSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="nodeGotFocus">Node instance</param>
        /// <param name="nodeLostFocus">Node instance</param>
        public TreeNodeSelectionChangedEventArgs(TreeNode nodeGotFocus, TreeNode nodeLostFocus)
        {
            NodeGotFocus = nodeGotFocus;
            NodeLostFocus = nodeLostFocus;
        }

        public TreeNode NodeGotFocus { get; private set; }

        public TreeNode NodeLostFocus { get; private set; }
    }

}
