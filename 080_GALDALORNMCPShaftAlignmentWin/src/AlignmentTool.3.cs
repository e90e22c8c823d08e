/*
 * Connects the shaft and bearing grids, the 3D graphic model and the property grid, and handles
 * the menu commands that reorder, split, merge, delete and undo or redo shaft elements, plus how
 * calculation results are laid out and shown. A selection made in a grid, or an object just added,
 * is written both to graphicModel.SelectedObjectList (keyed by the object's Oid) and to
 * propertyGrid.SelectedObjects, so the three views agree. Grid row indices are used directly as
 * indices into _dataModel.Elements or _dataModel.Bearings, so the bound lists and the grid rows
 * must stay in the same order. During a calculation the data model's SuspendLayout handler
 * disables the UI, CalculationCompleted stores _results, and ResumeLayout re-enables the UI and
 * hands _results to the result controls that SetResultView created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager, INmcpDataModel, IDontDispose
    {
        /// <summary>
        /// Returns the element behind the first selected shaft row, or null when no row is
        /// selected; callers treat null as "nothing to do".
        /// </summary>
        private Shaft GetCurrentShaft()
        {
            if (this.dgvShafts.SelectedRows.Count > 0)
            {
                DataGridViewRow row = this.dgvShafts.SelectedRows[0];
                return this._dataModel.Elements[row.Index];
            }

            return null;
        }

        /// <summary>
        /// position is a zero-based row index; a value past the last row is silently ignored. The
        /// graphic selection is replaced with that element only, then the row is marked selected.
        /// </summary>
        private void SetCurrentShaft(int position)
        {
            if (this.dgvShafts.Rows.Count > position)
            {
                List<SelectedObject> selection = new List<SelectedObject>
                {
                    new SelectedObject { Tag = this._dataModel.Elements[position].Oid, ObjectType = ShaftObjectType.Shaft }
                };
                this.graphicModel.SelectedObjectList = selection;
                this.dgvShafts.Rows[position].Selected = true;
            }
        }

        /// <summary>
        /// Propellers have no grid row, so both grids are cleared and the propeller is shown only
        /// in the graphic model and the property grid.
        /// </summary>
        private void SelectAddedPropeller(Propeller propeller)
        {
            this.ClearDataGridViewSelection(this.dgvShafts);
            this.ClearDataGridViewSelection(this.dgvBearings);

            this.graphicModel.SelectedObjectList = new List<SelectedObject>
            {
                new SelectedObject { Tag = propeller.Oid, ObjectType = ShaftObjectType.Propeller }
            };

            List<Propeller> propellers = new List<Propeller> { propeller };
            this.propertyGrid.SelectedObjects = propellers.ToArray();
            this.UpdateToolStripUIState();
        }

        private void SelectAddedBearing(Bearing bearing)
        {
            this.ClearDataGridViewSelection(this.dgvShafts);
            this.ClearDataGridViewSelection(this.dgvBearings);

            // The bearing must already be in Bearings: IndexOf returns -1 otherwise, and Rows[-1]
            // throws.
            int index = this._dataModel.Bearings.IndexOf(bearing);
            this.dgvBearings.Rows[index].Selected = true;

            List<SelectedObject> selection = new List<SelectedObject>
            {
                new SelectedObject { Tag = bearing.Oid, ObjectType = ShaftObjectType.Bearing }
            };
            this.graphicModel.SelectedObjectList = selection;

            // The property grid is filled from whatever bearing rows are now selected, mapped back
            // to Bearings by row index.
            this.propertyGrid.SelectedObjects = this.dgvBearings.SelectedRows
                .Cast<DataGridViewRow>()
                .Select(row => this._dataModel.Bearings[row.Index])
                .ToArray();
            this.UpdateToolStripUIState();
        }

        private void SelectedAddedShaft(Shaft shaft)
        {
            this.ClearDataGridViewSelection(this.dgvShafts);
            this.ClearDataGridViewSelection(this.dgvBearings);

            // The row index comes from the position-ordered element list, and the graphic object
            // type is parsed from the shaft's Type text.
            int index = this._dataModel.ElementsByPosition.IndexOf(shaft);
            this.dgvShafts.Rows[index].Selected = true;

            ShaftObjectType objectType = this.GetShaftType(shaft.Type);
            List<SelectedObject> selection = new List<SelectedObject>
            {
                new SelectedObject { Tag = shaft.Oid, ObjectType = objectType }
            };
            this.graphicModel.SelectedObjectList = selection;

            this.propertyGrid.SelectedObjects = this.dgvShafts.SelectedRows
                .Cast<DataGridViewRow>()
                .Select(row => this._dataModel.Elements[row.Index])
                .ToArray();
            this.UpdateToolStripUIState();
        }

        /// <summary>
        /// Case-insensitive enum parse, so "shaft" and "Shaft" both give ShaftObjectType.Shaft;
        /// null or unknown text gives None. Enum.TryParse also accepts numeric strings.
        /// </summary>
        private ShaftObjectType GetShaftType(string type)
        {
            ShaftObjectType objectType;
            if (Enum.TryParse(type, true, out objectType))
            {
                return objectType;
            }

            return ShaftObjectType.None;
        }

        /// <summary>
        /// Mirrors the shaft grid's selection into the graphic model and the property grid.
        /// CreateDemo calls it with null event args to select the first element.
        /// </summary>
        private void dgvShafts_CellEnter(object sender, DataGridViewCellEventArgs eventArgs)
        {
            this.ClearDataGridViewSelection(this.dgvBearings);

            List<SelectedObject> selection = new List<SelectedObject>();

            // In any other filter mode the selection list stays empty, so entering a shaft cell
            // clears the graphic selection.
            if (this.graphicModel.CurrentFilterMode == SelectFilterMode.All || this.graphicModel.CurrentFilterMode == SelectFilterMode.Shaft)
            {
                // If nothing is selected yet, the entered row is selected, or row 0 when there are
                // no usable event args (null, or a header cell with a negative index).
                if (this.dgvShafts.SelectedRows.Count == 0 && this._dataModel.Elements.Count > 0)
                {
                    if (eventArgs != null && eventArgs.RowIndex >= 0 && eventArgs.ColumnIndex >= 0)
                    {
                        this.dgvShafts.Rows[eventArgs.RowIndex].Selected = true;
                    }
                    else
                    {
                        this.dgvShafts.Rows[0].Selected = true;
                    }
                }

                foreach (DataGridViewRow row in this.dgvShafts.SelectedRows)
                {
                    string type = this._dataModel.Elements[row.Index].Type;
                    // "SpacerRing" elements are shown as the Spacer graphic type. This parse is
                    // case-sensitive, unlike GetShaftType, and an unparsed type falls back to
                    // Shaft rather than None.
                    if (type == "SpacerRing")
                    {
                        type = ShaftObjectType.Spacer.ToString();
                    }

                    ShaftObjectType objectType;
                    if (!Enum.TryParse(type, out objectType))
                    {
                        objectType = ShaftObjectType.Shaft;
                    }

                    selection.Add(new SelectedObject { Tag = this._dataModel.Elements[row.Index].Oid, ObjectType = objectType });
                }

                this.propertyGrid.SelectedObjects = this.dgvShafts.SelectedRows
                    .Cast<DataGridViewRow>()
                    .Select(row => this._dataModel.Elements[row.Index])
                    .ToArray();
                this.propertyGrid.Refresh();
            }

            // The new selection list is set between the suspend and resume calls; Refresh then
            // redraws the model.
            this.graphicModel.SuspendSelectionChangeNotifier();
            this.graphicModel.SelectedObjectList = selection;
            this.graphicModel.ResumeSelectionChangeNotifier();
            this.graphicModel.Refresh();
        }

        private void moveAftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MoveAfter();
        }

        /// <summary>
        /// Elements[...] is indexed with shaft.Index - 1, which treats Index as one-based. Moving
        /// aft swaps the element with the one before it. For example, Index 3 gives index 2,
        /// Elements[2] is swapped with Elements[1], and row 1 is selected.
        /// </summary>
        private void MoveAfter()
        {
            Shaft shaft = this.GetCurrentShaft();
            if (shaft == null)
            {
                return;
            }

            int index = shaft.Index - 1;
            // index 0, the first element, cannot move aft; nothing is swapped and no message is
            // shown.
            if (index > 0)
            {
                // The graphic model is paused before the swap; this method does not unpause it.
                this.graphicModel.Pause = true;
                this._dataModel.SwapShafts(this._dataModel.Elements[index], this._dataModel.Elements[index - 1]);
                this.SetCurrentShaft(index - 1);
                this.UpdateToolStripUIState();
            }

            // Runs whether or not a swap happened.
            this.graphicModel.RefreshMeasureStart();
        }

        private void moveForwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MoveForward();
        }

        private void MoveForward()
        {
            Shaft shaft = this.GetCurrentShaft();
            if (shaft == null)
            {
                return;
            }

            // Same one-based conversion as MoveAfter. For example, Index 2 with 5 elements gives
            // index 1, Elements[1] and Elements[2] are swapped, and row 2 is selected.
            int index = shaft.Index - 1;
            // The last position is detected by comparing with the binding source's count, not with
            // Elements.Count.
            if (index == this.elementsBindingSource.Count - 1)
            {
                MessageBox.Show("The element is already at forward side", "Move forward", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (index >= 0)
            {
                this.graphicModel.Pause = true;
                this._dataModel.SwapShafts(this._dataModel.Elements[index], this._dataModel.Elements[index + 1]);
                this.SetCurrentShaft(index + 1);
                this.UpdateToolStripUIState();
            }

            this.graphicModel.RefreshMeasureStart();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteModels();
        }

        private void splitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SplitShaft();
        }

        /// <summary>
        /// The split changes Elements, so the binding source is re-pointed at it before the grid
        /// row of the shaft's current Index is reselected.
        /// </summary>
        private void SplitShaft()
        {
            Shaft shaft = this.GetCurrentShaft();
            if (shaft != null)
            {
                this._controller.SpliteShaft(shaft);
                this.elementsBindingSource.DataSource = this._dataModel.Elements;
                this.SetCurrentShaft(shaft.Index - 1);
                this.graphicModel.RefreshMeasureStart();
            }

            // Called even when no shaft was selected.
            this.UpdatePropertyGrid();
        }

        private void mergeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MergeShafts();
        }

        private void propellerToolStripButton_Click(object sender, EventArgs e)
        {
            this.AddPropellerToShaft();
        }

        /// <summary>
        /// The shafts to merge come from the graphic model's selection, not from the grid. Each Tag
        /// is cast to Guid, so a tag of another type throws InvalidCastException.
        /// </summary>
        private void MergeShafts()
        {
            List<Shaft> shafts = new List<Shaft>();
            foreach (SelectedObject selectedObject in this.graphicModel.SelectedObjectList)
            {
                Guid oid = (Guid)selectedObject.Tag;
                Shaft shaft = this._dataModel.FindShaft(oid);
                shafts.Add(shaft);
            }

            this._dataModel.MergeShafts(shafts);
            // Merging changes the element list, so every grid binding is refreshed before the
            // toolbar state and property grid are updated.
            this.RefreshDatabinding();
            this.UpdateToolStripUIState();
            this.UpdatePropertyGrid();
            this.graphicModel.RefreshMeasureStart();
        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            this.UndoLastAction();
        }

        /// <summary>
        /// GetPreviousModel returns null when there is no earlier state, and then nothing changes.
        /// </summary>
        private void UndoLastAction()
        {
            HistoryItem historyItem = this._shaftModelHistory.GetPreviousModel();
            if (historyItem == null)
            {
                return;
            }

            this._undoRedoService.Undo();
            // The form switches to the stored model instance. The handler flag is cleared so that
            // code checking it treats this instance as having no handlers attached yet.
            this._dataModel = historyItem.Model;
            this._eventHandlersAdded = false;

            // Refresh and geometry update run inside the pause scope on the restored model.
            using (new PauseGeometryChangedScope(this._dataModel))
            {
                this.RefreshModel(false);
                this.GeometryChangedAction();
            }

            this.ResetCurrentDataModel();
        }

        /// <summary>
        /// Mirror of UndoLastAction for the next history state; here GeometryChangedAction runs
        /// before RefreshModel.
        /// </summary>
        private void btnRedo_Click(object sender, EventArgs e)
        {
            HistoryItem historyItem = this._shaftModelHistory.GetNextModel();
            if (historyItem == null)
            {
                return;
            }

            this._undoRedoService.Redo();
            this._dataModel = historyItem.Model;
            this._eventHandlersAdded = false;

            using (new PauseGeometryChangedScope(this._dataModel))
            {
                this.GeometryChangedAction();
                this.RefreshModel(false);
            }

            this.ResetCurrentDataModel();
        }

        /// <summary>
        /// Changing a grid's DataSource can move its current cell and raise CellEnter. The handlers
        /// are detached while rebinding so that does not overwrite the graphic selection and the
        /// property grid, and they are reattached afterwards.
        /// </summary>
        private void RefreshDatabinding()
        {
            this.dgvShafts.CellEnter -= this.dgvShafts_CellEnter;
            this.dgvBearings.CellEnter -= this.dgvBearings_CellEnter;

            this.elementsBindingSource.DataSource = this._dataModel.Elements;
            this.bearingsBindingSource.DataSource = this._dataModel.Bearings;
            this.ctrlModelInfo.shaftModelBindingSource.DataSource = this._dataModel;
            this.shaftModelBindingSource.DataSource = this._dataModel;
            // Operating conditions are bound through a list built by the model with indices, not
            // bound to the model directly.
            this.operatingConditionBindingSource.DataSource = this._dataModel.GetOperatingConditionsWithIndex();

            this.dgvShafts.CellEnter += this.dgvShafts_CellEnter;
            this.dgvBearings.CellEnter += this.dgvBearings_CellEnter;
        }

        private void btnPrintFullReport_Click(object sender, EventArgs e)
        {
            // _results is passed as it stands and may be null if no calculation has completed.
            using (DlgPrintReport dlg = new DlgPrintReport(this._results, this))
            {
                dlg.ShowDialog(this);
                dlg.Dispose();
            }

            // Forces a full collection after the report dialog closes. The second Collect reclaims
            // objects whose finalizers ran during WaitForPendingFinalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Returns false when any of three limits is exceeded: mean outer diameter, counted
        /// bearings, or a simplified crankshaft check; otherwise true.
        /// </summary>
        public bool ValidHighSpeedLicense()
        {
            bool valid = true;

            double weightedDiameter = 0d;
            double totalLength = 0d;
            foreach (Shaft shaft in this.Data.Elements)
            {
                // Each element adds (aft + fwd outer diameter) / 2 times its length. The sum
                // divided by the total length is a length-weighted mean diameter. For example,
                // 0.6/0.8 over 10 adds 7, and 0.9/0.9 over 5 adds 4.5, so 11.5 / 15 ≈ 0.767 > 0.7,
                // which is invalid.
                double diameterTimesLength = (shaft.DiameterOuterAft.Amount + shaft.DiameterOuterFwd.Amount) / 2d * shaft.Length.Amount;
                weightedDiameter += diameterTimesLength;
                totalLength += shaft.Length.Amount;
            }

            // With no elements or zero total length, the diameter check is skipped instead of
            // dividing by zero.
            if (totalLength > 0d && weightedDiameter / totalLength > 0.7)
            {
                valid = false;
            }

            int bearingCount = 0;
            double firstPosition = 0d;
            // The first bearing is always counted. Each later bearing counts only if it is at
            // least 1.5 from the first bearing in the list, not from the previous one. Positions
            // 0, 1, 2, 3 give a count of 3, because 1 is too close to 0. The negated comparison
            // also counts a NaN distance.
            for (int i = 0; i < this.Data.Bearings.Count; i++)
            {
                double position = this.Data.Bearings[i].Position.Amount;
                if (i == 0)
                {
                    firstPosition = position;
                    bearingCount++;
                }
                else if (!(position - firstPosition < 1.5))
                {
                    bearingCount++;
                }
            }

            if (bearingCount > 8)
            {
                valid = false;
            }

            if (this.Data.HasSimplifiedCrankshaft(4))
            {
                valid = false;
            }

            return valid;
        }

        private void chartAndTextHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(1);
        }

        private void chartAndTextVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(0);
        }

        private void chartAndChartHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(2);
        }

        private void textAndTextHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(3);
        }

        private void onlyChartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(4);
        }

        private void onlyTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetResultView(5);
        }

        /// <summary>
        /// View codes as used by the menu handlers: 0 is chart and text in the vertical container;
        /// 1 is chart and text horizontally; 2 is two charts; 3 is two texts; 4 is chart only; 5 is
        /// text only.
        /// </summary>
        private void SetResultView(int newResultView)
        {
            // Choosing the current view again returns early, so its controls are not rebuilt and
            // keep their state.
            if (this._currentResultView == newResultView)
            {
                return;
            }

            this._currentResultView = newResultView;

            // Both containers are hidden and emptied first, and Panel2 is un-collapsed so a
            // previous one-panel view (4 or 5) does not carry over. Any other code leaves both
            // containers hidden.
            this.splitContainerResultsHorizontal.Visible = false;
            this.splitContainerResultsVertical.Visible = false;
            this.splitContainerResultsHorizontal.Panel1.Controls.Clear();
            this.splitContainerResultsHorizontal.Panel2.Controls.Clear();
            this.splitContainerResultsVertical.Panel1.Controls.Clear();
            this.splitContainerResultsVertical.Panel2.Controls.Clear();
            this.splitContainerResultsHorizontal.Panel2Collapsed = false;
            this.splitContainerResultsHorizontal.SplitterDistance = (int)(this.splitContainerResultsVertical.Width / 2d);
            this.splitContainerResultsHorizontal.SplitterDistance = (int)(this.splitContainerResultsHorizontal.Width / 2d);

            // Each new chart control gets the project name.
            string projectName = base.GetProjectName();

            if (newResultView == 1)
            {
                ChartResultCtrl chartCtrl = new ChartResultCtrl(projectName);
                TextResultCtrl textCtrl = new TextResultCtrl();
                this.splitContainerResultsHorizontal.Panel1.Controls.Add(chartCtrl);
                this.splitContainerResultsHorizontal.Panel2.Controls.Add(textCtrl);
                this.splitContainerResultsHorizontal.Visible = true;
            }
            else if (newResultView == 2)
            {
                ChartResultCtrl leftChartCtrl = new ChartResultCtrl(projectName);
                ChartResultCtrl rightChartCtrl = new ChartResultCtrl(projectName);
                this.splitContainerResultsHorizontal.Panel1.Controls.Add(leftChartCtrl);
                this.splitContainerResultsHorizontal.Panel2.Controls.Add(rightChartCtrl);
                this.splitContainerResultsHorizontal.Visible = true;
            }
            else if (newResultView == 3)
            {
                TextResultCtrl leftTextCtrl = new TextResultCtrl();
                TextResultCtrl rightTextCtrl = new TextResultCtrl();
                this.splitContainerResultsHorizontal.Panel1.Controls.Add(leftTextCtrl);
                this.splitContainerResultsHorizontal.Panel2.Controls.Add(rightTextCtrl);
                this.splitContainerResultsHorizontal.Visible = true;
            }
            else if (newResultView == 0)
            {
                ChartResultCtrl chartCtrl = new ChartResultCtrl(projectName);
                TextResultCtrl textCtrl = new TextResultCtrl();
                this.splitContainerResultsVertical.Panel1.Controls.Add(chartCtrl);
                this.splitContainerResultsVertical.Panel2.Controls.Add(textCtrl);
                this.splitContainerResultsVertical.Visible = true;
            }
            else if (newResultView == 4)
            {
                ChartResultCtrl chartCtrl = new ChartResultCtrl(projectName);
                this.splitContainerResultsHorizontal.Panel1.Controls.Add(chartCtrl);
                this.splitContainerResultsHorizontal.Panel2Collapsed = true;
                this.splitContainerResultsHorizontal.Visible = true;
            }
            else if (newResultView == 5)
            {
                TextResultCtrl textCtrl = new TextResultCtrl();
                this.splitContainerResultsHorizontal.Panel1.Controls.Add(textCtrl);
                this.splitContainerResultsHorizontal.Panel2Collapsed = true;
                this.splitContainerResultsHorizontal.Visible = true;
            }

            // Every hosted control fills its panel, whichever layout was built.
            foreach (Control control in this.splitContainerResultsHorizontal.Panel1.Controls)
                control.Dock = DockStyle.Fill;
            foreach (Control control in this.splitContainerResultsHorizontal.Panel2.Controls)
                control.Dock = DockStyle.Fill;
            foreach (Control control in this.splitContainerResultsVertical.Panel1.Controls)
                control.Dock = DockStyle.Fill;
            foreach (Control control in this.splitContainerResultsVertical.Panel2.Controls)
                control.Dock = DockStyle.Fill;

            // The new controls are empty until this passes them the current results; with no
            // results they stay empty.
            this.UpdateResultControls();
        }

        /// <summary>
        /// Both license flags default to false and are passed to the model together with the tool's
        /// OID.
        /// </summary>
        private void Calculate(bool hasWhirlingAndAxialLicense = false, bool hasShaftAlignmentLicense = false)
        {
            this._dataModel.Calculate(base.OID, hasWhirlingAndAxialLicense, hasShaftAlignmentLicense);
        }

        /// <summary>
        /// Stored results are used later by the ResumeLayout handler, the result controls and the
        /// report dialog.
        /// </summary>
        private void _dataModel_CalculationCompleted(Results results)
        {
            this._results = results;
        }

        /// <summary>
        /// Runs when the model resumes after a calculation; it relies on _results having been
        /// stored by the completion handler.
        /// </summary>
        private void _dataModel_ResumeLayout()
        {
            this.EnableUI(true);

            // The new results are marked as not dirty.
            if (this._results != null)
                this._results.Dirty = false;

            this.UpdateResultControls();

            // Default categories and conditions are applied only the first time. The flag is set
            // even when _results is null, so in that case the defaults are never applied later.
            // Only the horizontal container's panels are visited.
            if (!_firstTimeCalculate)
            {
                _firstTimeCalculate = true;

                if (this._results != null)
                {
                    foreach (Control graphLeftCtrl in this.splitContainerResultsHorizontal.Panel1.Controls)
                    {
                        if (graphLeftCtrl is ChartResultCtrl)
                            ApplyFirstChartResult(graphLeftCtrl);
                        if (graphLeftCtrl is TextResultCtrl)
                            ApplyFirstTextResult(graphLeftCtrl);
                    }
                    foreach (Control graphRightCtrl in this.splitContainerResultsHorizontal.Panel2.Controls)
                    {
                        if (graphRightCtrl is ChartResultCtrl)
                            ApplyFirstChartResult(graphRightCtrl);
                        if (graphRightCtrl is TextResultCtrl)
                            ApplyFirstTextResult(graphRightCtrl);
                    }
                }
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows a wait cursor, switches to the output tab (looked up by its page name), clears old
        /// warnings and locks the UI while the calculation runs.
        /// </summary>
        private void _dataModel_SuspendLayout()
        {
            this.Cursor = Cursors.WaitCursor;

            this.tabControl1.SelectedTab = this.tabControl1.TabPages[this.tabOutput.Name];

            this.progressCtrl.ClearWarningItems();

            this.EnableUI(false);
        }

        /// <summary>
        /// The progress control is enabled in both directions so it stays usable while everything
        /// else is locked.
        /// </summary>
        private void EnableUI(bool enable)
        {
            this.EnableToolStripItems(enable);
            this.propertyGrid.Enabled = enable;
            this.graphicModel.Enabled = enable;
            this.tabControl1.Enabled = enable;
            this.dgvBearings.Enabled = enable;
            this.dgvShafts.Enabled = enable;
            this.dgvOperatingCondition.Enabled = enable;
            this.tabOutput.Select();
            this.progressCtrl.Enabled = true;
        }

        /// <summary>
        /// Disabling records only the components that were enabled, so re-enabling restores exactly
        /// those and leaves items that were already disabled alone. Re-enabling with an empty list
        /// does nothing.
        /// </summary>
        private void EnableToolStripItems(bool enable)
        {
            if (enable)
            {
                foreach (Component element in this.disabledElements)
                {
                    Control control = element as Control;
                    ToolStripItem toolStripItem = element as ToolStripItem;
                    if (control != null)
                        control.Enabled = true;
                    if (toolStripItem != null)
                        toolStripItem.Enabled = true;
                }

                this.disabledElements.Clear();
                return;
            }

            // A second disable before a re-enable finds nothing still enabled, so the recorded
            // list is not overwritten.
            foreach (Component element in this.mainToolStrip.Items)
            {
                Control control = element as Control;
                ToolStripItem toolStripItem = element as ToolStripItem;
                if (control == null && toolStripItem == null)
                    continue;

                if (control != null && control.Enabled)
                {
                    control.Enabled = false;
                    this.disabledElements.Add(control);
                }

                if (toolStripItem != null && toolStripItem.Enabled)
                {
                    toolStripItem.Enabled = false;
                    this.disabledElements.Add(toolStripItem);
                }
            }
        }

        private void ApplyFirstTextResult(Control ctrl)
        {
            TextResultCtrl selectedCtrl = (TextResultCtrl)ctrl;

            // The category text must match an entry in the text control. Either alignment license
            // picks the bearing-reaction category; otherwise the whirling one is used.
            selectedCtrl.SelectedCategory = (_hasNormalShaftAlignmentLicense || _hasHighSpeedLicense) ? "Bearing reactions in vertical" : "Whirling natural frequency";
            // The condition text is built as index, " - ", name of the first operating condition;
            // for example, index 1 named X gives "1 - X". It is skipped when there are no
            // conditions.
            if (_results.OperatingConditions.Count > 0)
                selectedCtrl.SelectedConditions = _results.OperatingConditions[0].Index.ToString() + " - " + _results.OperatingConditions[0].Name;
            selectedCtrl.SelectLastView();

            selectedCtrl.SetResults();
        }

        private void ApplyFirstChartResult(Control ctrl)
        {
            ChartResultCtrl selectedCtrl = (ChartResultCtrl)ctrl;

            // These category strings, including their leading carriage return, must match the
            // chart's entries exactly.
            selectedCtrl.SelectedCategory = (_hasNormalShaftAlignmentLicense || _hasHighSpeedLicense) ? "\rDeflections - vertical" : "\rWhirling vibration mode forward";
            selectedCtrl.SelectedConditions.Clear();
            // Chart conditions are held as indices; only the first condition, 0, is selected.
            selectedCtrl.SelectedConditions.Add(0);
            selectedCtrl.SelectLastView();

            selectedCtrl.SetResults();
        }

        /// <summary>
        /// With no results the controls are left untouched. Otherwise every panel of both
        /// containers is initialized, including hidden ones.
        /// </summary>
        private void UpdateResultControls()
        {
            if (this._results == null)
                return;

            this.InitializeResultControls(this.splitContainerResultsHorizontal.Panel1.Controls);
            this.InitializeResultControls(this.splitContainerResultsHorizontal.Panel2.Controls);
            this.InitializeResultControls(this.splitContainerResultsVertical.Panel1.Controls);
            this.InitializeResultControls(this.splitContainerResultsVertical.Panel2.Controls);
        }

        private void InitializeResultControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                // Chart controls also receive the data model; text controls receive only the
                // results.
                if (control is ChartResultCtrl)
                    ((ChartResultCtrl)control).Initialize(this._results, this._dataModel);
                if (control is TextResultCtrl)
                    ((TextResultCtrl)control).Initialize(this._results);
            }
        }

        /// <summary>
        /// With no stored results this returns before touching the controls. Otherwise it clears
        /// all four panels and then drops the results.
        /// </summary>
        private void ClearResultsAndDataInResultControls()
        {
            if (this._results == null)
                return;

            this.ClearDataInResultControls(this.splitContainerResultsHorizontal.Panel1.Controls);
            this.ClearDataInResultControls(this.splitContainerResultsHorizontal.Panel2.Controls);
            this.ClearDataInResultControls(this.splitContainerResultsVertical.Panel1.Controls);
            this.ClearDataInResultControls(this.splitContainerResultsVertical.Panel2.Controls);

            this._results = null;
        }

        private void ClearDataInResultControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is ChartResultCtrl)
                    ((ChartResultCtrl)control).ClearData();
                if (control is TextResultCtrl)
                    ((TextResultCtrl)control).ClearData();
            }
        }

        private void graphicModel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.DeleteModels();
            }
        }

        /// <summary>
        /// More than one selected object uses the multi-object delete, exactly one uses the
        /// single-object delete, and an empty selection does nothing.
        /// </summary>
        private void DeleteModels()
        {
            if (this.graphicModel.SelectedObjectList.Count > 1)
            {
                this.DeleteModelObjects();
                return;
            }

            if (this.graphicModel.SelectedObjectList.Count == 1)
            {
                this.DeleteModelObject();
            }
        }

        private void CreateDemo(IDemoCreator creator)
        {
            // If ClearModel returns false, the existing model is kept and no demo is built.
            if (!this.ClearModel())
            {
                return;
            }

            // Model events are unhooked while the creator fills the model, and the graphic model
            // is paused, so individual additions are not handled one by one. Events are rehooked
            // before the refresh.
            this.UnregisterDataModelEvents();
            this.graphicModel.Pause = true;
            creator.Creat(this._dataModel);
            this.RegisterDataModelEvents();
            this.RefreshModel(true);
            this.GeometryChangedAction();
            this.graphicModel.SetSideView();
            // Null event args make the handler select the first element row.
            this.dgvShafts_CellEnter(this.dgvShafts, null);
            this.UpdateToolStripUIState();
            // Script variables are rebound after the demo has replaced the model's contents.
            this._scriptController.ReBindVariable();
        }

        /// <summary>
        /// The tooltip, jack or temporary-support list and composite position are recomputed from
        /// the model and the hovered object on every mouse-over event.
        /// </summary>
        private void graphicModel_MouseOver(object sender, ShaftModellerEventArgs e)
        {
            this.graphicModel.ToolTipContent = ShaftGraphicModelConnector.GetTooltipContent(this._dataModel, e);
            this.graphicModel.JackOrTempsupportConditionsList = ShaftGraphicModelConnector.GetJackOrTempsupportConditionsList(this._dataModel, e);
            this.graphicModel.CompositeModelPosition = ShaftGraphicModelConnector.CompositeModelPosition(this._dataModel, e);
        }
    }
}
