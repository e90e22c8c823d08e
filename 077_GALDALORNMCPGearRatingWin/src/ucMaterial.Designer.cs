using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucMaterial : GALDALOR.NMCP.GearRating.Win.TabPageBaseClass
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnPSpecification = new System.Windows.Forms.Button();
            this.cboWTreatment = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cboPTreatment = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lbWheel = new System.Windows.Forms.Label();
            this.lbPinion = new System.Windows.Forms.Label();
            this.lbMaterialName = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbMaterialTreatment = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbManufacturingMethod = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbHardening = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToothRootEL = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToothRootELObbebex = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbContactStressEL = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCaseDepthFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbYcstatic = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbSizeFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboWMethod = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboPMethod = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.btnWSpecification = new System.Windows.Forms.Button();
            this.txtWToothRootEL = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothRootEL = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToothRootFlim = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothRootFlim = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWContactStressEL = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPContactStressEL = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWCaseDepthFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPCaseDepthFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWYcstatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPYcstatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWSizeFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPSizeFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbPleaseComplete = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPName = new System.Windows.Forms.TextBox();
            this.txtWName = new System.Windows.Forms.TextBox();
            this.panelStresses = new System.Windows.Forms.Panel();
            this.panelLifeFactors = new System.Windows.Forms.Panel();
            this.lbContactStressLFStatic = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToothRootLF1E10 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmaB = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmaY = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSigmaBW = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtSigmaBP = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtSigmaYW = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtSigmaYP = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtE2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtE1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblE = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtWContactStressLF1E10 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPContactStressLF1E10 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbContactStressLF1E10 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtWToothRootLF1E10 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothRootLF1E10 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbToothRootLFStatic = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.PanelMelvenixSelections = new System.Windows.Forms.Panel();
            this.PanelIsoSelections = new System.Windows.Forms.Panel();
            this.lblIsoQuality = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboIsoQualityP = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboIsoQualityW = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lblIsoMaterial = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboIsoMaterialP = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboIsoMaterialW = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lblIsoTreatment = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboIsoTreatmentP = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboIsoTreatmentW = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.PanelIsObbebexClass = new System.Windows.Forms.Panel();
            this.lblIsoObbebexMaterial = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboIsoObbebexMaterialP = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboIsoObbebexMaterialW = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lblIsoAlternatingTooth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboIsoAlternatingToothP = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cboIsoAlternatingToothW = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.lbContactStressLF1E7 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtWToothRootLFStatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothRootLFStatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWContactStressLFStatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPContactStressLFStatic = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWContactStressLF1E7 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPContactStressLF1E7 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblYn1Location = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblYn2Location = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblZn1Location = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblZn2Location = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblZn3Location = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmaYLocation = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmaBLocation = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblELocation = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).BeginInit();
            this.panelStresses.SuspendLayout();
            this.panelLifeFactors.SuspendLayout();
            this.PanelMelvenixSelections.SuspendLayout();
            this.PanelIsoSelections.SuspendLayout();
            this.PanelIsObbebexClass.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPSpecification
            // 
            this.btnPSpecification.Enabled = false;
            this.btnPSpecification.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3));
            this.btnPSpecification.Name = "btnPSpecification";
            this.btnPSpecification.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnPSpecification.TabIndex = 14;
            this.btnPSpecification.Text = "Specify...";
            this.btnPSpecification.UseVisualStyleBackColor = true;
            this.btnPSpecification.Click += new System.EventHandler(this.btnPSpecification_Click);
            // 
            // cboWTreatment
            // 
            this.cboWTreatment.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cboWTreatment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWTreatment.DropDownWidth = 400;
            this.cboWTreatment.FormattingEnabled = true;
            this.cboWTreatment.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue( 4));
            this.cboWTreatment.Name = "cboWTreatment";
            this.cboWTreatment.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cboWTreatment.TabIndex = 35;
            // 
            // dataBindingSource
            // 
            this.dataBindingSource.DataSource = typeof(GALDALOR.NMCP.GearRating.Model.Data);
            // 
            // cboPTreatment
            // 
            this.cboPTreatment.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cboPTreatment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPTreatment.DropDownWidth = 400;
            this.cboPTreatment.FormattingEnabled = true;
            this.cboPTreatment.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(324), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4));
            this.cboPTreatment.Name = "cboPTreatment";
            this.cboPTreatment.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cboPTreatment.TabIndex = 4;
            // 
            // lbWheel
            // 
            this.lbWheel.AutoSize = true;
            this.lbWheel.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(650), 0);
            this.lbWheel.Name = "lbWheel";
            this.lbWheel.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(48), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.lbWheel.TabIndex = 33;
            this.lbWheel.Text = "Wheel";
            // 
            // lbPinion
            // 
            this.lbPinion.AutoSize = true;
            this.lbPinion.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(517), 0);
            this.lbPinion.Name = "lbPinion";
            this.lbPinion.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(47), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.lbPinion.TabIndex = 0;
            this.lbPinion.Text = "Pinion";
            // 
            // lbMaterialName
            // 
            this.lbMaterialName.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbMaterialName.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(7), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.lbMaterialName.Name = "lbMaterialName";
            this.lbMaterialName.ShowToolTip = false;
            this.lbMaterialName.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(313), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbMaterialName.String = "Name/standard";
            this.lbMaterialName.TabIndex = 1;
            this.lbMaterialName.TabStop = false;
            this.lbMaterialName.Tooltip = "";
            // 
            // lbMaterialTreatment
            // 
            this.lbMaterialTreatment.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbMaterialTreatment.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.lbMaterialTreatment.Name = "lbMaterialTreatment";
            this.lbMaterialTreatment.ShowToolTip = false;
            this.lbMaterialTreatment.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbMaterialTreatment.String = "Treatment";
            this.lbMaterialTreatment.TabIndex = 3;
            this.lbMaterialTreatment.TabStop = false;
            this.lbMaterialTreatment.Tooltip = "";
            // 
            // lbManufacturingMethod
            // 
            this.lbManufacturingMethod.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbManufacturingMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(32));
            this.lbManufacturingMethod.Name = "lbManufacturingMethod";
            this.lbManufacturingMethod.ShowToolTip = false;
            this.lbManufacturingMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(225), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbManufacturingMethod.String = "Manufacturing method";
            this.lbManufacturingMethod.TabIndex = 5;
            this.lbManufacturingMethod.TabStop = false;
            this.lbManufacturingMethod.Tooltip = "";
            // 
            // lbHardening
            // 
            this.lbHardening.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbHardening.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3));
            this.lbHardening.Name = "lbHardening";
            this.lbHardening.ShowToolTip = false;
            this.lbHardening.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(313), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbHardening.String = "Hardening specification";
            this.lbHardening.TabIndex = 13;
            this.lbHardening.TabStop = false;
            this.lbHardening.Tooltip = "";
            // 
            // lbToothRootEL
            // 
            this.lbToothRootEL.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbToothRootEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(30));
            this.lbToothRootEL.Name = "lbToothRootEL";
            this.lbToothRootEL.ShowToolTip = false;
            this.lbToothRootEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToothRootEL.String = "Endurance limit for tooth root fatigue, |2s|3FE 1,2";
            this.lbToothRootEL.TabIndex = 15;
            this.lbToothRootEL.TabStop = false;
            this.lbToothRootEL.Tooltip = "";
            // 
            // lbToothRootELObbebex
            // 
            this.lbToothRootELObbebex.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbToothRootELObbebex.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(30));
            this.lbToothRootELObbebex.Name = "lbToothRootELObbebex";
            this.lbToothRootELObbebex.ShowToolTip = false;
            this.lbToothRootELObbebex.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToothRootELObbebex.String = "Endurance limit for tooth root fatigue, |2s|3Flim 1,2";
            this.lbToothRootELObbebex.TabIndex = 15;
            this.lbToothRootELObbebex.TabStop = false;
            this.lbToothRootELObbebex.Tooltip = "";
            // 
            // lbContactStressEL
            // 
            this.lbContactStressEL.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbContactStressEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(57));
            this.lbContactStressEL.Name = "lbContactStressEL";
            this.lbContactStressEL.ShowToolTip = false;
            this.lbContactStressEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbContactStressEL.String = "Endurance limit for contact stresses, |2s|3Hlim 1,2";
            this.lbContactStressEL.TabIndex = 17;
            this.lbContactStressEL.TabStop = false;
            this.lbContactStressEL.Tooltip = "";
            // 
            // lbCaseDepthFactor
            // 
            this.lbCaseDepthFactor.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbCaseDepthFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(84));
            this.lbCaseDepthFactor.Name = "lbCaseDepthFactor";
            this.lbCaseDepthFactor.ShowToolTip = false;
            this.lbCaseDepthFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbCaseDepthFactor.String = "Case depth factor for endurance limit, Y|3c 1,2";
            this.lbCaseDepthFactor.TabIndex = 19;
            this.lbCaseDepthFactor.TabStop = false;
            this.lbCaseDepthFactor.Tooltip = "";
            // 
            // lbYcstatic
            // 
            this.lbYcstatic.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbYcstatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(111));
            this.lbYcstatic.Name = "lbYcstatic";
            this.lbYcstatic.ShowToolTip = false;
            this.lbYcstatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(313), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbYcstatic.String = "Y|3c, static 1,2";
            this.lbYcstatic.TabIndex = 21;
            this.lbYcstatic.TabStop = false;
            this.lbYcstatic.Tooltip = "";
            // 
            // lbSizeFactor
            // 
            this.lbSizeFactor.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbSizeFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(138));
            this.lbSizeFactor.Name = "lbSizeFactor";
            this.lbSizeFactor.ShowToolTip = false;
            this.lbSizeFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(313), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbSizeFactor.String = "Size factor, Z|3X 1,2";
            this.lbSizeFactor.TabIndex = 32;
            this.lbSizeFactor.TabStop = false;
            this.lbSizeFactor.Tooltip = "";
            this.lbSizeFactor.Visible = false;
            // 
            // cboWMethod
            // 
            this.cboWMethod.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialMethod", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cboWMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWMethod.DropDownWidth = 400;
            this.cboWMethod.FormattingEnabled = true;
            this.cboWMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.cboWMethod.Name = "cboWMethod";
            this.cboWMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cboWMethod.TabIndex = 36;
            // 
            // cboPMethod
            // 
            this.cboPMethod.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialMethod", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cboPMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPMethod.DropDownWidth = 400;
            this.cboPMethod.FormattingEnabled = true;
            this.cboPMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(324), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.cboPMethod.Name = "cboPMethod";
            this.cboPMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cboPMethod.TabIndex = 6;
            // 
            // btnWSpecification
            // 
            this.btnWSpecification.Enabled = false;
            this.btnWSpecification.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2));
            this.btnWSpecification.Name = "btnWSpecification";
            this.btnWSpecification.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnWSpecification.TabIndex = 40;
            this.btnWSpecification.Text = "Specify...";
            this.btnWSpecification.UseVisualStyleBackColor = true;
            this.btnWSpecification.Click += new System.EventHandler(this.btnWSpecification_Click);
            // 
            // txtWToothRootEL
            // 
            this.txtWToothRootEL.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToothRootFatigueEnduranceLimit", true));
            this.txtWToothRootEL.Decimals = 2;
            this.txtWToothRootEL.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWToothRootEL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothRootEL.ForceNumeric = true;
            this.txtWToothRootEL.ForeColor = System.Drawing.Color.Black;
            this.txtWToothRootEL.FormatType = "";
            this.txtWToothRootEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.txtWToothRootEL.LockNumericInput = false;
            this.txtWToothRootEL.Maximum = 0D;
            this.txtWToothRootEL.Minimum = 0D;
            this.txtWToothRootEL.Name = "txtWToothRootEL";
            this.txtWToothRootEL.Physical = "Pressure/Stress";
            this.txtWToothRootEL.RangeCheck = false;
            this.txtWToothRootEL.RangeCheckWarningText = null;
            this.txtWToothRootEL.ReadOnly = false;
            this.txtWToothRootEL.ScientificFormat = false;
            this.txtWToothRootEL.ShowToolTip = false;
            this.txtWToothRootEL.ShowUnit = true;
            this.txtWToothRootEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(156), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToothRootEL.StorageUnit = "N/mm^2";
            this.txtWToothRootEL.TabIndex = 60;
            this.txtWToothRootEL.Unit = "N/mm^2";
            this.txtWToothRootEL.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWToothRootEL.UnitOffset = 17;
            this.txtWToothRootEL.Value = 0D;
            this.txtWToothRootEL.ValueDouble = 0D;
            // 
            // txtPToothRootEL
            // 
            this.txtPToothRootEL.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToothRootFatigueEnduranceLimit", true));
            this.txtPToothRootEL.Decimals = 2;
            this.txtPToothRootEL.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPToothRootEL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothRootEL.ForceNumeric = true;
            this.txtPToothRootEL.ForeColor = System.Drawing.Color.Black;
            this.txtPToothRootEL.FormatType = "";
            this.txtPToothRootEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.txtPToothRootEL.LockNumericInput = false;
            this.txtPToothRootEL.Maximum = 0D;
            this.txtPToothRootEL.Minimum = 0D;
            this.txtPToothRootEL.Name = "txtPToothRootEL";
            this.txtPToothRootEL.Physical = "Pressure/Stress";
            this.txtPToothRootEL.RangeCheck = false;
            this.txtPToothRootEL.RangeCheckWarningText = null;
            this.txtPToothRootEL.ReadOnly = false;
            this.txtPToothRootEL.ScientificFormat = false;
            this.txtPToothRootEL.ShowToolTip = false;
            this.txtPToothRootEL.ShowUnit = true;
            this.txtPToothRootEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToothRootEL.StorageUnit = "N/mm^2";
            this.txtPToothRootEL.TabIndex = 50;
            this.txtPToothRootEL.Unit = "N/mm^2";
            this.txtPToothRootEL.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPToothRootEL.UnitOffset = 17;
            this.txtPToothRootEL.Value = 0D;
            this.txtPToothRootEL.ValueDouble = 0D;
            // 
            // txtWToothRootFlim
            // 
            this.txtWToothRootFlim.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToothRootFatigueEnduranceLimitIsoAndObbebex", true));
            this.txtWToothRootFlim.Decimals = 2;
            this.txtWToothRootFlim.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWToothRootFlim.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothRootFlim.ForceNumeric = true;
            this.txtWToothRootFlim.ForeColor = System.Drawing.Color.Black;
            this.txtWToothRootFlim.FormatType = "";
            this.txtWToothRootFlim.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.txtWToothRootFlim.LockNumericInput = false;
            this.txtWToothRootFlim.Maximum = 0D;
            this.txtWToothRootFlim.Minimum = 0D;
            this.txtWToothRootFlim.Name = "txtWToothRootFlim";
            this.txtWToothRootFlim.Physical = "Pressure/Stress";
            this.txtWToothRootFlim.RangeCheck = false;
            this.txtWToothRootFlim.RangeCheckWarningText = null;
            this.txtWToothRootFlim.ReadOnly = false;
            this.txtWToothRootFlim.ScientificFormat = false;
            this.txtWToothRootFlim.ShowToolTip = false;
            this.txtWToothRootFlim.ShowUnit = true;
            this.txtWToothRootFlim.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(156), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToothRootFlim.StorageUnit = "N/mm^2";
            this.txtWToothRootFlim.TabIndex = 60;
            this.txtWToothRootFlim.Unit = "N/mm^2";
            this.txtWToothRootFlim.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWToothRootFlim.UnitOffset = 17;
            this.txtWToothRootFlim.Value = 0D;
            this.txtWToothRootFlim.ValueDouble = 0D;
            // 
            // txtPToothRootFlim
            // 
            this.txtPToothRootFlim.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToothRootFatigueEnduranceLimitIsoAndObbebex", true));
            this.txtPToothRootFlim.Decimals = 2;
            this.txtPToothRootFlim.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPToothRootFlim.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothRootFlim.ForceNumeric = true;
            this.txtPToothRootFlim.ForeColor = System.Drawing.Color.Black;
            this.txtPToothRootFlim.FormatType = "";
            this.txtPToothRootFlim.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31));
            this.txtPToothRootFlim.LockNumericInput = false;
            this.txtPToothRootFlim.Maximum = 0D;
            this.txtPToothRootFlim.Minimum = 0D;
            this.txtPToothRootFlim.Name = "txtPToothRootFlim";
            this.txtPToothRootFlim.Physical = "Pressure/Stress";
            this.txtPToothRootFlim.RangeCheck = false;
            this.txtPToothRootFlim.RangeCheckWarningText = null;
            this.txtPToothRootFlim.ReadOnly = false;
            this.txtPToothRootFlim.ScientificFormat = false;
            this.txtPToothRootFlim.ShowToolTip = false;
            this.txtPToothRootFlim.ShowUnit = true;
            this.txtPToothRootFlim.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToothRootFlim.StorageUnit = "N/mm^2";
            this.txtPToothRootFlim.TabIndex = 50;
            this.txtPToothRootFlim.Unit = "N/mm^2";
            this.txtPToothRootFlim.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPToothRootFlim.UnitOffset = 17;
            this.txtPToothRootFlim.Value = 0D;
            this.txtPToothRootFlim.ValueDouble = 0D;
            // 
            // txtWContactStressEL
            // 
            this.txtWContactStressEL.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WContactStressEnduranceLimit", true));
            this.txtWContactStressEL.Decimals = 2;
            this.txtWContactStressEL.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWContactStressEL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWContactStressEL.ForceNumeric = true;
            this.txtWContactStressEL.ForeColor = System.Drawing.Color.Black;
            this.txtWContactStressEL.FormatType = "";
            this.txtWContactStressEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(58));
            this.txtWContactStressEL.LockNumericInput = false;
            this.txtWContactStressEL.Maximum = 0D;
            this.txtWContactStressEL.Minimum = 0D;
            this.txtWContactStressEL.Name = "txtWContactStressEL";
            this.txtWContactStressEL.Physical = "Pressure/Stress";
            this.txtWContactStressEL.RangeCheck = false;
            this.txtWContactStressEL.RangeCheckWarningText = null;
            this.txtWContactStressEL.ReadOnly = false;
            this.txtWContactStressEL.ScientificFormat = false;
            this.txtWContactStressEL.ShowToolTip = false;
            this.txtWContactStressEL.ShowUnit = true;
            this.txtWContactStressEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(171), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWContactStressEL.StorageUnit = "N/mm^2";
            this.txtWContactStressEL.TabIndex = 61;
            this.txtWContactStressEL.Unit = "N/mm^2";
            this.txtWContactStressEL.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWContactStressEL.UnitOffset = 17;
            this.txtWContactStressEL.Value = 0D;
            this.txtWContactStressEL.ValueDouble = 0D;
            // 
            // txtPContactStressEL
            // 
            this.txtPContactStressEL.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PContactStressEnduranceLimit", true));
            this.txtPContactStressEL.Decimals = 2;
            this.txtPContactStressEL.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPContactStressEL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPContactStressEL.ForceNumeric = true;
            this.txtPContactStressEL.ForeColor = System.Drawing.Color.Black;
            this.txtPContactStressEL.FormatType = "";
            this.txtPContactStressEL.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(58));
            this.txtPContactStressEL.LockNumericInput = false;
            this.txtPContactStressEL.Maximum = 0D;
            this.txtPContactStressEL.Minimum = 0D;
            this.txtPContactStressEL.Name = "txtPContactStressEL";
            this.txtPContactStressEL.Physical = "Pressure/Stress";
            this.txtPContactStressEL.RangeCheck = false;
            this.txtPContactStressEL.RangeCheckWarningText = null;
            this.txtPContactStressEL.ReadOnly = false;
            this.txtPContactStressEL.ScientificFormat = false;
            this.txtPContactStressEL.ShowToolTip = false;
            this.txtPContactStressEL.ShowUnit = true;
            this.txtPContactStressEL.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPContactStressEL.StorageUnit = "N/mm^2";
            this.txtPContactStressEL.TabIndex = 51;
            this.txtPContactStressEL.Unit = "N/mm^2";
            this.txtPContactStressEL.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPContactStressEL.UnitOffset = 51;
            this.txtPContactStressEL.Value = 0D;
            this.txtPContactStressEL.ValueDouble = 0D;
            // 
            // txtWCaseDepthFactor
            // 
            this.txtWCaseDepthFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WCaseDepthFactor", true));
            this.txtWCaseDepthFactor.Decimals = 2;
            this.txtWCaseDepthFactor.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWCaseDepthFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWCaseDepthFactor.ForceNumeric = true;
            this.txtWCaseDepthFactor.ForeColor = System.Drawing.Color.Black;
            this.txtWCaseDepthFactor.FormatType = "";
            this.txtWCaseDepthFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(83));
            this.txtWCaseDepthFactor.LockNumericInput = false;
            this.txtWCaseDepthFactor.Maximum = 0D;
            this.txtWCaseDepthFactor.Minimum = 0D;
            this.txtWCaseDepthFactor.Name = "txtWCaseDepthFactor";
            this.txtWCaseDepthFactor.Physical = "";
            this.txtWCaseDepthFactor.RangeCheck = false;
            this.txtWCaseDepthFactor.RangeCheckWarningText = null;
            this.txtWCaseDepthFactor.ReadOnly = true;
            this.txtWCaseDepthFactor.ScientificFormat = false;
            this.txtWCaseDepthFactor.ShowToolTip = false;
            this.txtWCaseDepthFactor.ShowUnit = true;
            this.txtWCaseDepthFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWCaseDepthFactor.StorageUnit = "";
            this.txtWCaseDepthFactor.TabIndex = 43;
            this.txtWCaseDepthFactor.TabStop = false;
            this.txtWCaseDepthFactor.Unit = "";
            this.txtWCaseDepthFactor.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWCaseDepthFactor.UnitOffset = 17;
            this.txtWCaseDepthFactor.Value = 0D;
            this.txtWCaseDepthFactor.ValueDouble = 0D;
            // 
            // txtPCaseDepthFactor
            // 
            this.txtPCaseDepthFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PCaseDepthFactor", true));
            this.txtPCaseDepthFactor.Decimals = 2;
            this.txtPCaseDepthFactor.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPCaseDepthFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPCaseDepthFactor.ForceNumeric = true;
            this.txtPCaseDepthFactor.ForeColor = System.Drawing.Color.Black;
            this.txtPCaseDepthFactor.FormatType = "";
            this.txtPCaseDepthFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(83));
            this.txtPCaseDepthFactor.LockNumericInput = false;
            this.txtPCaseDepthFactor.Maximum = 0D;
            this.txtPCaseDepthFactor.Minimum = 0D;
            this.txtPCaseDepthFactor.Name = "txtPCaseDepthFactor";
            this.txtPCaseDepthFactor.Physical = "";
            this.txtPCaseDepthFactor.RangeCheck = false;
            this.txtPCaseDepthFactor.RangeCheckWarningText = null;
            this.txtPCaseDepthFactor.ReadOnly = true;
            this.txtPCaseDepthFactor.ScientificFormat = false;
            this.txtPCaseDepthFactor.ShowToolTip = false;
            this.txtPCaseDepthFactor.ShowUnit = true;
            this.txtPCaseDepthFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPCaseDepthFactor.StorageUnit = "";
            this.txtPCaseDepthFactor.TabIndex = 20;
            this.txtPCaseDepthFactor.TabStop = false;
            this.txtPCaseDepthFactor.Unit = "";
            this.txtPCaseDepthFactor.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPCaseDepthFactor.UnitOffset = 17;
            this.txtPCaseDepthFactor.Value = 0D;
            this.txtPCaseDepthFactor.ValueDouble = 0D;
            // 
            // txtWYcstatic
            // 
            this.txtWYcstatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WY_C_Static", true));
            this.txtWYcstatic.Decimals = 2;
            this.txtWYcstatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWYcstatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWYcstatic.ForceNumeric = true;
            this.txtWYcstatic.ForeColor = System.Drawing.Color.Black;
            this.txtWYcstatic.FormatType = "";
            this.txtWYcstatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110));
            this.txtWYcstatic.LockNumericInput = false;
            this.txtWYcstatic.Maximum = 0D;
            this.txtWYcstatic.Minimum = 0D;
            this.txtWYcstatic.Name = "txtWYcstatic";
            this.txtWYcstatic.Physical = "";
            this.txtWYcstatic.RangeCheck = false;
            this.txtWYcstatic.RangeCheckWarningText = null;
            this.txtWYcstatic.ReadOnly = true;
            this.txtWYcstatic.ScientificFormat = false;
            this.txtWYcstatic.ShowToolTip = false;
            this.txtWYcstatic.ShowUnit = true;
            this.txtWYcstatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWYcstatic.StorageUnit = "";
            this.txtWYcstatic.TabIndex = 44;
            this.txtWYcstatic.TabStop = false;
            this.txtWYcstatic.Unit = "";
            this.txtWYcstatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWYcstatic.UnitOffset = 17;
            this.txtWYcstatic.Value = 0D;
            this.txtWYcstatic.ValueDouble = 0D;
            // 
            // txtPYcstatic
            // 
            this.txtPYcstatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PY_C_Static", true));
            this.txtPYcstatic.Decimals = 2;
            this.txtPYcstatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPYcstatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPYcstatic.ForceNumeric = true;
            this.txtPYcstatic.ForeColor = System.Drawing.Color.Black;
            this.txtPYcstatic.FormatType = "";
            this.txtPYcstatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110));
            this.txtPYcstatic.LockNumericInput = false;
            this.txtPYcstatic.Maximum = 0D;
            this.txtPYcstatic.Minimum = 0D;
            this.txtPYcstatic.Name = "txtPYcstatic";
            this.txtPYcstatic.Physical = "";
            this.txtPYcstatic.RangeCheck = false;
            this.txtPYcstatic.RangeCheckWarningText = null;
            this.txtPYcstatic.ReadOnly = true;
            this.txtPYcstatic.ScientificFormat = false;
            this.txtPYcstatic.ShowToolTip = false;
            this.txtPYcstatic.ShowUnit = true;
            this.txtPYcstatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPYcstatic.StorageUnit = "";
            this.txtPYcstatic.TabIndex = 22;
            this.txtPYcstatic.TabStop = false;
            this.txtPYcstatic.Unit = "";
            this.txtPYcstatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPYcstatic.UnitOffset = 17;
            this.txtPYcstatic.Value = 0D;
            this.txtPYcstatic.ValueDouble = 0D;
            // 
            // txtWSizeFactor
            // 
            this.txtWSizeFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WSizeFactor", true));
            this.txtWSizeFactor.Decimals = 2;
            this.txtWSizeFactor.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWSizeFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWSizeFactor.ForceNumeric = true;
            this.txtWSizeFactor.ForeColor = System.Drawing.Color.Black;
            this.txtWSizeFactor.FormatType = "";
            this.txtWSizeFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(137));
            this.txtWSizeFactor.LockNumericInput = false;
            this.txtWSizeFactor.Maximum = 0D;
            this.txtWSizeFactor.Minimum = 0D;
            this.txtWSizeFactor.Name = "txtWSizeFactor";
            this.txtWSizeFactor.Physical = "";
            this.txtWSizeFactor.RangeCheck = false;
            this.txtWSizeFactor.RangeCheckWarningText = null;
            this.txtWSizeFactor.ReadOnly = false;
            this.txtWSizeFactor.ScientificFormat = false;
            this.txtWSizeFactor.ShowToolTip = false;
            this.txtWSizeFactor.ShowUnit = true;
            this.txtWSizeFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWSizeFactor.StorageUnit = "";
            this.txtWSizeFactor.TabIndex = 104;
            this.txtWSizeFactor.Unit = "";
            this.txtWSizeFactor.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWSizeFactor.UnitOffset = 17;
            this.txtWSizeFactor.Value = 0D;
            this.txtWSizeFactor.ValueDouble = 0D;
            this.txtWSizeFactor.Visible = false;
            // 
            // txtPSizeFactor
            // 
            this.txtPSizeFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PSizeFactor", true));
            this.txtPSizeFactor.Decimals = 2;
            this.txtPSizeFactor.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPSizeFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPSizeFactor.ForceNumeric = true;
            this.txtPSizeFactor.ForeColor = System.Drawing.Color.Black;
            this.txtPSizeFactor.FormatType = "";
            this.txtPSizeFactor.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(137));
            this.txtPSizeFactor.LockNumericInput = false;
            this.txtPSizeFactor.Maximum = 0D;
            this.txtPSizeFactor.Minimum = 0D;
            this.txtPSizeFactor.Name = "txtPSizeFactor";
            this.txtPSizeFactor.Physical = "";
            this.txtPSizeFactor.RangeCheck = false;
            this.txtPSizeFactor.RangeCheckWarningText = null;
            this.txtPSizeFactor.ReadOnly = false;
            this.txtPSizeFactor.ScientificFormat = false;
            this.txtPSizeFactor.ShowToolTip = false;
            this.txtPSizeFactor.ShowUnit = true;
            this.txtPSizeFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPSizeFactor.StorageUnit = "";
            this.txtPSizeFactor.TabIndex = 54;
            this.txtPSizeFactor.Unit = "";
            this.txtPSizeFactor.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPSizeFactor.UnitOffset = 17;
            this.txtPSizeFactor.Value = 0D;
            this.txtPSizeFactor.ValueDouble = 0D;
            this.txtPSizeFactor.Visible = false;
            // 
            // lbPleaseComplete
            // 
            this.lbPleaseComplete.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lbPleaseComplete.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325));
            this.lbPleaseComplete.Name = "lbPleaseComplete";
            this.lbPleaseComplete.ShowToolTip = false;
            this.lbPleaseComplete.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbPleaseComplete.String = "|bPlease complete the geometry input!|b";
            this.lbPleaseComplete.TabIndex = 35;
            this.lbPleaseComplete.TabStop = false;
            this.lbPleaseComplete.Tooltip = "";
            this.lbPleaseComplete.Visible = false;
            // 
            // txtPName
            // 
            this.txtPName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialName", true));
            this.txtPName.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(328), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPName.Name = "txtPName";
            this.txtPName.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(22));
            this.txtPName.TabIndex = 2;
            // 
            // txtWName
            // 
            this.txtWName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialName", true));
            this.txtWName.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(657), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWName.Name = "txtWName";
            this.txtWName.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(22));
            this.txtWName.TabIndex = 34;
            // 
            // panelStresses
            // 
            this.panelStresses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelStresses.Controls.Add(this.panelLifeFactors);
            this.panelStresses.Controls.Add(this.lbPleaseComplete);
            this.panelStresses.Controls.Add(this.lbHardening);
            this.panelStresses.Controls.Add(this.txtWContactStressEL);
            this.panelStresses.Controls.Add(this.txtWToothRootEL);
            this.panelStresses.Controls.Add(this.txtWToothRootFlim);
            this.panelStresses.Controls.Add(this.btnPSpecification);
            this.panelStresses.Controls.Add(this.lbToothRootEL);
            this.panelStresses.Controls.Add(this.lbToothRootELObbebex);
            this.panelStresses.Controls.Add(this.lbContactStressEL);
            this.panelStresses.Controls.Add(this.lbCaseDepthFactor);
            this.panelStresses.Controls.Add(this.txtWSizeFactor);
            this.panelStresses.Controls.Add(this.lbYcstatic);
            this.panelStresses.Controls.Add(this.txtPSizeFactor);
            this.panelStresses.Controls.Add(this.lbSizeFactor);
            this.panelStresses.Controls.Add(this.txtWYcstatic);
            this.panelStresses.Controls.Add(this.txtPYcstatic);
            this.panelStresses.Controls.Add(this.btnWSpecification);
            this.panelStresses.Controls.Add(this.txtWCaseDepthFactor);
            this.panelStresses.Controls.Add(this.txtPToothRootEL);
            this.panelStresses.Controls.Add(this.txtPToothRootFlim);
            this.panelStresses.Controls.Add(this.txtPCaseDepthFactor);
            this.panelStresses.Controls.Add(this.txtPContactStressEL);
            this.panelStresses.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.panelStresses.Name = "panelStresses";
            this.panelStresses.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(908), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(358));
            this.panelStresses.TabIndex = 102;
            this.panelStresses.TabStop = true;
            // 
            // panelLifeFactors
            // 
            this.panelLifeFactors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLifeFactors.Controls.Add(this.lblELocation);
            this.panelLifeFactors.Controls.Add(this.lblSigmaBLocation);
            this.panelLifeFactors.Controls.Add(this.lblSigmaYLocation);
            this.panelLifeFactors.Controls.Add(this.lblZn3Location);
            this.panelLifeFactors.Controls.Add(this.lblZn2Location);
            this.panelLifeFactors.Controls.Add(this.lblZn1Location);
            this.panelLifeFactors.Controls.Add(this.lblYn2Location);
            this.panelLifeFactors.Controls.Add(this.lblYn1Location);
            this.panelLifeFactors.Controls.Add(this.txtWContactStressLF1E7);
            this.panelLifeFactors.Controls.Add(this.txtPContactStressLF1E7);
            this.panelLifeFactors.Controls.Add(this.txtWContactStressLFStatic);
            this.panelLifeFactors.Controls.Add(this.txtPContactStressLFStatic);
            this.panelLifeFactors.Controls.Add(this.txtWToothRootLFStatic);
            this.panelLifeFactors.Controls.Add(this.txtPToothRootLFStatic);
            this.panelLifeFactors.Controls.Add(this.lbContactStressLF1E7);
            this.panelLifeFactors.Controls.Add(this.lbContactStressLFStatic);
            this.panelLifeFactors.Controls.Add(this.lbToothRootLF1E10);
            this.panelLifeFactors.Controls.Add(this.lblSigmaB);
            this.panelLifeFactors.Controls.Add(this.lblSigmaY);
            this.panelLifeFactors.Controls.Add(this.txtSigmaBW);
            this.panelLifeFactors.Controls.Add(this.txtSigmaBP);
            this.panelLifeFactors.Controls.Add(this.txtSigmaYW);
            this.panelLifeFactors.Controls.Add(this.txtSigmaYP);
            this.panelLifeFactors.Controls.Add(this.txtE2);
            this.panelLifeFactors.Controls.Add(this.txtE1);
            this.panelLifeFactors.Controls.Add(this.lblE);
            this.panelLifeFactors.Controls.Add(this.txtWContactStressLF1E10);
            this.panelLifeFactors.Controls.Add(this.txtPContactStressLF1E10);
            this.panelLifeFactors.Controls.Add(this.lbContactStressLF1E10);
            this.panelLifeFactors.Controls.Add(this.txtWToothRootLF1E10);
            this.panelLifeFactors.Controls.Add(this.txtPToothRootLF1E10);
            this.panelLifeFactors.Controls.Add(this.lbToothRootLFStatic);
            this.panelLifeFactors.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue( 0), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(165));
            this.panelLifeFactors.Name = "panelLifeFactors";
            this.panelLifeFactors.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(905), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(236));
            this.panelLifeFactors.TabIndex = 103;
            this.panelLifeFactors.TabStop = true;
            // 
            // lbContactStressLFStatic
            // 
            this.lbContactStressLFStatic.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lbContactStressLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(59));
            this.lbContactStressLFStatic.MeasuredWidth = 250;
            this.lbContactStressLFStatic.Name = "lbContactStressLFStatic";
            this.lbContactStressLFStatic.ShowToolTip = false;
            this.lbContactStressLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbContactStressLFStatic.String = "Life factor for contact stresses, Z|3NStatic 1,2";
            this.lbContactStressLFStatic.TabIndex = 102;
            this.lbContactStressLFStatic.TabStop = false;
            this.lbContactStressLFStatic.Tooltip = "";
            // 
            // lbToothRootLF1E10
            // 
            this.lbToothRootLF1E10.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lbToothRootLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(32));
            this.lbToothRootLF1E10.MeasuredWidth = 255;
            this.lbToothRootLF1E10.Name = "lbToothRootLF1E10";
            this.lbToothRootLF1E10.ShowToolTip = false;
            this.lbToothRootLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToothRootLF1E10.String = "Life factor for tooth root stresses, Y|3N1E10 1,2";
            this.lbToothRootLF1E10.TabIndex = 101;
            this.lbToothRootLF1E10.TabStop = false;
            this.lbToothRootLF1E10.Tooltip = "";
            // 
            // lblSigmaB
            // 
            this.lblSigmaB.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblSigmaB.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(168));
            this.lblSigmaB.MeasuredWidth = 154;
            this.lblSigmaB.Name = "lblSigmaB";
            this.lblSigmaB.ShowToolTip = false;
            this.lblSigmaB.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblSigmaB.String = "Tensile strength, base, |2s|3B";
            this.lblSigmaB.TabIndex = 100;
            this.lblSigmaB.TabStop = false;
            this.lblSigmaB.Tooltip = "";
            // 
            // lblSigmaY
            // 
            this.lblSigmaY.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblSigmaY.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(141));
            this.lblSigmaY.MeasuredWidth = 141;
            this.lblSigmaY.Name = "lblSigmaY";
            this.lblSigmaY.ShowToolTip = false;
            this.lblSigmaY.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblSigmaY.String = "Yield strength, base, |2s|3y";
            this.lblSigmaY.TabIndex = 29;
            this.lblSigmaY.TabStop = false;
            this.lblSigmaY.Tooltip = "";
            // 
            // txtSigmaBW
            // 
            this.txtSigmaBW.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WBaseMaterialTensileStrength", true));
            this.txtSigmaBW.Decimals = 0;
            this.txtSigmaBW.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtSigmaBW.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSigmaBW.ForceNumeric = true;
            this.txtSigmaBW.ForeColor = System.Drawing.Color.Black;
            this.txtSigmaBW.FormatType = "";
            this.txtSigmaBW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(650), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(168));
            this.txtSigmaBW.LockNumericInput = false;
            this.txtSigmaBW.Maximum = 0D;
            this.txtSigmaBW.Minimum = 0D;
            this.txtSigmaBW.Name = "txtSigmaBW";
            this.txtSigmaBW.Physical = "Pressure/Stress";
            this.txtSigmaBW.RangeCheck = false;
            this.txtSigmaBW.RangeCheckWarningText = null;
            this.txtSigmaBW.ReadOnly = false;
            this.txtSigmaBW.ScientificFormat = false;
            this.txtSigmaBW.ShowToolTip = false;
            this.txtSigmaBW.ShowUnit = true;
            this.txtSigmaBW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(156), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtSigmaBW.StorageUnit = "N/mm^2";
            this.txtSigmaBW.TabIndex = 84;
            this.txtSigmaBW.Unit = "N/mm^2";
            this.txtSigmaBW.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtSigmaBW.UnitOffset = 17;
            this.txtSigmaBW.Value = 0D;
            this.txtSigmaBW.ValueDouble = 0D;
            this.txtSigmaBW.Leave += new System.EventHandler(this.txtSigmaBW_Leave);
            // 
            // txtSigmaBP
            // 
            this.txtSigmaBP.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PBaseMaterialTensileStrength", true));
            this.txtSigmaBP.Decimals = 0;
            this.txtSigmaBP.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtSigmaBP.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSigmaBP.ForceNumeric = true;
            this.txtSigmaBP.ForeColor = System.Drawing.Color.Black;
            this.txtSigmaBP.FormatType = "";
            this.txtSigmaBP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(488), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(168));
            this.txtSigmaBP.LockNumericInput = false;
            this.txtSigmaBP.Maximum = 0D;
            this.txtSigmaBP.Minimum = 0D;
            this.txtSigmaBP.Name = "txtSigmaBP";
            this.txtSigmaBP.Physical = "";
            this.txtSigmaBP.RangeCheck = false;
            this.txtSigmaBP.RangeCheckWarningText = null;
            this.txtSigmaBP.ReadOnly = false;
            this.txtSigmaBP.ScientificFormat = false;
            this.txtSigmaBP.ShowToolTip = false;
            this.txtSigmaBP.ShowUnit = true;
            this.txtSigmaBP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtSigmaBP.StorageUnit = "";
            this.txtSigmaBP.TabIndex = 74;
            this.txtSigmaBP.Unit = "";
            this.txtSigmaBP.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtSigmaBP.UnitOffset = 17;
            this.txtSigmaBP.Value = 0D;
            this.txtSigmaBP.ValueDouble = 0D;
            this.txtSigmaBP.Leave += new System.EventHandler(this.txtSigmaBP_Leave);
            // 
            // txtSigmaYW
            // 
            this.txtSigmaYW.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WBaseMaterialYieldStrength", true));
            this.txtSigmaYW.Decimals = 0;
            this.txtSigmaYW.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtSigmaYW.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSigmaYW.ForceNumeric = true;
            this.txtSigmaYW.ForeColor = System.Drawing.Color.Black;
            this.txtSigmaYW.FormatType = "";
            this.txtSigmaYW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(651), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(141));
            this.txtSigmaYW.LockNumericInput = false;
            this.txtSigmaYW.Maximum = 0D;
            this.txtSigmaYW.Minimum = 0D;
            this.txtSigmaYW.Name = "txtSigmaYW";
            this.txtSigmaYW.Physical = "Pressure/Stress";
            this.txtSigmaYW.RangeCheck = false;
            this.txtSigmaYW.RangeCheckWarningText = null;
            this.txtSigmaYW.ReadOnly = false;
            this.txtSigmaYW.ScientificFormat = false;
            this.txtSigmaYW.ShowToolTip = false;
            this.txtSigmaYW.ShowUnit = true;
            this.txtSigmaYW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(156), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtSigmaYW.StorageUnit = "N/mm^2";
            this.txtSigmaYW.TabIndex = 83;
            this.txtSigmaYW.Unit = "N/mm^2";
            this.txtSigmaYW.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtSigmaYW.UnitOffset = 17;
            this.txtSigmaYW.Value = 0D;
            this.txtSigmaYW.ValueDouble = 0D;
            // 
            // txtSigmaYP
            // 
            this.txtSigmaYP.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PBaseMaterialYieldStrength", true));
            this.txtSigmaYP.Decimals = 0;
            this.txtSigmaYP.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtSigmaYP.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSigmaYP.ForceNumeric = true;
            this.txtSigmaYP.ForeColor = System.Drawing.Color.Black;
            this.txtSigmaYP.FormatType = "";
            this.txtSigmaYP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(489), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(141));
            this.txtSigmaYP.LockNumericInput = false;
            this.txtSigmaYP.Maximum = 0D;
            this.txtSigmaYP.Minimum = 0D;
            this.txtSigmaYP.Name = "txtSigmaYP";
            this.txtSigmaYP.Physical = "";
            this.txtSigmaYP.RangeCheck = false;
            this.txtSigmaYP.RangeCheckWarningText = null;
            this.txtSigmaYP.ReadOnly = false;
            this.txtSigmaYP.ScientificFormat = false;
            this.txtSigmaYP.ShowToolTip = false;
            this.txtSigmaYP.ShowUnit = true;
            this.txtSigmaYP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtSigmaYP.StorageUnit = "";
            this.txtSigmaYP.TabIndex = 73;
            this.txtSigmaYP.Unit = "";
            this.txtSigmaYP.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtSigmaYP.UnitOffset = 17;
            this.txtSigmaYP.Value = 0D;
            this.txtSigmaYP.ValueDouble = 0D;
            // 
            // txtE2
            // 
            this.txtE2.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WElasticModule", true));
            this.txtE2.Decimals = 0;
            this.txtE2.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtE2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtE2.ForceNumeric = true;
            this.txtE2.ForeColor = System.Drawing.Color.Black;
            this.txtE2.FormatType = "";
            this.txtE2.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(650), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(197));
            this.txtE2.LockNumericInput = false;
            this.txtE2.Maximum = 0D;
            this.txtE2.Minimum = 0D;
            this.txtE2.Name = "txtE2";
            this.txtE2.Physical = "Pressure/Stress";
            this.txtE2.RangeCheck = false;
            this.txtE2.RangeCheckWarningText = null;
            this.txtE2.ReadOnly = false;
            this.txtE2.ScientificFormat = false;
            this.txtE2.ShowToolTip = false;
            this.txtE2.ShowUnit = true;
            this.txtE2.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(156), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtE2.StorageUnit = "N/mm^2";
            this.txtE2.TabIndex = 85;
            this.txtE2.Unit = "N/mm^2";
            this.txtE2.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtE2.UnitOffset = 17;
            this.txtE2.Value = 0D;
            this.txtE2.ValueDouble = 0D;
            // 
            // txtE1
            // 
            this.txtE1.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PElasticModule", true));
            this.txtE1.Decimals = 0;
            this.txtE1.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtE1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtE1.ForceNumeric = true;
            this.txtE1.ForeColor = System.Drawing.Color.Black;
            this.txtE1.FormatType = "";
            this.txtE1.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(488), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(197));
            this.txtE1.LockNumericInput = false;
            this.txtE1.Maximum = 0D;
            this.txtE1.Minimum = 0D;
            this.txtE1.Name = "txtE1";
            this.txtE1.Physical = "";
            this.txtE1.RangeCheck = false;
            this.txtE1.RangeCheckWarningText = null;
            this.txtE1.ReadOnly = false;
            this.txtE1.ScientificFormat = false;
            this.txtE1.ShowToolTip = false;
            this.txtE1.ShowUnit = true;
            this.txtE1.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtE1.StorageUnit = "";
            this.txtE1.TabIndex = 75;
            this.txtE1.Unit = "";
            this.txtE1.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtE1.UnitOffset = 17;
            this.txtE1.Value = 0D;
            this.txtE1.ValueDouble = 0D;
            // 
            // lblE
            // 
            this.lblE.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblE.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(195));
            this.lblE.MeasuredWidth = 154;
            this.lblE.Name = "lblE";
            this.lblE.ShowToolTip = false;
            this.lblE.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblE.String = "Modulus of elasticity, E|3 1,2";
            this.lblE.TabIndex = 27;
            this.lblE.TabStop = false;
            this.lblE.Tooltip = "";
            // 
            // txtWContactStressLF1E10
            // 
            this.txtWContactStressLF1E10.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WContactStressesLifeFactor", true));
            this.txtWContactStressLF1E10.Decimals = 2;
            this.txtWContactStressLF1E10.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWContactStressLF1E10.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWContactStressLF1E10.ForceNumeric = true;
            this.txtWContactStressLF1E10.ForeColor = System.Drawing.Color.Black;
            this.txtWContactStressLF1E10.FormatType = "";
            this.txtWContactStressLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(652), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(113));
            this.txtWContactStressLF1E10.LockNumericInput = false;
            this.txtWContactStressLF1E10.Maximum = 0D;
            this.txtWContactStressLF1E10.Minimum = 0D;
            this.txtWContactStressLF1E10.Name = "txtWContactStressLF1E10";
            this.txtWContactStressLF1E10.Physical = "";
            this.txtWContactStressLF1E10.RangeCheck = false;
            this.txtWContactStressLF1E10.RangeCheckWarningText = null;
            this.txtWContactStressLF1E10.ReadOnly = false;
            this.txtWContactStressLF1E10.ScientificFormat = false;
            this.txtWContactStressLF1E10.ShowToolTip = false;
            this.txtWContactStressLF1E10.ShowUnit = true;
            this.txtWContactStressLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtWContactStressLF1E10.StorageUnit = "";
            this.txtWContactStressLF1E10.TabIndex = 48;
            this.txtWContactStressLF1E10.Unit = "";
            this.txtWContactStressLF1E10.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWContactStressLF1E10.UnitOffset = 17;
            this.txtWContactStressLF1E10.Value = 0D;
            this.txtWContactStressLF1E10.ValueDouble = 0D;
            this.txtWContactStressLF1E10.Leave += new System.EventHandler(this.txtWContactStressLF_Leave);
            // 
            // txtPContactStressLF1E10
            // 
            this.txtPContactStressLF1E10.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PContactStressesLifeFactor", true));
            this.txtPContactStressLF1E10.Decimals = 2;
            this.txtPContactStressLF1E10.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPContactStressLF1E10.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPContactStressLF1E10.ForceNumeric = true;
            this.txtPContactStressLF1E10.ForeColor = System.Drawing.Color.Black;
            this.txtPContactStressLF1E10.FormatType = "";
            this.txtPContactStressLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(489), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(113));
            this.txtPContactStressLF1E10.LockNumericInput = false;
            this.txtPContactStressLF1E10.Maximum = 0D;
            this.txtPContactStressLF1E10.Minimum = 0D;
            this.txtPContactStressLF1E10.Name = "txtPContactStressLF1E10";
            this.txtPContactStressLF1E10.Physical = "";
            this.txtPContactStressLF1E10.RangeCheck = false;
            this.txtPContactStressLF1E10.RangeCheckWarningText = null;
            this.txtPContactStressLF1E10.ReadOnly = false;
            this.txtPContactStressLF1E10.ScientificFormat = false;
            this.txtPContactStressLF1E10.ShowToolTip = false;
            this.txtPContactStressLF1E10.ShowUnit = true;
            this.txtPContactStressLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtPContactStressLF1E10.StorageUnit = "";
            this.txtPContactStressLF1E10.TabIndex = 28;
            this.txtPContactStressLF1E10.Unit = "";
            this.txtPContactStressLF1E10.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPContactStressLF1E10.UnitOffset = 17;
            this.txtPContactStressLF1E10.Value = 0D;
            this.txtPContactStressLF1E10.ValueDouble = 0D;
            this.txtPContactStressLF1E10.Leave += new System.EventHandler(this.txtPContactStressLF_Leave);
            // 
            // lbContactStressLF1E10
            // 
            this.lbContactStressLF1E10.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lbContactStressLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(114));
            this.lbContactStressLF1E10.MeasuredWidth = 241;
            this.lbContactStressLF1E10.Name = "lbContactStressLF1E10";
            this.lbContactStressLF1E10.ShowToolTip = false;
            this.lbContactStressLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbContactStressLF1E10.String = "Life factor for contact stresses, Z|3N1E10 1,2";
            this.lbContactStressLF1E10.TabIndex = 25;
            this.lbContactStressLF1E10.TabStop = false;
            this.lbContactStressLF1E10.Tooltip = "";
            // 
            // txtWToothRootLF1E10
            // 
            this.txtWToothRootLF1E10.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToothRootStressesLifeFactor", true));
            this.txtWToothRootLF1E10.Decimals = 2;
            this.txtWToothRootLF1E10.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWToothRootLF1E10.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothRootLF1E10.ForceNumeric = true;
            this.txtWToothRootLF1E10.ForeColor = System.Drawing.Color.Black;
            this.txtWToothRootLF1E10.FormatType = "";
            this.txtWToothRootLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(32));
            this.txtWToothRootLF1E10.LockNumericInput = false;
            this.txtWToothRootLF1E10.Maximum = 0D;
            this.txtWToothRootLF1E10.Minimum = 0D;
            this.txtWToothRootLF1E10.Name = "txtWToothRootLF1E10";
            this.txtWToothRootLF1E10.Physical = "";
            this.txtWToothRootLF1E10.RangeCheck = false;
            this.txtWToothRootLF1E10.RangeCheckWarningText = null;
            this.txtWToothRootLF1E10.ReadOnly = false;
            this.txtWToothRootLF1E10.ScientificFormat = false;
            this.txtWToothRootLF1E10.ShowToolTip = false;
            this.txtWToothRootLF1E10.ShowUnit = true;
            this.txtWToothRootLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtWToothRootLF1E10.StorageUnit = "";
            this.txtWToothRootLF1E10.TabIndex = 45;
            this.txtWToothRootLF1E10.Unit = "";
            this.txtWToothRootLF1E10.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWToothRootLF1E10.UnitOffset = 17;
            this.txtWToothRootLF1E10.Value = 0D;
            this.txtWToothRootLF1E10.ValueDouble = 0D;
            this.txtWToothRootLF1E10.Leave += new System.EventHandler(this.txtWToothRootLF_Leave);
            // 
            // txtPToothRootLF1E10
            // 
            this.txtPToothRootLF1E10.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToothRootStressesLifeFactor", true));
            this.txtPToothRootLF1E10.Decimals = 2;
            this.txtPToothRootLF1E10.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPToothRootLF1E10.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothRootLF1E10.ForceNumeric = true;
            this.txtPToothRootLF1E10.ForeColor = System.Drawing.Color.Black;
            this.txtPToothRootLF1E10.FormatType = "";
            this.txtPToothRootLF1E10.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(32));
            this.txtPToothRootLF1E10.LockNumericInput = false;
            this.txtPToothRootLF1E10.Maximum = 0D;
            this.txtPToothRootLF1E10.Minimum = 0D;
            this.txtPToothRootLF1E10.Name = "txtPToothRootLF1E10";
            this.txtPToothRootLF1E10.Physical = "";
            this.txtPToothRootLF1E10.RangeCheck = false;
            this.txtPToothRootLF1E10.RangeCheckWarningText = null;
            this.txtPToothRootLF1E10.ReadOnly = false;
            this.txtPToothRootLF1E10.ScientificFormat = false;
            this.txtPToothRootLF1E10.ShowToolTip = false;
            this.txtPToothRootLF1E10.ShowUnit = true;
            this.txtPToothRootLF1E10.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtPToothRootLF1E10.StorageUnit = "";
            this.txtPToothRootLF1E10.TabIndex = 25;
            this.txtPToothRootLF1E10.Unit = "";
            this.txtPToothRootLF1E10.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPToothRootLF1E10.UnitOffset = 17;
            this.txtPToothRootLF1E10.Value = 0D;
            this.txtPToothRootLF1E10.ValueDouble = 0D;
            this.txtPToothRootLF1E10.Leave += new System.EventHandler(this.txtPToothRootLF_Leave);
            // 
            // lbToothRootLFStatic
            // 
            this.lbToothRootLFStatic.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lbToothRootLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.lbToothRootLFStatic.MeasuredWidth = 264;
            this.lbToothRootLFStatic.Name = "lbToothRootLFStatic";
            this.lbToothRootLFStatic.ShowToolTip = false;
            this.lbToothRootLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToothRootLFStatic.String = "Life factor for tooth root stresses, Y|3NStatic 1,2";
            this.lbToothRootLFStatic.TabIndex = 23;
            this.lbToothRootLFStatic.TabStop = false;
            this.lbToothRootLFStatic.Tooltip = "";
            // 
            // PanelMelvenixSelections
            // 
            this.PanelMelvenixSelections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelMelvenixSelections.Controls.Add(this.lbMaterialTreatment);
            this.PanelMelvenixSelections.Controls.Add(this.cboPTreatment);
            this.PanelMelvenixSelections.Controls.Add(this.cboWTreatment);
            this.PanelMelvenixSelections.Controls.Add(this.lbManufacturingMethod);
            this.PanelMelvenixSelections.Controls.Add(this.cboWMethod);
            this.PanelMelvenixSelections.Controls.Add(this.cboPMethod);
            this.PanelMelvenixSelections.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(51));
            this.PanelMelvenixSelections.Name = "PanelMelvenixSelections";
            this.PanelMelvenixSelections.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(908), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(63));
            this.PanelMelvenixSelections.TabIndex = 100;
            // 
            // PanelIsoSelections
            // 
            this.PanelIsoSelections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelIsoSelections.Controls.Add(this.lblIsoQuality);
            this.PanelIsoSelections.Controls.Add(this.cboIsoQualityP);
            this.PanelIsoSelections.Controls.Add(this.cboIsoQualityW);
            this.PanelIsoSelections.Controls.Add(this.lblIsoMaterial);
            this.PanelIsoSelections.Controls.Add(this.cboIsoMaterialP);
            this.PanelIsoSelections.Controls.Add(this.cboIsoMaterialW);
            this.PanelIsoSelections.Controls.Add(this.lblIsoTreatment);
            this.PanelIsoSelections.Controls.Add(this.cboIsoTreatmentP);
            this.PanelIsoSelections.Controls.Add(this.cboIsoTreatmentW);
            this.PanelIsoSelections.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(7), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(569));
            this.PanelIsoSelections.Name = "PanelIsoSelections";
            this.PanelIsoSelections.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(908), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(95));
            this.PanelIsoSelections.TabIndex = 101;
            this.PanelIsoSelections.TabStop = true;
            // 
            // lblIsoQuality
            // 
            this.lblIsoQuality.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblIsoQuality.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(36));
            this.lblIsoQuality.MeasuredWidth = 75;
            this.lblIsoQuality.Name = "lblIsoQuality";
            this.lblIsoQuality.ShowToolTip = false;
            this.lblIsoQuality.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblIsoQuality.String = "Quality class";
            this.lblIsoQuality.TabIndex = 9;
            this.lblIsoQuality.TabStop = false;
            this.lblIsoQuality.Tooltip = "";
            // 
            // cboIsoQualityP
            // 
            this.cboIsoQualityP.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialQualityIso", true));
            this.cboIsoQualityP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoQualityP.DropDownWidth = 400;
            this.cboIsoQualityP.FormattingEnabled = true;
            this.cboIsoQualityP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(35));
            this.cboIsoQualityP.Name = "cboIsoQualityP";
            this.cboIsoQualityP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoQualityP.TabIndex = 10;
            // 
            // cboIsoQualityW
            // 
            this.cboIsoQualityW.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialQualityIso", true));
            this.cboIsoQualityW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoQualityW.DropDownWidth = 400;
            this.cboIsoQualityW.FormattingEnabled = true;
            this.cboIsoQualityW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(654), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(35));
            this.cboIsoQualityW.Name = "cboIsoQualityW";
            this.cboIsoQualityW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoQualityW.TabIndex = 38;
            // 
            // lblIsoMaterial
            // 
            this.lblIsoMaterial.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblIsoMaterial.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(6));
            this.lblIsoMaterial.MeasuredWidth = 78;
            this.lblIsoMaterial.Name = "lblIsoMaterial";
            this.lblIsoMaterial.ShowToolTip = false;
            this.lblIsoMaterial.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblIsoMaterial.String = "Material type";
            this.lblIsoMaterial.TabIndex = 7;
            this.lblIsoMaterial.TabStop = false;
            this.lblIsoMaterial.Tooltip = "";
            // 
            // cboIsoMaterialP
            // 
            this.cboIsoMaterialP.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialTypeIso", true));
            this.cboIsoMaterialP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoMaterialP.DropDownWidth = 400;
            this.cboIsoMaterialP.FormattingEnabled = true;
            this.cboIsoMaterialP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.cboIsoMaterialP.Name = "cboIsoMaterialP";
            this.cboIsoMaterialP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoMaterialP.TabIndex = 8;
            // 
            // cboIsoMaterialW
            // 
            this.cboIsoMaterialW.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialTypeIso", true));
            this.cboIsoMaterialW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoMaterialW.DropDownWidth = 400;
            this.cboIsoMaterialW.FormattingEnabled = true;
            this.cboIsoMaterialW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(654), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.cboIsoMaterialW.Name = "cboIsoMaterialW";
            this.cboIsoMaterialW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoMaterialW.TabIndex = 37;
            // 
            // lblIsoTreatment
            // 
            this.lblIsoTreatment.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblIsoTreatment.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(66));
            this.lblIsoTreatment.MeasuredWidth = 62;
            this.lblIsoTreatment.Name = "lblIsoTreatment";
            this.lblIsoTreatment.ShowToolTip = false;
            this.lblIsoTreatment.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblIsoTreatment.String = "Treatment";
            this.lblIsoTreatment.TabIndex = 11;
            this.lblIsoTreatment.TabStop = false;
            this.lblIsoTreatment.Tooltip = "";
            // 
            // cboIsoTreatmentP
            // 
            this.cboIsoTreatmentP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoTreatmentP.DropDownWidth = 400;
            this.cboIsoTreatmentP.FormattingEnabled = true;
            this.cboIsoTreatmentP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(65));
            this.cboIsoTreatmentP.Name = "cboIsoTreatmentP";
            this.cboIsoTreatmentP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoTreatmentP.TabIndex = 12;
            // 
            // cboIsoTreatmentW
            // 
            this.cboIsoTreatmentW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoTreatmentW.DropDownWidth = 400;
            this.cboIsoTreatmentW.FormattingEnabled = true;
            this.cboIsoTreatmentW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(654), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(65));
            this.cboIsoTreatmentW.Name = "cboIsoTreatmentW";
            this.cboIsoTreatmentW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoTreatmentW.TabIndex = 39;
            // 
            // PanelIsObbebexClass
            // 
            this.PanelIsObbebexClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelIsObbebexClass.Controls.Add(this.lblIsoObbebexMaterial);
            this.PanelIsObbebexClass.Controls.Add(this.cboIsoObbebexMaterialP);
            this.PanelIsObbebexClass.Controls.Add(this.cboIsoObbebexMaterialW);
            this.PanelIsObbebexClass.Controls.Add(this.lblIsoAlternatingTooth);
            this.PanelIsObbebexClass.Controls.Add(this.cboIsoAlternatingToothP);
            this.PanelIsObbebexClass.Controls.Add(this.cboIsoAlternatingToothW);
            this.PanelIsObbebexClass.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(7), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(568));
            this.PanelIsObbebexClass.Name = "PanelIsObbebexClass";
            this.PanelIsObbebexClass.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(908), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(65));
            this.PanelIsObbebexClass.TabIndex = 101;
            this.PanelIsObbebexClass.TabStop = true;
            // 
            // lblIsoObbebexMaterial
            // 
            this.lblIsoObbebexMaterial.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblIsoObbebexMaterial.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(6));
            this.lblIsoObbebexMaterial.MeasuredWidth = 78;
            this.lblIsoObbebexMaterial.Name = "lblIsoObbebexMaterial";
            this.lblIsoObbebexMaterial.ShowToolTip = false;
            this.lblIsoObbebexMaterial.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblIsoObbebexMaterial.String = "Material type";
            this.lblIsoObbebexMaterial.TabIndex = 7;
            this.lblIsoObbebexMaterial.TabStop = false;
            this.lblIsoObbebexMaterial.Tooltip = "";
            // 
            // cboIsoObbebexMaterialP
            // 
            this.cboIsoObbebexMaterialP.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "PMaterialTypeIsoObbebex", true));
            this.cboIsoObbebexMaterialP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoObbebexMaterialP.DropDownWidth = 400;
            this.cboIsoObbebexMaterialP.FormattingEnabled = true;
            this.cboIsoObbebexMaterialP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.cboIsoObbebexMaterialP.Name = "cboIsoObbebexMaterialP";
            this.cboIsoObbebexMaterialP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoObbebexMaterialP.TabIndex = 8;
            // 
            // cboIsoObbebexMaterialW
            // 
            this.cboIsoObbebexMaterialW.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "WMaterialTypeIsoObbebex", true));
            this.cboIsoObbebexMaterialW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoObbebexMaterialW.DropDownWidth = 400;
            this.cboIsoObbebexMaterialW.FormattingEnabled = true;
            this.cboIsoObbebexMaterialW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(654), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.cboIsoObbebexMaterialW.Name = "cboIsoObbebexMaterialW";
            this.cboIsoObbebexMaterialW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoObbebexMaterialW.TabIndex = 37;
            // 
            // lblIsoAlternatingTooth
            // 
            this.lblIsoAlternatingTooth.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblIsoAlternatingTooth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(4), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(36));
            this.lblIsoAlternatingTooth.MeasuredWidth = 169;
            this.lblIsoAlternatingTooth.Name = "lblIsoAlternatingTooth";
            this.lblIsoAlternatingTooth.ShowToolTip = false;
            this.lblIsoAlternatingTooth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(190), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblIsoAlternatingTooth.String = "Alternating stressed toothing";
            this.lblIsoAlternatingTooth.TabIndex = 7;
            this.lblIsoAlternatingTooth.TabStop = false;
            this.lblIsoAlternatingTooth.Tooltip = "";
            // 
            // cboIsoAlternatingToothP
            // 
            this.cboIsoAlternatingToothP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoAlternatingToothP.DropDownWidth = 710;
            this.cboIsoAlternatingToothP.FormattingEnabled = true;
            this.cboIsoAlternatingToothP.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(325), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(35));
            this.cboIsoAlternatingToothP.Name = "cboIsoAlternatingToothP";
            this.cboIsoAlternatingToothP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoAlternatingToothP.TabIndex = 8;
            // 
            // cboIsoAlternatingToothW
            // 
            this.cboIsoAlternatingToothW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoAlternatingToothW.DropDownWidth = 710;
            this.cboIsoAlternatingToothW.FormattingEnabled = true;
            this.cboIsoAlternatingToothW.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(654), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(35));
            this.cboIsoAlternatingToothW.Name = "cboIsoAlternatingToothW";
            this.cboIsoAlternatingToothW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.cboIsoAlternatingToothW.TabIndex = 37;
            // 
            // lbContactStressLF1E7
            // 
            this.lbContactStressLF1E7.Adjustment = ((GALDALOR.NMCP.Common.Win.TextAdjustment)(GALDALOR.NMCP.Common.Win.TextAdjustment.CenterX));
            this.lbContactStressLF1E7.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(2), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(86));
            this.lbContactStressLF1E7.MeasuredWidth = 236;
            this.lbContactStressLF1E7.Name = "lbContactStressLF1E7";
            this.lbContactStressLF1E7.ShowToolTip = false;
            this.lbContactStressLF1E7.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(380), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbContactStressLF1E7.String = "Life factor for contact stresses, Z|3N1E7 1,2";
            this.lbContactStressLF1E7.TabIndex = 103;
            this.lbContactStressLF1E7.TabStop = false;
            this.lbContactStressLF1E7.Tooltip = "";
            // 
            // txtWToothRootLFStatic
            // 
            this.txtWToothRootLFStatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "YnStaticWheel", true));
            this.txtWToothRootLFStatic.Decimals = 2;
            this.txtWToothRootLFStatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWToothRootLFStatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothRootLFStatic.ForceNumeric = true;
            this.txtWToothRootLFStatic.ForeColor = System.Drawing.Color.Black;
            this.txtWToothRootLFStatic.FormatType = "";
            this.txtWToothRootLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.txtWToothRootLFStatic.LockNumericInput = false;
            this.txtWToothRootLFStatic.Maximum = 0D;
            this.txtWToothRootLFStatic.Minimum = 0D;
            this.txtWToothRootLFStatic.Name = "txtWToothRootLFStatic";
            this.txtWToothRootLFStatic.Physical = "";
            this.txtWToothRootLFStatic.RangeCheck = false;
            this.txtWToothRootLFStatic.RangeCheckWarningText = null;
            this.txtWToothRootLFStatic.ReadOnly = false;
            this.txtWToothRootLFStatic.ScientificFormat = false;
            this.txtWToothRootLFStatic.ShowToolTip = false;
            this.txtWToothRootLFStatic.ShowUnit = true;
            this.txtWToothRootLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtWToothRootLFStatic.StorageUnit = "";
            this.txtWToothRootLFStatic.TabIndex = 44;
            this.txtWToothRootLFStatic.Unit = "";
            this.txtWToothRootLFStatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWToothRootLFStatic.UnitOffset = 17;
            this.txtWToothRootLFStatic.Value = 0D;
            this.txtWToothRootLFStatic.ValueDouble = 0D;
            // 
            // txtPToothRootLFStatic
            // 
            this.txtPToothRootLFStatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "YnStaticPinion", true));
            this.txtPToothRootLFStatic.Decimals = 2;
            this.txtPToothRootLFStatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPToothRootLFStatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothRootLFStatic.ForceNumeric = true;
            this.txtPToothRootLFStatic.ForeColor = System.Drawing.Color.Black;
            this.txtPToothRootLFStatic.FormatType = "";
            this.txtPToothRootLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.txtPToothRootLFStatic.LockNumericInput = false;
            this.txtPToothRootLFStatic.Maximum = 0D;
            this.txtPToothRootLFStatic.Minimum = 0D;
            this.txtPToothRootLFStatic.Name = "txtPToothRootLFStatic";
            this.txtPToothRootLFStatic.Physical = "";
            this.txtPToothRootLFStatic.RangeCheck = false;
            this.txtPToothRootLFStatic.RangeCheckWarningText = null;
            this.txtPToothRootLFStatic.ReadOnly = false;
            this.txtPToothRootLFStatic.ScientificFormat = false;
            this.txtPToothRootLFStatic.ShowToolTip = false;
            this.txtPToothRootLFStatic.ShowUnit = true;
            this.txtPToothRootLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtPToothRootLFStatic.StorageUnit = "";
            this.txtPToothRootLFStatic.TabIndex = 24;
            this.txtPToothRootLFStatic.Unit = "";
            this.txtPToothRootLFStatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPToothRootLFStatic.UnitOffset = 17;
            this.txtPToothRootLFStatic.Value = 0D;
            this.txtPToothRootLFStatic.ValueDouble = 0D;
            // 
            // txtWContactStressLFStatic
            // 
            this.txtWContactStressLFStatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "ZnStaticWheel", true));
            this.txtWContactStressLFStatic.Decimals = 2;
            this.txtWContactStressLFStatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWContactStressLFStatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWContactStressLFStatic.ForceNumeric = true;
            this.txtWContactStressLFStatic.ForeColor = System.Drawing.Color.Black;
            this.txtWContactStressLFStatic.FormatType = "";
            this.txtWContactStressLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(59));
            this.txtWContactStressLFStatic.LockNumericInput = false;
            this.txtWContactStressLFStatic.Maximum = 0D;
            this.txtWContactStressLFStatic.Minimum = 0D;
            this.txtWContactStressLFStatic.Name = "txtWContactStressLFStatic";
            this.txtWContactStressLFStatic.Physical = "";
            this.txtWContactStressLFStatic.RangeCheck = false;
            this.txtWContactStressLFStatic.RangeCheckWarningText = null;
            this.txtWContactStressLFStatic.ReadOnly = false;
            this.txtWContactStressLFStatic.ScientificFormat = false;
            this.txtWContactStressLFStatic.ShowToolTip = false;
            this.txtWContactStressLFStatic.ShowUnit = true;
            this.txtWContactStressLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtWContactStressLFStatic.StorageUnit = "";
            this.txtWContactStressLFStatic.TabIndex = 46;
            this.txtWContactStressLFStatic.Unit = "";
            this.txtWContactStressLFStatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWContactStressLFStatic.UnitOffset = 17;
            this.txtWContactStressLFStatic.Value = 0D;
            this.txtWContactStressLFStatic.ValueDouble = 0D;
            // 
            // txtPContactStressLFStatic
            // 
            this.txtPContactStressLFStatic.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "ZnStaticPinion", true));
            this.txtPContactStressLFStatic.Decimals = 2;
            this.txtPContactStressLFStatic.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPContactStressLFStatic.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPContactStressLFStatic.ForceNumeric = true;
            this.txtPContactStressLFStatic.ForeColor = System.Drawing.Color.Black;
            this.txtPContactStressLFStatic.FormatType = "";
            this.txtPContactStressLFStatic.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(59));
            this.txtPContactStressLFStatic.LockNumericInput = false;
            this.txtPContactStressLFStatic.Maximum = 0D;
            this.txtPContactStressLFStatic.Minimum = 0D;
            this.txtPContactStressLFStatic.Name = "txtPContactStressLFStatic";
            this.txtPContactStressLFStatic.Physical = "";
            this.txtPContactStressLFStatic.RangeCheck = false;
            this.txtPContactStressLFStatic.RangeCheckWarningText = null;
            this.txtPContactStressLFStatic.ReadOnly = false;
            this.txtPContactStressLFStatic.ScientificFormat = false;
            this.txtPContactStressLFStatic.ShowToolTip = false;
            this.txtPContactStressLFStatic.ShowUnit = true;
            this.txtPContactStressLFStatic.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtPContactStressLFStatic.StorageUnit = "";
            this.txtPContactStressLFStatic.TabIndex = 26;
            this.txtPContactStressLFStatic.Unit = "";
            this.txtPContactStressLFStatic.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPContactStressLFStatic.UnitOffset = 17;
            this.txtPContactStressLFStatic.Value = 0D;
            this.txtPContactStressLFStatic.ValueDouble = 0D;
            // 
            // txtWContactStressLF1E7
            // 
            this.txtWContactStressLF1E7.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "Zn1E7Wheel", true));
            this.txtWContactStressLF1E7.Decimals = 2;
            this.txtWContactStressLF1E7.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtWContactStressLF1E7.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWContactStressLF1E7.ForceNumeric = true;
            this.txtWContactStressLF1E7.ForeColor = System.Drawing.Color.Black;
            this.txtWContactStressLF1E7.FormatType = "";
            this.txtWContactStressLF1E7.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(653), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(86));
            this.txtWContactStressLF1E7.LockNumericInput = false;
            this.txtWContactStressLF1E7.Maximum = 0D;
            this.txtWContactStressLF1E7.Minimum = 0D;
            this.txtWContactStressLF1E7.Name = "txtWContactStressLF1E7";
            this.txtWContactStressLF1E7.Physical = "";
            this.txtWContactStressLF1E7.RangeCheck = false;
            this.txtWContactStressLF1E7.RangeCheckWarningText = null;
            this.txtWContactStressLF1E7.ReadOnly = false;
            this.txtWContactStressLF1E7.ScientificFormat = false;
            this.txtWContactStressLF1E7.ShowToolTip = false;
            this.txtWContactStressLF1E7.ShowUnit = true;
            this.txtWContactStressLF1E7.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtWContactStressLF1E7.StorageUnit = "";
            this.txtWContactStressLF1E7.TabIndex = 47;
            this.txtWContactStressLF1E7.Unit = "";
            this.txtWContactStressLF1E7.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtWContactStressLF1E7.UnitOffset = 17;
            this.txtWContactStressLF1E7.Value = 0D;
            this.txtWContactStressLF1E7.ValueDouble = 0D;
            // 
            // txtPContactStressLF1E7
            // 
            this.txtPContactStressLF1E7.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "Zn1E7Pinion", true));
            this.txtPContactStressLF1E7.Decimals = 2;
            this.txtPContactStressLF1E7.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(74);
            this.txtPContactStressLF1E7.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPContactStressLF1E7.ForceNumeric = true;
            this.txtPContactStressLF1E7.ForeColor = System.Drawing.Color.Black;
            this.txtPContactStressLF1E7.FormatType = "";
            this.txtPContactStressLF1E7.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(490), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(86));
            this.txtPContactStressLF1E7.LockNumericInput = false;
            this.txtPContactStressLF1E7.Maximum = 0D;
            this.txtPContactStressLF1E7.Minimum = 0D;
            this.txtPContactStressLF1E7.Name = "txtPContactStressLF1E7";
            this.txtPContactStressLF1E7.Physical = "";
            this.txtPContactStressLF1E7.RangeCheck = false;
            this.txtPContactStressLF1E7.RangeCheckWarningText = null;
            this.txtPContactStressLF1E7.ReadOnly = false;
            this.txtPContactStressLF1E7.ScientificFormat = false;
            this.txtPContactStressLF1E7.ShowToolTip = false;
            this.txtPContactStressLF1E7.ShowUnit = true;
            this.txtPContactStressLF1E7.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.txtPContactStressLF1E7.StorageUnit = "";
            this.txtPContactStressLF1E7.TabIndex = 27;
            this.txtPContactStressLF1E7.Unit = "";
            this.txtPContactStressLF1E7.UnitAlignment = ((GALDALOR.NMCP.Common.Win.UnitAlignment)(GALDALOR.NMCP.Common.Win.UnitAlignment.Right));
            this.txtPContactStressLF1E7.UnitOffset = 17;
            this.txtPContactStressLF1E7.Value = 0D;
            this.txtPContactStressLF1E7.ValueDouble = 0D;
            // 
            // lblYn1Location
            // 
            this.lblYn1Location.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblYn1Location.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5));
            this.lblYn1Location.MeasuredWidth = 68;
            this.lblYn1Location.Name = "lblYn1Location";
            this.lblYn1Location.ShowToolTip = false;
            this.lblYn1Location.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue( 81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblYn1Location.String = "Y|3NStatic 1,2";
            this.lblYn1Location.TabIndex = 110;
            this.lblYn1Location.TabStop = false;
            this.lblYn1Location.Tooltip = "";
            this.lblYn1Location.Visible = false;
            // 
            // lblYn2Location
            // 
            this.lblYn2Location.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblYn2Location.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(32));
            this.lblYn2Location.MeasuredWidth = 59;
            this.lblYn2Location.Name = "lblYn2Location";
            this.lblYn2Location.ShowToolTip = false;
            this.lblYn2Location.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblYn2Location.String = "Y|3N1E10 1,2";
            this.lblYn2Location.TabIndex = 111;
            this.lblYn2Location.TabStop = false;
            this.lblYn2Location.Tooltip = "";
            this.lblYn2Location.Visible = false;
            // 
            // lblZn1Location
            // 
            this.lblZn1Location.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblZn1Location.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(59));
            this.lblZn1Location.MeasuredWidth = 63;
            this.lblZn1Location.Name = "lblZn1Location";
            this.lblZn1Location.ShowToolTip = false;
            this.lblZn1Location.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblZn1Location.String = "Z|3NStatic 1,2";
            this.lblZn1Location.TabIndex = 112;
            this.lblZn1Location.TabStop = false;
            this.lblZn1Location.Tooltip = "";
            this.lblZn1Location.Visible = false;
            // 
            // lblZn2Location
            // 
            this.lblZn2Location.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblZn2Location.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(86));
            this.lblZn2Location.MeasuredWidth = 55;
            this.lblZn2Location.Name = "lblZn2Location";
            this.lblZn2Location.ShowToolTip = false;
            this.lblZn2Location.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblZn2Location.String = "Z|3N1E7 1,2";
            this.lblZn2Location.TabIndex = 113;
            this.lblZn2Location.TabStop = false;
            this.lblZn2Location.Tooltip = "";
            this.lblZn2Location.Visible = false;
            // 
            // lblZn3Location
            // 
            this.lblZn3Location.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblZn3Location.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(113));
            this.lblZn3Location.MeasuredWidth = 60;
            this.lblZn3Location.Name = "lblZn3Location";
            this.lblZn3Location.ShowToolTip = false;
            this.lblZn3Location.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblZn3Location.String = "Z|3N1E10 1,2";
            this.lblZn3Location.TabIndex = 114;
            this.lblZn3Location.TabStop = false;
            this.lblZn3Location.Tooltip = "";
            this.lblZn3Location.Visible = false;
            // 
            // lblSigmaYLocation
            // 
            this.lblSigmaYLocation.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblSigmaYLocation.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(140));
            this.lblSigmaYLocation.MeasuredWidth = 20;
            this.lblSigmaYLocation.Name = "lblSigmaYLocation";
            this.lblSigmaYLocation.ShowToolTip = false;
            this.lblSigmaYLocation.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblSigmaYLocation.String = "|2s|3y";
            this.lblSigmaYLocation.TabIndex = 115;
            this.lblSigmaYLocation.TabStop = false;
            this.lblSigmaYLocation.Tooltip = "";
            this.lblSigmaYLocation.Visible = false;
            // 
            // lblSigmaBLocation
            // 
            this.lblSigmaBLocation.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblSigmaBLocation.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(168));
            this.lblSigmaBLocation.MeasuredWidth = 21;
            this.lblSigmaBLocation.Name = "lblSigmaBLocation";
            this.lblSigmaBLocation.ShowToolTip = false;
            this.lblSigmaBLocation.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblSigmaBLocation.String = "|2s|3B";
            this.lblSigmaBLocation.TabIndex = 116;
            this.lblSigmaBLocation.TabStop = false;
            this.lblSigmaBLocation.Tooltip = "";
            this.lblSigmaBLocation.Visible = false;
            // 
            // lblELocation
            // 
            this.lblELocation.Adjustment = ((TextAdjustment)(TextAdjustment.CenterX));
            this.lblELocation.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(817), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(195));
            this.lblELocation.MeasuredWidth = 34;
            this.lblELocation.Name = "lblELocation";
            this.lblELocation.ShowToolTip = false;
            this.lblELocation.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(81), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lblELocation.String = " E|3 1,2";
            this.lblELocation.TabIndex = 117;
            this.lblELocation.TabStop = false;
            this.lblELocation.Tooltip = "";
            this.lblELocation.Visible = false;
            // 
            // ucMaterial
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.PanelIsoSelections);
            this.Controls.Add(this.PanelIsObbebexClass);
            this.Controls.Add(this.PanelMelvenixSelections);
            this.Controls.Add(this.panelStresses);
            this.Controls.Add(this.txtWName);
            this.Controls.Add(this.txtPName);
            this.Controls.Add(this.lbWheel);
            this.Controls.Add(this.lbPinion);
            this.Controls.Add(this.lbMaterialName);
            this.Name = "ucMaterial";
            this.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(935), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(713));
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).EndInit();
            this.panelStresses.ResumeLayout(false);
            this.panelLifeFactors.ResumeLayout(false);
            this.PanelMelvenixSelections.ResumeLayout(false);
            this.PanelIsoSelections.ResumeLayout(false);
            this.PanelIsObbebexClass.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
