/*
 * Handles user interaction for five data grids in this control: deck, wheel, point, crane and
 * acceleration loads. Ctrl+C, Ctrl+V and Delete go to per-grid copy, paste and delete helpers, and
 * selection changes refresh each grid's buttons. Combo box cells switch the grid to EditOnEnter,
 * and other cells switch it back to EditOnKeystrokeOrF2. Combo editors get a SelectedIndexChanged
 * handler that writes the choice into the cell at once. Values captured in CellBeginEdit reach
 * multi-edit helpers from CellValueChanged. The fields _processCellValueChanged and
 * _processComboBoxSelectedIndexChanged gate those handlers for all grids together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using CLoadCondition = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition;
using CLoadObject = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadObject;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Deck Load Event Handlers

        /// <summary>
        /// Keeps the deck load buttons in step with the rows now selected; this grid does no other
        /// work on selection change.
        /// </summary>
        private void dataGridViewDeckLoads_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDeckLoadsButtons();
        }

        /// <summary>
        /// Double-clicking starts editing the current cell; the true argument asks the editing
        /// control to select all of its text, so typing replaces the old value.
        /// </summary>
        private void dataGridViewDeckLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewDeckLoads.CurrentCell != null)
            {
                dataGridViewDeckLoads.BeginEdit(true);
            }
        }

        /// <summary>
        /// Sets the edit mode on mouse down, before the click makes the cell current. Combo box
        /// cells get EditOnEnter so their drop-down editor opens as soon as the cell is entered.
        /// Every other cell gets EditOnKeystrokeOrF2, so a single click only selects. Header clicks
        /// carry index -1 and fail the first test, so they change nothing.
        /// </summary>
        private void dataGridViewDeckLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewDeckLoads.Rows.Count > e.RowIndex)
            {
                DataGridViewRow? row = dataGridViewDeckLoads.Rows[e.RowIndex];
                if (row != null && row.Cells.Count > e.ColumnIndex)
                {
                    if (row.Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
                    {
                        if (dataGridViewDeckLoads.EditMode != DataGridViewEditMode.EditOnEnter)
                        {
                            dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                        }
                    }
                    else
                    {
                        dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                    }
                }
            }
        }

        /// <summary>
        /// Covers keyboard navigation, which never passes through CellMouseDown. Entering a
        /// non-combo cell resets the grid to EditOnKeystrokeOrF2. Entering a combo cell does not
        /// set EditOnEnter here; only a mouse down does that.
        /// </summary>
        private void dataGridViewDeckLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow? row = dataGridViewDeckLoads.Rows[e.RowIndex];
            if (row != null && row.Cells.Count > e.ColumnIndex)
            {
                DataGridViewCell? cell = row.Cells[e.ColumnIndex];
                if (cell != null && cell is not DataGridViewComboBoxCell && dataGridViewDeckLoads.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
                {
                    dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
            }
        }

        /// <summary>
        /// The grid reuses its editing control from one edit to the next. The handler added in
        /// EditingControlShowing must come off here; otherwise every new edit adds another
        /// subscription and one selection runs the handler several times.
        /// </summary>
        private void dataGridViewDeckLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewDeckLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                comboBox.SelectedIndexChanged -= ComboBoxSelectedIndexChangedDeckLoads;
            }
        }

        /// <summary>
        /// When _processComboBoxSelectedIndexChanged is false, no handler is attached at all, so
        /// combo choices wait for the grid's normal commit. This pairs with the removal in
        /// CellLeave.
        /// </summary>
        private void dataGridViewDeckLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }
            if (dataGridViewDeckLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                comboBox.SelectedIndexChanged += ComboBoxSelectedIndexChangedDeckLoads; 
            }
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V go to the clipboard helpers. Delete acts only without Ctrl, because
        /// the Delete branch sits under the else of e.Control; Ctrl+Delete does nothing here.
        /// e.Handled is not set.
        /// </summary>
        private void dataGridViewDeckLoads_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardDeckLoads();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardDeckLoads();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteDeckLoads();
            }
        }

        /// <summary>
        /// Acts only on link column cells in data rows, since RowIndex -1 is the header. This deck
        /// grid saves the clicked cell's value in _oldDeckLoadCellValue before calling
        /// OnLinkCellContentClick, so the value from before that call stays available. The wheel
        /// and point grids save nothing here.
        /// </summary>
        private void dataGridViewDeckLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewDeckLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn && e.RowIndex != -1)
            {
                DataGridViewCell? cell = dataGridViewDeckLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
                _oldDeckLoadCellValue = cell.Value;
                OnLinkCellContentClick(cell);
            }
        }

        /// <summary>
        /// Only FormatException is reported to the user, through ShowFormatErrorMessage with the
        /// grid and event data. Other data errors get no message from this handler.
        /// </summary>
        private void dataGridViewDeckLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewDeckLoads, e);
            }
        }

        /// <summary>
        /// Column tooltips show only over header cells (RowIndex -1). The tooltip belongs to the
        /// whole grid, so the header's ToolTipText is set on the grid control. CellMouseLeave
        /// clears it, so data cells show no tooltip.
        /// </summary>
        private void dataGridViewDeckLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewDeckLoads.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewDeckLoads, dataGridViewDeckLoads.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewDeckLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewDeckLoads, "");
        }

        /// <summary>
        /// Writes the combo selection straight into the cell, so the bound row changes without
        /// waiting for the edit to commit. Example: the cell holds the int 2 and the user picks 3.
        /// The types match and "2" differs from "3", so the cell becomes 3. Picking 2 again leaves
        /// it alone. Even while attached, this does nothing once
        /// _processComboBoxSelectedIndexChanged is false.
        /// </summary>
        private void ComboBoxSelectedIndexChangedDeckLoads(object sender, EventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }
            DataGridViewCell? cell = dataGridViewDeckLoads.CurrentCell;
            if (cell == null)
            {
                return;
            }

            // The value is written only when the type matches the current cell value and the text
            // differs; this skips no-op changes and values of another type. A null cell value is
            // treated as another type and skipped.
            if (dataGridViewDeckLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox &&
                comboBox.SelectedValue != null &&
                cell.Value?.GetType() == comboBox.SelectedValue.GetType() &&
                cell.Value.ToString() != comboBox.SelectedValue.ToString())
            {
                cell.Value = comboBox.SelectedValue;
            }
        }

        #endregion

        #region Wheel Load Event Handlers

        /// <summary>
        /// Recomputes which wheel load cells are enabled when the current cell moves, but only
        /// while the data view has a sort string. With an empty Sort this handler does nothing.
        /// </summary>
        private void dataGridViewWheelLoads_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_wheelLoadsDataView != null && _wheelLoadsDataView.Sort != "")
            {
                UpdateWheelLoadsGridCellsEnablingDisabling();
            }
        }

        /// <summary>
        /// The whole grid's enabled state is recomputed on every add. The range of new rows in e is
        /// not used.
        /// </summary>
        private void dataGridViewWheelLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateWheelLoadsGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Saves the value from before the edit; CellValueChanged later passes it to the multi-edit
        /// helper as the previous value. DBNull from an empty database field becomes null, so that
        /// helper sees null rather than DBNull.
        /// </summary>
        private void dataGridViewWheelLoads_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Store the old cell value in a class level variable
            _oldWheelLoadCellValue = dataGridViewWheelLoads[e.ColumnIndex, e.RowIndex].Value;
            if (_oldWheelLoadCellValue is DBNull)
            {
                _oldWheelLoadCellValue = null;
            }
        }

        /// <summary>
        /// Skipped while _processCellValueChanged is false, which lets code change cells in bulk
        /// without this handler running. The bound item is cast directly to DataRowView, so this
        /// grid must be bound through a DataView.
        /// </summary>
        private void dataGridViewWheelLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged)
            {
                return;
            }
            // Rejects indices outside the grid. Example: with 5 rows, Rows.Count - 1 is 4, so
            // RowIndex 5 returns here, and so does -1 for the header.
            if (e.RowIndex < 0 || dataGridViewWheelLoads.Rows.Count - 1 < e.RowIndex)
            {
                return;
            }
            if (e.ColumnIndex < 0 || dataGridViewWheelLoads.Rows[e.RowIndex].Cells.Count - 1 < e.ColumnIndex)
            {
                return;
            }

            DataGridViewCell? dataGridViewCell = dataGridViewWheelLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewRow? owningRow = dataGridViewCell?.OwningRow;
            DataRowView? rowView = (DataRowView?)owningRow?.DataBoundItem;
            DataRow? dataRow = rowView?.Row;
            if (dataRow != null)
            {
                string propertyName = dataGridViewCell!.OwningColumn.DataPropertyName;
                List<CLoadCondition> LoadingConditionsSelected = new();
                // Get the list of loading conditions to update.
                GetSelectedLoadingConditionsForSelectedRowsAndCells(LoadingConditionsSelected);
                // The edit spreads to other loading conditions only when more than one is
                // selected. With one selected, the change stays as the binding wrote it and the
                // row's enabled cells are not recomputed here. The old value from CellBeginEdit
                // lets the helper tell what changed.
                if (LoadingConditionsSelected.Count > 1)
                {
                    MultiEditOfWheelLoads.CheckIfUpdateWheelLoadsForMultiSelectedLoadConditions(dataGridViewCell, dataRow, propertyName, LoadingConditionsSelected, _oldWheelLoadCellValue);
                    UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewCell!.OwningRow);
                }
            }
        }

        private void dataGridViewWheelLoads_SelectionChanged(object sender, EventArgs e)
        {
            UpdateWheelLoadsButtons();
        }

        /// <summary>
        /// As for the deck grid, editing starts with all text selected.
        /// </summary>
        private void dataGridViewWheelLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewWheelLoads.CurrentCell != null)
            {
                dataGridViewWheelLoads.BeginEdit(true);
            }
        }

        /// <summary>
        /// Same edit mode switching as the deck grid: EditOnEnter for combo cells,
        /// EditOnKeystrokeOrF2 for the rest.
        /// </summary>
        private void dataGridViewWheelLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewWheelLoads.Rows.Count > e.RowIndex)
            {
                DataGridViewRow? row = dataGridViewWheelLoads.Rows[e.RowIndex];
                if (row != null && row.Cells.Count > e.ColumnIndex)
                {
                    if (row.Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
                    {
                        if (dataGridViewWheelLoads.EditMode != DataGridViewEditMode.EditOnEnter)
                        {
                            dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                        }
                    }
                    else
                    {
                        dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                    }
                }
            }
        }

        /// <summary>
        /// Resets to keystroke/F2 editing when the keyboard enters a non-combo cell.
        /// </summary>
        private void dataGridViewWheelLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow? row = dataGridViewWheelLoads.Rows[e.RowIndex];
            if (row != null && row.Cells.Count > e.ColumnIndex)
            {
                DataGridViewCell? cell = row.Cells[e.ColumnIndex];
                if (cell != null && cell is not DataGridViewComboBoxCell && dataGridViewWheelLoads.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
                {
                    dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
            }
        }

        /// <summary>
        /// Removes the combo handler from the reused editing control so subscriptions don't pile up
        /// across edits.
        /// </summary>
        private void dataGridViewWheelLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewWheelLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                comboBox.SelectedIndexChanged -= ComboBoxSelectedIndexChangedWheelLoads;
            }
        }

        /// <summary>
        /// Adds the combo handler only while _processComboBoxSelectedIndexChanged is set.
        /// </summary>
        private void dataGridViewWheelLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }
            if (dataGridViewWheelLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                // Wrapping the method in new EventHandler makes a delegate equal to the method
                // group, so the -= in CellLeave still removes it.
                comboBox.SelectedIndexChanged += new EventHandler(ComboBoxSelectedIndexChangedWheelLoads); 
            }
        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and plain Delete route to the wheel load helpers; Ctrl+Delete does
        /// nothing.
        /// </summary>
        private void dataGridViewWheelLoads_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardWheelLoads();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardWheelLoads();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteWheelLoads();
            }
        }

        /// <summary>
        /// Unlike the deck grid, no old value is saved before OnLinkCellContentClick runs.
        /// </summary>
        private void dataGridViewWheelLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewWheelLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn && e.RowIndex != -1)
            {
                DataGridViewCell? cell = dataGridViewWheelLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
                OnLinkCellContentClick(cell);
            }
        }

        /// <summary>
        /// Only format errors produce a message.
        /// </summary>
        private void dataGridViewWheelLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewWheelLoads, e);
            }
        }

        /// <summary>
        /// Header tooltips only; they are cleared on leave.
        /// </summary>
        private void dataGridViewWheelLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewWheelLoads.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewWheelLoads, dataGridViewWheelLoads.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewWheelLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewWheelLoads, "");
        }

        /// <summary>
        /// Same rule as the deck grid: the cell is written only for a non-null selection of the
        /// same type and different text.
        /// </summary>
        private void ComboBoxSelectedIndexChangedWheelLoads(object sender, EventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }

            DataGridViewCell? cell = dataGridViewWheelLoads.CurrentCell;
            if (cell == null)
            {
                return;
            }

            if (dataGridViewWheelLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox &&
                comboBox.SelectedValue != null &&
                cell.Value?.GetType() == comboBox.SelectedValue.GetType() &&
                cell.Value.ToString() != comboBox.SelectedValue.ToString())
            {
                cell.Value = comboBox.SelectedValue;
            }
        }

        #endregion

        #region Point Load Event Handlers

        /// <summary>
        /// Recomputes point load cell enabling on current cell change only while the view is
        /// sorted.
        /// </summary>
        private void dataGridViewPointLoads_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_pointLoadsDataView != null && _pointLoadsDataView.Sort != "")
            {
                UpdatePointLoadsGridCellsEnablingDisabling();
            }
        }

        /// <summary>
        /// Every add recomputes the whole grid.
        /// </summary>
        private void dataGridViewPointLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdatePointLoadsGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Unlike the wheel and crane grids, this grid keeps no old value and calls the multi-edit
        /// helper whatever the number of selected conditions. It also passes every row of the
        /// view's table.
        /// </summary>
        private void dataGridViewPointLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged)
            {
                return;
            }
            if (e.RowIndex < 0 || dataGridViewPointLoads.Rows.Count - 1 < e.RowIndex)
            {
                return;
            }
            if (e.ColumnIndex < 0 || dataGridViewPointLoads.Rows[e.RowIndex].Cells.Count - 1 < e.ColumnIndex)
            {
                return;
            }

            DataGridViewCell? dataGridViewCell = dataGridViewPointLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (dataGridViewCell?.OwningColumn != null && dataGridViewCell.OwningRow != null)
            {
                DataRowView? rowView = (DataRowView?)dataGridViewCell.OwningRow.DataBoundItem;
                DataRow? dataRow = rowView?.Row;
                if (dataRow != null)
                {
                    // The `as` cast yields null for rows that are not PointLoadProxy, and those
                    // skip the copy below but still reach the enabling update.
                    PointLoadProxy? pointLoadProxy = dataRow as PointLoadProxy;
                    if(pointLoadProxy != null && pointLoadProxy.LoadObject != null) {
                        CLoadObject loadObject = pointLoadProxy.LoadObject;
                        // Special logic to ensure that the values entered by user are properly transfered to the Load Object assigned in the Proxy Class
                        List<CLoadCondition> LoadingConditionsSelected = new();
                        GetSelectedLoadingConditionsForSelectedRowsAndCells(LoadingConditionsSelected);

                        // The helper runs before the four fields below are copied. During that
                        // call, the load object still holds the values it had before this copy,
                        // while the proxy already holds the user's entry.
                        MultiEditOfHeavyUnitLoads.CheckIfUpdatePointLoadsForMultiSelectedLoadConditions(dataGridViewCell, pointLoadProxy, loadObject, LoadingConditionsSelected, _pointLoadsDataView.Table!.Rows);

                        // Copies mass and the three centre-of-gravity coordinates from the proxy
                        // row to the load object it wraps. Without this the entry stays in the
                        // proxy only.
                        loadObject.mMass = pointLoadProxy.mMass;
                        loadObject.mXcog = pointLoadProxy.mXcog;
                        loadObject.mYcog = pointLoadProxy.mYcog;
                        loadObject.mZcog = pointLoadProxy.mZcog;
                    }
                }
                // Runs for any bound or unbound owning row once the column and row exist,
                // including rows without a proxy.
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewCell.OwningRow);
            }
        }

        private void dataGridViewPointLoads_SelectionChanged(object sender, EventArgs e)
        {
            UpdatePointLoadsButtons();
        }

        /// <summary>
        /// Editing starts with all text selected.
        /// </summary>
        private void dataGridViewPointLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewPointLoads.CurrentCell != null)
            {
                dataGridViewPointLoads.BeginEdit(true);
            }
        }

        /// <summary>
        /// EditOnEnter for combo cells, EditOnKeystrokeOrF2 for others, as in the deck grid.
        /// </summary>
        private void dataGridViewPointLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewPointLoads.Rows.Count > e.RowIndex)
            {
                DataGridViewRow? row = dataGridViewPointLoads.Rows[e.RowIndex];
                if (row != null && row.Cells.Count > e.ColumnIndex)
                {
                    if (row.Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
                    {
                        if (dataGridViewPointLoads.EditMode != DataGridViewEditMode.EditOnEnter)
                        {
                            dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                        }
                    }
                    else
                    {
                        dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                    }
                }
            }
        }

        /// <summary>
        /// Keyboard entry into a non-combo cell resets to keystroke/F2 editing.
        /// </summary>
        private void dataGridViewPointLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow? row = dataGridViewPointLoads.Rows[e.RowIndex];
            if (row != null && row.Cells.Count > e.ColumnIndex)
            {
                DataGridViewCell? cell = row.Cells[e.ColumnIndex];
                if (cell != null && cell is not DataGridViewComboBoxCell && dataGridViewPointLoads.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
                {
                    dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
            }
        }

        /// <summary>
        /// Detaches the combo handler so the reused editor does not collect duplicate
        /// subscriptions.
        /// </summary>
        private void dataGridViewPointLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

            if (dataGridViewPointLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                comboBox.SelectedIndexChanged -= ComboBoxSelectedIndexChangedPointLoads;
            }
        }

        /// <summary>
        /// Attaches the combo handler only while the flag allows it.
        /// </summary>
        private void dataGridViewPointLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }
            if (dataGridViewPointLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox)
            {
                comboBox.SelectedIndexChanged += ComboBoxSelectedIndexChangedPointLoads; 
            }
        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and plain Delete route to the point load helpers.
        /// </summary>
        private void dataGridViewPointLoads_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardPointLoads();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardPointLoads();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeletePointLoads();
            }
        }

        /// <summary>
        /// Link cells in data rows go to OnLinkCellContentClick; no old value is saved.
        /// </summary>
        private void dataGridViewPointLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewPointLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn && e.RowIndex != -1)
            {
                DataGridViewCell? cell = dataGridViewPointLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
                OnLinkCellContentClick(cell);
            }
        }

        private void dataGridViewPointLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewPointLoads, e);
            }
        }

        private void dataGridViewPointLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewPointLoads.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewPointLoads, dataGridViewPointLoads.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewPointLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewPointLoads, "");
        }

        /// <summary>
        /// Writes a changed, same-type combo selection into the current cell at once.
        /// </summary>
        private void ComboBoxSelectedIndexChangedPointLoads(object sender, EventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }

            DataGridViewCell? cell = dataGridViewPointLoads.CurrentCell;
            if (cell == null)
            {
                return;
            }

            if (dataGridViewPointLoads.EditingControl is DataGridViewComboBoxEditingControl comboBox &&
                comboBox.SelectedValue != null &&
                cell.Value?.GetType() == comboBox.SelectedValue.GetType() &&
                cell.Value.ToString() != comboBox.SelectedValue.ToString())
            {
                cell.Value = comboBox.SelectedValue;
            }
        }

        #endregion

        #region Crane Load Event Handlers

        /// <summary>
        /// Crane cell enabling is recomputed on current cell change only while the view has a sort
        /// string.
        /// </summary>
        private void dataGridViewCraneLoads_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_craneLoadsDataView != null && _craneLoadsDataView.Sort != "")
            {
                UpdateCraneLoadsGridCellsEnablingDisabling();
            }
        }

        /// <summary>
        /// Every add recomputes the whole crane grid.
        /// </summary>
        private void dataGridViewCraneLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateCraneLoadsGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Saves the value from before the edit for the multi-edit helper, with DBNull turned into
        /// null.
        /// </summary>
        private void dataGridViewCraneLoads_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Store the old cell value in a class level variable
            _oldCraneLoadCellValue = dataGridViewCraneLoads[e.ColumnIndex, e.RowIndex].Value;
            if (_oldCraneLoadCellValue is DBNull)
            {
                _oldCraneLoadCellValue = null;
            }
        }

        /// <summary>
        /// Same guards and multi-edit rule as the wheel grid, needing more than one selected
        /// condition. In addition, NotifyCranesInViewForLoadCaseChanged runs after every change
        /// that passes the three guards. That includes single-condition edits and rows with no
        /// bound DataRow.
        /// </summary>
        private void dataGridViewCraneLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged)
            {
                return;
            }
            if (e.RowIndex < 0 || dataGridViewCraneLoads.Rows.Count - 1 < e.RowIndex)
            {
                return;
            }
            if (e.ColumnIndex < 0 || dataGridViewCraneLoads.Rows[e.RowIndex].Cells.Count - 1 < e.ColumnIndex)
            {
                return;
            }

            DataGridViewCell? dataGridViewCell = dataGridViewCraneLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataRowView? rowView = (DataRowView?)dataGridViewCell.OwningRow.DataBoundItem;
            DataRow? dataRow = rowView?.Row;
            if (dataRow != null)
            {
                string propertyName = dataGridViewCell.OwningColumn.DataPropertyName;
                List<CLoadCondition> LoadingConditionsSelected = new();
                // Get the list of loading conditions to update.
                GetSelectedLoadingConditionsForSelectedRowsAndCells(LoadingConditionsSelected);
                if (LoadingConditionsSelected.Count > 1)
                {
                    MultiEditOfCraneLoads.CheckIfUpdateCraneLoadsForMultiSelectedLoadConditions(dataGridViewCell, dataRow, propertyName, LoadingConditionsSelected, _oldCraneLoadCellValue);
                    UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewCell!.OwningRow);
                }
            }
            NotifyCranesInViewForLoadCaseChanged();
        }

        /// <summary>
        /// Besides refreshing the buttons, the grid selection is pushed to the crane view so both
        /// show the same cranes.
        /// </summary>
        private void dataGridViewCraneLoads_SelectionChanged(object sender, EventArgs e)
        {
            UpdateCraneLoadsButtons();
            UpdateCraneLoadsViewSelectionFromGrid();
        }

        /// <summary>
        /// Editing starts with all text selected.
        /// </summary>
        private void dataGridViewCraneLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewCraneLoads.CurrentCell != null)
            {
                dataGridViewCraneLoads.BeginEdit(true);
            }
        }

        /// <summary>
        /// Empty: the crane grid keeps whatever edit mode it was given, with no per-cell switching.
        /// </summary>
        private void dataGridViewCraneLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        { }

        private void dataGridViewCraneLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
        { }

        private void dataGridViewCraneLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
        { }

        /// <summary>
        /// The handler attached here is empty, so on this grid combo choices are not written early.
        /// </summary>
        private void dataGridViewCraneLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged)
            {
                return;
            }
            if (dataGridViewCraneLoads.EditingControl != null && dataGridViewCraneLoads.EditingControl is DataGridViewComboBoxEditingControl comboBoxEditingControl)
            {
                comboBoxEditingControl.SelectedIndexChanged += ComboBoxSelectedIndexChangedCraneLoads; 
            }
        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and plain Delete route to the crane load helpers.
        /// </summary>
        private void dataGridViewCraneLoads_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardCraneLoads();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardCraneLoads();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteCraneLoads();
            }
        }

        /// <summary>
        /// Empty: link cells in the crane grid trigger nothing here.
        /// </summary>
        private void dataGridViewCraneLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
        { }

        /// <summary>
        /// Only format errors produce a message.
        /// </summary>
        private void dataGridViewCraneLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewCraneLoads, e);
            }
        }

        /// <summary>
        /// Header tooltips only; cleared on leave.
        /// </summary>
        private void dataGridViewCraneLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewCraneLoads.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewCraneLoads, dataGridViewCraneLoads.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewCraneLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewCraneLoads, "");
        }

        /// <summary>
        /// Does nothing, so crane combo selections reach the cell only when the grid commits the
        /// edit.
        /// </summary>
        private void ComboBoxSelectedIndexChangedCraneLoads(object sender, EventArgs e)
        { }

        #endregion

        #region Acceleration Event Handlers

        /// <summary>
        /// The acceleration grid gets only keys, data errors, tooltips and selection here. It has
        /// no edit mode switching, combo handling or value change logic in this file.
        /// </summary>
        private void dataGridViewAccelerations_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardAccelerations();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardAccelerations();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteAccelerations();
            }
        }

        /// <summary>
        /// Only format errors are reported.
        /// </summary>
        private void dataGridViewAccelerations_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewAccelerations, e);
            }
        }

        /// <summary>
        /// Shows the column's tooltip while over a header cell.
        /// </summary>
        private void dataGridViewAccelerations_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewAccelerations.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewAccelerations, dataGridViewAccelerations.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewAccelerations_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewAccelerations, "");
        }

        /// <summary>
        /// Keeps the acceleration buttons in step with the current selection.
        /// </summary>
        private void dataGridViewAccelerations_SelectionChanged(object sender, EventArgs e)
        {
            UpdateAccelerationsButtons();
        }

        #endregion
    }
}
