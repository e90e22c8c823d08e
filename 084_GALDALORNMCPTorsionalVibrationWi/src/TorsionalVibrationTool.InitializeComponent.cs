/*
 * Builds the tool's interface: a main toolbar above a split pane that holds the modeller canvas
 * and a five-tab area below it, with toolbar, menu and grid events wired to the class's handlers.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using System;
using System.Windows.Forms;



namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
        /// <summary>
        /// Layout is suspended before any children are added and resumed at the end, so positioning
        /// runs once over the finished control tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorsionalVibrationTool));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnNew = new System.Windows.Forms.ToolStripButton();
            this.btnLoad = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnExportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExportClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCylinder = new System.Windows.Forms.ToolStripButton();
            this.btnElectricMotor = new System.Windows.Forms.ToolStripButton();
            this.btnGasTurbine = new System.Windows.Forms.ToolStripButton();
            this.btnSteamTurbine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.btnLumpMass = new System.Windows.Forms.ToolStripButton();
            this.btnMultipleLumpMass = new System.Windows.Forms.ToolStripButton();
            this.btnClutch = new System.Windows.Forms.ToolStripButton();
            this.btnVibrationDamper = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPropeller = new System.Windows.Forms.ToolStripButton();
            this.btnGenerator = new System.Windows.Forms.ToolStripButton();
            this.btnCentrifugalPump = new System.Windows.Forms.ToolStripButton();
            this.btnReciprocatingPumpCylinder = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.btnShaft = new System.Windows.Forms.ToolStripButton();
            this.btnCrankthrow = new System.Windows.Forms.ToolStripButton();
            this.btnCoupling = new System.Windows.Forms.ToolStripButton();
            this.btnMesh = new System.Windows.Forms.ToolStripButton();
            this.btnDamperStiffness = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnPasteModel = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPasteDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUndo = new System.Windows.Forms.ToolStripButton();
            this.btnRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWizard = new System.Windows.Forms.ToolStripButton();
            this.btnGroupDropdown = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnGroupToClutch = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGroupToGear = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGroupToDieselEngine = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGroupToElasticCoupling = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGroupToDamper = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGroupToReciprocatingPump = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUngroup = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAlignVertically = new System.Windows.Forms.ToolStripButton();
            this.btnAlignHorizontally = new System.Windows.Forms.ToolStripButton();
            this.btnDropdownSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnSort = new System.Windows.Forms.ToolStripMenuItem();
            this.btnReorder = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTest = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnErrorLogFile = new System.Windows.Forms.ToolStripButton();
            this.btnView = new System.Windows.Forms.ToolStripDropDownButton();
            this.chartAndTextHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartAndTextVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartAndChartHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textAndTextHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDataValidation = new System.Windows.Forms.ToolStripButton();
            this.btnNaturalFrequency = new System.Windows.Forms.ToolStripButton();
            this.btnNodeStyle = new System.Windows.Forms.ToolStripButton();
            this.dropdownBtnUnitSystem = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnUnitSi = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUnitUs = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTooltipOn = new System.Windows.Forms.ToolStripButton();
            this.btnStopCalculation = new System.Windows.Forms.ToolStripButton();
            this.btnCalculateTimeDomain = new System.Windows.Forms.ToolStripButton();
            this.btnCalculateSteadyState = new System.Windows.Forms.ToolStripButton();
            this.textBoxJavaScriptOutput = new System.Windows.Forms.TextBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.tvcModeller = new GALDALOR.NMCP.TorsionalVibration.Win.View.TorsionalVibrationModeller();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteModel = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.clearAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeMassesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitShaftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reverseShaftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.naturalFrequencyCheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageMassElasticData = new System.Windows.Forms.TabPage();
            this.massElasticDataControl = new System.Windows.Forms.Integration.ElementHost();
            this.tabPageOperatingModes = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.dgvOperatingModes = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.indexDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnEnginePower = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Enable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.operatingModeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnAddOperatingMode = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteOperatingMode = new System.Windows.Forms.ToolStripButton();
            this.tabPageResults = new System.Windows.Forms.TabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.tabPageScript = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.textBoxJavaScriptInput = new GALDALOR.NMCP.Common.Win.AutoCompletionTextBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnExecuteScript = new System.Windows.Forms.ToolStripButton();
            this.btnFind = new System.Windows.Forms.ToolStripButton();
            this.btnReplace = new System.Windows.Forms.ToolStripButton();
            this.btnGenerateScript = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnSaveScript = new System.Windows.Forms.ToolStripButton();
            this.btnManEngineTest = new System.Windows.Forms.ToolStripButton();
            this.btnLoadScript = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.logContainer = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.rtbProgressLog = new System.Windows.Forms.RichTextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnShowCrankAngleBasedResults = new System.Windows.Forms.ToolStripButton();
            this.toolStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageMassElasticData.SuspendLayout();
            this.tabPageOperatingModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperatingModes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.operatingModeBindingSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabPageResults.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.SuspendLayout();
            this.tabPageScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.logContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNew,
            this.btnLoad,
            this.btnExport,
            this.toolStripSeparator1,
            this.btnCylinder,
            this.btnElectricMotor,
            this.btnGasTurbine,
            this.btnSteamTurbine,
            this.toolStripSeparator9,
            this.btnLumpMass,
            this.btnMultipleLumpMass,
            this.btnClutch,
            this.btnVibrationDamper,
            this.toolStripSeparator8,
            this.btnPropeller,
            this.btnGenerator,
            this.btnCentrifugalPump,
            this.btnReciprocatingPumpCylinder,
            this.toolStripSeparator10,
            this.btnShaft,
            this.btnCrankthrow,
            this.btnCoupling,
            this.btnMesh,
            this.btnDamperStiffness,
            this.toolStripSeparator6,
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator2,
            this.btnUndo,
            this.btnRedo,
            this.toolStripSeparator3,
            this.btnWizard,
            this.btnGroupDropdown,
            this.btnUngroup,
            this.btnDelete,
            this.toolStripSeparator4,
            this.btnAlignVertically,
            this.btnAlignHorizontally,
            this.btnDropdownSort,
            this.btnTest,
            this.toolStripSeparator5,
            this.btnErrorLogFile,
            this.btnView,
            this.btnDataValidation,
            this.btnNaturalFrequency,
            this.btnNodeStyle,
            this.dropdownBtnUnitSystem,
            this.btnTooltipOn,
            this.btnStopCalculation,
            this.btnCalculateTimeDomain,
            this.btnCalculateSteadyState,
            this.btnShowCrankAngleBasedResults});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1490, 31);
            this.toolStripMain.TabIndex = 11;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // btnShowCrankAngleBasedResults
            // 
            this.btnShowCrankAngleBasedResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShowCrankAngleBasedResults.Image = ((System.Drawing.Image)(resources.GetObject("btnShowCrankAngleBasedResults.Image")));
            this.btnShowCrankAngleBasedResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowCrankAngleBasedResults.Name = "btnShowCrankAngleBasedResults";
            this.btnShowCrankAngleBasedResults.Size = new System.Drawing.Size(28, 28);
            this.btnShowCrankAngleBasedResults.Text = "Output the crank angle based results";
            this.btnShowCrankAngleBasedResults.Click += new System.EventHandler(this.btnShowCrankAngleBasedResults_Click);
            this.btnShowCrankAngleBasedResults.ToolTipText = "Output the crank angle based results";
            // 
            // btnNew
            // 
            this.btnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNew.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources._new;
            this.btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(28, 28);
            this.btnNew.Text = "New";
            this.btnNew.ToolTipText = "New";
            this.btnNew.Click += new System.EventHandler(this.clearAll_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLoad.Image = ((System.Drawing.Image)(resources.GetObject("btnLoad.Image")));
            this.btnLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(28, 28);
            this.btnLoad.Text = "Load model";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExportXml,
            this.btnExportClipboard});
            this.btnExport.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.export1;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(37, 28);
            this.btnExport.Text = "Export";
            // 
            // btnExportXml
            // 
            this.btnExportXml.Name = "btnExportXml";
            this.btnExportXml.Size = new System.Drawing.Size(126, 22);
            this.btnExportXml.Text = "XML file";
            this.btnExportXml.Click += new System.EventHandler(this.btnExportXml_Click);
            // 
            // btnExportClipboard
            // 
            this.btnExportClipboard.Name = "btnExportClipboard";
            this.btnExportClipboard.Size = new System.Drawing.Size(126, 22);
            this.btnExportClipboard.Text = "Clipboard";
            this.btnExportClipboard.Click += new System.EventHandler(this.btnExportClipboard_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // btnCylinder
            // 
            this.btnCylinder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCylinder.Image = ((System.Drawing.Image)(resources.GetObject("btnCylinder.Image")));
            this.btnCylinder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCylinder.Name = "btnCylinder";
            this.btnCylinder.Size = new System.Drawing.Size(28, 28);
            this.btnCylinder.Text = "Cylinder";
            // 
            // btnElectricMotor
            // 
            this.btnElectricMotor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnElectricMotor.Image = ((System.Drawing.Image)(resources.GetObject("btnElectricMotor.Image")));
            this.btnElectricMotor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnElectricMotor.Name = "btnElectricMotor";
            this.btnElectricMotor.Size = new System.Drawing.Size(28, 28);
            this.btnElectricMotor.Text = "Electric motor";
            // 
            // btnGasTurbine
            // 
            this.btnGasTurbine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGasTurbine.Image = ((System.Drawing.Image)(resources.GetObject("btnGasTurbine.Image")));
            this.btnGasTurbine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGasTurbine.Name = "btnGasTurbine";
            this.btnGasTurbine.Size = new System.Drawing.Size(28, 28);
            this.btnGasTurbine.Text = "Gas turbine";
            // 
            // btnSteamTurbine
            // 
            this.btnSteamTurbine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSteamTurbine.Image = ((System.Drawing.Image)(resources.GetObject("btnSteamTurbine.Image")));
            this.btnSteamTurbine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSteamTurbine.Name = "btnSteamTurbine";
            this.btnSteamTurbine.Size = new System.Drawing.Size(28, 28);
            this.btnSteamTurbine.Text = "Steam turbine";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 31);
            // 
            // btnLumpMass
            // 
            this.btnLumpMass.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLumpMass.Image = ((System.Drawing.Image)(resources.GetObject("btnLumpMass.Image")));
            this.btnLumpMass.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLumpMass.Name = "btnLumpMass";
            this.btnLumpMass.Size = new System.Drawing.Size(28, 28);
            this.btnLumpMass.Text = "Lump mass";
            // 
            // btnMultipleLumpMass
            // 
            this.btnMultipleLumpMass.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMultipleLumpMass.Image = ((System.Drawing.Image)(resources.GetObject("btnMultipleLumpMass.Image")));
            this.btnMultipleLumpMass.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMultipleLumpMass.Name = "btnMultipleLumpMass";
            this.btnMultipleLumpMass.Size = new System.Drawing.Size(28, 28);
            this.btnMultipleLumpMass.Text = "Multiple lump mass";
            // 
            // btnClutch
            // 
            this.btnClutch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClutch.Image = ((System.Drawing.Image)(resources.GetObject("btnClutch.Image")));
            this.btnClutch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClutch.Name = "btnClutch";
            this.btnClutch.Size = new System.Drawing.Size(28, 28);
            this.btnClutch.Text = "Clutch";
            this.btnClutch.Visible = false;
            // 
            // btnVibrationDamper
            // 
            this.btnVibrationDamper.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnVibrationDamper.Image = ((System.Drawing.Image)(resources.GetObject("btnVibrationDamper.Image")));
            this.btnVibrationDamper.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnVibrationDamper.Name = "btnVibrationDamper";
            this.btnVibrationDamper.Size = new System.Drawing.Size(28, 28);
            this.btnVibrationDamper.Text = "Vibration damper";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 31);
            // 
            // btnPropeller
            // 
            this.btnPropeller.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPropeller.Image = ((System.Drawing.Image)(resources.GetObject("btnPropeller.Image")));
            this.btnPropeller.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPropeller.Name = "btnPropeller";
            this.btnPropeller.Size = new System.Drawing.Size(28, 28);
            this.btnPropeller.Text = "Propeller";
            // 
            // btnGenerator
            // 
            this.btnGenerator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGenerator.Image = ((System.Drawing.Image)(resources.GetObject("btnGenerator.Image")));
            this.btnGenerator.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGenerator.Name = "btnGenerator";
            this.btnGenerator.Size = new System.Drawing.Size(28, 28);
            this.btnGenerator.Text = "Generator";
            // 
            // btnCentrifugalPump
            // 
            this.btnCentrifugalPump.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCentrifugalPump.Image = ((System.Drawing.Image)(resources.GetObject("btnCentrifugalPump")));
            this.btnCentrifugalPump.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCentrifugalPump.Name = "btnCentrifugalPump";
            this.btnCentrifugalPump.Size = new System.Drawing.Size(28, 28);
            this.btnCentrifugalPump.Text = "Centrifugal pump";
            // 
            // btnReciprocatingPumpCylinder
            // 
            this.btnReciprocatingPumpCylinder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnReciprocatingPumpCylinder.Image = ((System.Drawing.Image)(resources.GetObject("btnReciprocatingPumpCylinder")));
            this.btnReciprocatingPumpCylinder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReciprocatingPumpCylinder.Name = "btnReciprocatingPumpCylinder";
            this.btnReciprocatingPumpCylinder.Size = new System.Drawing.Size(28, 28);
            this.btnReciprocatingPumpCylinder.Text = "Reciprocating pump cylinder";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 31);
            // 
            // btnShaft
            // 
            this.btnShaft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShaft.Image = ((System.Drawing.Image)(resources.GetObject("btnShaft.Image")));
            this.btnShaft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShaft.Name = "btnShaft";
            this.btnShaft.Size = new System.Drawing.Size(28, 28);
            this.btnShaft.Text = "Shaft";
            this.btnShaft.ToolTipText = "Shaft stiffness";
            // 
            // btnCrankthrow
            // 
            this.btnCrankthrow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCrankthrow.Image = ((System.Drawing.Image)(resources.GetObject("btnCrankthrow.Image")));
            this.btnCrankthrow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCrankthrow.Name = "btnCrankthrow";
            this.btnCrankthrow.Size = new System.Drawing.Size(28, 28);
            this.btnCrankthrow.Text = "Crankthrow";
            this.btnCrankthrow.ToolTipText = "Crankthrow stiffness";
            // 
            // btnCoupling
            // 
            this.btnCoupling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCoupling.Image = ((System.Drawing.Image)(resources.GetObject("btnCoupling.Image")));
            this.btnCoupling.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCoupling.Name = "btnCoupling";
            this.btnCoupling.Size = new System.Drawing.Size(28, 28);
            this.btnCoupling.Text = "Coupling";
            this.btnCoupling.ToolTipText = "Coupling stiffness";
            // 
            // btnMesh
            // 
            this.btnMesh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMesh.Image = ((System.Drawing.Image)(resources.GetObject("btnMesh.Image")));
            this.btnMesh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMesh.Name = "btnMesh";
            this.btnMesh.Size = new System.Drawing.Size(28, 28);
            this.btnMesh.Text = "Mesh";
            this.btnMesh.ToolTipText = "Mesh stiffness";
            this.btnMesh.Click += new System.EventHandler(this.btnMesh_Click);
            // 
            // btnDamperStiffness
            // 
            this.btnDamperStiffness.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDamperStiffness.Image = ((System.Drawing.Image)(resources.GetObject("btnDamperStiffness.Image")));
            this.btnDamperStiffness.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDamperStiffness.Name = "btnDamperStiffness";
            this.btnDamperStiffness.Size = new System.Drawing.Size(28, 28);
            this.btnDamperStiffness.Text = "Damper stiffness";
            this.btnDamperStiffness.Click += new System.EventHandler(this.btnDamperStiffness_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 31);
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(28, 28);
            this.btnCopy.Text = "Copy selected components";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPasteModel,
            this.btnPasteDetail});
            this.btnPaste.Image = ((System.Drawing.Image)(resources.GetObject("btnPaste.Image")));
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(37, 28);
            this.btnPaste.Text = "Paste";
            // 
            // btnPasteModel
            // 
            this.btnPasteModel.Name = "btnPasteModel";
            this.btnPasteModel.Size = new System.Drawing.Size(218, 22);
            this.btnPasteModel.Text = "Paste model";
            this.btnPasteModel.Click += new System.EventHandler(this.btnPasteModel_Click);
            // 
            // btnPasteDetail
            // 
            this.btnPasteDetail.Name = "btnPasteDetail";
            this.btnPasteDetail.Size = new System.Drawing.Size(218, 22);
            this.btnPasteDetail.Text = "Paste model and properties";
            this.btnPasteDetail.Click += new System.EventHandler(this.btnPasteDetail_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // btnUndo
            // 
            this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
            this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(28, 28);
            this.btnUndo.Text = "Undo";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
            this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(28, 28);
            this.btnRedo.Text = "Redo";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // btnWizard
            // 
            this.btnWizard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnWizard.Image = ((System.Drawing.Image)(resources.GetObject("btnWizard.Image")));
            this.btnWizard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Size = new System.Drawing.Size(28, 28);
            this.btnWizard.Text = "Shaft wizard";
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // btnGroupDropdown
            // 
            this.btnGroupDropdown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGroupDropdown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnGroupToClutch,
            this.btnGroupToGear,
            this.btnGroupToDieselEngine,
            this.btnGroupToElasticCoupling,
            this.btnGroupToDamper,
            this.btnGroupToReciprocatingPump});
            this.btnGroupDropdown.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.group;
            this.btnGroupDropdown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGroupDropdown.Name = "btnGroupDropdown";
            this.btnGroupDropdown.Size = new System.Drawing.Size(37, 28);
            this.btnGroupDropdown.Text = "Group";
            // 
            // btnGroupToClutch
            // 
            this.btnGroupToClutch.Name = "btnGroupToClutch";
            this.btnGroupToClutch.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToClutch.Text = "Clutch";
            // 
            // btnGroupToGear
            // 
            this.btnGroupToGear.Name = "btnGroupToGear";
            this.btnGroupToGear.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToGear.Text = "Gear";
            // 
            // btnGroupToDieselEngine
            // 
            this.btnGroupToDieselEngine.Name = "btnGroupToDieselEngine";
            this.btnGroupToDieselEngine.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToDieselEngine.Text = "Diesel engine";
            // 
            // btnGroupToElasticCoupling
            // 
            this.btnGroupToElasticCoupling.Name = "btnGroupToElasticCoupling";
            this.btnGroupToElasticCoupling.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToElasticCoupling.Text = "Elastic coupling";
            // 
            // btnGroupToDamper
            // 
            this.btnGroupToDamper.Name = "btnGroupToDamper";
            this.btnGroupToDamper.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToDamper.Text = "Damper";
            this.btnGroupToDamper.ToolTipText = "Only two masses connected with damper stiffness can be grouped into a damper";
            this.btnGroupToDamper.Click += new System.EventHandler(this.btnGroupToDamper_Click);
            // 
            // btnGroupToReciprocatingPump
            // 
            this.btnGroupToReciprocatingPump.Name = "btnGroupToReciprocatingPump";
            this.btnGroupToReciprocatingPump.Size = new System.Drawing.Size(157, 22);
            this.btnGroupToReciprocatingPump.Text = "Reciprocating pump";
            this.btnGroupToReciprocatingPump.Click += new System.EventHandler(this.btnGroupToReciprocatingPump_Click);
            // 
            // btnUngroup
            // 
            this.btnUngroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUngroup.Image = ((System.Drawing.Image)(resources.GetObject("btnUngroup.Image")));
            this.btnUngroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUngroup.Name = "btnUngroup";
            this.btnUngroup.Size = new System.Drawing.Size(28, 28);
            this.btnUngroup.Text = "Ungroup";
            this.btnUngroup.Click += new System.EventHandler(this.btnUngroup_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(28, 28);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            // 
            // btnAlignVertically
            // 
            this.btnAlignVertically.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAlignVertically.Image = ((System.Drawing.Image)(resources.GetObject("btnAlignVertically.Image")));
            this.btnAlignVertically.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAlignVertically.Name = "btnAlignVertically";
            this.btnAlignVertically.Size = new System.Drawing.Size(28, 28);
            this.btnAlignVertically.Text = "Align vertically";
            this.btnAlignVertically.Click += new System.EventHandler(this.btnAlignHor_Click);
            // 
            // btnAlignHorizontally
            // 
            this.btnAlignHorizontally.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAlignHorizontally.Image = ((System.Drawing.Image)(resources.GetObject("btnAlignHorizontally.Image")));
            this.btnAlignHorizontally.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAlignHorizontally.Name = "btnAlignHorizontally";
            this.btnAlignHorizontally.Size = new System.Drawing.Size(28, 28);
            this.btnAlignHorizontally.Text = "Align horizontally";
            this.btnAlignHorizontally.Click += new System.EventHandler(this.btnAlignVer_Click);
            // 
            // btnDropdownSort
            // 
            this.btnDropdownSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDropdownSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSort,
            this.btnReorder});
            this.btnDropdownSort.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.sort;
            this.btnDropdownSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDropdownSort.Name = "btnDropdownSort";
            this.btnDropdownSort.Size = new System.Drawing.Size(37, 28);
            this.btnDropdownSort.Text = "Sort and reorder";
            // 
            // btnSort
            // 
            this.btnSort.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.sort;
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(115, 22);
            this.btnSort.Text = "Sort";
            this.btnSort.ToolTipText = "Sort the inertias by adjusting the inertia position according to the index.\r\nOnly" +
    " the selected inertias will be sorted.";
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // btnReorder
            // 
            this.btnReorder.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.sort;
            this.btnReorder.Name = "btnReorder";
            this.btnReorder.Size = new System.Drawing.Size(115, 22);
            this.btnReorder.Text = "Reorder";
            this.btnReorder.ToolTipText = "Reorder the inertias by adjusting index according to the inertia sequence.\r\nThe s" +
    "elected inertias will be reordered.\r\nIf no inertia is selected, all the inertias" +
    " in the current model will be reordered.";
            this.btnReorder.Click += new System.EventHandler(this.btnReorder_Click);
            // 
            // btnTest
            // 
            this.btnTest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTest.Image = ((System.Drawing.Image)(resources.GetObject("btnTest.Image")));
            this.btnTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(33, 28);
            this.btnTest.Text = "Test";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 31);
            // 
            // btnErrorLogFile
            // 
            this.btnErrorLogFile.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnErrorLogFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnErrorLogFile.Image = ((System.Drawing.Image)(resources.GetObject("btnErrorLogFile.Image")));
            this.btnErrorLogFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnErrorLogFile.Name = "btnErrorLogFile";
            this.btnErrorLogFile.Size = new System.Drawing.Size(28, 28);
            this.btnErrorLogFile.Text = "Explore logs";
            this.btnErrorLogFile.Click += new System.EventHandler(this.btnErrorLogFile_Click);
            // 
            // btnView
            // 
            this.btnView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartAndTextHorizontalToolStripMenuItem,
            this.chartAndTextVerticalToolStripMenuItem,
            this.chartAndChartHorizontalToolStripMenuItem,
            this.textAndTextHorizontalToolStripMenuItem,
            this.onlyChartToolStripMenuItem,
            this.onlyTextToolStripMenuItem});
            this.btnView.Image = ((System.Drawing.Image)(resources.GetObject("btnView.Image")));
            this.btnView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(37, 28);
            this.btnView.Text = "View";
            // 
            // chartAndTextHorizontalToolStripMenuItem
            // 
            this.chartAndTextHorizontalToolStripMenuItem.Name = "chartAndTextHorizontalToolStripMenuItem";
            this.chartAndTextHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndTextHorizontalToolStripMenuItem.Text = "Chart and text - Horizontal";
            this.chartAndTextHorizontalToolStripMenuItem.ToolTipText = "Chart and text - Horizontal";
            this.chartAndTextHorizontalToolStripMenuItem.Click += new System.EventHandler(this.chartAndTextHorizontalToolStripMenuItem_Click);
            // 
            // chartAndTextVerticalToolStripMenuItem
            // 
            this.chartAndTextVerticalToolStripMenuItem.Name = "chartAndTextVerticalToolStripMenuItem";
            this.chartAndTextVerticalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndTextVerticalToolStripMenuItem.Text = "Chart and text - Vertical";
            this.chartAndTextVerticalToolStripMenuItem.ToolTipText = "Chart and text - Vertical";
            this.chartAndTextVerticalToolStripMenuItem.Click += new System.EventHandler(this.chartAndTextVerticalToolStripMenuItem_Click);
            // 
            // chartAndChartHorizontalToolStripMenuItem
            // 
            this.chartAndChartHorizontalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("chartAndChartHorizontalToolStripMenuItem.Image")));
            this.chartAndChartHorizontalToolStripMenuItem.Name = "chartAndChartHorizontalToolStripMenuItem";
            this.chartAndChartHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.chartAndChartHorizontalToolStripMenuItem.Text = "Chart and chart - Horizontal";
            this.chartAndChartHorizontalToolStripMenuItem.ToolTipText = "Chart and chart - Horizontal";
            this.chartAndChartHorizontalToolStripMenuItem.Click += new System.EventHandler(this.chartAndChartHorizontalToolStripMenuItem_Click);
            // 
            // textAndTextHorizontalToolStripMenuItem
            // 
            this.textAndTextHorizontalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("textAndTextHorizontalToolStripMenuItem.Image")));
            this.textAndTextHorizontalToolStripMenuItem.Name = "textAndTextHorizontalToolStripMenuItem";
            this.textAndTextHorizontalToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.textAndTextHorizontalToolStripMenuItem.Text = "Text and text - Horizontal";
            this.textAndTextHorizontalToolStripMenuItem.ToolTipText = "Text and text - Horizontal";
            this.textAndTextHorizontalToolStripMenuItem.Click += new System.EventHandler(this.textAndTextHorizontalToolStripMenuItem_Click);
            // 
            // onlyChartToolStripMenuItem
            // 
            this.onlyChartToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlyChartToolStripMenuItem.Image")));
            this.onlyChartToolStripMenuItem.Name = "onlyChartToolStripMenuItem";
            this.onlyChartToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.onlyChartToolStripMenuItem.Text = "Only chart";
            this.onlyChartToolStripMenuItem.ToolTipText = "Only chart";
            this.onlyChartToolStripMenuItem.Click += new System.EventHandler(this.onlyChartToolStripMenuItem_Click);
            // 
            // onlyTextToolStripMenuItem
            // 
            this.onlyTextToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("onlyTextToolStripMenuItem.Image")));
            this.onlyTextToolStripMenuItem.Name = "onlyTextToolStripMenuItem";
            this.onlyTextToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.onlyTextToolStripMenuItem.Text = "Only text";
            this.onlyTextToolStripMenuItem.ToolTipText = "Only text";
            this.onlyTextToolStripMenuItem.Click += new System.EventHandler(this.onlyTextToolStripMenuItem_Click);
            // 
            // btnDataValidation
            // 
            this.btnDataValidation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataValidation.Image = ((System.Drawing.Image)(resources.GetObject("btnDataValidation.Image")));
            this.btnDataValidation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataValidation.Name = "btnDataValidation";
            this.btnDataValidation.Size = new System.Drawing.Size(28, 28);
            this.btnDataValidation.Text = "Data validation";
            this.btnDataValidation.Click += new System.EventHandler(this.btnDataValidation_Click);
            // 
            // btnNaturalFrequency
            // 
            this.btnNaturalFrequency.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNaturalFrequency.Image = ((System.Drawing.Image)(resources.GetObject("btnNaturalFrequency.Image")));
            this.btnNaturalFrequency.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNaturalFrequency.Name = "btnNaturalFrequency";
            this.btnNaturalFrequency.Size = new System.Drawing.Size(28, 28);
            this.btnNaturalFrequency.Text = "toolStripButton1";
            this.btnNaturalFrequency.ToolTipText = " Natural frequency check";
            this.btnNaturalFrequency.Click += new System.EventHandler(this.btnNaturalFrequency_Click);
            // 
            // btnNodeStyle
            // 
            this.btnNodeStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNodeStyle.Image = ((System.Drawing.Image)(resources.GetObject("btnNodeStyle.Image")));
            this.btnNodeStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNodeStyle.Name = "btnNodeStyle";
            this.btnNodeStyle.Size = new System.Drawing.Size(28, 28);
            this.btnNodeStyle.Text = "NS";
            this.btnNodeStyle.ToolTipText = "Toggle between simple and advanced node style";
            this.btnNodeStyle.Click += new System.EventHandler(this.btnNodeStyle_Click);
            // 
            // dropdownBtnUnitSystem
            // 
            this.dropdownBtnUnitSystem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.dropdownBtnUnitSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUnitSi,
            this.btnUnitUs});
            this.dropdownBtnUnitSystem.Image = ((System.Drawing.Image)(resources.GetObject("dropdownBtnUnitSystem.Image")));
            this.dropdownBtnUnitSystem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dropdownBtnUnitSystem.Name = "dropdownBtnUnitSystem";
            this.dropdownBtnUnitSystem.Size = new System.Drawing.Size(37, 28);
            this.dropdownBtnUnitSystem.Text = "US";
            this.dropdownBtnUnitSystem.ToolTipText = "Switch between SI and US customary unit systems";
            // 
            // btnUnitSi
            // 
            this.btnUnitSi.Name = "btnUnitSi";
            this.btnUnitSi.Size = new System.Drawing.Size(88, 22);
            this.btnUnitSi.Text = "SI";
            this.btnUnitSi.Click += new System.EventHandler(this.btnUnitSi_Click);
            // 
            // btnUnitUs
            // 
            this.btnUnitUs.Name = "btnUnitUs";
            this.btnUnitUs.Size = new System.Drawing.Size(88, 22);
            this.btnUnitUs.Text = "US";
            this.btnUnitUs.Click += new System.EventHandler(this.btnUnitUs_Click);
            // 
            // btnTooltipOn
            // 
            this.btnTooltipOn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTooltipOn.Image = ((System.Drawing.Image)(resources.GetObject("btnTooltipOn.Image")));
            this.btnTooltipOn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTooltipOn.Name = "btnTooltipOn";
            this.btnTooltipOn.Size = new System.Drawing.Size(28, 28);
            this.btnTooltipOn.Text = "Tooltip On/Off";
            this.btnTooltipOn.ToolTipText = "Toggle tooltip on/off";
            this.btnTooltipOn.Click += new System.EventHandler(this.btnTooltipOnOff_Click);
            // 
            // btnStopCalculation
            // 
            this.btnStopCalculation.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnStopCalculation.AutoToolTip = false;
            this.btnStopCalculation.Enabled = false;
            this.btnStopCalculation.Image = ((System.Drawing.Image)(resources.GetObject("btnCalculateTimeDomain.Image")));
            this.btnStopCalculation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStopCalculation.Name = "btnStopCalculation";
            this.btnStopCalculation.Size = new System.Drawing.Size(59, 28);
            this.btnStopCalculation.Text = "Stop";
            this.btnStopCalculation.ToolTipText = "Stop Calculation";
            this.btnStopCalculation.Click += new System.EventHandler(this.btnStopCalculation_Click);
            // 
            // btnCalculateTimeDomain
            // 
            this.btnCalculateTimeDomain.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnCalculateTimeDomain.AutoToolTip = false;
            this.btnCalculateTimeDomain.Image = ((System.Drawing.Image)(resources.GetObject("btnCalculateTimeDomain.Image")));
            this.btnCalculateTimeDomain.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCalculateTimeDomain.Name = "btnCalculateTimeDomain";
            this.btnCalculateTimeDomain.Size = new System.Drawing.Size(106, 28);
            this.btnCalculateTimeDomain.Text = "TD";
            this.btnCalculateTimeDomain.ToolTipText = "Calculates the model in time domain";
            this.btnCalculateTimeDomain.Click += new System.EventHandler(this.btnCalculateTimeDomain_Click);
            // 
            // btnCalculateSteadyState
            // 
            this.btnCalculateSteadyState.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnCalculateSteadyState.AutoToolTip = false;
            this.btnCalculateSteadyState.Image = ((System.Drawing.Image)(resources.GetObject("btnCalculateSteadyState.Image")));
            this.btnCalculateSteadyState.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCalculateSteadyState.Name = "btnCalculateSteadyState";
            this.btnCalculateSteadyState.Size = new System.Drawing.Size(134, 28);
            this.btnCalculateSteadyState.Text = "FD";
            this.btnCalculateSteadyState.ToolTipText = "Calculates the model in frequency domain (steady state)";
            this.btnCalculateSteadyState.Click += new System.EventHandler(this.btnCalculateSteadyState_Click);
            // 
            // textBoxJavaScriptOutput
            // 
            this.textBoxJavaScriptOutput.BackColor = System.Drawing.Color.White;
            this.textBoxJavaScriptOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxJavaScriptOutput.Location = new System.Drawing.Point(0, 25);
            this.textBoxJavaScriptOutput.Multiline = true;
            this.textBoxJavaScriptOutput.Name = "textBoxJavaScriptOutput";
            this.textBoxJavaScriptOutput.ReadOnly = true;
            this.textBoxJavaScriptOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxJavaScriptOutput.Size = new System.Drawing.Size(625, 274);
            this.textBoxJavaScriptOutput.TabIndex = 13;
            this.textBoxJavaScriptOutput.TextChanged += new System.EventHandler(this.textBoxJavaScriptOutput_TextChanged);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 31);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControlMain);
            this.splitContainer2.Size = new System.Drawing.Size(1490, 678);
            this.splitContainer2.SplitterDistance = 343;
            this.splitContainer2.TabIndex = 19;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.tvcModeller);
            this.splitContainer3.Size = new System.Drawing.Size(1490, 343);
            this.splitContainer3.SplitterDistance = 984;
            this.splitContainer3.TabIndex = 16;
            // 
            // tvcModeller
            // 
            this.tvcModeller.AllowDrop = true;
            this.tvcModeller.BackColor = System.Drawing.Color.White;
            this.tvcModeller.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tvcModeller.ContextMenuStrip = this.contextMenuStrip;
            this.tvcModeller.Controller = null;
            this.tvcModeller.DataModel = null;
            this.tvcModeller.DisableMoving = false;
            this.tvcModeller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvcModeller.DX = 0;
            this.tvcModeller.DY = 0;
            this.tvcModeller.Location = new System.Drawing.Point(0, 0);
            this.tvcModeller.Margin = new System.Windows.Forms.Padding(4);
            this.tvcModeller.Name = "tvcModeller";
            this.tvcModeller.Redraw = true;
            this.tvcModeller.ScaleRatio = 1F;
            this.tvcModeller.Size = new System.Drawing.Size(984, 343);
            this.tvcModeller.TabIndex = 1;
            this.tvcModeller.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvcModeller_KeyUp);
            this.tvcModeller.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvcModeller_MouseClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenu,
            this.PasteModel,
            this.pasteDetail,
            this.toolStripSeparator7,
            this.clearAll,
            this.mergeMassesToolStripMenuItem,
            this.splitShaftToolStripMenuItem,
            this.reverseShaftToolStripMenuItem,
            this.naturalFrequencyCheckToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(219, 186);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // copyMenu
            // 
            this.copyMenu.Name = "copyMenu";
            this.copyMenu.Size = new System.Drawing.Size(218, 22);
            this.copyMenu.Text = "Copy selected components";
            this.copyMenu.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // PasteModel
            // 
            this.PasteModel.Name = "PasteModel";
            this.PasteModel.Size = new System.Drawing.Size(218, 22);
            this.PasteModel.Text = "Paste model";
            this.PasteModel.Click += new System.EventHandler(this.btnPasteModel_Click);
            // 
            // pasteDetail
            // 
            this.pasteDetail.Name = "pasteDetail";
            this.pasteDetail.Size = new System.Drawing.Size(218, 22);
            this.pasteDetail.Text = "Paste model and properties";
            this.pasteDetail.Click += new System.EventHandler(this.btnPasteDetail_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(215, 6);
            // 
            // clearAll
            // 
            this.clearAll.Name = "clearAll";
            this.clearAll.Size = new System.Drawing.Size(218, 22);
            this.clearAll.Text = "Clear all";
            this.clearAll.Click += new System.EventHandler(this.clearAll_Click);
            // 
            // mergeMassesToolStripMenuItem
            // 
            this.mergeMassesToolStripMenuItem.Name = "mergeMassesToolStripMenuItem";
            this.mergeMassesToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.mergeMassesToolStripMenuItem.Text = "Merge masses";
            this.mergeMassesToolStripMenuItem.Click += new System.EventHandler(this.mergeMassesToolStripMenuItem_Click);
            // 
            // splitShaftToolStripMenuItem
            // 
            this.splitShaftToolStripMenuItem.Name = "splitShaftToolStripMenuItem";
            this.splitShaftToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.splitShaftToolStripMenuItem.Text = "Split shaft";
            this.splitShaftToolStripMenuItem.Click += new System.EventHandler(this.splitShaftToolStripMenuItem_Click);
            // 
            // reverseShaftToolStripMenuItem
            // 
            this.reverseShaftToolStripMenuItem.Name = "reverseShaftToolStripMenuItem";
            this.reverseShaftToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.reverseShaftToolStripMenuItem.Text = "Reverse shaft";
            this.reverseShaftToolStripMenuItem.Click += new System.EventHandler(this.reverseShaftToolStripMenuItem_Click);
            // 
            // naturalFrequencyCheckToolStripMenuItem
            // 
            this.naturalFrequencyCheckToolStripMenuItem.Name = "naturalFrequencyCheckToolStripMenuItem";
            this.naturalFrequencyCheckToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.naturalFrequencyCheckToolStripMenuItem.Text = "Natural frequency check";
            this.naturalFrequencyCheckToolStripMenuItem.Click += new System.EventHandler(this.naturalFrequencyCheckToolStripMenuItem_Click);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageMassElasticData);
            this.tabControlMain.Controls.Add(this.tabPageOperatingModes);
            this.tabControlMain.Controls.Add(this.tabPageResults);
            this.tabControlMain.Controls.Add(this.tabPageScript);
            this.tabControlMain.Controls.Add(this.tabPageLog);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(1490, 331);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPageMassElasticData
            // 
            this.tabPageMassElasticData.Controls.Add(this.massElasticDataControl);
            this.tabPageMassElasticData.Location = new System.Drawing.Point(4, 22);
            this.tabPageMassElasticData.Name = "tabPageMassElasticData";
            this.tabPageMassElasticData.Size = new System.Drawing.Size(1482, 305);
            this.tabPageMassElasticData.TabIndex = 5;
            this.tabPageMassElasticData.Text = "Mass elastic data";
            this.tabPageMassElasticData.UseVisualStyleBackColor = true;
            // 
            // massElasticDataControl
            // 
            this.massElasticDataControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.massElasticDataControl.Location = new System.Drawing.Point(0, 0);
            this.massElasticDataControl.Name = "massElasticDataControl";
            this.massElasticDataControl.Size = new System.Drawing.Size(1482, 305);
            this.massElasticDataControl.TabIndex = 0;
            // 
            // tabPageOperatingModes
            // 
            this.tabPageOperatingModes.Controls.Add(this.splitContainer4);
            this.tabPageOperatingModes.Location = new System.Drawing.Point(4, 22);
            this.tabPageOperatingModes.Name = "tabPageOperatingModes";
            this.tabPageOperatingModes.Size = new System.Drawing.Size(1482, 305);
            this.tabPageOperatingModes.TabIndex = 4;
            this.tabPageOperatingModes.Text = "Operating modes";
            this.tabPageOperatingModes.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 25);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.dgvOperatingModes);
            this.splitContainer4.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer4.Size = new System.Drawing.Size(1482, 280);
            this.splitContainer4.SplitterDistance = 400;
            this.splitContainer4.TabIndex = 2;
            // 
            // dgvOperatingModes
            // 
            this.dgvOperatingModes.AllowUserToAddRows = false;
            this.dgvOperatingModes.AllowUserToDeleteRows = false;
            this.dgvOperatingModes.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOperatingModes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvOperatingModes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOperatingModes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.indexDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.ColumnEnginePower,
            this.Enable});
            this.dgvOperatingModes.DataSource = this.operatingModeBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvOperatingModes.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvOperatingModes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvOperatingModes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOperatingModes.Location = new System.Drawing.Point(0, 25);
            this.dgvOperatingModes.MultiSelect = false;
            this.dgvOperatingModes.Name = "dgvOperatingModes";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOperatingModes.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvOperatingModes.RowTemplate.Height = 24;
            this.dgvOperatingModes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvOperatingModes.Size = new System.Drawing.Size(750, 280);
            this.dgvOperatingModes.TabIndex = 1;
            this.dgvOperatingModes.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvOperatingModes_CellBeginEdit);
            this.dgvOperatingModes.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOperatingModes_CellContentClick);
            this.dgvOperatingModes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOperatingModes_CellEndEdit);
            // 
            // indexDataGridViewTextBoxColumn
            // 
            this.indexDataGridViewTextBoxColumn.DataPropertyName = "Index";
            this.indexDataGridViewTextBoxColumn.HeaderText = "Index";
            this.indexDataGridViewTextBoxColumn.Name = "indexDataGridViewTextBoxColumn";
            this.indexDataGridViewTextBoxColumn.ReadOnly = true;
            this.indexDataGridViewTextBoxColumn.Width = 60;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // ColumnEnginePower
            // 
            this.ColumnEnginePower.HeaderText = "Load...";
            this.ColumnEnginePower.Name = "ColumnEnginePower";
            this.ColumnEnginePower.Text = "Define loads...";
            this.ColumnEnginePower.ToolTipText = "Define loads...";
            this.ColumnEnginePower.UseColumnTextForButtonValue = true;
            // 
            // Enable
            // 
            this.Enable.DataPropertyName = "Enable";
            this.Enable.HeaderText = "Enable";
            this.Enable.Name = "Enable";
            this.Enable.Width = 60;
            // 
            // operatingModeBindingSource
            // 
            this.operatingModeBindingSource.DataSource = typeof(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.OperatingMode);
            this.operatingModeBindingSource.CurrentChanged += new System.EventHandler(this.operatingModeBindingSource_CurrentChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddOperatingMode,
            this.btnDeleteOperatingMode});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(440, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnAddOperatingMode
            // 
            this.btnAddOperatingMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAddOperatingMode.Image = ((System.Drawing.Image)(resources.GetObject("btnAddOperatingMode.Image")));
            this.btnAddOperatingMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddOperatingMode.Name = "btnAddOperatingMode";
            this.btnAddOperatingMode.Size = new System.Drawing.Size(33, 22);
            this.btnAddOperatingMode.Text = "Add";
            this.btnAddOperatingMode.ToolTipText = "Add operating mode";
            this.btnAddOperatingMode.Click += new System.EventHandler(this.btnAddOperatingMode_Click);
            // 
            // btnDeleteOperatingMode
            // 
            this.btnDeleteOperatingMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDeleteOperatingMode.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteOperatingMode.Image")));
            this.btnDeleteOperatingMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteOperatingMode.Name = "btnDeleteOperatingMode";
            this.btnDeleteOperatingMode.Size = new System.Drawing.Size(44, 22);
            this.btnDeleteOperatingMode.Text = "Delete";
            this.btnDeleteOperatingMode.ToolTipText = "Delete operating mode";
            this.btnDeleteOperatingMode.Click += new System.EventHandler(this.btnDeleteOperatingMode_Click);
            // 
            // tabPageResults
            // 
            this.tabPageResults.BackColor = System.Drawing.Color.White;
            this.tabPageResults.Controls.Add(this.panel7);
            this.tabPageResults.Location = new System.Drawing.Point(4, 22);
            this.tabPageResults.Name = "tabPageResults";
            this.tabPageResults.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageResults.Size = new System.Drawing.Size(1482, 305);
            this.tabPageResults.TabIndex = 3;
            this.tabPageResults.Text = "Results";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.splitContainer5);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(3, 3);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1476, 299);
            this.panel7.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Size = new System.Drawing.Size(1476, 299);
            this.splitContainer5.SplitterDistance = 738;
            this.splitContainer5.TabIndex = 0;
            // 
            // tabPageScript
            // 
            this.tabPageScript.BackColor = System.Drawing.Color.White;
            this.tabPageScript.Controls.Add(this.splitContainer1);
            this.tabPageScript.Location = new System.Drawing.Point(4, 22);
            this.tabPageScript.Name = "tabPageScript";
            this.tabPageScript.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageScript.Size = new System.Drawing.Size(1482, 305);
            this.tabPageScript.TabIndex = 0;
            this.tabPageScript.Text = "Script";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textBoxJavaScriptOutput);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textBoxJavaScriptInput);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Size = new System.Drawing.Size(1476, 299);
            this.splitContainer1.SplitterDistance = 625;
            this.splitContainer1.TabIndex = 18;
            // 
            // toolStrip3
            // 
            this.toolStrip3.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(625, 25);
            this.toolStrip3.TabIndex = 20;
            this.toolStrip3.Text = "toolStrip3";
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
            this.textBoxJavaScriptInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxJavaScriptInput.Location = new System.Drawing.Point(0, 31);
            this.textBoxJavaScriptInput.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxJavaScriptInput.Name = "textBoxJavaScriptInput";
            this.textBoxJavaScriptInput.Size = new System.Drawing.Size(847, 268);
            this.textBoxJavaScriptInput.StartMatchingIndex = -1;
            this.textBoxJavaScriptInput.TabIndex = 14;
            this.textBoxJavaScriptInput.Text = "";
            this.textBoxJavaScriptInput.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxJavaScriptInput_DragDrop);
            this.textBoxJavaScriptInput.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxJavaScriptInput_DragEnter);
            this.textBoxJavaScriptInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxJavaScriptInput_KeyDown);
            // 
            // toolStrip2
            // 
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExecuteScript,
            this.btnFind,
            this.btnReplace,
            this.btnGenerateScript,
            this.btnSaveScript,
            this.btnManEngineTest,
            this.btnLoadScript,
            this.toolStripLabel2});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStrip2.Size = new System.Drawing.Size(847, 31);
            this.toolStrip2.TabIndex = 19;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnExecuteScript
            // 
            this.btnExecuteScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExecuteScript.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.Run;
            this.btnExecuteScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExecuteScript.Name = "btnExecuteScript";
            this.btnExecuteScript.Size = new System.Drawing.Size(28, 28);
            this.btnExecuteScript.Text = "toolStripButton4";
            this.btnExecuteScript.ToolTipText = "Run script (F5)";
            this.btnExecuteScript.Click += new System.EventHandler(this.btnExecuteScript_Click);
            // 
            // btnFind
            // 
            this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFind.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.btnFind;
            this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(28, 28);
            this.btnFind.Text = "Find";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnReplace.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.btnReplace;
            this.btnReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(28, 28);
            this.btnReplace.Text = "Replace";
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // btnGenerateScript
            // 
            this.btnGenerateScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGenerateScript.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.GenerateScript;
            this.btnGenerateScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGenerateScript.Name = "btnGenerateScript";
            this.btnGenerateScript.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnGenerateScript.Size = new System.Drawing.Size(37, 28);
            this.btnGenerateScript.Text = "toolStripSplitButton1";
            this.btnGenerateScript.ToolTipText = "Generate script";
            // 
            // btnSaveScript
            // 
            this.btnSaveScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveScript.Image = global::GALDALOR.NMCP.TorsionalVibration.Win.Properties.Resources.save;
            this.btnSaveScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveScript.Name = "btnSaveScript";
            this.btnSaveScript.Size = new System.Drawing.Size(28, 28);
            this.btnSaveScript.Text = "toolStripButton1";
            this.btnSaveScript.ToolTipText = "Save script as...";
            this.btnSaveScript.Click += new System.EventHandler(this.btnSaveScript_Click);
            // 
            // btnManEngineTest
            // 
            this.btnManEngineTest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnManEngineTest.Image = ((System.Drawing.Image)(resources.GetObject("btnManEngineTest.Image")));
            this.btnManEngineTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnManEngineTest.Name = "btnManEngineTest";
            this.btnManEngineTest.Size = new System.Drawing.Size(28, 28);
            this.btnManEngineTest.Text = "toolStripButton5";
            this.btnManEngineTest.ToolTipText = "Import MAN Diesel & Turbo mass-elastic file";
            this.btnManEngineTest.Click += new System.EventHandler(this.btnManEngineTest_Click);
            // 
            // btnLoadScript
            // 
            this.btnLoadScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLoadScript.Image = ((System.Drawing.Image)(resources.GetObject("btnLoadScript.Image")));
            this.btnLoadScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoadScript.Name = "btnLoadScript";
            this.btnLoadScript.Size = new System.Drawing.Size(28, 28);
            this.btnLoadScript.Text = "toolStripButton2";
            this.btnLoadScript.ToolTipText = "Load script";
            this.btnLoadScript.Click += new System.EventHandler(this.btnLoadScript_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(91, 28);
            this.toolStripLabel2.Text = "Script execution";
            // 
            // tabPageLog
            // 
            this.tabPageLog.BackColor = System.Drawing.Color.White;
            this.tabPageLog.Controls.Add(this.logContainer);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLog.Size = new System.Drawing.Size(1482, 305);
            this.tabPageLog.TabIndex = 1;
            this.tabPageLog.Text = "Log";
            // 
            // logContainer
            // 
            this.logContainer.Controls.Add(this.progressBar1);
            this.logContainer.Controls.Add(this.toolStrip4);
            this.logContainer.Controls.Add(this.rtbProgressLog);
            this.logContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logContainer.Location = new System.Drawing.Point(3, 3);
            this.logContainer.Name = "logContainer";
            this.logContainer.Size = new System.Drawing.Size(1476, 299);
            this.logContainer.TabIndex = 1;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar1.Location = new System.Drawing.Point(5, 5);
            this.progressBar1.Visible = false;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(480, 15);
            this.progressBar1.TabIndex = 1;
            // 
            // toolStrip4
            // 
            this.toolStrip4.Location = new System.Drawing.Point(0, 0);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.Size = new System.Drawing.Size(1476, 25);
            this.toolStrip4.TabIndex = 2;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // rtbProgressLog
            // 
            this.rtbProgressLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbProgressLog.BackColor = System.Drawing.Color.White;
            this.rtbProgressLog.Location = new System.Drawing.Point(0, 25);
            this.rtbProgressLog.Name = "rtbProgressLog";
            this.rtbProgressLog.ReadOnly = true;
            this.rtbProgressLog.Size = new System.Drawing.Size(1476, 275);
            this.rtbProgressLog.TabIndex = 0;
            this.rtbProgressLog.Text = "";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TorsionalVibrationTool
            // 
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.toolStripMain);
            this.Name = "TorsionalVibrationTool";
            this.Size = new System.Drawing.Size(1490, 709);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageMassElasticData.ResumeLayout(false);
            this.tabPageOperatingModes.ResumeLayout(false);
            this.tabPageOperatingModes.PerformLayout();
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperatingModes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.operatingModeBindingSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPageResults.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.tabPageScript.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.logContainer.ResumeLayout(false);
            this.logContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
