// Stand-in for Microsoft.Office.Interop.Excel (the Excel COM interop): an in-memory workbook whose cells hold values; no Excel is started.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSheetVisibility
    {
        xlSheetVisible = -1,
        xlSheetHidden = 0,
        xlSheetVeryHidden = 2
    }

    public class Range
    {
        public object Value { get; set; }
    }

    public class Cells
    {
        readonly Dictionary<KeyValuePair<long, long>, Range> _cells = new Dictionary<KeyValuePair<long, long>, Range>();

        public Range this[object row, object column]
        {
            get
            {
                var key = new KeyValuePair<long, long>(System.Convert.ToInt64(row), System.Convert.ToInt64(column));
                Range cell;
                // Any row and column, 0 included, gets a cell on its first read. Excel counts
                // cells from 1 and fails on 0.
                if (!_cells.TryGetValue(key, out cell)) _cells[key] = cell = new Range();
                return cell;
            }
        }
    }

    public class Worksheet
    {
        public Worksheet() { Cells = new Cells(); Visible = XlSheetVisibility.xlSheetVisible; }
        public Cells Cells { get; private set; }
        public XlSheetVisibility Visible { get; set; }
    }

    public class Workbook
    {
        public Workbook() { Worksheets = new List<Worksheet> { new Worksheet() }; }
        public List<Worksheet> Worksheets { get; private set; }
    }

    public class Workbooks : List<Workbook>
    {
        public Application Application { get; internal set; }

        public Workbook Add()
        {
            return Add(null);
        }

        /// <summary>
        /// The template is ignored, whereas Excel bases the new workbook on the template it is
        /// given.
        /// </summary>
        public Workbook Add(object template)
        {
            var book = new Workbook();
            base.Add(book);
            Application.ActiveSheet = book.Worksheets[0];
            return book;
        }
    }

    public interface Application
    {
        object ActiveSheet { get; set; }
        Workbooks Workbooks { get; }
        bool Visible { get; set; }
    }

    public class ApplicationClass : Application
    {
        public ApplicationClass() { Workbooks = new Workbooks { Application = this }; }
        public object ActiveSheet { get; set; }
        public Workbooks Workbooks { get; private set; }
        public bool Visible { get; set; }
    }
}
