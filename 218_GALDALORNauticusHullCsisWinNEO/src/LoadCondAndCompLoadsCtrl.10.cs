/*
 * Handles the toolbar and menu actions for the crane load, acceleration and dynamic sea pressure
 * grids: create, edit, delete, copy, paste, reset sorting and recalculate. Most actions first
 * collect the loading conditions that match the selected rows and cells, then apply the change to
 * each of those conditions. Bulk changes are wrapped in StopUpdate and ContinueUpdate, and views
 * are refreshed or notified afterwards. Crane load copy and paste share state between calls: a
 * cached copy-paste manager, the rows that were last copied and their upper-left cell. Several
 * protected virtual hooks for deleting, interpolating and factoring loads do nothing or very
 * little here, so subclasses can override them.
 */
namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;

public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase {

    /// <summary> Create crane load for all selected loading conditions </summary>
    private CCraneLoadsRow CreateCraneLoadForAllSelectedLoadingConditions() {
        // Stays null unless one of the selected loading conditions is the current one, so callers
        // get the new row that is visible in the current condition's grid.
        CCraneLoadsRow craneLoadThisLoad = null;
        List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
        GetSelectedLoadingConditionsForSelectedRowsAndCells(loadingConditions);
        CompAndLoadsDS compLoads = _ctrl.Ship.CompAndLoads.DataSet;
        // One x position is computed for all selected conditions before any rows are created, so
        // the new loads line up at the same position in every condition.
        double xPosToPutNewLoadAt = MultiEditOfCraneLoads.GetHighestUniquePositionForNewDefaultLoad(loadingConditions, compLoads);
        foreach (CLoadCondition loadingCondition in loadingConditions) {
            // Null entries in the selection are skipped rather than given a load.
            if (loadingCondition != null) {
                CCraneLoadsRow craneLoad =
                    MultiEditOfCraneLoads.CreateCraneLoad(loadingCondition, _ctrl.Ship.CompAndLoads.DataSet, _ctrl.ShipHM.MainDimensions);
                craneLoad.mXPos = xPosToPutNewLoadAt;
                if (loadingCondition.CLoadCondition_Id == _currentLoadCondition?.CLoadCondition_Id) {
                    craneLoadThisLoad = craneLoad;
                }
            }
        }
        // The filter is refreshed after all rows exist, so loads added to conditions other than
        // the current one are shown or hidden as the filter requires.
        UpdateCraneLoadsFilter();
        return craneLoadThisLoad;
    }

    private void toolStripCraneEdit_Click(object sender, System.EventArgs e) {
        EditCraneLoads();
    }

    private void toolStripMenuItemCraneEdit_Click(object sender, System.EventArgs e) {
        EditCraneLoads();
    }

    /// <summary>
    /// Multi-row edit only: with zero or one selected crane load row this method does nothing.
    /// </summary>
    private void EditCraneLoads() {
        List<DataGridViewRow> craneLoadsToLookAt = new List<DataGridViewRow>();
        GetCraneLoadDataGridViewRowsWhereCellsSelected(craneLoadsToLookAt);
        if (craneLoadsToLookAt.Count > 1) {
            // Switching the edit mode and calling EndEdit commits any cell still being edited, so
            // the dialog and the common-data snapshot see the committed values.
            dataGridViewCraneLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dataGridViewCraneLoads.EndEdit();
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadingConditions);
            // The set of loads shared across the selected conditions is captured before the dialog
            // opens, so the matching loads can be updated after the user changes values.
            List<MultiEditCraneLoadDictionary> commonData =
                MultiEditOfCraneLoads.GetCommonCraneLoadsForMultipleLoadingConditions(loadingConditions);
            EditCompartmentLoadPropertiesDlg dlg =
                new EditCompartmentLoadPropertiesDlg(110,
                null, ConditionTypeEnum.Design);
            dlg.SetDataGridViewRows(craneLoadsToLookAt);
            // The grid state, the load condition grid, the crane view and the loads in other
            // conditions are updated only when the dialog returns OK; Cancel leaves everything as
            // it was.
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                UpdateCraneLoadsGridCellsEnablingDisabling();
                UpdateLoadCondGridCellsEnablingDisabling();
                NotifyCranesInViewForLoadCaseChanged();
                CompAndLoadsDS compLoads = _ctrl.Ship.CompAndLoads.DataSet;
                MultiEditOfCraneLoads.UpdateCommonCraneLoadsAfterUseOfEditDialog(commonData, compLoads);
            }
        }
    }

    private void toolStripCraneDelete_Click(object sender, System.EventArgs e) {
        DeleteCraneLoads();
    }

    private void DeleteCraneLoads() {
        ShipDataDS shipData = _ctrl.Ship.ShipData.DataSet;
        // Deletion is refused in read-only mode or when the ship data or the loads data set is
        // missing.
        if (_isReadOnly == true || shipData == null) {
            return;
        }

        if (_ctrl.Ship.CompAndLoads.DataSet == null) {
            return;
        }
        List<CCraneLoadsRow> selectedCraneLoads = new List<CCraneLoadsRow>();
        GetSelectedCraneLoads(selectedCraneLoads);
        if (selectedCraneLoads.Count > 0) {
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadingConditions);
            // The list is passed by ref because this check may remove loads or replace the list
            // before anything is deleted; if it ends up empty, nothing is deleted or notified.
            MultiEditOfCraneLoads.CheckIfDeleteCraneLoadsForMultiSelectedLoadConditions(ref selectedCraneLoads, loadingConditions);
            if (selectedCraneLoads.Count > 0) {
                // Updates are suspended while rows are deleted one by one, then resumed once
                // before the table-info and crane notifications.
                StopUpdate();
                foreach (CCraneLoadsRow craneLoad in selectedCraneLoads) {
                    DeleteCraneLoad(craneLoad);
                }
                ContinueUpdate();
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                NotifyCranesInViewForLoadCaseChanged();
            }
        }
    }

    private void toolStripCraneResetSorting_Click(object sender, System.EventArgs e) {
        ResetSortingCraneLoads();
    }

    private void ResetSortingCraneLoads() {
        if (_craneLoadsDataView != null) {
            // An empty Sort string clears every sort column on the view and returns to the view's
            // unsorted row order.
            _craneLoadsDataView.Sort = "";
        }
    }

    private void toolStripMenuItemCraneCopyToClipboard_Click(object sender, System.EventArgs e) {
        CopyToClipboardCraneLoads();
    }

    private void CopyToClipboardCraneLoads() {
        // Any pending cell edit is committed first so the clipboard holds the value the user just
        // typed.
        dataGridViewCraneLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewCraneLoads.EndEdit();
        // The manager is created once and kept in a field so that the paste below uses the same
        // instance that copied.
        if (_craneLoadsCopyPasteManager == null) {
            _craneLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewCraneLoads);
        }
        DataGridCopyPasteManager copyPasteManager = _craneLoadsCopyPasteManager;
        copyPasteManager.CopyDataToClipboard();
        UpdateCraneLoadsButtons();

        // A new list is made on each copy, recording which crane load rows and which upper-left
        // cell were copied; the paste uses them to pick source rows for new loads and to warn
        // about column mismatches.
        _lastCopiedCraneLoads = new List<CCraneLoadsRow>();
        GetSelectedCraneLoads(_lastCopiedCraneLoads);
        _lastCopiedUpperLeftCell = copyPasteManager.GetUpperLeftSelectedCell();

    }

    private void toolStripMenuItemCranePasteFromClipboard_Click(
        object sender,
        System.EventArgs e) {
        PasteFromClipboardCraneLoads();
    }

    private void PasteFromClipboardCraneLoads() {
        dataGridViewCraneLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewCraneLoads.EndEdit();
        if (_craneLoadsCopyPasteManager == null) {
            _craneLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewCraneLoads);
        }
        DataGridCopyPasteManager copyPasteManager = _craneLoadsCopyPasteManager;
        _oldCraneLoadCellValue = null; // so that we don't get the prev drag value in CellValueChanged
        int selectedRowIndexForPastedValues = -1; // always the first row in the selections
        int selectedColIndexForPastedValues = -1;
        int numberOfRowsVisibleInPaste = 0;
        // Despite its name, this counts the rows that have no existing grid row to paste over, so
        // new crane loads must be created for them.
        int numberOfRowsSelectedTotal = 0;

        System.Collections.ArrayList pasteValues = new System.Collections.ArrayList();
        copyPasteManager.GetPasteValues(pasteValues);
        if (dataGridViewCraneLoads.Rows.Count > 0) {
            // Whole-row copy: the copied rows first overwrite the selected grid rows, and any rows
            // left over become new loads.
            if (copyPasteManager.NumberOfCompleteRowsToCopy > 0) {
                int numberOfSelectedRows = dataGridViewCraneLoads.SelectedRows.Count;
                if (numberOfSelectedRows > 0) {
                    // Example: 5 copied rows and 2 selected rows give 2 rows pasted over existing
                    // ones and 3 rows needing new loads.
                    numberOfRowsVisibleInPaste = Math.Min(numberOfSelectedRows, copyPasteManager.NumberOfCompleteRowsToCopy);
                    numberOfRowsSelectedTotal = copyPasteManager.NumberOfCompleteRowsToCopy - numberOfRowsVisibleInPaste;
                    // The loop keeps the smallest Index among the selected rows, so pasting starts
                    // at the topmost selected row whatever order the rows were selected in.
                    int rowOfHighestIndex = Int32.MaxValue;
                    foreach (DataGridViewRow selRow in dataGridViewCraneLoads.SelectedRows) {
                        if (selRow.Index < rowOfHighestIndex) {
                            rowOfHighestIndex = selRow.Index;
                        }
                    }
                    selectedRowIndexForPastedValues = rowOfHighestIndex;
                    selectedColIndexForPastedValues = FindFirstVisibleColumn(dataGridViewCraneLoads);

                } else {
                    // With no rows selected, every copied row becomes a new load, and the start
                    // index points just past the existing rows.
                    numberOfRowsSelectedTotal = copyPasteManager.NumberOfCompleteRowsToCopy;
                    selectedRowIndexForPastedValues = dataGridViewCraneLoads.Rows.Count; // Position for new rows
                    selectedColIndexForPastedValues = FindFirstVisibleColumn(dataGridViewCraneLoads);

                }
            } else {
                // Cell-range copy: pasting starts at the upper-left selected cell, and only
                // clipboard rows that run past the bottom of the grid need new loads.
                DataGridViewCell currentCell = copyPasteManager.GetUpperLeftSelectedCell();

                if (currentCell != null) {
                    // Example: 6 paste rows, 10 grid rows and a start cell in row 7 give 6 - (10 -
                    // 7) = 3 new loads; a negative result is clamped to zero below.
                    numberOfRowsSelectedTotal = pasteValues.Count - (dataGridViewCraneLoads.Rows.Count - currentCell.RowIndex);
                    selectedRowIndexForPastedValues = currentCell.RowIndex;
                    selectedColIndexForPastedValues = currentCell.ColumnIndex;
                    if (numberOfRowsSelectedTotal < 0) {
                        numberOfRowsSelectedTotal = 0;
                    }
                    // Pasting into a column other than the one last copied needs confirmation; any
                    // answer except Yes returns before anything is changed.
                    if (currentCell.OwningColumn?.Name != _lastCopiedUpperLeftCell?.OwningColumn?.Name) {
                        string lastCopiedColumnName = _lastCopiedUpperLeftCell?.OwningColumn?.Name;
                        string currentCellColumnName = currentCell.OwningColumn?.Name;
                        DialogResult pasteSameColumnDlg =
                            MessageBox.Show(
                                "You are trying to paste to a different column, " +
                                "(" + currentCellColumnName + ") than the last copied column" +
                                "(" + lastCopiedColumnName + ").\nDo you want to continue? " +
                                "The pasted values will overwrite the existing values in the selected cells.",
                                "Pasting to different columns",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);
                        if (pasteSameColumnDlg != DialogResult.Yes) {
                            return;
                        }
                    }
                }
            }
        } else {
            // With an empty grid, every clipboard row needs a new load.
            numberOfRowsSelectedTotal = pasteValues.Count;
        }
        List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
        // These are the conditions that receive new rows below; with more than one, the pasted
        // values also reach matching loads in the other conditions.
        GetSelectedLoadingConditionsForSelectedRowsAndCells(loadingConditions);
        
        // These id and load-condition link column names are passed as the exception list to each
        // per-row paste.
        List<string> columnsExceptionsForMultiEdit = new List<string>();
        columnsExceptionsForMultiEdit.Add("CLoadCondition_Id");
        columnsExceptionsForMultiEdit.Add("CCraneLoad_Id");
        columnsExceptionsForMultiEdit.Add("CLoadCondition");

        // Multi edit extra
        Dictionary<int, List<CCraneLoadsRow>> extraRowsToPasteFromCraneLoadRowIndex = null;
        // Matching loads in the other selected conditions are looked up before the main paste
        // changes the visible rows. They are keyed by offset from the paste start, so each one
        // later gets the same clipboard row as its visible counterpart.
        if (loadingConditions.Count > 1 && numberOfRowsVisibleInPaste > 0) {
            List<MultiEditCraneLoadDictionary> commonData =
                MultiEditOfCraneLoads.GetCommonCraneLoadsForMultipleLoadingConditions(loadingConditions);
            extraRowsToPasteFromCraneLoadRowIndex = new Dictionary<int, List<CCraneLoadsRow>>();
            for (int rowIndex = 0; rowIndex < numberOfRowsVisibleInPaste; rowIndex++) {
                int rowToPasteOver = selectedRowIndexForPastedValues + rowIndex;
                // Stops at the end of the grid even if more rows were selected than exist below
                // the start row.
                if (rowToPasteOver >= dataGridViewCraneLoads.Rows.Count) {
                    break;
                }
                CCraneLoadsRow craneLoadThisRow = (dataGridViewCraneLoads.Rows[rowToPasteOver].DataBoundItem as System.Data.DataRowView)?.Row as CCraneLoadsRow;
                if (craneLoadThisRow != null) {
                    List<CCraneLoadsRow> extraCraneLoadsForOtherLoadingConditions =
                        MultiEditOfCraneLoads.GetMatchingCraneLoadsInOtherLoadConditions(craneLoadThisRow, commonData, _currentLoadCondition);
                    if (extraCraneLoadsForOtherLoadingConditions != null &&
                        extraCraneLoadsForOtherLoadingConditions.Count > 0) {
                        extraRowsToPasteFromCraneLoadRowIndex[rowIndex] = extraCraneLoadsForOtherLoadingConditions;
                    }
                }
            }
        }

        if (numberOfRowsSelectedTotal > 0) {
            // New loads are created only when a crane load copy is on record in this control.
            if (_lastCopiedCraneLoads?.Count > 0) {
                // New rows take the last clipboard rows. Example: 5 copied rows with 3 needing new
                // loads gives offset 2, so the new loads get clipboard rows 2, 3 and 4, while rows
                // 0 and 1 overwrite the selected rows.
                int offsetForCopiedRows = _lastCopiedCraneLoads.Count - numberOfRowsSelectedTotal;
                foreach (CLoadCondition loadingCondition in loadingConditions) {
                    for (int rowIndex = 0; rowIndex < numberOfRowsSelectedTotal; rowIndex++) {
                        if (loadingCondition != null) {
                            CCraneLoadsRow newCraneLoadRow =
                                MultiEditOfCraneLoads.CreateCraneLoad(loadingCondition, _ctrl.Ship.CompAndLoads.DataSet, _ctrl.ShipHM.MainDimensions);
                            // The loop creates numberOfRowsSelectedTotal new loads in each
                            // condition. With a single condition and no rows pasted over, the new
                            // rows are not filled one by one; the general PasteDataFromClipboard
                            // call below runs instead.
                            if (loadingConditions.Count > 1 || numberOfRowsVisibleInPaste > 0) {
                                copyPasteManager.PasteDataFromClipboardToNewRow(
                                    rowIndex + offsetForCopiedRows,
                                    newCraneLoadRow,
                                    columnsExceptionsForMultiEdit);
                            }
                        }
                    }
                }
                // The filter is updated only for multi-condition pastes, which add rows outside
                // the current condition.
                if (loadingConditions.Count > 1) {
                    UpdateCraneLoadsFilter();
                }
            }
            // The start cell is made current only if its indices are valid and the row exists at
            // this point.
            if (selectedRowIndexForPastedValues >= 0 && selectedColIndexForPastedValues >= 0 && selectedRowIndexForPastedValues < dataGridViewCraneLoads.Rows.Count)
            {
                dataGridViewCraneLoads.CurrentCell = dataGridViewCraneLoads.Rows[selectedRowIndexForPastedValues].Cells[selectedColIndexForPastedValues];
            }
        } else {
            if (selectedRowIndexForPastedValues >= 0 && selectedColIndexForPastedValues >= 0 && selectedRowIndexForPastedValues < dataGridViewCraneLoads.Rows.Count)
            {
                dataGridViewCraneLoads.CurrentCell = dataGridViewCraneLoads.Rows[selectedRowIndexForPastedValues].Cells[selectedColIndexForPastedValues];
            }
        }

        // Rows pasted over are filled one by one with clipboard rows 0 to
        // numberOfRowsVisibleInPaste - 1. Otherwise, including when no new loads are needed, the
        // manager's general paste is used.
        if (numberOfRowsVisibleInPaste > 0 && numberOfRowsSelectedTotal > 0) {
            for (int rowIndex = 0; rowIndex < numberOfRowsVisibleInPaste; rowIndex++) {
                int rowToPasteOver = selectedRowIndexForPastedValues + rowIndex;
                if (rowToPasteOver >= dataGridViewCraneLoads.Rows.Count) {
                    break;
                }
                CCraneLoadsRow craneLoadThisRow = (dataGridViewCraneLoads.Rows[rowToPasteOver].DataBoundItem as System.Data.DataRowView)?.Row as CCraneLoadsRow;
                if (craneLoadThisRow != null) {
                    copyPasteManager.PasteDataFromClipboardToNewRow(
                        rowIndex,
                        craneLoadThisRow,
                        columnsExceptionsForMultiEdit);
                }
            }
        } else {
            copyPasteManager.PasteDataFromClipboard();
        }
        
        // The extra loads get the clipboard row for their offset after the main paste; rows
        // deleted or detached in the meantime are skipped.
        if (extraRowsToPasteFromCraneLoadRowIndex != null) {
            foreach (KeyValuePair<int, List<CCraneLoadsRow>> rowIndex_exRows in extraRowsToPasteFromCraneLoadRowIndex) {
                int rowPasteOverIndex = rowIndex_exRows.Key;
                foreach (CCraneLoadsRow extraCraneLoadToPasteOverAfterMainPaste in rowIndex_exRows.Value) {
                    if (extraCraneLoadToPasteOverAfterMainPaste.RowState != System.Data.DataRowState.Deleted &&
                        extraCraneLoadToPasteOverAfterMainPaste.RowState != System.Data.DataRowState.Detached) {
                        copyPasteManager.PasteDataFromClipboardToNewRow(
                            rowPasteOverIndex,
                            extraCraneLoadToPasteOverAfterMainPaste,
                            columnsExceptionsForMultiEdit);
                    }
                }
            }
        }
        // Cell enabling, the load condition grid and the crane view are refreshed after every
        // paste that got past the column check, even if nothing changed.
        UpdateCraneLoadsGridCellsEnablingDisabling();
        UpdateLoadCondGridCellsEnablingDisabling();
        NotifyCranesInViewForLoadCaseChanged();
    }

    private void toolStripACCreateNew_Click(object sender, System.EventArgs e) {
        List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
        GetSelectedLoadingConditions(loadingConditions);
        // The row filter is saved before creation and restored only when more than one condition
        // was processed.
        string rowFilter = _accelerationsDataView.RowFilter;
        // Updates are suspended only if there is at least one condition to process.
        if (loadingConditions.Count > 0) {
            StopUpdate();
        }
        foreach (CLoadCondition loadingCondition in loadingConditions) {
            CreateNewAccelerationForLoadCondition(loadingCondition);
        }
        if (loadingConditions.Count > 0) {
            if (loadingConditions.Count > 1) {
                _accelerationsDataView.RowFilter = rowFilter;
            }
            ContinueUpdate();
        }
    }

    protected void CreateNewAccelerationForLoadCondition(CLoadCondition loadCond) {
        // The out parameter gets the row that is used when no new acceleration applies; a new row
        // replaces it only when one applies.
        bool newAccelerationApplicable = IsNewAccelerationApplicable(loadCond, out CAccelerationRow accelerationThisLoad);
        if (newAccelerationApplicable) {
            accelerationThisLoad = MelvenixRv5Command.CreateAcceleration(loadCond, IsFatigue);
        }

        if (accelerationThisLoad != null) {
            // The survival flag is true only when the analysis type is set and equals 13.
            bool isSurvival = false;
            if (!loadCond.IsmAnalysisTypeNull()) {
                isSurvival = loadCond.mAnalysisType == 13;
            }
            InterpolateAccelerationsForFem(ref accelerationThisLoad, IsFatigue, isSurvival);
            // Only a newly created acceleration is selected in the grid; an existing one is
            // interpolated without changing the selection.
            if (accelerationThisLoad != null && newAccelerationApplicable) {
                SelectAcceleration(accelerationThisLoad);
            }
        }
    }

    /// <summary>
    /// The base version does nothing; the row is passed by ref so an override can replace it or set
    /// it to null, which the caller checks before selecting it.
    /// </summary>
    protected virtual void InterpolateAccelerationsForFem(
        ref CAccelerationRow accelerationThisLoad,
        bool isFatigue,
        bool isSurvival) {

    }

    private void toolStripACDelete_Click(object sender, System.EventArgs e) {
        DeleteAccelerations();
    }

    private void DeleteAccelerations() {
        // Deletion is skipped when either data set is missing, and the user must confirm before
        // any row is removed.
        if (_ctrl.Ship.ShipData.DataSet == null) {
            return;
        }
        if (_ctrl.Ship.CompAndLoads.DataSet == null) {
            return;
        }
        List<CAccelerationRow> selectedAccelerationsToDelete = new List<CAccelerationRow>();
        GetSelectedAccelerations(selectedAccelerationsToDelete);
        if (selectedAccelerationsToDelete.Count > 0) {
            if (MessageBox.Show(
                    "Do you want to delete the selected accelerations?",
                    "Delete accelerations",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes) {

                StopUpdate();
                foreach (CAccelerationRow acceleration in selectedAccelerationsToDelete) {
                    DeleteAcceleration(acceleration);
                }
                ContinueUpdate();
            }
        }
    }

    private void toolStripACRecalculateRuleValue_Click(object sender, System.EventArgs e) {
        // Rule values are recalculated only for the current load condition's acceleration; the
        // grid is refreshed afterwards to show the new values.
        if (_currentLoadCondition != null) {
            StopUpdate();
            CAccelerationRow accelerationThisLoad = GetCurrentAcceleration();
            if (accelerationThisLoad != null) {
                MelvenixRv5Command.GetRuleAcceleration(_currentLoadCondition, IsFatigue, ref accelerationThisLoad);
            }
            ContinueUpdate();
            dataGridViewAccelerations.Refresh();
        }
    }

    private void toolStripACRecalculateInterpolated_Click(object sender, System.EventArgs e) {
        if (_currentLoadCondition != null) {
            StopUpdate();
            CAccelerationRow accelerationThisLoad = GetCurrentAcceleration();
            if (accelerationThisLoad != null) {
                bool isSurvival = false;
                // The survival flag is computed in the same way as in
                // CreateNewAccelerationForLoadCondition.
                if (!_currentLoadCondition.IsmAnalysisTypeNull()) {
                    isSurvival = _currentLoadCondition.mAnalysisType == 13;
                }
                InterpolateAccelerationsForFem(ref accelerationThisLoad, IsFatigue, isSurvival);
            }
            ContinueUpdate();
        }
    }

    private void toolStripMenuItemACCopyToClipboard_Click(object sender, System.EventArgs e) {
        CopyToClipboardAccelerations();
    }

    /// <summary>
    /// Unlike crane loads, a new manager is made on each copy, and no copied rows or cells are
    /// recorded.
    /// </summary>
    private void CopyToClipboardAccelerations() {
        dataGridViewAccelerations.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewAccelerations.EndEdit();
        DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewAccelerations);
        copyPasteManager.CopyDataToClipboard();
        UpdateAccelerationsButtons();
    }

    private void toolStripMenuItemACPasteFromClipboard_Click(
        object sender,
        System.EventArgs e) {
        PasteFromClipboardAccelerations();
    }

    private void PasteFromClipboardAccelerations() {
        dataGridViewAccelerations.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewAccelerations.EndEdit();
        // The paste here uses a new manager and does no multi-condition handling or column checks.
        DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewAccelerations);
        copyPasteManager.PasteDataFromClipboard();
    }

    private void toolStripDPCreateNew_Click(object sender, System.EventArgs e) {
        List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
        GetSelectedLoadingConditions(loadingConditions);
        // The row filter is saved and restored in the same way as for accelerations.
        string rowFilter = _dynamicSeaPressureDataView.RowFilter;
        if (loadingConditions.Count > 0) {
            StopUpdate();
        }
        foreach (CLoadCondition loadingCondition in loadingConditions) {
            CreateNewDynamicPressForLoadCondition(loadingCondition);
        }
        if (loadingConditions.Count > 0) {
            if (loadingConditions.Count > 1) {
                _dynamicSeaPressureDataView.RowFilter = rowFilter;
            }
            ContinueUpdate();
        }
    }

    /// <summary>
    /// Returns true without checks when special operations apply; if the rules chain or any part of
    /// it is null, the flag falls back to false.
    /// </summary>
    protected virtual bool CheckInputRequiredForDynamicPressure(CLoadCondition loadCond) {
        bool specialOperation = _ctrl?.ShipHM?.ApplicableRules?.SpecialOperationsApplicable ?? false;
        if (specialOperation) {
            return true;
        }
        // Otherwise the aft draught must be set and greater than zero; if not, the user is told
        // and no pressure is created.
        if (loadCond.IsmTAftNull() || loadCond.mTAft <= 0.0) {
            MessageBox.Show("Please specify draught for the load case first",
                "Missing input for pressure calculation", MessageBoxButtons.OK);
            return false;
        }
        return true;
    }

    /// <summary>
    /// A condition that fails the input check gets no pressure created or updated.
    /// </summary>
    protected void CreateNewDynamicPressForLoadCondition(CLoadCondition loadCond) {
        if (!CheckInputRequiredForDynamicPressure(loadCond)) {
            return;
        }
        bool newDynPressApplicable =
            IsNewDynamicPressureApplicable(loadCond, out CDynamicSeaPressureRow seaPressure);
        // The factor is always computed. A new pressure is created with it, while an existing
        // pressure has its factor reset to it by the interpolate step.
        double fpULSFactor = GetDefaultFpUlsFactor(loadCond, IsFatigue);
        if (newDynPressApplicable) {
            seaPressure = MelvenixRv5Command.CreateDynamicSeaPressure(loadCond, IsFatigue, fpULSFactor, IsForFeaTemplate);
            if (seaPressure != null) {
                SelectDynamicPressure(seaPressure);
            }
        } else if (seaPressure != null) {
            InterpolateDynamicPressureForLoadConditionAndSeaPressure(seaPressure, loadCond);
        }
    }

    /// <summary>
    /// The base factor is 1.0 for every condition; subclasses may override it.
    /// </summary>
    protected virtual double GetDefaultFpUlsFactor(CLoadCondition loadingCondition, bool isFatigue) {
        return 1.0;
    }

    private void toolStripDPDelete_Click(object sender, System.EventArgs e) {
        DeleteDynamicSeaPressures();
    }

    private void DeleteDynamicSeaPressures() {
        if (_ctrl.Ship.ShipData.DataSet == null) {
            return;
        }
        if (_ctrl.Ship.CompAndLoads.DataSet == null) {
            return;
        }
        List<CDynamicSeaPressureRow> selectedDynamicPressuresToDelete = new List<CDynamicSeaPressureRow>();
        GetSelectedDynamicPressures(selectedDynamicPressuresToDelete);
        if (selectedDynamicPressuresToDelete.Count > 0) {
            // The user must confirm, and deletions run with updates suspended.
            if (MessageBox.Show(
                    "Do you want to delete the selected dynamic sea pressure?",
                    "Delete dynamic sea pressure",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes) {

                StopUpdate();
                foreach (CDynamicSeaPressureRow dynamicPressure in selectedDynamicPressuresToDelete) {
                    DeleteDynamicSeaPressure(dynamicPressure);
                }
                ContinueUpdate();
            }
        }
    }

    private void toolStripDPRecalculateInterpolated_Click(object sender, System.EventArgs e) {
        if (_currentLoadCondition != null) {
            StopUpdate();
            CDynamicSeaPressureRow dynamicPresssureThisLoad = GetCurrentDynamicPressure();
            // The current pressure may be null; the called method then does nothing.
            InterpolateDynamicPressureForLoadConditionAndSeaPressure(dynamicPresssureThisLoad, _currentLoadCondition);
            ContinueUpdate();
        }
    }

    protected void InterpolateDynamicPressureForLoadConditionAndSeaPressure(
        CDynamicSeaPressureRow seaPressure,
        CLoadCondition loadCondition) {
        // A null pressure leaves everything unchanged.
        if (seaPressure != null) {
            double fpULSFactor = GetDefaultFpUlsFactor(loadCondition, IsFatigue);
            // changing mFactor, although interpolating
            seaPressure.mFactor = fpULSFactor;
            // The grid's Tag may hold an update manager; when it does, it is told that mFactor
            // changed so that values depending on it can follow.
            DynamicSeaPressureDataTableUpdateManager seaPressureDataTableUpdateManager = dataGridViewDynamicSeaPressure.Tag as DynamicSeaPressureDataTableUpdateManager;
            if (seaPressureDataTableUpdateManager != null) {
                seaPressureDataTableUpdateManager.AttributeValueChanged(seaPressure, "mFactor");
            }
        }
    }

    private void toolStripMenuItemDPCopyToClipboard_Click(object sender, System.EventArgs e) {
        CopyToClipboardDynamicSeaPressure();
    }

    private void CopyToClipboardDynamicSeaPressure() {
        dataGridViewDynamicSeaPressure.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewDynamicSeaPressure.EndEdit();
        DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewDynamicSeaPressure);
        copyPasteManager.CopyDataToClipboard();
        UpdateDynamicPressureButtons();
    }

    private void toolStripMenuItemDPPasteFromClipboard_Click(object sender, System.EventArgs e) {
        PasteFromClipboardDynamicSeaPressure();
    }

    private void PasteFromClipboardDynamicSeaPressure() {
        dataGridViewDynamicSeaPressure.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        dataGridViewDynamicSeaPressure.EndEdit();
        DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(dataGridViewDynamicSeaPressure);
        copyPasteManager.PasteDataFromClipboard();
        UpdateDynamicSeaPressureGridCellsEnablingDisabling();
    }

    protected virtual void DeleteCompartmentLoad(CCompLoad compLoad) {
        // Rows that are null, already deleted or detached are ignored, so repeated deletes are
        // harmless.
        if (compLoad == null || compLoad.RowState == System.Data.DataRowState.Deleted ||
            compLoad.RowState == System.Data.DataRowState.Detached) {
            return;
        }
        if (_ctrl.Ship.ShipData.DataSet == null) {
            return;
        }

        CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
        if (compAndLoadsDS == null) {
            return;
        }

        // NOTE!! Assuming if only one CCompLoadAttr then it is load attr for this load!
        CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
        // Messages tied to the load's attribute object id are removed before the load itself, but
        // only when the id is present.
        if (compLoadAttr != null && !compLoadAttr.IsC_OIDNull()) {
            MelvenixRv5Command.DeleteCompartmentLoadMessages(compLoadAttr.C_OID, true, true, true);
        }

        CompartmentLoadsDSF.DeleteCompartmentLoad(compAndLoadsDS, compLoad);
    }

    /// <summary>
    /// The base version does nothing; subclasses that support hatch cover loads override it.
    /// </summary>
    protected virtual void DeleteHatchCoverLoad(CHatchCoverLoad hatchCoverLoad) {
    }

    /// <summary>
    /// The base version does nothing, like the hatch cover hook.
    /// </summary>
    protected virtual void DeleteContOnDeckLoad(CHatchCoverLoad contOnDeckLoad) {
    }

    protected virtual void DeleteDeckLoad(CDistributedLoadRow deckLoad) {
        deckLoad.Delete();
    }

    protected virtual void DeleteWheelLoad(CWheelLoadRow wheelLoad) {
        wheelLoad.Delete();
    }

    /// <summary>
    /// The proxy's underlying load object and its points are deleted before the proxy itself.
    /// </summary>
    protected virtual void DeletePointLoad(PointLoadProxy pointLoad) {
        var loadObj = pointLoad.LoadObject;
        DeletePointLoadObject(loadObj);
        pointLoad.Delete();
    }

    /// <summary>
    /// Children are deleted before parents: the point loads of each point, then each point, then
    /// the load object. A null object is ignored.
    /// </summary>
    protected virtual void DeletePointLoadObject(CLoadObject loadObj) {
        if (loadObj == null) {
            return;
        }

        foreach (CPoint point in loadObj.GetCPointRows()) {
            // delete the point loads connected to pointRow
            foreach (CPointLoad pointLoad in point.GetCPointLoadRows()) {
                pointLoad.Delete();
            }

            // delete the pointRow
            point.Delete();
        }

        loadObj.Delete();
    }

    protected virtual void DeleteCraneLoad(CCraneLoadsRow craneLoad) {
        craneLoad.Delete();
    }

    protected virtual void DeleteAcceleration(CAccelerationRow acceleration) {
        acceleration.Delete();
    }

    protected virtual void DeleteDynamicSeaPressure(CDynamicSeaPressureRow seaPressure) {
        seaPressure.Delete();
    }

    /// <summary>
    /// Appends to the caller's list without clearing it; with no rows selected, the current row is
    /// used if there is one.
    /// </summary>
    protected void GetSelectedCompartmentLoadDataGridViewRows(List<DataGridViewRow> dataGridViewRows) {
        if (dataGridViewRows == null) {
            return;
        }
        // Selected rows are added in the grid's SelectedRows order, which need not match their
        // display order.
        if (dataGridViewCompartmentLoads.SelectedRows.Count > 0) {
            foreach (DataGridViewRow row in dataGridViewCompartmentLoads.SelectedRows) {
                dataGridViewRows.Add(row);
            }
        } else if (dataGridViewCompartmentLoads.CurrentRow != null) {
            dataGridViewRows.Add(dataGridViewCompartmentLoads.CurrentRow);
        }
    }
}
