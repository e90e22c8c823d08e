/*
 * Handles several toolbar and menu actions on a controller's load grids: pasting wheel loads and
 * point loads from the clipboard, copying point loads, creating, multi-editing, deleting and
 * re-sorting point loads, and creating crane loads. The two paste routines follow the same path.
 * First they work out how many clipboard rows overwrite existing grid rows and how many need new
 * rows. Next they collect matching loads in the other selected loading conditions, create and fill
 * the new rows, paste into the existing ones, and then repeat the paste on the matching loads.
 * Copy and paste share state through fields: copying stores _lastCopiedPointLoads and
 * _lastCopiedUpperLeftCell. Paste then uses these to map each new row to the load it came from and
 * to warn when the target column differs from the copied one. Creation and deletion are wrapped in
 * StopUpdate and ContinueUpdate calls, and they act on every loading condition selected alongside
 * the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using System.Windows.Forms;

/// <summary>
/// This is the definition of the Load Conds and Comp Loads controller class. This part of
/// the LoadCondAndCompLoadsCtrl contains the event handling for the Point Loads tab.
/// </summary>
public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
{
    #region Events load conditions and complex loads

    /// <summary>
    /// Handle copy and paste of wheel loads 
    /// </summary>
    private void PasteFromClipboardWheelLoads()
    {
        // apparently we have to do this...?
        this.dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnEnter;
        // Switching to EditOnEnter and ending the edit commits any value still being typed into a
        // cell, so the paste does not work against an uncommitted edit.
        this.dataGridViewWheelLoads.EndEdit();

        // The copy-paste manager is created once, on first use, and reused on later pastes.
        if (_wheelLoadsCopyPasteManager == null)
        {
            _wheelLoadsCopyPasteManager = new DataGridCopyPasteManager(this.dataGridViewWheelLoads);
        }

        DataGridCopyPasteManager dataGrid = _wheelLoadsCopyPasteManager;
        // Setting old wheel load cell value to null
        _oldWheelLoadCellValue = null;
        // The target row and column stay at -1 unless one of the selection cases below sets them;
        // at -1, the current-cell step after creating new rows is skipped.
        int rowIndex = -1;
        int colIndex = -1;

        // numberOfNewRows counts clipboard rows that need fresh wheel loads. numberOfRowsThatExist
        // counts selected grid rows overwritten in place, and it is only set in the complete-row
        // case.
        int numberOfNewRows = 0;
        int numberOfRowsThatExist = 0;
        // Get values to paste
        ArrayList pasteValues = new ArrayList();
        dataGrid.GetPasteValues(pasteValues);

        // Three cases size the paste. An empty grid turns every clipboard row into a new row. A
        // paste of complete rows fills the selected rows first and appends the rest. A paste of
        // cells starts at the upper-left selected cell.
        if (this.dataGridViewWheelLoads.Rows.Count <= 0)
        {
            numberOfNewRows = pasteValues.Count;
        }
        else if (dataGrid.NumberOfCompleteRowsToCopy > 0)
        {
            // We have selected complete rows in almost the same way as it is done in the Excel worksheet.
            int selectedRowCount = this.dataGridViewWheelLoads.SelectedRows.Count;
            if (selectedRowCount > 0)
            {
                // Example: 5 complete rows copied and 2 rows selected give 2 rows overwritten in
                // place and 3 new rows.
                numberOfRowsThatExist = Math.Min(selectedRowCount, dataGrid.NumberOfCompleteRowsToCopy);
                numberOfNewRows = dataGrid.NumberOfCompleteRowsToCopy - numberOfRowsThatExist;
                // Find input cell to select after import of data from clipboard
                int selectedRow = int.MaxValue;
                // The target is the lowest selected row index, because SelectedRows is not
                // guaranteed to be in index order.
                foreach (DataGridViewRow row in this.dataGridViewWheelLoads.SelectedRows)
                {
                    if (row.Index < selectedRow)
                    {
                        selectedRow = row.Index;
                    }
                }

                rowIndex = selectedRow;
                colIndex = this.FindFirstVisibleColumn(dataGridViewWheelLoads);
            }
            else
            {
                // With complete rows copied but no row selected, every copied row is appended, and
                // the target row is the current row count, which is just past the last existing
                // row.
                numberOfNewRows = dataGrid.NumberOfCompleteRowsToCopy;
                rowIndex = this.dataGridViewWheelLoads.Rows.Count;
                colIndex = this.FindFirstVisibleColumn(dataGridViewWheelLoads);
            }
        }
        else
        {
            DataGridViewCell currentCell = dataGrid.GetUpperLeftSelectedCell();
            if (currentCell != null)
            {
                // Rows beyond the end of the grid become new rows. For example, a grid with 10
                // rows, a target cell in row 8 and 5 clipboard values gives 5 - (10 - 8) = 3 new
                // rows. A negative result is clamped to 0 just below.
                numberOfNewRows = pasteValues.Count - (this.dataGridViewWheelLoads.Rows.Count - currentCell.RowIndex);
                rowIndex = currentCell.RowIndex;
                colIndex = currentCell.ColumnIndex;
                const string COLUMN_WARNING_CAPTION = "Pasting to different columns";
                const string COLUMN_WARNING_TEXT = "You are trying to paste to a different column, ({0}) than the last copied column({1}).\nDo you want to continue? The pasted values will overwrite the existing values in the selected cells.";
                if (numberOfNewRows < 0)
                    numberOfNewRows = 0;
                // The name comparison uses null-conditionals, so when nothing was copied in this
                // grid the copied column name is null and any target column triggers the question.
                if (currentCell.OwningColumn?.Name != _lastCopiedUpperLeftCell?.OwningColumn?.Name)
                {
                    // Display a warning that suggests the user might not want to paste into this column.
                    string oldColumn = _lastCopiedUpperLeftCell?.OwningColumn?.Name;
                    string newColumn = currentCell.OwningColumn?.Name;
                    string messageText = string.Format(COLUMN_WARNING_TEXT, newColumn, oldColumn);
                    var res = MessageBox.Show(messageText, COLUMN_WARNING_CAPTION,
                                              MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Question);
                    // Any answer other than Yes leaves the method before anything is created or
                    // pasted.
                    if (res != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
        }

        // These are the loading conditions that every new wheel load is created in. When more than
        // one is listed, the overwritten rows are also mirrored into them.
        List<CLoadCondition> loadCondsForTargetArea = new List<CLoadCondition>();
        GetSelectedLoadingConditionsForSelectedRowsAndCells(loadCondsForTargetArea);

        // These identity and link columns are never overwritten from the clipboard, so a pasted
        // row keeps its own keys and its own loading condition.
        List<string> excludedFields = new List<string>();
        excludedFields.Add("CLoadCondition_Id");
        excludedFields.Add("CWheelLoad_id");
        excludedFields.Add("CLoadCondition");

        // The dictionary maps an offset within the overwritten block to the wheel loads in other
        // loading conditions that match the grid row at that offset. It is built before the paste,
        // because pasting changes the values that the matching relies on.
        Dictionary<int, List<CWheelLoadRow>> multiEditRowDict = null;
        if (loadCondsForTargetArea.Count > 1 && numberOfRowsThatExist > 0)
        {
            List<MultiEditWheelLoadDictionary> commonWheelLoads =
                MultiEditOfWheelLoads.GetCommonWheelLoadsForMultipleLoadingConditions(loadCondsForTargetArea);
            multiEditRowDict = new Dictionary<int, List<CWheelLoadRow>>();
            // Rows past the end of the grid are skipped by the break, so the dictionary can hold
            // fewer entries than numberOfRowsThatExist.
            for (int rowCnt = 0; rowCnt < numberOfRowsThatExist; rowCnt++)
            {
                int rowToCopy = rowIndex + rowCnt;
                if (rowToCopy >= dataGridViewWheelLoads.Rows.Count)
                {
                    break;
                }

                CWheelLoadRow selectedWheelLoad =
                    (dataGridViewWheelLoads.Rows[rowToCopy].DataBoundItem as DataRowView)?.Row as CWheelLoadRow;
                if (selectedWheelLoad != null)
                {
                    List<CWheelLoadRow> multiEditRows =
                        MultiEditOfWheelLoads.GetMatchingWheelLoadsInOtherLoadConditions(selectedWheelLoad,
                                                                                         commonWheelLoads,
                                                                                         _currentLoadCondition);
                    if (multiEditRows != null && multiEditRows.Count > 0)
                    {
                        multiEditRowDict[rowCnt] = multiEditRows;
                    }
                }
            }
        }

        // Old rows are the wheel loads recorded at copy time. The offset that follows is the
        // number of copied rows that land on existing rows, so new row 0 takes clipboard row
        // offset. For example, 5 copied rows with 3 new rows give an offset of 2.
        int numberOfOldRows = 0;
        if (_lastCopiedWheelLoads != null)
        {
            numberOfOldRows = _lastCopiedWheelLoads.Count;
        }

        // Identify where the pasted objects will match the copied ones
        int partialMatchingOffset = numberOfOldRows - numberOfNewRows;

        // Paste Wheel Loads to new rows.
        if (numberOfNewRows > 0)
        {
            // New rows are created only when copied wheel loads were recorded. A plain-text
            // clipboard with nothing recorded leaves the new-row count unused here.
            if (_lastCopiedWheelLoads?.Count > 0)
            {
                // Each selected loading condition gets its own set of new rows, so 3 new rows with
                // 2 conditions create 6 wheel loads.
                foreach (CLoadCondition loadCondition in loadCondsForTargetArea)
                {
                    for (int rowCnt = 0; rowCnt < numberOfNewRows; rowCnt++)
                    {
                        if (loadCondition != null)
                        {
                            CWheelLoadRow newRow = MultiEditOfWheelLoads.CreateWheelLoad(loadCondition,
                                                                        _ctrl.RuleCategory,
                                                                        this. MelvenixRv5Command);
                            // When only one condition is targeted and no existing rows are
                            // overwritten, the new rows are not filled here. They are filled by
                            // the general PasteDataFromClipboard call further down.
                            if (loadCondsForTargetArea.Count > 1 || numberOfRowsThatExist > 0)
                            {
                                dataGrid.PasteDataFromClipboardToNewRow(rowCnt + partialMatchingOffset, newRow,
                                                                        excludedFields);
                            }

                            // The copied-row index is range-checked here, since fewer wheel loads
                            // can have been copied than new rows are pasted.
                            if (rowCnt + partialMatchingOffset >= 0 &&
                                rowCnt + partialMatchingOffset < _lastCopiedWheelLoads.Count)
                            {
                                MultiEditOfWheelLoads.CopyLoadApplicationAreaForWheelLoads(_lastCopiedWheelLoads[rowCnt + partialMatchingOffset],
                                                                     newRow,
                                                                     this._ctrl.Ship.CompAndLoads.DataSet);
                            }
                        }
                    }
                }

                // The filter is refreshed only when several conditions are targeted.
                if (loadCondsForTargetArea.Count > 1)
                {
                    UpdateWheelLoadsFilter();
                }
            }

            // The bounds check runs after the rows are created, so a target row that was just past
            // the end is selected once it exists.
            if (rowIndex >= 0 && colIndex >= 0 && rowIndex < dataGridViewWheelLoads.Rows.Count)
            {
                dataGridViewWheelLoads.CurrentCell = dataGridViewWheelLoads.Rows[rowIndex].Cells[colIndex];
            }
        }

        // When some rows are overwritten and others are new, each existing row gets its clipboard
        // row by offset. Otherwise, the manager's own paste writes from the current selection.
        if (numberOfRowsThatExist > 0 && numberOfNewRows > 0)
        {
            for (int rowCnt = 0; rowCnt < numberOfRowsThatExist; rowCnt++)
            {
                int rowToCopy = rowIndex + rowCnt;
                if (rowToCopy >= dataGridViewWheelLoads.Rows.Count)
                {
                    break;
                }

                CWheelLoadRow existingRow =
                    (dataGridViewWheelLoads.Rows[rowToCopy].DataBoundItem as DataRowView)?.Row as CWheelLoadRow;
                if (existingRow != null)
                {
                    dataGrid.PasteDataFromClipboardToNewRow(rowCnt, existingRow, excludedFields);
                }
            }
        }
        else
        {
            dataGrid.PasteDataFromClipboard();
        }

        // The same clipboard row that went into grid row rowIndex + key is pasted into each
        // matching load in the other conditions, skipping rows that have been deleted or detached
        // in the meantime.
        if (multiEditRowDict != null)
        {
            foreach (KeyValuePair<int, List<CWheelLoadRow>> pair in multiEditRowDict)
            {
                int rowToCopy = pair.Key;
                foreach (CWheelLoadRow multiEditRow in pair.Value)
                {
                    if (multiEditRow.RowState != DataRowState.Deleted &&
                        multiEditRow.RowState != DataRowState.Detached)
                    {
                        dataGrid.PasteDataFromClipboardToNewRow(rowToCopy, multiEditRow, excludedFields);
                    }
                }
            }
        }

        // Update wheel load application of copied data appropriately after paste function
        for (int rowCnt = 0; rowCnt < partialMatchingOffset; rowCnt++)
        {
            // The loop runs once for each copied row that landed on an existing row; when the
            // offset is zero or negative it does not run. Each such grid row then receives the
            // load application area of the wheel load copied at the same position.
            CWheelLoadRow copiedRow = _lastCopiedWheelLoads?[rowCnt];
            if (copiedRow != null)
            {
                CWheelLoadRow pastedRow =
                    (dataGridViewWheelLoads.Rows[rowCnt + rowIndex]?.DataBoundItem as DataRowView)?.Row as CWheelLoadRow;
                MultiEditOfWheelLoads.CopyLoadApplicationAreaForWheelLoads(copiedRow, pastedRow, _ctrl.Ship.CompAndLoads.DataSet);
            }
        }

        // Disable cells depending on ship settings
        this.UpdateWheelLoadsGridCellsEnablingDisabling();

        // Notify the controller that data for save have been changed.
        _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
    }

    #endregion Wheel Loads

    #region Events Point Loads

    private void toolStripPLCreateStandard_Click(Object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Nothing happens unless a current loading condition is set. The new load is selected only
    /// when it was created in that current condition.
    /// </summary>
    private void toolStripPLCreateNew_Click(Object sender, EventArgs e)
    {
        if (_currentLoadCondition != null)
        {
            // StopUpdate and ContinueUpdate are called as a pair around the creation, and
            // ContinueUpdate runs even when no load was returned.
            StopUpdate();

            PointLoadProxy newLoad = CreatePointLoadForAllSelectedLoadingConditions();
            if (newLoad != null)
            {
                SetCurrentPointLoad(newLoad);
                SelectPointLoad(newLoad);
            }

            ContinueUpdate();
        }
    }

    /// <summary>
    /// Create new point load for each selected loading condition. 
    /// Returns new point load that belong to the current loading condition (if it was selected).
    /// </summary>
    /// <returns></returns>
    private PointLoadProxy CreatePointLoadForAllSelectedLoadingConditions()
    {
        // Point loads are created in every selected loading condition, not only in the current
        // one.
        List<CLoadCondition> loadConditions = new List<CLoadCondition>();
        GetSelectedLoadingConditionsForSelectedRowsAndCells(loadConditions);

        PointLoadProxy pointLoadForCurrentLoadingCondition = null;
        var dataSet = this._ctrl.Ship.CompAndLoads.DataSet;
        // The mass is computed once, before the loop, so every new load across the conditions gets
        // the same value.
        double newMass = MultiEditOfHeavyUnitLoads.GetHighestUniqueMassForNewDefaultLoad(loadConditions, dataSet);
        foreach (CLoadCondition loadCondition in loadConditions)
        {
            if (loadCondition != null)
            {
                PointLoadProxy newLoad = MultiEditOfHeavyUnitLoads.CreateHeavyUnitPointLoad(loadCondition, this._pointLoadsDataView, this._ctrl.Ship.CompAndLoads.DataSet);
                newLoad.mMass = newMass;
                // The current condition is matched by id. If it is not among the selected
                // conditions, the method returns null and the caller selects nothing.
                if (loadCondition.CLoadCondition_Id == this._currentLoadCondition?.CLoadCondition_Id)
                {
                    pointLoadForCurrentLoadingCondition = newLoad;
                }
            }
        }

        // The filter is refreshed once, after all loads exist.
        UpdatePointLoadsFilter();
        return pointLoadForCurrentLoadingCondition;
    }

    private void toolStripPLEdit_Click(Object sender, EventArgs e)
    {
        EditPointLoads();
    }

    private void toolStripMenuItemPLEdit_Click(Object sender, EventArgs e)
    {
        EditPointLoads();
    }

    /// <summary>
    /// Multi-editing runs only when cells are selected in more than one grid row; with a single
    /// row, this method does nothing.
    /// </summary>
    private void EditPointLoads()
    {
        var multiEditRows = new List<DataGridViewRow>();
        GetPointLoadDataGridViewRowsWhereCellsSelected(multiEditRows);

        if (multiEditRows.Count > 1)
        {
            // Combo-box change handling is switched off during the dialog and switched back on at
            // the end, whether the dialog returns OK or not.
            this._processComboBoxSelectedIndexChanged = false;
            this.dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridViewPointLoads.EndEdit();

            List<CLoadCondition> loadConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadConditions);

            var pointLoadsDataRows = _pointLoadsDataView.Table.Rows;

            // Matching heavy-unit loads in the other conditions are collected before the dialog
            // changes any values, so they can be brought in line afterwards.
            var commonHeavyUnitLoads =
                MultiEditOfHeavyUnitLoads.GetCommonHeavyUnitLoadsForMultipleLoadingConditions(loadConditions, this._currentLoadCondition, pointLoadsDataRows);

            IHeavyUnitLoadSupportPoints heavyUnitLoadSupportPointsDialog = this._ctrl.HeavyUnitLoadSupportPointsDialog;
            EditCompartmentLoadPropertiesDlg editDialog;
            PointLoadProxy currentRowPointLoadProxy = this.GetCurrentPointLoad();
            string footPrint = "";
            bool noCrossSectionElement = string.IsNullOrEmpty(currentRowPointLoadProxy.mFootPrint) ||
                                         currentRowPointLoadProxy.mFootPrint.Contains("Eq") ||
                                         currentRowPointLoadProxy.mFootPrint == "<none>";

            // The support-points dialog is initialised from the current row's load object, after
            // the proxy's name (only when it is not empty) and its centre of gravity have been
            // written back into that object.
            CompAndLoadsDS.CLoadObject objectToInitiateDialogWith = currentRowPointLoadProxy.LoadObject;
            if (!string.IsNullOrEmpty(currentRowPointLoadProxy.mName))
            {
                objectToInitiateDialogWith.mName = currentRowPointLoadProxy.mName;
            }

            objectToInitiateDialogWith.mXcog = currentRowPointLoadProxy.mXcog;
            objectToInitiateDialogWith.mYcog = currentRowPointLoadProxy.mYcog;
            objectToInitiateDialogWith.mZcog = currentRowPointLoadProxy.mZcog;
            heavyUnitLoadSupportPointsDialog.InitialiseDialog(
                this._ctrl, objectToInitiateDialogWith, footPrint, noCrossSectionElement);

            var compartmentElementId = 110;
            string compartmentName = null;
            CsisModel.Enums.ConditionTypeEnum operation = CsisModel.Enums.ConditionTypeEnum.PointLoad;
            editDialog = new EditCompartmentLoadPropertiesDlg(compartmentElementId, compartmentName, operation, null);
            editDialog.SetDataGridViewRows(multiEditRows);
            // Nothing is written back unless the dialog returns OK.
            if (editDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only properties listed as updated are written from each proxy to its load
                // object, so values that differ between rows and were left alone keep their own
                // values.
                List<string> differingProperties = editDialog.GetUpdatedProperties();

                foreach (var multiEditRow in multiEditRows)
                {
                    if (multiEditRow?.DataBoundItem is DataRowView rowView && rowView.Row != null &&
                        rowView.Row.RowState != DataRowState.Deleted && rowView.Row.RowState != DataRowState.Detached)
                    {
                        PointLoadProxy pointLoadProxy = (PointLoadProxy)rowView.Row;
                        string accelerationId = pointLoadProxy.mAcceleration;
                        // An acceleration is written to the load object's assembly id only when
                        // the acceleration is set and is not the "<varying>" placeholder.
                        if (differingProperties.Contains("mAcceleration") && !string.IsNullOrEmpty(accelerationId) && accelerationId != "<varying>" &&
                            pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mAssemblyId = accelerationId;
                        }

                        if (differingProperties.Contains("mMass") && pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mMass = pointLoadProxy.mMass;
                        }

                        if (differingProperties.Contains("mXcog") && pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mXcog = pointLoadProxy.mXcog;
                        }

                        if (differingProperties.Contains("mYcog") && pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mYcog = pointLoadProxy.mYcog;
                        }

                        if (differingProperties.Contains("mZcog") && pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mZcog = pointLoadProxy.mZcog;
                        }

                        // The footprint chosen in the grid is stored as the load object's name.
                        if (differingProperties.Contains("mFootPrint") && pointLoadProxy.LoadObject != null)
                        {
                            pointLoadProxy.LoadObject.mName = pointLoadProxy.mFootPrint;
                        }

                        // Each edited row's load object is aligned by the support-points dialog.
                        // This is done once per row, after all of that row's fields are written.
                        heavyUnitLoadSupportPointsDialog.AlignMultiEditLoadObjects(
                            _ctrl.Ship.CompAndLoads.DataSet, pointLoadProxy.LoadObject, null);
                    }
                }

                this.UpdatePointLoadsGridCellsEnablingDisabling();
                this.UpdateLoadCondGridCellsEnablingDisabling();
                var dataSet = _ctrl.Ship.CompAndLoads.DataSet;
                // The common loads collected before the dialog are updated from the edited rows,
                // carrying the changes into the other loading conditions.
                MultiEditOfHeavyUnitLoads.UpdateCommonHeavyUnitLoadsAfterUseOfEditDialog(
                    commonHeavyUnitLoads, dataSet, _ctrl.HeavyUnitLoadSupportPointsDialog, differingProperties, pointLoadsDataRows);
            }

            this._processComboBoxSelectedIndexChanged = true;
        }
    }

    private void toolStripPLDelete_Click(Object sender, EventArgs e)
    {
        DeletePointLoads();
    }

    private void DeletePointLoads()
    {
        var shipData = this._ctrl.Ship.ShipData.DataSet;
        // Deletion is skipped when the control is read-only or when either the ship data set or
        // the loads data set is missing.
        if (_isReadOnly || shipData == null)
        {
            return;
        }

        if (this._ctrl.Ship.CompAndLoads.DataSet == null)
        {
            return;
        }

        List<PointLoadProxy> selectedLoadsToDelete = new List<PointLoadProxy>();
        GetSelectedPointLoads(selectedLoadsToDelete);

        if (selectedLoadsToDelete.Count > 0)
        {
            List<CLoadCondition> loadConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadConditions);

            var pointLoadsDataRows = _pointLoadsDataView.Table.Rows;

            // This call can shrink the list, so the count is tested again before anything is
            // deleted.
            MultiEditOfHeavyUnitLoads.CheckIfDeletePointLoadsForMultiSelectedLoadConditions(selectedLoadsToDelete, loadConditions, pointLoadsDataRows);

            if (selectedLoadsToDelete.Count > 0)
            {
                // The deletions are wrapped in a single StopUpdate and ContinueUpdate pair,
                // followed by one change notification.
                this.StopUpdate();
                foreach (var deletedLoad in selectedLoadsToDelete)
                {
                    DeletePointLoad(deletedLoad);
                }

                ContinueUpdate();

                // Notify the controller that data for save have been changed.
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
            }
        }
    }

    private void toolStripPLResetSorting_Click(Object sender, EventArgs e)
    {
        ResetSortingPointLoads();
    }

    private void ResetSortingPointLoads()
    {
        // Before the data view has been created, resetting the sort does nothing.
        if (this._pointLoadsDataView != null)
        {
            this._pointLoadsDataView.Sort = "";
        }
    }

    private void toolStripMenuItemPLCopyToClipboard_Click(Object sender, EventArgs e)
    {
        CopyToClipboardPointLoads();
    }

    private void CopyToClipboardPointLoads()
    {
        // apparently we have to do this...?
        this.dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnEnter;
        // Ending the edit first makes sure a value still being typed is included in the copied
        // data.
        this.dataGridViewPointLoads.EndEdit();

        if (_pointLoadsCopyPasteManager == null)
        {
            _pointLoadsCopyPasteManager = new DataGridCopyPasteManager(this.dataGridViewPointLoads);
        }

        DataGridCopyPasteManager dataGrid = _pointLoadsCopyPasteManager;
        // The copied point loads and the upper-left cell are recorded here, and the next paste
        // reads them. The paste uses them to map each new row to its source load and to compare
        // the target column with this one.
        dataGrid.CopyDataToClipboard();
        UpdatePointLoadsButtons();
        _lastCopiedPointLoads = new List<PointLoadProxy>();
        GetSelectedPointLoads(_lastCopiedPointLoads);

        _lastCopiedUpperLeftCell = dataGrid.GetUpperLeftSelectedCell();
    }

    private void toolStripMenuItemPLPasteFromClipboard_Click(Object sender, EventArgs e)
    {
        PasteFromClipboardPointLoads();
    }

    private void PasteFromClipboardPointLoads()
    {
        // apparently we have to do this...?
        this.dataGridViewPointLoads.EditMode = DataGridViewEditMode.EditOnEnter;
        // Committing the pending edit also applies here before the paste is sized.
        this.dataGridViewPointLoads.EndEdit();

        if (_pointLoadsCopyPasteManager == null)
        {
            _pointLoadsCopyPasteManager = new DataGridCopyPasteManager(this.dataGridViewPointLoads);
        }

        DataGridCopyPasteManager dataGrid = _pointLoadsCopyPasteManager;

        int rowIndex = -1;
        int colIndex = -1;

        int numberOfNewRows = 0;
        int numberOfRowsThatExist = 0;
        //Get values to paste
        ArrayList pasteValues = new ArrayList();
        dataGrid.GetPasteValues(pasteValues);

        // Unlike the wheel-load paste, the loading conditions are read before sizing. The same
        // list drives creation, mirroring and the acceleration and footprint pass at the end.
        List<CLoadCondition> loadConditions = new List<CLoadCondition>();
        GetSelectedLoadingConditionsForSelectedRowsAndCells(loadConditions);

        // The sizing cases match those of the wheel-load paste. An empty grid turns every value
        // into a new row, complete rows fill the selected rows first and append the rest, and a
        // cell paste counts the rows that run past the end.
        if (this.dataGridViewPointLoads.Rows.Count <= 0)
        {
            numberOfNewRows = pasteValues.Count;
        }
        else if (dataGrid.NumberOfCompleteRowsToCopy > 0)
        {
            //We have selected complete rows in almost the same way as it is done in the Excel worksheet.
            int selectedRowCount = this.dataGridViewPointLoads.SelectedRows.Count;
            if (selectedRowCount > 0)
            {
                numberOfRowsThatExist = Math.Min(selectedRowCount, dataGrid.NumberOfCompleteRowsToCopy);
                numberOfNewRows = dataGrid.NumberOfCompleteRowsToCopy - numberOfRowsThatExist;
                //Find input cell to select after import of data from clipboard
                int selectedRow = int.MaxValue;
                foreach (DataGridViewRow row in this.dataGridViewPointLoads.SelectedRows)
                {
                    if (row.Index < selectedRow) selectedRow = row.Index;
                }
                rowIndex = selectedRow;
                colIndex = this.FindFirstVisibleColumn(dataGridViewPointLoads);
            }
            else
            {
                numberOfNewRows = dataGrid.NumberOfCompleteRowsToCopy;
                rowIndex = this.dataGridViewPointLoads.Rows.Count;
                colIndex = this.FindFirstVisibleColumn(dataGridViewPointLoads);
            }
        }
        else
        {
            DataGridViewCell currentCell = dataGrid.GetUpperLeftSelectedCell();
            if (currentCell != null)
            {
                // Example: a grid with 4 rows, a target cell in row 3 and 3 values give 3 - (4 -
                // 3) = 2 new rows.
                numberOfNewRows = pasteValues.Count - (this.dataGridViewPointLoads.Rows.Count - currentCell.RowIndex);
                rowIndex = currentCell.RowIndex;
                colIndex = currentCell.ColumnIndex;
                if (numberOfNewRows < 0)
                    numberOfNewRows = 0;
                if (currentCell.OwningColumn?.Name != _lastCopiedUpperLeftCell?.OwningColumn?.Name)
                {
                    // Display a warning that suggests the user might not want to paste into this column.
                    const string COLUMN_WARNING_TEXT =
                        "You are trying to paste to a different column, ({0}) than the last copied column({1}).\nDo you want to continue? The pasted values will overwrite the existing values in the selected cells.";
                    const string COLUMN_WARNING_CAPTION = "Pasting to different columns";
                    string oldColumn = _lastCopiedUpperLeftCell?.OwningColumn?.Name;
                    string newColumn = currentCell.OwningColumn?.Name;
                    string messageText = string.Format(COLUMN_WARNING_TEXT, newColumn, oldColumn);
                    DialogResult result = MessageBox.Show(messageText, COLUMN_WARNING_CAPTION,
                                                         MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Question);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
        }

        // The condition link and the load-object link are kept out of the paste, so each row stays
        // attached to its own condition and load object.
        List<string> excludedFields = new List<string>();
        excludedFields.Add("CLoadCondition_Id");
        excludedFields.Add("LoadObject_Id");

        Dictionary<int, List<PointLoadProxy>> multiEditRowDict = null;
        // Matching point loads in the other conditions are collected by offset before any value
        // changes, just as in the wheel-load paste.
        if (loadConditions.Count > 1 && numberOfRowsThatExist > 0)
        {
            var pointLoadsDataRows = _pointLoadsDataView.Table.Rows;

            List<MultiEditHeavyUnitLoadDictionary> commonHeavyUnitLoads =
                MultiEditOfHeavyUnitLoads.GetCommonHeavyUnitLoadsForMultipleLoadingConditions(
                    loadConditions, this._currentLoadCondition, pointLoadsDataRows);
            multiEditRowDict = new Dictionary<int, List<PointLoadProxy>>();
            for (int rowCnt = 0; rowCnt < numberOfRowsThatExist; rowCnt++)
            {
                int rowToCopy = rowIndex + rowCnt;
                if (rowToCopy >= dataGridViewPointLoads.Rows.Count)
                {
                    break;
                }

                PointLoadProxy selectedPointLoad = (dataGridViewPointLoads.Rows[rowToCopy].DataBoundItem as DataRowView)?.Row as PointLoadProxy;
                if (selectedPointLoad != null)
                {
                    var multiEditRows = MultiEditOfHeavyUnitLoads.GetMatchingPointLoadsInOtherLoadConditions(
                        selectedPointLoad, commonHeavyUnitLoads, pointLoadsDataRows);
                    if (multiEditRows != null && multiEditRows.Count > 0)
                    {
                        multiEditRowDict[rowCnt] = multiEditRows;
                    }
                }
            }
        }

        // Paste Point Loads to new rows.
        if (numberOfNewRows > 0)
        {
            if (_lastCopiedPointLoads?.Count > 0)
            {
                // The offset counts copied loads that land on existing rows. With 4 copied loads
                // and 1 new row, the new row maps to copied load 3.
                int partialMatchingOffset = _lastCopiedPointLoads.Count - numberOfNewRows;
                foreach (CLoadCondition loadCondition in loadConditions)
                {
                    for (int rowCnt = 0; rowCnt < numberOfNewRows; rowCnt++)
                    {
                        if (loadCondition != null)
                        {
                            PointLoadProxy newRow = MultiEditOfHeavyUnitLoads.CreateHeavyUnitPointLoad(
                                loadCondition, _pointLoadsDataView, _ctrl.Ship.CompAndLoads.DataSet);
                            // Single-condition pastes with no overwritten rows leave the clipboard
                            // values to the general paste below.
                            if (loadConditions.Count > 1 || numberOfRowsThatExist > 0)
                            {
                                dataGrid.PasteDataFromClipboardToNewRow(rowCnt + partialMatchingOffset, newRow,
                                                                        excludedFields);
                            }

                            // Update new Point Load with data from copied load
                            if (_lastCopiedPointLoads != null &&
                                _lastCopiedPointLoads.Count > rowCnt + partialMatchingOffset &&
                                rowCnt + partialMatchingOffset >= 0)
                            {
                                PointLoadProxy copiedLoad = _lastCopiedPointLoads[rowCnt + partialMatchingOffset];
                                if (copiedLoad != null)
                                {
                                    _ctrl.HeavyUnitLoadSupportPointsDialog?.CopySupportsFromOldToNewLoadObject(
                                        _ctrl.Ship.CompAndLoads.DataSet, _currentLoadCondition, copiedLoad.LoadObject,
                                        newRow.LoadObject);

                                    // Copy simple data from copied load
                                    if (!copiedLoad.LoadObject.IsmNameNull())
                                    {
                                        newRow.mName = copiedLoad.LoadObject.mName;
                                    }

                                    // Footprint and acceleration are copied without a null check.
                                    // Name, mass and centre of gravity are copied only when the
                                    // source load object holds a value, so null fields keep the
                                    // defaults of the newly created load.
                                    newRow.mFootPrint = copiedLoad.mFootPrint;
                                    newRow.mAcceleration = copiedLoad.mAcceleration;
                                    if (!copiedLoad.LoadObject.IsmMassNull())
                                    {
                                        newRow.LoadObject.mMass = copiedLoad.LoadObject.mMass;
                                    }

                                    if (!copiedLoad.LoadObject.IsmXcogNull())
                                    {
                                        newRow.LoadObject.mXcog = copiedLoad.LoadObject.mXcog;
                                    }

                                    if (!copiedLoad.LoadObject.IsmYcogNull())
                                    {
                                        newRow.LoadObject.mYcog = copiedLoad.LoadObject.mYcog;
                                    }

                                    if (!copiedLoad.LoadObject.IsmZcogNull())
                                    {
                                        newRow.LoadObject.mZcog = copiedLoad.LoadObject.mZcog;
                                    }
                                }
                            }
                        }
                    }
                }

                // The filter is refreshed only when several conditions are targeted.
                if (loadConditions.Count > 1)
                {
                    UpdatePointLoadsFilter();
                }
            }

            // The target cell is set after the rows are created, so an index just past the
            // previous end can now be selected.
            if (rowIndex >= 0 && colIndex >= 0 && rowIndex < dataGridViewPointLoads.Rows.Count)
            {
                dataGridViewPointLoads.CurrentCell = dataGridViewPointLoads.Rows[rowIndex].Cells[colIndex];
            }
        }

        // Paste data from clipboard
        if (numberOfRowsThatExist > 0 && numberOfNewRows > 0)
        {
            // Each overwritten row receives the clipboard row at the same offset. The manager's
            // general paste handles every other case.
            for (int rowCnt = 0; rowCnt < numberOfRowsThatExist; rowCnt++)
            {
                int rowToCopy = rowIndex + rowCnt;
                if (rowToCopy >= dataGridViewPointLoads.Rows.Count)
                {
                    break;
                }

                PointLoadProxy existingRow =
                    (dataGridViewPointLoads.Rows[rowToCopy].DataBoundItem as DataRowView)?.Row as PointLoadProxy;
                if (existingRow != null)
                {
                    dataGrid.PasteDataFromClipboardToNewRow(rowCnt, existingRow, excludedFields);
                }
            }
        }
        else
        {
            dataGrid.PasteDataFromClipboard();
        }

        // Matching loads in the other conditions receive the same clipboard row as their grid row,
        // and deleted or detached rows are skipped.
        if (multiEditRowDict != null)
        {
            foreach (KeyValuePair<int, List<PointLoadProxy>> pair in multiEditRowDict)
            {
                int rowToCopy = pair.Key;
                foreach (PointLoadProxy multiEditRow in pair.Value)
                {
                    if (multiEditRow.RowState != DataRowState.Deleted &&
                        multiEditRow.RowState != DataRowState.Detached)
                    {
                        dataGrid.PasteDataFromClipboardToNewRow(rowToCopy, multiEditRow, excludedFields);
                    }
                }
            }
        }

        // Check if copy should be done to all selected point loads
        bool copyAcceleration = false;
        // The acceleration and footprint columns need more than copied cell text. If any selected
        // cell is in one of them, the linked data of the copied loads is also carried over.
        bool copyFootPrintAndHeavyUnitLoad = false;
        foreach (DataGridViewCell cell in this.dataGridViewPointLoads.SelectedCells)
        {
            if (cell != null && cell.OwningColumn != null)
            {
                if (cell.OwningColumn.Name == "colPLAccelerationLink")
                {
                    copyAcceleration = true;
                }

                if (cell.OwningColumn.Name == "colPLFootPrintDescription")
                {
                    copyFootPrintAndHeavyUnitLoad = true;
                }
            }
        }

        // This pass covers only the rows overwritten in place, which number pasteValues.Count
        // minus numberOfNewRows. It needs the loads recorded at copy time.
        if (numberOfNewRows < pasteValues.Count && _lastCopiedPointLoads != null &&
            (copyAcceleration || copyFootPrintAndHeavyUnitLoad))
        {
            for (int rowCnt = 0; rowCnt < pasteValues.Count - numberOfNewRows; rowCnt++)
            {
                PointLoadProxy pointLoad = null;
                PointLoadProxy copiedPointLoad = null;
                // Grid row rowIndex + rowCnt is paired with the copied load at position rowCnt,
                // and either one is left null when it is out of range.
                if (this.dataGridViewPointLoads.RowCount > rowIndex + rowCnt)
                {
                    DataGridViewRow rowView = this.dataGridViewPointLoads.Rows[rowIndex + rowCnt];
                    if (rowView != null)
                    {
                        if (rowView.DataBoundItem is DataRowView loadRowView && loadRowView.Row != null)
                        {
                            pointLoad = (PointLoadProxy)loadRowView.Row;
                        }
                    }
                }

                if (_lastCopiedPointLoads.Count > rowCnt)
                {
                    copiedPointLoad = _lastCopiedPointLoads[rowCnt];
                }

                foreach (CLoadCondition loadCondition in loadConditions)
                {
                    // With several conditions, pointLoad is replaced in each iteration by the
                    // matching load that the lookup returns for that condition.
                    if (loadConditions.Count > 1)
                    {
                        pointLoad = MultiEditOfHeavyUnitLoads.GetSimilarPointLoadForLoadingCondition(
                            loadCondition.CLoadCondition_Id, pointLoad, _pointLoadsDataView.Table.Rows);
                    }

                    // A load is never copied onto itself, which happens when the paste target is
                    // the copied row.
                    if (pointLoad != null && copiedPointLoad != null && pointLoad != copiedPointLoad)
                    {
                        if (copyFootPrintAndHeavyUnitLoad)
                        {
                            _ctrl.HeavyUnitLoadSupportPointsDialog?.CopySupportsFromOldToNewLoadObject(
                                _ctrl.Ship.CompAndLoads.DataSet, loadCondition, copiedPointLoad.LoadObject,
                                pointLoad.LoadObject);
                            // The supports and the name are copied together, so the footprint
                            // description shown in the grid matches the copied support points.
                            pointLoad.mName = copiedPointLoad.mName;
                            if (loadConditions.Count > 1)
                            {
                                IHeavyUnitLoadSupportPoints supportPointsDialog = _ctrl.HeavyUnitLoadSupportPointsDialog;
                                var pointLoadsDataRows = _pointLoadsDataView.Table.Rows;
                                // With several conditions, the copied load's support points are
                                // also spread to the corresponding loads in the other conditions.
                                MultiEditOfHeavyUnitLoads.CopyLoadPointsFromDialogToOtherLoadConditions(
                                    _currentLoadCondition, copiedPointLoad, pointLoadsDataRows, loadConditions,
                                    supportPointsDialog, _ctrl.Ship.CompAndLoads.DataSet);
                            }
                        }

                        // The acceleration is copied independently of the footprint, and only when
                        // an acceleration column cell was selected.
                        if (copyAcceleration)
                        {
                            pointLoad.mAcceleration = copiedPointLoad.mAcceleration;
                        }
                    }
                }
            }
        }

        // Cell enabling is refreshed for both the point-load grid and the load-condition grid,
        // because pasted values can change which cells are editable.
        UpdatePointLoadsGridCellsEnablingDisabling();
        UpdateLoadCondGridCellsEnablingDisabling();
    }

    #endregion Point Loads

    #region Events Crane Loads

    private void toolStripCraneCreateStandard_Click(Object sender, EventArgs e)
    {
    }

    /// <summary>
    /// As with point loads, a crane load is created only when a current loading condition exists,
    /// and it is selected only when one is returned for that condition.
    /// </summary>
    private void toolStripCraneCreateNew_Click(Object sender, EventArgs e)
    {
        if (_currentLoadCondition != null)
        {
            // StopUpdate and ContinueUpdate are called as a pair around creation, and
            // ContinueUpdate runs whatever the result.
            StopUpdate();

            CompAndLoadsDS.CCraneLoadsRow newLoad = CreateCraneLoadForAllSelectedLoadingConditions();
            if (newLoad != null)
            {
                SetCurrentCraneLoad(newLoad);
                SelectCraneLoad(newLoad);
            }

            ContinueUpdate();
        }
    }

    #endregion Events Crane Loads
}
