/*
 * Orders ListView rows by the text of one subitem, choosing the comparison from the DataType and
 * Sorting of a ListViewUtilColumnHeader. Dates are parsed from the cell text, image columns
 * compare each item's ImageIndex, and all other columns compare cell strings; descending order
 * flips the result. The header's Sorting is read on every comparison, so it must be set, for
 * example by SortByColumn, before the sort runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface. 
    /// </summary>
    public class ListViewSorter : IComparer
    {
        /// <summary>
        /// Subitem position to read; 0 means the item's own text, because SubItems[0] holds it.
        /// </summary>
        private int _index;
        private ListViewUtilColumnHeader _column;
	    public ListViewSorter(int i, ListViewUtilColumnHeader col)
        {
            _index = i;
            _column = col;
        }

        /// <summary>
        /// A row with fewer subitems than _index reads as an empty string, so it sorts like a blank
        /// cell.
        /// </summary>
        private string CellText(ListViewItem item)
        {
            if (_index < item.SubItems.Count)
                return item.SubItems[_index].Text;
            return string.Empty;
        }
        
        public int Compare(Object x, Object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            try
            {
                if (_column.DataType == typeof(DateTime))
                {
                    DateTime dt1, dt2;
                    bool ok1 = DateTime.TryParse(CellText(item1), out dt1);
                    bool ok2 = DateTime.TryParse(CellText(item2), out dt2);
                    // When either side fails to parse, the two bools are compared instead: false
                    // sorts before true, so in ascending order unparsable cells come first and two
                    // unparsable cells count as equal.
                    int result = (ok1 && ok2) ? dt1.CompareTo(dt2) : ok1.CompareTo(ok2);
                    if (_column.Sorting == SortingEnum.Ascending)
                        return result;
                    else
                        return -result;
                }
                else if (_column.DataType == typeof(ImageList))
                {
                    if (_column.Sorting == SortingEnum.Ascending)
                        return item1.ImageIndex.CompareTo(item2.ImageIndex);
                    else
                        return item2.ImageIndex.CompareTo(item1.ImageIndex);
                }
                else
                {
                    // sort as strings
                    if (_column.Sorting == SortingEnum.Ascending)
                        return CellText(item1).CompareTo(CellText(item2));
                    else
                        return CellText(item2).CompareTo(CellText(item1));
                }
            }
            catch
            {
                // Any other failure treats the pair as equal, so those rows keep no defined order.
                return 0;
            }
        }

    }
}
