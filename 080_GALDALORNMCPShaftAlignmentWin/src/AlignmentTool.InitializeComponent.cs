/*
 * Builds the tool's toolbar, context menu and tabs, whose bearing, shaft and operating-condition
 * grids bind to the data model through binding sources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Alignment tool user control.
    /// </summary>
    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager, INmcpDataModel, IDontDispose
    {
        /// <summary>
        /// Layout is suspended and BeginInit is called on grids and binding sources first, so their
        /// settings take effect together at the closing EndInit and ResumeLayout calls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlignmentTool));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ctManipulateGeometry = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moveAftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.insertAfterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.measureStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.ctrlModelInfo = new GALDALOR.NMCP.ShaftAlignment.Win.ModelInfoCtrl();
            this.btnTest = new System.Windows.Forms.Button();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.btnClearModel = new System.Windows.Forms.ToolStripButton();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.exportToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToXMLfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDemo = new System.Windows.Forms.ToolStripDropDownButton();
            this.simpleModelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.gearedModelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.directCoupledModelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddShaft = new System.Windows.Forms.ToolStripButton();
            this.btnAddFlange = new System.Windows.Forms.ToolStripButton();
            this.btnAddSpacerringRing = new System.Windows.Forms.ToolStripButton();
            this.btnAddShrinkFit = new System.Windows.Forms.ToolStripButton();
            this.btnAddBearing = new System.Windows.Forms.ToolStripButton();
            this.btnBearingTiltAndOffset = new System.Windows.Forms.ToolStripButton();
            this.btnSlopeBearing = new System.Windows.Forms.ToolStripButton();
            this.propellerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.btnAddJoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUndo = new System.Windows.Forms.ToolStripButton();
            this.btnRedo = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteModelObject = new System.Windows.Forms.ToolStripButton();
            this.btnMoveShaftAft = new System.Windows.Forms.ToolStripButton();
            this.btnMoveShaftForward = new System.Windows.Forms.ToolStripButton();
            this.btnSplitShaft = new System.Windows.Forms.ToolStripButton();
            this.btnMergeShaft = new System.Windows.Forms.ToolStripButton();
            this.btnInsertShaftBefore = new System.Windows.Forms.ToolStripButton();
            this.btnImportExcel = new System.Windows.Forms.ToolStripDropDownButton();
            this.openTemplateFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteContentFromClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateToolStripMenuButton = new System.Windows.Forms.ToolStripButton();
            this.showPropellerMenuButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.selectAllBearingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllFlangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllJacksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyBearingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyShaftsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.everythingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectShaftsInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inAirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inWaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inOilToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnShowCoordinate = new System.Windows.Forms.ToolStripButton();
            this.btnRename = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnRenameShafts = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRenameBearings = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleViewToolStripMenuButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.materialsnsToolStripMenuButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.defaultMaterialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSetMeasurementRef = new System.Windows.Forms.ToolStripButton();
            this.CalculateSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.calculateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateWithoutRINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPrintFullReport = new System.Windows.Forms.ToolStripButton();
            this.btnToggleResultView = new System.Windows.Forms.ToolStripDropDownButton();
            this.chartAndTextHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartAndTextVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartAndChartHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textAndTextHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCrankshaft = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnExportCrankShaft = new System.Windows.Forms.ToolStripMenuItem();
            this.btnImportCrankShaft = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMatchOcSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.btnShowToolTip = new System.Windows.Forms.ToolStripButton();
            this.btnBearigRef = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnOffsetReferToBearingCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOffsetReferToShaftCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeometry = new System.Windows.Forms.TabPage();
            this.dgvBearings = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clearanceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamOuterDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.positionPreviousDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.indexBearingDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBearingDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionBearingDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.extensionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.positionBearingDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.extensionBearingDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.structuralStiffnessVerticalAftDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.structuralStiffnessHorizontalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.offsetBearingHorizontalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MultiPointSupport = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bearingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.shaftModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblBearing = new System.Windows.Forms.Label();
            this.dgvShafts = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.indexShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lengthShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamOuterAftShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamOuterFwdShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamInnerShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamInnerFwdShaftDataGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.massCalculatedShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeShaftDatagridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lengthDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.propellerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamInnerDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamOuterFwdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.oidStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.positionFwdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.positionDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.materialPropertiesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.indexDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diamOuterAftDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.massCalculatedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.elementsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.lblCountElements = new System.Windows.Forms.Label();
            this.lblCountBearings = new System.Windows.Forms.Label();
            this.tabOperatingCondition = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.btnAddCondition = new System.Windows.Forms.ToolStripButton();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.deleteSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnConditionUp = new System.Windows.Forms.ToolStripButton();
            this.btnConditionDown = new System.Windows.Forms.ToolStripButton();
            this.dgvOperatingCondition = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConditionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperationSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWhirlingVibrationOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumberOfFrequencies = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSubmersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmbientTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOmitBuoyancy = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colOmitBuoyancyInOil = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colWhirlingAndAxialAnalysis = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colShowCampbellDiagram = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OptimizeOffsets = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.operatingConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.labelOperatingCondition = new System.Windows.Forms.Label();
            this.tabOutput = new System.Windows.Forms.TabPage();
            this.btnViewLog = new System.Windows.Forms.Button();
            this.progressCtrl = new GALDALOR.NMCP.Common.Win.ProgressCtrl();
            this.tabScript = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.textBoxJavaScriptOutput = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.textBoxJavaScriptInput = new GALDALOR.NMCP.Common.Win.AutoCompletionTextBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnExecuteScript = new System.Windows.Forms.ToolStripButton();
            this.btnSaveScript = new System.Windows.Forms.ToolStripButton();
            this.btnLoadScript = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.btnCrankShaftExamples = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnMANExample = new System.Windows.Forms.ToolStripMenuItem();
            this.btnWartsilaExample = new System.Windows.Forms.ToolStripMenuItem();
            this.x35ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x40ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x52ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x62ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x72ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x82ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x92_6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x92_8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flex50_5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flex50_7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flex58ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabResults = new System.Windows.Forms.TabPage();
            this.splitContainerResultsVertical = new System.Windows.Forms.SplitContainer();
            this.splitContainerResultsHorizontal = new System.Windows.Forms.SplitContainer();
            this.colOptimizationPressureType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colOptimizationPressureMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOptimizationPressureMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOptimizationLoadMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOptimizationLoadMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOffsetBoundMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOffsetBoundMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBearingOnLine = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colOptimizationIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOptimizationDescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOptimizationPositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbMbmWarning = new System.Windows.Forms.Label();
            this.ColBearingAdjustableOffsetDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.adjustableOffsetDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.lbBearingAdjustOffset = new System.Windows.Forms.Label();
            this.ColomnMbmShaftIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMbmShaftDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.positionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.operatingConditionNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.explorerDataSet1 = new GALDALOR.BRIX.Explorer.ExplorerDataSet();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWhirlingStep = new System.Windows.Forms.ToolStripButton();
            this.ctManipulateGeometry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabGeometry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBearings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bearingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shaftModelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvShafts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elementsBindingSource)).BeginInit();
            this.tabOperatingCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperatingCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.operatingConditionBindingSource)).BeginInit();
            this.tabOutput.SuspendLayout();
            this.tabScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResultsVertical)).BeginInit();
            this.splitContainerResultsVertical.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResultsHorizontal)).BeginInit();
            this.splitContainerResultsHorizontal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerDataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // ctManipulateGeometry
            // 
            this.ctManipulateGeometry.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveAftToolStripMenuItem,
            this.moveForwardToolStripMenuItem,
            this.splitToolStripMenuItem,
            this.mergeToolStripMenuItem,
            this.toolStripMenuItem3,
            this.insertAfterToolStripMenuItem,
            this.toolStripMenuItem5,
            this.measureStartToolStripMenuItem,
            this.toolStripMenuItem4,
            this.deleteToolStripMenuItem});
            this.ctManipulateGeometry.Name = "ctManipulateGeometry";
            this.ctManipulateGeometry.Size = new System.Drawing.Size(235, 176);
            this.ctManipulateGeometry.Opening += new System.ComponentModel.CancelEventHandler(this.ctManipulateGeometry_Opening);
            // 
            // moveAftToolStripMenuItem
            // 
            this.moveAftToolStripMenuItem.Name = "moveAftToolStripMenuItem";
            this.moveAftToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.moveAftToolStripMenuItem.Text = "Move Aft";
            this.moveAftToolStripMenuItem.Click += new System.EventHandler(this.moveAftToolStripMenuItem_Click);
            // 
            // moveForwardToolStripMenuItem
            // 
            this.moveForwardToolStripMenuItem.Name = "moveForwardToolStripMenuItem";
            this.moveForwardToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.moveForwardToolStripMenuItem.Text = "Move Forward";
            this.moveForwardToolStripMenuItem.Click += new System.EventHandler(this.moveForwardToolStripMenuItem_Click);
            // 
            // splitToolStripMenuItem
            // 
            this.splitToolStripMenuItem.Name = "splitToolStripMenuItem";
            this.splitToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.splitToolStripMenuItem.Text = "Split Shaft";
            this.splitToolStripMenuItem.Click += new System.EventHandler(this.splitToolStripMenuItem_Click);
            // 
            // mergeToolStripMenuItem
            // 
            this.mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
            this.mergeToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.mergeToolStripMenuItem.Text = "Merge Shafts";
            this.mergeToolStripMenuItem.Click += new System.EventHandler(this.mergeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(231, 6);
            // 
            // insertAfterToolStripMenuItem
            // 
            this.insertAfterToolStripMenuItem.Name = "insertAfterToolStripMenuItem";
            this.insertAfterToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.insertAfterToolStripMenuItem.Text = "Insert new shaft aft of selected";
            this.insertAfterToolStripMenuItem.Click += new System.EventHandler(this.insertAfterToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(231, 6);
            // 
            // measureStartToolStripMenuItem
            // 
            this.measureStartToolStripMenuItem.Name = "measureStartToolStripMenuItem";
            this.measureStartToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.measureStartToolStripMenuItem.Text = "Set as Measure Reference";
            this.measureStartToolStripMenuItem.Click += new System.EventHandler(this.measureStartToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(231, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // timer
            // 
            this.timer.Interval = 10;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
            this.splitContainer1.Panel1.Controls.Add(this.btnTest);
            this.splitContainer1.Panel1.Controls.Add(this.mainToolStrip);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1073, 702);
            this.splitContainer1.SplitterDistance = 351;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 25);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.ctrlModelInfo);
            this.splitContainer4.Size = new System.Drawing.Size(1069, 322);
            this.splitContainer4.SplitterDistance = 839;
            this.splitContainer4.TabIndex = 4;
            // 
            // ctrlModelInfo
            // 
            this.ctrlModelInfo.BackColor = System.Drawing.Color.White;
            this.ctrlModelInfo.Location = new System.Drawing.Point(0, 2);
            this.ctrlModelInfo.Margin = new System.Windows.Forms.Padding(4);
            this.ctrlModelInfo.Name = "ctrlModelInfo";
            this.ctrlModelInfo.Size = new System.Drawing.Size(184, 48);
            this.ctrlModelInfo.TabIndex = 1;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(1015, 206);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClearModel,
            this.btnOpen,
            this.toolStripButton2,
            this.btnDemo,
            this.toolStripSeparator2,
            this.btnAddShaft,
            this.btnAddFlange,
            this.btnAddSpacerringRing,
            this.btnAddShrinkFit,
            this.btnAddBearing,
            this.btnBearingTiltAndOffset,
            this.btnSlopeBearing,
            this.propellerToolStripButton,
            this.btnAddJoint,
            this.toolStripSeparator5,
            this.btnUndo,
            this.btnRedo,
            this.btnDeleteModelObject,
            this.btnMoveShaftAft,
            this.btnMoveShaftForward,
            this.btnSplitShaft,
            this.btnMergeShaft,
            this.btnInsertShaftBefore,
            this.btnImportExcel,
            this.toolStripSeparator7,
            this.rotateToolStripMenuButton,
            this.showPropellerMenuButton,
            this.toolStripDropDownButton1,
            this.btnShowCoordinate,
            this.btnRename,
            this.toggleViewToolStripMenuButton,
            this.toolStripSeparator8,
            this.optionsToolStripButton,
            this.materialsnsToolStripMenuButton,
            this.btnSetMeasurementRef,
            this.CalculateSplitButton,
            this.btnPrintFullReport,
            this.btnToggleResultView,
            this.btnCrankshaft,
            this.toolStripSeparator12,
            this.btnShowToolTip,
            this.btnBearigRef,
            this.toolStripSeparator3,
            this.btnWhirlingStep});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(1069, 25);
            this.mainToolStrip.TabIndex = 3;
            this.mainToolStrip.Text = "toolStrip2";
            // 
            // btnClearModel
            // 
            this.btnClearModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClearModel.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources._new;
            this.btnClearModel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClearModel.Name = "btnClearModel";
            this.btnClearModel.Size = new System.Drawing.Size(23, 22);
            this.btnClearModel.Text = "Clear all";
            this.btnClearModel.ToolTipText = "New";
            this.btnClearModel.Click += new System.EventHandler(this.btnClearModel_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpen.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.load;
            this.btnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(23, 22);
            this.btnOpen.Text = "Open calculation";
            this.btnOpen.ToolTipText = "Open calculation";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToClipboardToolStripMenuItem,
            this.exportToXMLfileToolStripMenuItem});
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(29, 22);
            this.toolStripButton2.Text = "Export";
            this.toolStripButton2.ToolTipText = "Export graphic model to clipboard or metafile";
            // 
            // exportToClipboardToolStripMenuItem
            // 
            this.exportToClipboardToolStripMenuItem.Name = "exportToClipboardToolStripMenuItem";
            this.exportToClipboardToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.exportToClipboardToolStripMenuItem.Text = "Clipboard";
            this.exportToClipboardToolStripMenuItem.ToolTipText = "Export to clipboard";
            this.exportToClipboardToolStripMenuItem.Click += new System.EventHandler(this.exportToClipboardToolStripMenuItem_Click);
            // 
            // exportToXMLfileToolStripMenuItem
            // 
            this.exportToXMLfileToolStripMenuItem.Name = "exportToXMLfileToolStripMenuItem";
            this.exportToXMLfileToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.exportToXMLfileToolStripMenuItem.Text = "XML file";
            this.exportToXMLfileToolStripMenuItem.ToolTipText = "Export to XML file";
            this.exportToXMLfileToolStripMenuItem.Click += new System.EventHandler(this.exportToXMLfileToolStripMenuItem_Click);
            // 
            // btnDemo
            // 
            this.btnDemo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDemo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.simpleModelToolStripMenuItem1,
            this.gearedModelToolStripMenuItem1,
            this.directCoupledModelToolStripMenuItem1});
            this.btnDemo.Image = ((System.Drawing.Image)(resources.GetObject("btnDemo.Image")));
            this.btnDemo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDemo.Name = "btnDemo";
            this.btnDemo.Size = new System.Drawing.Size(29, 22);
            this.btnDemo.Text = "Demo";
            this.btnDemo.ToolTipText = "Show demo model";
            // 
            // simpleModelToolStripMenuItem1
            // 
            this.simpleModelToolStripMenuItem1.Name = "simpleModelToolStripMenuItem1";
            this.simpleModelToolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.simpleModelToolStripMenuItem1.Text = "Simple model";
            this.simpleModelToolStripMenuItem1.Click += new System.EventHandler(this.simpleModelToolStripMenuItem1_Click);
            // 
            // gearedModelToolStripMenuItem1
            // 
            this.gearedModelToolStripMenuItem1.Name = "gearedModelToolStripMenuItem1";
            this.gearedModelToolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.gearedModelToolStripMenuItem1.Text = "Geared model";
            this.gearedModelToolStripMenuItem1.Click += new System.EventHandler(this.gearedModelToolStripMenuItem1_Click);
            // 
            // directCoupledModelToolStripMenuItem1
            // 
            this.directCoupledModelToolStripMenuItem1.Name = "directCoupledModelToolStripMenuItem1";
            this.directCoupledModelToolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.directCoupledModelToolStripMenuItem1.Text = "Direct coupled model";
            this.directCoupledModelToolStripMenuItem1.Click += new System.EventHandler(this.directCoupledModelToolStripMenuItem1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnAddShaft
            // 
            this.btnAddShaft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddShaft.Image = ((System.Drawing.Image)(resources.GetObject("btnAddShaft.Image")));
            this.btnAddShaft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddShaft.Name = "btnAddShaft";
            this.btnAddShaft.Size = new System.Drawing.Size(23, 22);
            this.btnAddShaft.Text = "Insert shaft";
            this.btnAddShaft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddShaft_MouseDown);
            // 
            // btnAddFlange
            // 
            this.btnAddFlange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddFlange.Image = ((System.Drawing.Image)(resources.GetObject("btnAddFlange.Image")));
            this.btnAddFlange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddFlange.Name = "btnAddFlange";
            this.btnAddFlange.Size = new System.Drawing.Size(23, 22);
            this.btnAddFlange.Text = "Insert a pair of flanges";
            this.btnAddFlange.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddFlange_MouseDown);
            // 
            // btnAddSpacerringRing
            // 
            this.btnAddSpacerringRing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddSpacerringRing.Image = ((System.Drawing.Image)(resources.GetObject("btnAddSpacerringRing.Image")));
            this.btnAddSpacerringRing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddSpacerringRing.Name = "btnAddSpacerringRing";
            this.btnAddSpacerringRing.Size = new System.Drawing.Size(23, 22);
            this.btnAddSpacerringRing.Text = "Insert spacer ring";
            this.btnAddSpacerringRing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddSpacerringRing_MouseDown);
            // 
            // btnAddShrinkFit
            // 
            this.btnAddShrinkFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddShrinkFit.Image = ((System.Drawing.Image)(resources.GetObject("btnAddShrinkFit.Image")));
            this.btnAddShrinkFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddShrinkFit.Name = "btnAddShrinkFit";
            this.btnAddShrinkFit.Size = new System.Drawing.Size(23, 22);
            this.btnAddShrinkFit.Text = "Insert shrink fit";
            this.btnAddShrinkFit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddShrinkFit_MouseDown);
            // 
            // btnAddBearing
            // 
            this.btnAddBearing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddBearing.Image = ((System.Drawing.Image)(resources.GetObject("btnAddBearing.Image")));
            this.btnAddBearing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddBearing.Name = "btnAddBearing";
            this.btnAddBearing.Size = new System.Drawing.Size(23, 22);
            this.btnAddBearing.Text = "Insert bearing";
            this.btnAddBearing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddBearing_MouseDown);
            // 
            // btnBearingTiltAndOffset
            // 
            this.btnBearingTiltAndOffset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBearingTiltAndOffset.Image = ((System.Drawing.Image)(resources.GetObject("btnBearingTiltAndOffset.Image")));
            this.btnBearingTiltAndOffset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBearingTiltAndOffset.Name = "btnBearingTiltAndOffset";
            this.btnBearingTiltAndOffset.Size = new System.Drawing.Size(23, 22);
            this.btnBearingTiltAndOffset.Text = "toolStripButton1";
            this.btnBearingTiltAndOffset.ToolTipText = "Bearing tilt and offset";
            this.btnBearingTiltAndOffset.Click += new System.EventHandler(this.btnBearingTiltAndOffset_Click);
            // 
            // btnSlopeBearing
            // 
            this.btnSlopeBearing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSlopeBearing.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.BearingDoubleSlopeIcon;
            this.btnSlopeBearing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSlopeBearing.Name = "btnSlopeBearing";
            this.btnSlopeBearing.Size = new System.Drawing.Size(23, 22);
            this.btnSlopeBearing.Text = "toolStripButton1";
            this.btnSlopeBearing.ToolTipText = "Create single or double slope bearing";
            this.btnSlopeBearing.Click += new System.EventHandler(this.btnSlopeBearing_Click);
            // 
            // propellerToolStripButton
            // 
            this.propellerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.propellerToolStripButton.Enabled = false;
            this.propellerToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("propellerToolStripButton.Image")));
            this.propellerToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.propellerToolStripButton.Name = "propellerToolStripButton";
            this.propellerToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.propellerToolStripButton.Text = "Insert propeller";
            this.propellerToolStripButton.ToolTipText = "Insert propeller";
            this.propellerToolStripButton.Click += new System.EventHandler(this.propellerToolStripButton_Click);
            this.propellerToolStripButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.propellerToolStripButton_MouseDown);
            // 
            // btnAddJoint
            // 
            this.btnAddJoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddJoint.Image = ((System.Drawing.Image)(resources.GetObject("btnAddJoint.Image")));
            this.btnAddJoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddJoint.Name = "btnAddJoint";
            this.btnAddJoint.Size = new System.Drawing.Size(23, 22);
            this.btnAddJoint.Text = "Insert joint";
            this.btnAddJoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAddJoint_MouseDown);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // btnUndo
            // 
            this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
            this.btnUndo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(23, 22);
            this.btnUndo.Text = "Undo";
            this.btnUndo.ToolTipText = "Undo last action";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
            this.btnRedo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(23, 22);
            this.btnRedo.Text = "Redo";
            this.btnRedo.ToolTipText = "Redo last action";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // btnDeleteModelObject
            // 
            this.btnDeleteModelObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDeleteModelObject.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteModelObject.Image")));
            this.btnDeleteModelObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteModelObject.Name = "btnDeleteModelObject";
            this.btnDeleteModelObject.Size = new System.Drawing.Size(23, 22);
            this.btnDeleteModelObject.Text = "Delete";
            this.btnDeleteModelObject.ToolTipText = "Delete selection";
            this.btnDeleteModelObject.Click += new System.EventHandler(this.btnDeleteModelObject_Click);
            // 
            // btnMoveShaftAft
            // 
            this.btnMoveShaftAft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMoveShaftAft.Enabled = false;
            this.btnMoveShaftAft.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveShaftAft.Image")));
            this.btnMoveShaftAft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMoveShaftAft.Name = "btnMoveShaftAft";
            this.btnMoveShaftAft.Size = new System.Drawing.Size(23, 22);
            this.btnMoveShaftAft.Text = "Move shaft aft";
            this.btnMoveShaftAft.Click += new System.EventHandler(this.moveAftToolStripMenuItem_Click);
            // 
            // btnMoveShaftForward
            // 
            this.btnMoveShaftForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMoveShaftForward.Enabled = false;
            this.btnMoveShaftForward.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveShaftForward.Image")));
            this.btnMoveShaftForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMoveShaftForward.Name = "btnMoveShaftForward";
            this.btnMoveShaftForward.Size = new System.Drawing.Size(23, 22);
            this.btnMoveShaftForward.Text = "Move shaft forward";
            this.btnMoveShaftForward.Click += new System.EventHandler(this.moveForwardToolStripMenuItem_Click);
            // 
            // btnSplitShaft
            // 
            this.btnSplitShaft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSplitShaft.Enabled = false;
            this.btnSplitShaft.Image = ((System.Drawing.Image)(resources.GetObject("btnSplitShaft.Image")));
            this.btnSplitShaft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSplitShaft.Name = "btnSplitShaft";
            this.btnSplitShaft.Size = new System.Drawing.Size(23, 22);
            this.btnSplitShaft.Text = "Split shaft";
            this.btnSplitShaft.ToolTipText = "Split shaft in two elements";
            this.btnSplitShaft.Click += new System.EventHandler(this.splitToolStripMenuItem_Click);
            // 
            // btnMergeShaft
            // 
            this.btnMergeShaft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMergeShaft.Enabled = false;
            this.btnMergeShaft.Image = ((System.Drawing.Image)(resources.GetObject("btnMergeShaft.Image")));
            this.btnMergeShaft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMergeShaft.Name = "btnMergeShaft";
            this.btnMergeShaft.Size = new System.Drawing.Size(23, 22);
            this.btnMergeShaft.Text = "Merge shaft";
            this.btnMergeShaft.ToolTipText = "Merge selected shaft elements";
            this.btnMergeShaft.Click += new System.EventHandler(this.mergeToolStripMenuItem_Click);
            // 
            // btnInsertShaftBefore
            // 
            this.btnInsertShaftBefore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsertShaftBefore.Enabled = false;
            this.btnInsertShaftBefore.Image = ((System.Drawing.Image)(resources.GetObject("btnInsertShaftBefore.Image")));
            this.btnInsertShaftBefore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsertShaftBefore.Name = "btnInsertShaftBefore";
            this.btnInsertShaftBefore.Size = new System.Drawing.Size(23, 22);
            this.btnInsertShaftBefore.Text = "Insert shaft before";
            this.btnInsertShaftBefore.ToolTipText = "Insert new shaft aft of selected";
            this.btnInsertShaftBefore.Click += new System.EventHandler(this.insertAfterToolStripMenuItem_Click);
            // 
            // btnImportExcel
            // 
            this.btnImportExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImportExcel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openTemplateFileToolStripMenuItem,
            this.pasteContentFromClipboardToolStripMenuItem});
            this.btnImportExcel.Image = ((System.Drawing.Image)(resources.GetObject("btnImportExcel.Image")));
            this.btnImportExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImportExcel.Name = "btnImportExcel";
            this.btnImportExcel.Size = new System.Drawing.Size(29, 22);
            this.btnImportExcel.Text = "Import from Excel";
            // 
            // openTemplateFileToolStripMenuItem
            // 
            this.openTemplateFileToolStripMenuItem.Name = "openTemplateFileToolStripMenuItem";
            this.openTemplateFileToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.openTemplateFileToolStripMenuItem.Text = "Open template file";
            this.openTemplateFileToolStripMenuItem.Click += new System.EventHandler(this.btnOpenTemplateFile_Click);
            // 
            // pasteContentFromClipboardToolStripMenuItem
            // 
            this.pasteContentFromClipboardToolStripMenuItem.Name = "pasteContentFromClipboardToolStripMenuItem";
            this.pasteContentFromClipboardToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.pasteContentFromClipboardToolStripMenuItem.Text = "Paste content from clipboard";
            this.pasteContentFromClipboardToolStripMenuItem.Click += new System.EventHandler(this.btnPasteExcelContent_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // rotateToolStripMenuButton
            // 
            this.rotateToolStripMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rotateToolStripMenuButton.Enabled = false;
            this.rotateToolStripMenuButton.Image = ((System.Drawing.Image)(resources.GetObject("rotateToolStripMenuButton.Image")));
            this.rotateToolStripMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rotateToolStripMenuButton.Name = "rotateToolStripMenuButton";
            this.rotateToolStripMenuButton.Size = new System.Drawing.Size(23, 22);
            this.rotateToolStripMenuButton.Text = "Rotate";
            this.rotateToolStripMenuButton.ToolTipText = "Rotate propeller";
            this.rotateToolStripMenuButton.Click += new System.EventHandler(this.rotateToolStripMenuButton_Click);
            // 
            // showPropellerMenuButton
            // 
            this.showPropellerMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showPropellerMenuButton.Enabled = false;
            this.showPropellerMenuButton.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.Propeller_hide;
            this.showPropellerMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showPropellerMenuButton.Name = "showPropellerMenuButton";
            this.showPropellerMenuButton.Size = new System.Drawing.Size(23, 22);
            this.showPropellerMenuButton.Text = "Hide";
            this.showPropellerMenuButton.Click += new System.EventHandler(this.showPropellerMenuButton_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectShaftsInToolStripMenuItem,
            this.selectAllBearingsToolStripMenuItem,
            this.selectAllFlangesToolStripMenuItem,
            this.selectAllJacksToolStripMenuItem,
            this.selectFilterToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButton1.Text = "Selection";
            // 
            // selectAllBearingsToolStripMenuItem
            // 
            this.selectAllBearingsToolStripMenuItem.Name = "selectAllBearingsToolStripMenuItem";
            this.selectAllBearingsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.selectAllBearingsToolStripMenuItem.Text = "Select all bearings";
            this.selectAllBearingsToolStripMenuItem.Click += new System.EventHandler(this.selectAllBearingsToolStripMenuItem_Click);
            // 
            // selectAllFlangesToolStripMenuItem
            // 
            this.selectAllFlangesToolStripMenuItem.Name = "selectAllFlangesToolStripMenuItem";
            this.selectAllFlangesToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.selectAllFlangesToolStripMenuItem.Text = "Select all flanges";
            this.selectAllFlangesToolStripMenuItem.Click += new System.EventHandler(this.selectAllFlangesToolStripMenuItem_Click);
            // 
            // selectAllJacksToolStripMenuItem
            // 
            this.selectAllJacksToolStripMenuItem.Name = "selectAllJacksToolStripMenuItem";
            this.selectAllJacksToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.selectAllJacksToolStripMenuItem.Text = "Select all jacks";
            this.selectAllJacksToolStripMenuItem.Click += new System.EventHandler(this.selectAllJacksToolStripMenuItem_Click);
            // 
            // selectFilterToolStripMenuItem
            // 
            this.selectFilterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlyBearingsToolStripMenuItem,
            this.onlyShaftsToolStripMenuItem,
            this.everythingToolStripMenuItem});
            this.selectFilterToolStripMenuItem.Name = "selectFilterToolStripMenuItem";
            this.selectFilterToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.selectFilterToolStripMenuItem.Text = "Select filter";
            // 
            // onlyBearingsToolStripMenuItem
            // 
            this.onlyBearingsToolStripMenuItem.Name = "onlyBearingsToolStripMenuItem";
            this.onlyBearingsToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.onlyBearingsToolStripMenuItem.Text = "Only bearings";
            this.onlyBearingsToolStripMenuItem.Click += new System.EventHandler(this.onlyBearingsToolStripMenuItem_Click);
            // 
            // onlyShaftsToolStripMenuItem
            // 
            this.onlyShaftsToolStripMenuItem.Name = "onlyShaftsToolStripMenuItem";
            this.onlyShaftsToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.onlyShaftsToolStripMenuItem.Text = "Only shafts";
            this.onlyShaftsToolStripMenuItem.Click += new System.EventHandler(this.onlyShaftsToolStripMenuItem_Click);
            // 
            // everythingToolStripMenuItem
            // 
            this.everythingToolStripMenuItem.Checked = true;
            this.everythingToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.everythingToolStripMenuItem.Name = "everythingToolStripMenuItem";
            this.everythingToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.everythingToolStripMenuItem.Text = "Everything";
            this.everythingToolStripMenuItem.Click += new System.EventHandler(this.everythingToolStripMenuItem_Click);
            // 
            // selectShaftsInToolStripMenuItem
            // 
            this.selectShaftsInToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inAirToolStripMenuItem,
            this.inWaterToolStripMenuItem,
            this.inOilToolStripMenuItem});
            this.selectShaftsInToolStripMenuItem.Name = "selectShaftsInToolStripMenuItem";
            this.selectShaftsInToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.selectShaftsInToolStripMenuItem.Text = "Select shafts in...";
            // 
            // inAirToolStripMenuItem
            // 
            this.inAirToolStripMenuItem.Name = "inAirToolStripMenuItem";
            this.inAirToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.inAirToolStripMenuItem.Text = "In air";
            this.inAirToolStripMenuItem.Click += new System.EventHandler(this.inAirToolStripMenuItem_Click);
            // 
            // inWaterToolStripMenuItem
            // 
            this.inWaterToolStripMenuItem.Name = "inWaterToolStripMenuItem";
            this.inWaterToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.inWaterToolStripMenuItem.Text = "In water";
            this.inWaterToolStripMenuItem.Click += new System.EventHandler(this.inWaterToolStripMenuItem_Click);
            // 
            // inOilToolStripMenuItem
            // 
            this.inOilToolStripMenuItem.Name = "inOilToolStripMenuItem";
            this.inOilToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.inOilToolStripMenuItem.Text = "In oil";
            this.inOilToolStripMenuItem.Click += new System.EventHandler(this.inOilToolStripMenuItem_Click);
            // 
            // btnShowCoordinate
            // 
            this.btnShowCoordinate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShowCoordinate.Image = ((System.Drawing.Image)(resources.GetObject("btnShowCoordinate.Image")));
            this.btnShowCoordinate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowCoordinate.Name = "btnShowCoordinate";
            this.btnShowCoordinate.Size = new System.Drawing.Size(23, 22);
            this.btnShowCoordinate.Text = "Show coordinate";
            this.btnShowCoordinate.ToolTipText = "Show global coordinate system";
            this.btnShowCoordinate.Click += new System.EventHandler(this.btnShowCoordinate_Click);
            // 
            // btnRename
            // 
            this.btnRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRename.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRenameShafts,
            this.btnRenameBearings});
            this.btnRename.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.sort;
            this.btnRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(34, 24);
            this.btnRename.Text = "toolStripDropDownButton2";
            this.btnRename.ToolTipText = "Rename shaft elements or bearings";
            // 
            // btnRenameShafts
            // 
            this.btnRenameShafts.Name = "btnRenameShafts";
            this.btnRenameShafts.Size = new System.Drawing.Size(238, 26);
            this.btnRenameShafts.Text = "Rename shaft elements";
            this.btnRenameShafts.ToolTipText = "Rename the description and name of all shaft elements";
            this.btnRenameShafts.Click += new System.EventHandler(this.btnRenameShafts_Click);
            // 
            // btnRenameBearings
            // 
            this.btnRenameBearings.Name = "btnRenameBearings";
            this.btnRenameBearings.Size = new System.Drawing.Size(238, 26);
            this.btnRenameBearings.Text = "Rename bearings";
            this.btnRenameBearings.ToolTipText = "Rename the description and name of all bearings";
            this.btnRenameBearings.Click += new System.EventHandler(this.btnRenameBearings_Click);
            // 
            // toggleViewToolStripMenuButton
            // 
            this.toggleViewToolStripMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toggleViewToolStripMenuButton.Image = ((System.Drawing.Image)(resources.GetObject("toggleViewToolStripMenuButton.Image")));
            this.toggleViewToolStripMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toggleViewToolStripMenuButton.Name = "toggleViewToolStripMenuButton";
            this.toggleViewToolStripMenuButton.Size = new System.Drawing.Size(25, 22);
            this.toggleViewToolStripMenuButton.Text = "3D";
            this.toggleViewToolStripMenuButton.Click += new System.EventHandler(this.toggleViewToolStripMenuButton_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // optionsToolStripButton
            // 
            this.optionsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.optionsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("optionsToolStripButton.Image")));
            this.optionsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.optionsToolStripButton.Name = "optionsToolStripButton";
            this.optionsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.optionsToolStripButton.Text = "Options";
            this.optionsToolStripButton.ToolTipText = "Unit setting";
            this.optionsToolStripButton.Click += new System.EventHandler(this.optionsToolStripButton_Click);
            // 
            // materialsnsToolStripMenuButton
            // 
            this.materialsnsToolStripMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.materialsnsToolStripMenuButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultMaterialsToolStripMenuItem,
            this.toolStripMenuItem9,
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem});
            this.materialsnsToolStripMenuButton.Image = ((System.Drawing.Image)(resources.GetObject("materialsnsToolStripMenuButton.Image")));
            this.materialsnsToolStripMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.materialsnsToolStripMenuButton.Name = "materialsnsToolStripMenuButton";
            this.materialsnsToolStripMenuButton.Size = new System.Drawing.Size(29, 22);
            this.materialsnsToolStripMenuButton.Text = "Materials";
            this.materialsnsToolStripMenuButton.ToolTipText = "Specify material settings";
            // 
            // defaultMaterialsToolStripMenuItem
            // 
            this.defaultMaterialsToolStripMenuItem.Name = "defaultMaterialsToolStripMenuItem";
            this.defaultMaterialsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.defaultMaterialsToolStripMenuItem.Text = "Default Materials..";
            this.defaultMaterialsToolStripMenuItem.Click += new System.EventHandler(this.defaultMaterialsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(166, 6);
            // 
            // resetMaterialPropertiesForAllElementsToolStripMenuItem
            // 
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem.Name = "resetMaterialPropertiesForAllElementsToolStripMenuItem";
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem.Text = "Reset Material";
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem.ToolTipText = "Reset material (to default) for all elements in model";
            this.resetMaterialPropertiesForAllElementsToolStripMenuItem.Click += new System.EventHandler(this.resetMaterialPropertiesForAllElementsToolStripMenuItem_Click);
            // 
            // btnSetMeasurementRef
            // 
            this.btnSetMeasurementRef.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetMeasurementRef.Enabled = false;
            this.btnSetMeasurementRef.Image = ((System.Drawing.Image)(resources.GetObject("btnSetMeasurementRef.Image")));
            this.btnSetMeasurementRef.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetMeasurementRef.Name = "btnSetMeasurementRef";
            this.btnSetMeasurementRef.Size = new System.Drawing.Size(23, 22);
            this.btnSetMeasurementRef.Text = "Set measurement reference";
            this.btnSetMeasurementRef.Click += new System.EventHandler(this.measureStartToolStripMenuItem_Click);
            // 
            // CalculateSplitButton
            // 
            this.CalculateSplitButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.CalculateSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculateToolStripMenuItem,
            this.calculateWithoutRINToolStripMenuItem});
            this.CalculateSplitButton.Image = ((System.Drawing.Image)(resources.GetObject("CalculateSplitButton.Image")));
            this.CalculateSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CalculateSplitButton.Name = "CalculateSplitButton";
            this.CalculateSplitButton.Size = new System.Drawing.Size(88, 22);
            this.CalculateSplitButton.Text = "Calculate";
            this.CalculateSplitButton.ButtonClick += new System.EventHandler(this.CalculateSplitButton_ButtonClick);
            // 
            // calculateToolStripMenuItem
            // 
            this.calculateToolStripMenuItem.Name = "calculateToolStripMenuItem";
            this.calculateToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.calculateToolStripMenuItem.Text = "Calculate";
            this.calculateToolStripMenuItem.Click += new System.EventHandler(this.calculateToolStripMenuItem_Click);
            // 
            // calculateWithoutRINToolStripMenuItem
            // 
            this.calculateWithoutRINToolStripMenuItem.Name = "calculateWithoutRINToolStripMenuItem";
            this.calculateWithoutRINToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.calculateWithoutRINToolStripMenuItem.Text = "Calculate without RIN";
            this.calculateWithoutRINToolStripMenuItem.Click += new System.EventHandler(this.calculateWithoutRINToolStripMenuItem_Click);
            // 
            // btnPrintFullReport
            // 
            this.btnPrintFullReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnPrintFullReport.Image = ((System.Drawing.Image)(resources.GetObject("btnPrintFullReport.Image")));
            this.btnPrintFullReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrintFullReport.Name = "btnPrintFullReport";
            this.btnPrintFullReport.Size = new System.Drawing.Size(52, 22);
            this.btnPrintFullReport.Text = "Print";
            this.btnPrintFullReport.ToolTipText = "Print full report";
            this.btnPrintFullReport.Click += new System.EventHandler(this.btnPrintFullReport_Click);
            // 
            // btnToggleResultView
            // 
            this.btnToggleResultView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnToggleResultView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartAndTextHorizontalToolStripMenuItem,
            this.chartAndTextVerticalToolStripMenuItem,
            this.chartAndChartHorizontalToolStripMenuItem,
            this.textAndTextHorizontalToolStripMenuItem,
            this.onlyChartToolStripMenuItem,
            this.onlyTextToolStripMenuItem});
            this.btnToggleResultView.Image = ((System.Drawing.Image)(resources.GetObject("btnToggleResultView.Image")));
            this.btnToggleResultView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnToggleResultView.Name = "btnToggleResultView";
            this.btnToggleResultView.Size = new System.Drawing.Size(61, 22);
            this.btnToggleResultView.Text = "View";
            // 
            // chartAndTextHorizontalToolStripMenuItem
            // 
            this.chartAndTextHorizontalToolStripMenuItem.Name = "chartAndTextHorizontalToolStripMenuItem";
            this.chartAndTextHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndTextHorizontalToolStripMenuItem.Text = "Chart and text - Horizontal";
            this.chartAndTextHorizontalToolStripMenuItem.Click += new System.EventHandler(this.chartAndTextHorizontalToolStripMenuItem_Click);
            // 
            // chartAndTextVerticalToolStripMenuItem
            // 
            this.chartAndTextVerticalToolStripMenuItem.Name = "chartAndTextVerticalToolStripMenuItem";
            this.chartAndTextVerticalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndTextVerticalToolStripMenuItem.Text = "Chart and text - Vertical";
            this.chartAndTextVerticalToolStripMenuItem.Click += new System.EventHandler(this.chartAndTextVerticalToolStripMenuItem_Click);
            // 
            // chartAndChartHorizontalToolStripMenuItem
            // 
            this.chartAndChartHorizontalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("chartAndChartHorizontalToolStripMenuItem.Image")));
            this.chartAndChartHorizontalToolStripMenuItem.Name = "chartAndChartHorizontalToolStripMenuItem";
            this.chartAndChartHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndChartHorizontalToolStripMenuItem.Text = "Chart and chart - Horizontal";
            this.chartAndChartHorizontalToolStripMenuItem.Click += new System.EventHandler(this.chartAndChartHorizontalToolStripMenuItem_Click);
            // 
            // textAndTextHorizontalToolStripMenuItem
            // 
            this.textAndTextHorizontalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("textAndTextHorizontalToolStripMenuItem.Image")));
            this.textAndTextHorizontalToolStripMenuItem.Name = "textAndTextHorizontalToolStripMenuItem";
            this.textAndTextHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.textAndTextHorizontalToolStripMenuItem.Text = "Text and text - Horizontal";
            this.textAndTextHorizontalToolStripMenuItem.Click += new System.EventHandler(this.textAndTextHorizontalToolStripMenuItem_Click);
            // 
            // onlyChartToolStripMenuItem
            // 
            this.onlyChartToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlyChartToolStripMenuItem.Image")));
            this.onlyChartToolStripMenuItem.Name = "onlyChartToolStripMenuItem";
            this.onlyChartToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.onlyChartToolStripMenuItem.Text = "Only chart";
            this.onlyChartToolStripMenuItem.Click += new System.EventHandler(this.onlyChartToolStripMenuItem_Click);
            // 
            // onlyTextToolStripMenuItem
            // 
            this.onlyTextToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlyTextToolStripMenuItem.Image")));
            this.onlyTextToolStripMenuItem.Name = "onlyTextToolStripMenuItem";
            this.onlyTextToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.onlyTextToolStripMenuItem.Text = "Only text";
            this.onlyTextToolStripMenuItem.Click += new System.EventHandler(this.onlyTextToolStripMenuItem_Click);
            // 
            // btnCrankshaft
            // 
            this.btnCrankshaft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCrankshaft.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExportCrankShaft,
            this.btnImportCrankShaft,
            this.btnMatchOcSetting});
            this.btnCrankshaft.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.Diesel_engine_256;
            this.btnCrankshaft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCrankshaft.Name = "btnCrankshaft";
            this.btnCrankshaft.Size = new System.Drawing.Size(29, 22);
            this.btnCrankshaft.Text = "Export or import crankshaft model to engine library";
            // 
            // btnExportCrankShaft
            // 
            this.btnExportCrankShaft.Name = "btnExportCrankShaft";
            this.btnExportCrankShaft.Size = new System.Drawing.Size(261, 22);
            this.btnExportCrankShaft.Text = "Export crankshaft..";
            this.btnExportCrankShaft.Click += new System.EventHandler(this.btnExportCrankShaft_Click);
            // 
            // btnImportCrankShaft
            // 
            this.btnImportCrankShaft.Name = "btnImportCrankShaft";
            this.btnImportCrankShaft.Size = new System.Drawing.Size(261, 22);
            this.btnImportCrankShaft.Text = "Import crankshaft..";
            this.btnImportCrankShaft.Click += new System.EventHandler(this.btnImportCrankShaft_Click);
            // 
            // btnMatchOcSetting
            // 
            this.btnMatchOcSetting.Name = "btnMatchOcSetting";
            this.btnMatchOcSetting.Size = new System.Drawing.Size(261, 22);
            this.btnMatchOcSetting.Text = "Match operating condition setting..";
            this.btnMatchOcSetting.Click += new System.EventHandler(this.btnCrankshaftImportSetting_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // btnShowToolTip
            // 
            this.btnShowToolTip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShowToolTip.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.btnShowToolTip;
            this.btnShowToolTip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowToolTip.Name = "btnShowToolTip";
            this.btnShowToolTip.Size = new System.Drawing.Size(23, 22);
            this.btnShowToolTip.Text = "Show tool tip";
            this.btnShowToolTip.Click += new System.EventHandler(this.btnShowToolTip_Click);
            // 
            // btnBearigRef
            // 
            this.btnBearigRef.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBearigRef.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOffsetReferToBearingCenter,
            this.btnOffsetReferToShaftCenter});
            this.btnBearigRef.Image = ((System.Drawing.Image)(resources.GetObject("btnBearigRef.Image")));
            this.btnBearigRef.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBearigRef.Name = "btnBearigRef";
            this.btnBearigRef.Size = new System.Drawing.Size(34, 24);
            this.btnBearigRef.Text = "Set reference of bearing vertical offset ";
            // 
            // btnOffsetReferToBearingCenter
            // 
            this.btnOffsetReferToBearingCenter.Checked = true;
            this.btnOffsetReferToBearingCenter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnOffsetReferToBearingCenter.Name = "btnOffsetReferToBearingCenter";
            this.btnOffsetReferToBearingCenter.Size = new System.Drawing.Size(335, 26);
            this.btnOffsetReferToBearingCenter.Text = "Bearing vertical offset refers to bearing center";
            this.btnOffsetReferToBearingCenter.Click += new System.EventHandler(this.OffsetReferToBearingCenter_Click);
            // 
            // btnOffsetReferToShaftCenter
            // 
            this.btnOffsetReferToShaftCenter.Name = "btnOffsetReferToShaftCenter";
            this.btnOffsetReferToShaftCenter.Size = new System.Drawing.Size(335, 26);
            this.btnOffsetReferToShaftCenter.Text = "Bearing vertical offset refers to shaft center";
            this.btnOffsetReferToShaftCenter.Click += new System.EventHandler(this.OffsetReferToShaftCenter_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabGeometry);
            this.tabControl1.Controls.Add(this.tabOperatingCondition);
            this.tabControl1.Controls.Add(this.tabOutput);
            this.tabControl1.Controls.Add(this.tabScript);
            this.tabControl1.Controls.Add(this.tabResults);
            this.tabControl1.Location = new System.Drawing.Point(0, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1107, 334);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Resize += new System.EventHandler(this.tabControl1_Resize);
            // 
            // tabGeometry
            // 
            this.tabGeometry.BackColor = System.Drawing.Color.White;
            this.tabGeometry.Controls.Add(this.dgvBearings);
            this.tabGeometry.Controls.Add(this.lblBearing);
            this.tabGeometry.Controls.Add(this.dgvShafts);
            this.tabGeometry.Controls.Add(this.label1);
            this.tabGeometry.Controls.Add(this.lblCountElements);
            this.tabGeometry.Controls.Add(this.lblCountBearings);
            this.tabGeometry.Location = new System.Drawing.Point(4, 22);
            this.tabGeometry.Name = "tabGeometry";
            this.tabGeometry.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeometry.Size = new System.Drawing.Size(1099, 308);
            this.tabGeometry.TabIndex = 0;
            this.tabGeometry.Text = "Geometry data";
            this.tabGeometry.UseVisualStyleBackColor = true;
            // 
            // dgvBearings
            // 
            this.dgvBearings.AllowUserToAddRows = false;
            this.dgvBearings.AllowUserToDeleteRows = false;
            this.dgvBearings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvBearings.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBearings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvBearings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBearings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn,
            this.clearanceDataGridViewTextBoxColumn,
            this.diamOuterDataGridViewTextBoxColumn,
            this.positionPreviousDataGridViewTextBoxColumn,
            this.indexBearingDataGridViewTextBoxColumn,
            this.groupBearingDataGridViewTextBoxColumn,
            this.descriptionBearingDataGridViewTextBoxColumn,
            this.extensionDataGridViewTextBoxColumn,
            this.positionBearingDataGridViewTextBoxColumn,
            this.extensionBearingDataGridViewCheckBoxColumn,
            this.structuralStiffnessVerticalAftDataGridViewTextBoxColumn,
            this.structuralStiffnessHorizontalDataGridViewTextBoxColumn,
            this.offsetBearingHorizontalDataGridViewTextBoxColumn,
            this.MultiPointSupport});
            this.dgvBearings.DataSource = this.bearingsBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvBearings.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvBearings.Location = new System.Drawing.Point(496, 20);
            this.dgvBearings.MultiSelect = false;
            this.dgvBearings.Name = "dgvBearings";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBearings.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvBearings.RowTemplate.Height = 24;
            this.dgvBearings.Size = new System.Drawing.Size(435, 287);
            this.dgvBearings.TabIndex = 4;
            this.dgvBearings.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvBearings_CellFormatting);
            this.dgvBearings.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBearings_CellEnter);
            this.dgvBearings.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvBearings_DataBindingComplete);
            this.dgvBearings.SelectionChanged += new System.EventHandler(this.dgvBearings_SelectionChanged);
            this.dgvBearings.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvBearings_KeyUp);
            this.dgvBearings.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvBearings_MouseUp);
            // 
            // offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn
            // 
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.DataPropertyName = "OffsetVertical";
            dataGridViewCellStyle4.Format = "N3";
            dataGridViewCellStyle4.NullValue = null;
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.HeaderText = "Offset vertical";
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.Name = "offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn";
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.ToolTipText = "Vertical offset";
            this.offsetBearingVerticalAftEdgeDataGridViewTextBoxColumn.Width = 120;
            // 
            // clearanceDataGridViewTextBoxColumn
            // 
            this.clearanceDataGridViewTextBoxColumn.DataPropertyName = "Clearance";
            dataGridViewCellStyle6.Format = "N2";
            this.clearanceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.clearanceDataGridViewTextBoxColumn.HeaderText = "Clearance";
            this.clearanceDataGridViewTextBoxColumn.Name = "clearanceDataGridViewTextBoxColumn";
            this.clearanceDataGridViewTextBoxColumn.Width = 100;
            // 
            // diamOuterDataGridViewTextBoxColumn
            // 
            this.diamOuterDataGridViewTextBoxColumn.DataPropertyName = "DiamOuter";
            this.diamOuterDataGridViewTextBoxColumn.HeaderText = "DiamOuter";
            this.diamOuterDataGridViewTextBoxColumn.Name = "diamOuterDataGridViewTextBoxColumn";
            // 
            // positionPreviousDataGridViewTextBoxColumn
            // 
            this.positionPreviousDataGridViewTextBoxColumn.DataPropertyName = "PositionPrevious";
            this.positionPreviousDataGridViewTextBoxColumn.HeaderText = "PositionPrevious";
            this.positionPreviousDataGridViewTextBoxColumn.Name = "positionPreviousDataGridViewTextBoxColumn";
            // 
            // indexBearingDataGridViewTextBoxColumn
            // 
            this.indexBearingDataGridViewTextBoxColumn.DataPropertyName = "Index";
            this.indexBearingDataGridViewTextBoxColumn.HeaderText = "Index\n";
            this.indexBearingDataGridViewTextBoxColumn.Name = "indexBearingDataGridViewTextBoxColumn";
            this.indexBearingDataGridViewTextBoxColumn.ReadOnly = true;
            this.indexBearingDataGridViewTextBoxColumn.Width = 55;
            // 
            // groupBearingDataGridViewTextBoxColumn
            // 
            this.groupBearingDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.groupBearingDataGridViewTextBoxColumn.DataPropertyName = "Group";
            this.groupBearingDataGridViewTextBoxColumn.HeaderText = "Group\n";
            this.groupBearingDataGridViewTextBoxColumn.Name = "groupBearingDataGridViewTextBoxColumn";
            this.groupBearingDataGridViewTextBoxColumn.ReadOnly = true;
            this.groupBearingDataGridViewTextBoxColumn.Width = 61;
            // 
            // descriptionBearingDataGridViewTextBoxColumn
            // 
            this.descriptionBearingDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionBearingDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionBearingDataGridViewTextBoxColumn.HeaderText = "Description\n";
            this.descriptionBearingDataGridViewTextBoxColumn.MinimumWidth = 80;
            this.descriptionBearingDataGridViewTextBoxColumn.Name = "descriptionBearingDataGridViewTextBoxColumn";
            // 
            // extensionDataGridViewTextBoxColumn
            // 
            this.extensionDataGridViewTextBoxColumn.DataPropertyName = "Extension";
            this.extensionDataGridViewTextBoxColumn.HeaderText = "Extension";
            this.extensionDataGridViewTextBoxColumn.Name = "extensionDataGridViewTextBoxColumn";
            this.extensionDataGridViewTextBoxColumn.Width = 100;
            // 
            // positionBearingDataGridViewTextBoxColumn
            // 
            this.positionBearingDataGridViewTextBoxColumn.DataPropertyName = "Position";
            dataGridViewCellStyle7.Format = "N0";
            this.positionBearingDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.positionBearingDataGridViewTextBoxColumn.HeaderText = "Position";
            this.positionBearingDataGridViewTextBoxColumn.Name = "positionBearingDataGridViewTextBoxColumn";
            this.positionBearingDataGridViewTextBoxColumn.ReadOnly = true;
            this.positionBearingDataGridViewTextBoxColumn.Width = 100;
            // 
            // extensionBearingDataGridViewCheckBoxColumn
            // 
            this.extensionBearingDataGridViewCheckBoxColumn.DataPropertyName = "Extension";
            dataGridViewCellStyle9.Format = "N0";
            this.extensionBearingDataGridViewCheckBoxColumn.DefaultCellStyle = dataGridViewCellStyle9;
            this.extensionBearingDataGridViewCheckBoxColumn.HeaderText = "Extension";
            this.extensionBearingDataGridViewCheckBoxColumn.Name = "extensionBearingDataGridViewCheckBoxColumn";
            this.extensionBearingDataGridViewCheckBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.extensionBearingDataGridViewCheckBoxColumn.Width = 100;
            // 
            // structuralStiffnessVerticalAftDataGridViewTextBoxColumn
            // 
            this.structuralStiffnessVerticalAftDataGridViewTextBoxColumn.DataPropertyName = "StiffnessStructuralVertical";
            this.structuralStiffnessVerticalAftDataGridViewTextBoxColumn.HeaderText = "StiffnessStructuralVertical";
            this.structuralStiffnessVerticalAftDataGridViewTextBoxColumn.Name = "structuralStiffnessVerticalAftDataGridViewTextBoxColumn";
            // 
            // structuralStiffnessHorizontalDataGridViewTextBoxColumn
            // 
            this.structuralStiffnessHorizontalDataGridViewTextBoxColumn.DataPropertyName = "StiffnessStructuralHorizontal";
            this.structuralStiffnessHorizontalDataGridViewTextBoxColumn.HeaderText = "StiffnessStructuralHorizontal";
            this.structuralStiffnessHorizontalDataGridViewTextBoxColumn.Name = "structuralStiffnessHorizontalDataGridViewTextBoxColumn";
            // 
            // offsetBearingHorizontalDataGridViewTextBoxColumn
            // 
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.DataPropertyName = "OffsetHorizontal";
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.HeaderText = "Oh";
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.Name = "offsetBearingHorizontalDataGridViewTextBoxColumn";
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.ReadOnly = true;
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.ToolTipText = "Horizontal offset";
            this.offsetBearingHorizontalDataGridViewTextBoxColumn.Width = 46;
            // 
            // MultiPointSupport
            // 
            this.MultiPointSupport.DataPropertyName = "MultiPointSupport";
            this.MultiPointSupport.HeaderText = "Multiple support\n";
            this.MultiPointSupport.Name = "MultiPointSupport";
            // 
            // bearingsBindingSource
            // 
            this.bearingsBindingSource.DataMember = "Bearings";
            this.bearingsBindingSource.DataSource = this.shaftModelBindingSource;
            // 
            // shaftModelBindingSource
            // 
            this.shaftModelBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.DataModel);
            // 
            // lblBearing
            // 
            this.lblBearing.AutoSize = true;
            this.lblBearing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBearing.Location = new System.Drawing.Point(493, 4);
            this.lblBearing.Name = "lblBearing";
            this.lblBearing.Size = new System.Drawing.Size(60, 13);
            this.lblBearing.TabIndex = 3;
            this.lblBearing.Text = "Bearings:";
            // 
            // dgvShafts
            // 
            this.dgvShafts.AllowUserToAddRows = false;
            this.dgvShafts.AllowUserToDeleteRows = false;
            this.dgvShafts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvShafts.AutoGenerateColumns = false;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvShafts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dgvShafts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvShafts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.indexShaftDatagridColumn,
            this.descriptionShaftDatagridColumn,
            this.posShaftDatagridColumn,
            this.lengthShaftDatagridColumn,
            this.diamOuterAftShaftDatagridColumn,
            this.diamOuterFwdShaftDatagridColumn,
            this.diamInnerShaftDatagridColumn,
            this.diamInnerFwdShaftDataGridColumn,
            this.massCalculatedShaftDatagridColumn,
            this.typeShaftDatagridColumn,
            this.lengthDataGridViewTextBoxColumn,
            this.propellerDataGridViewTextBoxColumn,
            this.diamInnerDataGridViewTextBoxColumn1,
            this.diamOuterFwdDataGridViewTextBoxColumn,
            this.oidStringDataGridViewTextBoxColumn,
            this.positionFwdDataGridViewTextBoxColumn,
            this.positionDataGridViewTextBoxColumn1,
            this.materialPropertiesDataGridViewTextBoxColumn,
            this.indexDataGridViewTextBoxColumn1,
            this.diamOuterAftDataGridViewTextBoxColumn,
            this.massCalculatedDataGridViewTextBoxColumn});
            this.dgvShafts.DataSource = this.elementsBindingSource;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvShafts.DefaultCellStyle = dataGridViewCellStyle11;
            this.dgvShafts.Location = new System.Drawing.Point(6, 20);
            this.dgvShafts.MultiSelect = false;
            this.dgvShafts.Name = "dgvShafts";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvShafts.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.dgvShafts.RowTemplate.Height = 24;
            this.dgvShafts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvShafts.Size = new System.Drawing.Size(470, 287);
            this.dgvShafts.TabIndex = 0;
            this.dgvShafts.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvShafts_CellFormatting);
            this.dgvShafts.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvShafts_CellEnter);
            this.dgvShafts.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvShafts_DataBindingComplete);
            this.dgvShafts.SelectionChanged += new System.EventHandler(this.dgvShafts_SelectionChanged);
            this.dgvShafts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvShafts_KeyUp);
            this.dgvShafts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvShafts_MouseUp);
            // 
            // indexShaftDatagridColumn
            // 
            this.indexShaftDatagridColumn.DataPropertyName = "Index";
            this.indexShaftDatagridColumn.HeaderText = "Index\n";
            this.indexShaftDatagridColumn.Name = "indexShaftDatagridColumn";
            this.indexShaftDatagridColumn.ReadOnly = true;
            this.indexShaftDatagridColumn.Width = 55;
            // 
            // descriptionShaftDatagridColumn
            // 
            this.descriptionShaftDatagridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionShaftDatagridColumn.DataPropertyName = "Description";
            this.descriptionShaftDatagridColumn.HeaderText = "Description\n";
            this.descriptionShaftDatagridColumn.Name = "descriptionShaftDatagridColumn";
            this.descriptionShaftDatagridColumn.MinimumWidth = 90;
            // 
            // posShaftDatagridColumn
            // 
            this.posShaftDatagridColumn.DataPropertyName = "Position";
            dataGridViewCellStyle15.Format = "N0";
            dataGridViewCellStyle15.NullValue = null;
            this.posShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle15;
            this.posShaftDatagridColumn.HeaderText = "Pos";
            this.posShaftDatagridColumn.Name = "posShaftDatagridColumn";
            this.posShaftDatagridColumn.ReadOnly = true;
            this.posShaftDatagridColumn.Width = 85;
            // 
            // lengthShaftDatagridColumn
            // 
            this.lengthShaftDatagridColumn.DataPropertyName = "Length";
            dataGridViewCellStyle16.Format = "N0";
            this.lengthShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle16;
            this.lengthShaftDatagridColumn.HeaderText = "L";
            this.lengthShaftDatagridColumn.Name = "lengthShaftDatagridColumn";
            this.lengthShaftDatagridColumn.Width = 85;
            // 
            // diamOuterAftShaftDatagridColumn
            // 
            this.diamOuterAftShaftDatagridColumn.DataPropertyName = "DiameterOuterAft";
            dataGridViewCellStyle17.Format = "N0";
            this.diamOuterAftShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle17;
            this.diamOuterAftShaftDatagridColumn.HeaderText = "DoAft";
            this.diamOuterAftShaftDatagridColumn.Name = "diamOuterAftShaftDatagridColumn";
            this.diamOuterAftShaftDatagridColumn.Width = 85;
            // 
            // diamOuterFwdShaftDatagridColumn
            // 
            this.diamOuterFwdShaftDatagridColumn.DataPropertyName = "DiameterOuterFwd";
            dataGridViewCellStyle19.Format = "N0";
            this.diamOuterFwdShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle19;
            this.diamOuterFwdShaftDatagridColumn.HeaderText = "DoFwd";
            this.diamOuterFwdShaftDatagridColumn.Name = "diamOuterFwdShaftDatagridColumn";
            this.diamOuterFwdShaftDatagridColumn.Width = 85;
            // 
            // diamInnerShaftDatagridColumn
            // 
            this.diamInnerShaftDatagridColumn.DataPropertyName = "DiameterInner";
            dataGridViewCellStyle21.Format = "N0";
            this.diamInnerShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle21;
            this.diamInnerShaftDatagridColumn.HeaderText = "DiAft";
            this.diamInnerShaftDatagridColumn.Name = "diamInnerShaftDatagridColumn";
            this.diamInnerShaftDatagridColumn.Width = 85;
            // 
            // diamInnerFwdShaftDataGridColumn
            // 
            this.diamInnerFwdShaftDataGridColumn.DataPropertyName = "DiameterInnerFwd";
            dataGridViewCellStyle24.Format = "N0";
            this.diamInnerFwdShaftDataGridColumn.DefaultCellStyle = dataGridViewCellStyle24;
            this.diamInnerFwdShaftDataGridColumn.HeaderText = "DiFwd";
            this.diamInnerFwdShaftDataGridColumn.Name = "diamInnerFwdShaftDataGridColumn";
            this.diamInnerFwdShaftDataGridColumn.Width = 85;
            // 
            // massCalculatedShaftDatagridColumn
            // 
            this.massCalculatedShaftDatagridColumn.DataPropertyName = "MassCalculated";
            dataGridViewCellStyle23.Format = "N0";
            this.massCalculatedShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle23;
            this.massCalculatedShaftDatagridColumn.HeaderText = "Mass";
            this.massCalculatedShaftDatagridColumn.Width = 85;
            this.massCalculatedShaftDatagridColumn.Name = "massCalculatedShaftDatagridColumn";
            this.massCalculatedShaftDatagridColumn.ReadOnly = true;
            // 
            // typeShaftDatagridColumn
            // 
            this.typeShaftDatagridColumn.DataPropertyName = "Type";
            dataGridViewCellStyle22.Format = "N0";
            this.typeShaftDatagridColumn.DefaultCellStyle = dataGridViewCellStyle22;
            this.typeShaftDatagridColumn.HeaderText = "Type\n";
            this.typeShaftDatagridColumn.Width = 80;
            this.typeShaftDatagridColumn.Name = "typeShaftDatagridColumn";
            this.typeShaftDatagridColumn.ReadOnly = true;
            // 
            // lengthDataGridViewTextBoxColumn
            // 
            this.lengthDataGridViewTextBoxColumn.DataPropertyName = "Length";
            dataGridViewCellStyle13.Format = "N0";
            this.lengthDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle13;
            this.lengthDataGridViewTextBoxColumn.HeaderText = "Length";
            this.lengthDataGridViewTextBoxColumn.Name = "lengthDataGridViewTextBoxColumn";
            // 
            // propellerDataGridViewTextBoxColumn
            // 
            this.propellerDataGridViewTextBoxColumn.DataPropertyName = "Propeller";
            this.propellerDataGridViewTextBoxColumn.HeaderText = "Propeller\n";
            this.propellerDataGridViewTextBoxColumn.Name = "propellerDataGridViewTextBoxColumn";
            // 
            // diamInnerDataGridViewTextBoxColumn1
            // 
            this.diamInnerDataGridViewTextBoxColumn1.DataPropertyName = "DiameterInner";
            dataGridViewCellStyle14.Format = "N0";
            this.diamInnerDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle14;
            this.diamInnerDataGridViewTextBoxColumn1.HeaderText = "DiameterInner";
            this.diamInnerDataGridViewTextBoxColumn1.Name = "diamInnerDataGridViewTextBoxColumn1";
            // 
            // diamOuterFwdDataGridViewTextBoxColumn
            // 
            this.diamOuterFwdDataGridViewTextBoxColumn.DataPropertyName = "DiameterOuterFwd";
            dataGridViewCellStyle20.Format = "N0";
            this.diamOuterFwdDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle20;
            this.diamOuterFwdDataGridViewTextBoxColumn.HeaderText = "DiameterOuterFwd";
            this.diamOuterFwdDataGridViewTextBoxColumn.Name = "diamOuterFwdDataGridViewTextBoxColumn";
            // 
            // oidStringDataGridViewTextBoxColumn
            // 
            this.oidStringDataGridViewTextBoxColumn.DataPropertyName = "OidString";
            this.oidStringDataGridViewTextBoxColumn.HeaderText = "OidString\n";
            this.oidStringDataGridViewTextBoxColumn.Name = "oidStringDataGridViewTextBoxColumn";
            this.oidStringDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // positionFwdDataGridViewTextBoxColumn
            // 
            this.positionFwdDataGridViewTextBoxColumn.DataPropertyName = "PositionFwd";
            this.positionFwdDataGridViewTextBoxColumn.HeaderText = "PositionFwd";
            this.positionFwdDataGridViewTextBoxColumn.Name = "positionFwdDataGridViewTextBoxColumn";
            this.positionFwdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // positionDataGridViewTextBoxColumn1
            // 
            this.positionDataGridViewTextBoxColumn1.DataPropertyName = "Position";
            dataGridViewCellStyle18.Format = "N0";
            this.positionDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle18;
            this.positionDataGridViewTextBoxColumn1.HeaderText = "Position";
            this.positionDataGridViewTextBoxColumn1.Name = "positionDataGridViewTextBoxColumn1";
            this.positionDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // materialPropertiesDataGridViewTextBoxColumn
            // 
            this.materialPropertiesDataGridViewTextBoxColumn.DataPropertyName = "MaterialProperties";
            this.materialPropertiesDataGridViewTextBoxColumn.HeaderText = "MaterialProperties\n";
            this.materialPropertiesDataGridViewTextBoxColumn.Name = "materialPropertiesDataGridViewTextBoxColumn";
            // 
            // indexDataGridViewTextBoxColumn1
            // 
            this.indexDataGridViewTextBoxColumn1.DataPropertyName = "Index";
            this.indexDataGridViewTextBoxColumn1.HeaderText = "Index\n";
            this.indexDataGridViewTextBoxColumn1.Name = "indexDataGridViewTextBoxColumn1";
            this.indexDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // diamOuterAftDataGridViewTextBoxColumn
            // 
            this.diamOuterAftDataGridViewTextBoxColumn.DataPropertyName = "DiameterOuterAft";
            dataGridViewCellStyle25.Format = "N0";
            this.diamOuterAftDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle25;
            this.diamOuterAftDataGridViewTextBoxColumn.HeaderText = "DiameterOuterAft";
            this.diamOuterAftDataGridViewTextBoxColumn.Name = "diamOuterAftDataGridViewTextBoxColumn";
            // 
            // massCalculatedDataGridViewTextBoxColumn
            // 
            this.massCalculatedDataGridViewTextBoxColumn.DataPropertyName = "DiameterOuterAft";
            dataGridViewCellStyle26.Format = "N0";
            this.massCalculatedDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle26;
            this.massCalculatedDataGridViewTextBoxColumn.HeaderText = "MassCalculated";
            this.massCalculatedDataGridViewTextBoxColumn.Name = "massCalculatedDataGridViewTextBoxColumn";
            // 
            // elementsBindingSource
            // 
            this.elementsBindingSource.DataMember = "Elements";
            this.elementsBindingSource.DataSource = this.shaftModelBindingSource;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Shaft elements:";
            // 
            // lblCountElements
            // 
            this.lblCountElements.AutoSize = true;
            this.lblCountElements.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.shaftModelBindingSource, "CountElements", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.lblCountElements.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountElements.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblCountElements.Location = new System.Drawing.Point(104, 4);
            this.lblCountElements.Name = "lblCountElements";
            this.lblCountElements.Size = new System.Drawing.Size(91, 13);
            this.lblCountElements.TabIndex = 5;
            this.lblCountElements.Text = "<count shafts>";
            // 
            // lblCountBearings
            // 
            this.lblCountBearings.AutoSize = true;
            this.lblCountBearings.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.shaftModelBindingSource, "CountBearings", true));
            this.lblCountBearings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountBearings.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblCountBearings.Location = new System.Drawing.Point(559, 4);
            this.lblCountBearings.Name = "lblCountBearings";
            this.lblCountBearings.Size = new System.Drawing.Size(105, 13);
            this.lblCountBearings.TabIndex = 6;
            this.lblCountBearings.Text = "<count bearings>";
            // 
            // tabOperatingCondition
            // 
            this.tabOperatingCondition.BackColor = System.Drawing.Color.White;
            this.tabOperatingCondition.Controls.Add(this.splitContainer3);
            this.tabOperatingCondition.Controls.Add(this.labelOperatingCondition);
            this.tabOperatingCondition.Location = new System.Drawing.Point(4, 22);
            this.tabOperatingCondition.Name = "tabOperatingCondition";
            this.tabOperatingCondition.Padding = new System.Windows.Forms.Padding(3);
            this.tabOperatingCondition.Size = new System.Drawing.Size(1099, 308);
            this.tabOperatingCondition.TabIndex = 5;
            this.tabOperatingCondition.Text = "Operating Condition";
            this.tabOperatingCondition.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.toolStrip3);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dgvOperatingCondition);
            this.splitContainer3.Size = new System.Drawing.Size(1093, 302);
            this.splitContainer3.SplitterDistance = 25;
            this.splitContainer3.TabIndex = 11;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddCondition,
            this.btnCopy,
            this.toolStripSplitButton1,
            this.toolStripSeparator1,
            this.btnConditionUp,
            this.btnConditionDown});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(1093, 25);
            this.toolStrip3.TabIndex = 11;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAddCondition.Image = ((System.Drawing.Image)(resources.GetObject("btnAddCondition.Image")));
            this.btnAddCondition.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(33, 22);
            this.btnAddCondition.Text = "Add";
            this.btnAddCondition.ToolTipText = "Add new operating condition";
            this.btnAddCondition.Click += new System.EventHandler(this.btnAddCondition_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(39, 22);
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedToolStripMenuItem,
            this.deleteAllToolStripMenuItem});
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(53, 22);
            this.toolStripSplitButton1.Text = "Delete";
            // 
            // deleteSelectedToolStripMenuItem
            // 
            this.deleteSelectedToolStripMenuItem.Name = "deleteSelectedToolStripMenuItem";
            this.deleteSelectedToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.deleteSelectedToolStripMenuItem.Text = "Selected";
            this.deleteSelectedToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedToolStripMenuItem_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.deleteAllToolStripMenuItem.Text = "All";
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnConditionUp
            // 
            this.btnConditionUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnConditionUp.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.ArrowUp;
            this.btnConditionUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConditionUp.Name = "btnConditionUp";
            this.btnConditionUp.Size = new System.Drawing.Size(23, 22);
            this.btnConditionUp.Click += new System.EventHandler(this.btnConditionUp_Click);
            // 
            // btnConditionDown
            // 
            this.btnConditionDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnConditionDown.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.ArrowDown;
            this.btnConditionDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConditionDown.Name = "btnConditionDown";
            this.btnConditionDown.Size = new System.Drawing.Size(23, 22);
            this.btnConditionDown.Click += new System.EventHandler(this.btnConditionDown_Click);
            // 
            // dgvOperatingCondition
            // 
            this.dgvOperatingCondition.AllowUserToAddRows = false;
            this.dgvOperatingCondition.AllowUserToDeleteRows = false;
            this.dgvOperatingCondition.AllowUserToResizeRows = false;
            this.dgvOperatingCondition.AutoGenerateColumns = false;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOperatingCondition.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvOperatingCondition.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOperatingCondition.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colConditionName,
            this.colOperationSpeed,
            this.colWhirlingVibrationOrder,
            this.colNumberOfFrequencies,
            this.colSubmersion,
            this.colAmbientTemp,
            this.colOmitBuoyancy,
            this.colOmitBuoyancyInOil,
            this.colWhirlingAndAxialAnalysis,
            this.colShowCampbellDiagram,
            this.OptimizeOffsets,
            this.colActive});
            this.dgvOperatingCondition.DataSource = this.operatingConditionBindingSource;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvOperatingCondition.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvOperatingCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOperatingCondition.Location = new System.Drawing.Point(0, 0);
            this.dgvOperatingCondition.MultiSelect = false;
            this.dgvOperatingCondition.Name = "dgvOperatingCondition";
            dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle27.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle27.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle27.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle27.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle27.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOperatingCondition.RowHeadersDefaultCellStyle = dataGridViewCellStyle27;
            this.dgvOperatingCondition.RowTemplate.Height = 24;
            this.dgvOperatingCondition.Size = new System.Drawing.Size(1093, 273);
            this.dgvOperatingCondition.TabIndex = 8;
            this.dgvOperatingCondition.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOperatingCondition_CellContentClick);
            this.dgvOperatingCondition.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOperatingCondition_CellEndEdit);
            this.dgvOperatingCondition.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvOperatingCondition_CellValidating);
            this.dgvOperatingCondition.SelectionChanged += new System.EventHandler(this.dgvOperatingCondition_SelectionChanged);
            this.dgvOperatingCondition.Enter += new System.EventHandler(this.dgvOperatingCondition_Enter);
            // 
            // colNumber
            // 
            this.colNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colNumber.DataPropertyName = "Index";
            this.colNumber.HeaderText = "Id\n";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 41;
            // 
            // colConditionName
            // 
            this.colConditionName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colConditionName.DataPropertyName = "Name";
            this.colConditionName.HeaderText = "Condition Name\n";
            this.colConditionName.Name = "colConditionName";
            this.colConditionName.ToolTipText = "Specify condition name ";
            // 
            // colOperationSpeed
            // 
            this.colOperationSpeed.DataPropertyName = "OperationSpeed";
            this.colOperationSpeed.HeaderText = "Shaft Speed\n[rpm]";
            this.colOperationSpeed.Name = "colOperationSpeed";
            this.colOperationSpeed.ToolTipText = "Shaft rotational speed at specified condition";
            this.colOperationSpeed.Width = 120;
            // 
            // colWhirlingVibrationOrder
            // 
            this.colWhirlingVibrationOrder.DataPropertyName = "WhirlingVibrationOrder";
            this.colWhirlingVibrationOrder.HeaderText = "Excitation Order";
            this.colWhirlingVibrationOrder.Name = "colWhirlingVibrationOrder";
            this.colWhirlingVibrationOrder.ToolTipText = "Used to specify mass excitation order (order 1) or propeller excitation order (or" +
    "der 4 if four propeller blades etc.)";
            this.colWhirlingVibrationOrder.Width = 120;
            // 
            // colNumberOfFrequencies
            // 
            this.colNumberOfFrequencies.DataPropertyName = "NumberOfFrequencies";
            this.colNumberOfFrequencies.HeaderText = "Number of Frequencies";
            this.colNumberOfFrequencies.Name = "colNumberOfFrequencies";
            this.colNumberOfFrequencies.ToolTipText = "Specifies how many natural frequencies that shall be shown in the whirling result" +
    "s";
            this.colNumberOfFrequencies.Width = 120;
            // 
            // colSubmersion
            // 
            this.colSubmersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colSubmersion.DataPropertyName = "Submersion";
            this.colSubmersion.HeaderText = "Submersion\n";
            this.colSubmersion.Name = "colSubmersion";
            this.colSubmersion.Visible = false;
            // 
            // colAmbientTemp
            // 
            this.colAmbientTemp.DataPropertyName = "AmbientTemperature";
            this.colAmbientTemp.HeaderText = "Ambient Temp\n[degC]";
            this.colAmbientTemp.Name = "colAmbientTemp";
            this.colAmbientTemp.Visible = false;
            this.colAmbientTemp.Width = 120;
            // 
            // colOmitBuoyancy
            // 
            this.colOmitBuoyancy.DataPropertyName = "OmitBuoyancy";
            this.colOmitBuoyancy.HeaderText = "Omit Buoyancy In Water";
            this.colOmitBuoyancy.Name = "colOmitBuoyancy";
            this.colOmitBuoyancy.Width = 120;
            this.colOmitBuoyancy.ToolTipText = "Consider buoyancy in water correction or not.\n\nIf it is checked the buoyancy in" +
    " water correction setting on shaft element\nwill be neglected and all the shaft " +
    "elements will be considered as in air.";
            // 
            // colOmitBuoyancyInOil
            // 
            this.colOmitBuoyancyInOil.DataPropertyName = "OmitBuoyancyInOil";
            this.colOmitBuoyancyInOil.HeaderText = "Omit Buoyancy In Oil";
            this.colOmitBuoyancyInOil.Name = "colOmitBuoyancyInOil";
            this.colOmitBuoyancyInOil.Width = 120;
            this.colOmitBuoyancyInOil.ToolTipText = "Consider buoyancy in oil correction or not.\n\nIf it is checked the buoyancy in " +
    "oil correction setting on shaft element\nwill be neglected and all the shaft ele" +
    "ments will be considered as in air.";
            // 
            // colWhirlingAndAxialAnalysis
            // 
            this.colWhirlingAndAxialAnalysis.DataPropertyName = "WhirlingAndAxialAnalysis";
            this.colWhirlingAndAxialAnalysis.HeaderText = "Whirling/Axial\n";
            this.colWhirlingAndAxialAnalysis.Name = "colWhirlingAndAxialAnalysis";
            this.colWhirlingAndAxialAnalysis.ToolTipText = "Turn on/off whirling and axial calculation";
            this.colWhirlingAndAxialAnalysis.Width = 120;
            // 
            // colShowCampbellDiagram
            // 
            this.colShowCampbellDiagram.DataPropertyName = "showCampbellDiagram";
            this.colShowCampbellDiagram.HeaderText = "Show\nCampbell Diagram";
            this.colShowCampbellDiagram.Name = "colShowCampbellDiagram";
            this.colShowCampbellDiagram.ToolTipText = "Show Campbell Diagram or not";
            this.colShowCampbellDiagram.Width = 150;
            // 
            // OptimizeOffsets
            // 
            this.OptimizeOffsets.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.OptimizeOffsets.DataPropertyName = "OptimizeOffsets";
            this.OptimizeOffsets.HeaderText = "Optimization\n";
            this.OptimizeOffsets.Name = "OptimizeOffsets";
            this.OptimizeOffsets.ToolTipText = "Turn on/off optimization calculation";
            this.OptimizeOffsets.Width = 120;
            // 
            // colActive
            // 
            this.colActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colActive.DataPropertyName = "Active";
            this.colActive.HeaderText = "Active\n";
            this.colActive.Name = "colActive";
            this.colActive.Visible = false;
            // 
            // operatingConditionBindingSource
            // 
            this.operatingConditionBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.OperatingCondition);
            // 
            // labelOperatingCondition
            // 
            this.labelOperatingCondition.AutoSize = true;
            this.labelOperatingCondition.ForeColor = System.Drawing.Color.Red;
            this.labelOperatingCondition.Location = new System.Drawing.Point(6, 8);
            this.labelOperatingCondition.Name = "labelOperatingCondition";
            this.labelOperatingCondition.Size = new System.Drawing.Size(0, 13);
            this.labelOperatingCondition.TabIndex = 9;
            // 
            // tabOutput
            // 
            this.tabOutput.BackColor = System.Drawing.Color.White;
            this.tabOutput.Controls.Add(this.btnViewLog);
            this.tabOutput.Controls.Add(this.progressCtrl);
            this.tabOutput.Location = new System.Drawing.Point(4, 22);
            this.tabOutput.Name = "tabOutput";
            this.tabOutput.Padding = new System.Windows.Forms.Padding(3);
            this.tabOutput.Size = new System.Drawing.Size(1099, 308);
            this.tabOutput.TabIndex = 2;
            this.tabOutput.Text = "Output";
            this.tabOutput.UseVisualStyleBackColor = true;
            // 
            // btnViewLog
            // 
            this.btnViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewLog.Location = new System.Drawing.Point(987, 383);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new System.Drawing.Size(75, 23);
            this.btnViewLog.TabIndex = 1;
            this.btnViewLog.Text = "View log file";
            this.btnViewLog.UseVisualStyleBackColor = true;
            this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
            // 
            // progressCtrl
            // 
            this.progressCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressCtrl.Location = new System.Drawing.Point(3, 3);
            this.progressCtrl.Margin = new System.Windows.Forms.Padding(4);
            this.progressCtrl.Name = "progressCtrl";
            this.progressCtrl.Size = new System.Drawing.Size(1093, 302);
            this.progressCtrl.TabIndex = 0;
            // 
            // tabScript
            // 
            this.tabScript.BackColor = System.Drawing.Color.White;
            this.tabScript.Controls.Add(this.splitContainer2);
            this.tabScript.Location = new System.Drawing.Point(4, 22);
            this.tabScript.Name = "tabScript";
            this.tabScript.Padding = new System.Windows.Forms.Padding(3);
            this.tabScript.Size = new System.Drawing.Size(1099, 308);
            this.tabScript.TabIndex = 7;
            this.tabScript.Text = "Script";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.textBoxJavaScriptOutput);
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.textBoxJavaScriptInput);
            this.splitContainer2.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer2.Size = new System.Drawing.Size(1093, 302);
            this.splitContainer2.SplitterDistance = 483;
            this.splitContainer2.SplitterWidth = 3;
            this.splitContainer2.TabIndex = 0;
            // 
            // textBoxJavaScriptOutput
            // 
            this.textBoxJavaScriptOutput.BackColor = System.Drawing.Color.White;
            this.textBoxJavaScriptOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxJavaScriptOutput.Location = new System.Drawing.Point(0, 25);
            this.textBoxJavaScriptOutput.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxJavaScriptOutput.Multiline = true;
            this.textBoxJavaScriptOutput.Name = "textBoxJavaScriptOutput";
            this.textBoxJavaScriptOutput.ReadOnly = true;
            this.textBoxJavaScriptOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxJavaScriptOutput.Size = new System.Drawing.Size(483, 277);
            this.textBoxJavaScriptOutput.TabIndex = 1;
            this.textBoxJavaScriptOutput.TextChanged += new System.EventHandler(this.textBoxJavaScriptOutput_TextChanged);
            this.textBoxJavaScriptOutput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxJavaScriptOutput_KeyDown);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(483, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(77, 22);
            this.toolStripLabel1.Text = "Script journal";
            // 
            // textBoxJavaScriptInput
            // 
            this.textBoxJavaScriptInput.AcceptsTab = true;
            this.textBoxJavaScriptInput.AllowDrop = true;
            this.textBoxJavaScriptInput.AutoCompletionProvider = null;
            this.textBoxJavaScriptInput.BackColor = System.Drawing.Color.White;
            this.textBoxJavaScriptInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxJavaScriptInput.Location = new System.Drawing.Point(0, 25);
            this.textBoxJavaScriptInput.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxJavaScriptInput.Name = "textBoxJavaScriptInput";
            this.textBoxJavaScriptInput.Size = new System.Drawing.Size(607, 277);
            this.textBoxJavaScriptInput.StartMatchingIndex = -1;
            this.textBoxJavaScriptInput.TabIndex = 15;
            this.textBoxJavaScriptInput.Text = "";
            this.textBoxJavaScriptInput.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxJavaScriptInput_DragDrop);
            this.textBoxJavaScriptInput.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxJavaScriptInput_DragEnter);
            this.textBoxJavaScriptInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxJavaScriptInput_KeyDown);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExecuteScript,
            this.btnSaveScript,
            this.btnLoadScript,
            this.toolStripLabel2,
            this.btnCrankShaftExamples});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStrip2.Size = new System.Drawing.Size(607, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnExecuteScript
            // 
            this.btnExecuteScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExecuteScript.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.Run;
            this.btnExecuteScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExecuteScript.Name = "btnExecuteScript";
            this.btnExecuteScript.Size = new System.Drawing.Size(23, 22);
            this.btnExecuteScript.Text = "toolStripButton4";
            this.btnExecuteScript.ToolTipText = "Run script (F5)";
            this.btnExecuteScript.Click += new System.EventHandler(this.btnExecuteScript_Click);
            // 
            // btnSaveScript
            // 
            this.btnSaveScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveScript.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.save;
            this.btnSaveScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveScript.Name = "btnSaveScript";
            this.btnSaveScript.Size = new System.Drawing.Size(23, 22);
            this.btnSaveScript.Text = "toolStripButton1";
            this.btnSaveScript.ToolTipText = "Save script as...";
            this.btnSaveScript.Click += new System.EventHandler(this.btnSaveScript_Click);
            // 
            // btnLoadScript
            // 
            this.btnLoadScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLoadScript.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.load;
            this.btnLoadScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoadScript.Name = "btnLoadScript";
            this.btnLoadScript.Size = new System.Drawing.Size(23, 22);
            this.btnLoadScript.Text = "toolStripButton2";
            this.btnLoadScript.ToolTipText = "Load script";
            this.btnLoadScript.Click += new System.EventHandler(this.btnLoadScript_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(91, 22);
            this.toolStripLabel2.Text = "Script execution";
            // 
            // btnCrankShaftExamples
            // 
            this.btnCrankShaftExamples.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCrankShaftExamples.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMANExample,
            this.btnWartsilaExample});
            this.btnCrankShaftExamples.Image = global::GALDALOR.NMCP.ShaftAlignment.Win.Properties.Resources.Diesel_engine_256;
            this.btnCrankShaftExamples.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCrankShaftExamples.Name = "btnCrankShaftExamples";
            this.btnCrankShaftExamples.Size = new System.Drawing.Size(29, 22);
            this.btnCrankShaftExamples.Text = "Load simplified crankshaft example";
            // 
            // btnMANExample
            // 
            this.btnMANExample.Name = "btnMANExample";
            this.btnMANExample.Size = new System.Drawing.Size(155, 22);
            this.btnMANExample.Text = "MAN engine";
            this.btnMANExample.Click += new System.EventHandler(this.btnMANExample_Click);
            // 
            // btnWartsilaExample
            // 
            this.btnWartsilaExample.Name = "btnWartsilaExample";
            this.btnWartsilaExample.Size = new System.Drawing.Size(155, 22);
            this.btnWartsilaExample.Text = "Wartsila engine";
            this.btnWartsilaExample.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.x35ToolStripMenuItem,
            this.x40ToolStripMenuItem,
            this.x52ToolStripMenuItem,
            this.x62ToolStripMenuItem,
            this.x72ToolStripMenuItem,
            this.x82ToolStripMenuItem,
            this.x92_6ToolStripMenuItem,
            this.x92_8ToolStripMenuItem,
            this.flex50_5ToolStripMenuItem,
            this.flex50_7ToolStripMenuItem,
            this.flex58ToolStripMenuItem});
            // 
            // x35ToolStripMenuItem
            // 
            this.x35ToolStripMenuItem.Name = "typeX35";
            this.x35ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x35ToolStripMenuItem.Text = "X35 5-8";
            this.x35ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x40ToolStripMenuItem
            // 
            this.x40ToolStripMenuItem.Name = "typeX40";
            this.x40ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x40ToolStripMenuItem.Text = "X40 5-8";
            this.x40ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x52ToolStripMenuItem
            // 
            this.x52ToolStripMenuItem.Name = "typeX52";
            this.x52ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x52ToolStripMenuItem.Text = "X52 5-8";
            this.x52ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x62ToolStripMenuItem
            // 
            this.x62ToolStripMenuItem.Name = "typeX62";
            this.x62ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x62ToolStripMenuItem.Text = "X62 5-8";
            this.x62ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x72ToolStripMenuItem
            // 
            this.x72ToolStripMenuItem.Name = "typeX72";
            this.x72ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x72ToolStripMenuItem.Text = "X72 5-8";
            this.x72ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x82ToolStripMenuItem
            // 
            this.x82ToolStripMenuItem.Name = "typeX82";
            this.x82ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x82ToolStripMenuItem.Text = "X82 6-9";
            this.x82ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x92_6ToolStripMenuItem
            // 
            this.x92_6ToolStripMenuItem.Name = "typeX92_6-8";
            this.x92_6ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x92_6ToolStripMenuItem.Text = "X92 6-8";
            this.x92_6ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // x92_8ToolStripMenuItem
            // 
            this.x92_8ToolStripMenuItem.Name = "typeX92_8-12";
            this.x92_8ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.x92_8ToolStripMenuItem.Text = "X92 8-12";
            this.x92_8ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // flex50_5ToolStripMenuItem
            // 
            this.flex50_5ToolStripMenuItem.Name = "typeFlex50_5-6";
            this.flex50_5ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.flex50_5ToolStripMenuItem.Text = "RT-flex50 5-6";
            this.flex50_5ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // flex50_7ToolStripMenuItem
            // 
            this.flex50_7ToolStripMenuItem.Name = "typeFlex50_7-8";
            this.flex50_7ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.flex50_7ToolStripMenuItem.Text = "RT-flex50 7-8";
            this.flex50_7ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // flex58ToolStripMenuItem
            // 
            this.flex58ToolStripMenuItem.Name = "typeFlex58";
            this.flex58ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.flex58ToolStripMenuItem.Text = "RT-flex58 5-8";
            this.flex58ToolStripMenuItem.Click += new System.EventHandler(this.btnWartsilaExample_Click);
            // 
            // tabResults
            // 
            this.tabResults.BackColor = System.Drawing.Color.White;
            this.tabResults.Controls.Add(this.splitContainerResultsVertical);
            this.tabResults.Controls.Add(this.splitContainerResultsHorizontal);
            this.tabResults.Location = new System.Drawing.Point(4, 22);
            this.tabResults.Name = "tabResults";
            this.tabResults.Padding = new System.Windows.Forms.Padding(3);
            this.tabResults.Size = new System.Drawing.Size(1099, 308);
            this.tabResults.TabIndex = 3;
            this.tabResults.Text = "Results";
            this.tabResults.UseVisualStyleBackColor = true;
            // 
            // splitContainerResultsVertical
            // 
            this.splitContainerResultsVertical.Location = new System.Drawing.Point(254, 44);
            this.splitContainerResultsVertical.Name = "splitContainerResultsVertical";
            this.splitContainerResultsVertical.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerResultsVertical.Size = new System.Drawing.Size(150, 100);
            this.splitContainerResultsVertical.SplitterDistance = 48;
            this.splitContainerResultsVertical.TabIndex = 3;
            // 
            // splitContainerResultsHorizontal
            // 
            this.splitContainerResultsHorizontal.Location = new System.Drawing.Point(76, 44);
            this.splitContainerResultsHorizontal.Name = "splitContainerResultsHorizontal";
            this.splitContainerResultsHorizontal.Size = new System.Drawing.Size(150, 100);
            this.splitContainerResultsHorizontal.SplitterDistance = 69;
            this.splitContainerResultsHorizontal.TabIndex = 2;
            // 
            // colOptimizationPressureType
            // 
            this.colOptimizationPressureType.Name = "colOptimizationPressureType";
            // 
            // colOptimizationPressureMin
            // 
            this.colOptimizationPressureMin.Name = "colOptimizationPressureMin";
            // 
            // colOptimizationPressureMax
            // 
            this.colOptimizationPressureMax.Name = "colOptimizationPressureMax";
            // 
            // colOptimizationLoadMin
            // 
            this.colOptimizationLoadMin.Name = "colOptimizationLoadMin";
            // 
            // colOptimizationLoadMax
            // 
            this.colOptimizationLoadMax.Name = "colOptimizationLoadMax";
            // 
            // colOffsetBoundMin
            // 
            this.colOffsetBoundMin.Name = "colOffsetBoundMin";
            // 
            // colOffsetBoundMax
            // 
            this.colOffsetBoundMax.Name = "colOffsetBoundMax";
            // 
            // colBearingOnLine
            // 
            this.colBearingOnLine.Name = "colBearingOnLine";
            // 
            // colOptimizationIndex
            // 
            this.colOptimizationIndex.Name = "colOptimizationIndex";
            // 
            // colOptimizationDescriptionColumn
            // 
            this.colOptimizationDescriptionColumn.Name = "colOptimizationDescriptionColumn";
            // 
            // colOptimizationPositionColumn
            // 
            this.colOptimizationPositionColumn.Name = "colOptimizationPositionColumn";
            // 
            // lbMbmWarning
            // 
            this.lbMbmWarning.AutoSize = true;
            this.lbMbmWarning.ForeColor = System.Drawing.Color.Red;
            this.lbMbmWarning.Location = new System.Drawing.Point(207, 373);
            this.lbMbmWarning.Name = "lbMbmWarning";
            this.lbMbmWarning.Size = new System.Drawing.Size(0, 13);
            this.lbMbmWarning.TabIndex = 11;
            // 
            // ColBearingAdjustableOffsetDescription
            // 
            this.ColBearingAdjustableOffsetDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColBearingAdjustableOffsetDescription.DataPropertyName = "Description";
            this.ColBearingAdjustableOffsetDescription.HeaderText = "Bearing\n";
            this.ColBearingAdjustableOffsetDescription.Name = "ColBearingAdjustableOffsetDescription";
            this.ColBearingAdjustableOffsetDescription.ReadOnly = true;
            // 
            // adjustableOffsetDataGridViewCheckBoxColumn
            // 
            this.adjustableOffsetDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.adjustableOffsetDataGridViewCheckBoxColumn.DataPropertyName = "AdjustableOffset";
            this.adjustableOffsetDataGridViewCheckBoxColumn.HeaderText = "Adjustable Offset";
            this.adjustableOffsetDataGridViewCheckBoxColumn.Name = "adjustableOffsetDataGridViewCheckBoxColumn";
            this.adjustableOffsetDataGridViewCheckBoxColumn.Width = 120;
            // 
            // lbBearingAdjustOffset
            // 
            this.lbBearingAdjustOffset.AutoSize = true;
            this.lbBearingAdjustOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbBearingAdjustOffset.Location = new System.Drawing.Point(646, 3);
            this.lbBearingAdjustOffset.Name = "lbBearingAdjustOffset";
            this.lbBearingAdjustOffset.Size = new System.Drawing.Size(158, 13);
            this.lbBearingAdjustOffset.TabIndex = 9;
            this.lbBearingAdjustOffset.Text = "Bearings adjustable offset:";
            // 
            // ColomnMbmShaftIndex
            // 
            this.ColomnMbmShaftIndex.DataPropertyName = "Index";
            this.ColomnMbmShaftIndex.HeaderText = "Shaft Index\n";
            this.ColomnMbmShaftIndex.Name = "ColomnMbmShaftIndex";
            this.ColomnMbmShaftIndex.ReadOnly = true;
            this.ColomnMbmShaftIndex.Width = 90;
            // 
            // ColumnMbmShaftDescription
            // 
            this.ColumnMbmShaftDescription.DataPropertyName = "Description";
            this.ColumnMbmShaftDescription.HeaderText = "Description\n";
            this.ColumnMbmShaftDescription.Name = "ColumnMbmShaftDescription";
            this.ColumnMbmShaftDescription.ReadOnly = true;
            // 
            // positionDataGridViewTextBoxColumn
            // 
            this.positionDataGridViewTextBoxColumn.DataPropertyName = "Position";
            this.positionDataGridViewTextBoxColumn.HeaderText = "Position";
            this.positionDataGridViewTextBoxColumn.Name = "positionDataGridViewTextBoxColumn";
            this.positionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // operatingConditionNameDataGridViewTextBoxColumn
            // 
            this.operatingConditionNameDataGridViewTextBoxColumn.DataPropertyName = "OperatingConditionName";
            this.operatingConditionNameDataGridViewTextBoxColumn.HeaderText = "Operating Condition\n";
            this.operatingConditionNameDataGridViewTextBoxColumn.Name = "operatingConditionNameDataGridViewTextBoxColumn";
            this.operatingConditionNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.operatingConditionNameDataGridViewTextBoxColumn.Width = 150;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1099, 411);
            this.panel1.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "DataModel";
            this.dataGridViewTextBoxColumn2.HeaderText = "Nominal Pressure Max";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataModelBindingSource
            // 
            this.dataModelBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.DataModel);
            // 
            // explorerDataSet1
            // 
            this.explorerDataSet1.DataSetName = "ExplorerDataSet";
            this.explorerDataSet1.Locale = new System.Globalization.CultureInfo("nb-NO");
            this.explorerDataSet1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // btnWhirlingStep
            // 
            this.btnWhirlingStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnWhirlingStep.Image = ((System.Drawing.Image)(resources.GetObject("btnWhirlingStep.Image")));
            this.btnWhirlingStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnWhirlingStep.Name = "btnWhirlingStep";
            this.btnWhirlingStep.Size = new System.Drawing.Size(29, 28);
            this.btnWhirlingStep.Text = "Modify the frequency step size for whirling and axial free vibration calculation" +
    "";
            this.btnWhirlingStep.Click += new System.EventHandler(this.btnWhirlingStep_Click);
            // 
            // AlignmentTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(949, 702);
            this.Controls.Add(this.splitContainer1);
            this.Name = "AlignmentTool";
            this.Size = new System.Drawing.Size(1073, 702);
            this.ctManipulateGeometry.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabGeometry.ResumeLayout(false);
            this.tabGeometry.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBearings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bearingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shaftModelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvShafts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elementsBindingSource)).EndInit();
            this.tabOperatingCondition.ResumeLayout(false);
            this.tabOperatingCondition.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperatingCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.operatingConditionBindingSource)).EndInit();
            this.tabOutput.ResumeLayout(false);
            this.tabScript.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResultsVertical)).EndInit();
            this.splitContainerResultsVertical.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerResultsHorizontal)).EndInit();
            this.splitContainerResultsHorizontal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerDataSet1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
