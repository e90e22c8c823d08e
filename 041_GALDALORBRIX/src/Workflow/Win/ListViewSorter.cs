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
        /// Subitem position to compare; 0 is the item text itself.
        /// </summary>
        private int _index;
        private ListViewUtilColumnHeader _column;
	    public ListViewSorter(int i, ListViewUtilColumnHeader col)
        {
            _index = i;
            _column = col;
        }
        
        public int Compare(Object x, Object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            try
            {
                // Dates are parsed back from the shown text, so they compare in time order only if
                // the chosen date format gives text DateTime.Parse can read in the current
                // culture.
                if (_column.DataType == typeof(DateTime))
                {
                    DateTime dt1 = DateTime.Parse(item1.SubItems[_index].Text);
                    DateTime dt2 = DateTime.Parse(item2.SubItems[_index].Text);
                    if (_column.Sorting == SortingEnum.Ascending)
                        return dt1.CompareTo(dt2);
                    else
                        return dt2.CompareTo(dt1);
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
                        return item1.SubItems[_index].Text.CompareTo(item2.SubItems[_index].Text);
                    else
                        return item2.SubItems[_index].Text.CompareTo(item1.SubItems[_index].Text);
                }
            }
            catch
            {
                // Any failure, such as unparsable text or a missing subitem, treats the pair as
                // equal, so those rows keep no defined order.
                return 0;
            }
        }

    }
}
