/*
 * A Windows Forms dialog that edits the load application area rows of one wheel load row, inside
 * the ship's shared compartments-and-loads data set. On load it binds a grid to a filtered
 * DataView of the CWheelLoadApplicationArea table and copies that whole table. It then attaches
 * column rules that grey out or lock cells according to row values. Toolbar, context menu and
 * keyboard actions create, bulk-edit, delete, copy and paste rows, and each one refreshes cell
 * states and button enabling afterwards. Edits go straight into the shared data set, and closing
 * with any result other than OK puts the table back from the copy. Controller and DataRow must
 * both be set before the form loads, because InitializeDialog reads them.
 */
using System;
using System.Data;
using System.Text;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

using GALDALOR.ShipRules.GALRETO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadApplicationAreaDlg : LinkDlg
    {
        /// <summary>
        /// Parent wheel load whose areas the grid shows. It stays null when DataRow was given any
        /// other row type. In that case the grid filters on an id of -1 and Create new does
        /// nothing.
        /// </summary>
        private CWheelLoadRow _wheelLoad;
        /// <summary>
        /// View over the whole CWheelLoadApplicationArea table, narrowed by RowFilter to the
        /// current wheel load. Its Sort string is what the reset-sorting button and the
        /// CurrentCellChanged handler check.
        /// </summary>
        private DataView _loadApplicationAresDataView;
        /// <summary>
        /// Snapshot of the complete area table, taken once in InitializeDialog. FormClosing merges
        /// it back when the dialog is not confirmed with OK.
        /// </summary>
        private DataTable _originalDataTable = null;
        /// <summary>
        /// Data version handed to the prescriptive-loads command when it is built.
        /// </summary>
        private const Int32 _currentDataVersion = 2;

        /// <summary>
        /// Backing field for DNVRV5Command. It stays null until the first Create new click.
        /// </summary>
        private GALRETOCommand_PrescriptiveLoads _DNVRV5Command = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoadApplicationAreaDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets and sets the data row for the procedure of this editor.
        /// </summary>
        public override DataRow DataRow
        {
            get
            {
              return _wheelLoad;
            }
            set
            {
                // The as-cast turns a row of any other type into null rather than throwing. The
                // value must be set before Load, because InitializeDialog builds the row filter
                // from it.
                _wheelLoad = value as CWheelLoadRow;
            }
        }

        public override bool CheckFormat(string var)
        {
          // Any non-null, non-empty string passes; nothing else about the content is checked.
          return !string.IsNullOrEmpty(var);
        }

        /// <summary>
        /// Controller instance that controls the form.
        /// </summary>
        public EditCompartmentController Controller
        {
            // Must be assigned before the form loads. InitializeDialog, FormClosing and
            // DNVRV5Command all dereference it without a null check.
            get;
            set;
        }

        private GALRETOCommand_PrescriptiveLoads DNVRV5Command
        {
            get
            {
                // Built lazily, so Controller only has to be ready by the first Create new click.
                // The same instance is then reused for every later creation.
                if (_DNVRV5Command == null)
                {
                    _DNVRV5Command = new GALRETOCommand_PrescriptiveLoads(Controller.Ship, Controller.Ship.CompAndLoads.DataSet, Controller.SelectedVesselId, _currentDataVersion);
                    // The cross-section component is copied from the controller only once, at
                    // creation. A later change on the controller does not reach this command.
                    _DNVRV5Command.CrossSectionComponent = Controller.CrossSectionComponent;
                }
                return _DNVRV5Command;
            }
        }

        public override string getValue()
        {
            StringBuilder returnValue = new StringBuilder();
            returnValue.Append("<none>");
            ArrayList loadApplicationAresInGrid = new ArrayList();
            GetAllLoadApplicationAreasInGrid(loadApplicationAresInGrid);
            if (loadApplicationAresInGrid.Count > 0)
            {
                returnValue.Clear();
                returnValue.Append("z:");

                for (int loadAreaIx = 0; loadAreaIx < loadApplicationAresInGrid.Count; loadAreaIx++)
                {
                    CWheelLoadApplicationAreaRow loadArea = (CWheelLoadApplicationAreaRow)loadApplicationAresInGrid[loadAreaIx];
                    if (loadAreaIx > 0)
                    {
                        returnValue.Append(",");
                    }
                    // A null height shows as "?" so that every area still gets a slot in the list.
                    if (loadArea.IsmZPosNull())
                    {
                        returnValue.Append("?");
                    }
                    else
                    {
                        returnValue.Append(loadArea.mZPos.ToString());
                    }
                }
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// The copy shares only the Controller. Its DataRow starts unset, so the caller must assign
        /// one before showing it.
        /// </summary>
        public override LinkDlg copy()
        {
            LoadApplicationAreaDlg _copy = new LoadApplicationAreaDlg();

            _copy.Controller = this.Controller;

            return _copy;
        }

        /// <summary>
        /// Initialize the form.
        /// </summary>
        private void InitializeDialog()
        {
            // The frame-number columns need the ship's frame table to convert between frame
            // numbers and positions. The designer leaves it null.
            colLAXAft.FrameTable = Controller.Ship.FrameTable;
            colLAXFwd.FrameTable = Controller.Ship.FrameTable;

            // Overrides the dsFrameNo format set in InitializeComponent. Stored values are
            // therefore read as millimetres, while the column handles the frame-number display.
            colLAXAft.DSFormat = FrameNoDataSetFormat.dsmm;
            colLAXFwd.DSFormat = FrameNoDataSetFormat.dsmm;

            _loadApplicationAresDataView = new DataView(Controller.Ship.CompAndLoads.DataSet.Tables["CWheelLoadApplicationArea"]);
            // AllowDelete and AllowNew are off, so rows can only be added through Create new and
            // removed through DeleteLoadApplicationArea.
            _loadApplicationAresDataView.AllowDelete = false;
            _loadApplicationAresDataView.AllowNew = false;
            // Columns come only from the designer; the DataPropertyName of each column binds it to
            // a table field.
            dataGridViewLoadAreas.AutoGenerateColumns = false;
            dataGridViewLoadAreas.DataSource = _loadApplicationAresDataView;

            if (_wheelLoad != null)
            {
                // The id is compared as quoted text in the filter expression. For example, id 7
                // gives CWheelLoad_id = '7'.
                string filterExpression = "CWheelLoad_id = '" + _wheelLoad.CWheelLoad_id.ToString() + "'";

                _loadApplicationAresDataView.RowFilter = filterExpression;
            }
            else
            {
                // Without a wheel load, the grid filters on the id -1 instead of showing the whole
                // table.
                _loadApplicationAresDataView.RowFilter = "CWheelLoad_id = '-1'";
            }

            dataGridViewLoadAreas.ColumnHeadersDefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
            dataGridViewLoadAreas.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);

            // The snapshot is taken before any user edit, and it covers every wheel load's areas,
            // not only the filtered ones.
            _originalDataTable = Controller.Ship.CompAndLoads.DataSet.CWheelLoadApplicationArea.Copy();

            // The grid and toolbar must be sized before the header and tooltip texts are
            // rewritten. The order below is: sizes, then texts, then disable rules, then cell
            // states, then buttons.
            InitializeRowsHeightAndColumnsWidth(dataGridViewLoadAreas);
            InitializeToolStripWidth(toolStripLA);

            UpdateColumnHeaders(dataGridViewLoadAreas);
            UpdateColumToolTipTexts(dataGridViewLoadAreas);
            UpdateToolStripToolTipTexts(toolStripLA);

            // SetDisableRules has to run before UpdateGridCellsEnablingDisabling. The latter reads
            // the managers that SetDisableRules stores in column Tags.
            SetDisableRules();

            UpdateGridCellsEnablingDisabling();
            UpdateButtons();
        }

        /// <summary>
        /// Handle on load event.
        /// </summary>
        private void LoadApplicationAreaDlg_Load(object sender, EventArgs e)
        {
            // All binding work waits until Load, because Controller and DataRow are set after
            // construction.
            InitializeDialog();
        }

        /// <summary>
        /// Handle on layout event.
        /// </summary>
        private void LoadApplicationAreaDlg_Layout(object sender, LayoutEventArgs e)
        {
            // Runs on every layout pass. It makes each row current once, then leaves the first
            // cell of the first row current. With no rows it does nothing.
            if (dataGridViewLoadAreas.Rows.Count > 0)
            {
                for (int rowIx = 0; rowIx < dataGridViewLoadAreas.Rows.Count; rowIx++)
                {
                    dataGridViewLoadAreas.CurrentCell = dataGridViewLoadAreas.Rows[rowIx].Cells[0];
                }
                dataGridViewLoadAreas.CurrentCell = dataGridViewLoadAreas.Rows[0].Cells[0];
            }
        }

        /// <summary>
        /// Handle on closing event.
        /// </summary>
        private void LoadApplicationArea_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK keeps every change already written into the shared data set; Cancel, the close
            // box or Escape all take the rollback path.
            if (this.DialogResult != DialogResult.OK)
            {
                if (_originalDataTable != null)
                {
                    // GetChanges returns null when the table has no pending changes. The row-count
                    // comparison catches additions or removals the snapshot does not share.
                    DataTable modifiedDataTable = Controller.Ship.CompAndLoads.DataSet.CWheelLoadApplicationArea.GetChanges();
                    if ((modifiedDataTable != null && modifiedDataTable.Rows.Count > 0) ||
                         _originalDataTable.Rows.Count != Controller.Ship.CompAndLoads.DataSet.CWheelLoadApplicationArea.Rows.Count)
                    {
                        // Remove changes if cancel is selected
                        Controller.Ship.CompAndLoads.DataSet.CWheelLoadApplicationArea.Clear();
                        // Clear followed by Merge replaces the whole table, including other wheel
                        // loads' areas, with the snapshot taken at load.
                        Controller.Ship.CompAndLoads.DataSet.CWheelLoadApplicationArea.Merge(_originalDataTable);
                    }
                }
            }
        }

        private void toolStripLACreateNew_Click(object sender, EventArgs e)
        {
            if (_wheelLoad != null)
            {
                // The command builds the new area for the wheel load. When it returns null, only
                // the refresh below runs.
                CWheelLoadApplicationAreaRow wheelLoadApplicationArea = DNVRV5Command.CreateWheelLoadApplicationArea(_wheelLoad);
                if (wheelLoadApplicationArea != null)
                {
                    // The row is made current first and then selected, so that it ends up both
                    // focused and highlighted.
                    SetCurrentLoadApplicationArea(wheelLoadApplicationArea);
                    SelectLoadApplicationArea(wheelLoadApplicationArea);
                }
                UpdateGridCellsEnablingDisabling();
                UpdateButtons();
            }
        }

        private void toolStripLAEdit_Click(object sender, EventArgs e)
        {
            EditLoadApplicationAreas();
        }

        private void EditLoadApplicationAreas()
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();

            GetDataGridViewRowsWhereCellsSelected(dataGridViewRows);

            // Bulk editing needs more than one row holding an editable selected cell. With one row
            // or none, nothing happens and the user edits in place.
            if (dataGridViewRows.Count > 1)
            {
                // Switching the edit mode and calling EndEdit commits any value still being typed.
                // This keeps the bulk editor from working on stale cells.
                dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                dataGridViewLoadAreas.EndEdit();

                EditCompartmentLoadPropertiesDlg dlg = new EditCompartmentLoadPropertiesDlg(110, null, 
                    ConditionTypeEnum.AllLoadsInTheCondition, null);
                dlg.SetDataGridViewRows(dataGridViewRows);

                dlg.Text = "Edit load application areas";

                // The grid rows are edited in place by the other dialog. Only cell states are
                // refreshed here, and only on OK.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateGridCellsEnablingDisabling();
                }
            }
        }

        private void toolStripLADelete_Click(object sender, EventArgs e)
        {
            DeleteLoadApplicationAreas();
        }

        /// <summary>
        /// Works on whole selected rows, or on the current row when no full row is selected.
        /// Nothing is deleted unless the user answers Yes.
        /// </summary>
        private void DeleteLoadApplicationAreas()
        {
            ArrayList loadApplicationAreas = new ArrayList();
            GetSelectedLoadApplicationAreas(loadApplicationAreas);

            if (loadApplicationAreas.Count > 0)
            {
                if (MessageBox.Show("Do you want to delete the selected load application areas?", "Delete load application areas", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (CWheelLoadApplicationAreaRow loadArea in loadApplicationAreas)
                    {
                        DeleteLoadApplicationArea(loadArea);
                    }

                    UpdateGridCellsEnablingDisabling();
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// DataRow.Delete marks the row as deleted, which drops it from the view. It remains a
        /// pending change, so FormClosing can still undo it.
        /// </summary>
        private void DeleteLoadApplicationArea(CWheelLoadApplicationAreaRow loadArea)
        {
            if (loadArea != null)
            {
                loadArea.Delete();
            }
        }

        private void toolStripLAResetSorting_Click(object sender, EventArgs e)
        {
            if (_loadApplicationAresDataView != null)
            {
                // An empty Sort string returns the view to table order; the button itself is only
                // enabled while a sort is active.
                _loadApplicationAresDataView.Sort = "";
            }
        }

        private void toolStripMenuItemLAEdit_Click(object sender, EventArgs e)
        {
            EditLoadApplicationAreas();
        }

        private void toolStripMenuItemLACopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboard();
        }

        private void CopyToClipboard()
        {
            // Commits the cell being edited before copying, so the clipboard gets the typed value.
            dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridViewLoadAreas.EndEdit();

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewLoadAreas);
            copyPasteManager.CopyDataToClipboard();

            UpdateButtons();
        }

        private void toolStripMenuItemLAPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboard();
        }

        private void PasteFromClipboard()
        {
            // Commits any open edit before pasting, so that the paste does not land in an editing
            // control. Pasted values can change rule columns, so cell states are recomputed
            // afterwards.
            dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridViewLoadAreas.EndEdit();

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewLoadAreas);
            copyPasteManager.PasteDataFromClipboard();

            UpdateGridCellsEnablingDisabling();
            UpdateButtons();
        }

        private void dataGridViewLoadAreas_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_loadApplicationAresDataView != null)
            {
                // Cell states are recomputed here only while the view is sorted. Without a sort,
                // this handler does nothing.
                if (_loadApplicationAresDataView.Sort != "")
                {
                    UpdateGridCellsEnablingDisabling();
                }
            }
        }

        private void dataGridViewLoadAreas_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // New rows arrive with default formatting, so their cells are styled as soon as they
            // appear.
            UpdateGridCellsEnablingDisabling();
        }

        private void dataGridViewLoadAreas_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A changed value, such as the load-area check box, can switch other cells of the row
            // between enabled, read-only and disabled.
            UpdateGridCellsEnablingDisabling();
        }

        private void dataGridViewLoadAreas_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void dataGridViewLoadAreas_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click starts editing with all text selected, even in EditOnKeystrokeOrF2
            // mode.
            if (dataGridViewLoadAreas.CurrentCell != null)
            {
                dataGridViewLoadAreas.BeginEdit(true);
            }
        }

        private void dataGridViewLoadAreas_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The bounds checks skip header clicks, where the row or column index is -1.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewLoadAreas.Rows.Count > e.RowIndex)
            {
                DataGridViewRow dataGridViewRow = dataGridViewLoadAreas.Rows[e.RowIndex];
                if (dataGridViewRow != null)
                {
                    if (dataGridViewRow.Cells.Count > e.ColumnIndex)
                    {
                        DataGridViewCell dataGridViewCell = dataGridViewRow.Cells[e.ColumnIndex];
                        if (dataGridViewCell != null && dataGridViewCell is DataGridViewComboBoxCell)
                        {
                            // Combo box cells switch to EditOnEnter, so a single click opens the
                            // editor. Any other cell puts back keystroke-or-F2 editing.
                            if (dataGridViewLoadAreas.EditMode != DataGridViewEditMode.EditOnEnter)
                            {
                                dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnEnter;
                            }
                        }
                        else
                        {
                            dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                        }
                    }
                }
            }
        }

        private void dataGridViewLoadAreas_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow dataGridViewRow = dataGridViewLoadAreas.Rows[e.RowIndex];
            if (dataGridViewRow != null)
            {
                if (dataGridViewRow.Cells.Count > e.ColumnIndex)
                {
                    DataGridViewCell dataGridViewCell = dataGridViewRow.Cells[e.ColumnIndex];
                    if (dataGridViewCell != null)
                    {
                        // Entering a non-combo cell by keyboard puts back keystroke-or-F2 editing.
                        // This undoes an EditOnEnter left over from an earlier combo click.
                        if (!(dataGridViewCell is DataGridViewComboBoxCell))
                        {
                            if (dataGridViewLoadAreas.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
                            {
                                dataGridViewLoadAreas.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                            }
                        }
                    }
                }
            }
        }

        private void dataGridViewLoadAreas_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewLoadAreas.EditingControl != null)
            {
                // Removes the handler that EditingControlShowing added. The same combo editing
                // control is reused, so without this step every edit would add one more
                // subscription.
                if (dataGridViewLoadAreas.EditingControl is DataGridViewComboBoxEditingControl)
                {
                    ((DataGridViewComboBoxEditingControl)dataGridViewLoadAreas.EditingControl).SelectedIndexChanged -= new EventHandler(ComboBoxSelectedIndexChanged);
                }
            }
        }

        private void dataGridViewLoadAreas_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridViewLoadAreas.EditingControl != null)
            {
                // Subscribes so that a combo choice reaches the cell value at once, not only when
                // the cell is left.
                if (dataGridViewLoadAreas.EditingControl is DataGridViewComboBoxEditingControl)
                {
                    ((DataGridViewComboBoxEditingControl)dataGridViewLoadAreas.EditingControl).SelectedIndexChanged += new EventHandler(ComboBoxSelectedIndexChanged);
                }
            }
        }

        private void dataGridViewLoadAreas_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C and Ctrl+V copy and paste. Delete without Ctrl deletes the selected areas
            // after a confirmation.
            if (e.Control == true) // Ctrl is pressed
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
            else if (e.Control == false)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    DeleteLoadApplicationAreas();
                }
            }
        }

        private void dataGridViewLoadAreas_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dataGridViewLoadAreas_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only format errors get a message. Because this handler is attached, other data
            // errors pass without the grid's default dialog.
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewLoadAreas, e);
            }
        }

        /// <summary>
        /// Builds a message from the column header and the one-based row. For example, a bad entry
        /// in the first row of the deck height column gives "Input error in column 'Deck height
        /// from BL (mm)' row 1". Numeric columns also get "Must be a numeric value.".
        /// </summary>
        protected void ShowFormatErrorMessage(DataGridView dataGridView, DataGridViewDataErrorEventArgs e)
        {
            if (dataGridView == null)
            {
                return;
            }

            if (e == null)
            {
                return;
            }

            string text = dataGridView.Columns[e.ColumnIndex].HeaderText;
            // Header texts already hold real line breaks after UpdateColumnHeaders; they are
            // flattened to spaces for the one-line message.
            text = text.Replace("\n", " ");
            string message = "Input error in column '" + text + "' row " + (e.RowIndex + 1).ToString();

            message += "\nInput is not of the correct format.";

            if (dataGridView.Columns[e.ColumnIndex].ValueType.Equals(typeof(Double)) ||
                dataGridView.Columns[e.ColumnIndex].ValueType.Equals(typeof(int)))
            {
                message += "\nMust be a numeric value.";
            }

            MessageBox.Show(this, message, "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void dataGridViewLoadAreas_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewLoadAreas.Columns.Count)
            {
                // Row index -1 means the column header, and only headers show tooltips, because
                // ShowCellToolTips is off in the designer.
                if (e.RowIndex == -1)
                {
                    toolTip1.SetToolTip(dataGridViewLoadAreas, dataGridViewLoadAreas.Columns[e.ColumnIndex].ToolTipText);
                }
            }
        }

        private void dataGridViewLoadAreas_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the grid-level tooltip so that a header tip does not linger over data cells.
            toolTip1.SetToolTip(dataGridViewLoadAreas, "");
        }

        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            DataGridViewCell dataGridViewCell = dataGridViewLoadAreas.CurrentCell;
            if (dataGridViewCell == null)
            {
                return;
            }

            if (dataGridViewLoadAreas.EditingControl != null)
            {
                if (dataGridViewLoadAreas.EditingControl is DataGridViewComboBoxEditingControl)
                {
                    DataGridViewComboBoxEditingControl comboBox = (DataGridViewComboBoxEditingControl)dataGridViewLoadAreas.EditingControl;
                    if (comboBox.SelectedValue != null)
                    {
                        // The value is written only when the types match and the text differs.
                        // This avoids a type mismatch and avoids re-raising CellValueChanged for
                        // an unchanged choice.
                        if (dataGridViewCell.Value.GetType() == comboBox.SelectedValue.GetType() &&
                            dataGridViewCell.Value.ToString() != comboBox.SelectedValue.ToString())
                        {
                            dataGridViewCell.Value = comboBox.SelectedValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scales the row height and column widths by the ratio of the font's pixel height to 13.
        /// For example, a height of 15 gives a ratio of about 1.154, so a row of 19 becomes 21 and
        /// a column of 90 becomes 103. With a ratio of 1 or less, nothing changes.
        /// </summary>
        private void InitializeRowsHeightAndColumnsWidth(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }

            Font font = new Font("Microsoft Sans Serif", 8.25f);
            // Font is 13 default
            double fontScaleRatio = font.Height / 13.0;
            if (fontScaleRatio > 1.0)
            {
                dataGridView.RowTemplate.Height     = (int)(dataGridView.RowTemplate.Height * fontScaleRatio);
                foreach (DataGridViewColumn col in dataGridView.Columns)
                {
                    col.Width      = (int)(col.Width      * fontScaleRatio);
                }
            }
        }

        /// <summary>
        /// Applies the same font ratio to the toolbar width and item heights. Each item is set to
        /// the new strip width, so a strip of 91 at ratio 15/13 makes every item 104 wide.
        /// </summary>
        private void InitializeToolStripWidth(ToolStrip toolStrip)
        {
            if (toolStrip == null)
            {
                return;
            }

            Font font = new Font("Microsoft Sans Serif", 8.25f);

            // Font is 13 default
            double fontScaleRatio = font.Height / 13.0;
            if (fontScaleRatio > 1.0)
            {
               toolStrip.Width = (int)(toolStrip.Width * fontScaleRatio);
               foreach (ToolStripItem item in toolStrip.Items)
               {
                    item.Width     = toolStrip.Width;
                    item.Height    = (int)(item.Height    * fontScaleRatio);
                }
            }
        }

        /// <summary>
        /// Handles line breaks in header texts.
        /// Replaces '\' and 'n' with '\n'
        /// </summary>
        private void UpdateColumnHeaders(DataGridView dataGridView)
        {
            // Designer header texts hold a literal backslash followed by n. Turning these into
            // real line breaks lets the AutoSize header height show several lines. A second call
            // is harmless.
            if (dataGridView == null)
            {
                return;
            }

            for (Int32 columnIx = 0; columnIx < dataGridView.ColumnCount; columnIx++)
            {
                string text = dataGridView.Columns[columnIx].HeaderText;
                dataGridView.Columns[columnIx].HeaderText = text.Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// Handles line breaks in the column header tool tip texts.
        /// Replaces '\' and 'n' with '\n' and  '\' and t with '\t'
        /// </summary>
        protected void UpdateColumToolTipTexts(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }

            // Tooltips also accept a literal backslash-t as a tab. The n replacement runs first,
            // but the two sequences do not overlap, so the order does not matter.
            for (Int32 columnIx = 0; columnIx < dataGridView.ColumnCount; columnIx++)
            {
                string text = dataGridView.Columns[columnIx].ToolTipText;
                text = text.Replace("\\n", "\n");
                dataGridView.Columns[columnIx].ToolTipText = text.Replace("\\t", "\t");
            }
        }

        /// <summary>
        /// Handles line breaks in the toolstrip item tool tip texts.
        /// Replaces '\' and 'n' with '\n'
        /// </summary>
        protected void UpdateToolStripToolTipTexts(ToolStrip toolStrip)
        {
            if (toolStrip == null)
            {
                return;
            }

            foreach (ToolStripItem item in toolStrip.Items)
            {
                string text = item.ToolTipText;
                item.ToolTipText = text.Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// Rows the user selected as whole rows. If there are none, the current row is used, so
        /// Delete still acts on the focused row when only cells are selected.
        /// </summary>
        protected void GetSelectedDataGridViewRows(List<DataGridViewRow> dataGridViewRows)
        {
            if (dataGridViewRows == null)
            {
                return;
            }

            // Get all selected rows
            if (dataGridViewLoadAreas.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow dataGridViewRow in dataGridViewLoadAreas.SelectedRows)
                {
                    dataGridViewRows.Add(dataGridViewRow);
                }
            }
            else if (dataGridViewLoadAreas.CurrentRow != null)
            {
                dataGridViewRows.Add(dataGridViewLoadAreas.CurrentRow);
            }
        }

        /// <summary>
        /// A row counts when at least one of its cells is selected, editable and outside columns
        /// whose manager disallows multi-editing. Columns without a manager always count. The scan
        /// of a row stops at its first qualifying cell.
        /// </summary>
        protected void GetDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
        {
            if (selectedRows == null)
            {
                return;
            }

            // Handle columns with old disable logic
            ArrayList read_onlyColumns = new ArrayList();
            foreach (DataGridViewColumn oneColumn in dataGridViewLoadAreas.Columns)
            {
                DataGridColumnDisableManager disableLogic = oneColumn.Tag as DataGridColumnDisableManager;
                if (disableLogic != null)
                {
                    if (!disableLogic.IsMultiEditable)
                    {
                        read_onlyColumns.Add(oneColumn);
                    }
                }
            }

            // Get all rows where any cell is selected
            foreach (DataGridViewRow row in dataGridViewLoadAreas.Rows)
            {
                if (row != null)
                {
                    Boolean containsSelectedCell = false;
                    for (int cellIx = 0; cellIx < row.Cells.Count && !containsSelectedCell; cellIx++)
                    {
                        DataGridViewCell cell = row.Cells[cellIx];
                        if (cell != null)
                        {
                            if (!cell.ReadOnly)
                            {
                                // Handle columns with old disable logic
                                if (!read_onlyColumns.Contains(cell.OwningColumn))
                                {
                                    containsSelectedCell = containsSelectedCell || cell.Selected;
                                }
                            }
                        }
                    }

                    if (containsSelectedCell)
                    {
                        selectedRows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the rows chosen by GetSelectedDataGridViewRows to their typed data rows, keeping
        /// the same order.
        /// </summary>
        protected void GetSelectedLoadApplicationAreas(ArrayList selectedLoadApplicationAreas)
        {
            if (selectedLoadApplicationAreas == null)
            {
                return;
            }

            // Get all selected rows
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            GetSelectedDataGridViewRows(dataGridViewRows);

            foreach (DataGridViewRow row in dataGridViewRows)
            {
                if (row != null)
                {
                    DataRowView rowView = (DataRowView)row.DataBoundItem;
                    if (rowView != null)
                    {
                        if (rowView.Row != null)
                        {
                            CWheelLoadApplicationAreaRow loadArea = (CWheelLoadApplicationAreaRow)rowView.Row;
                            selectedLoadApplicationAreas.Add(loadArea);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the areas in the grid's displayed order, so the filter and any active sort
        /// decide both which rows appear and their order.
        /// </summary>
        protected void GetAllLoadApplicationAreasInGrid(ArrayList loadApplicationAreas)
        {
            if (loadApplicationAreas == null)
            {
                return;
            }

            // Get all rows in the grid
            foreach (DataGridViewRow row in dataGridViewLoadAreas.Rows)
            {
                if (row != null)
                {
                    DataRowView rowView = (DataRowView)row.DataBoundItem;
                    if (rowView != null)
                    {
                        if (rowView.Row != null)
                        {
                            CWheelLoadApplicationAreaRow loadArea = (CWheelLoadApplicationAreaRow)rowView.Row;
                            loadApplicationAreas.Add(loadArea);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no row is current or the current grid row has no bound data row.
        /// </summary>
        protected CWheelLoadApplicationAreaRow GetCurrentLoadApplicationArea()
        {
            if (dataGridViewLoadAreas.CurrentRow == null)
            {
                return null;
            }

            CWheelLoadApplicationAreaRow loadApplicationAreaRow = null;

            DataRowView rowView = (DataRowView)dataGridViewLoadAreas.CurrentRow.DataBoundItem;
            if (rowView != null)
            {
                if (rowView.Row != null)
                {
                    loadApplicationAreaRow = (CWheelLoadApplicationAreaRow)rowView.Row;
                }
            }

            return loadApplicationAreaRow;
        }

        /// <summary>
        /// Does nothing when the area is not shown in the grid, for example because it is filtered
        /// out.
        /// </summary>
        protected void SelectLoadApplicationArea(CWheelLoadApplicationAreaRow loadApplicationArea)
        {
            if (loadApplicationArea == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetLoadApplicationDataGridViewRow(loadApplicationArea);
            if (dataGridViewRow != null)
            {
                dataGridViewRow.Selected = true;
            }

        }

        /// <summary>
        /// Focuses the first cell of the area's grid row. That row must already be in the grid, so
        /// this only works after binding has added it.
        /// </summary>
        protected void SetCurrentLoadApplicationArea(CWheelLoadApplicationAreaRow loadApplicationArea)
        {
            if (loadApplicationArea == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetLoadApplicationDataGridViewRow(loadApplicationArea);

            if (dataGridViewRow != null)
            {
                if (dataGridViewRow.Cells.Count > 0)
                {
                    dataGridViewLoadAreas.CurrentCell = dataGridViewRow.Cells[0];
                }
            }
        }

        private void SetCurrentLoadApplicationAreaCell(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            Boolean rowFound = false;
            // The loop stops at the first row that holds the cell. A cell from another grid is
            // ignored and leaves the current cell unchanged.
            for (int rowIx = 0; rowIx < dataGridViewLoadAreas.Rows.Count && !rowFound; rowIx++)
            {
                rowFound = dataGridViewLoadAreas.Rows[rowIx].Cells.Contains(cell);
            }

            if (rowFound)
            {
                dataGridViewLoadAreas.CurrentCell = cell;
            }
        }

        private DataGridViewRow GetLoadApplicationDataGridViewRow(CWheelLoadApplicationAreaRow loadApplicationArea)
        {
            if (loadApplicationArea == null)
            {
                return null;
            }

            DataGridViewRow dataGridViewRow = null;

            // Linear search by reference identity on the bound data row, stopping at the first
            // match. Returns null when no grid row is bound to the area.
            for (int rowIx = 0; rowIx < dataGridViewLoadAreas.Rows.Count && dataGridViewRow == null; rowIx++)
            {
                DataGridViewRow row = dataGridViewLoadAreas.Rows[rowIx];
                if (row != null)
                {
                    if (row.DataBoundItem != null)
                    {
                        CWheelLoadApplicationAreaRow loadArea = (CWheelLoadApplicationAreaRow)((DataRowView)row.DataBoundItem).Row;
                        if (loadArea == loadApplicationArea)
                        {
                            dataGridViewRow = row;
                        }
                    }
                }
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Sets one cell to enabled, disabled or read-only through its ReadOnly flag and style.
        /// Cells in hidden columns are left alone. A column marked read-only can be disabled or
        /// made read-only, but never enabled.
        /// </summary>
        protected void EnableCell(DataGridViewCell cell, EnableCode enableCode)
        {
            if (cell == null)
            {
                return;
            }

            if (!cell.OwningColumn.Visible)
            {
                return;
            }

            if (cell.OwningColumn.ReadOnly && enableCode  == EnableCode.Enable)
            {
                return;
            }

            switch (enableCode)
            {
                case EnableCode.Enable:
                    // Starts from the grid's default colors and then takes the owning column's
                    // default style colors, so an enabled cell matches its column's normal look.
                    Color backColor = dataGridViewLoadAreas.DefaultCellStyle.BackColor;
                    Color foreColor = dataGridViewLoadAreas.DefaultCellStyle.ForeColor;
                    Color selectionBackColor = dataGridViewLoadAreas.DefaultCellStyle.SelectionBackColor;
                    Color selectionForeColor = dataGridViewLoadAreas.DefaultCellStyle.SelectionForeColor;

                    DataGridViewColumn dataGridViewColumn = cell.OwningColumn;
                    if (dataGridViewColumn != null)
                    {
                        if (dataGridViewColumn.DefaultCellStyle?.BackColor != null)
                        {
                            backColor = dataGridViewColumn.DefaultCellStyle.BackColor;
                        }
                    }

                    if (dataGridViewColumn != null)
                    {
                        if (dataGridViewColumn.DefaultCellStyle?.ForeColor != null)
                        {
                            foreColor = dataGridViewColumn.DefaultCellStyle.ForeColor;
                        }
                    }

                    if (dataGridViewColumn != null)
                    {
                        if (dataGridViewColumn.DefaultCellStyle?.SelectionBackColor != null)
                        {
                            selectionBackColor = dataGridViewColumn.DefaultCellStyle.SelectionBackColor;
                        }
                    }

                    if (dataGridViewColumn != null)
                    {
                        if (dataGridViewColumn.DefaultCellStyle?.SelectionForeColor != null)
                        {
                            selectionForeColor = dataGridViewColumn.DefaultCellStyle.SelectionForeColor;
                        }
                    }

                    cell.ReadOnly                   = false;
                    cell.Style.BackColor            = backColor;
                    cell.Style.ForeColor            = foreColor;
                    cell.Style.SelectionBackColor   = selectionBackColor;
                    cell.Style.SelectionForeColor   = selectionForeColor;
                    
                    if( cell is DataGridViewCheckBoxCell ||
                        cell is DataGridViewLinkCell   ||
                        cell is DataGridViewButtonCell )
                    {
                        // Resets any padding left over from the Disable case, which pushes check
                        // box, link and button content out of view.
                        Padding padding = new Padding(0,0,0,0);
                        cell.Style.Padding = padding;
                  }

                    break;
                case EnableCode.Disable:
                    cell.ReadOnly                   = true;
                    // The text color equals the background color, so a disabled cell's value is
                    // not visible, unlike a read-only cell.
                    cell.Style.BackColor            = Color.FromArgb(238, 238, 238);
                    cell.Style.ForeColor            = Color.FromArgb(238, 238, 238);
                    cell.Style.SelectionBackColor   = Color.LightSteelBlue;
                    cell.Style.SelectionForeColor   = Color.LightSteelBlue;
                    
                    if( cell is DataGridViewCheckBoxCell ||
                        cell is DataGridViewLinkCell   ||
                        cell is DataGridViewButtonCell )
                    {
                        // A 300-pixel top padding moves the check box, link or button glyph below
                        // the 19-pixel row, hiding it.
                        Padding padding = new Padding(0,300,0,0);
                        cell.Style.Padding = padding;
                    }

                    break;
                case EnableCode.ReadOnly:
                    cell.ReadOnly                   = true;
                    cell.Style.BackColor            = Color.FromArgb(238, 238, 238);
                    // Read-only cells keep a visible dark-grey value on the same grey background,
                    // which separates them from disabled cells.
                    cell.Style.ForeColor            = SystemColors.ControlDarkDark;
                    cell.Style.SelectionBackColor   = Color.LightSteelBlue;
                    cell.Style.SelectionForeColor   = Color.White;

                    if( cell is DataGridViewCheckBoxCell ||
                        cell is DataGridViewLinkCell   ||
                        cell is DataGridViewButtonCell )
                    {
                        Padding padding = new Padding(0,0,0,0);
                        cell.Style.Padding = padding;
                    }
                    break;
            }
        }

        /// <summary>
        /// Works out each cell's state from the rule managers stored in the column Tags. Each
        /// manager is fed its own cell's value, or an empty string when the value is null. The
        /// returned column names then set the states: disabled over read-only over enabled, with
        /// the enable list overriding both at the end.
        /// </summary>
        protected void UpdateDataGridViewRowCellsEnablingDisabling(DataGridViewRow dataGridViewRow)
        {
            if (dataGridViewRow == null)
            {
                return;
            }

            DataRowView rowView = null;

            // Handle eventual dataGridViewRow without DataBindSource row object
            // e.g. when row dataGridViewRow = {DataGridViewRow { Index=-1 }}
            try
            {
                rowView = (DataRowView)dataGridViewRow.DataBoundItem;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }

            if (rowView == null)
            {
                return;
            }

            if (rowView.Row == null)
            {
                return;
            }

            List<string> disableColumns     = new List<string>();
            List<string> enableColumns      = new List<string>();
            List<string> read_onlyColumns   = new List<string>();

            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                DataGridColumnDisableManager disableLogic = (DataGridColumnDisableManager)cell.OwningColumn.Tag;
                if (disableLogic != null)
                {
                    if (rowView.Row != null)
                    {
                        string columnDataName = cell.OwningColumn.DataPropertyName;
                        // Columns without a DataPropertyName, or bound to a field the table lacks,
                        // add no names to any list.
                        if (columnDataName != "" && rowView.Row.Table.Columns.Contains(columnDataName))
                        {
                            if (!rowView.Row.IsNull(columnDataName))
                            {
                                disableLogic.GetDisableColumns(rowView.Row[columnDataName], disableColumns);
                                disableLogic.GetEnableColumns(rowView.Row[columnDataName], enableColumns);
                                disableLogic.GetReadOnlyColumns(rowView.Row[columnDataName], read_onlyColumns);
                            }
                            else
                            {
                                disableLogic.GetDisableColumns("", disableColumns);
                                disableLogic.GetEnableColumns("", enableColumns);
                                disableLogic.GetReadOnlyColumns("", read_onlyColumns);
                            }
                        }
                    }
                }
            }

            // Every cell gets an explicit state on each pass. A cell that was disabled before is
            // therefore re-enabled once no rule names its column.
            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
               if (disableColumns.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.Disable);
                }
                else if (read_onlyColumns.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.ReadOnly);
                }
                else
                {
                    EnableCell(cell, EnableCode.Enable);
                }
            }

            // The enable list is applied last, so a column named by one manager as enabled wins
            // over another manager's disable or read-only.
            if (enableColumns.Count > 0)
            {
                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                {
                    if (enableColumns.Contains(cell.OwningColumn.Name))
                    {
                        EnableCell(cell, EnableCode.Enable);
                    }
                }
            }
        }

        protected void UpdateGridCellsEnablingDisabling()
        {
            // Restyles every row now in the grid. It is cheap per row but runs after each edit,
            // paste, add and delete.
            foreach (DataGridViewRow row in dataGridViewLoadAreas.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(row);
            }
        }

        /// <summary>
        /// The only rule set here lives on the user-specified load area column. It registers the
        /// four X and Y extent columns as disable columns for the value false.
        /// </summary>
        protected void SetDisableRules()
        {
            DataGridColumnDisableManager userSpecifiedLoadAreaDisableRule = new DataGridColumnDisableManager();
            colLAUserSpecifiedLoadArea.Tag = userSpecifiedLoadAreaDisableRule;

            userSpecifiedLoadAreaDisableRule.AddDisableColumns(new Object[] { false },
                                                                "colLAXAft", "colLAXFwd",
                                                                "colLAYPo",  "colLAYSb"
                                                               );
        }

        /// <summary>
        /// Delete needs at least one selected or current row. Edit needs more than one row with an
        /// editable selected cell. Reset sorting needs an active sort. Copy and paste follow what
        /// the copy-paste manager reports for the grid.
        /// </summary>
        protected virtual void UpdateButtons()
        {
            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            GetSelectedDataGridViewRows(selectedRows);

            List<DataGridViewRow> selectedRowsWithSelectedCell = new List<DataGridViewRow>();
            GetDataGridViewRowsWhereCellsSelected(selectedRowsWithSelectedCell);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewLoadAreas);

            toolStripLADelete.Enabled = selectedRows.Count > 0;
            toolStripLAEdit.Enabled = selectedRowsWithSelectedCell.Count > 1;
            toolStripMenuItemLAEdit.Enabled = selectedRowsWithSelectedCell.Count > 1;

            if (_loadApplicationAresDataView != null)
            {
                toolStripLAResetSorting.Enabled = _loadApplicationAresDataView.Sort != "";
            }

            toolStripMenuItemLACopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            toolStripMenuItemLAPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the context menu and tooltip, which are released together with the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. Each grid column binds by DataPropertyName to one area field, for
        /// example colLADeckHeight to mZPos and colLAXAft to mXMin. User row adding and deleting
        /// are off. OK and Cancel set DialogResult, which FormClosing reads. Header and tooltip
        /// texts keep literal backslash sequences that are converted at load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadApplicationAreaDlg));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.panelLoadAreas = new System.Windows.Forms.Panel();
            this.dataGridViewLoadAreas = new System.Windows.Forms.DataGridView();
            this.contextMenuStripLA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemLAEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLACopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLAPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLA = new System.Windows.Forms.ToolStrip();
            this.toolStripLACreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripLAEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripLADelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripLAResetSorting = new System.Windows.Forms.ToolStripButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colLADeckHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLADeckHeightTolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLARigidlySupportedStiffeners = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colLAUserSpecifiedLoadArea = new GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridViewCheckBoxColumnEx();
            this.colLAXAft = new GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridViewFrameNoColumn();
            this.colLAXFwd = new GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridViewFrameNoColumn();
            this.colLAYSb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLAYPo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelLoadAreas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadAreas)).BeginInit();
            this.contextMenuStripLA.SuspendLayout();
            this.toolStripLA.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLoadAreas
            // 
            this.panelLoadAreas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLoadAreas.Controls.Add(this.dataGridViewLoadAreas);
            this.panelLoadAreas.Controls.Add(this.toolStripLA);
            this.panelLoadAreas.Location = new System.Drawing.Point(12, 12);
            this.panelLoadAreas.Name = "panelLoadAreas";
            this.panelLoadAreas.Size = new System.Drawing.Size(816, 209);
            this.panelLoadAreas.TabIndex = 35;
            // 
            // dataGridViewLoadAreas
            // 
            this.dataGridViewLoadAreas.AllowDrop = true;
            this.dataGridViewLoadAreas.AllowUserToAddRows = false;
            this.dataGridViewLoadAreas.AllowUserToDeleteRows = false;
            this.dataGridViewLoadAreas.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLoadAreas.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLoadAreas.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewLoadAreas.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLoadAreas.DefaultCellStyle.Format = "0.####";
            this.dataGridViewLoadAreas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLADeckHeight,
            this.colLADeckHeightTolerance,
            this.colLARigidlySupportedStiffeners,
            this.colLAUserSpecifiedLoadArea,
            this.colLAXAft,
            this.colLAXFwd,
            this.colLAYSb,
            this.colLAYPo});
            this.dataGridViewLoadAreas.ContextMenuStrip = this.contextMenuStripLA;
            this.dataGridViewLoadAreas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewLoadAreas.Location = new System.Drawing.Point(91, 0);
            this.dataGridViewLoadAreas.Name = "dataGridViewLoadAreas";
            this.dataGridViewLoadAreas.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewLoadAreas.RowHeadersWidth = 25;
            this.dataGridViewLoadAreas.RowTemplate.Height = 19;
            this.dataGridViewLoadAreas.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLoadAreas.ShowCellToolTips = false;
            this.dataGridViewLoadAreas.Size = new System.Drawing.Size(725, 209);
            this.dataGridViewLoadAreas.TabIndex = 9;
            this.dataGridViewLoadAreas.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellContentClick);
            this.dataGridViewLoadAreas.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellDoubleClick);
            this.dataGridViewLoadAreas.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellEnter);
            this.dataGridViewLoadAreas.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellLeave);
            this.dataGridViewLoadAreas.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewLoadAreas_CellMouseDown);
            this.dataGridViewLoadAreas.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellMouseEnter);
            this.dataGridViewLoadAreas.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellMouseLeave);
            this.dataGridViewLoadAreas.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadAreas_CellValueChanged);
            this.dataGridViewLoadAreas.CurrentCellChanged += new System.EventHandler(this.dataGridViewLoadAreas_CurrentCellChanged);
            this.dataGridViewLoadAreas.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewLoadAreas_DataError);
            this.dataGridViewLoadAreas.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewLoadAreas_EditingControlShowing);
            this.dataGridViewLoadAreas.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewLoadAreas_RowsAdded);
            this.dataGridViewLoadAreas.SelectionChanged += new System.EventHandler(this.dataGridViewLoadAreas_SelectionChanged);
            this.dataGridViewLoadAreas.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewLoadAreas_KeyDown);
            // 
            // contextMenuStripLA
            // 
            this.contextMenuStripLA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLAEdit,
            this.toolStripMenuItemLACopyToClipboard,
            this.toolStripMenuItemLAPasteFromClipboard});
            this.contextMenuStripLA.Name = "contextMenuStripLC";
            this.contextMenuStripLA.Size = new System.Drawing.Size(103, 70);
            // 
            // toolStripMenuItemLAEdit
            // 
            this.toolStripMenuItemLAEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLAEdit.Image")));
            this.toolStripMenuItemLAEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLAEdit.Name = "toolStripMenuItemLAEdit";
            this.toolStripMenuItemLAEdit.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLAEdit.Text = "Edit";
            this.toolStripMenuItemLAEdit.Click += new System.EventHandler(this.toolStripMenuItemLAEdit_Click);
            // 
            // toolStripMenuItemLACopyToClipboard
            // 
            this.toolStripMenuItemLACopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLACopyToClipboard.Image")));
            this.toolStripMenuItemLACopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLACopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemLACopyToClipboard.Name = "toolStripMenuItemLACopyToClipboard";
            this.toolStripMenuItemLACopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLACopyToClipboard.Text = "Copy";
            this.toolStripMenuItemLACopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemLACopyToClipboard_Click);
            // 
            // toolStripMenuItemLAPasteFromClipboard
            // 
            this.toolStripMenuItemLAPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLAPasteFromClipboard.Image")));
            this.toolStripMenuItemLAPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLAPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemLAPasteFromClipboard.Name = "toolStripMenuItemLAPasteFromClipboard";
            this.toolStripMenuItemLAPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLAPasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemLAPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemLAPasteFromClipboard_Click);
            // 
            // toolStripLA
            // 
            this.toolStripLA.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripLA.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLA.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLACreateNew,
            this.toolStripLAEdit,
            this.toolStripLADelete,
            this.toolStripLAResetSorting});
            this.toolStripLA.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripLA.Location = new System.Drawing.Point(0, 0);
            this.toolStripLA.Name = "toolStripLA";
            this.toolStripLA.Size = new System.Drawing.Size(91, 209);
            this.toolStripLA.TabIndex = 31;
            this.toolStripLA.Text = "toolStrip1";
            // 
            // toolStripLACreateNew
            // 
            this.toolStripLACreateNew.AutoSize = false;
            this.toolStripLACreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLACreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLACreateNew.Image")));
            this.toolStripLACreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLACreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLACreateNew.Name = "toolStripLACreateNew";
            this.toolStripLACreateNew.Size = new System.Drawing.Size(90, 18);
            this.toolStripLACreateNew.Text = "Create new";
            this.toolStripLACreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLACreateNew.ToolTipText = "Create new load application area";
            this.toolStripLACreateNew.Click += new System.EventHandler(this.toolStripLACreateNew_Click);
            // 
            // toolStripLAEdit
            // 
            this.toolStripLAEdit.AutoSize = false;
            this.toolStripLAEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLAEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLAEdit.Image")));
            this.toolStripLAEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLAEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLAEdit.Name = "toolStripLAEdit";
            this.toolStripLAEdit.Size = new System.Drawing.Size(90, 18);
            this.toolStripLAEdit.Text = "Edit";
            this.toolStripLAEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLAEdit.ToolTipText = "Edit selected load application areas or deck load application area attributes";
            this.toolStripLAEdit.Click += new System.EventHandler(this.toolStripLAEdit_Click);
            // 
            // toolStripLADelete
            // 
            this.toolStripLADelete.AutoSize = false;
            this.toolStripLADelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLADelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLADelete.Image")));
            this.toolStripLADelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLADelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLADelete.Name = "toolStripLADelete";
            this.toolStripLADelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripLADelete.Text = "Delete";
            this.toolStripLADelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLADelete.ToolTipText = "Delete selected load application areas";
            this.toolStripLADelete.Click += new System.EventHandler(this.toolStripLADelete_Click);
            // 
            // toolStripLAResetSorting
            // 
            this.toolStripLAResetSorting.AutoSize = false;
            this.toolStripLAResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLAResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLAResetSorting.Image")));
            this.toolStripLAResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLAResetSorting.Name = "toolStripLAResetSorting";
            this.toolStripLAResetSorting.Size = new System.Drawing.Size(90, 18);
            this.toolStripLAResetSorting.Text = "Reset sorting";
            this.toolStripLAResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLAResetSorting.Click += new System.EventHandler(this.toolStripLAResetSorting_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.BackColor = System.Drawing.SystemColors.MenuBar;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(383, 227);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 44;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.BackColor = System.Drawing.SystemColors.MenuBar;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(291, 227);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 43;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // colLADeckHeight
            // 
            this.colLADeckHeight.DataPropertyName = "mZPos";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colLADeckHeight.DefaultCellStyle = dataGridViewCellStyle1;
            this.colLADeckHeight.HeaderText = "Deck height\\nfrom BL\\n(mm)";
            this.colLADeckHeight.Name = "colLADeckHeight";
            this.colLADeckHeight.ToolTipText = "Position of deck measured from BL";
            this.colLADeckHeight.Width = 90;
            // 
            // colLADeckHeightTolerance
            // 
            this.colLADeckHeightTolerance.DataPropertyName = "mZTolerance";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colLADeckHeightTolerance.DefaultCellStyle = dataGridViewCellStyle1;
            this.colLADeckHeightTolerance.HeaderText = "Tolerance of\\ndeck height\\n(mm)";
            this.colLADeckHeightTolerance.Name = "colLADeckHeightTolerance";
            this.colLADeckHeightTolerance.ToolTipText = "Optional tolerance in case of several decks are close to each other.";
            // 
            // colLARigidlySupportedStiffeners
            // 
            this.colLARigidlySupportedStiffeners.DataPropertyName = "mRigidlySupportedStiffeners";
            this.colLARigidlySupportedStiffeners.HeaderText = "Stiffeners are\\nrigidly supported\\nat girders";
            this.colLARigidlySupportedStiffeners.Name = "colLARigidlySupportedStiffeners";
            this.colLARigidlySupportedStiffeners.ToolTipText = "Deck stiffeners are rigidly supported at girders.\\nUsed to calculate facor r Pt.3 C" +
                "h.10 Sec.5 [3.2.1]";
            // 
            // colLAUserSpecifiedLoadArea
            // 
            this.colLAUserSpecifiedLoadArea.DataPropertyName = "mUserSpecifiedLoadArea";
            this.colLAUserSpecifiedLoadArea.HeaderText = "Specify\\nload\\narea";
            this.colLAUserSpecifiedLoadArea.Name = "colLAUserSpecifiedLoadArea";
            this.colLAUserSpecifiedLoadArea.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colLAUserSpecifiedLoadArea.ToolTipText = "Specify load area in the horizontal plane";
            this.colLAUserSpecifiedLoadArea.Width = 80;
            // 
            // colLAXAft
            // 
            this.colLAXAft.DataPropertyName = "mXMin";
            this.colLAXAft.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsFrameNo;
            this.colLAXAft.FrameTable = null;
            this.colLAXAft.HeaderText = "Load area\\nX aft\\n(#)";
            this.colLAXAft.Name = "colLAXAft";
            this.colLAXAft.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colLAXAft.ToolTipText = "Aft extent of load area";
            // 
            // colLAXFwd
            // 
            this.colLAXFwd.DataPropertyName = "mXMax";
            this.colLAXFwd.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsFrameNo;
            this.colLAXFwd.FrameTable = null;
            this.colLAXFwd.HeaderText = "Load area\\nX forward\\n(#)";
            this.colLAXFwd.Name = "colLAXFwd";
            this.colLAXFwd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colLAXFwd.ToolTipText = "Forward extent of load area";
            // 
            // colLAYSb
            // 
            this.colLAYSb.DataPropertyName = "mYMin";
            this.colLAYSb.HeaderText = "Load area\\nY starboard\\n(mm)";
            this.colLAYSb.Name = "colLAYSb";
            this.colLAYSb.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colLAYSb.ToolTipText = "Starboard side extent of load area";
            // 
            // colLAYPo
            // 
            this.colLAYPo.DataPropertyName = "mYMax";
            this.colLAYPo.HeaderText = "Load area\\nY port\\n(mm)";
            this.colLAYPo.Name = "colLAYPo";
            this.colLAYPo.ToolTipText = "Port side extent of load area";
            // 
            // LoadApplicationAreaDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(840, 262);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelLoadAreas);
            this.Name = "LoadApplicationAreaDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Load application areas";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadApplicationArea_FormClosing);
            this.Load += new System.EventHandler(this.LoadApplicationAreaDlg_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LoadApplicationAreaDlg_Layout);
            this.panelLoadAreas.ResumeLayout(false);
            this.panelLoadAreas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadAreas)).EndInit();
            this.contextMenuStripLA.ResumeLayout(false);
            this.toolStripLA.ResumeLayout(false);
            this.toolStripLA.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Grid bound to _loadApplicationAresDataView. It is protected along with the toolbar and
        /// menu items, so derived dialogs can reach them.
        /// </summary>
        protected DataGridView     dataGridViewLoadAreas;
        protected Panel            panelLoadAreas;
        protected ToolStrip        toolStripLA;
        protected ToolStripButton  toolStripLACreateNew;
        protected ToolStripButton  toolStripLAEdit;
        protected ToolStripButton  toolStripLADelete;
        protected ToolStripButton  toolStripLAResetSorting;
        protected ContextMenuStrip contextMenuStripLA;
        protected ToolStripMenuItem toolStripMenuItemLAEdit;
        protected ToolStripMenuItem toolStripMenuItemLACopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemLAPasteFromClipboard;
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private ToolTip toolTip1;
        private DataGridViewTextBoxColumn colLADeckHeight;
        private DataGridViewTextBoxColumn colLADeckHeightTolerance;
        private DataGridViewCheckBoxColumn colLARigidlySupportedStiffeners;
        /// <summary>
        /// Its Tag receives the rule manager from SetDisableRules, which ties the extent columns to
        /// this column's value.
        /// </summary>
        private DataGridViewCheckBoxColumnEx colLAUserSpecifiedLoadArea;
        /// <summary>
        /// Frame-number columns for the aft and forward extents. They stay unusable until
        /// InitializeDialog gives them the ship's frame table.
        /// </summary>
        private DataGridViewFrameNoColumn colLAXAft;
        private DataGridViewFrameNoColumn colLAXFwd;
        /// <summary>
        /// Plain text columns for the starboard (mYMin) and port (mYMax) extents, which share the
        /// disable rule with the X columns.
        /// </summary>
        private DataGridViewTextBoxColumn colLAYSb;
        private DataGridViewTextBoxColumn colLAYPo;

        #endregion
    }
}
