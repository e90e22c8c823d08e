/*
 * Handles the user-facing events of the load condition and compartment loads control: keyboard,
 * error, tooltip, selection and value-change events of the dynamic sea pressure grid, layout and
 * resize of the control, and clicks on link, target and button cells in the grids. Values edited
 * through dialogs are written into the DataRow bound to the clicked grid row and then reported to
 * the DataTableUpdateManager stored in the grid's Tag. The flag _processCellValueChanged decides
 * whether those reports are made. Button cells open a hull girder load curve dialog through
 * SelectHullGirderLoadCurveFromDialog and store the chosen curve on the row's load condition. Tool
 * strip buttons switch between nine load panels through ClickOnToolStripTab, which also relabels
 * the dynamic sea pressure columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.Nauticus.Hull.Basis.Interfaces;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Load condition and compartment loads.
    /// </summary>
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        /// <summary>
        /// Keyboard shortcuts for the dynamic sea pressure grid. With Control held, C copies and V
        /// pastes through the clipboard helpers. Without Control, Delete removes dynamic sea
        /// pressures. Control+Delete and all other keys do nothing here.
        /// </summary>
        private void dataGridViewDynamicSeaPressure_KeyDown(object sender, KeyEventArgs e)
        {
            // Catch CTRL+C (copy).
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyToClipboardDynamicSeaPressure();
                }
                else if (e.KeyCode == Keys.V)
                {
                    PasteFromClipboardDynamicSeaPressure();
                }
            }
            else
            {
                if (e.KeyCode == Keys.Delete)
                {
                    DeleteDynamicSeaPressures();
                }
            }
        }

        /// <summary>
        /// Only a FormatException from the grid's value parsing leads to a message through
        /// ShowFormatErrorMessage. Data errors of any other exception type get no action in this
        /// handler.
        /// </summary>
        private void dataGridViewDynamicSeaPressure_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is FormatException)
            {
                ShowFormatErrorMessage(dataGridViewDynamicSeaPressure, e);
            }
        }
        /// <summary>
        /// A row index of -1 means the pointer is over the column header row, so only headers show
        /// the column's ToolTipText. The column bounds check keeps the Columns lookup in range and
        /// excludes the row header column, whose index is -1.
        /// </summary>
        private void dataGridViewDynamicSeaPressure_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewDynamicSeaPressure.Columns.Count && e.RowIndex == -1)
            {
                toolTip1.SetToolTip(dataGridViewDynamicSeaPressure, dataGridViewDynamicSeaPressure.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dataGridViewDynamicSeaPressure_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Clearing the tooltip on every cell leave keeps a header tooltip from staying up once
            // the pointer moves on.
            toolTip1.SetToolTip(dataGridViewDynamicSeaPressure, "");
        }

        private void dataGridViewDynamicSeaPressure_SelectionChanged(object sender, EventArgs e)
        {
            // Button states are refreshed before the read-only state of the cells, and both follow
            // the new selection.
            UpdateDynamicPressureButtons();
            // Make structure types with no direct calculated wave load support read only
            UpdateDynamicSeaPressureGridCellsEnablingDisabling();
        }

        /// <summary>
        /// Reports a finished edit in a bound row to the DataTableUpdateManager kept in the grid's
        /// Tag. Nothing is reported while _processCellValueChanged is false, so cells can be
        /// changed from code without these reports.
        /// </summary>
        private void dataGridViewDynamicSeaPressure_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_processCellValueChanged)
            {
                return;
            }

            // An event can carry indexes outside the current rows or cells, such as -1 for a
            // header cell. These checks stop such events before the Rows or Cells lookup would
            // throw.
            if (e.RowIndex < 0 || e.RowIndex > dataGridViewDynamicSeaPressure.Rows.Count - 1)
            {
                return;
            }

            if (e.ColumnIndex < 0 || e.ColumnIndex > dataGridViewDynamicSeaPressure.Rows[e.RowIndex].Cells.Count - 1)
            {
                return;
            }

            DataGridViewCell cell = dataGridViewDynamicSeaPressure.Rows[e.RowIndex].Cells[e.ColumnIndex];

            // A grid without an update manager in its Tag, or a cell detached from its column or
            // row, has nothing to report to.
            if (dataGridViewDynamicSeaPressure.Tag == null || cell == null || cell.OwningColumn == null || cell.OwningRow == null)
            {
                return;
            }

            DataTableUpdateManager upd = ((DataTableUpdateManager)dataGridViewDynamicSeaPressure.Tag);
            // A row with no bound DataRowView gives null here and is skipped.
            DataRowView drv = (DataRowView)cell.OwningRow.DataBoundItem;
            if (drv == null || drv.Row == null)
            {
                return;
            }

            DataRow dr = drv.Row;
            // The column's DataPropertyName is the name of the DataTable column that the manager
            // is told has changed.
            string attName = cell.OwningColumn.DataPropertyName;

            upd.AttributeValueChanged(dr, attName, null, null);

            // The edited row is redrawn after the report. The index is checked again so that
            // InvalidateRow is only called for a row that still exists.
            if (e.RowIndex < dataGridViewDynamicSeaPressure.Rows.Count)
            {
                dataGridViewDynamicSeaPressure.InvalidateRow(e.RowIndex);
            }
        }
        
        #region GUI events
        /// <summary>
        /// Runs only after the tool has been entered. It first brings the controller's current load
        /// condition in line with the grids, then refreshes selection, cell states and panels in
        /// that order.
        /// </summary>
        private void LoadCondAndCompLoadsCtrl_Layout(object sender, LayoutEventArgs e)
        {
            if (_toolEntered)
            {
                // Update internal data when tool is entered.
                if (dataGridViewLoadingConditions.RowCount <= 0 || dataGridViewLoadingConditions.CurrentRow == null)
                {
                    // An empty loading condition grid, or one with no current row, has no load
                    // condition to show. Both the local and the controller's current load
                    // condition are cleared, and the cross-section component is told its table
                    // info changed.
                    _currentLoadCondition = null;
                    _ctrl.CurrentLoadCondition = null;
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                }

                // The temporary compartment load attribute columns are updated before the current
                // load condition is synced.
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                // The controller takes this control's current load condition. The notification is
                // sent only on an actual change, so repeated layout events with the same load
                // condition send none.
                if (_ctrl.CurrentLoadCondition != _currentLoadCondition)
                {
                    _ctrl.CurrentLoadCondition = _currentLoadCondition;
                    _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                }
                // Grid selection is taken from the tank plan and hatch cover views before the
                // per-grid enabling and disabling of cells and the panel visibility update.
                UpdateGridSelectionFromTankPlan();
                UpdateGridSelectionFromHatchCoverView();

                UpdateLoadCondGridCellsEnablingDisabling();
                UpdateCompLoadGridCellsEnablingDisabling();
                UpdateDeckLoadsGridCellsEnablingDisabling();
                UpdatePointLoadsGridCellsEnablingDisabling();
                UpdateCraneLoadsGridCellsEnablingDisabling();

                UpdateVisiblePanels();
            }
        }

        /// <summary>
        /// Forwards to the virtual OnVisibleChanged, so a derived control can change what happens
        /// when visibility changes.
        /// </summary>
        private void LoadCondAndCompLoadsCtrl_VisibleChanged(object sender, EventArgs e)
        {
            OnVisibleChanged();
        }

        protected virtual void OnVisibleChanged()
        {
            // Passes the new visibility to UpdateMessages, so messages are updated both when the
            // control is shown and when it is hidden.
            this.UpdateMessages(this.Visible);
        }
       

        /// <summary>
        /// Raised when compartments are selected in the tank plan. The grid selection is taken over
        /// from the tank plan again.
        /// </summary>
        private void OnCompartmentsInTankPlanSelected(object sender, EventArgs e)
        {
            UpdateGridSelectionFromTankPlan();
        }

        /// <summary>
        /// Docks the split container to fill the control only when the control is taller than the
        /// two panels' minimum sizes added together. For example, minimum sizes of 100 and 150 add
        /// up to 250. A height of 300 then docks the container, while a height of 240, or exactly
        /// 250, switches to manual placement.
        /// </summary>
        private void LoadCondAndCompLoadsCtrl_Resize(object sender, EventArgs e)
        {
            //Dock splitcontainer to fill out Load Condition and Component Load tab area
            if (splitContainer1 != null)
            {
                if (this.Height > (splitContainer1.Panel1MinSize + splitContainer1.Panel2MinSize))
                {
                    splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                    splitContainer1.Dock = DockStyle.Fill;
                }
                else
                {
                    splitContainer1.Dock = DockStyle.None;
                    splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                    // In manual placement the container sits at the top left with a width 20 less
                    // than the control's. Only width, top and left are set, so its height stays as
                    // it was.
                    splitContainer1.Width = this.Width - 20;
                    splitContainer1.Top = 0;
                    splitContainer1.Left = 0;
                }
            }
        }

        /// <summary>
        /// Opens the column's link dialog for a bound, editable link cell and writes the accepted
        /// value back to the row. The dialog comes from the DataGridColumnDisableManager in the
        /// column's Tag. Columns with no manager or no dialog, an empty DataPropertyName, or a null
        /// value in the row are left untouched. ValidateLoads runs after any OK, even when the
        /// value is unchanged, but not after a cancel.
        /// </summary>
        protected virtual void OnLinkCellContentClick(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            if (cell.ReadOnly)
            {
                return;
            }

            if (!(cell is DataGridViewLinkCell))
            {
                return;
            }

            if (cell.OwningColumn == null)
            {
                return;
            }

            if (cell.OwningColumn.Tag != null)
            {
                LinkDlg dlg = ((DataGridColumnDisableManager)cell.OwningColumn.Tag).LinkDialog;
                if (dlg != null)
                {
                    DataGridViewRow dgrow = cell.OwningRow;
                    string attName = cell.OwningColumn.DataPropertyName;
                    if (attName != "")
                    {
                        DataRowView drv = (DataRowView)dgrow.DataBoundItem;
                        if (drv != null && drv.Row != null)
                        {
                            DataRow dr = drv.Row;
                            if (!dr.IsNull(attName))
                            {
                                // The dialog receives the current value as text and, below, the
                                // DataRow itself. The old and new values are compared as strings,
                                // so an unchanged text is not written back.
                                string origValue = dr[attName].ToString();
                                dlg.setValue(origValue);

                                dlg.DataRow = dr;

                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    string newValue = dlg.getValue();
                                    if (newValue != origValue)
                                    {
                                        dr[attName] = newValue;

                                        DataGridView dataGridView = cell.DataGridView;
                                        // The update manager is told of the change only while
                                        // _processCellValueChanged is set and the grid carries a
                                        // manager in its Tag, the same condition the
                                        // CellValueChanged handler uses.
                                        if (_processCellValueChanged && dataGridView != null && dataGridView.Tag != null)
                                        {
                                            ((DataTableUpdateManager)dataGridView.Tag).AttributeValueChanged(dr, attName, null, null);
                                        }

                                        // When the selected rows and cells cover at least one
                                        // loading condition, the cell is set to the old value and
                                        // then the new one. This way the grid sees a change of
                                        // value on this cell rather than a write of the value it
                                        // already holds.
                                        List<CLoadCondition> selectedLCs = new List<CLoadCondition>();
                                        GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
                                        if (selectedLCs.Count > 0)
                                        {
                                            cell.Value = origValue;
                                            cell.Value = newValue;
                                        }
                                    }
                                    _ctrl.ValidateLoads();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// This event is invoked when the columns "sa", "vsm", "hb" and "Ts-Tm" in the load conditions grid 
        /// is specified to show target buttons.
        /// 
        /// The event makes a dialog show that allows the user to specify whether a target value is entered
        /// in the cell, or if the value in the cell is used for calculating that target value.
        /// 
        /// This is row dependent since the LoadCondition data is bounded to the row.
        /// </summary>
        /// <param name="cell">DataGridViewLinkCell for the grid view</param>
        protected virtual void OnTargetCellContentClick(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            if (cell.ReadOnly)
            {
                return;
            }

            DataGridViewTargetCell targetCell = cell as DataGridViewTargetCell;
            if (targetCell == null)
            {
                return;
            }

            // A target cell that holds a plain number does not open the dialog. Only non-numeric
            // contents go on.
            if (targetCell.IsNumericValue)
            {
                return;
            }

            if (cell.OwningColumn == null)
            {
                return;
            }

            if (cell.OwningColumn.Tag != null)
            {
                // Follows the same dialog path as link cells, with three differences. The dialog
                // is not given the DataRow, a change refreshes the loading condition buttons, and
                // ValidateLoads is not called.
                LinkDlg dlg = ((DataGridColumnDisableManager)cell.OwningColumn.Tag).LinkDialog;
                if (dlg != null)
                {
                    DataGridViewRow dgrow = cell.OwningRow;
                    string attName = cell.OwningColumn.DataPropertyName;
                    if (attName != "")
                    {
                        DataRowView drv = (DataRowView)dgrow.DataBoundItem;
                        if (drv != null && drv.Row != null)
                        {
                            DataRow dr = drv.Row;
                            if (!dr.IsNull(attName))
                            {
                                string origValue = dr[attName].ToString();
                                dlg.setValue(origValue);

                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    string newValue = dlg.getValue();
                                    if (newValue != origValue)
                                    {
                                        dr[attName] = newValue;

                                        DataGridView dataGridView = cell.DataGridView;
                                        if (_processCellValueChanged && dataGridView != null && dataGridView.Tag != null)
                                        {
                                            ((DataTableUpdateManager)dataGridView.Tag).AttributeValueChanged(dr, attName, null, null);
                                        }

                                        // The loading condition buttons are refreshed only when
                                        // the value actually changed.
                                        UpdateLoadingConditionsButtons();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a hull girder load curve dialog for a clicked curve button cell and stores the
        /// chosen curve on the row's load condition. Only DataGridViewHGLoadCurveCell buttons act,
        /// and only when ApplicableRules reports IsGALRETO or IsOBBEBEX_Offshore. A row with no
        /// load condition is ignored.
        /// </summary>
        protected virtual void OnButtonCellContentClick(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            if (cell.ReadOnly)
            {
                return;
            }

            if (!(cell is DataGridViewButtonCell))
            {
                return;
            }

            if (cell.OwningColumn == null)
            {
                return;
            }

            if( cell is DataGridViewHGLoadCurveCell )
            {
                if (_ctrl.ShipHM.ApplicableRules.IsGALRETO || _ctrl.ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    CLoadCondition lc = GetLoadingConditionDataRow(cell.OwningRow);
                    if (lc != null)
                    {
                        List<CSRCurveHogOrSag> CurveHogOrSagList = new List<CSRCurveHogOrSag>();
                        // A load condition with no name passes an empty name to the dialog.
                        string lcName = "";
                        if(!lc.IsmNameNull())
                        {
                            lcName = lc.mName;
                        }
                        CMomentAndShearForceCurves oldC, newC;

                        // What a button edits depends on ConditionType. Ballast, FAT and any
                        // unlisted type do nothing, each Intact button column maps to one curve,
                        // and Intact_Fatigue edits the wave bending moment curve.
                        switch (ConditionType)
                        {
                            case ConditionTypeEnum.Ballast:
                                break;
                            case ConditionTypeEnum.FAT:

                                break;
                            case ConditionTypeEnum.Intact:
                                // Each Intact branch follows one pattern. It reads the current
                                // curve for the column's sense, offers it in the dialog with a
                                // one-entry list naming that sense, and writes the chosen curve
                                // back only when the dialog is accepted. For example, the sagging
                                // still water moment column reads the sagging curve, lists
                                // Sagging, and on OK stores the new curve as the sagging curve.
                                // All of these branches pass SpecialOperations as the curve
                                // condition.
                                if (cell.OwningColumn == this._colStillWaterVerticalMomentButtonSag)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Sagging);
                                    oldC = MelvenixRv5Command.GetStillWaterBendingMomentCurve(lc, CSRCurveHogOrSag.Sagging);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetStillWaterBendingMomentCurve(lc, newC, CSRCurveHogOrSag.Sagging);
                                    }

                                }
                                else if (cell.OwningColumn == this._colStillWaterVerticalMomentButtonHog)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Hogging);
                                    oldC = MelvenixRv5Command.GetStillWaterBendingMomentCurve(lc, CSRCurveHogOrSag.Hogging);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetStillWaterBendingMomentCurve(lc, newC, CSRCurveHogOrSag.Hogging);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveVerticalMomentButtonSag)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Sagging);
                                    oldC = MelvenixRv5Command.GetWaveBendingMomentCurve(lc, CSRCurveHogOrSag.Sagging);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveBendingMomentCurve(lc, newC, CSRCurveHogOrSag.Sagging);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveVerticalMomentButtonHog)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Hogging);
                                    oldC = MelvenixRv5Command.GetWaveBendingMomentCurve(lc, CSRCurveHogOrSag.Hogging);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveBendingMomentCurve(lc, newC, CSRCurveHogOrSag.Hogging);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveHorizontalMomentButton)
                                {
                                    // The horizontal wave moment has a single curve, so its get
                                    // and set calls take no sense argument. The dialog still
                                    // receives Horizontal in its list.
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Horizontal);
                                    oldC = MelvenixRv5Command.GetWaveHorizontalMomentCurve(lc);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveHorizontalMomentCurve(lc, newC);
                                    }
                                }
                                else if (cell.OwningColumn == this._colStillWaterShearForceButtonPos)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Positive);
                                    oldC = MelvenixRv5Command.GetStillWaterShearForceCurve(lc, CSRCurveHogOrSag.Positive);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetStillWaterShearForceCurve(lc, newC, CSRCurveHogOrSag.Positive);
                                    }
                                }
                                else if (cell.OwningColumn == this._colStillWaterShearForceButtonNeg)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Negative);
                                    oldC = MelvenixRv5Command.GetStillWaterShearForceCurve(lc, CSRCurveHogOrSag.Negative);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetStillWaterShearForceCurve(lc, newC, CSRCurveHogOrSag.Negative);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveShearForceButtonPos)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Positive);
                                    oldC = MelvenixRv5Command.GetWaveShearForceCurve(lc, CSRCurveHogOrSag.Positive);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveShearForceCurve(lc, newC, CSRCurveHogOrSag.Positive);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveShearForceButtonNeg)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Negative);
                                    oldC = MelvenixRv5Command.GetWaveShearForceCurve(lc, CSRCurveHogOrSag.Negative);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveShearForceCurve(lc, newC, CSRCurveHogOrSag.Negative);
                                    }
                                }
                                else if (cell.OwningColumn == this._colStillWaterTorsionButton)
                                {
                                    // Torsion curves are passed to the dialog with the Bending
                                    // kind and Torsion as the only list entry.
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Torsion);
                                    oldC = MelvenixRv5Command.GetStillWaterTorsionMomentCurve(lc);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetStillWaterTorsionCurve(lc, newC);
                                    }
                                }
                                else if (cell.OwningColumn == this._colWaveTorsionButton)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Torsion);
                                    oldC = MelvenixRv5Command.GetWaveTorsionMomentCurve(lc);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveTorsionCurve(lc, newC);
                                    }
                                }
                                else if (cell.OwningColumn == this._colBiMomentOst1P
                                      || cell.OwningColumn == this._colBiMomentOst2P
                                      || cell.OwningColumn == this._colBiMomentOst1S
                                      || cell.OwningColumn == this._colBiMomentOst2S
                                    || cell.OwningColumn == this._colBiMomentOsa1P
                                      || cell.OwningColumn == this._colBiMomentOsa2P
                                      || cell.OwningColumn == this._colBiMomentOsa1S
                                      || cell.OwningColumn == this._colBiMomentOsa2S)
                                {
                                    // All eight bi-moment columns share one branch. The column's
                                    // EDW value picks the curve for the dialog list and for both
                                    // reading and writing. A column that is not a
                                    // DataGridViewBiMColumn is skipped.
                                    DataGridViewBiMColumn bimCol = cell.OwningColumn as DataGridViewBiMColumn;
                                    if (bimCol != null)
                                    {
                                        CurveHogOrSagList.Add(bimCol.EDW);
                                        oldC = MelvenixRv5Command.GetBiMomentCurve(lc, bimCol.EDW);
                                        if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.BiMoment, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.SpecialOperations, CurveHogOrSagList, out newC))
                                        {
                                            MelvenixRv5Command.SetBiMomentCurve(lc, newC, bimCol.EDW);
                                        }
                                    }
                                }
                                break;
                            case ConditionTypeEnum.Intact_Fatigue:
                                // In fatigue conditions only wave bending moment cells react. The
                                // dialog gets FullLoad, Ballast and UserDefined entries with the
                                // Fatigue curve condition, and the curve is read and written
                                // without a sense argument.
                                if (cell is DataGridViewWaveBMCell)
                                {
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.FullLoad);
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.Ballast);
                                    CurveHogOrSagList.Add(CSRCurveHogOrSag.UserDefined);
                                    oldC = MelvenixRv5Command.GetWaveBendingMomentCurve(lc);
                                    if (SelectHullGirderLoadCurveFromDialog(oldC, lcName, CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.Fatigue, CurveHogOrSagList, out newC))
                                    {
                                        MelvenixRv5Command.SetWaveBendingMomentCurve(lc, newC);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The central point for making a hull girder curve dialog appear.
        /// 
        /// The method first makes a dialog to be created and then initialized with the dialog state parameters given.
        /// The method then shows the dialog and, when it is accepted, returns the selected curve.
        /// </summary>
        protected bool SelectHullGirderLoadCurveFromDialog(CMomentAndShearForceCurves originalCurve,
                                                           string lcName,
                                                           CSRCurveBendingOrShear dialogBendingOrShear,
                                                           CSRCurveStillwaterOrWave dialogStillwaterOrWave,
                                                           CSRCurveCondition dialogCurveCondition,
                                                           List<CSRCurveHogOrSag> dialogCurveHogOrSag,
                                                            out CMomentAndShearForceCurves selectedCurve)
        {
            // The result starts as false with a null curve, and both stay that way unless the
            // dialog is accepted.
            bool b = false;
            selectedCurve = null;

            // A fresh dialog is obtained from the controller on every call and initialised with
            // the given curve and dialog state.
            IHullGirderLoadSelector hgls = _ctrl.GetNewHullGirderLoadsDialogue();
            hgls.InitialiseDialog(_ctrl, originalCurve, lcName, dialogBendingOrShear, dialogStillwaterOrWave, dialogCurveCondition, dialogCurveHogOrSag);
            
            // ShowModal returns a nullable result, and GetValueOrDefault treats null the same as
            // false, meaning not accepted.
            if (hgls.ShowModal().GetValueOrDefault())
            {
                selectedCurve = hgls.GetSelectedCurve();
                b = true;
            }

            return b;
        }

        /// <summary>
        /// Each tool strip button selects one panel by number, from 1 for compartment loads through
        /// 9 for dynamic sea pressure. The deck loads button also refreshes which deck load columns
        /// are shown once its panel is selected.
        /// </summary>
        private void toolStripCLCompartmentLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(1);
        }

        private void toolStripCLHatchCoverLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(2);
        }

        private void toolStripCLContOnDeckLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(3);
        }

        private void toolStripCLDeckLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(4);
            ShowRelevantDeckLoadColumns();
        }

        private void toolStripCLWheelLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(5);
        }

        private void toolStripCLPointLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(6);
        }

        private void toolStripCLCraneLoads_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(7);
        }

        private void toolStripCLAccelerations_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(8);
        }

        private void toolStripCLDynamicSeaPressure_Click(object sender, EventArgs e)
        {
            ClickOnToolStripTab(9);
        }
        /// <summary>
        /// Checks the one button whose number matches and unchecks the rest, so a number outside 1
        /// to 9 unchecks them all. UpdateVisiblePanels runs after the check states are set. The
        /// dynamic sea pressure columns are relabeled whenever that panel is the checked one.
        /// </summary>
        private void ClickOnToolStripTab(int tabNoClicked)
        {
            toolStripCLCompartmentLoads.Checked = tabNoClicked == 1;
            toolStripCLHatchCoverLoads.Checked = tabNoClicked == 2;
            toolStripCLContOnDeckLoads.Checked = tabNoClicked == 3;
            toolStripCLDeckLoads.Checked = tabNoClicked == 4;
            toolStripCLWheelLoads.Checked = tabNoClicked == 5;
            toolStripCLPointLoads.Checked = tabNoClicked == 6;
            toolStripCLCraneLoads.Checked = tabNoClicked == 7;
            toolStripCLAccelerations.Checked = tabNoClicked == 8;
            toolStripCLDynamicSeaPressure.Checked = tabNoClicked == 9;
            UpdateVisiblePanels();
            if (toolStripCLDynamicSeaPressure.Checked)
            {
                // The user column tooltip is reset to its base text on every visit before any note
                // is appended, so the two note lines below do not pile up over repeated clicks.
                colDPUser.ToolTipText = "User value for dynamic external sea pressure (BSP-1P) in WL, port side at midship";
                // Fatigue conditions label the rule, user and factor columns with the fls
                // quantities, and all other conditions use the uls ones. In both cases the factor
                // tooltip describes it as the user value divided by the rule value.
                if (IsFatigue)
                {
                    colDPRule.HeaderText = "Rule value\nP_BSP-WL-fls\n(kN/m2)";
                    colDPUser.HeaderText = "User value\nP_Dir-WL-fls\n(kN/m2)";
                    colDPFactor.HeaderText = "Factor\nfp-fls";
                    colDPFactor.ToolTipText = "Dynamic sea pressure factor, P_Dir-WL-fls/P_BSP-WL-fls";
                }
                else
                {
                    colDPRule.HeaderText = "Rule value\nP_BSP-WL-uls\n(kN/m2)";
                    colDPUser.HeaderText = "User value\nP_Dir-WL-uls\n(kN/m2)";
                    colDPFactor.HeaderText = "Factor\nfp-uls";
                    colDPFactor.ToolTipText = "Dynamic sea pressure factor, P_Dir-WL-uls/P_BSP-WL-uls";
                    // The f_corr3 factor of 0.9 is currently included in P_BSP-WL-uls for FEA Templates  Include a hint in the tool tip text.
                    if (IsForFeaTemplate && _ctrl.Ship.ShipData.RuleEdition >= 202007)
                    {
                        // This note is appended only for FEA templates at or above the rule
                        // edition checked here, and only in the non-fatigue case.
                        colDPUser.ToolTipText += "\nPlease note that the rule value includes the f_corr3 factor of 0.9";
                        colDPUser.ToolTipText += "\nThis factor may also be applied to this User value calculated by wave load direct calculation";
                    }
                }
            }
        }
        #endregion
    }
}
