/*
 * A dialog that edits one value across many bound grid rows. SetDataGridViewRows fills a
 * two-column grid with one line per qualifying column and keeps _columns in the same order as the
 * grid lines. The OK click runs ApplyValues, which writes each changed line back into the
 * underlying DataRows. It also records the changed property names and two scenario flags, which
 * callers read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Edits several rows of a load grid at once: one line per editable column of the rows (visible,
    /// bound, not read-only, multi-editable), showing the rows' common value or &lt;varying&gt;. On OK each
    /// changed value is written into every row, and GetUpdatedProperties names the changed columns.
    /// </summary>
    public class EditCompartmentLoadPropertiesDlg : Form
    {
        /// <summary>
        /// Sentinel shown when the rows disagree; a line still showing exactly this text is skipped
        /// on OK, so typing it by hand also leaves the column untouched.
        /// </summary>
        private const string Varying = "<varying>";
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        private readonly List<DataGridViewRow> _rows = new List<DataGridViewRow>();
        /// <summary>
        /// _columns[i] is the source column of grid line i; ApplyValues relies on that pairing.
        /// </summary>
        private readonly List<DataGridViewColumn> _columns = new List<DataGridViewColumn>();
        private readonly List<string> _updatedProperties = new List<string>();

        public int DialogId { get; }
        public ConditionTypeEnum Operation { get; }
        public bool LoadScenarioChangedToSurvival { get; private set; }
        public bool LoadScenarioChangedToTransit { get; private set; }

        public EditCompartmentLoadPropertiesDlg(int dialogId, object controller, ConditionTypeEnum operation, CommonCommand_PrescriptiveLoads command = null)
        {
            DialogId = dialogId;
            Operation = operation;
            Text = "Edit properties";
            _grid.Columns.Add("colProperty", "Property");
            _grid.Columns.Add("colValue", "Value");
            _grid.Columns[0].ReadOnly = true;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            // Values are written before DialogResult is set, because setting it closes a modal
            // dialog; Cancel closes without writing anything.
            ok.Click += (s, e) => { ApplyValues(); DialogResult = DialogResult.OK; };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Must be called before the dialog is shown; each call replaces the previous rows and
        /// lines.
        /// </summary>
        public void SetDataGridViewRows(IEnumerable<DataGridViewRow> rows)
        {
            _rows.Clear();
            // Null rows and rows not bound to a DataRowView are dropped, since ApplyValues casts
            // DataBoundItem to reach the DataRow.
            _rows.AddRange(rows.Where(r => r?.DataBoundItem is DataRowView));
            _columns.Clear();
            _grid.Rows.Clear();
            if (_rows.Count == 0)
                return;
            // Columns come from the first row's grid, and cells are then read by that column's
            // Index in every row, so all rows must share its column layout.
            foreach (DataGridViewColumn column in _rows[0].DataGridView.Columns)
            {
                // Only a Tag that is a DataGridColumnDisableManager saying not multi-editable
                // excludes a column; a missing Tag or one of another type keeps it.
                if (!column.Visible || column.ReadOnly || string.IsNullOrEmpty(column.DataPropertyName) ||
                    (column.Tag as DataGridColumnDisableManager)?.IsMultiEditable == false)
                    continue;
                // Convert.ToString gives an empty string for both null and DBNull, so blanks
                // compare equal; for example, values 2, 2, 3 give two distinct strings, and the
                // line shows the varying sentinel.
                var values = _rows.Select(r => Convert.ToString(r.Cells[column.Index].Value)).Distinct().ToList();
                _columns.Add(column);
                _grid.Rows.Add(column.HeaderText, values.Count == 1 ? values[0] : Varying);
            }
        }

        /// <summary>The data property names of the columns whose value was changed.</summary>
        public List<string> GetUpdatedProperties()
        {
            return _updatedProperties;
        }

        private void ApplyValues()
        {
            _updatedProperties.Clear();
            for (int i = 0; i < _columns.Count; i++)
            {
                string text = Convert.ToString(_grid.Rows[i].Cells[1].Value);
                if (text == Varying)
                    continue;
                DataGridViewColumn column = _columns[i];
                bool changed = false;
                foreach (DataGridViewRow row in _rows)
                {
                    DataRow dataRow = ((DataRowView)row.DataBoundItem).Row;
                    // The string comparison skips rows already holding the text, so a column
                    // counts as changed only if some row really differed.
                    if (Convert.ToString(dataRow[column.DataPropertyName]) == text)
                        continue;
                    // An empty entry stores DBNull; other text is converted to the DataColumn's
                    // type with Convert.ChangeType, which throws for text that doesn't parse.
                    dataRow[column.DataPropertyName] = text == "" ? DBNull.Value : Convert.ChangeType(text, dataRow.Table.Columns[column.DataPropertyName].DataType);
                    changed = true;
                }
                if (!changed)
                    continue;
                _updatedProperties.Add(column.DataPropertyName);
                // The flags are OR-ed and never reset, so once a change sets one it stays true for
                // the dialog's lifetime.
                LoadScenarioChangedToSurvival |= column.DataPropertyName == "mAnalysisType" && text == "13";
                LoadScenarioChangedToTransit |= column.DataPropertyName == "mLoadingType" && text == ((int)LoadingTypeEnum.Transit).ToString();
            }
        }
    }
}
