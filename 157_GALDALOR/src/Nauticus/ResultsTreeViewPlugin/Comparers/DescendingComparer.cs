/*
 * Reverses a wrapped non-generic comparer by negating each result, so that an ascending sort
 * becomes a descending one.
 */
using System.Collections;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers
{
    public class DescendingComparer : IComparer
    {
        private readonly IComparer _comparer;
        public DescendingComparer(IComparer comparer) => _comparer = comparer;

        public int Compare(object x, object y) => -_comparer.Compare(x, y);
    }
}
