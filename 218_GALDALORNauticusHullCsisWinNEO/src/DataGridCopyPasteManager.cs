using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Copies the selected cells of a grid to the clipboard as text (a line a row, the cells of a row
    /// separated by tabs) and pastes such text into the grid from its current cell, or into data rows
    /// that the grid does not show yet.
    /// </summary>
    public class DataGridCopyPasteManager
    {
        private readonly DataGridView _grid;
        private readonly List<DataGridViewCell> _pastedCells = new List<DataGridViewCell>();
        private int _pasteStartRow;

        public DataGridCopyPasteManager(DataGridView grid)
        {
            _grid = grid;
        }

        /// <summary>The number of clipboard rows that hold a value for every visible column (0 when any row holds fewer).</summary>
        public int NumberOfCompleteRowsToCopy { get; private set; }

        public bool CopyToClipboardPossible()
        {
            return _grid.SelectedCells.Count > 0;
        }

        public bool PasteFromClipboardPossible()
        {
            return Clipboard.ContainsText() && (_grid.CurrentCell != null || _grid.Rows.Count == 0);
        }

        /// <summary>Puts the selected block (from its upper left to its lower right cell, visible columns) on the clipboard.</summary>
        public void CopyDataToClipboard()
        {
            List<DataGridViewCell> cells = _grid.SelectedCells.Cast<DataGridViewCell>().Where(c => c.Visible).ToList();
            if (cells.Count == 0)
                return;
            int firstRow = cells.Min(c => c.RowIndex), lastRow = cells.Max(c => c.RowIndex);
            int firstCol = cells.Min(c => c.OwningColumn.DisplayIndex), lastCol = cells.Max(c => c.OwningColumn.DisplayIndex);
            List<DataGridViewColumn> columns = VisibleColumns().Where(c => c.DisplayIndex >= firstCol && c.DisplayIndex <= lastCol).ToList();
            var lines = new List<string>();
            for (int row = firstRow; row <= lastRow; row++)
                lines.Add(string.Join("\t", columns.Select(c => Convert.ToString(_grid.Rows[row].Cells[c.Index].FormattedValue, CultureInfo.CurrentCulture))));
            Clipboard.SetText(string.Join("\r\n", lines));
        }

        /// <summary>Adds the clipboard's rows to values, each as the string array of its cells.</summary>
        public void GetPasteValues(ArrayList values)
        {
            string text = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            List<string> lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            if (lines.Count > 0 && lines[lines.Count - 1] == string.Empty)
                lines.RemoveAt(lines.Count - 1);
            int visibleColumns = VisibleColumns().Count();
            foreach (string line in lines)
                values.Add(line.Split('\t'));
            NumberOfCompleteRowsToCopy = lines.Count > 0 && values.Cast<string[]>().All(v => v.Length >= visibleColumns) ? lines.Count : 0;
        }

        /// <summary>The selected cell of the lowest row, and of that row the leftmost one; the current cell when none is selected.</summary>
        public DataGridViewCell GetUpperLeftSelectedCell()
        {
            return _grid.SelectedCells.Cast<DataGridViewCell>()
                       .OrderBy(c => c.RowIndex).ThenBy(c => c.OwningColumn.DisplayIndex).FirstOrDefault()
                   ?? _grid.CurrentCell;
        }

        /// <summary>Pastes the clipboard's block into the grid from its current cell; rows and columns past the grid's end are dropped, read-only cells kept.</summary>
        public void PasteDataFromClipboard()
        {
            _pastedCells.Clear();
            DataGridViewCell start = _grid.CurrentCell;
            if (start == null)
                return;
            _pasteStartRow = start.RowIndex;
            var values = new ArrayList();
            GetPasteValues(values);
            List<DataGridViewColumn> columns = VisibleColumns().Where(c => c.DisplayIndex >= start.OwningColumn.DisplayIndex).ToList();
            for (int i = 0; i < values.Count && _pasteStartRow + i < _grid.Rows.Count; i++)
            {
                string[] rowValues = (string[])values[i];
                for (int j = 0; j < rowValues.Length && j < columns.Count; j++)
                {
                    DataGridViewCell cell = _grid.Rows[_pasteStartRow + i].Cells[columns[j].Index];
                    if (cell.ReadOnly)
                        continue;
                    cell.Value = cell.ParseFormattedValue(rowValues[j], cell.InheritedStyle, null, null);
                    _pastedCells.Add(cell);
                }
            }
            _grid.EndEdit();
        }

        /// <summary>The cells of the column (by name or bound data member) that the last paste wrote.</summary>
        public List<DataGridViewCell> GetPastedCellsForColumn(string columnName)
        {
            return _pastedCells.Where(c => c.OwningColumn.Name == columnName || c.OwningColumn.DataPropertyName == columnName).ToList();
        }

        /// <summary>The clipboard row index a pasted cell took its value from.</summary>
        public int GetRowIndexForSelectedCell(DataGridViewCell cell)
        {
            return cell.RowIndex - _pasteStartRow;
        }

        /// <summary>
        /// Writes clipboard row rowIndex into a data row the grid may not show: each value goes into the
        /// field bound to the visible column it was copied from (from the first visible column), except the
        /// excluded fields; an empty value clears the field.
        /// </summary>
        public void PasteDataFromClipboardToNewRow(int rowIndex, DataRow row, List<string> excludedFields)
        {
            var values = new ArrayList();
            GetPasteValues(values);
            if (rowIndex < 0 || rowIndex >= values.Count)
                return;
            string[] rowValues = (string[])values[rowIndex];
            List<DataGridViewColumn> columns = VisibleColumns().ToList();
            for (int j = 0; j < rowValues.Length && j < columns.Count; j++)
            {
                string field = columns[j].DataPropertyName;
                if (string.IsNullOrEmpty(field) || columns[j].ReadOnly || !row.Table.Columns.Contains(field) ||
                    (excludedFields != null && excludedFields.Contains(field)))
                    continue;
                Type type = row.Table.Columns[field].DataType;
                row[field] = rowValues[j] == string.Empty ? DBNull.Value : Convert.ChangeType(rowValues[j], type, CultureInfo.CurrentCulture);
            }
        }

        private IEnumerable<DataGridViewColumn> VisibleColumns()
        {
            return _grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex);
        }
    }
}
