/*
 * Handles the user actions of the alignment window that change or show its model: saving and
 * loading the data model, adding elements by dragging from the tool strip, keeping the grids,
 * property grid and tool strip in step with the view's selection, view options, default materials
 * and the operating conditions. Most actions end by calling GeometryChangedAction or
 * UpdateToolStripUIState, so the view and controls match the changed model. The model is shared
 * through _dataModel, and loading replaces it, which is why its event handlers are unregistered
 * first and registered again on the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using ModelSettings = GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings;

    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager, INmcpDataModel, IDontDispose
    {
        #region Saving and opening

        public override bool IsDirty
        {
            // The dirty state lives in the data model, so anything that sets IsChanged there also
            // makes the window report unsaved changes.
            get { return _dataModel.IsChanged; }
            set { _dataModel.IsChanged = value; }
        }

        /// <summary>
        /// Saves the model to the calculation (no file name) or to the file.
        /// </summary>
        public override void Save(string fileName)
        {
            // The model is serialized once, before the target is chosen, and the stream is
            // disposed after either kind of save.
            using (var stream = ObjectXMLSerializer<DataModel>.Save(_dataModel))
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    // Only a successful save to the calculation clears the dirty flag; a failed
                    // one keeps it, and saving to a file leaves it as it was.
                    if (SaveToStorage(stream))
                        IsDirty = false;
                }
                else
                {
                    SaveToFile(stream, fileName);
                }
            }
        }

        /// <summary>
        /// Opens a saved model from a file; with no name the user picks one.
        /// </summary>
        private void OpenCalculation(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                using (var dialog = new OpenFileDialog { Filter = "Shaft alignment files (*.xml)|*.xml|All Files|*.*", RestoreDirectory = true })
                {
                    // Cancelling the dialog returns without touching the current model.
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    fileName = dialog.FileName;
                }
            }
            using (var stream = File.OpenRead(fileName))
                OpenCalculation(stream);
        }

        /// <summary>
        /// Makes the saved model in the stream (of any earlier version; it is converted first) the
        /// model of the window.
        /// </summary>
        private void OpenCalculation(Stream stream)
        {
            var document = new XmlDocument();
            document.Load(stream);
            // Conversion must come before deserializing, since the serializer only knows the
            // current layout of DataModel.
            document = new WorkflowManager.Update.DataConvertManager(document, "Shaft Alignment", true).ConvertXML();
            DataModel model;
            using (var reader = new XmlNodeReader(document))
                model = (DataModel)new System.Xml.Serialization.XmlSerializer(typeof(DataModel)).Deserialize(reader);
            // XML serialization keeps no references between objects, so the circular references
            // are rebuilt here, before the model is used.
            model.FixCircularReferencesAfterDeSerialize();

            // Everything above can throw and still leave the window's model untouched. From here
            // on, the old model's handlers are removed before it is replaced, so it no longer
            // raises events into the window.
            UnregisterDataModelEvents();
            _dataModel = model;
            // A file with no conditions gets one, keeping the at-least-one-condition rule that the
            // delete actions also keep.
            if (_dataModel.OperatingConditions.Count == 0)
                _dataModel.AddOperatingCondition("New operating condition");
            ResetCurrentDataModel();
            RegisterDataModelEvents();
            // The 3D view may not exist yet; then only the geometry action runs.
            if (graphicModel != null)
                RefreshModel(true);
            GeometryChangedAction();
        }

        private void btnOpenTemplateFile_Click(object sender, EventArgs e)
        {
            // The template (or a filled-in sheet) is opened in its spreadsheet program, from where
            // its rows are copied and pasted into the model.
            using (var dialog = new OpenFileDialog { Filter = "Excel files (*.xlsx;*.xls)|*.xlsx;*.xls|All Files|*.*", RestoreDirectory = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    System.Diagnostics.Process.Start(dialog.FileName);
            }
        }

        private void btnPasteExcelContent_Click(object sender, EventArgs e)
        {
            // Goes through the same CreateDemo path as the demo menu items, with ExcelDemoCreator
            // as the source.
            CreateDemo(new ExcelDemoCreator());
        }

        private void exportToXMLfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "XML files (*.xml)|*.xml", RestoreDirectory = true })
            {
                // Unlike Save, this export leaves the dirty flag unchanged.
                if (dialog.ShowDialog() == DialogResult.OK)
                    ObjectXMLSerializer<DataModel>.Save(_dataModel, dialog.FileName);
            }
        }

        private void exportToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The image has the current size of the view; when none is produced, the clipboard is
            // left as it was.
            var image = graphicModel.Get2DShaftImage(graphicModel.Width, graphicModel.Height);
            if (image != null)
                Clipboard.SetImage(image);
        }

        #endregion

        #region Demos

        private void simpleModelToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CreateDemo(new SimpleDemoCreator());
        }

        private void gearedModelToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CreateDemo(new GearedDemoCreator());
        }

        private void directCoupledModelToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CreateDemo(new DirectCoupledDemoCreator());
        }

        #endregion

        #region Adding elements by drag and drop

        private void btnAddShaft_MouseDown(object sender, MouseEventArgs e)
        {
            // Each button starts a drag carrying the element type name, and DragDropAddModel
            // switches on that same text when the drop lands.
            graphicModel.StartDragDrop(ElementTypeConstants.Shaft);
        }

        private void btnAddFlange_MouseDown(object sender, MouseEventArgs e)
        {
            graphicModel.StartDragDrop(ElementTypeConstants.Flange);
        }

        private void btnAddSpacerringRing_MouseDown(object sender, MouseEventArgs e)
        {
            graphicModel.StartDragDrop(ElementTypeConstants.Spacerring);
        }

        private void btnAddShrinkFit_MouseDown(object sender, MouseEventArgs e)
        {
            graphicModel.StartDragDrop(ElementTypeConstants.ShrinkFit);
        }

        private void btnAddBearing_MouseDown(object sender, MouseEventArgs e)
        {
            graphicModel.StartDragDrop(ElementTypeConstants.Bearing);
        }

        private void btnAddJoint_MouseDown(object sender, MouseEventArgs e)
        {
            graphicModel.StartDragDrop(ElementTypeConstants.Joint);
        }

        private void propellerToolStripButton_MouseDown(object sender, MouseEventArgs e)
        {
            // The propeller uses a plain string rather than an ElementTypeConstants value, and the
            // drop switch matches the same literal, so both must change together.
            graphicModel.StartDragDrop("Propeller");
        }

        /// <summary>
        /// A drag from the tool strip entered the view; only such a drag adds a model object.
        /// </summary>
        private void DragEnterAddModel()
        {
            _mutexAddModel = true;
        }

        private void DragLeaveAddModel()
        {
            // Leaving the view clears _mutexAddModel, so a drag taken back out of the view and
            // dropped elsewhere adds nothing.
            _mutexAddModel = false;
        }

        /// <summary>
        /// Adds the dropped kind after the element the drop selected (a shaft on an empty model; a
        /// bearing at the drop position).
        /// </summary>
        private void DragDropAddModel(string modelType)
        {
            if (!_mutexAddModel)
                return;
            // Cleared at once, so one drag adds at most one element even if the drop event is
            // raised again.
            _mutexAddModel = false;
            // The variable holds the element the drop selected and is passed to every add call
            // below.
            var shaft = GetDragDropElement(modelType);
            switch (modelType)
            {
                case ElementTypeConstants.Shaft:
                    _controller.AddShaft(shaft);
                    break;
                case ElementTypeConstants.Flange:
                    _controller.AddAPairOfFlanges(shaft);
                    break;
                case ElementTypeConstants.Spacerring:
                    _controller.AddSpacerring(shaft);
                    break;
                case ElementTypeConstants.ShrinkFit:
                    _controller.AddShrinkFit(shaft);
                    break;
                case ElementTypeConstants.Joint:
                    _controller.AddJoint(shaft);
                    break;
                case ElementTypeConstants.Bearing:
                    // The bearing is placed at the drag's x position; a null result means nothing
                    // was added and nothing gets selected.
                    var bearing = _controller.AddBearing(shaft, graphicModel.DragX);
                    if (bearing != null)
                        SelectAddedBearing(bearing);
                    // Bearing and propeller return here, skipping the tool strip update and
                    // measure refresh that the other kinds get below; a type not in the switch
                    // adds nothing but still runs them.
                    return;
                case "Propeller":
                    var propeller = _controller.AddPropeller(shaft);
                    if (propeller != null)
                        SelectAddedPropeller(propeller);
                    return;
            }
            UpdateToolStripUIState();
            graphicModel.RefreshMeasureStart();
        }

        private void graphicModel_BearingMoved(object sender, ShaftModellerEventArgs e)
        {
            var bearing = _dataModel.FindBearing(e.Oid);
            // An Oid that matches no bearing in the model is ignored.
            if (bearing == null)
                return;
            // The old position is stored in PositionPrevious before the new one is written, so
            // both are set when the controller applies the move and the position info is cleared.
            bearing.PositionPrevious = bearing.Position.Amount;
            bearing.Position.Amount = e.XPosition;
            _controller.ChangeBearingPosition(bearing);
            _dataModel.ClearBearingPositionInfo();
            GeometryChangedAction();
        }

        private void graphicModel_PropellerMoved(object sender, ShaftModellerEventArgs e)
        {
            var propeller = _dataModel.Propeller;
            // Only the model's single propeller can move, matched by Oid; events for any other
            // object are ignored.
            if (propeller == null || propeller.Oid != e.Oid)
                return;
            propeller.PositionPrevious = propeller.Position.Amount;
            propeller.Position.Amount = e.XPosition;
            _controller.ChangePropellerPosition(propeller);
            GeometryChangedAction();
        }

        #endregion

        #region Selection

        private bool CanDeleteModelObject()
        {
            return graphicModel.SelectedObjectList.Count > 0;
        }

        /// <summary>
        /// The bearings selected in the bearing grid, else those selected in the view.
        /// </summary>
        private List<Guid> GetSelectedBearingOids()
        {
            // Grid row i is taken to show Bearings[i], so the grid and the list must stay in the
            // same order; rows come out sorted by index, not in the order they were clicked.
            var oids = dgvBearings.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => _dataModel.Bearings[r.Index].Oid).ToList();
            // Falls back to the view only when no grid row is selected, and the cast assumes a
            // bearing's Tag is its Oid.
            if (oids.Count == 0 && graphicModel != null)
                oids = graphicModel.SelectedObjectList.Where(o => o.ObjectType == ShaftObjectType.Bearing).Select(o => (Guid)o.Tag).ToList();
            return oids;
        }

        /// <summary>
        /// The selection of the view changed: the grids and the property grid follow it.
        /// </summary>
        private void UpdateSelection()
        {
            // Both grids are cleared first, so objects no longer selected in the view lose their
            // row selection too.
            ClearDataGridViewSelection(dgvShafts);
            ClearDataGridViewSelection(dgvBearings);
            foreach (var selected in graphicModel.SelectedObjectList)
            {
                if (!(selected.Tag is Guid))
                    continue;
                var oid = (Guid)selected.Tag;
                var shaft = _dataModel.FindShaft(oid);
                // Row indexes follow the model lists; the count check skips an element whose row
                // the grid doesn't have.
                if (shaft != null && _dataModel.Elements.IndexOf(shaft) < dgvShafts.Rows.Count)
                    dgvShafts.Rows[_dataModel.Elements.IndexOf(shaft)].Selected = true;
                var bearing = _dataModel.FindBearing(oid);
                if (bearing != null && _dataModel.Bearings.IndexOf(bearing) < dgvBearings.Rows.Count)
                    dgvBearings.Rows[_dataModel.Bearings.IndexOf(bearing)].Selected = true;
            }
            UpdatePropertyGrid();
            UpdateToolStripUIState();
        }

        /// <summary>
        /// The property grid shows the elements, bearings and propeller selected in the view.
        /// </summary>
        private void UpdatePropertyGrid()
        {
            var objects = new List<IScriptableObject>();
            // With no view, or nothing selected, the property grid gets an empty array and shows
            // nothing.
            foreach (var selected in graphicModel?.SelectedObjectList ?? new List<SelectedObject>())
            {
                if (!(selected.Tag is Guid))
                    continue;
                var oid = (Guid)selected.Tag;
                // An Oid is looked up as a shaft, then a bearing, then the propeller; selected
                // objects that match none, or repeat one already taken, are left out.
                IScriptableObject obj = (IScriptableObject)_dataModel.FindShaft(oid) ?? _dataModel.FindBearing(oid);
                if (obj == null && _dataModel.Propeller != null && _dataModel.Propeller.Oid == oid)
                    obj = _dataModel.Propeller;
                if (obj != null && !objects.Contains(obj))
                    objects.Add(obj);
            }
            // With several objects, the property grid shows the properties they share, and an edit
            // applies to all of them.
            propertyGrid.SelectedObjects = objects.ToArray();
            propertyGrid.Refresh();
        }

        /// <summary>
        /// Enables the tool strip items for the current selection and model, and shows the counts.
        /// </summary>
        private void UpdateToolStripUIState()
        {
            var selection = graphicModel?.SelectedObjectList ?? new List<SelectedObject>();
            // True only for a non-empty selection made wholly of shaft-related objects or crank
            // parts; one bearing in the selection turns every shaft action off.
            bool shaftsOnly = selection.Count > 0 && selection.All(o => ModelUtilities.IsShaftRelatedType(o.ObjectType)
                                                                       || o.ObjectType == ShaftObjectType.CrankPin || o.ObjectType == ShaftObjectType.CrankWeb || o.ObjectType == ShaftObjectType.PinHole);
            var current = GetCurrentShaft();
            int index = current == null ? -1 : _dataModel.Elements.IndexOf(current);
            // Moving needs exactly one shaft with a neighbour on that side: with 3 elements, index
            // 0 can only move forward and index 2 only aft.
            btnMoveShaftAft.Enabled = shaftsOnly && selection.Count == 1 && index > 0;
            btnMoveShaftForward.Enabled = shaftsOnly && selection.Count == 1 && index >= 0 && index < _dataModel.Elements.Count - 1;
            btnSplitShaft.Enabled = shaftsOnly && selection.Count == 1;
            // Merging needs at least two selected shafts; splitting and inserting need exactly
            // one.
            btnMergeShaft.Enabled = shaftsOnly && selection.Count > 1;
            btnInsertShaftBefore.Enabled = shaftsOnly && selection.Count == 1;
            btnDeleteModelObject.Enabled = selection.Count > 0;
            btnUndo.Enabled = _shaftModelHistory.CanUndo();
            btnRedo.Enabled = _shaftModelHistory.CanRedo();
            btnSlopeBearing.Enabled = _dataModel.Bearings.Count > 0;
            // Tilt and offset work on two or more bearings, counted from the grid selection or
            // else from the view.
            btnBearingTiltAndOffset.Enabled = GetSelectedBearingOids().Count > 1;
            btnExportCrankShaft.Enabled = shaftsOnly;
            lblCountElements.Text = _dataModel.Elements.Count.ToString();
            lblCountBearings.Text = _dataModel.Bearings.Count.ToString();
            RefreshOpenTempalteMenuItemText();
            UpdateBearingOffsetReferenceButtonStatus();
        }

        private void ctManipulateGeometry_Opening(object sender, CancelEventArgs e)
        {
            // The context menu copies the Enabled state of the matching tool strip buttons, so it
            // is only as current as the last UpdateToolStripUIState call.
            moveAftToolStripMenuItem.Enabled = btnMoveShaftAft.Enabled;
            moveForwardToolStripMenuItem.Enabled = btnMoveShaftForward.Enabled;
            splitToolStripMenuItem.Enabled = btnSplitShaft.Enabled;
            mergeToolStripMenuItem.Enabled = btnMergeShaft.Enabled;
            insertAfterToolStripMenuItem.Enabled = btnInsertShaftBefore.Enabled;
            deleteToolStripMenuItem.Enabled = btnDeleteModelObject.Enabled;
        }

        private void selectAllBearingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicModel.SelectObjectWithType(_dataModel.Bearings.Select(b => b.Oid).Cast<object>().ToList(), ShaftObjectType.Bearing);
            UpdateToolStripUIState();
        }

        private void selectAllFlangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphicModel.SelectObjectWithType(_dataModel.Elements.OfType<Flange>().Select(f => f.Oid).Cast<object>().ToList(), ShaftObjectType.Flange);
            UpdateToolStripUIState();
        }

        private void selectAllJacksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An element counts as a jack when any of its operating conditions has Jack set.
            var shafts = _dataModel.Elements.Where(s => s.conditionalInput.Any(c => c.Jack));
            graphicModel.SelectObjectWithType(shafts.Select(s => s.Oid).Cast<object>().ToList(), ShaftObjectType.Jack);
            UpdateToolStripUIState();
        }

        #endregion

        #region View

        private void toggleViewToolStripMenuButton_Click(object sender, EventArgs e)
        {
            _sideViewOn = !_sideViewOn;
            if (_sideViewOn)
                graphicModel.SetSideView();
            else
                graphicModel.Set3DView();
            // The button names the view it will switch to, not the one shown.
            toggleViewToolStripMenuButton.Text = _sideViewOn ? "3D" : "2D";
        }

        /// <summary>
        /// Starts or stops turning the propeller.
        /// </summary>
        private void rotateToolStripMenuButton_Click(object sender, EventArgs e)
        {
            // The timer drives timer_Tick, and the button's check mark follows whether it runs.
            timer.Enabled = !timer.Enabled;
            rotateToolStripMenuButton.Checked = timer.Enabled;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Adds 0.02 rad per tick and wraps at a full turn: 6.28 plus 0.02 gives 6.30, which
            // becomes about 0.0168.
            graphicModel.RotationAngleZ = (graphicModel.RotationAngleZ + 0.02) % (2 * Math.PI);
        }

        private void btnShowCoordinate_Click(object sender, EventArgs e)
        {
            graphicModel.ShowCoordinateSystem = !graphicModel.ShowCoordinateSystem;
            btnShowCoordinate.Checked = graphicModel.ShowCoordinateSystem;
        }

        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // Each tab refreshes its data only when shown: the geometry grids rebind and the
            // result controls are rebuilt.
            if (e.TabPage == tabGeometry)
                RefreshDatabinding();
            else if (e.TabPage == tabResults)
                UpdateResultControls();
        }

        private void tabControl1_Resize(object sender, EventArgs e)
        {
            // Keeps the two panes equal; a zero width skips the update.
            if (splitContainer2.Width > 0)
                splitContainer2.SplitterDistance = splitContainer2.Width / 2;
        }

        /// <summary>
        /// Puts the units of the user's settings into the grid headers.
        /// </summary>
        private void FormatControlsUnit()
        {
            Model.CellStyles.HeaderTextChangedTwoRowHeader(dgvShafts, _dataModel.UnitQuantity);
            Model.CellStyles.HeaderTextChangedTwoRowHeader(dgvBearings, _dataModel.UnitQuantity);
            Model.CellStyles.HeaderTextChangedTwoRowHeader(dgvOperatingCondition, _dataModel.UnitQuantity);
        }

        private void optionsToolStripButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new DlgUnitSettings())
            {
                // Cancel leaves the headers as they are; the refresh below runs only after OK.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            // Headers are rewritten first, then the grids and the property grid redraw.
            FormatControlsUnit();
            dgvShafts.Refresh();
            dgvBearings.Refresh();
            propertyGrid.Refresh();
        }

        #endregion

        #region Materials

        /// <summary>
        /// Edits the default material that new elements get.
        /// </summary>
        private void defaultMaterialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new DlgMaterial())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                ModelSettings.Default.Density = dialog.Density;
                ModelSettings.Default.WaterDensity = dialog.WaterDensity;
                ModelSettings.Default.OilDensity = dialog.OilDensity;
                ModelSettings.Default.ElasticModulus = dialog.ElasticModulus;
                ModelSettings.Default.ShearModulus = dialog.ShearModulus;
                // Save writes the user settings, so the new defaults are kept for later sessions.
                ModelSettings.Default.Save();
            }
        }

        /// <summary>
        /// Gives every element the default material; the buoyancy correction stays.
        /// </summary>
        private void resetMaterialPropertiesForAllElementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var element in _dataModel.Elements)
            {
                // An element without material is treated as in air; only the buoyancy setting is
                // carried over to the new default material.
                var buoyancy = element.MaterialProperties == null ? MaterialProperties.BuoyancyEnum.InAir : element.MaterialProperties.Buoyancy;
                element.MaterialProperties = new MaterialProperties { Buoyancy = buoyancy };
            }
            GeometryChangedAction();
        }

        #endregion

        #region Operating conditions

        private OperatingCondition CurrentCondition
        {
            // Null when the binding source has no current item.
            get { return operatingConditionBindingSource.Current as OperatingCondition; }
        }

        private void RefreshConditions()
        {
            // The list is rebuilt through GetOperatingConditionsWithNewIndex on every change, so
            // the condition numbers and the element inputs follow adds, copies and deletes.
            operatingConditionBindingSource.DataSource = _dataModel.GetOperatingConditionsWithNewIndex();
            // The argument false says the item type is unchanged, so only the values are reloaded.
            operatingConditionBindingSource.ResetBindings(false);
            UpdateOcButtonState();
            // GeometryChangedAction runs after every change to the list, as it does after edits to
            // the geometry.
            GeometryChangedAction();
        }

        private void btnAddCondition_Click(object sender, EventArgs e)
        {
            _dataModel.AddOperatingCondition("New operating condition");
            RefreshConditions();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (CurrentCondition == null)
                return;
            _dataModel.CopyOperatingCondition(CurrentCondition);
            RefreshConditions();
        }

        /// <summary>
        /// Deletes the current condition; the last one stays.
        /// </summary>
        private void deleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentCondition == null)
                return;
            // The last condition cannot be deleted; the user is told why instead.
            if (_dataModel.OperatingConditions.Count == 1)
            {
                MessageBox.Show("The model needs at least one operating condition.", "Delete operating condition", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _dataModel.DeleteOperatingCondition(CurrentCondition);
            RefreshConditions();
        }

        /// <summary>
        /// Deletes every condition and starts over with one new condition.
        /// </summary>
        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete all operating conditions?", "Delete operating conditions", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            // ToList takes a copy because each delete changes the collection being looped over.
            foreach (var oc in _dataModel.OperatingConditions.ToList())
                _dataModel.DeleteOperatingCondition(oc);
            // A fresh condition restores the minimum of one right after the list is emptied.
            _dataModel.AddOperatingCondition("New operating condition");
            RefreshConditions();
        }

        /// <summary>
        /// A condition needs a name of its own.
        /// </summary>
        private void dgvOperatingCondition_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the name column is checked; other columns pass without validation.
            if (dgvOperatingCondition.Columns[e.ColumnIndex] != colConditionName)
                return;
            var name = Convert.ToString(e.FormattedValue).Trim();
            string message = null;
            // The trimmed name is compared case-sensitively against every other row, with the row
            // index taken as the position in OperatingConditions, so Ballast and ballast may both
            // exist.
            if (name.Length == 0)
                message = "The operating condition needs a name.";
            else if (_dataModel.OperatingConditions.Where((oc, i) => i != e.RowIndex).Any(oc => oc.Name == name))
                message = "Another operating condition has this name.";
            if (message != null)
            {
                MessageBox.Show(message, "Operating condition", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancel keeps the cell in edit mode until the user gives an accepted name.
                e.Cancel = true;
            }
        }

        private void dgvOperatingCondition_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The condition names and numbers are copied into the inputs of every element.
            _dataModel.GetOperatingConditionsWithNewIndex();
            // Marks the model changed, so IsDirty reports the edit.
            _dataModel.IsChanged = true;
        }

        #endregion
    }
}
