/*
 * Handles the toolbar and context-menu commands for the loading-condition, compartment-load,
 * hatch-cover-load and container-on-deck grids of this control, turning each click into edits of
 * the CompAndLoadsDS data set held by _ctrl.Ship. Most actions follow one path: collect the
 * selected rows or conditions from the grid, run the work through the HSR command or the MELVENIX
 * RV5 command according to _ctrl.RuleCategory, then refresh selection, filters, cell enabling,
 * buttons and messages. Bulk changes are wrapped between StopUpdate and ContinueUpdate, and most
 * end with NotifyTableInfoChanged on the cross-section component. Several actions are virtual
 * hooks, so a derived control can replace or supply them.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl
    {

        #region eventhandlers loading conditions

        /// <summary>
        /// Opens the multi-row edit dialog for loading conditions; with one or no selected rows
        /// nothing happens here, since the dialog is shown only when more than one row is selected.
        /// </summary>
        private void EditLoadingConditions()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            // The false argument is passed through to the row collector unchanged; the rows found
            // are handed to the dialog, which edits them directly.
            GetLoadingConditionDataGridViewRowsWhereCellsSelected(rows, false);
            if (rows.Count > 1)
            {
                // The command chosen here is passed into the dialog, so the dialog's edits follow
                // the rules of the current category.
                CommonCommand_PrescriptiveLoads commonCommand = MelvenixRv5Command;
                // HSR uses the HSR command, and every other rule category uses the MELVENIX RV5
                // command.
                if (_ctrl.RuleCategory == CategoryEnum.HSR)
                    commonCommand = HsrCommand;

                // The dialog gets the controller, the control's ConditionType and the chosen
                // command, unlike the compartment-load dialog further down, which gets none of
                // these.
                var editCompartmentLoadPropertiesDlg = new EditCompartmentLoadPropertiesDlg((int)CsisModel.Constants.EditCompartmentLoadPropertiesDlgId.EditLoadingCondition, _ctrl, ConditionType, commonCommand);
                editCompartmentLoadPropertiesDlg.SetDataGridViewRows(rows);
                editCompartmentLoadPropertiesDlg.Text = "Edit loading conditions";
                if (editCompartmentLoadPropertiesDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // A change of load scenario to survival or transit is handled by running both
                    // create-new handlers with null sender and arguments.
                    if (editCompartmentLoadPropertiesDlg.LoadScenarioChangedToSurvival || editCompartmentLoadPropertiesDlg.LoadScenarioChangedToTransit)
                    {
                        //  let the new loading condition be selected as the first row in grid
                        toolStripACCreateNew_Click(null, null);
                        toolStripDPCreateNew_Click(null, null);
                    }
                    // After an accepted dialog the combo-box selection logic is rerun and buttons
                    // and cell enabling are refreshed, because the edited conditions may now allow
                    // or forbid different actions.
                    ComboBoxSelectedIndexChangedLoadCond();
                    UpdateCompartmentLoadsButtons();
                    UpdateLoadCondGridCellsEnablingDisabling();
                }
            }
        }

        private void toolStripButtonLCCopy_Click(object sender, EventArgs e)
        {
            DuplicateLoadingConditions();
        }

        /// <summary>
        /// Copies every selected loading condition together with any slave conditions that point to
        /// it as their master, then selects the new master copies in the grid.
        /// </summary>
        protected virtual void DuplicateLoadingConditions()
        {
            // Both data sets must exist; without either the method does nothing.
            if (_ctrl.Ship.ShipData.DataSet == null)
                return;
            CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
                return;

            List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
            if (selLoadConds.Count > 0)
            {
                // Commits any cell edit in progress so the duplicate is made from the value the
                // user just typed, not from the last stored one.
                dataGridViewLoadingConditions.CommitEdit(DataGridViewDataErrorContexts.Commit);
                // Grid updates stay stopped until ContinueUpdate at the end of this block; nothing
                // in between returns early.
                StopUpdate();
                List<CLoadCondition> newLoadConds = new List<CLoadCondition>();
                foreach (CLoadCondition loadCond in selLoadConds)
                {
                    if (loadCond != null)
                    {
                        // The copy is named by prefixing the source name, e.g. "Ballast" becomes
                        // "Copy_of_Ballast"; a condition with a null name gives just "Copy_of_".
                        string newName = "Copy_of_";
                        if (!loadCond.IsmNameNull())
                            newName += loadCond.mName;
                        // A null result means no copy was made; such a condition is skipped, and
                        // its slaves are then not copied either.
                        var newLoadCond = LoadConditionDSF.DuplicateLoadingCondition(loadCond, compAndLoadsDS, _ctrl.SelectedVesselId, 2, newName, null);
                        if (newLoadCond != null)
                        {
                            newLoadConds.Add(newLoadCond);
                            //  if loadCond is a master loading condition for ice class - then check if it has slave loading condition(s) and duplicate these
                            var slaveLoadConds = LoadConditionDSF.GetSlaveLoadingConditions(_ctrl.Ship.CompAndLoads.DataSet.CLoadConditionTable, loadCond.C_OID);
                            // Slaves are looked up by the C_OID of the source master, so each
                            // copied slave is relinked to the new master below; without that
                            // relink the copy would still belong to the old master.
                            foreach (var slaveLoadCond in slaveLoadConds)
                            {
                                newName = "Copy_of_";
                                if (!slaveLoadCond.IsmNameNull())
                                    newName += slaveLoadCond.mName;
                                var slaveLoadCondNew = LoadConditionDSF.DuplicateLoadingCondition(slaveLoadCond, compAndLoadsDS, _ctrl.SelectedVesselId, 2, newName, null);
                                if (slaveLoadCondNew != null)
                                    slaveLoadCondNew.mMasterC_OID = newLoadCond.C_OID;
                            }
                        }
                    }
                }
                //  select only the new ones
                bool firstRow = true;
                // Only the new masters are collected in newLoadConds, so copied slaves are created
                // but not selected; the first new master also becomes the current condition.
                foreach (CLoadCondition loadCondition in newLoadConds)
                {
                    if (firstRow)
                    {
                        firstRow = false;
                        SetCurrentLoadingCondition(loadCondition);
                    }

                    SelectLoadingCondition(loadCondition);
                }

                // Refreshing the temporary attribute columns and notifying the cross-section view
                // happen before ContinueUpdate, so the grid redraws once with the new rows.
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                ContinueUpdate();
                UpdateMessages(true);
            }
        }

        private void toolStripButtonLCDelete_Click(object sender, EventArgs e)
        {
            DeleteLoadingConditions();
        }

        /// <summary>
        /// Deletes the selected loading conditions after a Yes/No question, removing with them
        /// their slave conditions, their messages and their compartment loads.
        /// </summary>
        protected virtual void DeleteLoadingConditions()
        {
            ShipDataDS shipDataDS = _ctrl.Ship.ShipData.DataSet;
            // A read-only control or a missing ship data set blocks deletion without any prompt.
            if (_isReadOnly || shipDataDS == null)
                return;
            CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
                return;

            List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
            if (selLoadConds.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show("Do you want to delete the selected loading conditions?", "Delete loading conditions", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    StopUpdate();
                    List<CLoadCondition> slaveLoadConds = new List<CLoadCondition>();
                    foreach (var loadCond in selLoadConds)
                        slaveLoadConds.AddRange(LoadConditionDSF.GetSlaveLoadingConditions(_ctrl.Ship.CompAndLoads.DataSet.CLoadConditionTable, loadCond.C_OID));
                    // Slave conditions are gathered for every selected master before any row is
                    // deleted, because GetSlaveLoadingConditions reads the table and would no
                    // longer see a master's slaves once the master row is gone. A slave that was
                    // itself selected is added only once.
                    selLoadConds.AddRange(slaveLoadConds.Distinct().Where(s => !selLoadConds.Contains(s)).ToList());
                    // The current condition is cleared in both this control and the controller
                    // before any row is deleted, so neither keeps hold of a deleted row.
                    _currentLoadCondition = null;
                    _ctrl.CurrentLoadCondition = null;
                    // The compartment-load view is filtered to a placeholder condition ID so it
                    // does not list loads of conditions being deleted; UpdateCompLoadsFilter sets
                    // a real filter afterwards.
                    _compLoadsDataView.RowFilter = "LoadConditionID = '<no load conditions>'";
                    foreach (CLoadCondition condLoad in selLoadConds)
                    {
                        // Messages are deleted by C_OID, so a condition without an ID has no
                        // messages removed; its loads and the row itself are still deleted.
                        if (!condLoad.IsC_OIDNull())
                        {
                            MelvenixRv5Command.DeleteLoadingConditionMessages(condLoad.C_OID, true, true, true);
                        }
                        // Each compartment load goes through DeleteCompartmentLoad before the
                        // condition row is deleted, so the loads are not left pointing at a
                        // deleted condition.
                        CCompLoad[] compLoads = condLoad.GetCCompLoadRows();
                        if (compLoads != null && compLoads.Length > 0)
                        {
                            foreach (CCompLoad compLoad in compLoads)
                                DeleteCompartmentLoad(compLoad);
                        }
                        condLoad.Delete(); //  delete loading condition and reset datagrid with compartment loads
                    }
                    UpdateCompLoadsFilter();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                    ContinueUpdate();
                    // Fatigue controls are refreshed because the set of remaining conditions has
                    // changed.
                    UpdateVisibleFatigueControls();
                    UpdateMessages(true);
                }
            }
        }

        /// <summary>
        /// Runs the target-load recalculation and then clears the cross-section component's error
        /// list.
        /// </summary>
        private void toolStripLCRecalcTargets_Click(object sender, EventArgs e)
        {
            RecalculateTargetLoads();
            _ctrl.CrossSectionComponent.Errors.Clear();
        }

        /// <summary>
        /// Virtual hook with an empty body in this class; the target recalculation happens only in
        /// a derived control that overrides it.
        /// </summary>
        protected virtual void RecalculateTargetLoads() { }

        private void toolStripButtonLCResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingLoadingConditions();
        }

        /// <summary>
        /// An empty Sort string removes the column sort so the view shows rows in their underlying
        /// order; a null view is ignored.
        /// </summary>
        private void ResetSortingLoadingConditions()
        {
            if (_loadCondsDataView != null)
                _loadCondsDataView.Sort = "";
        }

        private void toolStripMenuItemLCCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardLoadingConditions();
        }

        /// <summary>
        /// Copy and paste both switch the grid to programmatic edit mode and end any edit in
        /// progress, so the clipboard works on committed cell values rather than a half-typed one.
        /// </summary>
        private void CopyToClipboardLoadingConditions()
        {
            dataGridViewLoadingConditions.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewLoadingConditions.EndEdit();
            // A new copy-paste manager is made on every call here, unlike the hatch-cover grid,
            // which keeps one manager between copy and paste.
            var copyPasteManager = new DataGridCopyPasteManager(dataGridViewLoadingConditions);
            copyPasteManager.CopyDataToClipboard();
            UpdateLoadingConditionsButtons();
        }

        private void toolStripMenuItemLCPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardLoadingConditions();
        }

        private void PasteFromClipboardLoadingConditions()
        {
            dataGridViewLoadingConditions.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewLoadingConditions.EndEdit();
            var copyPasteManager = new DataGridCopyPasteManager(dataGridViewLoadingConditions);
            copyPasteManager.PasteDataFromClipboard();
            // A paste can change loading-condition values, so compartment-load buttons and
            // loading-condition cell enabling are refreshed afterwards.
            UpdateCompartmentLoadsButtons();
            UpdateLoadCondGridCellsEnablingDisabling();
        }

        #endregion

        #region eventhandlers compartment loads

        private void toolStripCLCreateStandard_Click(object sender, EventArgs e)
        {
            CreateStandardCompartmentLoads(null);
        }

        /// <summary>
        /// Creates the rule-defined standard compartment loads for the current loading condition; a
        /// null list means all compartments are used.
        /// </summary>
        private void CreateStandardCompartmentLoads(List<CCompartment> compartments)
        {
            if (compartments == null)
            {
                compartments = new List<CCompartment>();
                GetCompartmentsAll(compartments);
            }

            StopUpdate();

            List<CCompLoad> newCompLoads = new List<CCompLoad>();

            // Categories not listed in this switch create nothing, so newCompLoads stays empty and
            // only the notify and ContinueUpdate steps run.
            switch (_ctrl.RuleCategory)
            {
                case CategoryEnum.HSR:
                    HsrCommand.CreateStandardCompartmentLoads(_currentLoadCondition, ConditionType, compartments, newCompLoads);
                    break;
                case CategoryEnum.GALRETO_1996:
                case CategoryEnum.MELVENIX_RV_2004_July:
                case CategoryEnum.MELVENIX_RV_2004_April:
                case CategoryEnum.MELVENIX_RV_2003_April:
                    MelvenixRv5Command.CreateStandardCompartmentLoads(_currentLoadCondition, ConditionType, compartments, newCompLoads);
                    break;
            }
            // The controller's current condition is set to this control's current condition after
            // creation, so both refer to the same condition.
            _ctrl.CurrentLoadCondition = _currentLoadCondition;
            if (newCompLoads.Count > 0)
            {
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                // The first new load becomes current, then each new load still in the table is
                // selected; a row the command left Deleted or Detached is skipped.
                SetCurrentCompartmentLoad(newCompLoads[0]);
                foreach (CCompLoad compLoad in newCompLoads)
                {
                    if (compLoad.RowState != DataRowState.Deleted && compLoad.RowState != DataRowState.Detached)
                        SelectCompartmentLoad(compLoad);
                }

                UpdateMessages(true);
            }
            _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
            ContinueUpdate();
        }

        /// <summary>
        /// Gets the compartments to load, either from a selection dialog or from the tank plan, and
        /// creates loads only if at least one compartment was chosen.
        /// </summary>
        private void toolStripCLCreateNew_Click(object sender, EventArgs e)
        {
            List<CCompartment> compartments = new List<CCompartment>();
            // In the dialog path only compartments the rule command reports as relevant for the
            // current condition and symmetry setting are offered; a cancelled dialog leaves the
            // list empty, so nothing is created.
            if (UsedFromDialog)
            {
                //  check  which compartments, not alread having a compartment load, is allowed for compartment selection
                List<CCompartment> allowedCompartments = new List<CCompartment>();
                switch (_ctrl.RuleCategory)
                {
                    case CategoryEnum.HSR:
                        HsrCommand.GetCompartmentsRelevantForCompartmentLoads(_currentLoadCondition, _ctrl.IsSymmetricModel, allowedCompartments);
                        break;
                    case CategoryEnum.GALRETO_1996:
                    case CategoryEnum.MELVENIX_RV_2004_July:
                    case CategoryEnum.MELVENIX_RV_2004_April:
                    case CategoryEnum.MELVENIX_RV_2003_April:
                        MelvenixRv5Command.GetCompartmentsRelevantForCompartmentLoads(_currentLoadCondition, _ctrl.IsSymmetricModel, allowedCompartments);
                        break;
                }
                SelectCompartmentsDlg selectCompartmentsDlg = new SelectCompartmentsDlg(allowedCompartments);
                if (selectCompartmentsDlg.ShowDialog() == DialogResult.OK)
                    selectCompartmentsDlg.GetSelctedCompartments(compartments);
            }
            else
                GetCompartmentsSelectedInTankPlan(compartments);
            if (compartments.Count > 0)
                CreateNewCompartmentLoads(compartments);
        }

        /// <summary>
        /// Creates compartment loads for the given compartments, for all selected loading
        /// conditions at once when more than one is selected, or else for the current condition
        /// only.
        /// </summary>
        protected virtual void CreateNewCompartmentLoads(List<CCompartment> compartments)
        {
            StopUpdate();
            List<CCompLoad> newCompLoads = new List<CCompLoad>();

            List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
            // With two or more selected conditions, the multi-condition command receives the whole
            // selection; with one or none it works on _currentLoadCondition.
            if (selLoadConds.Count > 1)
            {
                switch (_ctrl.RuleCategory)
                {
                    case CategoryEnum.HSR:
                        HsrCommand.CreateNewCompartmentLoadsForMultiSelectedLoadConditions(selLoadConds, ConditionType, compartments, newCompLoads);
                        break;
                    case CategoryEnum.GALRETO_1996:
                    case CategoryEnum.MELVENIX_RV_2004_July:
                        MelvenixRv5Command.CreateNewCompartmentLoadsForMultiSelectedLoadConditions(selLoadConds, ConditionType, compartments, newCompLoads);
                        break;
                }
            }
            else
            {
                switch (_ctrl.RuleCategory)
                {
                    case CategoryEnum.HSR:
                        HsrCommand.CreateNewCompartmentLoads(_currentLoadCondition, ConditionType, compartments, newCompLoads);
         
                        break;
                    case CategoryEnum.GALRETO_1996:
                    case CategoryEnum.MELVENIX_RV_2004_July:
                    case CategoryEnum.MELVENIX_RV_2004_April:
                    case CategoryEnum.MELVENIX_RV_2003_April:
                        MelvenixRv5Command.CreateNewCompartmentLoads(_currentLoadCondition, ConditionType, compartments, newCompLoads);

                        break;
                }
            }

            // The compartment-load filter is updated before the new loads are made current, so
            // that the new rows can be found in the filtered grid.
            UpdateCompLoadsFilter();

            _ctrl.CurrentLoadCondition = _currentLoadCondition;
            _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged(); 

            if (newCompLoads.Count > 0)
            {
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                SetCurrentCompartmentLoad(newCompLoads[0]);
                foreach (CCompLoad compLoad in newCompLoads)
                {
                    // Rows the command already deleted or detached are not selected, as in
                    // CreateStandardCompartmentLoads.
                    if (compLoad.RowState != DataRowState.Deleted && compLoad.RowState != DataRowState.Detached)
                        SelectCompartmentLoad(compLoad);
                }

                UpdateMessages(true);
            }
            ContinueUpdate();
        }

        private void toolStripCLEdit_Click(object sender, EventArgs e)
        {
            EditCompartmentLoads();
        }

        private void toolStripMenuItemCLEdit_Click(object sender, EventArgs e)
        {
            EditCompartmentLoads();
        }

        /// <summary>
        /// Edits the selected compartment-load cells across several loading conditions at once;
        /// with one or no selected rows nothing happens.
        /// </summary>
        private void EditCompartmentLoads()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            GetCompartmentLoadDataGridViewRowsWhereCellsSelected(rows);
            if (rows.Count > 1)
            {
                // Combo-box selection handling stays off while the dialog is open and is turned
                // back on at the end, whether the dialog was accepted or not.
                _processComboBoxSelectedIndexChanged = false;
                //  stop edit because correct values are collected by the methods
                //  GetCommonCompartmentLoadsForMultipleLoadingConditions and UpdateCommonCompartmentLoadsAfterUseOfEditDialog
                //      when reading from/writing to source (model)
                dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
                dataGridViewCompartmentLoads.EndEdit();

                List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
                // The common loads of the selected conditions are read before the dialog opens and
                // written back to the data set only if the dialog returns OK.
                List<MultiEditCompartmentLoadDictionary> compLoadRows = MultiEditOfCompartmentLoads.GetCommonCompartmentLoadsForMultipleLoadingConditions(selLoadConds);
                // Unlike the loading-condition dialog, this one gets no controller or command and
                // a fixed SEAGOING condition type.
                var editCompartmentLoadPropertiesDlg = new EditCompartmentLoadPropertiesDlg((int)CsisModel.Constants.EditCompartmentLoadPropertiesDlgId.EditCompartmentLoadOrMultipleLoadingCondition, null, ConditionTypeEnum.SEAGOING, null);
                editCompartmentLoadPropertiesDlg.SetDataGridViewRows(rows);
                if (editCompartmentLoadPropertiesDlg.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateCompLoadGridCellsEnablingDisabling();
                    UpdateLoadCondGridCellsEnablingDisabling();
                    CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
                    MultiEditOfCompartmentLoads.UpdateCommonCompartmentLoadsAfterUseOfEditDialog(compLoadRows, compAndLoadsDS);
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged(); 
                }
                _processComboBoxSelectedIndexChanged = true;
            }
        }

        private void toolStripCLDelete_Click(object sender, EventArgs e)
        {
            DeleteCompartmentLoads(); //  default argument is false - i.e. not initialized from featool
        }

        /// <summary>
        /// Deletes the selected compartment loads after checking them against the selected loading
        /// conditions; read-only mode or a missing data set stops it early.
        /// </summary>
        protected virtual void DeleteCompartmentLoads(bool calledFromFeaTool = false)
        {
            ShipDataDS shipDataDS = _ctrl.Ship.ShipData.DataSet;
            if (_isReadOnly || shipDataDS == null)
                return;
            CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
                return;

            List<CCompLoad> selCompLoads = new List<CCompLoad>();
            GetSelectedCompartmentLoads(selCompLoads);
            if (selCompLoads.Count > 0)
            {
                List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
                // The selected loads are checked against the selected conditions, and the count is
                // tested again afterwards since the list may come back empty.
                MultiEditOfCompartmentLoads.CheckIfDeleteCompartmentLoadsForMultiSelectedLoadConditions(selCompLoads, selLoadConds);
                if (selCompLoads.Count > 0)
                {
                    StopUpdate();
                    foreach (CCompLoad compLoad in selCompLoads)
                        DeleteCompartmentLoad(compLoad);
                    ContinueUpdate();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged(); 
                    if (!calledFromFeaTool) //  check to avoid problems when parametric optimisation is initialized (vesselhullmodel -> EditCompartmentViewPort -> DeleteCompartmentLoads (or maybe DeleteLoadingConditions))
                        UpdateMessages(true);
                }
            }
        }

        private void toolStripCLResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingCompartmentLoads();
        }

        private void ResetSortingCompartmentLoads()
        {
            if (_compLoadsDataView != null)
                _compLoadsDataView.Sort = "";
        }

        private void toolStripMenuItemCLCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardCompartmentLoads();
        }

        private void CopyToClipboardCompartmentLoads()
        {
            dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewCompartmentLoads.EndEdit();
            var copyPasteManager = new DataGridCopyPasteManager(dataGridViewCompartmentLoads);
            copyPasteManager.CopyDataToClipboard();
            UpdateCompartmentLoadsButtons();
        }

        private void toolStripMenuItemCLPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardCompartmentLoads();
        }

        private void PasteFromClipboardCompartmentLoads()
        {
            dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewCompartmentLoads.EndEdit();
            var copyPasteManager = new DataGridCopyPasteManager(dataGridViewCompartmentLoads);
            copyPasteManager.PasteDataFromClipboard();
            UpdateCompLoadGridCellsEnablingDisabling();
            _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged(); 
        }

        #endregion

        #region eventhandlers hatch cover loads

        private void toolStripHLCreateNew_Click(object sender, EventArgs e)
        {
            List<CHatchCoverArr> hatchCoverArrangements = new List<CHatchCoverArr>();
            GetHatchCoverArrangementsSelectedInView(hatchCoverArrangements);
            CreateNewHatchCoverLoads(hatchCoverArrangements);
        }

        protected virtual void CreateNewHatchCoverLoads(List<CHatchCoverArr> hatchCoverArrangements) { }

        private void toolStripHLEdit_Click(object sender, EventArgs e)
        {
            EditHatchCoverLoads();
        }

        private void toolStripMenuItemHLEdit_Click(object sender, EventArgs e)
        {
            EditHatchCoverLoads();
        }

        /// <summary>
        /// Multi-row edit of hatch-cover loads; it follows the same steps as EditCompartmentLoads
        /// but uses the hatch-cover helpers and does not notify the cross-section view afterwards.
        /// </summary>
        private void EditHatchCoverLoads()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            GetHatchCoverLoadDataGridViewRowsWhereCellsSelected(rows);
            if (rows.Count > 1)
            {
                _processComboBoxSelectedIndexChanged = false;
                //  stop edit because correct values are collected in the methods
                //  GetCommonHatchCoverLoadsForMultipleLoadingConditions and UpdateCommonHatchCoverLoadsAfterUseOfEditDialog
                //      when reading from/writing to source (model)
                dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
                dataGridViewHatchCoverLoads.EndEdit();

                List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
                // The false argument is passed to the helper that gathers the common hatch-cover
                // loads; its result is written back only after OK.
                List<MultiEditOfHatchCoverLoads.MultiEditHatchCoverLoadDictionary> hatchCoverLoadRows = MultiEditOfHatchCoverLoads.GetCommonHatchCoverLoadsForMultipleLoadingConditions(selLoadConds, false);
                var editCompartmentLoadPropertiesDlg = new EditCompartmentLoadPropertiesDlg((int)CsisModel.Constants.EditCompartmentLoadPropertiesDlgId.EditCompartmentLoadOrMultipleLoadingCondition, null, ConditionTypeEnum.SEAGOING, null);
                editCompartmentLoadPropertiesDlg.SetDataGridViewRows(rows);
                if (editCompartmentLoadPropertiesDlg.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateHatchCoverLoadsGridCellsEnablingDisabling();
                    UpdateLoadCondGridCellsEnablingDisabling();
                    CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
                    MultiEditOfHatchCoverLoads.UpdateCommonHatchCoverLoadsAfterUseOfEditDialog(hatchCoverLoadRows, compAndLoadsDS);
                }
                _processComboBoxSelectedIndexChanged = true;
            }
        }

        private void toolStripHLDelete_Click(object sender, EventArgs e)
        {
            DeleteHatchCoverLoads();
        }

        /// <summary>
        /// Deletes the selected hatch-cover loads, load couple rows included, after checking them
        /// against the selected loading conditions.
        /// </summary>
        private void DeleteHatchCoverLoads()
        {
            if (_ctrl.Ship.ShipData.DataSet == null)
                return;
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
                return;
            List<CHatchCoverLoad> selHatchCoverLoads = new List<CHatchCoverLoad>();
            GetSelectedHatchCoverLoads(selHatchCoverLoads, false); //  false => load couple rows are included
            if (selHatchCoverLoads.Count > 0)
            {
                List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
                GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
                // The list is passed by ref, so the check may replace it; the count is therefore
                // read again before deleting.
                MultiEditOfHatchCoverLoads.CheckIfDeleteHatchCoverLoadsForMultiSelectedLoadConditions(ref selHatchCoverLoads, selLoadConds);

                if (selHatchCoverLoads.Count > 0)
                {
                    StopUpdate();
                    foreach (CHatchCoverLoad hatchCoverLoad in selHatchCoverLoads)
                        DeleteHatchCoverLoad(hatchCoverLoad);
                    ContinueUpdate();
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged(); 
                }
            }
        }

        private void toolStripHLResetSorting_Click(object sender, EventArgs e)
        {
            ResetSortingHatchCoverLoads();
        }

        private void ResetSortingHatchCoverLoads()
        {
            if (_hatchCoverLoadsDataView != null)
                _hatchCoverLoadsDataView.Sort = "";
        }

        private void toolStripMenuItemHLCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyToClipboardHatchCoverLoads();
        }

        /// <summary>
        /// Copies the selected hatch-cover cells and also stores the loads copied and the
        /// upper-left cell, which PasteFromClipboardHatchCoverLoads needs.
        /// </summary>
        private void CopyToClipboardHatchCoverLoads()
        {
            dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewHatchCoverLoads.EndEdit();
            // The manager is created once and kept, so copy and paste share the same instance for
            // this grid.
            if (_hatchCoverLoadsCopyPasteManager == null)
                _hatchCoverLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewHatchCoverLoads);
            _hatchCoverLoadsCopyPasteManager.CopyDataToClipboard();
            UpdateHatchCoverLoadsButtons();

            //  store hatch cover loads (one for each row in case multi row selection => may have different length 
            //  (i.e. number of groups)

            _lastCopiedHatchCoverLoads = new List<CHatchCoverLoad>();
            // Stored without load couple rows; rows may hold different numbers of groups, so each
            // copied load is kept as a separate entry.
            GetSelectedHatchCoverLoads(_lastCopiedHatchCoverLoads, true); //  true => load couple rows are excluded
            //  store upper-left cell
            _lastCopiedUpperLeftCell = _hatchCoverLoadsCopyPasteManager.GetUpperLeftSelectedCell();
        }
        private void toolStripMenuItemHLPasteFromClipboard_Click(object sender, EventArgs e)
        {
            PasteFromClipboardHatchCoverLoads();
        }

        /// <summary>
        /// Pastes into the hatch-cover grid through the multi-edit helper, using the loads and
        /// upper-left cell stored by the last copy.
        /// </summary>
        private void PasteFromClipboardHatchCoverLoads()
        {
            dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewHatchCoverLoads.EndEdit();
            if (_hatchCoverLoadsCopyPasteManager == null)
                _hatchCoverLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewHatchCoverLoads);
            // The stored old cell value is cleared before pasting.
            _oldHatchCoverLoadCellValue = null;

            // The first visible column is found and passed to the paste helper.
            int firstVisibleColumn = FindFirstVisibleColumn(dataGridViewHatchCoverLoads);


            List<CLoadCondition> selLoadConds = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selLoadConds);
            bool successPasting = MultiEditOfHatchCoverLoads.PasteFromClipboardHatchCoverLoads(_ctrl.Ship.CompAndLoads.DataSet,
                   _ctrl.Ship.FrameTable.CFrametable, dataGridViewHatchCoverLoads, _hatchCoverLoadsCopyPasteManager,
                   firstVisibleColumn, _lastCopiedUpperLeftCell, _lastCopiedHatchCoverLoads, selLoadConds);

            // If the paste fails, filters and cell enabling are not refreshed.
            if (!successPasting)
                return;

            // The hatch-cover filter is refreshed only when more than one loading condition is
            // selected; with one, only cell enabling is updated.
            if (selLoadConds.Count > 1)
                UpdateHatchCoverLoadsFilter();
            UpdateHatchCoverLoadsGridCellsEnablingDisabling();
            UpdateLoadCondGridCellsEnablingDisabling();
        }

        #endregion

        #region eventhandlers container on deck loads

        /// <summary>
        /// Collects the container-on-deck arrangements selected in the view and passes them to the
        /// virtual create method.
        /// </summary>
        private void toolStripCDCreateNew_Click(object sender, EventArgs e)
        {
            List<CHatchCoverArr> contOnDeckArrangements = new List<CHatchCoverArr>();
            GetContOnDeckArrangementsSelectedInView(contOnDeckArrangements);
            CreateNewContainerOnDeckLoads(contOnDeckArrangements);
        }

        /// <summary>
        /// Virtual hook with an empty body here; container-on-deck loads are created only by a
        /// derived control that overrides it.
        /// </summary>
        protected virtual void CreateNewContainerOnDeckLoads(List<CHatchCoverArr> contOnDeckArrangements) { }

        /// <summary>
        /// The toolbar button and the context-menu item both call the same container-on-deck edit
        /// method.
        /// </summary>
        private void toolStripCDEdit_Click(object sender, EventArgs e)
        {
            EditContOnDeckLoads();
        }

        private void toolStripMenuItemCDEdit_Click(object sender, EventArgs e)
        {
            EditContOnDeckLoads();
        }
        #endregion

    }

}
