/*
 * Shows a modal grid of load cases in which the user ticks hogging and sagging still-water
 * bending-moment flags and edits four fraction factors per row. The rows come either from a fixed
 * count of "Static" entries (harbour) or from the HSRLoadCase data sources, and they live in a
 * DataTable that the grid shows through a DataView. State comes in and goes out as strings: load
 * cases as "name,hog,sag" entries joined by ';', and each factor set as one value per row joined
 * by ';'. The constructors must build and bind the table before the Set methods run, because those
 * methods write into its rows. After every edit, paste, toggle or layout event, the look and
 * read-only state of each cell is rebuilt from DataGridColumnDisableManager rules kept in the
 * column Tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for HSR_LoadCasesDlg.
	/// </summary>
	public class HSR_LoadCasesDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// When true, the rows are _numCasesHarbour entries all named "Static", SetLoadCases
		/// matches them by position instead of by name, and the title changes.
		/// </summary>
		private bool _isHarbour;
		/// <summary>
		/// Selects HSRLoadCase.DataSourceFatigue as the row source, and together with _isTanker
		/// hides both shear-force fraction columns.
		/// </summary>
		private bool _isFatigue;
		private bool _isTanker;
		/// <summary>
		/// Grid source wrapping _dataTable; with AllowNew and AllowDelete off, the row set stays as
		/// InitializeDataTable built it.
		/// </summary>
		private System.Data.DataView _dataView;
		private System.Data.DataTable _dataTable;
		/// <summary>
		/// Number of "Static" rows built in harbour mode; the shorter constructor uses 1.
		/// </summary>
		private int _numCasesHarbour;
		/// <summary>
		/// Values restored by the Default button, in the same formats as the constructor arguments;
		/// they stay "" until SetDefaultValues is called.
		/// </summary>
		private string _defaultLoadCases;
		private string _defaultBMFactorsHog;
		private string _defaultBMFactorsSag;
		private string _defaultSFFactorsHog;
		private string _defaultSFFactorsSag;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSelect;
		private System.Windows.Forms.DataGridView dataGridViewLC;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewCheckBoxColumnEx dataGridViewCheckBoxColumnEx1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewCheckBoxColumnEx dataGridViewCheckBoxColumnEx2;
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		/// <summary>
		/// The seven col* columns are the ones added to the grid, each bound to the DataTable
		/// column named in its DataPropertyName.
		/// </summary>
		private DataGridViewCheckBoxColumnEx colHogSWBM;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFractionBMHog;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFractionSFHog;
		private DataGridViewCheckBoxColumnEx colSagSWBM;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFractionBMSag;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFractionSFSag;

        /// <summary>
        /// The order matters: InitializeComponent creates the grid, InitializeDialog builds and
        /// binds the table, and only then can the Set methods fill the rows. The defaults are
        /// cleared last, so Default does nothing until SetDefaultValues supplies them.
        /// </summary>
        public HSR_LoadCasesDlg(bool isHarbour, bool isFatigue, bool isTanker, string loadCases,
            string factorsBMHog, string factorsBMSag, string factorsSFHog, string factorsSFSag, string lpName)
        {
            InitializeComponent();
            _isHarbour = isHarbour;
            _isFatigue = isFatigue;
            _isTanker = isTanker;
            _numCasesHarbour = 1;
            InitializeDialog(lpName);
            SetLoadCases(loadCases);
            SetFactorsBM(HSRHogSagEnum.Hog, factorsBMHog);
            SetFactorsBM(HSRHogSagEnum.Sag, factorsBMSag);
            SetFactorsSF(HSRHogSagEnum.Hog, factorsSFHog);
            SetFactorsSF(HSRHogSagEnum.Sag, factorsSFSag);
            _defaultLoadCases = "";
            _defaultBMFactorsHog = "";
            _defaultBMFactorsSag = "";
            _defaultSFFactorsHog = "";
            _defaultSFFactorsSag = "";
        }

        /// <summary>
        /// Same as the other constructor, but takes the number of harbour rows; numCasesHarbour is
        /// only read when isHarbour is true.
        /// </summary>
        public HSR_LoadCasesDlg(bool isHarbour, bool isFatigue, bool isTanker, string loadCases,
                                string factorsBMHog, string factorsBMSag, string factorsSFHog, string factorsSFSag, string lpName, int numCasesHarbour)
        {
            InitializeComponent();
            _isHarbour = isHarbour;
            _isFatigue = isFatigue;
            _isTanker = isTanker;
            _numCasesHarbour = numCasesHarbour;
            InitializeDialog(lpName);
            SetLoadCases(loadCases);
            SetFactorsBM(HSRHogSagEnum.Hog, factorsBMHog);
            SetFactorsBM(HSRHogSagEnum.Sag, factorsBMSag);
            SetFactorsSF(HSRHogSagEnum.Hog, factorsSFHog);
            SetFactorsSF(HSRHogSagEnum.Sag, factorsSFSag);
            _defaultLoadCases = "";
            _defaultBMFactorsHog = "";
            _defaultBMFactorsSag = "";
            _defaultSFFactorsHog = "";
            _defaultSFFactorsSag = "";
        }

        /// <summary>
        /// Stores the strings that buttonDefault_Click passes back through the Set methods. A ""
        /// value leaves that part of the grid unchanged when Default is pressed.
        /// </summary>
        public void SetDefaultValues(string defaultLoadCases,
            string defaultBMFactorsHog, string defaultBMFactorsSag, string defaultSFFactorsHog, string defaultSFFactorsSag)
        {
            _defaultLoadCases = defaultLoadCases;
            _defaultBMFactorsHog = defaultBMFactorsHog;
            _defaultBMFactorsSag = defaultBMFactorsSag;
            _defaultSFFactorsHog = defaultSFFactorsHog;
            _defaultSFFactorsSag = defaultSFFactorsSag;
        }

		/// <summary>
		/// Sets the title and height, builds the table and binds it, installs the cell rules, hides
		/// columns for fatigue tankers, and scales the grid sizes.
		/// </summary>
		private void InitializeDialog(string lpName)
        {
            UpdateColumnHeaders(dataGridViewLC);

            if (_isHarbour)
            {
                // The harbour title replaces the designer title; in both modes lpName is then
                // appended, for example "Conditions " + lpName.
                Text = "Conditions";
            }
            else
            {
                Height = 581;
            }

            Text = Text + " " + lpName;
            
            InitializeDataTable();

            _dataView = new DataView(_dataTable);
            _dataView.AllowDelete = false;
            _dataView.AllowNew = false;
            // With auto-generation off, only the designer columns appear and the mNo column stays
            // hidden.
            dataGridViewLC.AutoGenerateColumns = false;
            dataGridViewLC.DataSource = _dataView;

            // The rules must be in the column Tags before any enabling update runs, or every cell
            // would be left enabled.
            SetDisableRules();

            // Only the columns are hidden; the SF values stay in the table and still round-trip
            // through GetFactorsSF and SetFactorsSF.
            if (_isFatigue && _isTanker)
            {
                colFractionSFHog.Visible = false;
                colFractionSFSag.Visible = false;
            }

            InitializeRowsHeightAndColumnsWidth(dataGridViewLC);
        }

        /// <summary>
        /// The designer header texts hold a backslash followed by 'n' as two literal characters.
        /// Each is turned into a real line break, so "Hog\nSWBM" shows on two lines.
        /// </summary>
        private void UpdateColumnHeaders(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }
           
            for (int colIdx = 0; colIdx < dataGridView.ColumnCount; colIdx++)
            {
                string colHeaderText = dataGridView.Columns[colIdx].HeaderText;
                dataGridView.Columns[colIdx].HeaderText = colHeaderText.Replace("\\n", "\n");
            }
        }

        private void InitializeDataTable()
        {
            // The column names must match the DataPropertyName of the grid columns; mNo keeps the
            // row order that the factor strings rely on.
            _dataTable = new DataTable("LoadCases");
            _dataTable.Columns.Add(new DataColumn("mNo", typeof(int)));
            _dataTable.Columns.Add(new DataColumn("mName", typeof(string)));
            _dataTable.Columns.Add(new DataColumn("mHogSWBM", typeof(bool)));
            _dataTable.Columns.Add(new DataColumn("mSagSWBM", typeof(bool)));
            _dataTable.Columns.Add(new DataColumn("mFractionBMHog", typeof(double)));
            _dataTable.Columns.Add(new DataColumn("mFractionSFHog", typeof(double)));
            _dataTable.Columns.Add(new DataColumn("mFractionBMSag", typeof(double)));
            _dataTable.Columns.Add(new DataColumn("mFractionSFSag", typeof(double)));

            var loadCases = new List<string>();
            if (_isHarbour)
            {
                // All harbour rows share the name "Static", so they can only be told apart by
                // position.
                for (int i = 0; i < _numCasesHarbour; i++)
                {
                    loadCases.Add("Static");
                }
            }
            else
            {
                // Non-harbour rows take the display strings of the chosen source in its order,
                // skipping the ZeroBMIV and Optimal entries.
                ArrayList loadCasesSource = HSRLoadCase.DataSource;
                if (_isFatigue)
                {
                    loadCasesSource = HSRLoadCase.DataSourceFatigue;
                }
                foreach (HSRLoadCaseEntry e in loadCasesSource)
                {
                    if (e.LoadCase != (int)HSRLoadCaseEnum.ZeroBMIV && e.LoadCase != (int)HSRLoadCaseEnum.Optimal)
                    {
                        loadCases.Add(e.DisplayString);
                    }
                }
            }

            // mNo is the list index, so GetDataRows returns rows in build order. Each row starts
            // with no ticks and all four fractions at 1.0.
            for (int i = 0; i < loadCases.Count; i++)
            {
                DataRow newRow = _dataTable.NewRow();
                newRow["mNo"] = i;
                newRow["mName"] = loadCases[i];
                newRow["mHogSWBM"] = false;
                newRow["mSagSWBM"] = false;
                newRow["mFractionBMHog"] = 1.0;
                newRow["mFractionSFHog"] = 1.0;
                newRow["mFractionBMSag"] = 1.0;
                newRow["mFractionSFSag"] = 1.0;
                _dataTable.Rows.Add(newRow);
            }
        }

		/// <summary>
		/// Works as a toggle: if any row has either tick, all ticks are cleared; otherwise every
		/// row gets both ticks. For example, one ticked row among five leaves all five unticked.
		/// The DataRows are written directly, so the enabling update is run by hand afterwards.
		/// </summary>
		private void buttonSelect_Click(object sender, System.EventArgs e)
		{
            bool showCustomAssignments = false;
            List<DataRow> dataRows = new List<DataRow>();
            GetDataRows(dataRows);
            foreach (DataRow dRow in dataRows)
            {
                if ((bool)dRow["mHogSWBM"] || (bool)dRow["mSagSWBM"])
                {
                    showCustomAssignments = true;
                }
            }
            foreach (DataRow dRow in dataRows)
            {
                dRow["mHogSWBM"] = !showCustomAssignments;
                dRow["mSagSWBM"] = !showCustomAssignments;
            }

            UpdateGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Each Set method ignores "", so only the defaults that were supplied are applied. The
        /// cell states are then refreshed because the tick values may have changed.
        /// </summary>
        private void buttonDefault_Click(object sender, System.EventArgs e)
        {
            SetLoadCases(_defaultLoadCases);
            SetFactorsBM(HSRHogSagEnum.Hog, _defaultBMFactorsHog);
            SetFactorsBM(HSRHogSagEnum.Sag, _defaultBMFactorsSag);
            SetFactorsSF(HSRHogSagEnum.Hog, _defaultSFFactorsHog);
            SetFactorsSF(HSRHogSagEnum.Sag, _defaultSFFactorsSag);

            UpdateGridCellsEnablingDisabling();
        }

		/// <summary>
		/// Edit is offered only when more than one row has a selected editable cell. Copy and Paste
		/// depend on what the copy-paste manager reports for the current selection and clipboard.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            GetDataGridViewRowsWhereCellsSelected(dataGridViewRows);
            editToolStripMenuItem.Enabled = (dataGridViewRows.Count > 1);

            DataGridCopyPasteManager copyPasteMgr = new DataGridCopyPasteManager(dataGridViewLC);
            copyToolStripMenuItem.Enabled = copyPasteMgr.CopyToClipboardPossible();
            pasteToolStripMenuItem.Enabled = copyPasteMgr.PasteFromClipboardPossible();
		}

		/// <summary>
		/// Opens the shared multi-row property dialog for the rows with selected editable cells,
		/// and does nothing for zero or one such row. The dialog writes into those rows, and the
		/// cell states are refreshed only if it returns OK.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            GetDataGridViewRowsWhereCellsSelected(dataGridViewRows);

            if (dataGridViewRows.Count > 1)
            {
                // Ending any edit in progress first commits the typed value, so the other dialog
                // works with current cell values.
                dataGridViewLC.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                dataGridViewLC.EndEdit();

                // Passed to the other dialog as given.
                int compType = 110;
                EditCompartmentLoadPropertiesDlg dlg = new EditCompartmentLoadPropertiesDlg(compType, null, ConditionTypeEnum.FixedTrimAndDraft, null);
                dlg.SetDataGridViewRows(dataGridViewRows);
                dlg.Text = "Edit load cases";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateGridCellsEnablingDisabling();
                }
            }
        }

        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            CopyToClipboard();
        }

        /// <summary>
        /// Commits any pending cell edit and then lets the copy-paste manager copy the grid
        /// selection.
        /// </summary>
        private void CopyToClipboard()
        {
            dataGridViewLC.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridViewLC.EndEdit();

            DataGridCopyPasteManager copyPasteMgr = new DataGridCopyPasteManager(dataGridViewLC);
            copyPasteMgr.CopyDataToClipboard();
        }

        private void pasteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            PasteFromClipboard();
        }

        /// <summary>
        /// Every cell except colName is made writable before the paste, so values can also land in
        /// fraction cells that are currently disabled. The rules are then applied again, and ticks
        /// that came from the clipboard decide the final state.
        /// </summary>
        private void PasteFromClipboard()
        {
            dataGridViewLC.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridViewLC.EndEdit();

            EnableEditableCells();
            DataGridCopyPasteManager copyPasteMgr = new DataGridCopyPasteManager(dataGridViewLC);
            copyPasteMgr.PasteDataFromClipboard();

            UpdateGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Together with the layout and value-changed handlers below, this keeps the cell states in
        /// step with the tick values after any change.
        /// </summary>
        private void dataGridViewLC_CurrentCellChanged(object sender, System.EventArgs e)
        {
            UpdateGridCellsEnablingDisabling();
        }

        private void HSR_LoadCasesDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            UpdateGridCellsEnablingDisabling();
        }

        private void dataGridViewLC_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V go through the same paths as the context menu; all other keys are left
        /// to the grid.
        /// </summary>
        private void dataGridViewLC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboard();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboard();
                }
            }
        }

        /// <summary>
        /// Appends to the caller's list every row that has at least one selected cell that is not
        /// read-only. A selection that falls only on the name column or on disabled cells does not
        /// count the row. A null list is ignored.
        /// </summary>
        private void GetDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
        {
            if (selectedRows == null)
            {
                return;
            }

            foreach (DataGridViewRow dataGridViewRow in dataGridViewLC.Rows)
            {
                if (dataGridViewRow != null)
                {
                    // Is there any cell selected on the row?
                    bool selected = false;
                    for (int cellIdx = 0; cellIdx < dataGridViewRow.Cells.Count && !selected; cellIdx++)
                    {
                        DataGridViewCell cell = dataGridViewRow.Cells[cellIdx];
                        if (cell != null && !cell.ReadOnly)
                        {
                            selected = selected || cell.Selected;
                        }
                    }
                    
                    if (selected)
                    {
                        selectedRows.Add(dataGridViewRow);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one of three looks to a cell and sets ReadOnly to match; the colours and padding
        /// come from the grid default style or from the fixed values below.
        /// </summary>
        private void EnableCell(DataGridViewCell cell, EnableCode enableCode)
        {
            if (cell == null)
            {
                return;
            }

            switch (enableCode)
            {
                //---------------------------------------------------------------------------
                case EnableCode.Enable:
                    {
                        Color backColor = dataGridViewLC.DefaultCellStyle.BackColor;
                        Color foreColor = dataGridViewLC.DefaultCellStyle.ForeColor;
                        Color selectionBackColor = dataGridViewLC.DefaultCellStyle.SelectionBackColor;
                        Color selectionForeColor = dataGridViewLC.DefaultCellStyle.SelectionForeColor;
                        cell.ReadOnly = false;
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                        cell.Style.SelectionBackColor = selectionBackColor;
                        cell.Style.SelectionForeColor = selectionForeColor;
                        if (cell is DataGridViewCheckBoxCell)
                        {
                            Padding padding = new Padding(0, 0, 0, 0);
                            cell.Style.Padding = padding;
                        }
                        break;
                    }

                //---------------------------------------------------------------------------
                case EnableCode.Disable:
                    {
                        // Setting the text colour equal to the background hides the value. A
                        // 300-pixel top padding, far taller than a row, pushes a check box or link
                        // out of view.
                        Color backColor = Color.FromArgb(238, 238, 238);
                        Color foreColor = Color.FromArgb(238, 238, 238);
                        Color selectionBackColor = Color.LightSteelBlue;
                        Color selectionForeColor = Color.LightSteelBlue;
                        cell.ReadOnly = true;
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                        cell.Style.SelectionBackColor = selectionBackColor;
                        cell.Style.SelectionForeColor = selectionForeColor;
                        if (cell is DataGridViewCheckBoxCell || cell is DataGridViewLinkCell)
                        {
                            Padding padding = new Padding(0, 300, 0, 0);
                            cell.Style.Padding = padding;
                        }
                        break;
                    }

                //---------------------------------------------------------------------------
                case EnableCode.ReadOnly:
                    {
                        // Read-only cells stay legible in dark grey on a grey background, and
                        // their padding is reset so check boxes show again.
                        Color backColor = Color.FromArgb(238, 238, 238);
                        Color foreColor = System.Drawing.SystemColors.ControlDarkDark;
                        Color selectionBackColor = Color.LightSteelBlue;
                        Color selectionForeColor = Color.White;
                        cell.ReadOnly = true;
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                        cell.Style.SelectionBackColor = selectionBackColor;
                        cell.Style.SelectionForeColor = selectionForeColor;
                        if (cell is DataGridViewCheckBoxCell || cell is DataGridViewLinkCell)
                        {
                            Padding padding = new Padding(0, 0, 0, 0);
                            cell.Style.Padding = padding;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// First pass: each cell whose column carries a manager in its Tag adds column names to the
        /// disable, enable and read-only lists, based on this row's value in that column. Second
        /// pass: disable wins unless the same column is also in the enable list, then read-only,
        /// then enable. For example, Hog unticked (false) puts colFractionBMHog and
        /// colFractionSFHog in the disable list, so both are greyed and locked.
        /// </summary>
        private void UpdateRowCellsEnablingDisabling(DataGridViewRow dataGridViewRow)
        {
            if (dataGridViewRow == null)
            {
                return;
            }

            DataRowView dataRowView = (DataRowView)dataGridViewRow.DataBoundItem;
            if (dataRowView == null || dataRowView.Row == null)
            {
                return;
            }

            List<string> columnsToDisableNames = new List<string>();
            List<string> columnsToEnableNames = new List<string>();
            List<string> columnsThatShouldBeReadNames = new List<string>();
            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                // Columns without rules have a null Tag and add nothing.
                DataGridColumnDisableManager columnDisableMgr = (DataGridColumnDisableManager)cell.OwningColumn.Tag;
                if (columnDisableMgr != null && dataRowView.Row != null)
                {
                    string dataPropertyName = cell.OwningColumn.DataPropertyName;
                    // Cells bound to no property, or to a DBNull value, give no rules.
                    if (dataPropertyName != "" && dataRowView.Row.Table.Columns.Contains(dataPropertyName) && !dataRowView.Row.IsNull(dataPropertyName))
                    {
                        columnDisableMgr.GetDisableColumns(dataRowView.Row[dataPropertyName], columnsToDisableNames);
                        columnDisableMgr.GetEnableColumns(dataRowView.Row[dataPropertyName], columnsToEnableNames);
                        columnDisableMgr.GetReadOnlyColumns(dataRowView.Row[dataPropertyName], columnsThatShouldBeReadNames);
                    }
                }
            }

            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                if (columnsToDisableNames.Contains(cell.OwningColumn.Name) && !columnsToEnableNames.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.Disable);
                }
                else if (columnsThatShouldBeReadNames.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.ReadOnly);
                }
                else
                {
                    EnableCell(cell, EnableCode.Enable);
                }
            }
        }

        /// <summary>
        /// Recomputes every row; it runs on each layout, current-cell change and value change.
        /// </summary>
        private void UpdateGridCellsEnablingDisabling()
        {
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewLC.Rows)
            {
                UpdateRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        /// <summary>
        /// Each rule-bearing column gets its own manager. The name column is read-only for any
        /// value ("&lt;allValues&gt;") and is excluded from multi-edit. Each tick column disables
        /// its two fraction columns when false and enables them when true.
        /// </summary>
        private void SetDisableRules()
        {
            DataGridColumnDisableManager columnDisableMgr = null;

            if (colName != null)
            {
                columnDisableMgr = new DataGridColumnDisableManager();
                colName.Tag = columnDisableMgr;
                columnDisableMgr.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colName" });
                columnDisableMgr.IsMultiEditable = false;
            }
            if (colHogSWBM != null)
            {
                columnDisableMgr = new DataGridColumnDisableManager();
                colHogSWBM.Tag = columnDisableMgr;
                columnDisableMgr.AddDisableColumns(new object[] { false }, new string[] { "colFractionBMHog", "colFractionSFHog" });
                columnDisableMgr.AddEnableColumns(new object[] { true }, new string[] { "colFractionBMHog", "colFractionSFHog" });
            }
            if (colSagSWBM != null)
            {
                columnDisableMgr = new DataGridColumnDisableManager();
                colSagSWBM.Tag = columnDisableMgr;
                columnDisableMgr.AddDisableColumns(new object[] { false }, new string[] { "colFractionBMSag", "colFractionSFSag" });
                columnDisableMgr.AddEnableColumns(new object[] { true }, new string[] { "colFractionBMSag", "colFractionSFSag" });
            }
        }

        /// <summary>
        /// Makes every cell except those in the name column editable, ignoring the rules; callers
        /// must run UpdateGridCellsEnablingDisabling afterwards to restore them.
        /// </summary>
        private void EnableEditableCells()
        {
            foreach (DataGridViewRow dataGridViewRow in dataGridViewLC.Rows)
            {
                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                {
                    DataGridViewColumn column = cell.OwningColumn;
                    if (column != colName)
                    {
                        EnableCell(cell, EnableCode.Enable);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the caller's list the rows that are neither deleted nor detached, then sorts
        /// the list by mNo ascending by comparing and swapping pairs. This order is the one the
        /// factor strings and the harbour load-case positions use. A null list is ignored.
        /// </summary>
        private void GetDataRows(List<DataRow> dataRows)
        {
            if (dataRows == null)
            {
                return;
            }

            foreach (DataRow dataRow in _dataTable.Rows)
            {
                if (dataRow != null && dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Detached)
                {
                    dataRows.Add(dataRow);
                }
            }

            // Sort the elements according to mNo value, ascending order.
            for (int idx1 = 0; idx1 < dataRows.Count - 1; idx1++)
            {
                for (int idx2 = idx1 + 1; idx2 < dataRows.Count; idx2++)
                {
                    DataRow dataRow1 = dataRows[idx1];
                    DataRow dataRow2 = dataRows[idx2];
                    if ((int)dataRow1["mNo"] > (int)dataRow2["mNo"])
                    {
                        dataRows[idx1] = dataRow2;
                        dataRows[idx2] = dataRow1;
                    }
                }
            }
        }

		/// <summary>
		/// An empty string leaves the ticks unchanged. Entries that do not split into exactly three
		/// comma parts are skipped, and a flag is true only if it equals bool.TrueString exactly.
		/// Harbour rows take the entry at the same position among the kept entries; other rows take
		/// the first entry whose name matches. Rows with no match get both ticks cleared. For
		/// example, "A,True,False;B,False,True" ticks only Sag on a row named "B".
		/// </summary>
		public void SetLoadCases(string loadCases)
		{
			if (loadCases != "")
			{
                List<DataRow> dataRows = new List<DataRow>();
                GetDataRows(dataRows);

                char[] separators = {';'};
				string[] strArray = loadCases.Split(separators);
				if (strArray != null && strArray.Length > 0)
				{
                    List<string> names = new List<string>();
                    List<bool> hogs = new List<bool>();
                    List<bool> sags = new List<bool>();

                    char[] separatorsLC = {','};
                    foreach (string lc in strArray)
					{
                        string[] arrayLC = lc.Split(separatorsLC);
                        if (arrayLC != null && arrayLC.Length > 0 && arrayLC.Length == 3)
                        {
                            names.Add(arrayLC[0]);
                            hogs.Add(arrayLC[1] == bool.TrueString ? true : false);
                            sags.Add(arrayLC[2] == bool.TrueString ? true : false);
                        }
					}

                    for (int idx = 0; idx < dataRows.Count; idx++)
                    {
                        DataRow dataRow = dataRows[idx];
                        
                        int index = -1;
                        if (_isHarbour)
                        {
                            index = idx;
                        }
                        else
                        {
                            index = names.IndexOf(dataRow["mName"].ToString());
                        }

                        if (index >= 0 && index < Math.Min(hogs.Count, sags.Count))
                        {
                            dataRow["mHogSWBM"] = hogs[index];
                            dataRow["mSagSWBM"] = sags[index];
                        }
                        else
                        {
                            dataRow["mHogSWBM"] = false;
                            dataRow["mSagSWBM"] = false;
                        }
                    }
				}
                else
                {
                    foreach (DataRow dataRow in dataRows)
                    {
                        dataRow["mHogSWBM"] = false;
                        dataRow["mSagSWBM"] = false;
                    }
                }
			}
		}

		public string GetLoadCases()
		{
			string strReturn = "";

            List<DataRow> dataRows = new List<DataRow>();
            GetDataRows(dataRows);
            
            // Only rows with at least one tick are written, as "name,hog,sag" joined by ';'.
            // For harbour, unticked rows before the last ticked row are also written, because
            // SetLoadCases matches harbour rows by position.
            // bool's string form is "True" or "False", which SetLoadCases compares against
            // bool.TrueString. A result of "" means nothing is ticked.
            int lastTicked = -1;
            for (int idx = 0; idx < dataRows.Count; idx++)
            {
                if (_isHarbour && ((bool)dataRows[idx]["mHogSWBM"] || (bool)dataRows[idx]["mSagSWBM"]))
                {
                    lastTicked = idx;
                }
            }
            foreach (DataRow dataRow in dataRows)
            {
                // lastTicked stays -1 outside harbour mode, so there only ticked rows pass. For
                // harbour rows 0..2 with only row 2 ticked, lastTicked is 2, and the result is
                // "Static,False,False;Static,False,False;Static,True,False".
                if ((bool)dataRow["mHogSWBM"] || (bool)dataRow["mSagSWBM"] || dataRows.IndexOf(dataRow) < lastTicked)
                {
                    if (strReturn.Length > 0)
                    {
                        strReturn += ";";
                    }
                    strReturn += dataRow["mName"].ToString() + ",";
                    strReturn += (bool)dataRow["mHogSWBM"] + ",";
                    strReturn += (bool)dataRow["mSagSWBM"];
                }
            }

            return strReturn;
		}

		public void SetFactorsBM(HSRHogSagEnum hogsag, string factorsBM)
		{
            if (factorsBM != "")
            {
                char[] separators = { ';' };
                string[] strArray = factorsBM.Split(separators);
                if (strArray != null && strArray.Length > 0)
                {
                    List<DataRow> dataRows = new List<DataRow>();
                    GetDataRows(dataRows);

                    for (int idx = 0; idx < Math.Min(strArray.Length, dataRows.Count); idx++)
                    {
                        if (hogsag == HSRHogSagEnum.Hog)
                        {
                            dataRows[idx]["mFractionBMHog"] = ConvertString.ToDouble(strArray[idx]);
                        }
                        else
                        {
                            dataRows[idx]["mFractionBMSag"] = ConvertString.ToDouble(strArray[idx]);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Writes one value per row in mNo order, joined by ';'. Each value comes from the boxed
		/// double's ToString, so it uses the current culture. An empty table gives "".
		/// </summary>
		public string  GetFactorsBM(HSRHogSagEnum hogsag)
		{
			string strReturn = "";

            List<DataRow> dataRows = new List<DataRow>();
            GetDataRows(dataRows);

            foreach (DataRow dataRow in dataRows)
            {
                if (strReturn.Length > 0)
                {
                    strReturn += ";";
                }
                if (hogsag == HSRHogSagEnum.Hog)
                {
                    strReturn += dataRow["mFractionBMHog"].ToString();
                }
                else
                {
                    strReturn += dataRow["mFractionBMSag"].ToString();
                }
            }

			return strReturn;
		}

		/// <summary>
		/// Same position-based assignment as SetFactorsBM, for the hogging or sagging shear-force
		/// fraction.
		/// </summary>
		public void SetFactorsSF(HSRHogSagEnum hogsag, string factorsSF)
		{
            if (factorsSF != "")
            {
                char[] separators = { ';' };
                string[] strArray = factorsSF.Split(separators);
                if (strArray != null && strArray.Length > 0)
                {
                    List<DataRow> dataRows = new List<DataRow>();
                    GetDataRows(dataRows);

                    for (int idx = 0; idx < Math.Min(strArray.Length, dataRows.Count); idx++)
                    {
                        if (hogsag == HSRHogSagEnum.Hog)
                        {
                            dataRows[idx]["mFractionSFHog"] = ConvertString.ToDouble(strArray[idx]);
                        }
                        else
                        {
                            dataRows[idx]["mFractionSFSag"] = ConvertString.ToDouble(strArray[idx]);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Same format as GetFactorsBM, for the shear-force fractions, including the columns hidden
		/// for fatigue tankers.
		/// </summary>
		public string GetFactorsSF(HSRHogSagEnum hogsag)
		{
			string sReturn = "";

            List<DataRow> dataRows = new List<DataRow>();
            GetDataRows(dataRows);

            foreach (DataRow dataRow in dataRows)
            {
                if (sReturn.Length > 0)
                {
                    sReturn += ";";
                }
                if (hogsag == HSRHogSagEnum.Hog)
                {
                    sReturn += dataRow["mFractionSFHog"].ToString();
                }
                else
                {
                    sReturn += dataRow["mFractionSFSag"].ToString();
                }
            }

			return sReturn;
		}
        
        /// <summary>
        /// Scales row height and column widths by the height of an 8.25-point Microsoft Sans Serif
        /// font divided by 13. If the font is 16 pixels high, the factor is about 1.23, so rows
        /// grow from 20 to 24 and a 55-wide column grows to 67; the int casts round down. A factor
        /// of 1 or less leaves all sizes unchanged.
        /// </summary>
        private void InitializeRowsHeightAndColumnsWidth(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }

            Font applicationFont = new Font("Microsoft Sans Serif", 8.25F);

            double factor = applicationFont.Height / 13.0;
            if (factor > 1)
            {
                dataGridView.RowTemplate.Height = (int)(dataGridView.RowTemplate.Height * factor);
                foreach (DataGridViewColumn dataGridViewColumn in dataGridView.Columns)
                {
                    dataGridViewColumn.Width = (int)(dataGridViewColumn.Width * factor);
                }
            }
        }
		/// <summary>
		/// Disposing components also disposes the context menu, which InitializeComponent
		/// registered in that container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HSR_LoadCasesDlg));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.dataGridViewLC = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumnEx1 = new DataGridViewCheckBoxColumnEx();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumnEx2 = new DataGridViewCheckBoxColumnEx();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHogSWBM = new DataGridViewCheckBoxColumnEx();
            this.colFractionBMHog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFractionSFHog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSagSWBM = new DataGridViewCheckBoxColumnEx();
            this.colFractionBMSag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFractionSFSag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLC)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(191, 177);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 302;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(299, 177);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 303;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSelect.Location = new System.Drawing.Point(16, 177);
            this.buttonSelect.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(167, 28);
            this.buttonSelect.TabIndex = 301;
            this.buttonSelect.Text = "Select/deselect all";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // dataGridViewLC
            // 
            this.dataGridViewLC.AllowUserToAddRows = false;
            this.dataGridViewLC.AllowUserToDeleteRows = false;
            this.dataGridViewLC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewLC.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewLC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLC.DefaultCellStyle.Format = "0.####";
            this.dataGridViewLC.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {           this.colName,
            this.colHogSWBM,
            this.colFractionBMHog,
            this.colFractionSFHog,
            this.colSagSWBM,
            this.colFractionBMSag,
            this.colFractionSFSag});
            this.dataGridViewLC.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridViewLC.Location = new System.Drawing.Point(16, 15);
            this.dataGridViewLC.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewLC.Name = "dataGridViewLC";
            this.dataGridViewLC.RowHeadersWidth = 20;
            this.dataGridViewLC.RowTemplate.Height = 20;
            this.dataGridViewLC.Size = new System.Drawing.Size(566, 142);
            this.dataGridViewLC.TabIndex = 304;
            this.dataGridViewLC.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLC_CellValueChanged);
            this.dataGridViewLC.CurrentCellChanged += new System.EventHandler(this.dataGridViewLC_CurrentCellChanged);
            this.dataGridViewLC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewLC_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "mName";
            this.dataGridViewTextBoxColumn1.HeaderText = "Load case";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 80;
            // 
            // dataGridViewCheckBoxColumnEx1
            // 
            this.dataGridViewCheckBoxColumnEx1.DataPropertyName = "mHogSWBM";
            this.dataGridViewCheckBoxColumnEx1.HeaderText = "Hog\\nSWBM";
            this.dataGridViewCheckBoxColumnEx1.Name = "dataGridViewCheckBoxColumnEx1";
            this.dataGridViewCheckBoxColumnEx1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumnEx1.ToolTipText = "Hogging still water bending moment";
            this.dataGridViewCheckBoxColumnEx1.Width = 50;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "mFractionBMHog";
            this.dataGridViewTextBoxColumn2.HeaderText = "CBM\\Hog";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.ToolTipText = "Fraction of permissible still water hogging bending moment";
            this.dataGridViewTextBoxColumn2.Width = 60;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "mFractionSFHog";
            this.dataGridViewTextBoxColumn3.HeaderText = "CSF\\nHog";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.ToolTipText = "Fraction of permissible still water shear force";
            this.dataGridViewTextBoxColumn3.Width = 60;
            // 
            // dataGridViewCheckBoxColumnEx2
            // 
            this.dataGridViewCheckBoxColumnEx2.DataPropertyName = "mSagSWBM";
            this.dataGridViewCheckBoxColumnEx2.HeaderText = "Sag\\nSWBM";
            this.dataGridViewCheckBoxColumnEx2.Name = "dataGridViewCheckBoxColumnEx2";
            this.dataGridViewCheckBoxColumnEx2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewCheckBoxColumnEx2.ToolTipText = "Sagging still water bending moment";
            this.dataGridViewCheckBoxColumnEx2.Width = 50;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(114, 76);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("editToolStripMenuItem.Image")));
            this.editToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(113, 24);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Red;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(113, 24);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Red;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(113, 24);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDefault.Location = new System.Drawing.Point(407, 177);
            this.buttonDefault.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(100, 28);
            this.buttonDefault.TabIndex = 305;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // colName
            // 
            this.colName.DataPropertyName = "mName";
            this.colName.HeaderText = "Load case";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colName.Width = 80;
            // 
            // colHogSWBM
            // 
            this.colHogSWBM.DataPropertyName = "mHogSWBM";
            this.colHogSWBM.HeaderText = "Hog\\nSWBM";
            this.colHogSWBM.Name = "colHogSWBM";
            this.colHogSWBM.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colHogSWBM.ToolTipText = "Hogging still water bending moment";
            this.colHogSWBM.Width = 50;
            // 
            // colFractionBMHog
            // 
            this.colFractionBMHog.DataPropertyName = "mFractionBMHog";
            this.colFractionBMHog.HeaderText = "CBM-LC\\nHog";
            this.colFractionBMHog.Name = "colFractionBMHog";
            this.colFractionBMHog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFractionBMHog.ToolTipText = "Fraction of permissible still water hogging bending moment";
            this.colFractionBMHog.Width = 55;
            // 
            // colFractionSFHog
            // 
            this.colFractionSFHog.DataPropertyName = "mFractionSFHog";
            this.colFractionSFHog.HeaderText = "CSF-LC\\nHog";
            this.colFractionSFHog.Name = "colFractionSFHog";
            this.colFractionSFHog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFractionSFHog.ToolTipText = "Fraction of permissible still water shear force";
            this.colFractionSFHog.Width = 55;
            // 
            // colSagSWBM
            // 
            this.colSagSWBM.DataPropertyName = "mSagSWBM";
            this.colSagSWBM.HeaderText = "Sag\\nSWBM";
            this.colSagSWBM.Name = "colSagSWBM";
            this.colSagSWBM.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colSagSWBM.ToolTipText = "Sagging still water bending moment";
            this.colSagSWBM.Width = 50;
            // 
            // colFractionBMSag
            // 
            this.colFractionBMSag.DataPropertyName = "mFractionBMSag";
            this.colFractionBMSag.HeaderText = "CBM-LC\\nSag";
            this.colFractionBMSag.Name = "colFractionBMSag";
            this.colFractionBMSag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFractionBMSag.ToolTipText = "Fraction of permissible still water sagging bending moment";
            this.colFractionBMSag.Width = 55;
            // 
            // colFractionSFSag
            // 
            this.colFractionSFSag.DataPropertyName = "mFractionSFSag";
            this.colFractionSFSag.HeaderText = "CSF-LC\\nSag";
            this.colFractionSFSag.Name = "colFractionSFSag";
            this.colFractionSFSag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFractionSFSag.ToolTipText = "Fraction of permissible still water shear force";
            this.colFractionSFSag.Width = 55;
            // 
            // HSR_LoadCasesDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 220);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.dataGridViewLC);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "HSR_LoadCasesDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Load cases";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.HSR_LoadCasesDlg_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLC)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
        
    }
}
