/*
 * Carries the details of one change to a tree node for NodeChanged listeners; the change type
 * starts as None until the raiser sets Add, Edit or Remove.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public sealed class NodeChangedEventArgs
    {
        public NodeChangedEventArgs()
        {
            this.NodeChangedType = NodeChangedType.None;
        }

        public TreeNode NewNode { get; set; }

        public TreeNode OldNode { get; set; }

        public ICalculation Calculation { get; set; }

        public NodeChangedType NodeChangedType { get; set; }
    }
}
