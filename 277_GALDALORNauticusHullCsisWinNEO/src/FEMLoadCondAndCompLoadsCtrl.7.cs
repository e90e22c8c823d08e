/*
 * Edits the loading conditions of the FEM tool and the compartment, hatch cover,
 * container-on-deck, crane and point loads attached to them, working on the CompAndLoads dataset
 * of the ship held by _ctrl. Most actions first collect the loading conditions picked in the grid
 * by selected rows or selected cells. They then pass the rule-specific work to HsrCommandLoad or
 * MelvenixRv5CommandLoad according to _ctrl.RuleCategory, and categories that neither switch lists
 * get no such work. Data changes are wrapped in StopUpdate and ContinueUpdate, followed by filter
 * refreshes and setting _ctrl.CurrentLoadCondition. The Update...Buttons methods only read the
 * current selection and set which toolbar and menu items are enabled, and they return at once
 * unless _toolEntered and _updateButtons are both set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// This class is used for Editing for Load conditions and corresponding Loads i.e Compartment Load , Hatch Cover load etc
    /// </summary>
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Updates the point load proxy with new point loads.
        /// </summary>
        /// <param name="newLoadCond">The new load cond.</param>
        private void UpdatePointLoadProxyWithNewPointLoads(CLoadCondition newLoadCond)
        {
            // Walks the point load rows of the given condition and adds one proxy row per load
            // object to the table behind _pointLoadsDataView, so the point load grid gets rows for
            // that condition's loads. Rows without a point, or whose point has no load object, are
            // skipped.
            foreach (CPointLoad cPL in newLoadCond.GetCPointLoadRows())
            {
                if (cPL.CPoint != null)
                {
                    CLoadObject loadObject = cPL.CPoint.CLoadObject;
                    if (loadObject != null)
                    {
                        // The cast is checked per row; if the view's table is not a
                        // PointLoadsProxy, no row is added and no error is raised.
                        PointLoadsProxy plp = _pointLoadsDataView.Table as PointLoadsProxy;
                        if (plp != null)
                        {
                            plp.AddNewLoadObjectRow(loadObject);
                        }
                    }
                }
            }
        }

        #region compartment loads
        /// <summary>
        /// Deletes the loading conditions.
        /// </summary>
        protected override void DeleteLoadingConditions()
        {
            // Nothing is deleted in read-only mode or when either the ship data or the
            // CompAndLoads dataset is missing.
            if ((_isReadOnly) || (_ctrl.Ship.ShipData.DataSet == null))
            {
                return;
            }
            var cAndLDataSet = _ctrl.Ship.CompAndLoads.DataSet;
            if (cAndLDataSet == null)
            {
                return;
            }

            List<CLoadCondition> lcToDelete = new List<CLoadCondition>();
            // A condition counts as selected if its row is selected or any of its cells is; with
            // none selected the user is not asked and nothing changes.
            GetSelectedLoadingConditionsForSelectedRowsAndCells(lcToDelete);

            if ( (lcToDelete.Count > 0) && (MessageBox.Show("Do you want to delete the selected loading conditions?", "Delete loading conditions", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                // The cursor is saved and changed only after the user confirms, so answering No
                // leaves it untouched.
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                // Grid updates stay suspended for the whole batch. The current condition is
                // cleared on this control and on _ctrl before any row is deleted, so neither keeps
                // pointing at a condition that may be among those removed.
                StopUpdate();
                _currentLoadCondition = null;
                _ctrl.CurrentLoadCondition = null;

                foreach (var loadCond in lcToDelete)
                {
                    // delete the compartment loads
                    var compartmentLoadRows = loadCond.GetCCompLoadRows();
                    // Child loads are removed before the condition row, each kind through its
                    // overridable Delete method, so the rule-specific deletion in
                    // DeleteCompartmentLoad runs for every compartment load; null or empty arrays
                    // are skipped.
                    if (compartmentLoadRows != null && compartmentLoadRows.Length > 0)
                    {
                        foreach (var compLoad in compartmentLoadRows)
                        {
                            DeleteCompartmentLoad(compLoad);
                        }
                    }
                    // delete the hatch cover loads
                    var hatchCoverLoadRows = loadCond.GetCHatchCoverLoadRows();
                    // Hatch cover loads of the condition go through DeleteHatchCoverLoad one by
                    // one.
                    if (hatchCoverLoadRows != null && hatchCoverLoadRows.Length > 0)
                    {
                        foreach (var hatchCoverLoad in hatchCoverLoadRows)
                        {
                            DeleteHatchCoverLoad(hatchCoverLoad);
                        }
                    }
                    // delete the crane loads
                    var craneLoadRows = loadCond.GetCCraneLoadsRows();
                    // Crane loads go through DeleteCraneLoad one by one.
                    if (craneLoadRows != null && craneLoadRows.Length > 0)
                    {
                        foreach (var craneLoad in craneLoadRows)
                        {
                            DeleteCraneLoad(craneLoad);
                        }
                    }
                    // delete the point loads
                    if (!loadCond.IsC_OIDNull())
                    {
                        // Point loads are not reached through the condition's own rows. Every load
                        // object in the dataset is scanned, and LoadConditionDSF is asked which
                        // condition each one belongs to. A condition whose C_OID is null skips
                        // this step, and its load objects are not removed here.
                        var loadCondID = loadCond.C_OID;
                        var loadObjectTable = cAndLDataSet.CLoadObjectTable;
                        var loadObjectsToDelete = new List<CLoadObject>();
                        var rowsPointLoadsProxy = _pointLoadsDataView.Table.Rows;
                        var pointLoadProxyToDelete = new List<PointLoadProxy>();
                        // Matches are only collected in this loop. Load objects and proxy rows are
                        // deleted in the two loops below, so neither the load object table nor the
                        // proxy Rows collection changes while it is being enumerated. Each
                        // matching load object scans the whole proxy table, so the work grows with
                        // load objects times proxy rows.
                        foreach (DataRow loadObjectRow in loadObjectTable.Select())
                        {
                            var loadObject = (CLoadObject)loadObjectRow;
                            if (LoadConditionDSF.GetLoadCondIdForLoadObject(loadObject) == loadCondID)
                            {
                                loadObjectsToDelete.Add(loadObject);
                                foreach (object rowPointLoadsProxy in rowsPointLoadsProxy)
                                {
                                    var plp = rowPointLoadsProxy as PointLoadProxy;
                                    if ((plp != null) && (plp.LoadObject == loadObject))
                                    {
                                        pointLoadProxyToDelete.Add(plp);
                                    }
                                }
                            }
                        }

                        // Load objects are deleted first, then the proxy rows that showed them in
                        // the point load grid.
                        foreach (CLoadObject loadObject in loadObjectsToDelete)
                        {
                            DeletePointLoadObject(loadObject);
                        }
                        foreach (PointLoadProxy plp in pointLoadProxyToDelete)
                        {
                            plp.Delete();
                        }
                    }
                    // The condition row itself is deleted last, after every load that referred to
                    // it.
                    loadCond.Delete();
                }

                // Filters and the cross-section table info are refreshed once after the whole
                // batch rather than once per condition.
                UpdateCompLoadsFilter();
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();

                ContinueUpdate();
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Recalculates the target loads.
        /// </summary>
        protected override void RecalculateTargetLoads()
        {
            // The method stops when either dataset is missing or when no condition is selected by
            // row or cell.
            if (_ctrl.Ship.ShipData.DataSet == null)
            {
                return;
            }
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
            {
                return;
            }
            List<CLoadCondition> LCToCalc = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(LCToCalc);
            if (LCToCalc.Count <= 0)
                return;
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // UpdateDataTables is called both before and after the rule-specific calculation of
            // target hull girder loads.
            UpdateDataTables();
            // Each selected condition gets its target hull girder loads from the command class of
            // the active rule, and GALRETO_1996 shares the MelvenixRv5BulkCarrier path. For other
            // categories nothing is computed, but tables and buttons are still refreshed.
            switch (_ctrl.RuleCategory)
            {
                case (int)CategoryEnum.HSR:
                    foreach (CLoadCondition lc in LCToCalc)
                    {
                        HsrCommandLoad.GetTargetHullGirderLoads(lc);
                    }
                    break;
                case (int)CategoryEnum.GALRETO_1996:
                case (int)CategoryEnum.MelvenixRv5BulkCarrier:
                    foreach (CLoadCondition lc in LCToCalc)
                    {
                        MelvenixRv5CommandLoad.GetTargetHullGirderLoads(lc);
                    }
                    break;
            }
            UpdateDataTables();
            // Buttons are refreshed because the enabled state of the recalculate button depends on
            // whether the selected conditions now have rule target loads.
            UpdateLoadingConditionsButtons();
            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// Create new compartment load objects
        /// </summary>
        /// <param name="compartments">Compartments for which new compartment load objects should be created; nothing is done for null</param>
        protected override void CreateNewCompartmentLoads(List<CCompartment> compartments)
        {
            // A null list returns before updates are suspended, so no StopUpdate/ContinueUpdate
            // pair is left open.
            if (compartments == null)
                return;
            StopUpdate();

            // The command methods append each load they create to newCompLoads. The list stays
            // empty for categories that neither switch handles.
            List<CCompLoad> newCompLoads = new List<CCompLoad>();
            List<CLoadCondition> listLC = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(listLC);

            // With more than one selected condition, loads are made for all of them. With one or
            // none, _currentLoadCondition is used. For example, cells selected in three condition
            // rows take the multi-condition path, while a single selected row uses the current
            // condition.
            if (listLC.Count > 1)
            {
                switch (_ctrl.RuleCategory)
                {
                    case (int)CategoryEnum.HSR:
                        HsrCommandLoad.CreateNewCompartmentLoadsForMultiSelectedLoadConditions(listLC, IsFatigue, compartments, newCompLoads);
                        break;
                    case (int)CategoryEnum.GALRETO_1996:
                    case (int)CategoryEnum.MelvenixRv5BulkCarrier:
                        MelvenixRv5CommandLoad.CreateNewCompartmentLoadsForMultiSelectedLoadConditions(listLC, IsFatigue, compartments, newCompLoads);
                        break;
                }
            }
            else
            {
                switch (_ctrl.RuleCategory)
                {
                    case (int)CategoryEnum.HSR:
                        HsrCommandLoad.CreateNewCompartmentLoads(_currentLoadCondition, IsFatigue, compartments, newCompLoads);
                        break;
                    case (int)CategoryEnum.GALRETO_1996:
                    case (int)CategoryEnum.MelvenixRv5BulkCarrier:
                        MelvenixRv5CommandLoad.CreateNewCompartmentLoads(_currentLoadCondition, IsFatigue, compartments, newCompLoads);
                        break;
                }
            }
            UpdateCompLoadsFilter();
            _ctrl.CurrentLoadCondition = _currentLoadCondition;
            _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();

            // Only when loads were made are the temporary attribute columns on _ctrl refreshed,
            // the first new load made current, and every new load selected in the grid.
            if (newCompLoads.Count > 0)
            {
                _ctrl.UpdateTemporaryCompLoadAttrColumns();

                SetCurrentCompartmentLoad(newCompLoads[0]);

                foreach (CCompLoad compLoad in newCompLoads)
                {
                    SelectCompartmentLoad(compLoad);
                }
            }
            ContinueUpdate();
        }

        /// <summary>
        /// Delete the selected compartment load objects
        /// </summary>
        protected override void DeleteCompartmentLoads(bool calledFromFeaTool = true)
        {
            base.DeleteCompartmentLoads();
        }

        /// <summary>
        /// Create new hatch cover load objects
        /// </summary>
        /// <param name="hatchCoverArrangements">Hatch cover or container on deck arrangements for which new hatch cover objects should be created</param>
        protected override void CreateNewHatchCoverLoads(List<CHatchCoverArr> hatchCoverArrangements)
        {
            // A null list returns before updates are suspended.
            if (hatchCoverArrangements == null)
                return;
            StopUpdate();

            List<CHatchCoverLoad> newHatchCoverLoads = null;
            List<CLoadCondition> loadCondition = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadCondition);
            // New hatch cover loads are made through MultiEditOfHatchCoverLoads for every selected
            // condition, for any rule category. Only the list made for the condition whose id
            // equals the current condition's id is kept for selection. If no selected condition
            // matches, loads are still created but nothing is selected.
            foreach (var lc in loadCondition)
            {
                List<CHatchCoverLoad> loadForLC = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(
                    ShipData.CsisShip.CompAndLoads.DataSet, lc, hatchCoverArrangements, _ctrl.RuleCategory);
                if (lc.CLoadCondition_Id == _currentLoadCondition?.CLoadCondition_Id)
                {
                    newHatchCoverLoads = loadForLC;
                }
            }

            // The first new load of the current condition becomes current, and all of that
            // condition's new loads are selected.
            if (newHatchCoverLoads != null && newHatchCoverLoads.Count > 0)
            {
                SetCurrentHatchCoverLoad(newHatchCoverLoads[0]);

                foreach (CHatchCoverLoad hcLoad in newHatchCoverLoads)
                {
                    SelectHatchCoverLoad(hcLoad);
                }
            }

            // filter
            UpdateHatchCoverLoadsFilter();
            // _ctrl is given the current condition again after the filter refresh, then updates
            // resume.
            _ctrl.CurrentLoadCondition = _currentLoadCondition;
            ContinueUpdate();
        }
        
        /// <summary>
        /// Create new container on deck load objects
        /// </summary>
        /// <param name="contOnDeckArrangements">Hatch cover or container on deck arrangements for which new hatch cover objects should be created</param>
        protected override void CreateNewContainerOnDeckLoads(List<CHatchCoverArr> contOnDeckArrangements)
        {
            // A null list returns before updates are suspended.
            if (contOnDeckArrangements == null)
                return;
            StopUpdate();

            List<CHatchCoverLoad> newContOnDeckLoads = null;
            List<CLoadCondition> loadCondition = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(loadCondition);
            foreach (var lc in loadCondition)
            {
                // Container-on-deck loads are created by the same hatch cover call, with the
                // container-on-deck arrangements passed in, and again only the current condition's
                // list is kept.
                var loadForLc = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(
                    ShipData.CsisShip.CompAndLoads.DataSet, lc, contOnDeckArrangements, _ctrl.RuleCategory);
                if (lc.CLoadCondition_Id == _currentLoadCondition?.CLoadCondition_Id)
                {
                    newContOnDeckLoads = loadForLc;
                }
            }

            if (newContOnDeckLoads != null && newContOnDeckLoads.Count > 0)
            {
                // The current load is set through the hatch cover setter, while selection uses
                // SelectContOnDeckLoad.
                SetCurrentHatchCoverLoad(newContOnDeckLoads[0]);

                foreach (var contOnDeck in newContOnDeckLoads)
                {
                    SelectContOnDeckLoad(contOnDeck);
                }
            }

            // filter
            UpdateContOnDeckLoadsFilter();
            _ctrl.CurrentLoadCondition = _currentLoadCondition;
            ContinueUpdate();
        }

        /// <summary>
        /// Deletes the compartment load from the table of the dataset that belongs to the given load case
        /// </summary>
        /// <param name="compLoad">The load rule CCompLoad</param>
        protected override void DeleteCompartmentLoad(CCompLoad compLoad)
        {
            if (compLoad == null)
                return;
            // Rows already deleted or detached are skipped, so a row removed through another path
            // is not processed a second time.
            if (compLoad.RowState == DataRowState.Deleted || compLoad.RowState == DataRowState.Detached)
                return;
            // The deletion is dispatched to the active rule's command class; for any other
            // category the row is left as it is.
            switch (_ctrl.RuleCategory)
            {
                case (int)CategoryEnum.HSR:
                    HsrCommandLoad.DeleteCSISCompartmentLoad(compLoad);
                    break;
                case (int)CategoryEnum.GALRETO_1996:
                case (int)CategoryEnum.MelvenixRv5BulkCarrier:
                    MelvenixRv5CommandLoad.DeleteCSISCompartmentLoad(compLoad);
                    break;
            }
        }
        /// <summary>
        /// Deletes the hatch cover object from the compartment loads table.
        /// </summary>
        /// <param name="hatchCoverLoad">The load rule hatch cover load</param>
        protected override void DeleteHatchCoverLoad(CHatchCoverLoad hatchCoverLoad)
        {
            if (hatchCoverLoad == null)
            {
                return;
            }
            // Nothing happens when the CompAndLoads dataset is missing; otherwise
            // MelvenixRv5CommandLoad performs the deletion whatever the rule category.
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
            {
                return;
            }
            MelvenixRv5CommandLoad.DeleteCSISHatchCoverLoad(hatchCoverLoad);
        }

        /// <summary>
        /// Deletes the container onDeck load from the compartment loads table.
        /// </summary>
        /// <param name="contOnDeckLoad">The row representation</param>
        protected override void DeleteContOnDeckLoad(CHatchCoverLoad contOnDeckLoad)
        {
            if (contOnDeckLoad == null)
            {
                return;
            }
            // Container-on-deck loads are CHatchCoverLoad rows, so they use the same delete call
            // as hatch cover loads, with the same dataset guard.
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
            {
                return;
            }
            MelvenixRv5CommandLoad.DeleteCSISHatchCoverLoad(contOnDeckLoad);
        }

        /// <summary>
        /// Updates the loading conditions buttons.
        /// </summary>
        protected override void UpdateLoadingConditionsButtons()
        {

            if (!_toolEntered) return;
            if (!_updateButtons) return;
            List<DataGridViewRow> selectedLCRows = new List<DataGridViewRow>();
            GetSelectedLoadingConditionDataGridViewRows(selectedLCRows);
            List<DataGridViewRow> cellsSelectedRows = new List<DataGridViewRow>();
            GetLoadingConditionDataGridViewRowsWhereCellsSelected(cellsSelectedRows, false);

            // Create-standard is enabled by default, and only GALRETO_1996 narrows it by ship
            // type.
            toolStripLCCreateStandard.Enabled = true;
            if (_ctrl.RuleCategory == (int)CategoryEnum.GALRETO_1996)
            {
                bool isIgcLoadsToBeIncluded = ShipHm.ApplicableRules.IsIgcLoadsToBeIncluded;
                // Dry cargo and tankers always qualify; container carriers qualify outside
                // fatigue, or in fatigue only when IGC loads are included. For example, a
                // container carrier in fatigue mode without IGC loads leaves the button disabled.
                toolStripLCCreateStandard.Enabled = ShipHm.ApplicableRules.IsDryCargo || ShipHm.ApplicableRules.IsTanker || (ShipHm.ApplicableRules.IsContainerCarrier && (!IsFatigue || isIgcLoadsToBeIncluded));
            }
            toolStripLCCreateNew.Enabled = true;
            // Copy, delete and recalculate need at least one selected condition row. Edit needs
            // cells selected in more than one row, so cells in a single row do not enable it.
            toolStripLCCopy.Enabled = selectedLCRows.Count > 0;
            toolStripLCDelete.Enabled = selectedLCRows.Count > 0;
            toolStripLCEdit.Enabled = cellsSelectedRows.Count > 1;
            toolStripMenuItemLCEdit.Enabled = cellsSelectedRows.Count > 1;
            toolStripLCRecalcTargets.Enabled = selectedLCRows.Count > 0;
            // For these five categories the recalculate state set above is replaced by a check of
            // each selected condition.
            if (_ctrl.RuleCategory == (int)CategoryEnum.CsrTanker ||
                _ctrl.RuleCategory == (int)CategoryEnum.CsrBulkCarrier ||
                _ctrl.RuleCategory == (int)CategoryEnum.HSR ||
                _ctrl.RuleCategory == (int)CategoryEnum.GALRETO_1996 ||
                _ctrl.RuleCategory == (int)CategoryEnum.MelvenixRv5BulkCarrier)
            {
                bool cAndLDataValid = true;
                List<CLoadCondition> selectedLC = new List<CLoadCondition>();
                GetSelectedLoadingConditions(selectedLC);
                // When the command class reports that a condition has no rule target hull girder
                // loads, isValid is set, an information message with the condition name and error
                // text is added, and the recalculate button stays enabled. For CsrTanker and
                // CsrBulkCarrier no case matches, isValid stays false, and the button ends up
                // disabled. For example, with two selected HSR conditions where one lacks target
                // loads, one message is added and the button is enabled.
                foreach (CLoadCondition lc in selectedLC)
                {
                    bool isValid = false;
                    string errorString = "";
                    switch (_ctrl.RuleCategory)
                    {
                        case (int)CategoryEnum.HSR:
                            if (!HsrCommandLoad.HasRuleTargetHullGirderLoads(lc, out errorString))
                            {
                                isValid = true;
                            }
                            break;
                        case (int)CategoryEnum.GALRETO_1996:
                        case (int)CategoryEnum.MelvenixRv5BulkCarrier:
                            if (!MelvenixRv5CommandLoad.HasRuleTargetHullGirderLoads(lc, out errorString))
                            {
                                isValid = true;
                            }
                            break;
                    }
                    if (isValid)
                    {
                        cAndLDataValid = false;
                        string message = lc.mName + ":      " + errorString;
                        _ctrl.CrossSectionComponent.Errors.Add(Common.Message.NewInformation(message, "SelectedLoadsTargetValuesValidation"));
                    }
                }
                toolStripLCRecalcTargets.Enabled = !cAndLDataValid;
            }
            if (_loadCondsDataView != null)
            {
                // Reset sorting is enabled only while the conditions view has a non-empty sort
                // string.
                toolStripLCResetSorting.Enabled = (_loadCondsDataView.Sort != "");
            }
        }

        /// <summary>
        /// Updates the compartment loads buttons
        /// </summary>
        protected override void UpdateCompartmentLoadsButtons()
        {
            if (!_toolEntered) return;
            if (!_updateButtons) return;

            #region some tests
            var selectedRows = new List<DataGridViewRow>();
            GetSelectedCompartmentLoadDataGridViewRows(selectedRows);

            var selectedCells = new List<DataGridViewRow>();
            GetCompartmentLoadDataGridViewRowsWhereCellsSelected(selectedCells);

            // A fresh copy-paste manager is built on every call here, whereas the hatch cover and
            // container-on-deck grids keep theirs in fields.
            var copyPasteManager = new DataGridCopyPasteManager(dataGridViewCompartmentLoads);

            // get selected compartments in tank plan
            var selectedCompartments = new List<CCompartment>();
            GetCompartmentsSelectedInTankPlan(selectedCompartments);

            // get compartments for which comp loads exist
            var compartments = new List<CCompartment>();
            GetCompartmentsFromCurrentLoadingCondition(compartments);

            // The flag starts true, and the loop stops at the first compartment that allows a new
            // load, so one such compartment is enough. GALRETO_1996 and MelvenixRv5BulkCarrier ask
            // the command class; other rules allow a compartment that has no load in the current
            // condition yet. For example, if A has a load and B has none, B clears the flag.
            bool selectedIsNotAllowed = true;
            for (int i = 0; (i < selectedCompartments.Count && selectedIsNotAllowed); i++)
            {
                if (_ctrl.RuleCategory == (int)CategoryEnum.GALRETO_1996 ||
                    _ctrl.RuleCategory == (int)CategoryEnum.MelvenixRv5BulkCarrier   )
                {
                    if (MelvenixRv5CommandLoad.NewCompartmentLoadAllowed(_currentLoadCondition, selectedCompartments[i]))
                    {
                        selectedIsNotAllowed = false;
                    }
                }
                else if (!(compartments.Contains(selectedCompartments[i])))
                {
                    selectedIsNotAllowed = false;
                }
            }
            #endregion

            // Create also needs a current condition and at least one compartment selected in the
            // tank plan.
            toolStripCLCreateNew.Enabled = ( _currentLoadCondition != null ) && (selectedCompartments.Count > 0) && (!selectedIsNotAllowed);
            toolStripCLEdit.Enabled = selectedCells.Count > 1;
            toolStripMenuItemCLEdit.Enabled = selectedCells.Count > 1;
            toolStripCLDelete.Enabled = selectedRows.Count > 0;
            if (_compLoadsDataView != null)
            {
                toolStripCLResetSorting.Enabled = (_compLoadsDataView.Sort != "");
            }
            toolStripMenuItemCLCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            toolStripMenuItemCLPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
        }

        /// <summary>
        /// Updates the hatch cover loads buttons
        /// </summary>
        protected override void UpdateHatchCoverLoadsButtons()
        {
            if (!_toolEntered) return;
            if (!_updateButtons) return;

            #region some tests
            var selectedRows = new List<DataGridViewRow>();
            GetSelectedHatchCoverLoadDataGridViewRows(selectedRows);

            var selectedCells = new List<DataGridViewRow>();
            GetHatchCoverLoadDataGridViewRowsWhereCellsSelected(selectedCells);

            var selectedHatCoverArrangements = new List<CHatchCoverArr>();
            GetHatchCoverArrangementsSelectedInView(selectedHatCoverArrangements);

            // The copy-paste manager is created on the first call and reused afterwards.
            if (_hatchCoverLoadsCopyPasteManager == null)
            {
                _hatchCoverLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewHatchCoverLoads);
            }
            #endregion
           
            // The existing hatch cover loads of the current condition are what each selected
            // arrangement is checked against.
            var hatchCoverLoadsForLC = _cmdLoad.GetAllHatchCoverLoadsForLoadingCondition(_currentLoadCondition);
            bool allHatchCoversExist = true;
            // Only arrangements with a set, positive number of hatch covers count here. Create is
            // enabled when at least one of them may get a new load; with no such arrangement
            // selected it stays disabled.
            foreach (CHatchCoverArr selArr in selectedHatCoverArrangements)
            {
                if (!selArr.IsmNoOfHatchCoversNull() && selArr.mNoOfHatchCovers > 0 && MultiEditOfHatchCoverLoads.NewHatchCoverLoadAllowed(hatchCoverLoadsForLC, selArr))
                {
                    allHatchCoversExist = false;
                }
            }
            toolStripHLCreateNew.Enabled = (_currentLoadCondition != null ) && (!allHatchCoversExist);
            toolStripHLEdit.Enabled = selectedCells.Count > 1;
            toolStripMenuItemHLEdit.Enabled = selectedCells.Count > 1;
            toolStripHLDelete.Enabled = selectedRows.Count > 0;
            if (_hatchCoverLoadsDataView != null)
            {
                toolStripHLResetSorting.Enabled = (_hatchCoverLoadsDataView.Sort != "");
            }
            toolStripMenuItemHLCopyToClipboard.Enabled = _hatchCoverLoadsCopyPasteManager.CopyToClipboardPossible();
            // Paste is always enabled on an empty grid; otherwise the copy-paste manager decides.
            if (dataGridViewHatchCoverLoads.Rows.Count > 0)
            {
                toolStripMenuItemHLPasteFromClipboard.Enabled = _hatchCoverLoadsCopyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                toolStripMenuItemHLPasteFromClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// Updates the container onDeck loads buttons.
        /// </summary>
        protected override void UpdateContOnDeckLoadsButtons()
        {
            if (!_toolEntered) return;
            if (!_updateButtons) return;

            #region some tests
            var selectedRows = new List<DataGridViewRow>();
            GetSelectedContOnDeckLoadDataGridViewRows(selectedRows);

            var selectedCells = new List<DataGridViewRow>();
            GetContOnDeckLoadDataGridViewRowsWhereCellsSelected(selectedCells);

            var selectedHatCoverArrangements = new List<CHatchCoverArr>();
            GetContOnDeckArrangementsSelectedInView(selectedHatCoverArrangements);

            if (_contOnDeckLoadsCopyPasteManager == null)
            {
                _contOnDeckLoadsCopyPasteManager = new DataGridCopyPasteManager(dataGridViewContOnDeckLoads);
            }
            #endregion

            // The existing container-on-deck loads of the current condition are used for the check
            // below.
            var contOnDeckLoadsForLC = _cmdLoad.GetAllContainerOnDeckLoadsForLoadingCondition(_currentLoadCondition);
            bool allCOnDExist = true;
            // This mirrors the hatch cover check but counts only arrangements whose number of
            // hatch covers is set and exactly zero.
            foreach (CHatchCoverArr selArr in selectedHatCoverArrangements)
            {
                if (!selArr.IsmNoOfHatchCoversNull() && selArr.mNoOfHatchCovers == 0 && MultiEditOfHatchCoverLoads.NewHatchCoverLoadAllowed(contOnDeckLoadsForLC, selArr))
                {
                    allCOnDExist = false;
                }
            }

            toolStripCDCreateNew.Enabled = (_currentLoadCondition != null ) && (!allCOnDExist);
            toolStripCDEdit.Enabled = selectedCells.Count > 1;
            toolStripMenuItemCDEdit.Enabled = selectedCells.Count > 1;
            toolStripCDDelete.Enabled = selectedRows.Count > 0;
            if (_contOnDeckLoadsDataView != null)
            {
                toolStripCDResetSorting.Enabled = (_contOnDeckLoadsDataView.Sort != "");
            }
            toolStripMenuItemCDCopyToClipboard.Enabled = _contOnDeckLoadsCopyPasteManager.CopyToClipboardPossible();
            // Paste is always enabled on an empty grid; otherwise the manager decides.
            if (dataGridViewContOnDeckLoads.Rows.Count > 0)
            {
                toolStripMenuItemCDPasteFromClipboard.Enabled = _contOnDeckLoadsCopyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                toolStripMenuItemCDPasteFromClipboard.Enabled = true;
            }
        }

        #endregion

        #region acceleration & pressures
        /// <summary>
        /// Tells whether a new acceleration row may be added for the condition, and returns the
        /// existing row if there is one. With no matching row, the answer is whether the
        /// condition's load case is dynamic; with a match, it returns false and hands back the
        /// first matched row. A null condition gives false and no row.
        /// </summary>
        protected override bool IsNewAccelerationApplicable(CLoadCondition loadCond, out CAccelerationRow existingAcceleration)
        {
            existingAcceleration = null;
            bool result = false;
            if (loadCond != null)
            {
                // The shared accelerations view is filtered by the condition id as a quoted
                // string, and the filter stays set on the view after the method returns.
                var filter = "CLoadCondition_Id = '" + loadCond.CLoadCondition_Id.ToString() + "'";
                _accelerationsDataView.RowFilter = filter;
                if (_accelerationsDataView.Count == 0)
                {
                    DNVRV5LoadingCondition lc = new DNVRV5LoadingCondition(loadCond, _ctrl.ShipHM);
                    // The load case comes from FEMCommands_LoadConditions and is cast to
                    // CSRHLoadCaseEnum before the dynamic test.
                    CSRHLoadCaseEnum loadCase = (CSRHLoadCaseEnum)FEMCommands_LoadConditions.GetCSISLoadConditionLoadCase(loadCond);
                    result = lc.IsDynamicCondition(loadCase);
                }
                else
                {
                    existingAcceleration = _accelerationsDataView[0].Row as CAccelerationRow;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same rule as accelerations, for dynamic sea pressure rows. With no row for the
        /// condition, the answer is whether its load case is dynamic; otherwise the result is false
        /// and the first existing row is returned. A null condition gives false.
        /// </summary>
        protected override bool IsNewDynamicPressureApplicable(CLoadCondition loadCond, out CDynamicSeaPressureRow existingDynSeaPressure)
        {
            existingDynSeaPressure = null;
            bool result = false;
            if (loadCond != null)
            {
                // The filter on the shared dynamic sea pressure view is left in place after the
                // method returns.
                var filter = "CLoadCondition_Id = '" + loadCond.CLoadCondition_Id.ToString() + "'";
                _dynamicSeaPressureDataView.RowFilter = filter;
                if (_dynamicSeaPressureDataView.Count == 0)
                {
                    DNVRV5LoadingCondition lc = new DNVRV5LoadingCondition(loadCond, _ctrl.ShipHM);
                    CSRHLoadCaseEnum loadCase = (CSRHLoadCaseEnum)FEMCommands_LoadConditions.GetCSISLoadConditionLoadCase(loadCond);
                    result = lc.IsDynamicCondition(loadCase);
                }
                else
                {
                    existingDynSeaPressure = _dynamicSeaPressureDataView[0].Row as CDynamicSeaPressureRow;
                }
            }
            return result;
        }
        #endregion
    }
}
