using GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
	/// <summary>
	/// Node, which lives the tree view. It just groups other nodes in tree view.
	/// </summary>
	public class GroupNode : TreeNode
	{
		/// <summary>
		/// Passes the children straight to the base node, so the group starts with them already
		/// attached in the given order.
		/// </summary>
		public GroupNode(string name, params ITreeNode[] children)
			: base(name, children)
		{
		}
	}
}
