/*
 * Connects a WinForms user control's toolbar fields and two data grids to a ship's typed dataset:
 * one grid holds loading conditions and the other holds compartment loads. The toolbar text boxes
 * and combos for fatigue age, design life, fraction of time at sea, trading pattern and the
 * density option are parsed and written into the ship data attribute row. A fatigue field is
 * written only when fatigue mode and the rule category allow it. Changing the current or selected
 * loading condition stores that row on this control and on _ctrl, then refreshes the filter and
 * buttons of every dependent load grid. Cell edits in either grid are reported to the
 * DataTableUpdateManager kept in the grid's Tag. The flags _processCellValueChanged and
 * _processComboBoxSelectedIndexChanged switch most handlers off. Combo editing-control
 * subscriptions are added when the editor is shown and removed on cell leave. Empty virtual hooks
 * let derived controls add behaviour.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Linq;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Contains common functions used in the UserControl EditCompartmentLoadingConditionCtrl
    /// </summary>
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Ship props
        /// <summary>
        /// When age is validated, the age is written to the ship data unless the rules are 1A1. The
        /// total fatigue life is recomputed either way, so it always reflects the current inputs.
        /// </summary>
        private void toolStripLCTextAge_Validated(object sender, System.EventArgs e)
        {
            if (!_ctrl.ShipHM.ApplicableRules.Is1A1)
            {
                UpdateFatigueAge();
            }
            // if (_ctrl.ShipHM.ApplicableRules.Is1A1) => no age
            UpdateTotalFatigueLife();
        }

        /// <summary>
        /// Passes the edited text to UpdateFractionTimeAtSea, which does nothing unless fatigue
        /// mode is on and the rule category is 4 or 5.
        /// </summary>
        private void toolStripLCTextFractionTimeAtSea_Validated(object sender, System.EventArgs e)
        {
            UpdateFractionTimeAtSea();
        }

        /// <summary>
        /// On Enter, focus jumps to the loading-conditions grid and straight back. The text box
        /// therefore loses focus, which makes WinForms raise its validation events, so Enter
        /// commits the value as tabbing out would. The caret is then put at the end of the text so
        /// the user can keep typing.
        /// </summary>
        private void toolStripLCTextDesignLife_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                dataGridViewLoadingConditions.Focus();
                toolStripLCTextDesignLife.Focus();
                toolStripLCTextDesignLife.SelectionStart = toolStripLCTextDesignLife.Text.Length;
            }
        }

        /// <summary>
        /// Same Enter-to-commit pattern as the design-life box, applied to the age box, whose
        /// Validated handler writes the age.
        /// </summary>
        private void toolStripLCTextAge_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                dataGridViewLoadingConditions.Focus();
                toolStripLCTextAge.Focus();
                toolStripLCTextAge.SelectionStart = toolStripLCTextAge.Text.Length;
            }
        }

        /// <summary>
        /// Same Enter-to-commit pattern, applied to the fraction-of-time-at-sea box.
        /// </summary>
        private void toolStripLCTextFractionTimeAtSea_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                dataGridViewLoadingConditions.Focus();
                toolStripLCTextFractionTimeAtSea.Focus();
                toolStripLCTextFractionTimeAtSea.SelectionStart = toolStripLCTextFractionTimeAtSea.Text.Length;
            }
        }

        /// <summary>
        /// Index 0 clears the alternate density flag and index 1 sets it. Any other index, such as
        /// -1 when nothing is selected, leaves the stored flag unchanged. The loading-condition
        /// buttons are refreshed in every case, even when the hosted ComboBox is null.
        /// </summary>
        private void toolStripComboDensityLessThan1p78_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (toolStripComboDensityLessThan1p78.ComboBox != null)
            {
                switch (toolStripComboDensityLessThan1p78.ComboBox.SelectedIndex)
                {
                    case 0:
                        _ctrl.Ship.ShipData.CVesselShipDataAttr.mAlternateDensityLE1p78 = false;
                        break;

                    case 1:
                        _ctrl.Ship.ShipData.CVesselShipDataAttr.mAlternateDensityLE1p78 = true;
                        break;
                }
            }
            UpdateLoadingConditionsButtons();
        }

        /// <summary>
        /// Passes true so that a real change of trading pattern also asks _ctrl to recompute the fe
        /// factors and tells the user if it did.
        /// </summary>
        private void toolStripLCComboBoxTrading_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateFatigueTrading(true);
        }


        /// <summary>
        /// Writes the age only when fatigue mode is on and the rule category is 5. A null text box,
        /// empty text or unparsable text all give 0, because double.TryParse sets its out value to
        /// 0 when it fails.
        /// </summary>
        private void UpdateFatigueAge()
        {
            if (IsFatigue)
            {
                if(_ctrl.RuleCategory == 5)//Age (only) occurs in Fatigue for MELVENIX--
                {
                    double tmpAge = 0;

                    if (toolStripLCTextAge.TextBox != null && !string.IsNullOrEmpty(toolStripLCTextAge.TextBox.Text))
                        double.TryParse(toolStripLCTextAge.TextBox.Text, out tmpAge);
                    // The value is written only if none is stored or it differs by more than 0.01.
                    // For example, stored 12.00 and typed 12.005 leaves the row alone, while typed
                    // 12.02 overwrites it. This way the row changes only on a real edit.
                    if (_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull() || Math.Abs(_ctrl.Ship.ShipData.CVesselShipDataAttr.mAgeAtConversion - tmpAge) > 0.01) //ranges +- 0.01
                    {

                        _ctrl.Ship.ShipData.CVesselShipDataAttr.mAgeAtConversion = tmpAge;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the fatigue design life when fatigue mode is on and the rule category is 4 or 5.
        /// It uses the same rule as the age: parse, treat failure as 0, and skip writing if within
        /// 0.01 of a stored value.
        /// </summary>
        private void UpdateFatigueDesignLife()
        {
            if (IsFatigue)
            {
                if (_ctrl.RuleCategory == 4 || _ctrl.RuleCategory == 5)//Decl. app.: [3E5, Fatigue], [MELVENIX??, Fatigue]
                {
                    double tmpDesignLife = 0;

                    if (toolStripLCTextDesignLife.TextBox != null && !string.IsNullOrEmpty(toolStripLCTextDesignLife.TextBox.Text))
                        double.TryParse(toolStripLCTextDesignLife.TextBox.Text, out tmpDesignLife);
                    if (_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull() || Math.Abs(_ctrl.Ship.ShipData.CVesselShipDataAttr.mFatDesignlife - tmpDesignLife) > 0.01)//ranges +- 0.01
                    {

                        _ctrl.Ship.ShipData.CVesselShipDataAttr.mFatDesignlife = tmpDesignLife;
                    }
                }
            }
        }

        /// <summary>
        /// Same gating as design life, but the tolerance is 0.001 because this is a fraction. For
        /// example, stored 0.85 and typed 0.8505 is not written, while 0.852 is.
        /// </summary>
        private void UpdateFractionTimeAtSea()
        {
            if (IsFatigue)
            {
                if (_ctrl.RuleCategory == 4 || _ctrl.RuleCategory == 5)//Decl. app.: [3E5, Fatigue], [MELVENIX??, Fatigue]
                {
                    double t = 0;

                    if (toolStripLCTextFractionTimeAtSea.TextBox != null && !string.IsNullOrEmpty(toolStripLCTextFractionTimeAtSea.TextBox.Text))
                        double.TryParse(toolStripLCTextFractionTimeAtSea.TextBox.Text, out t);
                    if (_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull() || Math.Abs(_ctrl.Ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea - t) > 0.001)//ranges +- 0.001
                    {

                        _ctrl.Ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea = t;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the trading combo's SelectedIndex as the trading value when none is stored or the
        /// index differs. Only after a real change, and only when updatefeFactor is true, does it
        /// ask _ctrl to recompute the fe factors. An information box is shown only if _ctrl reports
        /// that factors were actually updated.
        /// </summary>
        private void UpdateFatigueTrading(bool updatefeFactor)
        {
            if (IsFatigue)
            {
                if (_ctrl.RuleCategory == 4 || _ctrl.RuleCategory == 5)//Decl. app.: [3E5, Fatigue], [MELVENIX??, Fatigue]
                {
                    if (toolStripLCComboBoxTrading.ComboBox != null)
                    {
                        if (_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmTradingNull() || _ctrl.Ship.ShipData.CVesselShipDataAttr.mTrading != toolStripLCComboBoxTrading.ComboBox.SelectedIndex)
                        {
                            _ctrl.Ship.ShipData.CVesselShipDataAttr.mTrading = toolStripLCComboBoxTrading.ComboBox.SelectedIndex;

                            if (updatefeFactor)
                            {
                                bool isUpdated=false;
                                // isUpdated is set by the out parameter; the false initial value
                                // is overwritten by the call.
                                _ctrl.UpdateFatigueFeFactor(out isUpdated);
                                if (isUpdated)
                                    MessageBox.Show("The fe factors will be updated according to the new trading pattern.", "Update fe factor", MessageBoxButtons.OK, MessageBoxIcon.Information); 
                            }                                
                        }    
                    }
                }
            }
        }

        #endregion Ship props

        #region Loading Conditions

        // Called when LoadingConditions are viewed
        public delegate void LoadingConditionChangedEventHandler(CLoadCondition loadCondition);
        /// <summary>
        /// Raised at the end of CurrentCellChanged with the newly current row. It is not raised on
        /// the paths where the grid is empty or has no current row.
        /// </summary>
        public event LoadingConditionChangedEventHandler LoadingConditionChanged;

        /// <summary>
        /// Main sync point for the current loading condition. It returns early when handlers are
        /// switched off, when there is no data view, or when the dataset is still initializing.
        /// Otherwise it reads the current row through the grid's CurrencyManager and pushes it to
        /// this control and _ctrl. It then refreshes every dependent load grid's filter and
        /// buttons.
        /// </summary>
        protected void dataGridViewLoadingConditions_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (!_processCellValueChanged) return;
            
            if (_loadCondsDataView == null)
                return;

            // If the CompAndLoads data set is not yet initialized we dont want to do the code below,
            // since we might get an InvalidCastException an context s.a. CLoadCondition obj = 
            // (CLoadCondition)(loadCondsDataView.BindingContext[loadCondsDataView]).Current;
            // This can (sometimes) happen if yuo quickly switch between Hull components (on of them an LC or CompGrp-ctrl)
            if (!_ctrl.Ship.CompAndLoads.DataSet.IsInitialized)
                return;

            // The CurrencyManager for _loadCondsDataView tracks the grid's current position. A
            // count of zero means the view has no rows. In that case the current loading condition
            // is cleared on both this control and _ctrl, and each dependent grid is refreshed
            // against no condition.
            CurrencyManager cm = (CurrencyManager)dataGridViewLoadingConditions.BindingContext[_loadCondsDataView];
            if (cm == null || cm.Count <= 0)
            {
                _currentLoadCondition = null;
                _ctrl.CurrentLoadCondition = null;
                UpdateCompLoadsFilter();
                UpdateCompartmentLoadsButtons();
                UpdateHatchCoverLoadsFilter();
                UpdateHatchCoverLoadsButtons();
                UpdateContOnDeckLoadsFilter();
                UpdateContOnDeckLoadsButtons();
                UpdateDeckLoadsFilter();
                UpdateDeckLoadsButtons();
                UpdateWheelLoadsFilter();
                UpdateWheelLoadsButtons();
                UpdatePointLoadsFilter();
                UpdatePointLoadsButtons();
                UpdateCraneLoadsFilter();
                UpdateCraneLoadsButtons();
                UpdateAccelerationsFilter();
                UpdateAccelerationsButtons();
                UpdateDynamicPressureFilter();
                UpdateDynamicPressureButtons();
                //Note, in certain scenes it seem that the dataGridViewLoadingConditions.SelectionChanged-
                // event is not fired when deleting the last row in the dataGridViewLoadingConditions
                return;
            }
            // Current is a DataRowView for a DataView-bound grid. A null current row is treated
            // exactly like an empty grid.
            DataRowView drv = (DataRowView)cm.Current;
            if (drv == null)
            {
                _currentLoadCondition = null;
                _ctrl.CurrentLoadCondition = null;
                UpdateCompLoadsFilter();
                UpdateCompartmentLoadsButtons();
                UpdateHatchCoverLoadsFilter();
                UpdateHatchCoverLoadsButtons();
                UpdateContOnDeckLoadsFilter();
                UpdateContOnDeckLoadsButtons();
                UpdateDeckLoadsFilter();
                UpdateDeckLoadsButtons();
                UpdateWheelLoadsFilter();
                UpdateWheelLoadsButtons();
                UpdatePointLoadsFilter();
                UpdatePointLoadsButtons();
                UpdateCraneLoadsFilter();
                UpdateCraneLoadsButtons();
                UpdateAccelerationsFilter();
                UpdateAccelerationsButtons();
                UpdateDynamicPressureFilter();
                UpdateDynamicPressureButtons();
                return;
            }

            // The view's rows come from the typed loading-condition table, so the underlying
            // DataRow is cast to CLoadCondition.
            CLoadCondition loadCondition = (CLoadCondition)drv.Row;

            // Both the local field and _ctrl are updated before any of the filter and button
            // refreshes below run.
            _currentLoadCondition = loadCondition;
            _ctrl.CurrentLoadCondition = loadCondition;

            UpdateCompLoadsFilter();
            UpdateCompartmentLoadsButtons();
            UpdateHatchCoverLoadsFilter();
            UpdateHatchCoverLoadsButtons();
            UpdateContOnDeckLoadsFilter();
            UpdateContOnDeckLoadsButtons();
            UpdateDeckLoadsFilter();
            UpdateDeckLoadsButtons();
            UpdateWheelLoadsFilter();
            UpdateWheelLoadsButtons();
            UpdatePointLoadsFilter();
            UpdatePointLoadsButtons();
            UpdateCraneLoadsFilter();
            UpdateCraneLoadsButtons();
            UpdateAccelerationsFilter();
            UpdateAccelerationsButtons();
            // Unlike the two clearing paths above, this path also refreshes the loading-condition
            // buttons and the grid header.
            UpdateLoadingConditionsButtons();
            UpdateDynamicPressureFilter();
            UpdateDynamicPressureButtons();
            UpdateLoadingConditionsHeader();

            // Cell enabling is re-evaluated here only when the view has a sort expression. An
            // empty Sort string skips it, and RowsAdded and CellValueChanged do that work instead.
            if (_loadCondsDataView != null && _loadCondsDataView.Sort != "")
            {
                UpdateLoadCondGridCellsEnablingDisabling();
            }

            // The null check skips raising the event when nothing has subscribed.
            if (LoadingConditionChanged != null)
                LoadingConditionChanged(loadCondition);
        }


        /// <summary>
        /// Refreshes the dependent grids' filters and buttons when the row selection changes,
        /// without touching the current loading condition. It uses the same three early-return
        /// guards as CurrentCellChanged.
        /// </summary>
        private void dataGridViewLoadingConditions_SelectionChanged(object sender, System.EventArgs e)
        {
            if (!_processCellValueChanged) return;
            
            if (_loadCondsDataView == null)
                return;

            // If the CompAndLoads data set is not yet initialized we dont want to do the code below,
            // since we might get an InvalidCastException an context s.a. CLoadCondition obj = 
            // (CLoadCondition)(loadCondsDataView.BindingContext[loadCondsDataView]).Current;
            // This can (sometimes) happen if yuo quickly switch between Hull components (on of them an LC or CompGrp-ctrl)
            if (!_ctrl.Ship.CompAndLoads.DataSet.IsInitialized)
                return;

            UpdateCompLoadsFilter();
            UpdateCompartmentLoadsButtons();
            UpdateHatchCoverLoadsFilter();
            UpdateHatchCoverLoadsButtons();
            UpdateContOnDeckLoadsFilter();
            UpdateContOnDeckLoadsButtons();
            UpdateDeckLoadsFilter();
            UpdateDeckLoadsButtons();
            UpdateWheelLoadsFilter();
            UpdateWheelLoadsButtons();
            UpdatePointLoadsFilter();
            UpdatePointLoadsButtons();
            UpdateCraneLoadsFilter();
            UpdateCraneLoadsButtons();
            UpdateAccelerationsFilter();
            UpdateAccelerationsButtons();
            UpdateLoadingConditionsButtons();
        }

        /// <summary>
        /// BeginEdit(true) opens the current cell for editing with its whole content selected, so
        /// typing replaces the value.
        /// </summary>
        private void dataGridViewLoadingConditions_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewLoadingConditions.CurrentCell != null)
            {
                dataGridViewLoadingConditions.BeginEdit(true);
            }
        }

        /// <summary>
        /// Clicking a combo-box cell switches the grid to EditOnEnter, so one click opens the
        /// editor and its drop-down. Clicking any other cell switches back to EditOnKeystroke.
        /// Header clicks, where the row or column index is -1, are ignored.
        /// </summary>
        private void dataGridViewLoadingConditions_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewLoadingConditions.Rows.Count > e.RowIndex)
            {
                DataGridViewRow row = dataGridViewLoadingConditions.Rows[e.RowIndex];
                if (row != null && row.Cells.Count > e.ColumnIndex)
                {
                    DataGridViewCell cell = row.Cells[e.ColumnIndex];
                    if (cell != null && cell is DataGridViewComboBoxCell)
                    {
                        if (dataGridViewLoadingConditions.EditMode != DataGridViewEditMode.EditOnEnter)
                        {
                            dataGridViewLoadingConditions.EditMode = DataGridViewEditMode.EditOnEnter;
                        }
                    }
                    else
                    {
                        dataGridViewLoadingConditions.EditMode = DataGridViewEditMode.EditOnKeystroke;
                    }
                }
            }
        }

        /// <summary>
        /// Entering a non-combo cell restores EditOnKeystroke, while combo cells keep whatever mode
        /// the mouse-down set. Every cell enter then notifies the cross-section component's
        /// commands that table info changed.
        /// </summary>
        private void dataGridViewLoadingConditions_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dataGridViewLoadingConditions.Rows[e.RowIndex];
            if (row != null && row.Cells.Count > e.ColumnIndex)
            {
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                if (cell != null && !(cell is DataGridViewComboBoxCell))
                {
                    if (dataGridViewLoadingConditions.EditMode != DataGridViewEditMode.EditOnKeystroke)
                    {
                        dataGridViewLoadingConditions.EditMode = DataGridViewEditMode.EditOnKeystroke;
                    }
                }
                // Force a call to ModelCommands.TableInfoChanged() to trigger update of model tables variables such as 
                // CurrentTable etc
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
            }
        }

        /// <summary>
        /// New rows need their cells enabled or disabled, because which cells are editable depends
        /// on row values.
        /// </summary>
        private void dataGridViewLoadingConditions_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateLoadCondGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Reports an edited cell to the DataTableUpdateManager stored in the grid's Tag, passing
        /// the row and the column's bound property name. Both extra arguments are null. The row and
        /// column checks reject header indices (-1) and indices past the last row or cell.
        /// </summary>
        private void dataGridViewLoadingConditions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged) return;
            
            if (e.RowIndex < 0 || dataGridViewLoadingConditions.Rows.Count - 1 < e.RowIndex)
                return;
            if (e.ColumnIndex < 0 || dataGridViewLoadingConditions.Rows[e.RowIndex].Cells.Count - 1 < e.ColumnIndex)
                return;

            // Get the cell we are editing
            DataGridViewCell cell = dataGridViewLoadingConditions.Rows[e.RowIndex].Cells[e.ColumnIndex];
            
            if (dataGridViewLoadingConditions.Tag != null && cell != null && cell.OwningColumn != null && cell.OwningRow != null)
            {
                //Get the data table being edited
                DataTableUpdateManager updateManager = (DataTableUpdateManager)dataGridViewLoadingConditions.Tag;
                
                //Get the DataRow, the attribute name and the new attribute value
                DataRowView loadCond = (DataRowView)cell.OwningRow.DataBoundItem;
                if (loadCond != null && loadCond.Row != null)
                {
                    DataRow dataRow = loadCond.Row;
                    string propertyName = cell.OwningColumn.DataPropertyName;                    
                    updateManager.AttributeValueChanged(dataRow, propertyName, null, null);
                    dataGridViewLoadingConditions.InvalidateRow(e.RowIndex);
                }
            }
            // The row is invalidated again outside the block so it repaints even when no update
            // manager is attached. Enabling and the accelerations and dynamic-pressure buttons are
            // then refreshed because they depend on cell values.
            dataGridViewLoadingConditions.InvalidateRow(e.RowIndex);
            UpdateLoadCondGridCellsEnablingDisabling();
            UpdateAccelerationsButtons();
            UpdateDynamicPressureButtons();
        }

        /// <summary>
        /// Removes the SelectedIndexChanged handler added in EditingControlShowing. DataGridView
        /// reuses its editing controls, so without this the handler would be attached again for
        /// each cell edited and would run several times per change. Removing with a new delegate
        /// works because delegates compare equal by target and method.
        /// </summary>
        private void dataGridViewLoadingConditions_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewLoadingConditions.EditingControl != null && dataGridViewLoadingConditions.EditingControl is DataGridViewComboBoxEditingControl)
            {
                ((DataGridViewComboBoxEditingControl)dataGridViewLoadingConditions.EditingControl).SelectedIndexChanged -= new EventHandler(ComboBoxSelectedIndexChangedLoadCond);
            }
        }

        /// <summary>
        /// When _processComboBoxSelectedIndexChanged is false, this returns before both the combo
        /// subscription and the virtual hook.
        /// </summary>
        private void dataGridViewLoadingConditions_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged) return;
            if (dataGridViewLoadingConditions.EditingControl != null && dataGridViewLoadingConditions.EditingControl is DataGridViewComboBoxEditingControl)
            {
                DataGridViewComboBoxEditingControl comboBoxEditingControl = (DataGridViewComboBoxEditingControl)dataGridViewLoadingConditions.EditingControl;
                // The combo's data source is updated before the handler is attached. Index changes
                // raised while the list is rebuilt therefore never reach
                // ComboBoxSelectedIndexChangedLoadCond.
                UpdateComboBoxCellEditingControlDataSource(comboBoxEditingControl);
                comboBoxEditingControl.SelectedIndexChanged += new EventHandler(ComboBoxSelectedIndexChangedLoadCond);
            }
            EditingControlShowingLoadingConditions();
        }

        /// <summary>
        /// Empty base function (to be overloaded)
        /// </summary>
        protected virtual void EditingControlShowingLoadingConditions()
        {
            
        }

        /// <summary>
        /// Copies the combo's chosen value into the current cell as soon as the selection changes,
        /// instead of waiting for the edit to end. It writes only when the cell is empty, or when
        /// the new value has the same runtime type and a different string form. A value of a
        /// different type is ignored.
        /// </summary>
        private void ComboBoxSelectedIndexChangedLoadCond(object sender, EventArgs e)
        {
            if (!_processComboBoxSelectedIndexChanged) return;
            DataGridViewCell cell = dataGridViewLoadingConditions.CurrentCell;
            if (cell == null) return;
            if (dataGridViewLoadingConditions.EditingControl != null && dataGridViewLoadingConditions.EditingControl is DataGridViewComboBoxEditingControl)
            {
                DataGridViewComboBoxEditingControl comboBoxEditingControl = (DataGridViewComboBoxEditingControl)dataGridViewLoadingConditions.EditingControl;
                if (comboBoxEditingControl.SelectedValue != null)
                {
                    if (cell.Value == null || (cell.Value.GetType() == comboBoxEditingControl.SelectedValue.GetType() && cell.Value.ToString() != comboBoxEditingControl.SelectedValue.ToString()))
                    {
                        // After writing, the handler notifies table info changed, runs the
                        // derived-class hook and refreshes the compartment-load buttons, in that
                        // order.
                        cell.Value = comboBoxEditingControl.SelectedValue;
                        _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                        ComboBoxSelectedIndexChangedLoadCond();
                        UpdateCompartmentLoadsButtons();


                        // Special handling of accelration combo edits in loading condition grid
                        DataGridViewComboBoxCell combBoxCell = cell as DataGridViewComboBoxCell;
                        // Handles accelerations for the LoadScenario and LoadCase columns. For
                        // LoadScenario the chosen value itself is checked. For a LoadCase other
                        // than "static", the scenario is read from the same row's LoadScenario
                        // combo instead. For example, choosing LoadCase "static" keeps newValue as
                        // "static", which can never equal a numeric code, so nothing further
                        // happens.
                        if (combBoxCell != null)
                        {
                            string valueMember = combBoxCell.ValueMember;
                            string newValue = combBoxCell.Value.ToString();

                            if (valueMember == "LoadScenario" || valueMember == "LoadCase")
                            {
                                if (valueMember == "LoadCase" && newValue != "static")
                                {
                                    // retrieve the scenario from the row instead
                                    foreach (DataGridViewCell aCell in cell.OwningRow.Cells)
                                    {
                                        DataGridViewComboBoxCell combBoxCellFromRow = aCell as DataGridViewComboBoxCell;
                                        if (combBoxCellFromRow != null && combBoxCellFromRow.ValueMember == "LoadScenario")
                                        {
                                            newValue = combBoxCellFromRow.Value.ToString();
                                            break;
                                        }
                                    }
                                }

                                // Scenario values are compared as the string form of the enum's
                                // integer value. If the value is the statical-lugs, accelerations
                                // or dynamic-pressure code, the create-new handlers of both the
                                // accelerations and dynamic-pressure toolbars are called with null
                                // sender and args so their scenario lists are brought up to date.
                                if (newValue == Convert.ToInt32(FECommonSrl.FEModelStsCombi.STATICALLUGS).ToString() ||
                                   newValue == Convert.ToInt32(FECommonSrl.FEModelStsCombi.ACCELERATIONS).ToString() ||
                                   newValue == Convert.ToInt32(FECommonSrl.FEModelStsCombi.DYNAMICPRESSURE).ToString())
                                {
                                    // Perform a check for possible changes regarding accelerations scenarios

                                    // determine any accelerations load scenario names to update scenario list if needed
                                    toolStripACCreateNew_Click(null, null);
                                    toolStripDPCreateNew_Click(null, null);

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty base function (to be overloaded)
        /// </summary>
        protected virtual void ComboBoxSelectedIndexChangedLoadCond()
        {
        }

        /// <summary>
        /// Routes a content click to the hook for its column type: link, target or button. Each
        /// test is independent, and clicks on the header row (-1) are skipped.
        /// </summary>
        private void dataGridViewLoadingConditions_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewLoadingConditions.Columns[e.ColumnIndex] is DataGridViewLinkColumn && e.RowIndex != -1)
            {
                DataGridViewCell cell = dataGridViewLoadingConditions.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCell;
                OnLinkCellContentClick(cell);
            }
            if (dataGridViewLoadingConditions.Columns[e.ColumnIndex] is DataGridViewTargetColumn && e.RowIndex != -1)
            {
                DataGridViewCell cell = dataGridViewLoadingConditions.Rows[e.RowIndex].Cells[e.ColumnIndex];
                OnTargetCellContentClick(cell);
            }
            if (dataGridViewLoadingConditions.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex != -1)
            {
                DataGridViewCell cell = dataGridViewLoadingConditions.Rows[e.RowIndex].Cells[e.ColumnIndex];
                OnButtonCellContentClick(cell);
            }
        }

        /// <summary>
        /// Ctrl+C copies and Ctrl+V pastes loading-condition rows. Delete deletes the selected
        /// rows. Because Delete is checked only in the else branch, Ctrl+Delete does nothing here.
        /// </summary>
        private void dataGridViewLoadingConditions_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    // Ctrl-C Copy rows to clipboard
                    CopyToClipboardLoadingConditions();
                }
                else if (e.KeyCode == Keys.V)
                {
                    // Ctrl-V Paste rows from clipboard
                    PasteFromClipboardLoadingConditions();
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete selected rows
                DeleteLoadingConditions();
            }
        }
        #endregion Loading Conditions

        
        #region Handling of Error messages

        /// <summary>
        /// Only a FormatException gets a message from this handler. Other data errors fall through
        /// to whatever the grid does when the event is left unhandled.
        /// </summary>
        private void dataGridViewLoadingConditions_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewLoadingConditions, e);
            }
        }
        #endregion Handling of Error messages
  

        #region Tool tips

        /// <summary>
        /// Over a column header (row -1), the column's own tooltip text is shown. Over a data cell,
        /// a tooltip is set only if the cell is editable and its preferred width exceeds the column
        /// width, meaning its text is clipped. Target cells supply their own text. Link cells whose
        /// column Tag holds a disable manager with a link dialog use the dialog's text for the
        /// formatted value. All other cells show the formatted value.
        /// </summary>
        private void dataGridViewLoadingConditions_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewLoadingConditions.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewLoadingConditions, dataGridViewLoadingConditions.Columns[e.ColumnIndex].ToolTipText);
            }
            else if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewLoadingConditions.Columns.Count && e.RowIndex >= 0)
            {
                DataGridViewCell cell = dataGridViewLoadingConditions.Rows[e.RowIndex].Cells[e.ColumnIndex];

                if (cell != null && !cell.ReadOnly && cell.OwningColumn != null)
                {
                    if (cell.PreferredSize.Width > cell.OwningColumn.Width)
                    {
                        if (cell is DataGridViewTargetCell)
                        {
                            toolTip1.SetToolTip(dataGridViewLoadingConditions, ((DataGridViewTargetCell)cell).GetTooTipText());
                        }
                        else if (cell is DataGridViewLinkCell && cell.OwningColumn.Tag is DataGridColumnDisableManager)
                        {
                            DataGridColumnDisableManager disableManager = cell.OwningColumn.Tag as DataGridColumnDisableManager;
                            if (disableManager != null && disableManager.LinkDialog != null)
                            {
                                if (cell.FormattedValue != null)
                                    toolTip1.SetToolTip(dataGridViewLoadingConditions, disableManager.LinkDialog.CellToolTipText(cell.FormattedValue.ToString()));
                            }
                            else
                            {
                                if (cell.FormattedValue != null)
                                    toolTip1.SetToolTip(dataGridViewLoadingConditions, cell.FormattedValue.ToString());
                            }
                        }
                        else
                        {
                            if (cell.FormattedValue != null)
                                toolTip1.SetToolTip(dataGridViewLoadingConditions, cell.FormattedValue.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the tooltip when the mouse leaves a cell, so a clipped cell's text does not
        /// linger over other cells.
        /// </summary>
        private void dataGridViewLoadingConditions_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            toolTip1.SetToolTip(dataGridViewLoadingConditions, "");
        }

        #endregion Tool tips

        #region CompLoads

        /// <summary>
        /// Runs before each compartment-load row is painted, so deprecated combo values are handled
        /// and the combined-value hook is applied before the row becomes visible. It is skipped
        /// while handlers are switched off or the index is out of range.
        /// </summary>
        private void dataGridViewCompartmentLoads_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (!_processCellValueChanged) return;

            if (e.RowIndex < 0 || dataGridViewCompartmentLoads.Rows.Count - 1 < e.RowIndex)
                return;

            DataGridViewRow compLoadRow = dataGridViewCompartmentLoads.Rows[e.RowIndex];

            HandleDeprecatedComboBoxValues(compLoadRow);

            UpdateGridRowForCombinedStoredValuesInCompLoad(compLoadRow);
        }

        /// <summary>
        /// Function that updates the datagridview row for combined stored values in the comp load if any
        /// </summary>
        /// <param name="gridViewRow"></param>
        protected virtual void UpdateGridRowForCombinedStoredValuesInCompLoad(DataGridViewRow gridViewRow)
        {
            
        }

        /// <summary>
        /// Cell enabling is re-evaluated on a current-cell change only when the compartment-loads
        /// view is sorted. An empty Sort string skips it.
        /// </summary>
        private void dataGridViewCompartmentLoads_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (_compLoadsDataView != null && _compLoadsDataView.Sort != "")
            {
                UpdateCompLoadGridCellsEnablingDisabling();
            }
        }

        private void dataGridViewCompartmentLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateCompLoadGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Reports the edit to the grid's DataTableUpdateManager, then spreads it to combined
        /// values and to the compartment loads of other selected loading conditions.
        /// _processCellValueChanged is saved and switched off during that spread, so the cell
        /// writes it makes do not re-enter this handler. It is then restored to its earlier value.
        /// </summary>
        private void dataGridViewCompartmentLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged) return;
            
            if (e.RowIndex < 0 || dataGridViewCompartmentLoads.Rows.Count - 1 < e.RowIndex) return;
            if (e.ColumnIndex < 0 || dataGridViewCompartmentLoads.Rows[e.RowIndex].Cells.Count - 1 < e.ColumnIndex)
                return;

            // Get the cell we are editing
            DataGridViewCell cell = dataGridViewCompartmentLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (dataGridViewCompartmentLoads.Tag != null && cell != null && cell.OwningColumn != null && cell.OwningRow != null)
            {
                //Get the data table being edited
                DataTableUpdateManager updateManager = (DataTableUpdateManager)dataGridViewCompartmentLoads.Tag;

                //Get the DataRow, the attribute name and the new attribute value
                DataRowView compLoadRowView = (DataRowView)cell.OwningRow.DataBoundItem;
                if (compLoadRowView != null && compLoadRowView.Row != null)
                {
                    DataRow compLoadRow = compLoadRowView.Row;
                    string propertyName = cell.OwningColumn.DataPropertyName;
                    updateManager.AttributeValueChanged(compLoadRow, propertyName, null, null);

                    // --------------------------
                    // Multi edit of comp loads
                    bool processCellValueChanged = _processCellValueChanged;
                    _processCellValueChanged = false;
                    updateManager.AttributeValueOfCombinedValuesChanged(cell, compLoadRow, null, null);

                    List<CLoadCondition> selectedLoadingConditions = new List<CLoadCondition>();
                    GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLoadingConditions);
                    MultiEditOfCompartmentLoads.CheckIfUpdateCompartmentLoadsForMultiSelectedLoadConditions(cell, compLoadRow, propertyName, selectedLoadingConditions, updateManager);
                    _processCellValueChanged = processCellValueChanged;
                    // --------------------------

                    if (e.RowIndex < dataGridViewCompartmentLoads.Rows.Count)
                    {
                        dataGridViewCompartmentLoads.InvalidateRow(e.RowIndex);
                    }
                }
                // Both this row's cells and the loading-condition grid's cells are re-enabled or
                // disabled, since a compartment-load change can affect either.
                UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);
                UpdateLoadCondGridCellsEnablingDisabling();
            }
        }

        /// <summary>
        /// Keeps the tank plan's selection in step with the rows selected in the grid, then
        /// refreshes the compartment-load buttons.
        /// </summary>
        private void dataGridViewCompartmentLoads_SelectionChanged(object sender, System.EventArgs e)
        {
            UpdateTankPlanSelectionFromGrid();
            UpdateCompartmentLoadsButtons();
        }

        private void dataGridViewCompartmentLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewCompartmentLoads.CurrentCell != null)
            {
                dataGridViewCompartmentLoads.BeginEdit(true);
            }
        }

        /// <summary>
        /// Same edit-mode switching as the loading-conditions grid, except that the derived-class
        /// hook sees the clicked cell before the mode is changed.
        /// </summary>
        private void dataGridViewCompartmentLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridViewCompartmentLoads.Rows.Count > e.RowIndex)
            {
                DataGridViewRow row = dataGridViewCompartmentLoads.Rows[e.RowIndex];
                if (row != null && row.Cells.Count > e.ColumnIndex)
                {
                    DataGridViewCell cell = row.Cells[e.ColumnIndex];
                    CellMouseDownCompLoads(cell);
                    if (cell != null && cell is DataGridViewComboBoxCell)
                    {
                        if (dataGridViewCompartmentLoads.EditMode != DataGridViewEditMode.EditOnEnter)
                        {
                            dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditOnEnter;
                        }
                    }
                    else
                    {
                        dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditOnKeystroke;
                    }
                }
            }
        }

        /// <summary>
        /// Empty base function (to be overloaded)
        /// </summary>
        protected virtual void CellMouseDownCompLoads(DataGridViewCell cell)
        {
        }

        /// <summary>
        /// Calls the derived-class hook first, then restores EditOnKeystroke for non-combo cells.
        /// Combo cells keep the mode set on mouse-down.
        /// </summary>
        private void dataGridViewCompartmentLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dataGridViewCompartmentLoads.Rows[e.RowIndex];
            if (row != null && row.Cells.Count > e.ColumnIndex)
            {
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                CellEnterCompLoads(cell);
                if (cell != null && !(cell is DataGridViewComboBoxCell))
                {
                    if (dataGridViewCompartmentLoads.EditMode != DataGridViewEditMode.EditOnKeystroke)
                    {
                        dataGridViewCompartmentLoads.EditMode = DataGridViewEditMode.EditOnKeystroke;
                    }
                }
            }
        }

        /// <summary>
        /// Empty base function (to be overloaded)
        /// </summary>
        protected virtual void CellEnterCompLoads(DataGridViewCell cell)
        {
        }

        /// <summary>
        /// Detaches ComboBoxSelectedIndexChangedCompLoads from the reused combo editing control
        /// when the cell is left, so the handler is not attached more than once.
        /// </summary>
        private void dataGridViewCompartmentLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewCompartmentLoads.EditingControl != null && dataGridViewCompartmentLoads.EditingControl is DataGridViewComboBoxEditingControl)
            {
                ((DataGridViewComboBoxEditingControl)dataGridViewCompartmentLoads.EditingControl).SelectedIndexChanged -= new EventHandler(ComboBoxSelectedIndexChangedCompLoads);
            }
        }
        #endregion CompLoads               
    }
}
