/*
 * Builds a table model as two ordered lists, columns and rows, filled through the AddColumn and
 * AddRow overloads. Columns should be added first: each AddRow that takes values looks up the
 * column at the same index and, when one exists, copies its DataAlignment onto the new cell. Width
 * and WidthPercent total the columns' data widths. Both lists are exposed directly, so callers can
 * also change them without these helpers.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFTable : RTFBase
    {
        public int Width
        {
            get
            {
                // Sums the integer data widths; a column built with only a percentage contributes
                // 0.
                return _columns.Sum(col => col.DataWidth);
            }
        }

        public double WidthPercent
        {
            get
            {
                // Percentages are summed and capped at 100; e.g. columns of 60 and 50 give 110,
                // reported as 100. No lower bound is applied.
                double dp = _columns.Sum(col => col.DataWidthPercentage);
                return dp > 100 ? 100 : dp;
            }
        }
        /// <summary>
        /// Returns the live list, not a copy, so columns added through it count toward Width and
        /// the alignment lookups in AddRow.
        /// </summary>
        public List<RTFTableColumn> Columns
        {
            get
            {
                return _columns;
            }
        }

        public List<RTFTableRow> Rows
        {
            get
            {
                return _rows;
            }
        }

        public RTFTableColumn AddColumn(string text)
        {
            RTFTableColumn column = new RTFTableColumn(text);
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment);
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, dataalignment);
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, int width)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, width);
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, double widthpercentage)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, widthpercentage);
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// Same as the percentage overload, but also sets the column's font Size after
        /// construction.
        /// </summary>
        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, double widthpercentage, int fontSize)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, widthpercentage);
            column.Size = fontSize;
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment, int headerwidth, int datawidth)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, dataalignment, headerwidth, datawidth);
            _columns.Add(column);
            return column;
        }

        public RTFTableColumn AddColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment, double headerwidthpercentage, double datawidthpercentage)
        {
            RTFTableColumn column = new RTFTableColumn(text, alignment, dataalignment, headerwidthpercentage, datawidthpercentage);
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// Adds one column per header with default alignments and no widths; an empty array adds
        /// nothing.
        /// </summary>
        public void AddColumns(string[] headers)
        {
            foreach (string header in headers)
            {
                _columns.Add(new RTFTableColumn(header));
            }
        }

        public void AddColumns(string[] headers, RTFAlignment alignment)
        {
            foreach (string header in headers)
            {
                _columns.Add(new RTFTableColumn(header, alignment));
            }
        }

        public RTFTableRow AddRow()
        {
            RTFTableRow row = new RTFTableRow();
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Cell i takes the DataAlignment of column i. Cells beyond the last column keep the
        /// alignment the cell starts with; e.g. three values against two columns align the first
        /// two by their columns and leave the third as created.
        /// </summary>
        public RTFTableRow AddRow(object[] cells)
        {
            RTFTableRow row = new RTFTableRow();
            int i = 0;

            foreach (object cell in cells)
            {
                RTFTableCell tableCell = row.AddCell(cell);
                RTFTableColumn column = GetColumn(i);

                if (column != null)
                {
                    tableCell.Alignment = column.DataAlignment;
                }

                i++;
            }

            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Wraps a single value in a one-cell row aligned like column 0.
        /// </summary>
        public RTFTableRow AddRow(object value)
        {
            RTFTableRow row = new RTFTableRow();
            RTFTableCell tableCell = row.AddCell(value);
            RTFTableColumn column = GetColumn(0);
            if (column != null)
            {
                tableCell.Alignment = column.DataAlignment;
            }

            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Builds a row only when cells and widths have the same length. On a mismatch it returns
        /// null and adds nothing, so callers must check the result.
        /// </summary>
        public RTFTableRow AddRow(object[] cells, double[] widthpercentagess)
        {
            RTFTableRow row = null;

            if (cells.Length == widthpercentagess.Length)
            {
                row = new RTFTableRow();

                for (int i = 0; i < cells.Length; i++)
                {
                    RTFTableCell tablecell = row.AddCell(cells[i], widthpercentagess[i]);
                    RTFTableColumn column = GetColumn(i);

                    if (column != null)
                    {
                        tablecell.Alignment = column.DataAlignment;
                    }
                }

                _rows.Add(row);
            }

            return row;
        }

        /// <summary>
        /// Each cell's alignment is chosen in order: the entry in alignments at that index, else
        /// the column's DataAlignment, else Left. E.g. with two alignments, three columns and four
        /// cells, cells 0 and 1 use the given alignments, cell 2 its column's, and cell 3 Left.
        /// Unequal cells and widths return null, as in the overload above.
        /// </summary>
        public RTFTableRow AddRow(object[] cells, double[] widthpercentagess, RTFAlignment[] alignments)
        {
            RTFTableRow row = null;

            if (cells.Length == widthpercentagess.Length)
            {
                row = new RTFTableRow();

                for (int i = 0; i < cells.Length; i++)
                {
                    row.AddCell(cells[i], widthpercentagess[i], i < alignments.Length
                                                                    ? alignments[i]
                                                                    : i < _columns.Count
                                                                        ? _columns[i].DataAlignment
                                                                        : RTFAlignment.Left);
                }

                _rows.Add(row);
            }

            return row;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the column list, which is what
        /// lets AddRow accept more cells than columns.
        /// </summary>
        private RTFTableColumn GetColumn(int column)
        {
            return column < 0 || column >= _columns.Count ? null : _columns[column];
        }

        /// <summary>
        /// Readonly, so Columns and Rows always hand out the same list instances for the table's
        /// lifetime.
        /// </summary>
        private readonly List<RTFTableColumn> _columns = new List<RTFTableColumn>();
        private readonly List<RTFTableRow> _rows = new List<RTFTableRow>();
    }
}
