/*
 * Extends ColumnHeader with what a column needs to be filled and sorted: the expression that pulls
 * its value from a row, the runtime type of the last value shown, the current sort direction
 * (ascending by default), and a plain Header title kept apart from Text so that sort markers can
 * be added to Text.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win
{
    public class ListViewUtilColumnHeader : ColumnHeader
    {
        string _columnExpression = null;
        Type _dataType;
        SortingEnum _sort;
        string _header = null;

        public ListViewUtilColumnHeader(string columnExpression)
        {
            _columnExpression = columnExpression;
            _sort = SortingEnum.Ascending;
        }

        public ListViewUtilColumnHeader()
        {
            _sort = SortingEnum.Ascending;
        }

        public string ColumnExpression
        {
            get { return _columnExpression; }
        }

        public Type DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public SortingEnum Sorting
        {
            get { return _sort; }
            set { _sort = value; }
        }

        public string Header
        {
            get { return _header; }
            set { _header = value; }
        }

    }
}
