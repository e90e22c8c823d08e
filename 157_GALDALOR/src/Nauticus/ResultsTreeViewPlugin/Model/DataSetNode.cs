/*
 * Wraps a tree node so that it carries the IDataSet it was built from, labelled with that data
 * set's name.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class DataSetNode : TreeNode
    {
        public DataSetNode(IDataSet dataSet, params ITreeNode[] children) : base(dataSet.Name, children)
        {
            DataSet = dataSet;
        }
        public IDataSet DataSet { get; }
    }
}
