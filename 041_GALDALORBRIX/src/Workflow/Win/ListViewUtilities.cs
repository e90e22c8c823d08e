/*
 * Static helpers that build, fill, read back and mark the sort state of ListView columns made of
 * ListViewUtilColumnHeader objects. ConfigureColumns creates the headers with their row
 * expressions. DisplayRow, through its two public wrappers, evaluates each expression against a
 * DataRow, writes the text into the item and records the value's type on the matching header for
 * ListViewSorter. GetListConfig walks the columns in on-screen order to rebuild separator-joined
 * title and expression strings, which ParseString can split again. Columns read by DisplayRow and
 * GetListConfig are cast to ListViewUtilColumnHeader, so they must be of that type.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Workflow.Win
{
    /// <summary>
    /// Provides useful static methods for manipulating ListView control
    /// eg displaying subitems, formatting output etc
    /// </summary>
    public static class ListViewUtilities
    {
        #region external methods

        /// <summary>
        /// http://support.microsoft.com/default.aspx?kbid=311288
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern bool SendMessage(IntPtr hWnd, int msg, int wPara, Int32[] lPara);

        #endregion


        #region column config

        /// <summary>
        /// Appends one column per title after any columns already present. When columnExpression is
        /// given it must hold at least as many entries as columnHeader; when it is null each column
        /// gets an empty expression. All columns share the given width and left alignment, and the
        /// view is switched to Details so the headers show.
        /// </summary>
        public static void ConfigureColumns(
            ListView listview,
            string[] columnHeader,
            string[] columnExpression,
            int width)
        {
            HorizontalAlignment horAlign = HorizontalAlignment.Left;
            
            int index = 0;
            string expression;
            listview.View = View.Details;
            ListViewUtilColumnHeader aheader;
            ListViewUtilColumnHeader[] colheaders = new ListViewUtilColumnHeader[columnHeader.Length];
            foreach (string header in columnHeader)
            {
                if (columnExpression != null)
                    expression = columnExpression[index];
                else
                    expression = string.Empty;
                aheader = new ListViewUtilColumnHeader(expression);
                aheader.TextAlign = horAlign;
                aheader.Text = header;
                // Header keeps the plain title because SortByColumn later changes Text to carry a
                // << or >> marker.
                aheader.Header = header;
                aheader.Width = width;
                colheaders[index] = aheader;
                index++;
            }
            listview.Columns.AddRange(colheaders);
        }

        #endregion


        #region display subitems

        /// <summary>
        /// Uses the DSF (object expression) to query data from a row, regardless of whether it is a table or a row.  
        /// </summary>
        private static void DisplayRow(
            ListViewItem item,
            string[] columnExpression,
            DataRow row,
            DateFormatEnum dateFormat,
            ListView.ColumnHeaderCollection columns,
            bool subitemsonly)
        {
            ArrayList subitemlist = new ArrayList();
            object value;
            string str;
            int index = 0;
            // One subitem is built per expression, in order, so expression n maps to column n, or
            // to column n+1 when subitemsonly leaves column 0 to the item's own text.
            foreach (string expr in columnExpression)
            {
                value = DSFUtility.ParseObjectExpression(expr, row);
                // A null value gives an empty cell and leaves the header's DataType untouched, so
                // the header keeps the type seen in an earlier row.
                if (value == null)
                    str = "";
                else
                {
                    ListViewUtilColumnHeader lvheader;
                    if (subitemsonly)
                        lvheader = (ListViewUtilColumnHeader)columns[index + 1];
                    else
                        lvheader = (ListViewUtilColumnHeader)columns[index];
                        // ListViewSorter reads this type, so a column whose last non-null value
                        // was a DateTime sorts by parsed date.
                        lvheader.DataType = value.GetType();
                
                    if (value.GetType() == typeof(DateTime))
                    {
                        DateTime dt = (DateTime)value;
                        // The chosen format also shapes sorting, because ListViewSorter parses
                        // this text back: a ShortTimeString cell, for example, parses as that time
                        // on the current date, so the original date plays no part in the order.
                        switch (dateFormat)
                        {
                            case DateFormatEnum.LocalTime:
                                str = dt.ToLocalTime().ToString();
                                break;
                            case DateFormatEnum.LongDateString:
                                str = dt.ToLongDateString().ToString();
                                break;
                            case DateFormatEnum.LongTimeString:
                                str = dt.ToLongTimeString().ToString();
                                break;
                            case DateFormatEnum.ShortDateString:
                                str = dt.ToShortDateString().ToString();
                                break;
                            case DateFormatEnum.ShortTimeString:
                                str = dt.ToShortTimeString().ToString();
                                break;
                            case DateFormatEnum.UniversalTime:
                                str = dt.ToUniversalTime().ToString();
                                break;
                            // Any other value falls back to UTC text, the same fallback
                            // ParseDateFormat uses.
                            default:
                                str = dt.ToUniversalTime().ToString();
                                break;
                        }
                    }
                    else
                        str = value.ToString();
                }
                subitemlist.Add(new ListViewItem.ListViewSubItem(item, str));
                index++;
            }

            // With subitemsonly false, the first value becomes the item's Text instead of a
            // subitem, which needs at least one expression.
            if (!subitemsonly)
            {
                ListViewItem.ListViewSubItem firstsubitem = (ListViewItem.ListViewSubItem)subitemlist[0];
                item.Text = firstsubitem.Text;
                subitemlist.RemoveAt(0);
            }

            item.SubItems.AddRange(
                (ListViewItem.ListViewSubItem[])subitemlist.ToArray(typeof(ListViewItem.ListViewSubItem)));
        }

        public static void DisplaySubItemsInList(
            ListViewItem item,
            string[] columnExpression,
            DataRow row,
            DateFormatEnum dateFormat,
            ListView.ColumnHeaderCollection columns)
        {
            DisplayRow(item, columnExpression, row, dateFormat, columns, true);
        }

        public static void DisplayAllColumnValues(
            ListViewItem item,
            string[] columnExpression,
            DataRow row,
            DateFormatEnum dateFormat,
            ListView.ColumnHeaderCollection columns)
        {
            DisplayRow(item, columnExpression, row, dateFormat, columns, false);
        }
 
        #endregion

        #region configuration parse

        /// <summary>
        /// Splits at every separator, keeping empty fields between adjacent separators but adding
        /// none after a trailing one; an empty input gives an empty array. Example with ',':
        /// "a,,b," finds i=1 giving "a", then i=2 giving "", then i=4 giving "b"; start becomes 5,
        /// which equals the length, so the result is ["a", "", "b"].
        /// </summary>
        public static string[] ParseString(string str, char separator)
        {
            string s;
            ArrayList list = new ArrayList();
            int linelength = str.Length;
            int start = 0;
            while (start < linelength)
            {
                int i = str.IndexOf(separator, start);
                if (i < 0)
                {
                    s = str.Substring(start, linelength - start);
                    start = linelength;
                }
                else
                {
                    s = str.Substring(start, i - start);
                    start = i + 1;
                }
                list.Add(s);
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Parses a string meant to be one of the DateFormatEnum values into
        /// that value.  If not found, UniversalTime is used.  
        /// </summary>
        public static DateFormatEnum ParseDateFormat(string dateFormatString)
        {
            DateFormatEnum value;
            try
            {
                // Enum.Parse here is case-sensitive and also accepts numeric strings; a null,
                // empty or unknown name throws and falls through to UniversalTime.
                value = (DateFormatEnum)Enum.Parse(typeof(DateFormatEnum), dateFormatString);
            }
            catch
            {
                value = DateFormatEnum.UniversalTime;
            }
            return value;
        }
        #endregion

        #region display order

        public static int[] GetDisplayColumnOrders(ListView listview)
        {
            // LVM_FIRST (0x1000) plus 59 is the Win32 message that fills the array with column
            // indices in their displayed left-to-right order; wParam passes the array length.
            const Int32 LVM_GETCOLUMNORDERARRAY = 0x1000 + 59;
            Int32 count = listview.Columns.Count;
            Int32[] arr = new Int32[count];
            // Reading Handle makes sure the control's window exists, and the array has one slot
            // per column, enough room for every index.
            SendMessage(listview.Handle, LVM_GETCOLUMNORDERARRAY, count, arr);
            return arr;
        }

        #endregion

        #region get listview configuration

        /// <summary>
        /// Returns column headers and column expressions, used for
        /// properly persisting/saving column configurations.
        /// </summary>
        public static void GetListConfig(
            out string columnTitles,
            out string columnExpression,
            string[] ignoreStr,
            char separator,
            ListView listview)
        {
            StringBuilder headers = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            ArrayList ignoreList = new ArrayList();
            
            if (ignoreStr != null)
                ignoreList.AddRange(ignoreStr);


            // (returns the positions of each column depending on user drags/drops)
            int[] columnorders = GetDisplayColumnOrders(listview);
            ColumnHeader lvcol;
            ListViewUtilColumnHeader lvheader;
            bool first = true;
            foreach (int index in columnorders)
            {
                lvcol = listview.Columns[index];
                // Columns are skipped by their current Text, which carries a << or >> marker once
                // SortByColumn has touched them, so an ignoreStr entry matches only the exact text
                // shown.
                if (ignoreList.Contains(lvcol.Text))
                    continue;

                // The first flag puts separators only between kept columns: with displayed order
                // C, A, B, column B ignored and ';' as separator, the titles come out as "C;A".
                if (!first)
                {
                    headers.Append(separator);
                    sb.Append(separator);
                }
                first = false;
                lvheader = (ListViewUtilColumnHeader)lvcol;
                headers.Append(lvheader.Header);
                sb.Append(lvheader.ColumnExpression);
               
            }

            columnTitles = headers.ToString();
            columnExpression = sb.ToString();
        }


        #endregion


        #region sort column

        /// <summary>
        /// Takes the clicked column and the previously sorted one, which may be null. Clicking the
        /// same column again toggles its direction; a different column starts ascending and the
        /// previous one loses its marker. Example: header "Name" clicked twice shows "Name&gt;&gt;"
        /// and then "Name&lt;&lt;". The caller keeps selectedColumn as the next lastColumn and runs
        /// the sort itself.
        /// </summary>
        public static void SortByColumn(
            ListViewUtilColumnHeader selectedColumn,
            ListViewUtilColumnHeader lastColumn)
        {
            if (selectedColumn == lastColumn)
            {
                if (selectedColumn.Sorting == SortingEnum.Ascending)
                {
                    selectedColumn.Sorting = SortingEnum.Descending;
                    selectedColumn.Text = selectedColumn.Header + "<<";
                }
                else
                {
                    selectedColumn.Sorting = SortingEnum.Ascending;
                    selectedColumn.Text = selectedColumn.Header + ">>";
                }
            }
            else
            {
                selectedColumn.Sorting = SortingEnum.Ascending;
                selectedColumn.Text = selectedColumn.Header + ">>";
                if (lastColumn != null)
                    lastColumn.Text = lastColumn.Header;
            }
        }

        #endregion

    }

}
