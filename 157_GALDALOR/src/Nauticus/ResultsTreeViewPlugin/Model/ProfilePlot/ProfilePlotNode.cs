/*
 * A tree node with a description that also carries a ScantlingNodeDescriptor, given at
 * construction and returned through the overridden Descriptor property.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public abstract class ProfilePlotNode : TreeNodeWithDescription
    {
        private readonly ScantlingNodeDescriptor _descriptor;
        
        protected ProfilePlotNode(ScantlingNodeDescriptor descriptor, string name, ITreeNodeDescriptionProvider treeNodeDescriptionProvider, params ITreeNode[] children) : base(name, treeNodeDescriptionProvider, children)
        {
            _descriptor = descriptor;
        }

        public override ScantlingNodeDescriptor Descriptor => _descriptor;
    }
}
