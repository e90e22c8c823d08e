using System;
using System.Threading;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCondAndCompLoadsCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridViewLoadingConditions = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colApplication = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colDensityType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colPastOperation = new DataGridViewCheckBoxColumnEx();
            this.colFractionOfOperation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colYearsAtSea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colfe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDraught = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDraughtAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDraughtFP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUroll = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRrollgyr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colKr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisplacement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWaterPlaneArea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIgnoreMeanStresses = new DataGridViewCheckBoxColumnEx();
            this.colLifeTimeFraction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFractionMaxPermissibleSWBM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStillWaterBendingMoment = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colStillWaterBendingMomentButton = new DataGridViewSWBMColumn();
            this.colWaveBendingMomentButton = new DataGridViewWaveBMColumn();
            this.colHeelAngleFlooded = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripLC = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemLCEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLCCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLCPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewCompartmentLoads = new System.Windows.Forms.DataGridView();
            this.colCompartment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCompartmentTypePS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPressureValveEnabled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoadType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colDensity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFillCalculationUsed = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colFillingHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPressureValveSetting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPressureValveSettingAlt2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStaticOverpressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBulkCargoMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAngleOfRepose = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPermeability = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoilLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoilDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoilMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNoOfTiers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNoOfDunnages = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoilArr = new DataGridViewCheckBoxColumnEx();
            this.colDunnageOutermostDist = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBreadthOfDunnage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colKeyCoil = new DataGridViewCheckBoxColumnEx();
            this.colKeyCoilIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumberOfLoadPointDunnages = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCGDistAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCGDistCL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCGDistBL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFreeSurfaceCentreAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFreeSurfaceCentreCL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripCL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCLCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCLPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLC = new System.Windows.Forms.ToolStrip();
            this.toolStripLCCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCCreateStandard2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCRecalcTargets = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCResetSorting = new System.Windows.Forms.ToolStripButton();
            this.toolStripLCHeader = new System.Windows.Forms.ToolStrip();
            this.toolStripLCHeaderLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCLabelAge = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCTextAge = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLCUnitAge = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCLabelDesignLife = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCTextDesignLife = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLCUnitDesignLife = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCLabelTotFatLife = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCTextTotFatLife = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLCUnitTotFatLife = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonHeaderLCInformation = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelHeaderLCInformation = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelDensityLessThan1p78 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboDensityLessThan1p78 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabelFractionTimeAtSea = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCTextFractionTimeAtSea = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLCLabelTrading = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLCComboBoxTrading = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripCLHeader = new System.Windows.Forms.ToolStrip();
            this.toolStripCLHeaderLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripCLCompartmentLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLHatchCoverLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLContOnDeckLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLDeckLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLWheelLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLPointLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLCraneLoads = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLAccelerations = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLDynamicSeaPressure = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLHeaderLoadingConditionLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripCLHeaderLoadingCondition = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonHeaderCLInformation = new System.Windows.Forms.ToolStripButton();
            this.toolStripCL = new System.Windows.Forms.ToolStrip();
            this.toolStripCLCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripCLResetSorting = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelAccelerations = new System.Windows.Forms.Panel();
            this.dataGridViewAccelerations = new System.Windows.Forms.DataGridView();
            this.colACSurge = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACSway = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACHeave = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACPitch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACPitchAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACRoll = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colACRollAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripAC = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemACCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemACPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripAC = new System.Windows.Forms.ToolStrip();
            this.toolStripACCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripACDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripACRecalculateRuleValue = new System.Windows.Forms.ToolStripButton();
            this.toolStripACRecalculateInterpolated = new System.Windows.Forms.ToolStripButton();
            this.panelDynamicSeaPressure = new System.Windows.Forms.Panel();
            this.dataGridViewDynamicSeaPressure = new System.Windows.Forms.DataGridView();
            this.colDPRule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDPUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDPFactor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripDP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDPCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDPPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDP = new System.Windows.Forms.ToolStrip();
            this.toolStripDPCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripDPDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripDPRecalculateInterpolated = new System.Windows.Forms.ToolStripButton();
            this.panelWheelLoads = new System.Windows.Forms.Panel();
            this.dataGridViewWheelLoads = new System.Windows.Forms.DataGridView();
            this.colWLName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripWL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemWLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemWLCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemWLPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripWL = new System.Windows.Forms.ToolStrip();
            this.toolStripWLCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripWLCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripWLEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripWLDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripWLResetSorting = new System.Windows.Forms.ToolStripButton();
            this.panelDeckLoads = new System.Windows.Forms.Panel();
            this.dataGridViewDeckLoads = new System.Windows.Forms.DataGridView();
            this.colDLDeckHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDLDeckHeightTolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoadTypeForLoadArea = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colLoadTypeForDeckLoad = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colDLUDL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBlockLoadAreaForDeckLoad = new System.Windows.Forms.DataGridViewLinkColumn();
            this.colUserSpecifiedLoadArea = new DataGridViewCheckBoxColumnEx();
            this.colDLXAft = new DataGridViewFrameNoColumn();
            this.colDLXFwd = new DataGridViewFrameNoColumn();
            this.colDLYSb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDLYPo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDLUseEnvelopeAcc = new DataGridViewCheckBoxColumnEx();
            this.contextMenuStripDL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDLCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDLPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDL = new System.Windows.Forms.ToolStrip();
            this.toolStripDLCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripDLCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripDLEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripDLDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripDLResetSorting = new System.Windows.Forms.ToolStripButton();
            this.panelHatchCoverLoads = new System.Windows.Forms.Panel();
            this.dataGridViewHatchCoverLoads = new System.Windows.Forms.DataGridView();
            this.colHatchCoverArrangement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoadTypeOnHatchCovers = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colContainersOnHatchCovers = new System.Windows.Forms.DataGridViewLinkColumn();
            this.colBlockLoadsOnHatchCovers = new System.Windows.Forms.DataGridViewLinkColumn();
            this.colUdlForBlockLoadOnHatchCovers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCogForBlockLoadOnHatchCovers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUseEnvelopeAccelerationOnHatchCovers = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.contextMenuStripHL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemHLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHLCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHLPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripHL = new System.Windows.Forms.ToolStrip();
            this.toolStripHLCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripHLEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripHLDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripHLResetSorting = new System.Windows.Forms.ToolStripButton();
            this.panelContOnDeckLoads = new System.Windows.Forms.Panel();
            this.dataGridViewContOnDeckLoads = new System.Windows.Forms.DataGridView();
            this.colContOnDeckArrangement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colContainersOnDeck = new System.Windows.Forms.DataGridViewLinkColumn();
            this.contextMenuStripCD = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCDEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCDCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCDPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCD = new System.Windows.Forms.ToolStrip();
            this.toolStripCDCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripCDEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripCDDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripCDResetSorting = new System.Windows.Forms.ToolStripButton();
            this.panelPointLoads = new System.Windows.Forms.Panel();
            this.dataGridViewPointLoads = new System.Windows.Forms.DataGridView();
            this.colPLXcog = new DataGridViewFrameNoColumn();
            this.colPLYcog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPLZcog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPLMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPLAccelerationLink = new System.Windows.Forms.DataGridViewLinkColumn();
            this.colPLFootPrintDescription = new System.Windows.Forms.DataGridViewLinkColumn();
            this.contextMenuStripPL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemPLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPLCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPLPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPL = new System.Windows.Forms.ToolStrip();
            this.toolStripPLCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripPLCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripPLEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripPLDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripPLResetSorting = new System.Windows.Forms.ToolStripButton();
            this.panelCompartmentLoads = new System.Windows.Forms.Panel();
            this.dataGridViewSWBMColumn1 = new DataGridViewSWBMColumn();
            this.panelCraneLoads = new System.Windows.Forms.Panel();
            this.dataGridViewCraneLoads = new System.Windows.Forms.DataGridView();
            this.contextMenuStripCrane = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCraneEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCraneCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCranePasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCrane = new System.Windows.Forms.ToolStrip();
            this.toolStripCraneCreateStandard = new System.Windows.Forms.ToolStripButton();
            this.toolStripCraneCreateNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripCraneEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripCraneDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripCraneResetSorting = new System.Windows.Forms.ToolStripButton();
            this.colCraneFswl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCraneBoom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCraneAngl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCranePosX = new DataGridViewFrameNoColumn();
            this.colCranePosY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCranePosZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRefPointCalculationUsed = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colReferencePointX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReferencePointY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReferencePointZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadingConditions)).BeginInit();
            this.contextMenuStripLC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCompartmentLoads)).BeginInit();
            this.contextMenuStripCL.SuspendLayout();
            this.toolStripLC.SuspendLayout();
            this.toolStripLCHeader.SuspendLayout();
            this.toolStripCLHeader.SuspendLayout();
            this.toolStripCL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelAccelerations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAccelerations)).BeginInit();
            this.contextMenuStripAC.SuspendLayout();
            this.toolStripAC.SuspendLayout();
            this.panelWheelLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDynamicSeaPressure)).BeginInit();
            this.contextMenuStripDP.SuspendLayout();
            this.toolStripDP.SuspendLayout();
            this.panelDynamicSeaPressure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWheelLoads)).BeginInit();
            this.contextMenuStripWL.SuspendLayout();
            this.toolStripWL.SuspendLayout();
            this.panelDeckLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeckLoads)).BeginInit();
            this.contextMenuStripDL.SuspendLayout();
            this.toolStripDL.SuspendLayout();
            this.panelHatchCoverLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHatchCoverLoads)).BeginInit();
            this.contextMenuStripHL.SuspendLayout();
            this.toolStripHL.SuspendLayout();
            this.panelContOnDeckLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContOnDeckLoads)).BeginInit();
            this.contextMenuStripCD.SuspendLayout();
            this.toolStripCD.SuspendLayout();
            this.panelPointLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPointLoads)).BeginInit();
            this.contextMenuStripPL.SuspendLayout();
            this.toolStripPL.SuspendLayout();
            this.panelCraneLoads.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCraneLoads)).BeginInit();
            this.contextMenuStripCrane.SuspendLayout();
            this.toolStripCrane.SuspendLayout();
            this.panelCompartmentLoads.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewLoadingConditions
            // 
            this.dataGridViewLoadingConditions.AllowUserToAddRows = false;
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                this.dataGridViewLoadingConditions.ColumnHeadersHeight = 45;
            this.dataGridViewLoadingConditions.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLoadingConditions.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLoadingConditions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewLoadingConditions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                this.dataGridViewLoadingConditions.ColumnHeadersHeight = 85;
            this.dataGridViewLoadingConditions.DefaultCellStyle.Format = "0.####";
            this.dataGridViewLoadingConditions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colApplication,
            this.colCondition,
            this.colDensityType,
            this.colPastOperation,
            this.colFractionOfOperation,
            this.colYearsAtSea,
            this.colfe,
            this.colDraught,
            this.colDraughtAP,
            this.colDraughtFP,
            this.colUroll,
            this.colTr,
            this.colRrollgyr,
            this.colKr,
            this.colGM,
            this.colCb,
            this.colDisplacement,
            this.colWaterPlaneArea,
            this.colIgnoreMeanStresses,
            this.colLifeTimeFraction,
            this.colFractionMaxPermissibleSWBM,
            this.colStillWaterBendingMoment,
            this.colStillWaterBendingMomentButton,
            this.colWaveBendingMomentButton,
            this.colHeelAngleFlooded});
            this.dataGridViewLoadingConditions.ContextMenuStrip = this.contextMenuStripLC;
            this.dataGridViewLoadingConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewLoadingConditions.Location = new System.Drawing.Point(91, 27);
            this.dataGridViewLoadingConditions.Name = "dataGridViewLoadingConditions";
            this.dataGridViewLoadingConditions.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dataGridViewLoadingConditions.RowHeadersWidth = 25;
            this.dataGridViewLoadingConditions.RowTemplate.Height = 19;
            this.dataGridViewLoadingConditions.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLoadingConditions.ShowCellToolTips = false;
            this.dataGridViewLoadingConditions.Size = new System.Drawing.Size(1909, 123);
            this.dataGridViewLoadingConditions.TabIndex = 2;
            this.dataGridViewLoadingConditions.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellContentClick);
            this.dataGridViewLoadingConditions.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellDoubleClick);
            this.dataGridViewLoadingConditions.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellEnter);
            this.dataGridViewLoadingConditions.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellLeave);
            this.dataGridViewLoadingConditions.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewLoadingConditions_CellMouseDown);
            this.dataGridViewLoadingConditions.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellMouseEnter);
            this.dataGridViewLoadingConditions.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellMouseLeave);
            this.dataGridViewLoadingConditions.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadingConditions_CellValueChanged);
            this.dataGridViewLoadingConditions.CurrentCellChanged += new System.EventHandler(this.dataGridViewLoadingConditions_CurrentCellChanged);
            this.dataGridViewLoadingConditions.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewLoadingConditions_DataError);
            this.dataGridViewLoadingConditions.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewLoadingConditions_EditingControlShowing);
            this.dataGridViewLoadingConditions.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewLoadingConditions_RowsAdded);
            this.dataGridViewLoadingConditions.SelectionChanged += new System.EventHandler(this.dataGridViewLoadingConditions_SelectionChanged);
            this.dataGridViewLoadingConditions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewLoadingConditions_KeyDown);
            // 
            // colName
            // 
            this.colName.DataPropertyName = "mName";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colName.DefaultCellStyle = dataGridViewCellStyle2;
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ToolTipText = "Loading condition name";
            // 
            // colApplication
            // 
            this.colApplication.DataPropertyName = "mApplication";
            this.colApplication.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colApplication.HeaderText = "Application";
            this.colApplication.Name = "colApplication";
            this.colApplication.ToolTipText = "Application for loads";
            this.colApplication.Width = 140;
            // 
            // colCondition
            // 
            this.colCondition.DataPropertyName = "mLoadingType";
            this.colCondition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.Name = "colCondition";
            this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colCondition.ToolTipText = "Condition";
            this.colCondition.Width = 110;
            // 
            // colDensityType
            // 
            this.colDensityType.DataPropertyName = "mDensityType";
            this.colDensityType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colDensityType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colDensityType.HeaderText = "Filling of\\nholds";
            this.colDensityType.Name = "colDensityType";
            this.colDensityType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colDensityType.ToolTipText = "Fully filled holds or partially filled holds";
            // 
            // colPastOperation
            // 
            this.colPastOperation.DataPropertyName = "mPastOperation";
            this.colPastOperation.HeaderText = "Past\\noperation";
            this.colPastOperation.Name = "colPastOperation";
            this.colPastOperation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colPastOperation.ToolTipText = "Flag to specify wheter the loading condition\\nis for past or future operation";
            this.colPastOperation.Width = 60;
            // 
            // colFractionOfOperation
            // 
            this.colFractionOfOperation.DataPropertyName = "mFatiguePartOfTime";
            this.colFractionOfOperation.HeaderText = "Fraction of\\noperation\\n(past or\\nfuture)";
            this.colFractionOfOperation.Name = "colFractionOfOperation";
            this.colFractionOfOperation.ToolTipText = "Fraction of time spent at sea for the condition.\\nFor past operation conditions" +
    " this is the fraction of Age.\\nFor future operation conditions this is the fracti" +
    "on of Design life";
            this.colFractionOfOperation.Width = 80;
            // 
            // colYearsAtSea
            // 
            this.colYearsAtSea.DataPropertyName = "mYearsAtSea";
            this.colYearsAtSea.HeaderText = "Years\\nat sea\\n(years)";
            this.colYearsAtSea.Name = "colYearsAtSea";
            this.colYearsAtSea.ToolTipText = resources.GetString("colYearsAtSea.ToolTipText");
            this.colYearsAtSea.Width = 50;
            // 
            // colfe
            // 
            this.colfe.DataPropertyName = "mfe";
            this.colfe.HeaderText = "fe";
            this.colfe.Name = "colfe";
            this.colfe.ToolTipText = "Reduction factor on derived combined stress range accounting\\nfor the long-term" +
    " sailing routes of the ship";
            this.colfe.Width = 30;
            // 
            // colDraught
            // 
            this.colDraught.DataPropertyName = "mTAft";
            this.colDraught.HeaderText = "Draught\\n(m)";
            this.colDraught.Name = "colDraught";
            this.colDraught.ToolTipText = "Draught for loading condition";
            this.colDraught.Width = 60;
            // 
            // colDraughtAP
            // 
            this.colDraughtAP.DataPropertyName = "mTAft";
            this.colDraughtAP.HeaderText = "Draught\\nat AP\\n(m)";
            this.colDraughtAP.Name = "colDraughtAP";
            this.colDraughtAP.ToolTipText = "Draught at AP for loading condition";
            this.colDraughtAP.Width = 55;
            // 
            // colDraughtFP
            // 
            this.colDraughtFP.DataPropertyName = "mTForward";
            this.colDraughtFP.HeaderText = "Draught\\nat FP\\n(m)";
            this.colDraughtFP.Name = "colDraughtFP";
            this.colDraughtFP.ToolTipText = "Draught at FP for loading condition";
            this.colDraughtFP.Width = 55;
            // 
            // colUroll
            // 
            this.colUroll.DataPropertyName = "mTr";
            this.colUroll.HeaderText = "Uroll\\n(s)";
            this.colUroll.Name = "colUroll";
            this.colUroll.ToolTipText = "Period of roll. If not specified (=0) it will be calculated based on r roll-gyr" +
    " and GM";
            this.colUroll.Width = 50;
            // 
            // colTr
            // 
            this.colTr.DataPropertyName = "mTr";
            this.colTr.HeaderText = "Tr\\n(s)";
            this.colTr.Name = "colTr";
            this.colTr.ToolTipText = "Period of roll. If not specified (=0) it will be calculated based on Kr and GM";
            this.colTr.Width = 45;
            // 
            // colRrollgyr
            // 
            this.colRrollgyr.DataPropertyName = "mRollRadiusOfGyration";
            this.colRrollgyr.HeaderText = "r roll-gyr\\n(m)";
            this.colRrollgyr.Name = "colRrollgyr";
            this.colRrollgyr.ToolTipText = "Roll radius of gyration";
            this.colRrollgyr.Width = 50;
            // 
            // colKr
            // 
            this.colKr.DataPropertyName = "mRollRadiusOfGyration";
            this.colKr.HeaderText = "Kr\\n(m)";
            this.colKr.Name = "colKr";
            this.colKr.ToolTipText = "Roll radius of gyration";
            this.colKr.Width = 45;
            // 
            // colGM
            // 
            this.colGM.DataPropertyName = "mGM";
            this.colGM.HeaderText = "GM\\n(m)";
            this.colGM.Name = "colGM";
            this.colGM.ToolTipText = "Metacentric height";
            this.colGM.Width = 45;
            // 
            // colCb
            // 
            this.colCb.DataPropertyName = "mCB_LC";
            this.colCb.HeaderText = "Cb";
            this.colCb.Name = "colCb";
            this.colCb.ToolTipText = "Block coefficient";
            this.colCb.Width = 50;
            // 
            // colDisplacement
            // 
            this.colDisplacement.DataPropertyName = "mDisplacement";
            this.colDisplacement.HeaderText = "Displacement\\n(t)";
            this.colDisplacement.Name = "colDisplacement";
            this.colDisplacement.ToolTipText = "Displacement";
            this.colDisplacement.Width = 85;
            // 
            // colWaterPlaneArea
            // 
            this.colWaterPlaneArea.DataPropertyName = "mWaterPlaneArea";
            this.colWaterPlaneArea.HeaderText = "Water plane area\\n(m2)";
            this.colWaterPlaneArea.Name = "colWaterPlaneArea";
            this.colWaterPlaneArea.ToolTipText = "Water plane area";
            this.colWaterPlaneArea.Width = 85;
            // 
            // colIgnoreMeanStresses
            // 
            this.colIgnoreMeanStresses.DataPropertyName = "mIgnoreMeanStresses";
            this.colIgnoreMeanStresses.HeaderText = "Ignore\\nmean\\nstresses";
            this.colIgnoreMeanStresses.Name = "colIgnoreMeanStresses";
            this.colIgnoreMeanStresses.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colIgnoreMeanStresses.ToolTipText = resources.GetString("colIgnoreMeanStresses.ToolTipText");
            this.colIgnoreMeanStresses.Width = 60;
            // 
            // colLifeTimeFraction
            // 
            this.colLifeTimeFraction.DataPropertyName = "mFatiguePartOfTime";
            this.colLifeTimeFraction.HeaderText = "Life time\\nfraction";
            this.colLifeTimeFraction.Name = "colLifeTimeFraction";
            this.colLifeTimeFraction.ToolTipText = "Life time fraction (of sailing time only)";
            this.colLifeTimeFraction.Width = 50;
            // 
            // colFractionMaxPermissibleSWBM
            // 
            this.colFractionMaxPermissibleSWBM.DataPropertyName = "mFractionMaxPermissibleSWBM";
            this.colFractionMaxPermissibleSWBM.HeaderText = "Fraction of max\\npermissible\\nSWBM";
            this.colFractionMaxPermissibleSWBM.Name = "colFractionMaxPermissibleSWBM";
            this.colFractionMaxPermissibleSWBM.ToolTipText = "Fraction of maximum permissible\\nstill water bending moment";
            this.colFractionMaxPermissibleSWBM.Width = 110;
            // 
            // colStillWaterBendingMoment
            // 
            this.colStillWaterBendingMoment.DataPropertyName = "mStillWaterBMCurve";
            this.colStillWaterBendingMoment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colStillWaterBendingMoment.HeaderText = "Still water\\nBM curve";
            this.colStillWaterBendingMoment.Name = "colStillWaterBendingMoment";
            this.colStillWaterBendingMoment.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colStillWaterBendingMoment.ToolTipText = "Still water bending moment curve";
            this.colStillWaterBendingMoment.Width = 130;
            // 
            // colStillWaterBendingMomentButton
            // 
            this.colStillWaterBendingMomentButton.DataPropertyName = "mStillWaterBMCurve";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colStillWaterBendingMomentButton.DefaultCellStyle = dataGridViewCellStyle3;
            this.colStillWaterBendingMomentButton.HeaderText = "Still water\\nBM curve";
            this.colStillWaterBendingMomentButton.loadCmd = null;
            this.colStillWaterBendingMomentButton.Name = "colStillWaterBendingMomentButton";
            this.colStillWaterBendingMomentButton.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colStillWaterBendingMomentButton.ToolTipText = "Still water bending moment curve";
            this.colStillWaterBendingMomentButton.Width = 210;
            // 
            // colWaveBendingMomentButton
            // 
            this.colWaveBendingMomentButton.DataPropertyName = "mWaveBMCurve";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colWaveBendingMomentButton.DefaultCellStyle = dataGridViewCellStyle4;
            this.colWaveBendingMomentButton.HeaderText = "Wave\\nBM curve";
            this.colWaveBendingMomentButton.loadCmd = null;
            this.colWaveBendingMomentButton.Name = "colWaveBendingMomentButton";
            this.colWaveBendingMomentButton.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colWaveBendingMomentButton.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colWaveBendingMomentButton.ToolTipText = "Wave bending moment curve";
            this.colWaveBendingMomentButton.Width = 210;
            // 
            // colHeelAngleFlooded
            // 
            this.colHeelAngleFlooded.DataPropertyName = "mHeelAngle";
            this.colHeelAngleFlooded.HeaderText = "Heel angle\\n(deg)";
            this.colHeelAngleFlooded.Name = "colHeelAngleFlooded";
            this.colHeelAngleFlooded.Width = 90;
            // 
            // contextMenuStripLC
            // 
            this.contextMenuStripLC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLCEdit,
            this.toolStripMenuItemLCCopyToClipboard,
            this.toolStripMenuItemLCPasteFromClipboard});
            this.contextMenuStripLC.Name = "contextMenuStripLC";
            this.contextMenuStripLC.Size = new System.Drawing.Size(103, 70);
            // 
            // toolStripMenuItemLCEdit
            // 
            this.toolStripMenuItemLCEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLCEdit.Image")));
            this.toolStripMenuItemLCEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLCEdit.Name = "toolStripMenuItemLCEdit";
            this.toolStripMenuItemLCEdit.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLCEdit.Text = "Edit";
            this.toolStripMenuItemLCEdit.Click += new System.EventHandler(this.toolStripMenuItemLCEdit_Click);
            // 
            // toolStripMenuItemLCCopyToClipboard
            // 
            this.toolStripMenuItemLCCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLCCopyToClipboard.Image")));
            this.toolStripMenuItemLCCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLCCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemLCCopyToClipboard.Name = "toolStripMenuItemLCCopyToClipboard";
            this.toolStripMenuItemLCCopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLCCopyToClipboard.Text = "Copy";
            this.toolStripMenuItemLCCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemLCCopyToClipboard_Click);
            // 
            // toolStripMenuItemLCPasteFromClipboard
            // 
            this.toolStripMenuItemLCPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemLCPasteFromClipboard.Image")));
            this.toolStripMenuItemLCPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemLCPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemLCPasteFromClipboard.Name = "toolStripMenuItemLCPasteFromClipboard";
            this.toolStripMenuItemLCPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemLCPasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemLCPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemLCPasteFromClipboard_Click);
            // 
            // dataGridViewCompartmentLoads
            // 
            this.dataGridViewCompartmentLoads.AllowDrop = true;
            this.dataGridViewCompartmentLoads.AllowUserToAddRows = false;
            this.dataGridViewCompartmentLoads.AllowUserToDeleteRows = false;
            this.dataGridViewCompartmentLoads.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewCompartmentLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCompartmentLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewCompartmentLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                this.dataGridViewCompartmentLoads.ColumnHeadersHeight = 85;
            this.dataGridViewCompartmentLoads.DefaultCellStyle.Format = "0.####";
            this.dataGridViewCompartmentLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCompartment,
            this.colCompartmentTypePS,
            this.colPressureValveEnabled,
            this.colLoadType,
            this.colDensity,
            this.colFillCalculationUsed,
            this.colFillingHeight,
            this.colPressureValveSetting,
            this.colPressureValveSettingAlt2,
            this.colStaticOverpressure,
            this.colBulkCargoMass,
            this.colAngleOfRepose,
            this.colPermeability,
            this.colCoilLength,
            this.colCoilDiameter,
            this.colCoilMass,
            this.colNoOfTiers,
            this.colNoOfDunnages,
            this.colCoilArr,
            this.colDunnageOutermostDist,
            this.colBreadthOfDunnage,
            this.colKeyCoil,
            this.colKeyCoilIndex,
            this.colNumberOfLoadPointDunnages,
            this.colCGDistAP,
            this.colCGDistCL,
            this.colCGDistBL,
            this.colFreeSurfaceCentreAP,
            this.colFreeSurfaceCentreCL,
            this.colRefPointCalculationUsed,
            this.colReferencePointX,
            this.colReferencePointY,
            this.colReferencePointZ});
            this.dataGridViewCompartmentLoads.ContextMenuStrip = this.contextMenuStripCL;
            this.dataGridViewCompartmentLoads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewCompartmentLoads.Location = new System.Drawing.Point(91, 0);
            this.dataGridViewCompartmentLoads.Name = "dataGridViewCompartmentLoads";
            this.dataGridViewCompartmentLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dataGridViewCompartmentLoads.RowHeadersWidth = 25;
            this.dataGridViewCompartmentLoads.RowTemplate.Height = 19;
            this.dataGridViewCompartmentLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewCompartmentLoads.ShowCellToolTips = false;
            this.dataGridViewCompartmentLoads.Size = new System.Drawing.Size(274, 186);
            this.dataGridViewCompartmentLoads.TabIndex = 9;
            this.dataGridViewCompartmentLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellContentClick);
            this.dataGridViewCompartmentLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellDoubleClick);
            this.dataGridViewCompartmentLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellEnter);
            this.dataGridViewCompartmentLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellLeave);
            this.dataGridViewCompartmentLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCompartmentLoads_CellMouseDown);
            this.dataGridViewCompartmentLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellMouseEnter);
            this.dataGridViewCompartmentLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellMouseLeave);
            this.dataGridViewCompartmentLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCompartmentLoads_CellValueChanged);
            this.dataGridViewCompartmentLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewCompartmentLoads_CurrentCellChanged);
            this.dataGridViewCompartmentLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewCompartmentLoads_DataError);
            this.dataGridViewCompartmentLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewCompartmentLoads_EditingControlShowing);
            this.dataGridViewCompartmentLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewCompartmentLoads_RowsAdded);
            this.dataGridViewCompartmentLoads.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridViewCompartmentLoads_RowPrePaint);
            this.dataGridViewCompartmentLoads.SelectionChanged += new System.EventHandler(this.dataGridViewCompartmentLoads_SelectionChanged);
            this.dataGridViewCompartmentLoads.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewCompartmentLoads_DragDrop);
            this.dataGridViewCompartmentLoads.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridViewCompartmentLoads_DragEnter);
            this.dataGridViewCompartmentLoads.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewCompartmentLoads_KeyDown);
            // 
            // colCompartment
            // 
            this.colCompartment.DataPropertyName = "CompartmentName";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colCompartment.DefaultCellStyle = dataGridViewCellStyle6;
            this.colCompartment.HeaderText = "Compartment\\nname";
            this.colCompartment.Name = "colCompartment";
            this.colCompartment.ReadOnly = true;
            this.colCompartment.Width = 95;
            // 
            // colCompartmentTypePS
            // 
            this.colCompartmentTypePS.DataPropertyName = "CompartmentType";
            this.colCompartmentTypePS.HeaderText = "Compartment type";
            this.colCompartmentTypePS.Name = "colCompartmentTypePS";
            this.colCompartmentTypePS.ReadOnly = true;
            this.colCompartmentTypePS.Visible = false;
            // 
            // colPressureValveEnabled
            // 
            this.colPressureValveEnabled.DataPropertyName = "PressureValveEnabled";
            this.colPressureValveEnabled.HeaderText = "PressureValveEnabled";
            this.colPressureValveEnabled.Name = "colPressureValveEnabled";
            this.colPressureValveEnabled.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colPressureValveEnabled.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPressureValveEnabled.Visible = false;
            // 
            // colLoadType
            // 
            this.colLoadType.DataPropertyName = "mCompLoadType";
            this.colLoadType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colLoadType.HeaderText = "Load type";
            this.colLoadType.Name = "colLoadType";
            this.colLoadType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colLoadType.ToolTipText = "Compartment load type";
            // 
            // colDensity
            // 
            this.colDensity.DataPropertyName = "mDensityStowageRate";
            this.colDensity.HeaderText = "Density\\n(t/m3)";
            this.colDensity.Name = "colDensity";
            this.colDensity.ToolTipText = "Load density";
            this.colDensity.Width = 55;
            // 
            // colFillCalculationUsed
            // 
            this.colFillCalculationUsed.DataPropertyName = "mPressureType";
            this.colFillCalculationUsed.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colFillCalculationUsed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colFillCalculationUsed.HeaderText = "Calculation of\\nfilling height";
            this.colFillCalculationUsed.Name = "colFillCalculationUsed";
            this.colFillCalculationUsed.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colFillCalculationUsed.ToolTipText = "Select how to calculate filling height";
            // 
            // colFillingHeight
            // 
            this.colFillingHeight.DataPropertyName = "mFillingHeightTopOfHatch";
            this.colFillingHeight.HeaderText = "Filling\\nheight\\nfrom BL\\n(mm)";
            this.colFillingHeight.Name = "colFillingHeight";
            this.colFillingHeight.ToolTipText = "Filling height from base line";
            this.colFillingHeight.Width = 70;
            // 
            // colPressureValveSetting
            // 
            this.colPressureValveSetting.DataPropertyName = "mPressureValveSettingS";
            this.colPressureValveSetting.HeaderText = "Design\\nvapour\\npressure\\n(kN/m2)";
            this.colPressureValveSetting.Name = "colPressureValveSetting";
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
        }
        #endregion
    }
}
