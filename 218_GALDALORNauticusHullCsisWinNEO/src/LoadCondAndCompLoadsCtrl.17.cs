/*
 * Decides which toolbar and context-menu commands are enabled for the load-condition,
 * compartment-load, deck, wheel, point, crane, acceleration and dynamic-pressure grids, and keeps
 * the compartment-load grid selection in step with the tank plan of the cross-section component.
 * The Update...Buttons methods return at once while _updateButtons is false; otherwise they
 * combine the grid's selection, the _isReadOnly flag, the current load condition and a copy/paste
 * manager for that grid. Rule-dependent checks go to HsrCommand for HSR and to MelvenixRv5Command
 * for the CSR-related categories. UpdateGridSelectionFromTankPlan clears _updateTankPlanSelection
 * and _updateButtons while it reselects rows, which makes UpdateTankPlanSelectionFromGrid and the
 * button updates return early until both flags are restored.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CrossSection;

using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {

        #region Protected Methods

        /// <summary>
        /// For a flooding control, swaps the item list of the condition column's combo-box editor
        /// for the flooding list that matches the row's load application (Tank or TrvBhd). It then
        /// reselects the entry whose Condition equals the cell's current int value. For other
        /// columns, non-flooding controls or a row with no load-condition record, the editor is
        /// left untouched.
        /// </summary>
        protected virtual void UpdateComboBoxCellEditingControlDataSource(DataGridViewComboBoxEditingControl editingControl)
        {            
            // The editing control can exist without a hosting grid or a current cell, so each link
            // is checked before it is used.
            if (editingControl != null && editingControl.EditingControlDataGridView != null && editingControl.EditingControlDataGridView.CurrentCell != null)
            {
                DataGridViewCell cell = editingControl.EditingControlDataGridView.CurrentCell;
                
                if (this.IsFlooding && cell.OwningColumn == this.colCondition)
                {
                    CompAndLoadsDS.CLoadCondition lc = GetLoadingConditionDataRow(cell.OwningRow);

                    if (lc != null)
                    {                    
                        HSRLoadApplicationEnum loadApp = GALDALOR.ShipRules.Common.CommonCommand_PrescriptiveLoads.GetCSISLoadConditionApplication(lc);

                        // Read before the data source is replaced, so the stored value can be
                        // matched against the new list.
                        int currentValue = (int)cell.Value;

                        // For any other application the editor keeps the data source it already
                        // had, and the loop below searches that list instead.
                        switch (loadApp)
                        {
                            case HSRLoadApplicationEnum.Tank:
                                editingControl.DataSource = LoadingType.DataSourceCSRHFloodingGeneral;                                             
                                break;

                            case HSRLoadApplicationEnum.TrvBhd:
                                editingControl.DataSource = LoadingType.DataSourceCSRHFloodingTrvBhd;     
                            break;
                        }

                        // Select the correct index depending on the condition (currently flooded or not)

                        List<LoadingTypeEntry> flooding = (List<LoadingTypeEntry>)editingControl.DataSource;

                        // The loop does not stop at the first hit: if two entries share a
                        // Condition, the later index is the one left selected. If none match,
                        // SelectedIndex is not set here.
                        for (int i = 0; i < flooding.Count; i++)
                        {
                            if (flooding[i].Condition == currentValue)
                            {
                                editingControl.SelectedIndex = i;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Enables the load-condition toolbar and menu items from the selection in the
        /// load-condition grid, from whether standard conditions already exist for ConditionType
        /// under the active rule category, and from the read-only flag.
        /// </summary>
        protected virtual void UpdateLoadingConditionsButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            // Two selections are gathered. Whole selected rows drive Copy and Delete. Rows that
            // merely contain selected cells drive the multi-row Edit, which needs more than one
            // such row.
            this.GetSelectedLoadingConditionDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetLoadingConditionDataGridViewRowsWhereCellsSelected(gridRectSelRows, false);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewLoadingConditions);

            bool stdLCondsExist = false;

            // Rule categories not listed here, MELVENIX among them, leave stdLCondsExist false, so
            // Create Standard stays enabled unless the control is read-only.
            switch (this._ctrl.RuleCategory)
            {
                case (int)RuleCategories.HSR:
                    stdLCondsExist = HsrCommand.StandardLoadingConditionsExist(this.ConditionType);
                    break;

                case (int)RuleCategories.CSR:
                case (int)RuleCategories.CSR_H:
                case (int)RuleCategories.Fatigue:
                case (int)RuleCategories.FatigueEnergyEfficiency:
                    stdLCondsExist = MelvenixRv5Command.StandardLoadingConditionsExist(this.ConditionType);
                    break;
            }

            // Standard conditions are created once per condition type; once they exist, this
            // button is disabled.
            this.toolStripLCCreateStandard.Enabled = !stdLCondsExist && !this._isReadOnly;


            // Read-only always disables Create New. Fatigue under a rule category other than
            // MELVENIX, CSR or CSRH allows a new condition only while no standard conditions
            // exist. In every other case it is always enabled.
            if (this._isReadOnly)
            {
                this.toolStripLCCreateNew.Enabled = false;
            }
            else if (this.IsFatigue && this._ctrl.RuleCategory != (int)RuleCategories.MELVENIX && this._ctrl.RuleCategory != (int)RuleCategories.CSR && this._ctrl.RuleCategory != (int)RuleCategories.CSR_H)
            {
                this.toolStripLCCreateNew.Enabled = !stdLCondsExist;
            }
            else
            {
                this.toolStripLCCreateNew.Enabled = true;
            }

            // Same rule-category test as for Create New. Example: with IsFatigue true,
            // RuleCategory HSR, two selected rows and standard conditions present, Copy is
            // disabled; with RuleCategory CSR it would be enabled.
            if (this.IsFatigue && this._ctrl.RuleCategory != (int)RuleCategories.MELVENIX && this._ctrl.RuleCategory != (int)RuleCategories.CSR && this._ctrl.RuleCategory != (int)RuleCategories.CSR_H)
            {
                this.toolStripLCCopy.Enabled = selectedRows.Count > 0 && !stdLCondsExist && _isReadOnly == false;
            }
            else
            {
                this.toolStripLCCopy.Enabled = selectedRows.Count > 0 && _isReadOnly == false;
            }

            this.toolStripLCDelete.Enabled = selectedRows.Count > 0 && _isReadOnly == false;
            this.toolStripLCEdit.Enabled = gridRectSelRows.Count > 1 && _isReadOnly == false;
            this.toolStripMenuItemLCEdit.Enabled = gridRectSelRows.Count > 1 && _isReadOnly == false;

            if (_loadCondsDataView != null)
            {
                // An empty Sort string means the view has no explicit sort order, so there is
                // nothing to reset.
                this.toolStripLCResetSorting.Enabled = _loadCondsDataView.Sort != "";
            }

            // Clipboard availability comes from a DataGridCopyPasteManager built fresh for this
            // grid on every call, and read-only disables both actions in addition.
            this.toolStripMenuItemLCCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible() && _isReadOnly == false;
            this.toolStripMenuItemLCPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible() && _isReadOnly == false;
        }

        /// <summary>
        /// Enables the compartment-load commands. Create Standard depends on the current load
        /// condition, the standard loading types of the rule category, and whether standard
        /// compartment loads already exist among the ship's compartments. Create New is decided
        /// differently inside a dialog and outside one.
        /// </summary>
        protected virtual void UpdateCompartmentLoadsButtons()
        {            
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedCompartmentLoadDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetCompartmentLoadDataGridViewRowsWhereCellsSelected(gridRectSelRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewCompartmentLoads);

            // A deleted, detached or untyped current condition is cleared here, so later steps and
            // later calls see null rather than a stale row. RowState is tested before
            // IsmLoadingTypeNull because reading a column of a deleted DataRow throws.
            if (_currentLoadCondition == null || _currentLoadCondition.RowState == DataRowState.Deleted ||
                _currentLoadCondition.RowState == DataRowState.Detached || _currentLoadCondition.IsmLoadingTypeNull())
            {
                _currentLoadCondition = null;
                this.toolStripCLCreateStandard.Enabled = false;
            }
            else
            {
                // Get the allowed Loading Type IDs

                List<LoadingTypeEnum> stdCLoadCondTypes = new List<LoadingTypeEnum>();

                switch (this._ctrl.RuleCategory)
                {
                    case (int) RuleCategories.HSR:

                        // The HSR list is filled first with the flag false. For a
                        // combination-carrier notation in seagoing or alternating conditions, the
                        // same list is passed again with the flag true.
                        HsrCommand.GetStandardConditions(this.ConditionType, stdCLoadCondTypes, false);

                        if (this._ctrl.ClassNotationCSRCombinationCarrier && ( this.ConditionType == ConditionTypeEnum.SEAGOING || this.ConditionType == ConditionTypeEnum.Alternating))
                        {                            
                            HsrCommand.GetStandardConditions(this.ConditionType, stdCLoadCondTypes, true);
                        }
                        break;

                    case (int)RuleCategories.CSR:
                    case (int)RuleCategories.CSR_H:
                    case (int)RuleCategories.Fatigue:
                    case (int)RuleCategories.FatigueEnergyEfficiency:
                        MelvenixRv5Command.GetStandardConditions(this.ConditionType, stdCLoadCondTypes, null);
                        break;
                }

                // Determine the compartments that belong to the current ship

                List<CompAndLoadsDS.CCompartment> shipCompartments = new List<CompAndLoadsDS.CCompartment>();

                this.GetCompartmentsAll(shipCompartments);

                // Check if Compartment Loads exist for the current Load Condition

                bool stdCompLoadsExist = false;

                switch (this._ctrl.RuleCategory)
                {
                    case (int) RuleCategories.HSR:
                        stdCompLoadsExist = HsrCommand.StandardCompartmentLoadsExist(this._currentLoadCondition, this.ConditionType, shipCompartments);
                        break;
                    case (int)RuleCategories.CSR:
                    case (int)RuleCategories.CSR_H:
                    case (int)RuleCategories.Fatigue:
                    case (int)RuleCategories.FatigueEnergyEfficiency:
                        stdCompLoadsExist = MelvenixRv5Command.StandardCompartmentLoadsExist(this._currentLoadCondition, this.ConditionType, shipCompartments);
                        break;
                }
                    
                // Special operations skip the loading-type check, so only existing standard loads
                // and read-only decide. Otherwise the current condition's mLoadingType must be in
                // stdCLoadCondTypes. Example: a type absent from that list keeps the button
                // disabled even when no standard loads exist.
                if (this.IsSpecialOperation)
                {
                    this.toolStripCLCreateStandard.Enabled = !stdCompLoadsExist && _isReadOnly == false;
                }
                else
                {
                    this.toolStripCLCreateStandard.Enabled = stdCLoadCondTypes.Contains((LoadingTypeEnum)_currentLoadCondition.mLoadingType) && 
                                                             !stdCompLoadsExist && _isReadOnly == false;
                }

            }

            // In a dialog the tank-plan selection is not consulted. Create New instead depends on
            // the compartments the rule category considers relevant to the current condition. For
            // categories other than HSR, CSR and CSR_H that list stays empty, so the button is
            // disabled.
            if (UsedFromDialog)
            {
                List<CompAndLoadsDS.CCompartment> compsToCheck = new List<CompAndLoadsDS.CCompartment>();

                switch (this._ctrl.RuleCategory)
                {
                    case (int)RuleCategories.HSR:
                        HsrCommand.GetCompartmentsRelevantForCompartmentLoads(this._currentLoadCondition, this._ctrl.IsSymmetricModel, compsToCheck);
                        break;
                    case (int)RuleCategories.CSR:
                    case (int)RuleCategories.CSR_H:
                        MelvenixRv5Command.GetCompartmentsRelevantForCompartmentLoads(this._currentLoadCondition, this._ctrl.IsSymmetricModel, compsToCheck);
                        break;
                }

                this.toolStripCLCreateNew.Enabled = compsToCheck.Count > 0 && _isReadOnly == false;
            }
            else
            {
                List<CompAndLoadsDS.CCompartment> selectedCompartments = new List<CompAndLoadsDS.CCompartment>();
                this.GetCompartmentsSelectedInTankPlan(selectedCompartments);

                List<CompAndLoadsDS.CCompartment> loadedCompartments = new List<CompAndLoadsDS.CCompartment>();
                this.GetCompartmentsFromCurrentLoadingCondition(loadedCompartments);

                // Starts true, and the loop stops at the first selected compartment that has no
                // load. Example: with A and B selected and only A loaded, B sets the flag false,
                // so Create New is enabled for the missing load. With nothing selected the flag
                // stays true, and the Count check below disables the button anyway.
                bool loadsExistForAllSelectedCompartments = true;
                for (int i = 0; (i < selectedCompartments.Count) && loadsExistForAllSelectedCompartments; i++)
                {
                    if (!loadedCompartments.Contains(selectedCompartments[i]))
                    {
                        loadsExistForAllSelectedCompartments = false;
                    }
                }

                this.toolStripCLCreateNew.Enabled = this._currentLoadCondition != null && selectedCompartments.Count > 0 &&
                                                    !loadsExistForAllSelectedCompartments && _isReadOnly == false;
            }

            // Delete and Edit follow the same selection rules as in the load-condition grid.
            this.toolStripCLDelete.Enabled = selectedRows.Count > 0 && _isReadOnly == false;
            this.toolStripCLEdit.Enabled = gridRectSelRows.Count > 1 && _isReadOnly == false;
            this.toolStripMenuItemCLEdit.Enabled = gridRectSelRows.Count > 1 && _isReadOnly == false;

            if (this._compLoadsDataView != null)
            {
                // Unlike the load-condition grid, Reset Sorting here is also blocked when
                // read-only.
                this.toolStripCLResetSorting.Enabled = _compLoadsDataView.Sort != "" && _isReadOnly == false;
            }

            this.toolStripMenuItemCLCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible() && _isReadOnly == false;
            this.toolStripMenuItemCLPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible() && _isReadOnly == false;
        }


        /// <summary>
        /// Hatch-cover and container-on-deck buttons are not changed in this class. These virtual
        /// hooks have an effect only when a derived control overrides them.
        /// </summary>
        protected virtual void UpdateHatchCoverLoadsButtons()
        {
        }

        protected virtual void UpdateContOnDeckLoadsButtons()
        {
        }

        /// <summary>
        /// Enables the deck-load commands. Unlike the compartment-load grid, _isReadOnly is not
        /// consulted here, and Create New needs only a current load condition.
        /// </summary>
        protected virtual void UpdateDeckLoadsButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedDeckLoadDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetDeckLoadDataGridViewRowsWhereCellsSelected(gridRectSelRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewDeckLoads);

            if (_currentLoadCondition == null || _currentLoadCondition.IsmLoadingTypeNull())
            {
                this.toolStripDLCreateStandard.Enabled = false;
            }
            else
            {
                this.toolStripDLCreateStandard.Enabled = false;
            }

            this.toolStripDLCreateNew.Enabled = _currentLoadCondition != null;
            this.toolStripDLDelete.Enabled = selectedRows.Count > 0;
            this.toolStripDLEdit.Enabled = gridRectSelRows.Count > 1;
            this.toolStripMenuItemDLEdit.Enabled = gridRectSelRows.Count > 1;

            if (this._deckLoadsDataView != null)
            {
                this.toolStripDLResetSorting.Enabled = _deckLoadsDataView.Sort != "";
            }

            this.toolStripMenuItemDLCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            if (this.dataGridViewDeckLoads.Rows.Count > 0)
            {
                this.toolStripMenuItemDLPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                // Paste is possible when the Grid is empty. In this case the first Load Condition will be
                // based on the data on the clipboard (plus selection of Loading condition Type)

                this.toolStripMenuItemDLPasteFromClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// Same enabling pattern as for deck loads, applied to the wheel-load grid and its toolbar.
        /// </summary>
        protected virtual void UpdateWheelLoadsButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedWheelLoadDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetWheelLoadDataGridViewRowsWhereCellsSelected(gridRectSelRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewWheelLoads);

            if (_currentLoadCondition == null || _currentLoadCondition.IsmLoadingTypeNull())
            {
                this.toolStripWLCreateStandard.Enabled = false;
            }
            else
            {
                this.toolStripWLCreateStandard.Enabled = false;
            }

            this.toolStripWLCreateNew.Enabled = _currentLoadCondition != null;
            this.toolStripWLDelete.Enabled = selectedRows.Count > 0;
            this.toolStripWLEdit.Enabled = gridRectSelRows.Count > 1;
            this.toolStripMenuItemWLEdit.Enabled = gridRectSelRows.Count > 1;

            if (this._wheelLoadsDataView != null)
            {
                this.toolStripDLResetSorting.Enabled = _wheelLoadsDataView.Sort != "";
            }

            this.toolStripMenuItemWLCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            if (this.dataGridViewWheelLoads.Rows.Count > 0)
            {
                this.toolStripMenuItemWLPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                // Paste is possible when the Grid is empty. In this case the first Load Condition will be
                // based on the data on the clipboard (plus selection of Loading condition Type)

                this.toolStripMenuItemWLPasteFromClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// Same enabling pattern as for deck loads, applied to the point-load grid, its toolbar and
        /// its data view.
        /// </summary>
        protected virtual void UpdatePointLoadsButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedPointLoadDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetPointLoadDataGridViewRowsWhereCellsSelected(gridRectSelRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewPointLoads);

            if (_currentLoadCondition == null || _currentLoadCondition.IsmLoadingTypeNull())
            {
                this.toolStripPLCreateStandard.Enabled = false;
            }
            else
            {
                this.toolStripPLCreateStandard.Enabled = false;
            }

            this.toolStripPLCreateNew.Enabled = _currentLoadCondition != null;
            this.toolStripPLDelete.Enabled = selectedRows.Count > 0;
            this.toolStripPLEdit.Enabled = gridRectSelRows.Count > 1;
            this.toolStripMenuItemPLEdit.Enabled = gridRectSelRows.Count > 1;

            if (this._pointLoadsDataView != null)
            {
                this.toolStripPLResetSorting.Enabled = _pointLoadsDataView.Sort != "";
            }

            this.toolStripMenuItemPLCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            if (this.dataGridViewPointLoads.Rows.Count > 0)
            {
                this.toolStripMenuItemPLPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                // Paste is possible when the Grid is empty. In this case the first Load Condition will be
                // based on the data on the clipboard (plus selection of Loading condition Type)

                this.toolStripMenuItemPLPasteFromClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// Same enabling pattern as for deck loads, applied to the crane-load grid, its toolbar and
        /// its data view.
        /// </summary>
        protected virtual void UpdateCraneLoadsButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedCraneLoadDataGridViewRows(selectedRows);

            List<DataGridViewRow> gridRectSelRows = new List<DataGridViewRow>();
            this.GetCraneLoadDataGridViewRowsWhereCellsSelected(gridRectSelRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewCraneLoads);

            if (_currentLoadCondition == null || _currentLoadCondition.IsmLoadingTypeNull())
            {
                this.toolStripCraneCreateStandard.Enabled = false;
            }
            else
            {
                this.toolStripCraneCreateStandard.Enabled = false;
            }

            this.toolStripCraneCreateNew.Enabled = _currentLoadCondition != null;
            this.toolStripCraneDelete.Enabled = selectedRows.Count > 0;
            this.toolStripCraneEdit.Enabled = gridRectSelRows.Count > 1;
            this.toolStripMenuItemCraneEdit.Enabled = gridRectSelRows.Count > 1;

            if (this._craneLoadsDataView != null)
            {
                this.toolStripCraneResetSorting.Enabled = _craneLoadsDataView.Sort != "";
            }

            this.toolStripMenuItemCraneCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            if (this.dataGridViewCraneLoads.Rows.Count > 0)
            {
                this.toolStripMenuItemCranePasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
            }
            else
            {
                // Paste is possible when the Grid is empty. In this case the first Load Condition will be
                // based on the data on the clipboard (plus selection of Loading condition Type)

                this.toolStripMenuItemCranePasteFromClipboard.Enabled = true;
            }
        }

        /// <summary>
        /// Create New depends on whether an acceleration row already exists for the current
        /// condition. Delete and both recalculate actions need at least one selected row.
        /// </summary>
        protected void UpdateAccelerationsButtons()
        {
            
            if (_updateButtons == false) return;
           
            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedAccelerationsDataGridViewRows(selectedRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewAccelerations);

            CompAndLoadsDS.CAccelerationRow existingAcceleration;
            // This call also leaves _accelerationsDataView filtered to the current load
            // condition's rows.
            this.toolStripACCreateNew.Enabled = this.IsNewAccelerationApplicable(this._currentLoadCondition, out existingAcceleration );
            this.toolStripACDelete.Enabled = selectedRows.Count > 0;
            this.toolStripACRecalculateRuleValue.Enabled = selectedRows.Count > 0;
            this.toolStripACRecalculateInterpolated.Enabled = selectedRows.Count > 0;
            this.toolStripMenuItemACCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            this.toolStripMenuItemACPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
        }

        /// <summary>
        /// Returns true only when a load condition and the accelerations view both exist, no
        /// acceleration row is linked to that condition, and its loading type is not UserDefined.
        /// The first linked row, if any, is handed back through existingAcceleration.
        /// </summary>
        protected virtual bool IsNewAccelerationApplicable(CompAndLoadsDS.CLoadCondition loadCond, out CompAndLoadsDS.CAccelerationRow existingAcceleration)
        {
            existingAcceleration = null;

            bool newAccelerationIsApplicable = false;
            if (loadCond != null && _accelerationsDataView != null)
            {
                // A missing loading type counts as NoSea, which is not UserDefined, so an untyped
                // condition with no acceleration still qualifies.
                LoadingTypeEnum ltype = (LoadingTypeEnum)(loadCond.IsmLoadingTypeNull() ? (int)LoadingTypeEnum.NoSea : loadCond.mLoadingType);

                // Need to check if an Acceleration for the current Load Condition already exists

                string filter = "CLoadCondition_Id = '" + loadCond.CLoadCondition_Id.ToString() + "'";
                // RowFilter is set on the shared view and is not restored afterwards, so any
                // binding to _accelerationsDataView then shows only this condition's rows.
                _accelerationsDataView.RowFilter = filter;

                bool noAccelerationExistForLoadCond = _accelerationsDataView.Count == 0;
                // Example: a UserDefined condition with no rows gives false. A typed condition
                // with one linked row also gives false, and that row is returned.
                newAccelerationIsApplicable = noAccelerationExistForLoadCond && ltype != LoadingTypeEnum.UserDefined;

                if (noAccelerationExistForLoadCond == false)
                {
                    existingAcceleration = _accelerationsDataView[0].Row as CompAndLoadsDS.CAccelerationRow;
                }
            }

            return newAccelerationIsApplicable;
        }

        /// <summary>
        /// Mirrors UpdateAccelerationsButtons for dynamic sea pressures. Create New depends on
        /// whether a pressure row already exists for the current condition, and the delete and
        /// recalculate actions need a selected row.
        /// </summary>
        protected void UpdateDynamicPressureButtons()
        {
            if (_updateButtons == false) return;

            List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
            this.GetSelectedDynamicPressureDataGridViewRows(selectedRows);

            DataGridCopyPasteManager copyPasteManager = new DataGridCopyPasteManager(this.dataGridViewDynamicSeaPressure);

            CompAndLoadsDS.CDynamicSeaPressureRow existingDynSeaPressure;
            this.toolStripDPCreateNew.Enabled = this.IsNewDynamicPressureApplicable(this._currentLoadCondition, out existingDynSeaPressure);
            this.toolStripDPDelete.Enabled = selectedRows.Count > 0;
            this.toolStripDPRecalculateInterpolated.Enabled = selectedRows.Count > 0;
            this.toolStripMenuItemDPCopyToClipboard.Enabled = copyPasteManager.CopyToClipboardPossible();
            this.toolStripMenuItemDPPasteFromClipboard.Enabled = copyPasteManager.PasteFromClipboardPossible();
        }

        /// <summary>
        /// Same rule as IsNewAccelerationApplicable, applied to dynamic sea pressures. It returns
        /// true only for an existing condition that is not UserDefined and has no linked row, and
        /// it leaves _dynamicSeaPressureDataView filtered to that condition.
        /// </summary>
        protected virtual bool IsNewDynamicPressureApplicable(CompAndLoadsDS.CLoadCondition loadCond, out CompAndLoadsDS.CDynamicSeaPressureRow existingDynSeaPressure)
        {
            existingDynSeaPressure = null;

            bool newDynSeaPressureIsApplicable = false;
            if (loadCond != null && _dynamicSeaPressureDataView != null)
            {
                LoadingTypeEnum ltype = (LoadingTypeEnum)(loadCond.IsmLoadingTypeNull() ? (int)LoadingTypeEnum.NoSea : loadCond.mLoadingType);

                // Need to check if a Dynamic Sea Pressure for the current Load Condition already exists

                string filter = "CLoadCondition_Id = '" + loadCond.CLoadCondition_Id.ToString() + "'";
                _dynamicSeaPressureDataView.RowFilter = filter;

                bool noDynamicSeaPressureExistForLoadCond = _dynamicSeaPressureDataView.Count == 0;
                newDynSeaPressureIsApplicable = noDynamicSeaPressureExistForLoadCond && ltype != LoadingTypeEnum.UserDefined;

                if (noDynamicSeaPressureExistForLoadCond == false)
                {
                    existingDynSeaPressure = _dynamicSeaPressureDataView[0].Row as CompAndLoadsDS.CDynamicSeaPressureRow;
                }
            }

            return newDynSeaPressureIsApplicable;
        }

        /// <summary>
        /// Fills curves with the still-water bending moment curves for the rule category and
        /// returns the list's count, which includes any entries the caller had already put in it. A
        /// null list or a missing ship data set returns 0. Categories other than HSR, CSR and CSR_H
        /// add nothing.
        /// </summary>
        private int GetStillWaterBendingMomentCurves(List<ShipDataDS.CMomentAndShearForceCurves> curves)
        {
            if (curves == null)
            {
                return 0;
            }

            if (_ctrl.Ship.ShipData.DataSet == null)
            {
                return 0;
            }

            switch (this._ctrl.RuleCategory)
            {
                case (int)RuleCategories.HSR:
                    HsrCommand.GetStillWaterBendingMomentCurves(this.IsFatigue, curves);
                break;

                case (int)RuleCategories.CSR:
                case (int)RuleCategories.CSR_H:
                    MelvenixRv5Command.GetStillWaterBendingMomentCurves(this.IsFatigue, curves);
                break;
            }

            return curves.Count;
        }

        /// <summary>
        /// Pushes the compartments of the selected compartment-load rows into the cross-section
        /// component's selection, then notifies the component and raises the compartment-selected
        /// event. It is skipped while the grid is being updated from the tank plan, when the
        /// control is hidden, without a controller, or inside a dialog.
        /// </summary>
        private void UpdateTankPlanSelectionFromGrid()
        {
            if (_updateTankPlanSelection == false) return;
            if (this.Visible == false) return;
            if (this._ctrl == null) return;
            if (this.UsedFromDialog) return;

            List<CompAndLoadsDS.CCompLoad> compLoads = new List<CompAndLoadsDS.CCompLoad>();
            this.GetSelectedCompartmentLoads(compLoads);

            // With no selected loads, the tank-plan selection is left as it was rather than
            // cleared.
            if (compLoads.Count > 0)
            {
                _ctrl.CrossSectionComponent.Commands.SelectedObjects.Clear();
                string lastCompId = "";

                foreach (CompAndLoadsDS.CCompLoad compLoad in compLoads)
                {                                          
                    string compId = GetCellCompartmentId(compLoad);

                    // Loads whose compartment id is empty are skipped. lastCompId ends as the last
                    // id added, or stays empty if none was added, and that value goes to
                    // NotifySelectObject.
                    if (compId != "")
                    {
                        _ctrl.CrossSectionComponent.Commands.AddSelected(compId, EnumSelectType.Compartment);
                        lastCompId = compId;
                    }
                }

                // Force update of the tank plan                
                _ctrl.CrossSectionComponent.Commands.NotifySelectObject(lastCompId);

                _ctrl.RaiseCsisCompartmentSelected(this);
            }
        }

        /// <summary>
        /// Mirrors the tank-plan selection into the compartment-load grid. Rows whose compartment
        /// id is selected in the cross-section component become selected, and every other row is
        /// deselected.
        /// </summary>
        private void UpdateGridSelectionFromTankPlan()
        {
            if (this.Visible == false) return;
            if (this._ctrl == null) return;
            if (this.UsedFromDialog) return;
            // An empty grid has nothing to select, but its buttons are still refreshed before
            // returning.
            if (dataGridViewCompartmentLoads.RowCount <= 0)
            {
                this.UpdateCompartmentLoadsButtons();

                return;
            }

            List<string> selectedCompIds = _ctrl.CrossSectionComponent.Commands.GetSelectedCompartmentIDs();
            List<CompAndLoadsDS.CCompLoad> selectedCompLoads = new List<CompAndLoadsDS.CCompLoad>();

            if (selectedCompIds.Count > 0)
            {
                List<CompAndLoadsDS.CCompLoad> allCompLoads = new List<CompAndLoadsDS.CCompLoad>();
                this.GetAllCompartmentLoadsInGrid(allCompLoads);

                foreach (CompAndLoadsDS.CCompLoad compLoad in allCompLoads)
                {
                    string compId = GetCellCompartmentId(compLoad);

                    if (compId != "" && selectedCompIds.Contains(compId))
                    {
                        selectedCompLoads.Add(compLoad);
                    }
                }
            }

            // Both flags stay off while rows change, so UpdateTankPlanSelectionFromGrid and the
            // Update...Buttons methods return at once instead of sending the selection back or
            // recomputing buttons for each row. They are restored, and the buttons refreshed once,
            // at the end.
            _updateTankPlanSelection = false;
            _updateButtons = false;

            // Every row is deselected first, so when the tank plan selects only compartments with
            // no load in this grid, the grid ends with no selected rows.
            foreach (DataGridViewRow row in this.dataGridViewCompartmentLoads.Rows)
            {
                row.Selected = false;
            }

            if (selectedCompLoads.Count > 0)
            {
                CompAndLoadsDS.CCompLoad currentCompLoad = GetCurrentCompartmentLoad();

                // Set the current row to one of the new selected, if the current row is not 
                // among the new selected ones.

                if (selectedCompLoads.Contains(currentCompLoad) == false)
                {
                    SetCurrentCompartmentLoad(selectedCompLoads[0]);
                }

                foreach (CompAndLoadsDS.CCompLoad compLoad in selectedCompLoads)
                {
                    SelectCompartmentLoad(compLoad);
                }                
            }

            _updateTankPlanSelection = true;
            _updateButtons = true;

            UpdateCompartmentLoadsButtons();
        }

        /// <summary>
        /// Selection syncing with the hatch-cover, container-on-deck and crane views does nothing
        /// in this class. These virtual hooks take effect only when overridden.
        /// </summary>
        protected virtual void UpdateHatchCoverViewSelectionFromGrid()
        {
        }

        protected virtual void UpdateGridSelectionFromHatchCoverView()
        {
        }

        protected virtual void GetHatchCoverArrangementsSelectedInView(List<CompAndLoadsDS.CHatchCoverArr> hatchCoverArrangements)
        {
        }

        protected virtual void UpdateContOnDeckViewSelectionFromGrid()
        {
        }

        protected virtual void UpdateGridSelectionFromContOnDeckView()
        {
        }

        /// <summary>
        /// Container-on-deck arrangements are taken from the hatch-cover view's selection, so an
        /// override of GetHatchCoverArrangementsSelectedInView also changes this result.
        /// </summary>
        protected virtual void GetContOnDeckArrangementsSelectedInView(List<CompAndLoadsDS.CHatchCoverArr> contOnDeckArrangements)
        {
            this.GetHatchCoverArrangementsSelectedInView(contOnDeckArrangements);
        }

        protected virtual void UpdateCraneLoadsViewSelectionFromGrid()
        {
        }

        /// <summary>
        /// Resolves a compartment load to its compartment row by looking up rCompartment as an OID
        /// in the ship's comp-and-loads data set. A null load, an unset rCompartment or a missing
        /// data set gives null.
        /// </summary>
        private CompAndLoadsDS.CCompartment GetCompartment(CompAndLoadsDS.CCompLoad compLoad)
        {
            if (compLoad == null) return null;
            if (compLoad.IsrCompartmentNull()) return null;

            CompAndLoadsDS compAndLoads = _ctrl.Ship.CompAndLoads.DataSet;
            if (compAndLoads == null) return null;

            CompAndLoadsDS.CCompartment compartment = CompartmentsDSF.GetCompartmentByOID(compAndLoads, compLoad.rCompartment);

            return compartment;
        }

        #endregion Protected Methods
    }
}
