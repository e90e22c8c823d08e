/*
 * A named tree node that only groups child nodes and adds no data or commands of its own.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class GroupImportTreeNode : ImportTreeNode
    {
        public GroupImportTreeNode(string name, params IImportTreeNode[] children)
            : base(name,  children)
        {
        }
    }
}
