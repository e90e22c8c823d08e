/*
 * Builds and runs the editing screen of a torsional vibration tool: a drag-and-drop diagram
 * (tvcModeller) of drive-train elements, a property grid, a mass-elastic data view, an
 * operating-mode grid and four result views. Toolbox and menu handlers ask _controller to add,
 * remove, group or align elements. Model changes come back through RefreshModeller, which rebuilds
 * the diagram and then calls UpdateUI to recompute which commands the current selection allows.
 * _suppressReferesh is shared by these handlers so that a batch of model changes rebuilds the
 * diagram once. During a calculation EnableUIBasedOnCalculationStatus locks the controls, and
 * ShowResult then feeds the result folder to every result view.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.Properties;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    // The view link, not the global BRUM Link attribute that a referenced part declares.
    using Link = GALDALOR.NMCP.TorsionalVibration.Win.View.Link;

    /// <summary>
    /// Class for Torsional Vibration Calculator Tool User interface, derived from NMCPCalculationToolBase
    /// </summary>
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
        /// <summary>
        /// Shows the result from the calc core call, executes the "post process"
        /// </summary>
        private void ShowResult()
        {
            // The folder is read from the controller after the calculation and kept in
            // _resultFolder, so all four views below read the same run.
            _resultFolder = _controller.ResultFolder;
           
            _chartResultCtrl1.Name = "_chartResultCtrl1";
            // Each result view gets the same inputs: the result folder, a snapshot list of the
            // enabled operating modes, the diagram's nodes and links unwrapped to model elements,
            // this view, and the global chart settings. The mode list is a copy taken now, so
            // modes enabled later reach these views only through UpdateUI.
            _chartResultCtrl1.InitializeResultCtrl(_resultFolder, tvcDataModel.Data.EnabledOperatingModes.ToList(),
                                        ViewHelper.GetModelElements<Node>(tvcModeller.AllNodes), ViewHelper.GetModelElements<Link>(tvcModeller.AllLinks), this
                                        , tvcDataModel?.Data?.GlobalChartSettings);

            _chartResultCtrl2.Name = "_chartResultCtrl2";
            _chartResultCtrl2.InitializeResultCtrl(_resultFolder, tvcDataModel.Data.EnabledOperatingModes.ToList(),
                                        ViewHelper.GetModelElements<Node>(tvcModeller.AllNodes), ViewHelper.GetModelElements<Link>(tvcModeller.AllLinks), this, tvcDataModel?.Data?.GlobalChartSettings);

            _textResultCtrl1.Name = "_textResultCtrl1";
            _textResultCtrl1.InitializeResultCtrl(_resultFolder, tvcDataModel.Data.EnabledOperatingModes.ToList(),
                                                  ViewHelper.GetModelElements<Node>(tvcModeller.AllNodes),
                                                  ViewHelper.GetModelElements<Link>(tvcModeller.AllLinks),
                                                  this, tvcDataModel?.Data?.GlobalChartSettings);

            _textResultCtrl2.Name = "_textResultCtrl2";
            _textResultCtrl2.InitializeResultCtrl(_resultFolder, tvcDataModel.Data.EnabledOperatingModes.ToList(),
                                      ViewHelper.GetModelElements<Node>(tvcModeller.AllNodes),
                                      ViewHelper.GetModelElements<Link>(tvcModeller.AllLinks),
                                      this, tvcDataModel?.Data?.GlobalChartSettings);
        } 
        #region NMCPCalculationToolBase implementation

        /// <summary>
        /// Gets or sets whether this tool is dirty
        /// </summary>
        public override bool IsDirty
        {
            // Dirty state lives only in the data model, so model edits made through the controller
            // and Save share one flag.
            get
            {
                return tvcDataModel.IsDirty;
            }
            set
            {
                tvcDataModel.IsDirty = value;
            }
        }

        /// <summary>
        /// Saves in current place
        /// </summary>
        /// <param name="fileName">File name</param>
        public override void Save(string fileName)
        {
            // An empty or null name saves in place and clears the dirty flag. A non-empty name
            // writes the calculation to that file and leaves the flag unchanged, so that path
            // works like an export.
            if (String.IsNullOrEmpty(fileName))
            {
                _serializationController.Save(this);
                this.IsDirty = false;
            }
            else
            {
                _serializationController.SaveCalculationToFile(fileName);
            }
        }

        /// <summary>
        /// Set active calculation model
        /// </summary>
        /// <param name="active"></param>
        public override void SwitchCalculation(bool active)
        {
            // Only activation acts: it points the shared controller at this tool's data model.
            // Deactivation leaves the controller on this model until another tool activates.
            if (active)
            {
                _controller.SetCurrentDataModel(tvcDataModel);
            }
        }
        #endregion NMCPCalculationToolBase implementation

        #region UI initialize

        /// <summary>
        /// User interface intialize
        /// New added and some of those exisit UI initialize part
        /// </summary>
        private void InitializeCustomizedUserInterface()
        {
            // The property grid is built in code, not in the designer, and docked to fill the
            // lower panel of splitContainer3. Categorized sorting groups element properties by
            // category.
            _propertyGrid = new TvcPropertyGrid()
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Location = new System.Drawing.Point(0, 0),
                Name = "propertyGrid",
                Size = new System.Drawing.Size(502, 480),
                TabIndex = 15,
                PropertySort = System.Windows.Forms.PropertySort.Categorized
            };
            splitContainer3.Panel2.Controls.Add(_propertyGrid);

            btnTest.Visible = false;

            //Toolbox btn
            btnCylinder.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnCylinder_MouseDown);
            btnElectricMotor.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnEletricMotor_MouseDown);
            btnGasTurbine.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGasTurbine_MouseDown);
            btnSteamTurbine.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnSteamTurbine_MouseDown);
            btnLumpMass.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnLumpMass_MouseDown);
            btnMultipleLumpMass.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnMultipleLumpMass_MouseDown);
            btnClutch.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnClutch_MouseDown);
            btnVibrationDamper.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnVibrationDamper_MouseDown);
            btnPropeller.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnPropeller_MouseDown);
            btnGenerator.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGenerator_MouseDown);
            btnCentrifugalPump.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnCentrifugalPump_MouseDown);
            btnReciprocatingPumpCylinder.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnReciprocatingPump_MouseDown);
            btnShaft.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnShaft_Click);
            btnCrankthrow.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnCrankthrow_Click);
            btnCoupling.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnCoupling_Click);

            //Dropdown btn
            btnGroupToClutch.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGroupToClutch_Click);
            btnGroupToGear.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGroupToGear_Click);
            btnGroupToDieselEngine.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGroupToDieselEngine_Click);
            btnGroupToElasticCoupling.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.btnGroupToElasticCoupling_Click);

            // Lets the diagram report the element under the pointer, so the tooltip can follow it.
            tvcModeller.MouseOverElement += tvcModeller_MouseOverElement;

            // The tooltip toggle starts from the saved user setting, not from a fixed default.
            btnTooltipOn.Checked = Settings.Default.TooltipOn;

            NMCPDataGridView.FormatDataGridView(dgvOperatingModes, false, true, true);

        }

        /// <summary>
        /// Initialize mass elastic data control
        /// </summary>
        private void InitializeMassElasticDataControl()
        {
            // The WPF control is created once and hosted as the child of massElasticDataControl.
            // Later calls reuse it but re-initialise it with the current model, controller,
            // modeller and property grid, so it never holds a stale model after a load.
            if (_massElasticDataControlWpf == null)
            {
                _massElasticDataControlWpf = new MassElasticDataControlWpf();
                massElasticDataControl.Child = _massElasticDataControlWpf;
            }
            _massElasticDataControlWpf.Initialize(tvcDataModel, _controller, tvcModeller, _propertyGrid);
            _massElasticDataControlWpf.RefreshData();
        }

        /// <summary>
        /// Enable or disable all the tool strip items in the interface
        /// </summary>
        /// <param name="enable">Enable or disable the tool strip items</param>
        private void EnableToolStripItems(bool enable)
        {
            // Re-enabling restores only the items recorded when they were disabled. An item that
            // was already disabled before the calculation stays disabled, and the list is cleared
            // so the next disable starts empty.
            if (enable)
            {
                foreach (var item in _disabledElements)
                {
                    var control = item as Control;
                    var toolStripItem = item as ToolStripItem;
                    if (control != null)
                    {
                        control.Enabled = true;
                    }
                    if (toolStripItem != null)
                    {
                        toolStripItem.Enabled = true;
                    }
                }
                _disabledElements.Clear();
            }
            else
            {
                // Only items that are enabled now are disabled and recorded. If this runs twice
                // without an enable in between, the second pass finds nothing enabled and records
                // nothing, so the list still holds just the original set.
                foreach (var component in toolStripMain.Items)
                {
                    var control = component as Control;
                    var toolStripItem = component as ToolStripItem;
                    if (control != null && (control.Enabled))
                    {
                        control.Enabled = false;
                        _disabledElements.Add(control);
                    }
                    if (toolStripItem != null && (toolStripItem.Enabled))
                    {
                        toolStripItem.Enabled = false;
                        _disabledElements.Add(toolStripItem);
                    }
                }
            }
        }

        /// <summary>
        /// Enable/disable UI based on calculation status
        /// </summary>
        /// <param name="isCalculating">Whether calculation is running</param>
        private void EnableUIBasedOnCalculationStatus(bool isCalculating)
        {
            // The same flag locks the toolbar, the left panel of splitContainer2 and four tab
            // pages. Calling it with false reverses each change.
            this.EnableToolStripItems(!isCalculating);
            splitContainer2.Panel1.Enabled = !isCalculating;

            tabPageMassElasticData.Enabled = !isCalculating;
            tabPageOperatingModes.Enabled = !isCalculating;
            tabPageResults.Enabled = !isCalculating;
            tabPageScript.Enabled = !isCalculating;
        }

        #endregion UI initialize

        #region UI update

        /// <summary>
        /// Updates status in the user interface after model data are changed
        /// </summary>
        private void UpdateUI()
        {
            // Everything below is recomputed from the model and the current selection each time,
            // so UpdateUI must run after any change to either.
            btnUndo.Enabled = _undoRedoService.CanUndo();
            btnRedo.Enabled = _undoRedoService.CanRedo();

            btnUnitSi.Checked = tvcDataModel.UnitSystem.IsSiUnit;
            btnUnitUs.Checked = !tvcDataModel.UnitSystem.IsSiUnit;
            btnExportClipboard.Enabled = tvcDataModel.Data.Elements.Count > 0;
            // Selections are unwrapped from diagram shapes into model elements before the helper
            // rules in TvcDataModelHelper decide which commands apply.
            var selectedNodes = ViewHelper.GetModelElements<Node>(tvcModeller.SelectedNodes);
            btnGroupDropdown.Enabled = TvcDataModelHelper.CanElementsBeGrouped(tvcDataModel, selectedNodes);

            var selectedNodeGroups =
                ViewHelper.GetModelElements<NodeGroup>(tvcModeller.SelectedGroups);

            // Ungroup needs at least one selected group. With none selected the button is
            // disabled.
            btnUngroup.Enabled = selectedNodeGroups.Count != 0;

            var selectedShapes = ViewHelper.GetModelElements<Shape>(tvcModeller.SelectedShapes);
            btnDelete.Enabled = TvcDataModelHelper.CanElementsBeDeleted(tvcDataModel, selectedShapes);

            btnGroupToReciprocatingPump.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoReciprocatingPump(tvcDataModel, selectedShapes);
            btnGroupToDamper.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoDamper(tvcDataModel, selectedShapes);
            btnGroupToDieselEngine.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoDieselEngine(tvcDataModel, selectedShapes);
            btnGroupToClutch.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoClutch(tvcDataModel, selectedShapes);
            btnGroupToGear.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoGear(tvcDataModel, selectedShapes);
            btnGroupToElasticCoupling.Enabled = TvcDataModelHelper.CanElementsBeGroupedIntoElasticCoupling(tvcDataModel, selectedShapes);

            btnShaft.Enabled = TvcDataModelHelper.CanShaftBeAdded(tvcDataModel, selectedShapes);
            btnCoupling.Enabled = TvcDataModelHelper.CanCouplingBeAdded(tvcDataModel, selectedShapes);
            btnCrankthrow.Enabled = TvcDataModelHelper.CanCrankthrowBeAdded(tvcDataModel, selectedShapes);
            btnMesh.Enabled = TvcDataModelHelper.CanMeshBeAdded(tvcDataModel, selectedShapes);
            btnDamperStiffness.Enabled = TvcDataModelHelper.CanDamperStiffnessBeAdded(tvcDataModel, selectedShapes);

            // The chained assignment gives the menu entry and the toolbar button the same enabled
            // state.
            copyMenu.Enabled = btnCopy.Enabled = CanElementsBeCopied();

            if (!_timer.Enabled)
            {
                // Don't override enabled status when calculating 
                btnCalculateTimeDomain.Enabled = TvcDataModelHelper.IsSupportTimeDomainCalculation(tvcDataModel);
            }

            // Binding's Current is null when no operating mode row is selected or the list is
            // empty. Natural frequency check and mode deletion need a current mode.
            if (operatingModeBindingSource.Current == null)
            {
                btnNaturalFrequency.Enabled = false;
                naturalFrequencyCheckToolStripMenuItem.Enabled = false;
            }
            else
            {
                btnNaturalFrequency.Enabled = true;
                naturalFrequencyCheckToolStripMenuItem.Enabled = true;

            }
            // While a calculation runs, deleting a mode stays disabled even if a row is selected.
            if (_isCalculating)
            {
                btnDeleteOperatingMode.Enabled = false;
            }
            else
            {
                btnDeleteOperatingMode.Enabled =
                (operatingModeBindingSource.Current != null);
            }

            // Shows the script text that the undo/redo service records for the edit history.
            textBoxJavaScriptOutput.Text = _undoRedoService.GetScriptString();

            this._propertyGrid.RefreshContent(tvcModeller);

            // The binding source is pointed at the model's mode list again each time, so the grid
            // follows a list replaced by a load.
            operatingModeBindingSource.DataSource = tvcDataModel.Data.OperatingModes;
            dgvOperatingModes.DataSource = operatingModeBindingSource;
            dgvOperatingModes.Refresh();


            var chartResultCtrl = _chartResultCtrl1;
            var chartResultCtrl2 = _chartResultCtrl2;
            List<OperatingMode> operationModes;
            // One shared list of enabled modes is assigned to all four result views.
            _textResultCtrl1.OperatingModes = _textResultCtrl2.OperatingModes = chartResultCtrl2.OperatingModes = chartResultCtrl.OperatingModes = operationModes = tvcDataModel.Data.EnabledOperatingModes.ToList();
            // Runs the tab-change handler directly so the visible tab refreshes as if it had just
            // been selected.
            tabControlMain_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Update modeller
        /// </summary>
        private void RefreshModeller(object sender, DataModelChangedEventArgs e)
        {
            // Returns at once when a rebuild is already in progress, when a caller has batched
            // changes and will refresh itself, or while the model is being serialized.
            if (this._suppressReferesh || TvcDataModelHelper.IsSerializing)
            {
                return;
            }

            // The flag stays set during ReBuild, so model events raised while the diagram is
            // rebuilt do not start a nested rebuild.
            _suppressReferesh = true;

            tvcModeller.ReBuild(e);

            _suppressReferesh = false;

            // UpdateUI and the mass-elastic refresh come after the flag is reset, so they see the
            // rebuilt diagram.
            UpdateUI();

            _massElasticDataControlWpf?.RefreshData();
        }

        #endregion UI update

        /// <summary>
        /// Get new X position
        /// </summary>
        /// <returns></returns>
        public int GetNewElementPositionX()
        {
            // Both coordinates come from the modeller's last drag position, that is, where a
            // toolbox drag was dropped.
            return tvcModeller.DragPosition.X;
        }

        /// <summary>
        /// Get new Y position
        /// </summary>
        /// <returns></returns>
        public int GetNewElementPositionY()
        {
            return tvcModeller.DragPosition.Y;
        }

        /// <summary>
        /// Get selected element
        /// </summary>
        /// <returns></returns>
        public IList<Element> GetSelectedElement()
        {
            // Handles the case of exactly two selected nodes and nothing else: when every selected
            // shape is one of the two selected nodes. If an inertia was remembered as first
            // selected, it is returned first. Example: A and B selected, _firstSelectedInertia is
            // B, so the result is [B, A].
            if (tvcModeller.SelectedShapes.Count == tvcModeller.SelectedNodes.Count && tvcModeller.SelectedNodes.Count == 2)
            {
                var list = tvcModeller.SelectedNodes.Select(node => node.Data).ToList();
                if (_firstSelectedInertia != null)
                {
                    return new List<Element> { _firstSelectedInertia, list[0].Oid == _firstSelectedInertia.Oid ? list[1] : list[0] };
                }
                return list;
            }
            // In any other case the result lists nodes first, then links, then groups.
            var result = tvcModeller.SelectedNodes.Select(node => node.Data).ToList();
            result.AddRange(tvcModeller.SelectedLinks.Select(link => link.Data));
            result.AddRange(tvcModeller.SelectedGroups.Select(group => group.Data));
            return result;
        }


        #region Component control event

        private void DragDropAddElement<T>()
            where T : Element, new()
        {
            // DoDragDrop blocks until the drag ends. A drop onto the modeller reports Copy, and
            // the controller then adds the element with its drop option set.
            var dropEffect = this.tvcModeller.DoDragDrop(String.Empty, System.Windows.Forms.DragDropEffects.Copy);
            if (dropEffect != System.Windows.Forms.DragDropEffects.None)
            {
                _controller.AddElement<T>(true);
                return;
            }
            // With no drop, as on a plain click, elements are placed in a cascade. The first one
            // goes to the modeller's centre and each later one is offset by the increments.
            // Example: an 800×600 modeller gives (400, 300), then (400+_xIncrement,
            // 300+_yIncrement).
            if (_isFirstTimeAddElement)
            {
                // Check second time loaded control add position, avoid to blend links one by one.
                _xPosition = tvcModeller.Width / 2;
                _yPosition = tvcModeller.Height / 2;
                _isFirstTimeAddElement = false;
            }
            _controller.AddElement<T>(_xPosition, _yPosition);
            _xPosition += _xIncrement;
            _yPosition += _yIncrement;
        }

        private void btnSteamTurbine_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<SteamTurbine>();
        }

        private void btnGasTurbine_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<GasTurbine>();
        }

        private void btnGenerator_MouseDown(object sender,
            MouseEventArgs e)
        {
            DragDropAddElement<Generator>();
        }

        private void btnCentrifugalPump_MouseDown(object sender,
            MouseEventArgs e)
        {
            DragDropAddElement<CentrifugalPump>();
        }

        private void btnReciprocatingPump_MouseDown(object sender,
            MouseEventArgs e)
        {
            DragDropAddElement<PumpCylinder>();
        }


        private void btnEletricMotor_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<ElectricMotor>();
        }

        private void btnCylinder_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<Cylinder>();
        }

        private void btnLumpMass_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<Inertia>();
        }

        private void btnClutch_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<Clutch>();
        }

        private void btnVibrationDamper_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            DragDropAddElement<Damper>();
        }

        private void btnPropeller_MouseDown(object sender,
            System.Windows.Forms.MouseEventArgs eventArgs)
        {
            DragDropAddElement<Propeller>();
        }

        /// <summary>
        /// The grouping handlers call AddElement with no position, unlike the toolbox drag path.
        /// </summary>
        private void btnGroupToDieselEngine_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<DieselEngine>();
        }

        private void btnGroupToElasticCoupling_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<ElasticCoupling>();
        }

        private void btnGroupToClutch_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Clutch>();
        }

        private void btnGroupToGear_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Gear>();
        }

        private void btnGroupToDamper_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Damper>();
        }

        private void btnGroupToReciprocatingPump_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<ReciprocatingPump>();
        }

        private void btnUndo_Click(object sender,
            EventArgs e)
        {
            _controller.Undo();
        }

        private void btnRedo_Click(object sender,
            EventArgs e)
        {
            _controller.Redo();
        }

        private void btnShaft_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Stiffness>();
        }

        private void btnDamperStiffness_Click(object sender, EventArgs e)
        {
            _controller.AddElement<DamperStiffness>();
        }

        private void btnCrankthrow_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Crankthrow>();
        }

        private void btnCoupling_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Coupling>();
        }


        private void btnMesh_Click(object sender,
            EventArgs e)
        {
            _controller.AddElement<Mesh>();
        }

        private void btnUngroup_Click(object sender,
            EventArgs e)
        {
            var selectedNodeGroups =
                ViewHelper.GetModelElements<NodeGroup>(tvcModeller.SelectedGroups);
            // Only selected groups are passed to the controller; other selected shapes are
            // ignored.
            _controller.RemoveElements(selectedNodeGroups);
        }

        private void btnDelete_Click(object sender,
            EventArgs e)
        {
           DeleteObjects();
        }

        private void DeleteObjects()
        {
            var selectedShapes = ViewHelper.GetModelElements<Shape>(tvcModeller.SelectedShapes);

            // Setting the flag suppresses a diagram rebuild for each removed element. The single
            // RefreshModeller call after it then rebuilds once and updates the buttons.
            _suppressReferesh = true;
            _controller.RemoveElements(selectedShapes);
            _suppressReferesh = false;

            RefreshModeller(null, null);

            // Once the last element is deleted, old results no longer match any model, so they are
            // cleared and the result window is updated.
            if (tvcDataModel.Data.Elements.Count == 0)
            {
                ClearResult();
                UpdateResultWindow(true);
            }
        }

        private void btnNodeStyle_Click(object sender,
            EventArgs e)
        {
            // Node and link styles are each flipped on their own current value. Compact value
            // fonts apply only with the advanced node style on a diagram that has several
            // branches.
            NodeStyle nodeStyle = tvcModeller.StyleManager.NodeStyle == NodeStyle.Simple ?
                NodeStyle.Advanced : NodeStyle.Simple;
            LinkStyle linkStyle = tvcModeller.StyleManager.LinkStyle == LinkStyle.Simple ?
                LinkStyle.Advanced : LinkStyle.Simple;
            tvcModeller.StyleManager.NodeStyle = nodeStyle;
            tvcModeller.StyleManager.LinkStyle = linkStyle;
            tvcModeller.StyleManager.UseCompactValueFonts =
                nodeStyle == NodeStyle.Advanced && tvcModeller.HasMultipleBranches;
            // The button's checked state is toggled, not read back from the style manager.
            btnNodeStyle.Checked = !btnNodeStyle.Checked;
        }

        private void btnAlignHor_Click(object sender, EventArgs e)
        {
            _controller.AlignElementsHorizontal(
                ViewHelper.GetModelElements<Node>(tvcModeller.SelectedNodes));
        }

        private void btnAlignVer_Click(object sender, EventArgs e)
        {
            _controller.AlignElementsVertical(
                ViewHelper.GetModelElements<Node>(tvcModeller.SelectedNodes));
        }

        private void btnExportXml_Click(object sender, EventArgs e)
        {
            string fileName = "";
            var saveDialog = new SaveFileDialog()
            {
                Title = "Save calculation",
                DefaultExt = "xml",
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveDialog.FileName;
            }
            // The chosen path goes to SaveCalculationToFile. Unlike Save with a name, this leaves
            // the dirty flag as it was.
            _serializationController.SaveCalculationToFile(fileName);
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            string fileName = null;
            var openDialog = new OpenFileDialog()
            {
                Title = "Load calculation",
                DefaultExt = "xml",
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*"
            };
            openDialog.RestoreDirectory = true;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openDialog);
                fileName = openDialog.FileName;
            }

            // The data is cloned before and after the load. Both snapshots are registered with
            // undo/redo, so a load can be undone as one step.
            var oldData = _controller.Model.Data.Clone();

            _serializationController.LoadFromFile(fileName, false);

            var oldModel = _controller.Model;
            var newData = _controller.Model.Data.Clone();
            _controller.UndoRedoLoadFile(oldModel, oldData, newData);

            // Diagram refresh and result handling run only on a successful load. UpdateUI below
            // runs in every case, so the commands reflect whatever model is current.
            if (_serializationController.IsSuccessful)
            {
                // Selecting the first node gives the property grid an element to show right after
                // loading.
                if (tvcModeller.AllNodes.Count > 0)
                {
                    // Select the first node
                    tvcModeller.SelectShape(tvcModeller.AllNodes[0], true);
                }
                // clear the old ResultWindow
                ClearResultWindow();

                // rebuild the graphics model on current graphics model
                tvcModeller.Reset();
                // The result window is shown before the rebuild, so the refresh runs against the
                // newly created result views.
                ShowResultWindow();
                RefreshModeller(null, null);
            }

            UpdateUI();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The button is hidden at start-up. The loop adds 500 elements with refresh
            // suppressed, then rebuilds the diagram once.
            _suppressReferesh = true;

            for (var i = 0; i < 500; i++)
            {
                _controller.AddElement<GasTurbine>();
            }
            _suppressReferesh = false;
            this.RefreshModeller(null,
                new DataModelChangedEventArgs(new List<Element>()));
        }

        #endregion Component control event

        private void btnUnitSi_Click(object sender, EventArgs e)
        {
            // true selects SI units and false US units; UpdateUI reads the same flag back through
            // IsSiUnit to check the matching button.
            _controller.SetUnit(true);
        }

        private void btnUnitUs_Click(object sender, EventArgs e)
        {
            _controller.SetUnit(false);
        }

      
    }
}
