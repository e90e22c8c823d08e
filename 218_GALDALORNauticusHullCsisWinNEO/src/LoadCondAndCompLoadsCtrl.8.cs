/*
 * Handles the toolbar and context-menu commands of three load grids on the loading-condition
 * control: containers on deck (hatch cover loads), deck block loads and wheel loads. The commands
 * create, edit, delete, reset sorting, copy and paste. Edit, copy and paste first commit the
 * grid's pending cell edit. When more than one loading condition is selected, most commands
 * collect the selected conditions and pass them to the MultiEditOf* helpers, which carry the same
 * change to the matching loads in those conditions. State shared across the commands includes the
 * lazily created copy/paste managers (one per grid), the _lastCopiedUpperLeftCell field used by
 * all three grids, and the _processComboBoxSelectedIndexChanged flag, which is cleared while a
 * multi-edit dialog is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewComboBoxCell = System.Windows.Forms.DataGridViewComboBoxCell;
using DataGridViewComboBoxColumn = System.Windows.Forms.DataGridViewComboBoxColumn;
using DataGridViewComboBoxDisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle;
using DataGridViewSelectionMode = System.Windows.Forms.DataGridViewSelectionMode;
using DataView = System.Data.DataView;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        /// <summary>
        /// Opens the shared property dialog for container-on-deck rows, but only when more than one
        /// grid row has selected cells; with zero or one such row the method does nothing. The
        /// common hatch cover loads across the selected loading conditions are gathered before the
        /// dialog opens. After OK, that snapshot lets the helper apply the accepted changes to
        /// matching loads that the dialog itself did not set.
        /// </summary>
        private void EditContOnDeckLoads()
        {
            var selectedDataGridViewRows = new List<DataGridViewRow>();
            GetContOnDeckLoadDataGridViewRowsWhereCellsSelected(selectedDataGridViewRows);

            if (selectedDataGridViewRows.Count > 1)
            {
                // The flag stays false for the whole time the dialog is open and is set back to
                // true whatever the dialog returns, so any handler that checks it sees false while
                // the rows are being edited.
                _processComboBoxSelectedIndexChanged = false;

                // Commit current edit
                dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                // Commits the cell still being edited before the loading conditions and common
                // loads are collected, so the snapshot and the dialog both see the committed
                // value.
                dataGridViewContOnDeckLoads.EndEdit();

                var selectedLoadingConditions = new List<CLoadCondition>();
                // Fills the list with the loading conditions covered by the selected rows and
                // cells; the common-load lookup on the next statement compares loads across
                // exactly these conditions.
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                // We are editing multiple container loads at the same time. Keep a list of loads for which we have already used the dialog to edit.
                var multiEditHatchCoverLoadsDictList = MultiEditOfHatchCoverLoads.GetCommonHatchCoverLoadsForMultipleLoadingConditions(selectedLoadingConditions, true);

                // The dialog receives the selected grid rows, not individual load objects. Its
                // constructor arguments are the same constants used for the deck block and wheel
                // load dialogs below.
                var editCargoTankDlg
                    = new EditCompartmentLoadPropertiesDlg(
                        110,
                        null,
                        ConditionTypeEnum.GlobalHullLoad,
                        null);
                editCargoTankDlg.SetDataGridViewRows(selectedDataGridViewRows);
                var res = editCargoTankDlg.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    // Both the container grid and the loading-condition grid re-evaluate their
                    // enabled and disabled cells before the matching loads are updated.
                    UpdateContOnDeckLoadsGridCellsEnablingDisabling();
                    UpdateLoadCondGridCellsEnablingDisabling();
                    
                    // Update other loads that were not set as part of multi-edit
                    var compAndLoadsDataSet = _ctrl.Ship.CompAndLoads.DataSet;
                    // Applies the accepted changes to the matching hatch cover loads captured
                    // before the dialog opened. This step is skipped on Cancel, so those loads
                    // keep their values.
                    MultiEditOfHatchCoverLoads.UpdateCommonHatchCoverLoadsAfterUseOfEditDialog(multiEditHatchCoverLoadsDictList, compAndLoadsDataSet);
                }

                _processComboBoxSelectedIndexChanged = true;
            }
        }

        private void toolStripCDDelete_Click(object sender, EventArgs e)
        {
            DeleteContOnDeckLoads();
        }

        /// <summary>
        /// Deletes the selected hatch cover loads and returns with no change if either data set is
        /// missing. The multi-condition check receives the list by ref and may change it, so the
        /// count is tested again before anything is deleted.
        /// </summary>
        private void DeleteContOnDeckLoads()
        {
            if (_ctrl.Ship.ShipData.DataSet == null)
                return;
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
                return;

            var selectedContOnDeckLoads = new List<CHatchCoverLoad>();
            GetSelectedContOnDeckLoads(selectedContOnDeckLoads, false);
            if (selectedContOnDeckLoads.Count > 0)
            {
                var selectedCompAndLoads = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedCompAndLoads);
                // With several loading conditions selected, this check decides which of the
                // selected loads are actually deleted; if it empties the list, the delete is
                // dropped.
                MultiEditOfHatchCoverLoads.CheckIfDeleteHatchCoverLoadsForMultiSelectedLoadConditions(ref selectedContOnDeckLoads,
                    selectedCompAndLoads);
                if (selectedContOnDeckLoads.Count > 0)
                {
                    // StopUpdate and ContinueUpdate bracket the whole loop, so the deletions run
                    // as one batch. The cross-section component is notified once after all loads
                    // are gone, not once per load.
                    StopUpdate();
                    foreach (var hatchCoverLoad in selectedContOnDeckLoads)
                    {
                        DeleteContOnDeckLoad(hatchCoverLoad);
                    }
                    ContinueUpdate();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                }
            }
        }

        private void toolStripCDResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingContOnDeckLoads();
        }

        private void ResetSortingContOnDeckLoads()
        {
            // Setting Sort to an empty string removes the DataView's sort order, so rows show in
            // the underlying table order. Before the view exists, nothing happens.
            if (_contOnDeckLoadsDataView != null)
                _contOnDeckLoadsDataView.Sort = "";
        }

        private void toolStripMenuItemCDCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardContOnDeckLoads();
        }

        /// <summary>
        /// Commits the pending edit and copies the grid selection to the clipboard through the
        /// copy/paste manager, which is created on first use and reused by paste. It then remembers
        /// the copied loads and the upper-left copied cell; PasteFromClipboardContOnDeckLoads hands
        /// both to the hatch cover paste helper.
        /// </summary>
        private void CopyToClipboardContOnDeckLoads()
        {
            // Commit current edit
            dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridViewContOnDeckLoads.EndEdit();

            // The manager is bound to this grid once and kept in a field, so copy and paste on the
            // container grid share one instance.
            if (_contOnDeckLoadsCopyPasteManager == null)
                _contOnDeckLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewContOnDeckLoads);
            _contOnDeckLoadsCopyPasteManager.CopyDataToClipboard();

            UpdateContOnDeckLoadsButtons();

            // A fresh list replaces the previous one on each copy, so only the loads from the
            // latest container copy are passed to the paste helper.
            _lastCopiedContOnDeckLoads = new List<CHatchCoverLoad>();
            GetSelectedContOnDeckLoads(_lastCopiedContOnDeckLoads, true);
            // _lastCopiedUpperLeftCell is a single field shared by the container, deck block and
            // wheel load grids, so the most recent copy in any of them sets it.
            _lastCopiedUpperLeftCell = _contOnDeckLoadsCopyPasteManager.GetUpperLeftSelectedCell();
        }

        private void toolStripMenuItemCDPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardContOnDeckLoads();
        }

        /// <summary>
        /// Commits the pending edit and then hands the whole paste to the hatch cover helper. The
        /// helper gets the data set, the frame table, the grid, the manager, the first visible
        /// column, the last copied cell and loads, and the selected loading conditions. When the
        /// helper returns false, no grid refresh is done.
        /// </summary>
        private void PasteFromClipboardContOnDeckLoads()
        {
            // Commit current edit
            dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridViewContOnDeckLoads.EndEdit();

            if (_contOnDeckLoadsCopyPasteManager == null)
                _contOnDeckLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewContOnDeckLoads);

            // the cell that triggers the paste could be a non selected cell in the datagrid. We will then find the next visible column
            // and paste into that column.
            _oldContOnDeckLoadCellValue = null;
            // The result is -1 when the grid has no visible column; this value is passed on to the
            // helper unchanged.
            var columnIndex = FindFirstVisibleColumn(dataGridViewContOnDeckLoads);
            var selectedLoadingConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
            if (!MultiEditOfHatchCoverLoads.PasteFromClipboardHatchCoverLoads(_ctrl.Ship.CompAndLoads.DataSet,
                _ctrl.Ship.FrameTable.CFrametable, dataGridViewContOnDeckLoads, _contOnDeckLoadsCopyPasteManager,
                    columnIndex, _lastCopiedUpperLeftCell, _lastCopiedContOnDeckLoads, selectedLoadingConditions))
            {
                return;
            }

            // The filter is refreshed only when more than one loading condition was selected; with
            // a single condition only the cell enabling is refreshed.
            if (selectedLoadingConditions.Count > 1)
            {
                UpdateContOnDeckLoadsFilter();
            }

            UpdateContOnDeckLoadsGridCellsEnablingDisabling();
            UpdateLoadCondGridCellsEnablingDisabling();
        }

        private void toolStripDLCreateStandard_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only when there is a current loading condition. With several selected conditions,
        /// each gets a new deck load. All of them share one intensity value, computed once
        /// beforehand from the selected conditions, the data set and the main dimension D
        /// multiplied by 1000. With one condition, a single load is created for the current
        /// condition and keeps its default intensity.
        /// </summary>
        private void toolStripDLCreateNew_Click(object sender, EventArgs e)
        {
            if (_currentLoadCondition != null)
            {
                StopUpdate();
                CDistributedLoadRow deckLoad = null;

                var selectedLoadingConditions = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                if (selectedLoadingConditions.Count > 1)
                {
                    var highestUniqueUdl = MultiEditOfDeckBlockLoads.GetHighestUniqueUdlForNewDefaultLoad(
                            selectedLoadingConditions,
                            _ctrl.Ship.CompAndLoads.DataSet,
                            _ctrl.ShipHM.MainDimensions.D * 1000d);
                    foreach (var loadingCondition in selectedLoadingConditions)
                    {
                        // deckLoad is overwritten on each pass, so after the loop it holds the
                        // load created for the last condition in the list. That is the load made
                        // current and selected below. A null result leaves that condition without
                        // an intensity assignment.
                        deckLoad = MultiEditOfDeckBlockLoads.CreateDeckLoad(loadingCondition,
                            _ctrl.RuleCategory, MelvenixRv5Command, HsrCommand);
                        if (deckLoad != null)
                        {
                            deckLoad.mLoadIntensity = highestUniqueUdl;
                        }
                    }
                }
                else
                {
                    deckLoad = MultiEditOfDeckBlockLoads.CreateDeckLoad(_currentLoadCondition,
                            _ctrl.RuleCategory, MelvenixRv5Command, HsrCommand);
                }

                // The filter update runs in both the single and the multiple condition case,
                // before the new load is made current and selected.
                UpdateDeckLoadsFilter();
                if (deckLoad != null)
                {
                    SetCurrentDeckLoad(deckLoad);
                    SelectDeckLoad(deckLoad);
                }
                
                ContinueUpdate();
            }
        }

        /// <summary>
        /// Event handler for 'Edit' button in 'Deck Blocks" panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripDLEdit_Click(object sender, EventArgs e)
        {
            EditDeckLoads();
        }

        /// <summary>
        /// Event handler for 'Edit' context menu popup entry in 'Deck Blocks" panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItemDLEdit_Click(object sender, EventArgs e)
        {
            EditDeckLoads();
        }

        /// <summary>
        /// Follows the same multi-edit pattern as the container grid: it acts only when more than
        /// one grid row has selected cells. The common deck block loads are looked up with
        /// IsForFeaTemplate, so the matching rule can differ for FEA templates. After OK, the
        /// captured common loads are brought in line with the dialog's changes.
        /// </summary>
        private void EditDeckLoads()
        {
            var selectedDataGridViewRows = new List<DataGridViewRow>();
            GetDeckLoadDataGridViewRowsWhereCellsSelected(selectedDataGridViewRows);

            if (selectedDataGridViewRows.Count > 1)
            {
                // Cleared for the duration of the dialog and restored afterwards regardless of the
                // dialog result.
                _processComboBoxSelectedIndexChanged = false;

                // Commit current edit
                dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                dataGridViewDeckLoads.EndEdit();

                var selectedLoadingConditions = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                // We are editing multiple deck blocks at the same time. Keep a list of loads for which we have already used the dialog to edit.
                List<MultiEditDeckBlockLoadDictionary> multiEditDeckBlockLoadsDictList = 
                    MultiEditOfDeckBlockLoads.GetCommonDeckBlockLoadsForMultipleLoadingConditions(selectedLoadingConditions, IsForFeaTemplate);

                // Built with the same constant arguments as the container and wheel load dialogs;
                // the rows come from SetDataGridViewRows on the next line.
                var editDeckLoadDlg = new EditCompartmentLoadPropertiesDlg(110, null, ConditionTypeEnum.GlobalHullLoad, null);
                editDeckLoadDlg.SetDataGridViewRows (selectedDataGridViewRows);
                var res = editDeckLoadDlg.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    UpdateDeckLoadsGridCellsEnablingDisabling();
                    UpdateLoadCondGridCellsEnablingDisabling();

                    // Update other loads that were not set as part of multi-edit
                    var compAndLoadsDataSet = _ctrl.Ship.CompAndLoads.DataSet;
                    // Runs only after OK, using the common loads captured before the dialog
                    // opened.
                    MultiEditOfDeckBlockLoads.UpdateCommonDeckBlockLoadsAfterUseOfEditDialog(multiEditDeckBlockLoadsDictList, compAndLoadsDataSet);
                }

                _processComboBoxSelectedIndexChanged = true;
            }

        }

        /// <summary>
        /// Event handler for 'Delete' button in 'Deck Blocks" panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripDLDelete_Click(object sender, EventArgs e)
        {
            DeleteDeckLoads();
        }

        /// <summary>
        /// Deletes the selected deck block loads. It returns without change when the control is
        /// read-only or either data set is missing. Unlike the container case, the check receives
        /// the list without ref, so it can only change the list's contents; the count is tested
        /// again before deleting.
        /// </summary>
        private void DeleteDeckLoads()
        {
            ShipDataDS setupDataSet = _ctrl.Ship.ShipData.DataSet;
            if (_isReadOnly || setupDataSet == null)
                return;
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
                return;

            var selectedDeckLoads = new List<CDistributedLoadRow>();
            GetSelectedDeckLoads(selectedDeckLoads);
            if (selectedDeckLoads.Count > 0)
            {
                var selectedLoadingConditions = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                MultiEditOfDeckBlockLoads.CheckIfDeleteDeckLoadsForMultiSelectedLoadConditions(selectedDeckLoads, selectedLoadingConditions, IsForFeaTemplate);
                if (selectedDeckLoads.Count > 0)
                {
                    // The deletions run as one batch between StopUpdate and ContinueUpdate, and
                    // the cross-section component is notified once at the end.
                    StopUpdate();
                    foreach (var deckLoad in selectedDeckLoads)
                    {
                        DeleteDeckLoad(deckLoad);
                    }
                    ContinueUpdate();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                }
            }
        }

        private void toolStripDLResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingDeckLoads();
        }

        private void ResetSortingDeckLoads()
        {
            // An empty Sort string drops any column sort on the deck load view; with no view,
            // nothing happens.
            if (_deckLoadsDataView != null)
                _deckLoadsDataView.Sort = "";
        }

        private void toolStripMenuItemDLCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardDeckLoads();
        }

        /// <summary>
        /// Commits the pending edit and copies the deck block selection through the lazily created
        /// manager. Only the upper-left copied cell is remembered; no list of copied loads is
        /// stored for this grid. The paste code compares that cell's column with the paste target.
        /// </summary>
        private void CopyToClipboardDeckLoads()
        {
            // Commit current edit
            dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridViewDeckLoads.EndEdit();

            if (_deckLoadsCopyPasteManager == null)
                _deckLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewDeckLoads);
            DataGridCopyPasteManager copyPasteManager = _deckLoadsCopyPasteManager;
            copyPasteManager.CopyDataToClipboard();

            UpdateDeckLoadsButtons();
            _lastCopiedUpperLeftCell = copyPasteManager.GetUpperLeftSelectedCell();
        }

        private void toolStripMenuItemDLPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardDeckLoads();
        }

        /// <summary>
        /// Pastes clipboard rows or cells into the deck block grid. First it works out how many
        /// existing rows are overwritten, how many new rows are inserted, and where the paste
        /// starts. When several loading conditions are selected, new rows are created in each of
        /// them. Matching deck loads in the other conditions receive the same clipboard row as the
        /// grid row they correspond to. The grid and loading-condition cell enabling is refreshed
        /// at the end, unless the user cancels the different-column question.
        /// </summary>
        private void PasteFromClipboardDeckLoads()
        {
            dataGridViewDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridViewDeckLoads.EndEdit();

            if (_deckLoadsCopyPasteManager == null)
                _deckLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewDeckLoads);
            var copyPasteManager = _deckLoadsCopyPasteManager;

            _oldDeckLoadCellValue = null;
            // Find out how many rows we are going to paste into if any at all...
            var firstRowIndexForPasteFromClipboard = -1;
            var firstColumnIndexForPasteFromClipboard = -1;
            var noOfRowsToInsert = 0;
            var noOfExistingRowsToOverwrite = 0;
            var clipboardValues = new ArrayList();
            // The Count of this list is used below as the number of clipboard rows.
            copyPasteManager.GetPasteValues(clipboardValues);
            // With an empty grid, every clipboard row becomes a new row. The start row and column
            // stay -1, so no current cell is set afterwards.
            if (dataGridViewDeckLoads.Rows.Count <= 0)
            {
                noOfRowsToInsert = clipboardValues.Count;
            }
            else if (copyPasteManager.NumberOfCompleteRowsToCopy > 0)
            {
                // We are about to paste in whole rows. Only do this if the user has selected at least one row.
                var noOfSelectedRows = dataGridViewDeckLoads.SelectedRows.Count;
                if (noOfSelectedRows > 0)
                {
                    // Example: 3 complete clipboard rows with 2 rows selected gives 2 rows
                    // overwritten and 1 inserted; 3 clipboard rows with 5 selected gives 3
                    // overwritten and none inserted.
                    noOfExistingRowsToOverwrite = Math.Min(noOfSelectedRows, copyPasteManager.NumberOfCompleteRowsToCopy);
                    noOfRowsToInsert = copyPasteManager.NumberOfCompleteRowsToCopy - noOfExistingRowsToOverwrite;
                    
                    // SelectedRows may come in any order, so the lowest index is searched for. The
                    // int.MaxValue start makes sure the first selected row replaces it.
                    var firstSelectedRowIndex = int.MaxValue;
                    foreach (DataGridViewRow selectedRow in dataGridViewDeckLoads.SelectedRows)
                    {
                        if (selectedRow.Index < firstSelectedRowIndex)
                        {
                            firstSelectedRowIndex = selectedRow.Index;
                        }
                    }
                    firstRowIndexForPasteFromClipboard = firstSelectedRowIndex;
                    firstColumnIndexForPasteFromClipboard = FindFirstVisibleColumn(dataGridViewDeckLoads);
                }
                else
                {
                    // No rows selected, paste the complete list as new rows (default)
                    noOfRowsToInsert = copyPasteManager.NumberOfCompleteRowsToCopy;
                    // Without a selection, the insertion point is the grid's end. That index
                    // equals Rows.Count, which the later bounds check rejects when it sets the
                    // current cell.
                    firstRowIndexForPasteFromClipboard = dataGridViewDeckLoads.Rows.Count;
                    firstColumnIndexForPasteFromClipboard = FindFirstVisibleColumn(dataGridViewDeckLoads);
                }
            }
            else
            {
                // No complete rows pasted. Only paste in the range of cells that has been copied.
                DataGridViewCell upperLeftSelectedCell = copyPasteManager.GetUpperLeftSelectedCell();
                if (upperLeftSelectedCell != null)
                {
                    // Clipboard rows beyond the bottom of the grid become new rows. Example: 10
                    // grid rows, 5 clipboard rows and the upper-left cell in row 7 give 5 - (10 -
                    // 7) = 2 inserts. With the cell in row 2, the result is -3, which is clamped
                    // to 0.
                    noOfRowsToInsert = (clipboardValues.Count) - (dataGridViewDeckLoads.Rows.Count - upperLeftSelectedCell.RowIndex);
                    firstRowIndexForPasteFromClipboard = upperLeftSelectedCell.RowIndex;
                    firstColumnIndexForPasteFromClipboard = upperLeftSelectedCell.ColumnIndex;
                    if (noOfRowsToInsert < 0)
                    {
                        noOfRowsToInsert = 0;
                    }

                    // Thanks to the null-conditional access, a missing last copied cell also
                    // counts as a different column and triggers the question. Any answer other
                    // than Yes leaves the method before any row is created or changed.
                    if (upperLeftSelectedCell.OwningColumn?.Name != _lastCopiedUpperLeftCell?.OwningColumn?.Name)
                    {
                        var previousColumn = _lastCopiedUpperLeftCell?.OwningColumn?.Name;
                        var newColumn = upperLeftSelectedCell.OwningColumn?.Name;
                        var res = MessageBox.Show(
                            $"You are trying to paste to a different column, ({newColumn}) than the last copied column({previousColumn}).\n" +
                            "Do you want to continue? The pasted values will overwrite the existing values in the selected cells.",
                        "Pasting to different columns",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (res != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
            }

            {
                // Check if we should keep the new deck loads in sync with other loading conditions
                var loadingConditionsToCheck = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(loadingConditionsToCheck);

                // These columns are skipped when values are pasted into a row, so each target row
                // keeps its own loading condition id, condition name and deck load id.
                List<string> ignoredKeysList = new List<string>();
                ignoredKeysList.Add("CLoadCondition_Id");
                ignoredKeysList.Add("CLoadCondition");       // This is the load condition name
                ignoredKeysList.Add("CDistributedLoad_Id");

                Dictionary<int, List<CDistributedLoadRow>> deckLoadsToUpdateAdditionallyInSelectedLoadConditions = null;

                // Matching loads are looked up only when several conditions are selected and
                // existing rows are being overwritten. The lookup runs before any row is inserted,
                // so the grid indexes still refer to the grid as it was when the paste began.
                if (loadingConditionsToCheck.Count >1 && noOfExistingRowsToOverwrite > 0)
                {
                    List<MultiEditDeckBlockLoadDictionary> matchingDictList = MultiEditOfDeckBlockLoads.GetCommonDeckBlockLoadsForMultipleLoadingConditions(
                        loadingConditionsToCheck, IsForFeaTemplate);

                    // Find other deck block loads that we would like to paste into as well, if they are part of multiple selections
                    deckLoadsToUpdateAdditionallyInSelectedLoadConditions
                        = new Dictionary<int, List<CDistributedLoadRow>>();

                    for (int pasteRowIdx = 0; pasteRowIdx < noOfExistingRowsToOverwrite; pasteRowIdx++)
                    {
                        int gridRowIdx = firstRowIndexForPasteFromClipboard + pasteRowIdx;
                        // Stops at the grid's end when fewer rows remain below the start row than
                        // the overwrite count.
                        if (gridRowIdx >= dataGridViewDeckLoads.Rows.Count)
                        {
                            break;
                        }
                        DataGridViewRow row = dataGridViewDeckLoads.Rows[gridRowIdx];
                        var dataRowView = row.DataBoundItem as DataRowView;
                        var deckLoad = dataRowView?.Row as CDistributedLoadRow;
                        if (deckLoad != null)
                        {
                            List<CDistributedLoadRow> loadsInOtherConditions =
                            MultiEditOfDeckBlockLoads.GetMatchingDeckLoadsInOtherLoadConditions(deckLoad, matchingDictList, _currentLoadCondition);
                            if (loadsInOtherConditions != null && loadsInOtherConditions.Count > 0)
                            {
                                // The key is the offset within the paste (0 for the first
                                // overwritten row). It is used later as the clipboard row index
                                // for the matching loads in other conditions.
                                deckLoadsToUpdateAdditionallyInSelectedLoadConditions[pasteRowIdx] = loadsInOtherConditions;
                            }
                        }
                    }
                }

                if (noOfRowsToInsert > 0)
                {
                    // First insert rows if there are any to insert
                    int noOfRowsAlreadyPasted = copyPasteManager.NumberOfCompleteRowsToCopy - noOfRowsToInsert;
                    // Creates the same number of new rows in every selected loading condition.
                    // Null, detached or deleted conditions are skipped, and with no selected
                    // conditions nothing is inserted.
                    foreach (CLoadCondition loadCondition in loadingConditionsToCheck)
                    {
                        if (loadCondition == null || loadCondition.RowState == DataRowState.Detached ||
                            loadCondition.RowState == DataRowState.Deleted)
                            continue;
                        for (int rowIdx = 0; rowIdx < noOfRowsToInsert; rowIdx++)
                        {
                            CDistributedLoadRow deckLoad;
                            // Any rule category other than Hsr uses the MELVENIX RV5 command to create
                            // the row.
                            if (_ctrl.RuleCategory == RuleCategoryEnum.Hsr)
                            {
                                deckLoad =
                                    HsrCommand.CreateDeckLoad(loadCondition);
                            }
                            else
                            {
                                deckLoad =
                                    MelvenixRv5Command.CreateDeckLoad(loadCondition);
                            }

                            // If the user is to paste into the currently selected rows,
                            // we should also update other rows in other load conditions
                            if (loadingConditionsToCheck.Count > 1
                                || noOfExistingRowsToOverwrite > 0)
                            {
                                copyPasteManager.PasteDataFromClipboardToNewRow(rowIdx + noOfRowsAlreadyPasted,
                                    deckLoad, ignoredKeysList);
                            }
                        }
                    }

                    // Runs only for several conditions, after all the new rows in every condition
                    // exist.
                    if (loadingConditionsToCheck.Count > 1)
                    {
                        // The grid has (probably) been refreshed after creation of the new rows
                        // Update the filter so that previously selected rows are selected again
                        UpdateDeckLoadsFilter();
                    }

                    // Moves the current cell to the paste start only when both indexes are set and
                    // the row lies inside the grid.
                    if (firstRowIndexForPasteFromClipboard >= 0
                        && firstColumnIndexForPasteFromClipboard >= 0
                        && firstRowIndexForPasteFromClipboard < dataGridViewDeckLoads.Rows.Count)
                    {
                        dataGridViewDeckLoads.CurrentCell = dataGridViewDeckLoads.Rows[firstRowIndexForPasteFromClipboard].Cells[firstColumnIndexForPasteFromClipboard];
                    }
                }
                else if (firstRowIndexForPasteFromClipboard >= 0
                         && firstColumnIndexForPasteFromClipboard >= 0
                         && firstRowIndexForPasteFromClipboard < dataGridViewDeckLoads.Rows.Count)
                {
                    dataGridViewDeckLoads.CurrentCell = dataGridViewDeckLoads.Rows[firstRowIndexForPasteFromClipboard].Cells[firstColumnIndexForPasteFromClipboard];
                }

                // Paste into affected deck block loads
                // First paste into the existing rows in the selection
                if (noOfExistingRowsToOverwrite > 0 && noOfRowsToInsert > 0)
                {
                    // Iterate over the rows in the selection and paste into the rows
                    for (int rowIdx = 0; rowIdx < noOfExistingRowsToOverwrite; rowIdx++)
                    {
                        int gridRowIdx = firstRowIndexForPasteFromClipboard + rowIdx;
                        if (gridRowIdx >= dataGridViewDeckLoads.Rows.Count)
                        {
                            break;
                        }
                        DataGridViewRow row = dataGridViewDeckLoads.Rows[gridRowIdx];
                        var dataRowView = row.DataBoundItem as DataRowView;
                        var deckLoad = dataRowView?.Row as CDistributedLoadRow;
                        if (deckLoad != null)
                        {
                            copyPasteManager.PasteDataFromClipboardToNewRow(rowIdx, deckLoad, ignoredKeysList);
                        }
                    }
                }
                else
                {
                    // Paste into (selected) existing rows. If there are multiple rows selected, we will paste the same to all of them.
                    copyPasteManager.PasteDataFromClipboard();
                }

                // Update equivalent deck blocks in other considered load conditions
                if (deckLoadsToUpdateAdditionallyInSelectedLoadConditions != null)
                {
                    foreach (var kvp in deckLoadsToUpdateAdditionallyInSelectedLoadConditions)
                    {
                        int rowIndex = kvp.Key;
                        List<CDistributedLoadRow> loadsInOtherConditions = kvp.Value;
                        foreach (CDistributedLoadRow deckLoadToUpdate in loadsInOtherConditions)
                        {
                            if (deckLoadToUpdate.RowState != DataRowState.Deleted && deckLoadToUpdate.RowState != DataRowState.Detached)
                            {
                                copyPasteManager.PasteDataFromClipboardToNewRow(rowIndex, deckLoadToUpdate, ignoredKeysList);
                            }
                        }
                    }
                }
            }

            // Runs for every paste path except the cancelled column question.
            UpdateDeckLoadsGridCellsEnablingDisabling();
            UpdateLoadCondGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Returns the index of the lowest-numbered visible column, or -1 when the grid has no
        /// columns or none is visible.
        /// </summary>
        private int FindFirstVisibleColumn(DataGridView gridView)
        {
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (gridView.Columns[i].Visible)
                {
                    return i;
                }
            }

            return -1;
        }
                
        private void toolStripWLCreateStandard_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only when there is a current loading condition. The returned wheel load, which
        /// belongs to the current condition, is made current and selected, inside the
        /// StopUpdate/ContinueUpdate bracket.
        /// </summary>
        private void toolStripWLCreateNew_Click(object sender, EventArgs e)
        {
            if (_currentLoadCondition != null)
            {
                StopUpdate();

                CWheelLoadRow wheelLoad = CreateWheelLoadForAllSelectedLoadingConditions();
                if (wheelLoad != null)
                {
                    SetCurrentWheelLoad(wheelLoad);
                    SelectWheelLoad(wheelLoad);
                }

                ContinueUpdate();
            }
        }

        /// <summary>
        /// Creates one wheel load in each non-null selected loading condition. All of them get the
        /// same name id, computed once from the whole selection. Returns the load created for the
        /// condition whose id matches the current condition. The result is null when that condition
        /// is not in the selection or its creation returned null.
        /// </summary>
        private CWheelLoadRow CreateWheelLoadForAllSelectedLoadingConditions()
        {
            var selectedLoadingConditions = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);

            CWheelLoadRow wheelLoadForCurrentLoadCond = null;

            CompAndLoadsDS compAndLoadsDataSet = _ctrl.Ship.CompAndLoads.DataSet;
            // Computed before any load is created, so the loads added in the loop do not influence
            // the shared name id.
            var highestUniqueNameIdForNewDefaultLoad = MultiEditOfWheelLoads.GetHighestUniqueNameIdForNewDefaultLoad(selectedLoadingConditions, compAndLoadsDataSet);

            foreach (var loadingCondition in selectedLoadingConditions)
            {
                if (loadingCondition != null)
                {
                    CWheelLoadRow wheelLoad = MultiEditOfWheelLoads.CreateWheelLoad(loadingCondition, _ctrl.RuleCategory, MelvenixRv5Command);
                    if (wheelLoad != null)
                    {
                        wheelLoad.mName = highestUniqueNameIdForNewDefaultLoad;
                    }

                    if (loadingCondition.CLoadCondition_Id == _currentLoadCondition?.CLoadCondition_Id)
                    {
                        wheelLoadForCurrentLoadCond = wheelLoad;
                    }
                }
            }

            // The filter is refreshed only when more than one condition received a new load.
            if (selectedLoadingConditions.Count > 1)
            {
                UpdateWheelLoadsFilter();
            }

            return wheelLoadForCurrentLoadCond;
        }

        #region WheelLoads

        private void toolStripMenuItemWLEdit_Click(object sender, EventArgs e)
        {
            EditWheelLoads();
        }

        private void toolStripWLEdit_Click(object sender, EventArgs e)
        {
            EditWheelLoads();
        }

        /// <summary>
        /// Uses the same multi-edit pattern as the other grids, but only when more than one row has
        /// selected cells. The common wheel loads are collected from the selected conditions before
        /// the dialog opens. After OK, they are updated to match the dialog's changes.
        /// </summary>
        private void EditWheelLoads()
        {
            var selectedDataGridViewRows = new List<DataGridViewRow>();
            GetWheelLoadDataGridViewRowsWhereCellsSelected(selectedDataGridViewRows);

            if (selectedDataGridViewRows.Count > 1)
            {
                // Kept false while the dialog is open and reset to true afterwards on both OK and
                // Cancel.
                _processComboBoxSelectedIndexChanged = false;

                // Commit current edit
                dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                dataGridViewWheelLoads.EndEdit();

                var selectedLoadingConditions = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                // We are editing multiple wheel loads at the same time. Keep a list of loads for which we have already used the dialog to edit.
                List<MultiEditWheelLoadDictionary> multiEditWheelLoadsDictList = MultiEditOfWheelLoads.GetCommonWheelLoadsForMultipleLoadingConditions(selectedLoadingConditions);

                var editWheelLoadDlg = new EditCompartmentLoadPropertiesDlg(110, null, ConditionTypeEnum.GlobalHullLoad, null);
                editWheelLoadDlg.SetDataGridViewRows(selectedDataGridViewRows);
                var res = editWheelLoadDlg.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    UpdateWheelLoadsGridCellsEnablingDisabling();
                    UpdateLoadCondGridCellsEnablingDisabling();
                    
                    // Update other loads that were not set as part of multi-edit
                    var compAndLoadsDataSet = _ctrl.Ship.CompAndLoads.DataSet;
                    MultiEditOfWheelLoads.UpdateCommonWheelLoadsAfterUseOfEditDialog(multiEditWheelLoadsDictList, compAndLoadsDataSet);
                }

                _processComboBoxSelectedIndexChanged = true;
            }
        }

        private void toolStripWLDelete_Click(object sender, EventArgs e)
        {
            DeleteWheelLoads();
        }

        /// <summary>
        /// Returns without change when the control is read-only or a data set is missing. The
        /// multi-condition check may change the list's contents, so the count is tested again. The
        /// deletions are batched between StopUpdate and ContinueUpdate, with a single notification
        /// at the end.
        /// </summary>
        private void DeleteWheelLoads()
        {
            ShipDataDS setupDataSet = _ctrl.Ship.ShipData.DataSet;
            if (_isReadOnly || setupDataSet == null)
                return;
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
                return;

            var selectedWheelLoads = new List<CWheelLoadRow>();
            GetSelectedWheelLoads(selectedWheelLoads);
            if (selectedWheelLoads.Count > 0)
            {
                var selectedLoadingConditions = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                MultiEditOfWheelLoads.CheckIfDeleteWheelLoadsForMultiSelectedLoadConditions(selectedWheelLoads, selectedLoadingConditions);
                if (selectedWheelLoads.Count > 0)
                {
                    StopUpdate();
                    foreach (var wheelLoad in selectedWheelLoads)
                    {
                        DeleteWheelLoad(wheelLoad);
                    }
                    ContinueUpdate();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                }
            }
        }

        private void toolStripWLResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingWheelLoads();
        }

        private void ResetSortingWheelLoads()
        {
            // An empty Sort string clears the wheel load view's sort; with no view, nothing
            // happens.
            if (_wheelLoadsDataView != null)
                _wheelLoadsDataView.Sort = "";
        }

        private void toolStripMenuItemWLCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardWheelLoads();
        }

        /// <summary>
        /// Commits the pending edit, copies through the lazily created manager, and then records
        /// both the selected wheel loads and the upper-left copied cell; each new copy replaces the
        /// previous list.
        /// </summary>
        private void CopyToClipboardWheelLoads()
        {
            dataGridViewWheelLoads.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridViewWheelLoads.EndEdit();

            if (_wheelLoadsCopyPasteManager == null)
            {
                _wheelLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewWheelLoads);
            }

            DataGridCopyPasteManager copyPasteManager = _wheelLoadsCopyPasteManager;
            copyPasteManager.CopyDataToClipboard();

            UpdateWheelLoadsButtons();

            _lastCopiedWheelLoads = new List<CWheelLoadRow>();
            GetSelectedWheelLoads(_lastCopiedWheelLoads);
            _lastCopiedUpperLeftCell = copyPasteManager.GetUpperLeftSelectedCell();
        }

        private void toolStripMenuItemWLPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardWheelLoads();
        }
        #endregion
    }
}
