/*
 * Links the loading-condition, compartment-load and other load grids to the typed DataRows bound
 * to their rows, and sets each cell's editable, disabled or read-only state. Lookup helpers scan a
 * grid for the row whose DataRowView.Row is a given data row. Selection helpers fill
 * caller-supplied lists with selected rows or CLoadCondition objects. SetCurrentLoadingCondition
 * keeps _currentLoadCondition and _ctrl.CurrentLoadCondition in step with the grid.
 * SetDisableRules puts DataGridColumnDisableManager objects in column Tags; the
 * Update...EnablingDisabling methods then read those managers for every row and pass the resulting
 * column lists to EnableCell, and all of them do nothing while _updateCellEnabling is false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Data;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    #region LoadCondAndCompLoadsCtrl

    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Internal Methods
        /// <summary>
        /// Adds the grid row bound to dynamicPressure to the selection without clearing rows that
        /// are already selected; a null argument or a row not in the grid changes nothing.
        /// </summary>
        protected void SelectDynamicPressure(CDynamicSeaPressureRow dynamicPressure)
        {
            if (dynamicPressure == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetDynamicPressureDataGridViewRow(dynamicPressure);

            if (dataGridViewRow != null)
            {
                dataGridViewRow.Selected = true;
            }
        }

        /// <summary>
        /// Makes the matching row current by moving the current cell to its first cell; a row with
        /// no cells is left alone.
        /// </summary>
        protected void SetCurrentDynamicPressure(CDynamicSeaPressureRow dynamicPressure)
        {
            if (dynamicPressure == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetDynamicPressureDataGridViewRow(dynamicPressure);

            if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
            {
                dataGridViewDynamicSeaPressure.CurrentCell = dataGridViewRow.Cells[0];
            }
        }

        /// <summary>
        /// Linear scan that compares each row's bound DataRow with dynamicPressure by reference and
        /// returns the first match, or null. A DataBoundItem that is not a DataRowView makes the
        /// cast throw.
        /// </summary>
        private DataGridViewRow GetDynamicPressureDataGridViewRow(CDynamicSeaPressureRow dynamicPressure)
        {
            if (dynamicPressure == null)
            {
                return null;
            }

            DataGridViewRow dataGridViewRow = null;

            // The loop condition also checks for a match, so the scan stops at the first hit.
            for (int i = 0; i < dataGridViewDynamicSeaPressure.Rows.Count && dataGridViewRow == null; i++)
            {
                DataGridViewRow loadingConditionRow = dataGridViewDynamicSeaPressure.Rows[i];

                if (loadingConditionRow != null &&
                    loadingConditionRow.DataBoundItem != null &&
                    ((DataRowView)loadingConditionRow.DataBoundItem).Row == dynamicPressure)
                {
                    dataGridViewRow = loadingConditionRow;
                }
            }
            return dataGridViewRow;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Appends the Selected rows of the loading-condition grid to the caller's list, and falls
        /// back to the current row when none is selected. The count test covers the whole list, so
        /// entries the caller added beforehand also block the fallback.
        /// </summary>
        protected void GetSelectedLoadingConditionDataGridViewRows(List<DataGridViewRow> dataGridViewRows)
        {
            if (dataGridViewRows == null)
            {
                return;
            }

            try
            {
                foreach (DataGridViewRow row in this.dataGridViewLoadingConditions.Rows)
                {
                    if (row != null && row.Selected)
                    {
                        dataGridViewRows.Add(row);
                    }
                }

                if (dataGridViewRows.Count < 1 &&
                    this.dataGridViewLoadingConditions.CurrentRow != null)
                { // means that the current row is not "selected" e.g. on Check Load Control Form
                    // Example: a cell is current but no full row is selected, so the list ends up
                    // with just that current row.
                    dataGridViewRows.Add(this.dataGridViewLoadingConditions.CurrentRow);
                }
            }
            catch
            {
                // On any exception the list is emptied, including entries the caller passed in, so
                // the caller never works on a partial set.
                dataGridViewRows.Clear();
            }
        }

        /// <summary>
        /// Adds a row when at least one of its cells is selected, not read-only, and not in an
        /// ignored column. Unless includeNonMultiEditableAlso is true, columns whose manager has
        /// IsMultiEditable false are ignored. Columns without a manager are never ignored.
        /// </summary>
        protected void GetLoadingConditionDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows, bool includeNonMultiEditableAlso = false)
        {
            if (selectedRows == null)
            {
                return;
            }

            List<DataGridViewColumn> columnsToIgnore = new List<DataGridViewColumn>();
            if (!includeNonMultiEditableAlso)
            {
                foreach (DataGridViewColumn col in dataGridViewLoadingConditions.Columns)
                {
                    DataGridColumnDisableManager dataGridColumnDisableManager = col.Tag as DataGridColumnDisableManager;
                    if (dataGridColumnDisableManager != null)
                    {
                        if (!dataGridColumnDisableManager.IsMultiEditable)
                        {
                            columnsToIgnore.Add(col);
                        }
                    }
                }
            }
            foreach (DataGridViewRow row in dataGridViewLoadingConditions.Rows)
            {
                if (row != null)
                {
                    bool isSelected = false;
                    // The loop stops at the first counted cell that is selected. Unselected cells
                    // keep isSelected false, so any one selected qualifying cell is enough.
                    for (int i = 0; i < row.Cells.Count && !isSelected; i++)
                    {
                        DataGridViewCell cell = row.Cells[i];

                        // Cells that EnableCell has disabled or made read-only have ReadOnly set,
                        // so selecting them does not count the row.
                        if (cell != null && !cell.ReadOnly && !columnsToIgnore.Contains(cell.OwningColumn))
                        {
                            isSelected = cell.Selected;
                        }
                    }

                    if (isSelected)
                    {
                        selectedRows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the rows from GetSelectedLoadingConditionDataGridViewRows into their bound
        /// CLoadCondition objects and appends them. No RowState check is made here, unlike
        /// GetCurrentLoadingCondition.
        /// </summary>
        protected void GetSelectedLoadingConditions(List<CLoadCondition> selectedLoadingConditions)
        {
            if (selectedLoadingConditions == null)
            {
                return;
            }

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

            GetSelectedLoadingConditionDataGridViewRows(selectedRows);

            foreach (DataGridViewRow row in selectedRows)
            {
                if (row?.DataBoundItem != null)
                {
                    DataRowView drv = (DataRowView)row.DataBoundItem;
                    if (drv != null && drv.Row != null)
                    {
                        CLoadCondition loadCondition = (CLoadCondition)drv.Row;
                        selectedLoadingConditions.Add(loadCondition);
                    }
                }
            }
        }

        /// <summary>
        /// Merges whole-row selection with cell selection. Row-selected conditions come first, then
        /// conditions of rows with a selected editable cell that are not already in the list.
        /// Example: row A is selected and rows A and B each have a selected cell, giving [A, B].
        /// </summary>
        protected void GetSelectedLoadingConditionsForSelectedRowsAndCells(List<CLoadCondition> selectedLoadingConditions)
        {
            if (selectedLoadingConditions == null)
            {
                return;
            }

            GetSelectedLoadingConditions(selectedLoadingConditions);

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

            // Passing true counts selected cells in non-multi-editable columns as well.
            GetLoadingConditionDataGridViewRowsWhereCellsSelected(selectedRows, true);

            foreach (DataGridViewRow row in selectedRows)
            {
                if (row != null)
                {
                    DataRowView drv;
                    // Any exception while reading the bound item is treated as an unbound row,
                    // which is then skipped.
                    try
                    { drv = row.DataBoundItem as DataRowView; }
                    catch
                    { drv = null; }

                    if (drv != null && drv.Row != null)
                    {
                        CLoadCondition loadCondition = (CLoadCondition)drv.Row;
                        if (!selectedLoadingConditions.Contains(loadCondition))
                        {
                            selectedLoadingConditions.Add(loadCondition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the CLoadCondition bound to the grid's current row, or null when there is no
        /// current row, no bound row, or the row is Deleted or Detached.
        /// </summary>
        protected CLoadCondition GetCurrentLoadingCondition()
        {
            if (this.dataGridViewLoadingConditions.CurrentRow == null)
            {
                return null;
            }

            CLoadCondition loadingCondition = null;

            DataRowView drv = 
                (DataRowView)this.dataGridViewLoadingConditions.CurrentRow.DataBoundItem;

            // Deleted and Detached rows are filtered out because reading current column values of
            // a deleted DataRow throws in ADO.NET.
            if (drv != null && drv.Row != null &&
                 drv.Row.RowState != DataRowState.Deleted &&
                 drv.Row.RowState != DataRowState.Detached)
            {
                loadingCondition = (CLoadCondition)drv.Row;
            }
            
            return loadingCondition;
        }

        /// <summary>
        /// Adds the grid row of loadingCondition to the selection; other selected rows stay
        /// selected.
        /// </summary>
        protected void SelectLoadingCondition(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetLoadingConditionDataGridViewRow(loadingCondition);

            if (dataGridViewRow != null)
            {
                dataGridViewRow.Selected = true;
            }
        }

        /// <summary>
        /// Moves the grid's current cell to the condition's first cell, then records the condition
        /// in this control and in _ctrl. The fields are updated even when the condition has no row
        /// in the grid.
        /// </summary>
        protected void SetCurrentLoadingCondition(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return;
            }

            DataGridViewRow dataGridViewRow = GetLoadingConditionDataGridViewRow(loadingCondition);

            if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
            {
                this.dataGridViewLoadingConditions.CurrentCell = dataGridViewRow.Cells[0];
            }

            // This field is what the compartment-load enabling rules below read. Grid events
            // raised by the CurrentCell assignment above run before it changes.
            _currentLoadCondition = loadingCondition;

            if (_ctrl != null)
            {
                _ctrl.CurrentLoadCondition = loadingCondition;
            }
        }

        /// <summary>
        /// Looks up the condition by its OID in the ship's CLoadConditionTable and hands it to the
        /// overload above; an unknown id changes nothing.
        /// </summary>
        protected void SetCurrentLoadingCondition(string loadingConditionId)
        {
            CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
            {
                return;
            }

            CLoadCondition loadCondition = 
                LoadConditionDSF.GetLoadConditionByOID(
                compAndLoadsDS.CLoadConditionTable, loadingConditionId);

            if (loadCondition != null)
            {
                SetCurrentLoadingCondition(loadCondition);
            }
        }

        /// <summary>
        /// Sets the current cell only when it belongs to the loading-condition grid, so a cell from
        /// another grid or a removed row is ignored.
        /// </summary>
        private void SetCurrentLoadingConditionCell(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            bool cellFoundInDataGridView = false;

            // The Contains test runs in the iterator, after the empty body, and before loop is
            // incremented. Example with 3 rows and the cell in row 2: rows 0 and 1 give false, row
            // 2 gives true and loop becomes 3, so the condition ends the loop. With 0 rows nothing
            // is checked and the flag stays false.
            for (int loop = 0;
                     loop < this.dataGridViewLoadingConditions.Rows.Count && 
                     !cellFoundInDataGridView;
                     cellFoundInDataGridView =
                     this.dataGridViewLoadingConditions.Rows[loop].Cells.Contains(cell), loop++)
            {
            }

            if (cellFoundInDataGridView)
            {
                this.dataGridViewLoadingConditions.CurrentCell = cell;
            }
        }

        /// <summary>
        /// Appends every bound loading-condition row that is neither Deleted nor Detached, in grid
        /// order; unbound rows such as a new-row placeholder are skipped.
        /// </summary>
        public void GetAllLoadingConditionsInGrid(List<DataRow> loadingConditions)
        {
            if (loadingConditions == null)
            {
                return;
            }

            foreach (DataGridViewRow row in this.dataGridViewLoadingConditions.Rows)
            {
                if (row != null)
                {
                    DataRowView drv = (DataRowView)row.DataBoundItem;

                    if (drv != null && drv.Row != null &&
                         drv.Row.RowState != DataRowState.Deleted &&
                         drv.Row.RowState != DataRowState.Detached)
                    {
                        loadingConditions.Add(drv.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Same reference-equality scan as GetDynamicPressureDataGridViewRow, run on the
        /// loading-condition grid.
        /// </summary>
        private DataGridViewRow GetLoadingConditionDataGridViewRow(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return null;
            }

            DataGridViewRow dataGridViewRow = null;

            for (int i = 0; i < dataGridViewLoadingConditions.Rows.Count && dataGridViewRow == null; i++)
            {
                DataGridViewRow loadingConditionRow = dataGridViewLoadingConditions.Rows[i];

                if (loadingConditionRow != null &&
                    loadingConditionRow.DataBoundItem != null &&
                    ((DataRowView)loadingConditionRow.DataBoundItem).Row == loadingCondition)
                {
                    dataGridViewRow = loadingConditionRow;
                }
            }
            return dataGridViewRow;
        }
        #endregion

        /// <summary>
        /// Static form of GetCurrentLoadingCondition for any grid row: returns null for a null,
        /// unbound, Deleted or Detached row.
        /// </summary>
        protected static CLoadCondition GetLoadingConditionDataRow(DataGridViewRow dataGridViewRow)
        {
            if (dataGridViewRow == null)
            {
                return null;
            }

            CLoadCondition loadingCondition = null;

            DataRowView drv = (DataRowView)dataGridViewRow.DataBoundItem;
            if (drv != null && drv.Row != null &&
                 drv.Row.RowState != DataRowState.Deleted &&
                 drv.Row.RowState != DataRowState.Detached)
            {
                loadingCondition = (CLoadCondition)drv.Row;
            }

            return loadingCondition;
        }

        /// <summary>
        /// Applies one of three states to a cell. Enable clears ReadOnly and restores normal
        /// colours. Disable makes the cell read-only and paints text and selection in the
        /// background colour, so the value is hidden. ReadOnly keeps the value visible but grey and
        /// not editable. Hidden columns are skipped. A column marked ReadOnly is never enabled, but
        /// it can still be disabled or shown read-only.
        /// </summary>
        protected void EnableCell(DataGridViewCell cell, EnableCode enableCode)
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            if (cell == null)
            {
                return;
            }

            if (!cell.OwningColumn.Visible)
            {
                return;
            }

            if (cell.OwningColumn.ReadOnly && enableCode == EnableCode.Enable)
            {
                return;
            }

            switch (enableCode)
            {
                case EnableCode.Enable:
                    // Base colours come from the compartment-loads grid's default style, whichever
                    // grid owns the cell, and the column's own style then replaces them.
                    Color backgroundColor = dataGridViewCompartmentLoads.DefaultCellStyle.BackColor;
                    Color foreColor = dataGridViewCompartmentLoads.DefaultCellStyle.ForeColor;
                    Color selectionBackColor = dataGridViewCompartmentLoads.DefaultCellStyle.SelectionBackColor;
                    Color selectionForeColor = dataGridViewCompartmentLoads.DefaultCellStyle.SelectionForeColor;

                    DataGridViewColumn dataGridViewColumn = cell.OwningColumn;

                    // Color is a struct, so each of these tests is true whenever the column has a
                    // DefaultCellStyle object, not only when a colour was set.
                    if (dataGridViewColumn.DefaultCellStyle?.BackColor != null)
                    {
                        backgroundColor = dataGridViewColumn.DefaultCellStyle.BackColor;
                    }

                    if (dataGridViewColumn.DefaultCellStyle?.ForeColor != null)
                    {
                        foreColor = dataGridViewColumn.DefaultCellStyle.ForeColor;
                    }

                    if (dataGridViewColumn.DefaultCellStyle?.SelectionBackColor != null)
                    {
                        selectionBackColor = dataGridViewColumn.DefaultCellStyle.SelectionBackColor;
                    }

                    if (dataGridViewColumn.DefaultCellStyle?.SelectionForeColor != null)
                    {
                        selectionForeColor = dataGridViewColumn.DefaultCellStyle.SelectionForeColor;
                    }

                    // In the load-type column the background shows the colour of the matching
                    // entry in the current tank-plan view case. The cast expects the cell to hold
                    // a CompLoadTypeEnum value.
                    if (cell.OwningColumn.Name == "colLoadType" && _ctrl.CurrentTankplanViewCase != null)
                    {
                        CompLoadTypeEnum type = (CompLoadTypeEnum)cell.Value;
                        backgroundColor =
                            _ctrl.CurrentTankplanViewCase.ViewCaseEntries[_ctrl.CurrentTankplanViewCase.FindIndex(type)].Pen.Color;
                    }

                    cell.ReadOnly = false;
                    cell.Style.BackColor = backgroundColor;
                    cell.Style.ForeColor = foreColor;
                    cell.Style.SelectionBackColor = selectionBackColor;
                    cell.Style.SelectionForeColor = selectionForeColor;
                    // Check-box, link and button cells get zero padding here, which undoes the
                    // large top padding set by Disable.
                    if (cell is DataGridViewCheckBoxCell || cell is DataGridViewLinkCell || cell is DataGridViewButtonCell)
                    {
                        Padding padding = new Padding(0, 0, 0, 0);
                        cell.Style.Padding = padding;
                    }
                    break;
                case EnableCode.Disable:
                    {
                        cell.ReadOnly = true;
                        // Back and fore colours are the same, and so are both selection colours,
                        // so the content cannot be read whether or not the cell is selected.
                        cell.Style.BackColor = Color.FromArgb(238, 238, 238);
                        cell.Style.ForeColor = Color.FromArgb(238, 238, 238);
                        cell.Style.SelectionBackColor = Color.LightSteelBlue;
                        cell.Style.SelectionForeColor = Color.LightSteelBlue;
                        if (cell is DataGridViewCheckBoxCell || cell is DataGridViewLinkCell || cell is DataGridViewButtonCell)
                        {
                            // A 300-pixel top padding pushes the check box, link or button glyph
                            // out of the visible cell area.
                            Padding padding = new Padding(0, 300, 0, 0);
                            cell.Style.Padding = padding;
                        }
                        break;
                    }
                case EnableCode.ReadOnly:
                    cell.ReadOnly = true;
                    cell.Style.BackColor = Color.FromArgb(238, 238, 238);
                    cell.Style.ForeColor = SystemColors.ControlDarkDark;
                    cell.Style.SelectionBackColor = Color.LightSteelBlue;
                    cell.Style.SelectionForeColor = Color.White;
                    if (cell is DataGridViewCheckBoxCell || cell is DataGridViewLinkCell || cell is DataGridViewButtonCell)
                    {
                        Padding padding = new Padding(0, 0, 0, 0);
                        cell.Style.Padding = padding;
                    }
                    break;
            }
        }

        /// <summary>
        /// Works out one row's cell states in three steps. Each column's manager adds column names
        /// to the disable, enable and read-only lists according to the row's value for that column.
        /// Grid-specific rules then edit those lists. Finally the cells are applied: disable beats
        /// read-only, read-only beats enable, and a last pass re-enables any column named in the
        /// enable list.
        /// </summary>
        protected void UpdateDataGridViewRowCellsEnablingDisabling(DataGridViewRow dataGridViewRow)
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            if (dataGridViewRow?.DataBoundItem == null)
            {
                return;
            }

            DataRowView drv = (DataRowView)dataGridViewRow.DataBoundItem;
            if (drv?.Row == null)
            {
                return;
            }

            List<string> columnsToDisable = new List<string>();
            List<string> columnsToEnable = new List<string>();
            List<string> columnsToEnableMechanism = new List<string>();

            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                // A column Tag must be null or a DataGridColumnDisableManager; any other object
                // makes this cast throw.
                DataGridColumnDisableManager dataGridColumnDisableManager = (DataGridColumnDisableManager)cell.OwningColumn.Tag;

                if (dataGridColumnDisableManager != null && drv.Row != null)
                {
                    String dataPropertyName = cell.OwningColumn.DataPropertyName;
                    // Managers are asked only for columns bound to a field that exists in the
                    // row's table, and they are passed that field's value.
                    if (dataPropertyName != "" && drv.Row.Table.Columns.Contains(dataPropertyName))
                    {
                        if (!drv.Row.IsNull(dataPropertyName))
                        {
                            dataGridColumnDisableManager.GetDisableColumns(drv.Row[dataPropertyName],
                                                                           columnsToDisable);
                            dataGridColumnDisableManager.GetEnableColumns(drv.Row[dataPropertyName],
                                                                          columnsToEnable);
                            dataGridColumnDisableManager.GetReadOnlyColumns(drv.Row[dataPropertyName],
                                                                          columnsToEnableMechanism);
                        }
                        else
                        {
                            // A DBNull field value is passed to the managers as an empty string.
                            dataGridColumnDisableManager.GetDisableColumns("", columnsToDisable);
                            dataGridColumnDisableManager.GetEnableColumns("", columnsToEnable);
                            dataGridColumnDisableManager.GetReadOnlyColumns("", columnsToEnableMechanism);
                        }
                    }
                    else if (cell.OwningColumn.Name == colRefPointCalculationUsed.Name)
                    {
                        // colRefPointCalculationUsed is not handled as a bound field here, so its
                        // displayed cell value is used, and only when that value is a boxed int;
                        // it can only add columns to disable.
                        object tmpValue = cell.Value;
                        if (tmpValue != null && tmpValue is int)
                        {
                            dataGridColumnDisableManager.GetDisableColumns(tmpValue, columnsToDisable);
                        }
                    }
                }
            }

            // Compartment-load rows also depend on the current load condition's analysis type; a
            // null mAnalysisType counts as 0. These rules are skipped when no usable current
            // condition is set.
            if (dataGridViewRow.DataGridView.Name == "dataGridViewCompartmentLoads" && _ctrl != null 
            && _currentLoadCondition != null && _currentLoadCondition.RowState != DataRowState.Detached && _currentLoadCondition.RowState != DataRowState.Deleted)
             {
                bool isSimpleIGc = _ctrl.ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded;
                int analysisType = _currentLoadCondition.IsmAnalysisTypeNull() ? 0 : _currentLoadCondition.mAnalysisType;
                if(isSimpleIGc)
                {
                // When IGC loads are included, the listed analysis types always disable filling
                // height. For the other types, filling height keeps what the managers decided,
                // with one exception below.
                switch (analysisType)
                    {   case 0:
                        case 1:
                        case 5:
                        case 4:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            columnsToDisable.Add("colFillingHeight");
                            break;
                        default:
                            DataGridViewCell compartmentTypeCell = dataGridViewRow.Cells["colCompartmentType"];
                            // The compartment type is read as an integer and matched against codes
                            // 24 and 16; DBNull or a missing value counts as no match.
                            bool isVoidTank = (compartmentTypeCell?.Value != null &&
                                            compartmentTypeCell.Value != DBNull.Value &&
                                            (Convert.ToInt32(compartmentTypeCell.Value) == 24 || Convert.ToInt32(compartmentTypeCell.Value) == 16));

                            bool isWallSideVoidLoad = drv.Row.Table.Columns.Contains("mCompLoadType") && !drv.Row.IsNull("mCompLoadType") &&
                                                  (Int32)drv.Row["mCompLoadType"] == (int)CompLoadTypeEnum.WallSideVoid;

                            // For such a compartment with a WallSideVoid load, filling height is
                            // removed from the disable and read-only lists, so the first apply
                            // pass enables it.
                            if (isVoidTank && isWallSideVoidLoad)
                            {
                                columnsToDisable.Remove(colFillingHeight.Name);
                                columnsToEnableMechanism.Remove(colFillingHeight.Name);
                            }
                            break;
                    }
                }
                // These analysis types disable the reference-point columns whether or not IGC
                // loads are included.
                if(analysisType == 6 || analysisType == 1|| analysisType == 5 || analysisType == 16 )
                {
                    columnsToDisable.AddRange(new[] { colRefPointCalculationUsed.Name,
                                                              colReferencePointX.Name,
                                                              colReferencePointY.Name,
                                                              colReferencePointZ.Name });
                }
            }

            if (dataGridViewRow.DataGridView.Name == "dataGridViewLoadingConditions")
            {
                // For CSR combination carriers, a loading condition with loading type 1 or
                // BallastEmpty disables its density-type cell.
                if (_ctrl?.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsCSRCombinationCarrier &&
                    drv.Row.Table.Columns.Contains("mLoadingType") && !drv.Row.IsNull("mLoadingType"))
                {
                    int loadingType = (int)drv.Row["mLoadingType"];
                    if (loadingType == 1 || loadingType == (int)LoadingTypeEnum.BallastEmpty)
                    {
                        columnsToDisable.Add(colDensityType.Name);
                    }
                }
            }

            if (dataGridViewRow.DataGridView.Name == "dataGridViewCompartmentLoads")
            {
                // For CSR combination carriers, any non-liquid compartment load moves both
                // pressure-valve-setting columns from the enable list to the disable list. This
                // keeps the final re-enable pass from turning them back on. The Contains checks
                // add each name only once.
                if (_ctrl?.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier == true && 
                drv.Row.Table.Columns.Contains("mCompLoadType") && !drv.Row.IsNull("mCompLoadType") &&
                    (int)drv.Row["mCompLoadType"] != (int)CompLoadTypeEnum.Liquid)
                {
                    columnsToEnable.Remove("colPressureValveSetting");
                    columnsToEnable.Remove("colPressureValveSettingAlt2");
                    if (!columnsToDisable.Contains("colPressureValveSetting"))
                    {
                        columnsToDisable.Add("colPressureValveSetting");
                    }
                    if (!columnsToDisable.Contains("colPressureValveSettingAlt2"))
                    {
                        columnsToDisable.Add("colPressureValveSettingAlt2");
                    }
                }
            }


            // First pass: every cell gets exactly one state, by list precedence; a cell in no list
            // is enabled.
            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                if (columnsToDisable.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.Disable);
                }
                else if (columnsToEnableMechanism.Contains(cell.OwningColumn.Name))
                {
                    EnableCell(cell, EnableCode.ReadOnly);
                }
                else
                {
                    EnableCell(cell, EnableCode.Enable);
                }
            }
            // Second pass: columns in the enable list are enabled even when they were also in the
            // disable or read-only list. EnableCell still leaves hidden and column-level read-only
            // cells as they are.
            if (columnsToEnable.Count > 0)
            {
                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                {
                    if (columnsToEnable.Contains(cell.OwningColumn.Name))
                    {
                        EnableCell(cell, EnableCode.Enable);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the row rules to every loading-condition row; rows without a bound DataRowView
        /// are skipped inside the row method.
        /// </summary>
        protected void UpdateLoadCondGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow
                in this.dataGridViewLoadingConditions.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        /// <summary>
        /// After the per-row pass, a current condition whose loading type is PressurePipeTest
        /// disables the second pressure-valve-setting column in every compartment-load row. This
        /// overrides whatever the row rules chose for that column.
        /// </summary>
        protected void UpdateCompLoadGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow
                in this.dataGridViewCompartmentLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }


            if (_currentLoadCondition != null && _currentLoadCondition.RowState != DataRowState.Detached && _currentLoadCondition.RowState != DataRowState.Deleted)
            {
                //not null, isLoadCondition
                if (!_currentLoadCondition?.IsmLoadingTypeNull() == true)
                {
                    if (_currentLoadCondition?.mLoadingType == (int)LoadingTypeEnum.PressurePipeTest && dataGridViewCompartmentLoads.Columns.Contains("colPressureValveSettingAlt2"))
                {
                    foreach (DataGridViewRow dataGridViewRow in this.dataGridViewCompartmentLoads.Rows)
                    {
                        DataGridViewCell pressureValveSettingInps2Distribution
                                                   = dataGridViewRow.Cells[this.colPressureValveSettingAlt2.Name];
                        // Only visible cells are disabled here; EnableCell would skip cells in
                        // hidden columns anyway.
                        if (pressureValveSettingInps2Distribution.Visible)
                            EnableCell(pressureValveSettingInps2Distribution, EnableCode.Disable);

                    }
                }
                }

            }
        }

        /// <summary>
        /// The hatch-cover, container, deck, wheel, point, crane and dynamic-pressure grids only
        /// run the generic per-row pass, so their cell states come solely from their column
        /// managers.
        /// </summary>
        protected void UpdateHatchCoverLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewHatchCoverLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdateContOnDeckLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewContOnDeckLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdateDeckLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewDeckLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdateWheelLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewWheelLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdatePointLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewPointLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdateCraneLoadsGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewCraneLoads.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        protected void UpdateDynamicSeaPressureGridCellsEnablingDisabling()
        {
            if (!_updateCellEnabling)
            {
                return;
            }
            foreach (DataGridViewRow dataGridViewRow in this.dataGridViewDynamicSeaPressure.Rows)
            {
                UpdateDataGridViewRowCellsEnablingDisabling(dataGridViewRow);
            }
        }

        /// <summary>
        /// Builds the column managers that the Update...EnablingDisabling methods read. It does
        /// nothing until the tool has been entered and _ctrl is set. Each call replaces the Tags of
        /// colName and colCompartment with new managers, so earlier rules on those two columns are
        /// dropped.
        /// </summary>
        protected virtual void SetDisableRules()
        {
            if (!_toolEntered)
            {
                return;
            }

            if (_ctrl == null)
            {
                return;
            }

            DataGridColumnDisableManager dataGridColumnDisableManager;
            if (colName != null)
            {
                dataGridColumnDisableManager = new DataGridColumnDisableManager();
                colName.Tag = dataGridColumnDisableManager;
                // A name column that is not multi-editable is ignored when rows are gathered from
                // selected cells, unless the caller asks to include such columns.
                dataGridColumnDisableManager.IsMultiEditable = false;
            }

            if (colCompartment != null)
            {
                dataGridColumnDisableManager = new DataGridColumnDisableManager();
                colCompartment.Tag = dataGridColumnDisableManager;
                // The compartment column's manager lists colCompartment itself as read-only for
                // the "<allValues>" entry.
                dataGridColumnDisableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colCompartment" });
            }

            // Adds rule-category-specific managers; a category without a case here keeps only the
            // name and compartment managers.
            switch (_ctrl.RuleCategory)
            {
                case CategoryEnum.CsrBulkCarrier:
                    SetDisableRulesCsrBulk();
                    break;
                case CategoryEnum.CsrTanker:
                    SetDisableRulesCsrTank();
                    break;
                case CategoryEnum.OldMelvenix1A1:
                    SetDisableRulesOldMelvenix1A1Rules();
                    break;
                case CategoryEnum.CsrSideShell:
                    SetDisableRulesCsrH();
                    break;
                case CategoryEnum.MelvenixRv5BulkCarrier:
                case CategoryEnum.MelvenixRv5Tanker:
                    SetDisableRulesGalreTo();
                    break;
                case CategoryEnum.ObbeBexHSLC:
                    SetDisableRulesObbeBexHSLC();
                    break;
                case CategoryEnum.ObbeBexRUNAV:
                    SetDisableRulesObbeBexRUNAV();
                    break;
            }
        }
    }
    #endregion
}
