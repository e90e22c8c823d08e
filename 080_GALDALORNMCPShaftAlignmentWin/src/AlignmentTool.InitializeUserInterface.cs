/*
 * Sets up and drives the shaft alignment tool's editing surface. It binds the shaft, bearing and
 * operating-condition grids to `_dataModel`, checks and converts cell edits into unit-carrying
 * quantities, and keeps grid selection, the property grid and `graphicModel` in step. After any
 * geometry change, `GeometryChangedAction` is the one place that records history, rebuilds the
 * model view and marks results dirty. Handlers are attached to `_dataModel` through a single
 * `_eventHandlersAdded` flag, so they are added at most once, and they must be re-added whenever
 * `_dataModel` is replaced. Deletion, clearing, shaft insertion and measure-start commands all
 * work on `graphicModel.SelectedObjectList`.
 */
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Win.Controls;
using GALDALOR.NMCP.ShaftAlignment.Win.Properties;
using GALDALOR.Brix.Units;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.ShaftAlignment.Model.CellStyles;

    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager, INmcpDataModel, IDontDispose
    {
        /// <summary>
        /// Saves the user settings, such as number formats, before the base class decides whether
        /// leaving is allowed.
        /// </summary>
        public override bool BeforeLeave()
        {
            Settings.Default.Save();
            return base.BeforeLeave();
        }
        
        /// <summary>
        /// Builds the grids once the data model exists. It binds the data sources first and
        /// attaches the edit handlers. It then fixes column order, visibility and sorting, tags
        /// each numeric column with its unit setting, and finally loads number formats before
        /// formatting the unit-dependent controls.
        /// </summary>
        private void InitializeUserInterface()
        {
            splitContainerResultsVertical.Dock = DockStyle.Fill;
            splitContainerResultsHorizontal.Dock = DockStyle.Fill;
            SetResultView(1);

            // The same button opens a stored calculation or imports one, depending on where this
            // tool was loaded from.
            btnOpen.ToolTipText = IsLoadedFromStorage() ? "Open calculation" : "Import calculation";
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvShafts, true, false, true);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvBearings, true, false, true);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvOperatingCondition, false, true, true);

            typeShaftDatagridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            typeShaftDatagridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
   
            // Each grid goes through its own BindingSource, so `ResetItem` and `DataSource`
            // changes elsewhere refresh the grid without rebinding it.
            elementsBindingSource.DataSource = _dataModel.Elements;
            dgvShafts.DataSource = elementsBindingSource;
            bearingsBindingSource.DataSource = _dataModel.Bearings;
            dgvBearings.DataSource = bearingsBindingSource;
            ctrlModelInfo.shaftModelBindingSource.DataSource = _dataModel;
            shaftModelBindingSource.DataSource = _dataModel;
            operatingConditionBindingSource.DataSource = _dataModel.GetOperatingConditionsWithIndex();

            // Both geometry grids share the same three edit handlers. `CellBeginEdit` records the
            // old value, `CommitOrCancelCellEdit` converts the typed text, and `CellEndEdit`
            // compares the result against the recorded value.
            dgvShafts.CommitOrCancelCellEdit += dgvGeometry_CommitOrCancelCellEdit;
            dgvBearings.CommitOrCancelCellEdit += dgvGeometry_CommitOrCancelCellEdit;
            dgvShafts.CellBeginEdit += dgvGeometry_CellBeginEdit;
            dgvBearings.CellBeginEdit += dgvGeometry_CellBeginEdit;
            dgvShafts.CellEndEdit += dgvGeometry_CellEndEdit;
            dgvBearings.CellEndEdit += dgvGeometry_CellEndEdit;

            // Subscribes to model events only after the bindings exist, so the first
            // `GeometryChanged` notification finds grids to refresh.
            RegisterDataModelEvents();

            // The list order becomes the on-screen column order. For example,
            // `lengthShaftDatagridColumn` is fourth in the list, so its `DisplayIndex` is 3. Any
            // generated column not listed is hidden.
            var colsShaft = new List<DataGridViewColumn>
                {indexShaftDatagridColumn, descriptionShaftDatagridColumn, posShaftDatagridColumn, lengthShaftDatagridColumn, 
                    diamOuterAftShaftDatagridColumn, diamOuterFwdShaftDatagridColumn, 
                    diamInnerShaftDatagridColumn, diamInnerFwdShaftDataGridColumn, massCalculatedShaftDatagridColumn, typeShaftDatagridColumn};
            foreach (DataGridViewColumn col in dgvShafts.Columns)
            {
                if(colsShaft.IndexOf(col) >= 0)
                    col.DisplayIndex = colsShaft.IndexOf(col);
                else
                    col.Visible = false;

                // Only the index, description and type columns can be sorted; every other column
                // is left unsortable.
                if (col != descriptionShaftDatagridColumn && col != indexShaftDatagridColumn && col != typeShaftDatagridColumn)
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Uses the same scheme as the shaft columns. Listed bearing columns get their list
            // position as display index, the rest are hidden, and only index, description and
            // group stay sortable.
            var colBearings = new List<DataGridViewColumn>
                {indexBearingDataGridViewTextBoxColumn, groupBearingDataGridViewTextBoxColumn, descriptionBearingDataGridViewTextBoxColumn, 
                    positionBearingDataGridViewTextBoxColumn, extensionBearingDataGridViewCheckBoxColumn,
                    offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn,
                    clearanceDataGridViewTextBoxColumn};
            foreach (DataGridViewColumn col in dgvBearings.Columns)
            {
                if (colBearings.IndexOf(col) >= 0)
                    col.DisplayIndex = colBearings.IndexOf(col);
                else
                    col.Visible = false;
                if (col != indexBearingDataGridViewTextBoxColumn && col != descriptionBearingDataGridViewTextBoxColumn && col != groupBearingDataGridViewTextBoxColumn)
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Make sure unit setting is set
            posShaftDatagridColumn.Tag = "Length (large)";
            // `dgvGeometry_CommitOrCancelCellEdit` reads each Tag through
            // `UnitSettingMgr.FindUnitSetting` to choose the unit for parsing. A numeric column
            // without a Tag therefore fails inside that handler's try block, and its edits are
            // cancelled.
            lengthShaftDatagridColumn.Tag = "Length (small)";
            diamOuterAftShaftDatagridColumn.Tag = "Length (small)"; 
            diamOuterFwdShaftDatagridColumn.Tag = "Length (small)";
            diamInnerShaftDatagridColumn.Tag = "Length (small)";
            diamInnerFwdShaftDataGridColumn.Tag = "Length (small)";
            massCalculatedShaftDatagridColumn.Tag = "Mass";
            positionBearingDataGridViewTextBoxColumn.Tag = "Length (large)";
            extensionBearingDataGridViewCheckBoxColumn.Tag = "Length (small)";
            offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.Tag = "Length (very small)";
            clearanceDataGridViewTextBoxColumn.Tag = "Length (very small)";
            // The optimization columns get unit tags here as well, even though they are not on the
            // shaft or bearing grids set up above.
            colOptimizationPositionColumn.Tag = "Length (large)";
            colOptimizationPressureMin.Tag = "Bending stress";
            colOptimizationPressureMax.Tag = "Bending stress";
            colOptimizationLoadMin.Tag = "Forces and loads";
            colOptimizationLoadMax.Tag = "Forces and loads";
            colOffsetBoundMax.Tag = "Length (very small)";
            colOffsetBoundMin.Tag = "Length (very small)";
            positionDataGridViewTextBoxColumn.Tag = "Length (large)";

            // An empty stored setting gives default number formats; otherwise the formats are
            // rebuilt from the saved string.
            _numberFormats = Settings.Default.NumberFormats == "" ? new NumberFormats() : new NumberFormats(Settings.Default.NumberFormats);

            // Runs last, once `_numberFormats` and the column Tags are assigned.
            FormatControlsUnit();
        }

        /// <summary>
        /// Forwards each progress message from a running calculation, with its message type, into
        /// the progress list.
        /// </summary>
        private void shaftModel_CalculationProgressChanged(CalculationProgressChangedEventArgs e)
        {
            progressCtrl.AddItemToListView(e.Message, true, e.ProgressMessagetype);
        }

        /// <summary>
        /// Central reaction to any geometry edit. Handlers are detached first, so `GeometryChanged`
        /// raised while shaft properties update does not re-enter this method. History and the
        /// model rebuild are skipped while `PauseGeometryChanged` is set. `RefreshModel`
        /// re-registers the handlers itself, so the final `RegisterDataModelEvents` call only takes
        /// effect when that rebuild was skipped.
        /// </summary>
        public void GeometryChangedAction()
        {
            UnregisterDataModelEvents();
            _dataModel.UpdateShaftProperties(false);
            if (!_dataModel.PauseGeometryChanged)
                _shaftModelHistory.AddChange(_dataModel, "Geometry changed");
            UpdateToolStripUIState();
            if (!_dataModel.PauseGeometryChanged)
                RefreshModel(false);
            _dataModel.IsChanged = true;
            // Existing results no longer match the geometry. They are marked dirty, and their
            // warnings and displayed data are cleared.
            if (_results != null)
            {
                _results.Dirty = true;
                progressCtrl.ClearWarningItems();
                ClearResultsAndDataInResultControls();
            }
            // The model is item 0 of both model binding sources. Resetting that item pushes
            // changed totals to the info control and the bound fields.
            ctrlModelInfo.shaftModelBindingSource.ResetItem(0);
            shaftModelBindingSource.ResetItem(0);
            propertyGrid.Refresh();
            RegisterDataModelEvents();
        }

        /// <summary>
        /// The flag keeps each of the five handlers from being attached twice. Code that swaps
        /// `_dataModel` clears the flag so the new instance gets subscribed.
        /// </summary>
        private void RegisterDataModelEvents()
        {
            if (!_eventHandlersAdded)
            {
                _dataModel.GeometryChanged += GeometryChangedAction;
                _dataModel.CalculationProgressChanged += shaftModel_CalculationProgressChanged;
                _dataModel.SuspendLayout += _dataModel_SuspendLayout;
                _dataModel.ResumeLayout += _dataModel_ResumeLayout;
                _dataModel.CalculationCompleted += _dataModel_CalculationCompleted;
                _eventHandlersAdded = true;
            }
        }
        
        /// <summary>
        /// Mirrors `RegisterDataModelEvents` exactly, and does nothing when no handlers are
        /// attached.
        /// </summary>
        private void UnregisterDataModelEvents()
        {
            if (_eventHandlersAdded)
            {
                _dataModel.GeometryChanged -= GeometryChangedAction;
                _dataModel.CalculationProgressChanged -= shaftModel_CalculationProgressChanged;
                _dataModel.SuspendLayout -= _dataModel_SuspendLayout;
                _dataModel.ResumeLayout -= _dataModel_ResumeLayout;
                _dataModel.CalculationCompleted -= _dataModel_CalculationCompleted;
                _eventHandlersAdded = false;
            }
        }

        /// <summary>
        /// Binding selects a row by default. That selection is cleared so no shaft appears selected
        /// before the user picks one.
        /// </summary>
        private void dgvShafts_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            ClearDataGridViewSelection(dgvShafts);
        }

        private void dgvBearings_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            ClearDataGridViewSelection(dgvBearings);
        }

        /// <summary>
        /// Copies the rows into a list first, because clearing `Selected` removes rows from
        /// `SelectedRows` while it is being enumerated.
        /// </summary>
        private void ClearDataGridViewSelection(DataGridView dgv)
        {
            var oldSelectedRows = dgv.SelectedRows.Cast<DataGridViewRow>().ToList();
            foreach (var row in oldSelectedRows)
                row.Selected = false;
        }

        /// <summary>
        /// The sender is the edited cell, not the grid. Description cells keep the raw text. Any
        /// other cell must parse as a double in the current culture, or the edit is cancelled. The
        /// number is then written in invariant form and joined with the column's unit, and
        /// `Quantity.Parse` converts it to the cell's value type. For example, typing 12.5 in a
        /// "Length (small)" column parses "12.5 &lt;units&gt;". Any failure in the lookup or the
        /// parse cancels the edit.
        /// </summary>
        private void dgvGeometry_CommitOrCancelCellEdit(object sender, CommitOrCancelCellEditEventArgs e)
        {
            var grid = ((DataGridViewCell)sender).DataGridView;
            if (grid.Columns[e.CellColumnIndex].DataPropertyName == "Description")
            {
                e.Value = e.EditedFormattedValue;
                return;
            }
            double newDoubleValue;
            if (!double.TryParse(e.EditedFormattedValue.ToString(), out newDoubleValue))
            {
                e.Cancel = true;
                return;
            }

            try
            {
                var valueType = ((DataGridViewCell)sender).ValueType;
                var unitSetting = UnitSettingMgr.FindUnitSetting(grid.Columns[e.CellColumnIndex].Tag.ToString());
                string newDoubleValueStr = newDoubleValue.ToString(CultureInfo.InvariantCulture);
                // The parser doesn't accept a comma as decimal separator
                newDoubleValueStr = newDoubleValueStr.Replace(',', '.');
                e.Value = Quantity.Parse(newDoubleValueStr + " " + unitSetting.Units, valueType);
            }
            catch 
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Remembers the value before editing in `cellValue`, for the comparison in `CellEndEdit`.
        /// Bearing edits stop there.
        /// </summary>
        private void dgvGeometry_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var dgv = (DataGridView)sender;
            cellValue = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if(dgv == dgvBearings)
                return;

            // On the shaft grid, the row index is used directly as an index into
            // `_dataModel.Elements`. The forward outer diameter of a cone element cannot be
            // edited.
            if (dgv.Columns[e.ColumnIndex].DataPropertyName == "DiameterOuterFwd")
            {
                if (_dataModel.Elements[e.RowIndex].Type == ShaftTypeEnum.Cone.ToString())
                    e.Cancel = true;
            }

        }

        /// <summary>
        /// Only a non-null value that differs from the one recorded at edit start counts as a
        /// geometry change. Re-entering the same number does not trigger a rebuild.
        /// </summary>
        private void dgvGeometry_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            var value = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (value != null && !value.Equals(cellValue))
            {
                // Selection notifications are held back while the model rebuilds, so the rebuild
                // does not raise selection changes mid-edit.
                graphicModel.SuspendSelectionChangeNotifier();
                GeometryChangedAction();
                graphicModel.ResumeSelectionChangeNotifier();
            }
            // Cleared so a later edit never compares against a stale value.
            cellValue = null;
        }

  
        private void btnDeleteModelObject_Click(object sender, EventArgs e)
        {
            // With nothing selected, the button does nothing and shows no prompt.
            if (graphicModel.SelectedObjectList.Count > 0)
            {
                DeleteModelObjects();
            }
        }
        private void btnClearModel_Click(object sender, EventArgs e)
        {
            ClearModel();
            graphicModel.FitInWindow();
        }

        /// <summary>
        /// Returns true when the model ends up empty. An empty model only clears the script, with
        /// no prompt. Cancelling the prompt returns false and leaves everything as it was.
        /// </summary>
        private bool ClearModel()
        {
            var result = false;
            if (_dataModel.Elements.Count == 0)
            {
                ClearScript();
                return true;
            }
            if (MessageBox.Show("Clear current model without saving?", "Clear all", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // The graphic is reset while paused, so it does not redraw against the old model
                // part-way through the reset.
                graphicModel.Pause = true;
                graphicModel.Reset();
                graphicModel.Pause = false;
                // The old handlers stay on the discarded model. Clearing the flag lets
                // `RegisterDataModelEvents` subscribe the new `DataModel`.
                _eventHandlersAdded = false;
                _dataModel = new DataModel();
                ResetCurrentDataModel();
                propertyGrid.SelectedObjects = new List<IScriptableObject>().ToArray();
                // A fresh model starts with one operating condition.
                _dataModel.AddOperatingCondition("New operating condition");
                RegisterDataModelEvents();
                // Rebuilds the grids, the graphic and the history entry for the empty model.
                GeometryChangedAction();
                ClearScript();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Empties both script text boxes and resets the command history, so the index points at
        /// the start of an empty list.
        /// </summary>
        private void ClearScript()
        {
            textBoxJavaScriptOutput.Text = string.Empty;
            textBoxJavaScriptInput.Text = string.Empty;
            _commandList.Clear();
            _currentCommandIndex = 0;
            _isNewlyAddedCommand = false;
        }

        private void insertAfterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertShaftAfter();
        }

        /// <summary>
        /// Inserts a clone of the current shaft right after it, with "Copy of " added to the front
        /// of its description. When there is no current shaft, or the clone is not a `Shaft`,
        /// nothing is added, but the toolbar and the measure start are still refreshed.
        /// </summary>
        private void InsertShaftAfter()
        {
            var current = GetCurrentShaft();
            if(current != null)
            {
                var newShaft = current.Clone() as Shaft;
                if(newShaft != null)
                {
                    newShaft.Description = "Copy of " + current.Description;
                    _dataModel.AddShaftAfterPosition(newShaft, current.Position.Amount, true);
                }
            }
            UpdateToolStripUIState();
            graphicModel.RefreshMeasureStart();
        }

        private void measureStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MeasureStart();
        }

        /// <summary>
        /// Uses the first selected object's Tag, a Guid, as the origin for measurements; with no
        /// selection, the origin is unchanged.
        /// </summary>
        private void MeasureStart()
        {
            if(graphicModel.SelectedObjectList.Count > 0)
                graphicModel.MeasureStart = (Guid)graphicModel.SelectedObjectList[0].Tag;
        }

        /// <summary>
        /// Rebuilds the graphic and the bindings from `_dataModel` in a fixed order. Circular
        /// references are fixed first, then the select filter, databinding, the model build, event
        /// registration and the script variable binding. The selection list is captured beforehand
        /// and put back afterwards; both steps are skipped when `graphicModel` is null.
        /// </summary>
        public void RefreshModel(bool fitInWindow)
        {
            // hold on to list of selected objects
            var tempList = graphicModel?.SelectedObjectList;

            _dataModel.FixCircularReferencesAfterDeSerialize();
            UpdateSelectFilterUI();
            RefreshDatabinding();
            ModelUtilities.BuildModel(graphicModel, _dataModel, true, fitInWindow, _showPropeller, true);
            RegisterDataModelEvents();

            _scriptController.ReBindVariable();

            if (graphicModel != null)
                graphicModel.SelectedObjectList = tempList;
        }

        /// <summary>
        /// External refreshes through the interface always fit the model in the window.
        /// </summary>
        void INmcpDataModel.Refresh()
        {
            RefreshModel(true);
        }

        /// <summary>
        /// Display formatting goes through `CellStyles`, using the model's unit quantity and the
        /// loaded number formats. The bearing grid uses the same call.
        /// </summary>
        private void dgvShafts_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!(sender is DataGridView)) return;
            CellStyles.GetFormattedCellValue((DataGridView)sender, e, _dataModel.UnitQuantity, _numberFormats);
        }

        /// <summary>
        /// Delete removes the selected models. Every key, Delete included, is then also passed to
        /// the grid's copy-paste support.
        /// </summary>
        private void dgvShafts_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) 
                DeleteModels();
            dgvShafts.SupportCopyPaste(e);
        }

        private void dgvBearings_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!(sender is DataGridView)) return;
            CellStyles.GetFormattedCellValue((DataGridView)sender, e, _dataModel.UnitQuantity, _numberFormats);
        }

        /// <summary>
        /// Entering a bearing cell makes the bearing grid the source of selection, so the shaft
        /// grid selection is cleared first. In All or HullModel filter modes, a row is forced to be
        /// selected, and the graphic and property grid mirror the selected bearings. In any other
        /// mode, the list stays empty and the graphic selection is cleared.
        /// </summary>
        private void dgvBearings_CellEnter(object sender, DataGridViewCellEventArgs eventArgs)
        {
            ClearDataGridViewSelection(dgvShafts);

            var newSelectionList = new List<SelectedObject>();
            if (graphicModel.CurrentFilterMode == SelectFilterMode.All || graphicModel.CurrentFilterMode == SelectFilterMode.HullModel)
            {
                if (dgvBearings.SelectedRows.Count == 0 && _dataModel.Bearings.Count > 0)
                {
                    // Selects the entered row when the event gives a valid cell. Otherwise it
                    // selects the first row, for example when called with null arguments.
                    if (eventArgs != null && eventArgs.ColumnIndex >= 0 && eventArgs.RowIndex >= 0)
                        dgvBearings.Rows[eventArgs.RowIndex].Selected = true;
                    else
                        dgvBearings.Rows[0].Selected = true;
                }

                newSelectionList = (from DataGridViewRow row in dgvBearings.SelectedRows
                                     select new SelectedObject
                                     {
                                         // The grid row index is used directly as the index into
                                         // `_dataModel.Bearings` to find the bearing's Oid.
                                         Tag = _dataModel.Bearings[row.Index].Oid,
                                         ObjectType = ShaftObjectType.Bearing
                                     }).ToList();
                propertyGrid.SelectedObjects = (from DataGridViewRow row in dgvBearings.SelectedRows
                                               select _dataModel.Bearings[row.Index]).ToArray();

                propertyGrid.Refresh();
            }

            // The notifier is suspended while the selection is assigned, so the graphic does not
            // report the change back into the grids.
            graphicModel.SuspendSelectionChangeNotifier();
            graphicModel.SelectedObjectList = newSelectionList;
            graphicModel.ResumeSelectionChangeNotifier();
            graphicModel.Refresh();
        }

        private void dgvBearings_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteModels();
            dgvBearings.SupportCopyPaste(e);
        }

        private bool IsShaft(Guid oid, out Shaft shaft)
        {
            return ModelUtilities.IsShaft(_dataModel, oid, out shaft);
        }

        private bool IsBearing(Guid oid, out Bearing bearing)
        {
            return ModelUtilities.IsBearing(_dataModel, oid, out bearing);
        }

        /// <summary>
        /// True only when a propeller exists and its Oid matches.
        /// </summary>
        private bool IsPropeller(Guid oid)
        {
            if (_dataModel.Propeller != null)
            {
                if (_dataModel.Propeller.Oid == oid)
                {
                    return true;
                }
               
            }
            return false;
        }

        /// <summary>
        /// A shaft whose aft or forward position falls under a bearing is not deleted; an error box
        /// is shown instead. This applies to each shaft on its own, so a batch delete can skip some
        /// shafts and delete the rest.
        /// </summary>
        private void DeleteShaft(Shaft shaft)
        {
            if (_dataModel.IsUnderBearing(shaft.Position.Amount) || _dataModel.IsUnderBearing(shaft.PositionFwd.Amount))
            {
                MessageBox.Show("Cannot delete shaft inside the bearing", "Delete shaft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
             _dataModel.DeleteShaft(shaft);
        }

      /// <summary>
      /// Deletes the whole graphic selection after one confirmation. Objects are sorted into
      /// groups, and the current filter mode decides which groups are deleted. All deletions run
      /// inside one `PauseGeometryChangedScope`, followed by a single `GeometryChangedAction` once
      /// the scope ends.
      /// </summary>
      private void DeleteModelObjects()
       {
            if(MessageBox.Show("Delete selected objects?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            var shaftsList             = new List<SelectedObject>();
            var otherObjectsList       = new List<SelectedObject>();
            var otherObjectsListReview = new List<SelectedObject>();
            var objectsToDelete        = new List<SelectedObject>();

            foreach (var obj in graphicModel.SelectedObjectList)
            {
                var oid =  (Guid) obj.Tag;
                var objectType = obj.ObjectType;
                // Bearings are collected into `shaftsList`, which is deleted only in All or
                // HullModel mode.
                if (objectType == ShaftObjectType.Bearing)
                    shaftsList.Add(obj);
                else if (ModelUtilities.IsShaftRelatedType(objectType))
                {
                    Shaft shaft;
                    IsShaft(oid, out shaft);
                    if (shaft != null)
                    { 
                        // A shaft-related object whose shaft lies under a bearing is re-entered as
                        // a Shaft-type object carrying the shaft's Oid. Other shaft-related
                        // objects keep their original entry. Shaft-related objects with no
                        // matching shaft are dropped.
                        if(_dataModel.IsUnderBearing(shaft.Position.Amount) || _dataModel.IsUnderBearing(shaft.PositionFwd.Amount))
                            otherObjectsListReview.Add(new SelectedObject
                            {
                                Tag = shaft.Oid,
                                ObjectType = ShaftObjectType.Shaft
                            });
                        else 
                            otherObjectsList.Add(obj);
                    }
                }
                else
                {
                    otherObjectsList.Add(obj);
                }
            }

            if (graphicModel.CurrentFilterMode == SelectFilterMode.All || graphicModel.CurrentFilterMode == SelectFilterMode.HullModel)
                objectsToDelete.AddRange(shaftsList);

            // Everything that is not a bearing is deleted only in All or Soft mode.
            if (graphicModel.CurrentFilterMode == SelectFilterMode.All || graphicModel.CurrentFilterMode == SelectFilterMode.Soft)
            {
                objectsToDelete.AddRange(otherObjectsList);
                objectsToDelete.AddRange(otherObjectsListReview);
            }

            using (new PauseGeometryChangedScope(_dataModel))
            {
                foreach (var obj in objectsToDelete)
                {
                    var oid = (Guid)obj.Tag;
                    Shaft shaft;
                    Bearing bearing;
                    var objectType = obj.ObjectType;
                    // Each object is checked against both its type and a lookup by Oid, so a stale
                    // or mismatched entry is skipped silently.
                    if (ModelUtilities.IsShaftRelatedType(objectType) && IsShaft(oid, out shaft))
                    {
                        DeleteShaft(shaft);
                    }
                    else if (objectType == ShaftObjectType.Propeller && IsPropeller(oid))
                    {
                        _dataModel.DeletePropeller();
                    }
                    else if (objectType == ShaftObjectType.Bearing && IsBearing(oid, out bearing))
                    {
                        _dataModel.DeleteBearing(bearing);
                    }
                    else if (objectType == ShaftObjectType.TemporarySupport)
                    {
                        _dataModel.DeleteTemporarySupport(oid);
                    }
                    else if (objectType == ShaftObjectType.Jack)
                    { 
                        _dataModel.DeleteJack(oid);
                    }

                }
           }

            // The selection is cleared before the rebuild, so it does not point at objects that no
            // longer exist.
            graphicModel.SelectedObjectList = new List<SelectedObject>();

            GeometryChangedAction();
            UpdateToolStripUIState();
        }

        /// <summary>
        /// Deletes only the first selected object. Nothing happens with an empty selection.
        /// Shrink-fit elements are refused with an error, and other objects are removed only after
        /// confirmation.
        /// </summary>
        private void DeleteModelObject()
        {
            if (graphicModel.SelectedObjectList == null || graphicModel.SelectedObjectList.Count == 0)
                return;

            if (!IsShrinkFitElement())
            {
                if (MessageBox.Show("Delete selected " + graphicModel.SelectedObjectType.ToString().ToLower() + "?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }
            else 
            {
                MessageBox.Show("Cannot delete the shafts inside the shrinkfit.", "Delete shaft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return; 
            }

            var selectedObject = graphicModel.SelectedObjectList[0];
            var oid = (Guid) selectedObject.Tag;

            var objectType = graphicModel.SelectedObjectList[0].ObjectType;

            using (new PauseGeometryChangedScope(_dataModel))
            {
                Shaft shaft;
                // The checks run in order: shaft by type and Oid, propeller by Oid alone, bearing
                // by Oid, then temporary support or jack by the graphic's selected type.
                if (ModelUtilities.IsShaftRelatedType(objectType) && IsShaft(oid, out shaft))
                    DeleteShaft(shaft);
                else if (IsPropeller(oid))
                    _dataModel.DeletePropeller();
                else
                {
                    Bearing bearing;
                    if (IsBearing(oid, out bearing))
                        _dataModel.DeleteBearing(bearing);
                    else if (graphicModel.SelectedObjectType == ShaftObjectType.TemporarySupport)
                        _dataModel.DeleteTemporarySupport(oid);
                    else if (graphicModel.SelectedObjectType == ShaftObjectType.Jack)
                        _dataModel.DeleteJack(oid);
                }

                graphicModel.SelectedObjectList = new List<SelectedObject>();
            }

            GeometryChangedAction();
        }

        private void AddPropertiesToShaft()
        {
            Shaft shaft;
            var oid = (Guid)graphicModel.SelectedObjectList[0].Tag;
            IsShaft(oid, out shaft);
            
        }

        /// <summary>
        /// Takes the first selected object, stops if it is not a shaft, and leaves adding the
        /// propeller to `_controller`.
        /// </summary>
        private void AddPropellerToShaft()
        {
            Shaft shaft;
            var oid = (Guid)graphicModel.SelectedObjectList[0].Tag;
            var selected = IsShaft(oid, out shaft);
            if (selected == false)
                return;

            _controller.AddPropellerToShaft(shaft);
        }

    }
}
