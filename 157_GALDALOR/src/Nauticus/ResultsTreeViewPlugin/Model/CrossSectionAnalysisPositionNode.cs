
/*
 * Groups child result nodes under one analysis position and adds nothing beyond TreeNode.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
	public class CrossSectionAnalysisPositionNode : TreeNode
	{
		public CrossSectionAnalysisPositionNode(string name, params ITreeNode[] children) : base(name, children)
		{
		}
	}
}
