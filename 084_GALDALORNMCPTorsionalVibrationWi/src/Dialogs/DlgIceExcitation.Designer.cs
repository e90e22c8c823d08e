namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    partial class DlgIceExcitation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
        {
            this.lblIceTorque = new System.Windows.Forms.Label();
            this.lblIcePattern = new System.Windows.Forms.Label();
            this.lblIceFactorsTimeDomain = new System.Windows.Forms.Label();
            this.lblCq = new System.Windows.Forms.Label();
            this.lblIceInformation = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbIceExcitationPattern = new System.Windows.Forms.ComboBox();
            this.lblInformationText = new System.Windows.Forms.Label();
            this.panelCommonData = new System.Windows.Forms.Panel();
            this.gBCalculationType = new System.Windows.Forms.GroupBox();
            this.rBnIceClassCalculation = new System.Windows.Forms.RadioButton();
            this.rBnShortCircuitSimulation = new System.Windows.Forms.RadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblAnalysisMethod = new System.Windows.Forms.Label();
            this.cmbAnalysisMethod = new System.Windows.Forms.ComboBox();
            this.lblApproachSetting = new System.Windows.Forms.Label();
            this.panelIcePattern = new System.Windows.Forms.Panel();
            this.lbAlfat = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.numAlphai = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numCq = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.panelWarningIce = new System.Windows.Forms.Panel();
            this.lblDefineIce = new System.Windows.Forms.Label();
            this.panelWarningProperty = new System.Windows.Forms.Panel();
            this.lblProperty = new System.Windows.Forms.Label();
            this.lblBossDiameter = new System.Windows.Forms.Label();
            this.lblBladeNumber = new System.Windows.Forms.Label();
            this.panelSteadyState = new System.Windows.Forms.Panel();
            this.rBnIACSmethodChangeSpeed = new System.Windows.Forms.RadioButton();
            this.lblIACSinform = new System.Windows.Forms.Label();
            this.lblCq2 = new System.Windows.Forms.Label();
            this.lblCq1 = new System.Windows.Forms.Label();
            this.lblE0 = new System.Windows.Forms.Label();
            this.lblCq0 = new System.Windows.Forms.Label();
            this.lblAlpha2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblAlpha1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.numCq2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numCq1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numE0 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numCq0 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numAlpha2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numAlpha1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.rBnIACSmethod = new System.Windows.Forms.RadioButton();
            this.rBnIsTmaxCorrectedWithActualSpeed = new System.Windows.Forms.RadioButton();
            this.rBnConstantSpeed = new System.Windows.Forms.RadioButton();
            this.rBnGLmethods = new System.Windows.Forms.RadioButton();
            this.PanelTimeDomain = new System.Windows.Forms.Panel();
            this.lblUnitOfFrequency = new System.Windows.Forms.Label();
            this.lblCriticalModeFrequency = new System.Windows.Forms.Label();
            this.lblRpm3 = new System.Windows.Forms.Label();
            this.lblRpm2 = new System.Windows.Forms.Label();
            this.lblRpm = new System.Windows.Forms.Label();
            this.txtUpperBoundary = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtLowerBoundary = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblUpperBoundary = new System.Windows.Forms.Label();
            this.lblLowerBoundary = new System.Windows.Forms.Label();
            this.chkConsiderBarredSpeedRange = new System.Windows.Forms.CheckBox();
            this.txtRpmStep = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMaxPropellerRpm = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinPropellerRpm = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblRpmStep = new System.Windows.Forms.Label();
            this.lblMaxPropellerRpm = new System.Windows.Forms.Label();
            this.lblMinPropellerRpm = new System.Windows.Forms.Label();
            this.chkRunSimulationForSpeedRange = new System.Windows.Forms.CheckBox();
            this.txtFreeWaterRunningRpm = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblPropellerFreeWater = new System.Windows.Forms.Label();
            this.chkNeglectEngineExcitation = new System.Windows.Forms.CheckBox();
            this.lblPhaseAngleStep = new System.Windows.Forms.Label();
            this.txtPhaseAngleStep = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.chkFindWorstExcitationPhaseAngle = new System.Windows.Forms.CheckBox();
            this.txtTotalPropellerRev = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblTotalPropellerRev = new System.Windows.Forms.Label();
            this.lblRevBeforeIceImpact = new System.Windows.Forms.Label();
            this.txtRevBeforeIceImpact = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCriticalModeNumber = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.chkFilterSpeed = new System.Windows.Forms.CheckBox();
            this.lblExcitPhaseAngle = new System.Windows.Forms.Label();
            this.txtExcitPhaseAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblTimeStep = new System.Windows.Forms.Label();
            this.txtTimeStep = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblOrderOrMode = new System.Windows.Forms.Label();
            this.txtDominatingOrder = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblDampingMethod = new System.Windows.Forms.Label();
            this.cmbDampingMethod = new System.Windows.Forms.ComboBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabCommonData = new System.Windows.Forms.TabPage();
            this.tabTimeDomain = new System.Windows.Forms.TabPage();
            this.tabSteadyState = new System.Windows.Forms.TabPage();
            this.txtRevBeforeShortCircuit = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPhaseAngleShortCircuit = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblPhaseAngleShortCircuit = new System.Windows.Forms.Label();
            this.panelIceTorque = new System.Windows.Forms.Panel();
            this.panelCommonData.SuspendLayout();
            this.gBCalculationType.SuspendLayout();
            this.panelIcePattern.SuspendLayout();
            this.panelWarningIce.SuspendLayout();
            this.panelWarningProperty.SuspendLayout();
            this.panelSteadyState.SuspendLayout();
            this.PanelTimeDomain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabCommonData.SuspendLayout();
            this.tabTimeDomain.SuspendLayout();
            this.tabSteadyState.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIceTorque
            // 
            this.lblIceTorque.AutoSize = true;
            this.lblIceTorque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIceTorque.Location = new System.Drawing.Point(9, 101);
            this.lblIceTorque.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIceTorque.Name = "lblIceTorque";
            this.lblIceTorque.Size = new System.Drawing.Size(161, 17);
            this.lblIceTorque.TabIndex = 0;
            this.lblIceTorque.Text = "Ice Torque Excitation";
            // 
            // lblIcePattern
            // 
            this.lblIcePattern.AutoSize = true;
            this.lblIcePattern.Location = new System.Drawing.Point(9, 10);
            this.lblIcePattern.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIcePattern.Name = "lblIcePattern";
            this.lblIcePattern.Size = new System.Drawing.Size(142, 17);
            this.lblIcePattern.TabIndex = 1;
            this.lblIcePattern.Text = "Ice excitation pattern:";
            // 
            // lblIceFactorsTimeDomain
            // 
            this.lblIceFactorsTimeDomain.AutoSize = true;
            this.lblIceFactorsTimeDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIceFactorsTimeDomain.Location = new System.Drawing.Point(9, 14);
            this.lblIceFactorsTimeDomain.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIceFactorsTimeDomain.Name = "lblIceFactorsTimeDomain";
            this.lblIceFactorsTimeDomain.Size = new System.Drawing.Size(334, 17);
            this.lblIceFactorsTimeDomain.TabIndex = 106;
            this.lblIceFactorsTimeDomain.Text = "Ice impact magnification and duration factors";
            // 
            // lblCq
            // 
            this.lblCq.AutoSize = true;
            this.lblCq.Location = new System.Drawing.Point(9, 74);
            this.lblCq.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCq.Name = "lblCq";
            this.lblCq.Size = new System.Drawing.Size(99, 17);
            this.lblCq.TabIndex = 3;
            this.lblCq.Text = "Parameter Cq:";
            // 
            // lblIceInformation
            // 
            this.lblIceInformation.AutoSize = true;
            this.lblIceInformation.Location = new System.Drawing.Point(9, 35);
            this.lblIceInformation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIceInformation.Name = "lblIceInformation";
            this.lblIceInformation.Size = new System.Drawing.Size(82, 17);
            this.lblIceInformation.TabIndex = 6;
            this.lblIceInformation.Text = "Information:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(305, 676);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(93, 39);
            this.btnOK.TabIndex = 50;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(408, 676);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 39);
            this.btnCancel.TabIndex = 51;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // cmbIceExcitationPattern
            // 
            this.cmbIceExcitationPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIceExcitationPattern.FormattingEnabled = true;
            this.cmbIceExcitationPattern.Location = new System.Drawing.Point(208, 6);
            this.cmbIceExcitationPattern.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmbIceExcitationPattern.Name = "cmbIceExcitationPattern";
            this.cmbIceExcitationPattern.Size = new System.Drawing.Size(192, 24);
            this.cmbIceExcitationPattern.TabIndex = 3;
            this.cmbIceExcitationPattern.SelectedIndexChanged += new System.EventHandler(this.cmbIceExcitationPattern_SelectedIndexChanged);
            // 
            // lblInformationText
            // 
            this.lblInformationText.AutoSize = true;
            this.lblInformationText.Location = new System.Drawing.Point(208, 35);
            this.lblInformationText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInformationText.Name = "lblInformationText";
            this.lblInformationText.Size = new System.Drawing.Size(142, 17);
            this.lblInformationText.TabIndex = 1;
            this.lblInformationText.Text = "Excitation information";
            // 
            // panelCommonData
            // 
            this.panelCommonData.BackColor = System.Drawing.Color.White;
            this.panelCommonData.Controls.Add(this.gBCalculationType);
            this.panelCommonData.Controls.Add(this.panel4);
            this.panelCommonData.Controls.Add(this.lblAnalysisMethod);
            this.panelCommonData.Controls.Add(this.cmbAnalysisMethod);
            this.panelCommonData.Controls.Add(this.lblApproachSetting);
            this.panelCommonData.Controls.Add(this.panelIcePattern);
            this.panelCommonData.Controls.Add(this.lblIceTorque);
            this.panelCommonData.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCommonData.Location = new System.Drawing.Point(4, 4);
            this.panelCommonData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelCommonData.Name = "panelCommonData";
            this.panelCommonData.Size = new System.Drawing.Size(491, 568);
            this.panelCommonData.TabIndex = 3;
            // 
            // gBCalculationType
            // 
            this.gBCalculationType.Controls.Add(this.rBnIceClassCalculation);
            this.gBCalculationType.Controls.Add(this.rBnShortCircuitSimulation);
            this.gBCalculationType.Location = new System.Drawing.Point(4, 4);
            this.gBCalculationType.Name = "gBCalculationType";
            this.gBCalculationType.Size = new System.Drawing.Size(378, 79);
            this.gBCalculationType.TabIndex = 1;
            this.gBCalculationType.TabStop = false;
            // 
            // rBnIceClassCalculation
            // 
            this.rBnIceClassCalculation.AutoSize = true;
            this.rBnIceClassCalculation.Location = new System.Drawing.Point(12, 48);
            this.rBnIceClassCalculation.Name = "rBnIceClassCalculation";
            this.rBnIceClassCalculation.Size = new System.Drawing.Size(154, 21);
            this.rBnIceClassCalculation.TabIndex = 2;
            this.rBnIceClassCalculation.TabStop = true;
            this.rBnIceClassCalculation.Text = "Ice class calculation";
            this.rBnIceClassCalculation.UseVisualStyleBackColor = true;
            this.rBnIceClassCalculation.CheckedChanged += new System.EventHandler(this.rBnIceClassCalculation_CheckedChanged);
            // 
            // rBnShortCircuitSimulation
            // 
            this.rBnShortCircuitSimulation.AutoSize = true;
            this.rBnShortCircuitSimulation.Location = new System.Drawing.Point(12, 17);
            this.rBnShortCircuitSimulation.Name = "rBnShortCircuitSimulation";
            this.rBnShortCircuitSimulation.Size = new System.Drawing.Size(165, 21);
            this.rBnShortCircuitSimulation.TabIndex = 1;
            this.rBnShortCircuitSimulation.TabStop = true;
            this.rBnShortCircuitSimulation.Text = "Short circuit simulation";
            this.rBnShortCircuitSimulation.UseVisualStyleBackColor = true;
            this.rBnShortCircuitSimulation.CheckedChanged += new System.EventHandler(this.rBnShortCircuitSimulation_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.Location = new System.Drawing.Point(8, 359);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(471, 159);
            this.panel4.TabIndex = 96;
            // 
            // lblAnalysisMethod
            // 
            this.lblAnalysisMethod.AutoSize = true;
            this.lblAnalysisMethod.Location = new System.Drawing.Point(9, 305);
            this.lblAnalysisMethod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAnalysisMethod.Name = "lblAnalysisMethod";
            this.lblAnalysisMethod.Size = new System.Drawing.Size(115, 17);
            this.lblAnalysisMethod.TabIndex = 94;
            this.lblAnalysisMethod.Text = "Analysis method:";
            // 
            // cmbAnalysisMethod
            // 
            this.cmbAnalysisMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAnalysisMethod.FormattingEnabled = true;
            this.cmbAnalysisMethod.Location = new System.Drawing.Point(208, 301);
            this.cmbAnalysisMethod.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmbAnalysisMethod.Name = "cmbAnalysisMethod";
            this.cmbAnalysisMethod.Size = new System.Drawing.Size(192, 24);
            this.cmbAnalysisMethod.TabIndex = 6;
            this.cmbAnalysisMethod.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbAnalysisMethod_DrawItem);
            this.cmbAnalysisMethod.SelectedIndexChanged += new System.EventHandler(this.cmbAnalysisMethod_SelectedIndexChanged);
            // 
            // lblApproachSetting
            // 
            this.lblApproachSetting.AutoSize = true;
            this.lblApproachSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblApproachSetting.Location = new System.Drawing.Point(9, 276);
            this.lblApproachSetting.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblApproachSetting.Name = "lblApproachSetting";
            this.lblApproachSetting.Size = new System.Drawing.Size(131, 17);
            this.lblApproachSetting.TabIndex = 92;
            this.lblApproachSetting.Text = "Approach setting";
            // 
            // panelIcePattern
            // 
            this.panelIcePattern.BackColor = System.Drawing.Color.White;
            this.panelIcePattern.Controls.Add(this.lblCq);
            this.panelIcePattern.Controls.Add(this.lbAlfat);
            this.panelIcePattern.Controls.Add(this.numAlphai);
            this.panelIcePattern.Controls.Add(this.numCq);
            this.panelIcePattern.Controls.Add(this.lblIceInformation);
            this.panelIcePattern.Controls.Add(this.lblInformationText);
            this.panelIcePattern.Controls.Add(this.lblIcePattern);
            this.panelIcePattern.Controls.Add(this.cmbIceExcitationPattern);
            this.panelIcePattern.Location = new System.Drawing.Point(0, 120);
            this.panelIcePattern.Margin = new System.Windows.Forms.Padding(0, 0, 4, 5);
            this.panelIcePattern.Name = "panelIcePattern";
            this.panelIcePattern.Size = new System.Drawing.Size(491, 140);
            this.panelIcePattern.TabIndex = 2;
            // 
            // lbAlfat
            // 
            this.lbAlfat.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Right;
            this.lbAlfat.AutoSize = true;
            this.lbAlfat.Location = new System.Drawing.Point(9, 99);
            this.lbAlfat.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lbAlfat.Name = "lbAlfat";
            this.lbAlfat.ShowToolTip = false;
            this.lbAlfat.Size = new System.Drawing.Size(116, 30);
            this.lbAlfat.String = "Parameter |2a|3i|1:";
            this.lbAlfat.TabIndex = 90;
            this.lbAlfat.TabStop = false;
            this.lbAlfat.Tooltip = "";
            // 
            // numAlphai
            // 
            this.numAlphai.Decimals = 1;
            this.numAlphai.EditWidth = 84;
            this.numAlphai.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numAlphai.ForceNumeric = true;
            this.numAlphai.ForeColor = System.Drawing.Color.Black;
            this.numAlphai.FormatType = "";
            this.numAlphai.Location = new System.Drawing.Point(208, 102);
            this.numAlphai.LockNumericInput = false;
            this.numAlphai.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numAlphai.Maximum = 0D;
            this.numAlphai.Minimum = 0D;
            this.numAlphai.Name = "numAlphai";
            this.numAlphai.Physical = "";
            this.numAlphai.RangeCheck = false;
            this.numAlphai.RangeCheckWarningText = null;
            this.numAlphai.ReadOnly = false;
            this.numAlphai.ScientificFormat = false;
            this.numAlphai.ShowToolTip = false;
            this.numAlphai.ShowUnit = false;
            this.numAlphai.Size = new System.Drawing.Size(195, 24);
            this.numAlphai.StorageUnit = "";
            this.numAlphai.TabIndex = 5;
            this.numAlphai.Unit = "deg";
            this.numAlphai.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numAlphai.UnitOffset = 17;
            this.numAlphai.Value = 0D;
            this.numAlphai.ValueDouble = 0D;
            this.numAlphai.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.numAlphai_ValueChanged);
            // 
            // numCq
            // 
            this.numCq.Decimals = 2;
            this.numCq.EditWidth = 84;
            this.numCq.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numCq.ForceNumeric = true;
            this.numCq.ForeColor = System.Drawing.Color.Black;
            this.numCq.FormatType = "";
            this.numCq.Location = new System.Drawing.Point(208, 70);
            this.numCq.LockNumericInput = false;
            this.numCq.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numCq.Maximum = 0D;
            this.numCq.Minimum = 0D;
            this.numCq.Name = "numCq";
            this.numCq.Physical = "";
            this.numCq.RangeCheck = false;
            this.numCq.RangeCheckWarningText = null;
            this.numCq.ReadOnly = false;
            this.numCq.ScientificFormat = false;
            this.numCq.ShowToolTip = false;
            this.numCq.ShowUnit = false;
            this.numCq.Size = new System.Drawing.Size(195, 24);
            this.numCq.StorageUnit = "";
            this.numCq.TabIndex = 4;
            this.numCq.Unit = "-";
            this.numCq.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numCq.UnitOffset = 17;
            this.numCq.Value = 0D;
            this.numCq.ValueDouble = 0D;
            // 
            // panelWarningIce
            // 
            this.panelWarningIce.Controls.Add(this.lblDefineIce);
            this.panelWarningIce.Location = new System.Drawing.Point(5, 677);
            this.panelWarningIce.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelWarningIce.Name = "panelWarningIce";
            this.panelWarningIce.Size = new System.Drawing.Size(453, 39);
            this.panelWarningIce.TabIndex = 93;
            // 
            // lblDefineIce
            // 
            this.lblDefineIce.AutoSize = true;
            this.lblDefineIce.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefineIce.Location = new System.Drawing.Point(5, 6);
            this.lblDefineIce.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblDefineIce.Name = "lblDefineIce";
            this.lblDefineIce.Size = new System.Drawing.Size(182, 17);
            this.lblDefineIce.TabIndex = 0;
            this.lblDefineIce.Text = "Please define the Ice Class.";
            // 
            // panelWarningProperty
            // 
            this.panelWarningProperty.Controls.Add(this.lblProperty);
            this.panelWarningProperty.Controls.Add(this.lblBossDiameter);
            this.panelWarningProperty.Controls.Add(this.lblBladeNumber);
            this.panelWarningProperty.Location = new System.Drawing.Point(13, 793);
            this.panelWarningProperty.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelWarningProperty.Name = "panelWarningProperty";
            this.panelWarningProperty.Size = new System.Drawing.Size(453, 74);
            this.panelWarningProperty.TabIndex = 94;
            // 
            // lblProperty
            // 
            this.lblProperty.AutoSize = true;
            this.lblProperty.Location = new System.Drawing.Point(8, 54);
            this.lblProperty.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblProperty.Name = "lblProperty";
            this.lblProperty.Size = new System.Drawing.Size(140, 17);
            this.lblProperty.TabIndex = 97;
            this.lblProperty.Text = "in propeller property.";
            // 
            // lblBossDiameter
            // 
            this.lblBossDiameter.AutoSize = true;
            this.lblBossDiameter.Location = new System.Drawing.Point(8, 34);
            this.lblBossDiameter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBossDiameter.Name = "lblBossDiameter";
            this.lblBossDiameter.Size = new System.Drawing.Size(354, 17);
            this.lblBossDiameter.TabIndex = 96;
            this.lblBossDiameter.Text = "Boss diameter , Pitch ratio and SpeedBollardCondition\"";
            // 
            // lblBladeNumber
            // 
            this.lblBladeNumber.AutoSize = true;
            this.lblBladeNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBladeNumber.Location = new System.Drawing.Point(8, 16);
            this.lblBladeNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBladeNumber.Name = "lblBladeNumber";
            this.lblBladeNumber.Size = new System.Drawing.Size(343, 17);
            this.lblBladeNumber.TabIndex = 95;
            this.lblBladeNumber.Text = "Please define the \"Blade number, Propeller diameter,";
            // 
            // panelSteadyState
            // 
            this.panelSteadyState.BackColor = System.Drawing.Color.White;
            this.panelSteadyState.Controls.Add(this.rBnIACSmethodChangeSpeed);
            this.panelSteadyState.Controls.Add(this.lblIACSinform);
            this.panelSteadyState.Controls.Add(this.lblCq2);
            this.panelSteadyState.Controls.Add(this.lblCq1);
            this.panelSteadyState.Controls.Add(this.lblE0);
            this.panelSteadyState.Controls.Add(this.lblCq0);
            this.panelSteadyState.Controls.Add(this.lblAlpha2);
            this.panelSteadyState.Controls.Add(this.lblAlpha1);
            this.panelSteadyState.Controls.Add(this.numCq2);
            this.panelSteadyState.Controls.Add(this.numCq1);
            this.panelSteadyState.Controls.Add(this.numE0);
            this.panelSteadyState.Controls.Add(this.numCq0);
            this.panelSteadyState.Controls.Add(this.numAlpha2);
            this.panelSteadyState.Controls.Add(this.numAlpha1);
            this.panelSteadyState.Controls.Add(this.rBnIACSmethod);
            this.panelSteadyState.Controls.Add(this.rBnIsTmaxCorrectedWithActualSpeed);
            this.panelSteadyState.Controls.Add(this.rBnConstantSpeed);
            this.panelSteadyState.Controls.Add(this.rBnGLmethods);
            this.panelSteadyState.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSteadyState.Location = new System.Drawing.Point(0, 0);
            this.panelSteadyState.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelSteadyState.Name = "panelSteadyState";
            this.panelSteadyState.Size = new System.Drawing.Size(499, 641);
            this.panelSteadyState.TabIndex = 95;
            // 
            // rBnIACSmethodChangeSpeed
            // 
            this.rBnIACSmethodChangeSpeed.AutoSize = true;
            this.rBnIACSmethodChangeSpeed.Location = new System.Drawing.Point(23, 322);
            this.rBnIACSmethodChangeSpeed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rBnIACSmethodChangeSpeed.Name = "rBnIACSmethodChangeSpeed";
            this.rBnIACSmethodChangeSpeed.Size = new System.Drawing.Size(204, 21);
            this.rBnIACSmethodChangeSpeed.TabIndex = 11;
            this.rBnIACSmethodChangeSpeed.TabStop = true;
            this.rBnIACSmethodChangeSpeed.Text = "IACS method change speed";
            this.rBnIACSmethodChangeSpeed.UseVisualStyleBackColor = true;
            // 
            // lblIACSinform
            // 
            this.lblIACSinform.AutoSize = true;
            this.lblIACSinform.Location = new System.Drawing.Point(19, 14);
            this.lblIACSinform.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIACSinform.Name = "lblIACSinform";
            this.lblIACSinform.Size = new System.Drawing.Size(272, 17);
            this.lblIACSinform.TabIndex = 124;
            this.lblIACSinform.Text = "Parameters for excitation coefficient table:";
            // 
            // lblCq2
            // 
            this.lblCq2.AutoSize = true;
            this.lblCq2.Location = new System.Drawing.Point(45, 129);
            this.lblCq2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCq2.Name = "lblCq2";
            this.lblCq2.Size = new System.Drawing.Size(45, 17);
            this.lblCq2.TabIndex = 123;
            this.lblCq2.Text = "Cq_2:";
            // 
            // lblCq1
            // 
            this.lblCq1.AutoSize = true;
            this.lblCq1.Location = new System.Drawing.Point(45, 89);
            this.lblCq1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCq1.Name = "lblCq1";
            this.lblCq1.Size = new System.Drawing.Size(45, 17);
            this.lblCq1.TabIndex = 122;
            this.lblCq1.Text = "Cq_1:";
            // 
            // lblE0
            // 
            this.lblE0.AutoSize = true;
            this.lblE0.Location = new System.Drawing.Point(45, 250);
            this.lblE0.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblE0.Name = "lblE0";
            this.lblE0.Size = new System.Drawing.Size(29, 17);
            this.lblE0.TabIndex = 121;
            this.lblE0.Text = "E0:";
            // 
            // lblCq0
            // 
            this.lblCq0.AutoSize = true;
            this.lblCq0.Location = new System.Drawing.Point(45, 50);
            this.lblCq0.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCq0.Name = "lblCq0";
            this.lblCq0.Size = new System.Drawing.Size(45, 17);
            this.lblCq0.TabIndex = 120;
            this.lblCq0.Text = "Cq_0:";
            // 
            // lblAlpha2
            // 
            this.lblAlpha2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Right;
            this.lblAlpha2.AutoSize = true;
            this.lblAlpha2.Location = new System.Drawing.Point(44, 209);
            this.lblAlpha2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblAlpha2.Name = "lblAlpha2";
            this.lblAlpha2.ShowToolTip = false;
            this.lblAlpha2.Size = new System.Drawing.Size(55, 30);
            this.lblAlpha2.String = "|2a|3i|1_2:";
            this.lblAlpha2.TabIndex = 119;
            this.lblAlpha2.TabStop = false;
            this.lblAlpha2.Tooltip = "";
            // 
            // lblAlpha1
            // 
            this.lblAlpha1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Right;
            this.lblAlpha1.AutoSize = true;
            this.lblAlpha1.Location = new System.Drawing.Point(44, 167);
            this.lblAlpha1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblAlpha1.Name = "lblAlpha1";
            this.lblAlpha1.ShowToolTip = false;
            this.lblAlpha1.Size = new System.Drawing.Size(55, 30);
            this.lblAlpha1.String = "|2a|3i|1_1:";
            this.lblAlpha1.TabIndex = 118;
            this.lblAlpha1.TabStop = false;
            this.lblAlpha1.Tooltip = "";
            // 
            // numCq2
            // 
            this.numCq2.Decimals = 4;
            this.numCq2.EditWidth = 84;
            this.numCq2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numCq2.ForceNumeric = true;
            this.numCq2.ForeColor = System.Drawing.Color.Black;
            this.numCq2.FormatType = "";
            this.numCq2.Location = new System.Drawing.Point(208, 129);
            this.numCq2.LockNumericInput = false;
            this.numCq2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numCq2.Maximum = 0D;
            this.numCq2.Minimum = 0D;
            this.numCq2.Name = "numCq2";
            this.numCq2.Physical = "";
            this.numCq2.RangeCheck = false;
            this.numCq2.RangeCheckWarningText = null;
            this.numCq2.ReadOnly = false;
            this.numCq2.ScientificFormat = false;
            this.numCq2.ShowToolTip = false;
            this.numCq2.ShowUnit = false;
            this.numCq2.Size = new System.Drawing.Size(164, 24);
            this.numCq2.StorageUnit = "";
            this.numCq2.TabIndex = 6;
            this.numCq2.Unit = "-";
            this.numCq2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numCq2.UnitOffset = 17;
            this.numCq2.Value = 0D;
            this.numCq2.ValueDouble = 0D;
            // 
            // numCq1
            // 
            this.numCq1.Decimals = 4;
            this.numCq1.EditWidth = 84;
            this.numCq1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numCq1.ForceNumeric = true;
            this.numCq1.ForeColor = System.Drawing.Color.Black;
            this.numCq1.FormatType = "";
            this.numCq1.Location = new System.Drawing.Point(208, 89);
            this.numCq1.LockNumericInput = false;
            this.numCq1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numCq1.Maximum = 0D;
            this.numCq1.Minimum = 0D;
            this.numCq1.Name = "numCq1";
            this.numCq1.Physical = "";
            this.numCq1.RangeCheck = false;
            this.numCq1.RangeCheckWarningText = null;
            this.numCq1.ReadOnly = false;
            this.numCq1.ScientificFormat = false;
            this.numCq1.ShowToolTip = false;
            this.numCq1.ShowUnit = false;
            this.numCq1.Size = new System.Drawing.Size(164, 24);
            this.numCq1.StorageUnit = "";
            this.numCq1.TabIndex = 5;
            this.numCq1.Unit = "-";
            this.numCq1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numCq1.UnitOffset = 17;
            this.numCq1.Value = 0D;
            this.numCq1.ValueDouble = 0D;
            // 
            // numE0
            // 
            this.numE0.Decimals = 0;
            this.numE0.EditWidth = 84;
            this.numE0.Enabled = false;
            this.numE0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numE0.ForceNumeric = true;
            this.numE0.ForeColor = System.Drawing.Color.Black;
            this.numE0.FormatType = "";
            this.numE0.Location = new System.Drawing.Point(208, 250);
            this.numE0.LockNumericInput = false;
            this.numE0.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numE0.Maximum = 0D;
            this.numE0.Minimum = 0D;
            this.numE0.Name = "numE0";
            this.numE0.Physical = "";
            this.numE0.RangeCheck = false;
            this.numE0.RangeCheckWarningText = null;
            this.numE0.ReadOnly = false;
            this.numE0.ScientificFormat = false;
            this.numE0.ShowToolTip = false;
            this.numE0.ShowUnit = false;
            this.numE0.Size = new System.Drawing.Size(164, 24);
            this.numE0.StorageUnit = "";
            this.numE0.TabIndex = 9;
            this.numE0.Unit = "-";
            this.numE0.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numE0.UnitOffset = 17;
            this.numE0.Value = 0D;
            this.numE0.ValueDouble = 0D;
            // 
            // numCq0
            // 
            this.numCq0.Decimals = 4;
            this.numCq0.EditWidth = 84;
            this.numCq0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numCq0.ForceNumeric = true;
            this.numCq0.ForeColor = System.Drawing.Color.Black;
            this.numCq0.FormatType = "";
            this.numCq0.Location = new System.Drawing.Point(208, 50);
            this.numCq0.LockNumericInput = false;
            this.numCq0.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numCq0.Maximum = 0D;
            this.numCq0.Minimum = 0D;
            this.numCq0.Name = "numCq0";
            this.numCq0.Physical = "";
            this.numCq0.RangeCheck = false;
            this.numCq0.RangeCheckWarningText = null;
            this.numCq0.ReadOnly = false;
            this.numCq0.ScientificFormat = false;
            this.numCq0.ShowToolTip = false;
            this.numCq0.ShowUnit = false;
            this.numCq0.Size = new System.Drawing.Size(164, 24);
            this.numCq0.StorageUnit = "";
            this.numCq0.TabIndex = 4;
            this.numCq0.Unit = "-";
            this.numCq0.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numCq0.UnitOffset = 17;
            this.numCq0.Value = 0D;
            this.numCq0.ValueDouble = 0D;
            // 
            // numAlpha2
            // 
            this.numAlpha2.Decimals = 2;
            this.numAlpha2.EditWidth = 84;
            this.numAlpha2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numAlpha2.ForceNumeric = true;
            this.numAlpha2.ForeColor = System.Drawing.Color.Black;
            this.numAlpha2.FormatType = "";
            this.numAlpha2.Location = new System.Drawing.Point(208, 207);
            this.numAlpha2.LockNumericInput = false;
            this.numAlpha2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numAlpha2.Maximum = 0D;
            this.numAlpha2.Minimum = 0D;
            this.numAlpha2.Name = "numAlpha2";
            this.numAlpha2.Physical = "";
            this.numAlpha2.RangeCheck = false;
            this.numAlpha2.RangeCheckWarningText = null;
            this.numAlpha2.ReadOnly = false;
            this.numAlpha2.ScientificFormat = false;
            this.numAlpha2.ShowToolTip = false;
            this.numAlpha2.ShowUnit = false;
            this.numAlpha2.Size = new System.Drawing.Size(196, 24);
            this.numAlpha2.StorageUnit = "";
            this.numAlpha2.TabIndex = 8;
            this.numAlpha2.Unit = "deg";
            this.numAlpha2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numAlpha2.UnitOffset = 17;
            this.numAlpha2.Value = 0D;
            this.numAlpha2.ValueDouble = 0D;
            // 
            // numAlpha1
            // 
            this.numAlpha1.Decimals = 2;
            this.numAlpha1.EditWidth = 84;
            this.numAlpha1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numAlpha1.ForceNumeric = true;
            this.numAlpha1.ForeColor = System.Drawing.Color.Black;
            this.numAlpha1.FormatType = "";
            this.numAlpha1.Location = new System.Drawing.Point(208, 167);
            this.numAlpha1.LockNumericInput = false;
            this.numAlpha1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numAlpha1.Maximum = 0D;
            this.numAlpha1.Minimum = 0D;
            this.numAlpha1.Name = "numAlpha1";
            this.numAlpha1.Physical = "";
            this.numAlpha1.RangeCheck = false;
            this.numAlpha1.RangeCheckWarningText = null;
            this.numAlpha1.ReadOnly = false;
            this.numAlpha1.ScientificFormat = false;
            this.numAlpha1.ShowToolTip = false;
            this.numAlpha1.ShowUnit = false;
            this.numAlpha1.Size = new System.Drawing.Size(196, 24);
            this.numAlpha1.StorageUnit = "";
            this.numAlpha1.TabIndex = 7;
            this.numAlpha1.Unit = "deg";
            this.numAlpha1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.numAlpha1.UnitOffset = 17;
            this.numAlpha1.Value = 0D;
            this.numAlpha1.ValueDouble = 0D;
            // 
            // rBnIACSmethod
            // 
            this.rBnIACSmethod.AutoSize = true;
            this.rBnIACSmethod.Location = new System.Drawing.Point(23, 290);
            this.rBnIACSmethod.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rBnIACSmethod.Name = "rBnIACSmethod";
            this.rBnIACSmethod.Size = new System.Drawing.Size(110, 21);
            this.rBnIACSmethod.TabIndex = 10;
            this.rBnIACSmethod.TabStop = true;
            this.rBnIACSmethod.Text = "IACS method";
            this.rBnIACSmethod.UseVisualStyleBackColor = true;
            // 
            // rBnIsTmaxCorrectedWithActualSpeed
            // 
            this.rBnIsTmaxCorrectedWithActualSpeed.AutoSize = true;
            this.rBnIsTmaxCorrectedWithActualSpeed.Location = new System.Drawing.Point(23, 393);
            this.rBnIsTmaxCorrectedWithActualSpeed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rBnIsTmaxCorrectedWithActualSpeed.Name = "rBnIsTmaxCorrectedWithActualSpeed";
            this.rBnIsTmaxCorrectedWithActualSpeed.Size = new System.Drawing.Size(343, 21);
            this.rBnIsTmaxCorrectedWithActualSpeed.TabIndex = 13;
            this.rBnIsTmaxCorrectedWithActualSpeed.TabStop = true;
            this.rBnIsTmaxCorrectedWithActualSpeed.Text = "Qmax correct according to actual rotational speed";
            this.rBnIsTmaxCorrectedWithActualSpeed.UseVisualStyleBackColor = true;
            // 
            // rBnConstantSpeed
            // 
            this.rBnConstantSpeed.AutoSize = true;
            this.rBnConstantSpeed.Location = new System.Drawing.Point(23, 359);
            this.rBnConstantSpeed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rBnConstantSpeed.Name = "rBnConstantSpeed";
            this.rBnConstantSpeed.Size = new System.Drawing.Size(143, 21);
            this.rBnConstantSpeed.TabIndex = 12;
            this.rBnConstantSpeed.TabStop = true;
            this.rBnConstantSpeed.Text = "Qmax be constant";
            this.rBnConstantSpeed.UseVisualStyleBackColor = true;
            // 
            // rBnGLmethods
            // 
            this.rBnGLmethods.AutoSize = true;
            this.rBnGLmethods.Location = new System.Drawing.Point(23, 427);
            this.rBnGLmethods.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rBnGLmethods.Name = "rBnGLmethods";
            this.rBnGLmethods.Size = new System.Drawing.Size(135, 21);
            this.rBnGLmethods.TabIndex = 14;
            this.rBnGLmethods.TabStop = true;
            this.rBnGLmethods.Text = "Qmax follow n^2 ";
            this.rBnGLmethods.UseVisualStyleBackColor = true;
            // 
            // PanelTimeDomain
            // 
            this.PanelTimeDomain.BackColor = System.Drawing.Color.White;
            this.PanelTimeDomain.Controls.Add(this.lblDampingMethod);
            this.PanelTimeDomain.Controls.Add(this.cmbDampingMethod);
            this.PanelTimeDomain.Controls.Add(this.lblUnitOfFrequency);
            this.PanelTimeDomain.Controls.Add(this.lblCriticalModeFrequency);
            this.PanelTimeDomain.Controls.Add(this.lblOrderOrMode);
            this.PanelTimeDomain.Controls.Add(this.txtCriticalModeNumber);
            this.PanelTimeDomain.Controls.Add(this.txtDominatingOrder);
            this.PanelTimeDomain.Controls.Add(this.lblTimeStep);
            this.PanelTimeDomain.Controls.Add(this.txtTimeStep);
            this.PanelTimeDomain.Controls.Add(this.lblExcitPhaseAngle);
            this.PanelTimeDomain.Controls.Add(this.txtExcitPhaseAngle);
            this.PanelTimeDomain.Controls.Add(this.lblPropellerFreeWater);
            this.PanelTimeDomain.Controls.Add(this.txtFreeWaterRunningRpm);
            this.PanelTimeDomain.Controls.Add(this.chkFindWorstExcitationPhaseAngle);
            this.PanelTimeDomain.Controls.Add(this.lblPhaseAngleStep);
            this.PanelTimeDomain.Controls.Add(this.txtPhaseAngleStep);
            this.PanelTimeDomain.Controls.Add(this.chkRunSimulationForSpeedRange);
            this.PanelTimeDomain.Controls.Add(this.lblMinPropellerRpm);
            this.PanelTimeDomain.Controls.Add(this.txtMinPropellerRpm);
            this.PanelTimeDomain.Controls.Add(this.lblMaxPropellerRpm);
            this.PanelTimeDomain.Controls.Add(this.txtMaxPropellerRpm);
            this.PanelTimeDomain.Controls.Add(this.lblRpm);
            this.PanelTimeDomain.Controls.Add(this.lblRpmStep);
            this.PanelTimeDomain.Controls.Add(this.txtRpmStep);
            this.PanelTimeDomain.Controls.Add(this.lblRpm2);
            this.PanelTimeDomain.Controls.Add(this.chkConsiderBarredSpeedRange);
            this.PanelTimeDomain.Controls.Add(this.lblLowerBoundary);
            this.PanelTimeDomain.Controls.Add(this.txtLowerBoundary);
            this.PanelTimeDomain.Controls.Add(this.lblUpperBoundary);
            this.PanelTimeDomain.Controls.Add(this.txtUpperBoundary);
            this.PanelTimeDomain.Controls.Add(this.lblRpm3);
            this.PanelTimeDomain.Controls.Add(this.lblRevBeforeIceImpact);
            this.PanelTimeDomain.Controls.Add(this.txtRevBeforeIceImpact);
            this.PanelTimeDomain.Controls.Add(this.lblTotalPropellerRev);
            this.PanelTimeDomain.Controls.Add(this.txtTotalPropellerRev);
            this.PanelTimeDomain.Controls.Add(this.chkFilterSpeed);
            this.PanelTimeDomain.Controls.Add(this.chkNeglectEngineExcitation);
            this.PanelTimeDomain.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelTimeDomain.Location = new System.Drawing.Point(4, 4);
            this.PanelTimeDomain.Margin = new System.Windows.Forms.Padding(4);
            this.PanelTimeDomain.Name = "PanelTimeDomain";
            this.PanelTimeDomain.Size = new System.Drawing.Size(491, 644);
            this.PanelTimeDomain.TabIndex = 96;
            // 
            // lblUnitOfFrequency
            // 
            this.lblUnitOfFrequency.AutoSize = true;
            this.lblUnitOfFrequency.Location = new System.Drawing.Point(395, 64);
            this.lblUnitOfFrequency.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnitOfFrequency.Name = "lblUnitOfFrequency";
            this.lblUnitOfFrequency.Size = new System.Drawing.Size(34, 17);
            this.lblUnitOfFrequency.TabIndex = 133;
            this.lblUnitOfFrequency.Text = "cpm";
            // 
            // lblCriticalModeFrequency
            // 
            this.lblCriticalModeFrequency.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCriticalModeFrequency.AutoSize = true;
            this.lblCriticalModeFrequency.Location = new System.Drawing.Point(331, 64);
            this.lblCriticalModeFrequency.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCriticalModeFrequency.Name = "lblCriticalModeFrequency";
            this.lblCriticalModeFrequency.Size = new System.Drawing.Size(0, 17);
            this.lblCriticalModeFrequency.TabIndex = 132;
            // 
            // lblRpm3
            // 
            this.lblRpm3.AutoSize = true;
            this.lblRpm3.Location = new System.Drawing.Point(413, 449);
            this.lblRpm3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRpm3.Name = "lblRpm3";
            this.lblRpm3.Size = new System.Drawing.Size(38, 17);
            this.lblRpm3.TabIndex = 131;
            this.lblRpm3.Text = "RPM";
            // 
            // lblRpm2
            // 
            this.lblRpm2.AutoSize = true;
            this.lblRpm2.Location = new System.Drawing.Point(413, 390);
            this.lblRpm2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRpm2.Name = "lblRpm2";
            this.lblRpm2.Size = new System.Drawing.Size(38, 17);
            this.lblRpm2.TabIndex = 130;
            this.lblRpm2.Text = "RPM";
            // 
            // lblRpm
            // 
            this.lblRpm.AutoSize = true;
            this.lblRpm.Location = new System.Drawing.Point(413, 357);
            this.lblRpm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRpm.Name = "lblRpm";
            this.lblRpm.Size = new System.Drawing.Size(38, 17);
            this.lblRpm.TabIndex = 129;
            this.lblRpm.Text = "RPM";
            // 
            // txtUpperBoundary
            // 
            this.txtUpperBoundary.Decimals = 2;
            this.txtUpperBoundary.EditWidth = 64;
            this.txtUpperBoundary.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtUpperBoundary.ForceNumeric = true;
            this.txtUpperBoundary.ForeColor = System.Drawing.Color.Black;
            this.txtUpperBoundary.FormatType = "";
            this.txtUpperBoundary.Location = new System.Drawing.Point(324, 444);
            this.txtUpperBoundary.LockNumericInput = false;
            this.txtUpperBoundary.Margin = new System.Windows.Forms.Padding(4);
            this.txtUpperBoundary.Maximum = 0D;
            this.txtUpperBoundary.Minimum = 0D;
            this.txtUpperBoundary.Name = "txtUpperBoundary";
            this.txtUpperBoundary.Physical = "";
            this.txtUpperBoundary.RangeCheck = false;
            this.txtUpperBoundary.RangeCheckWarningText = null;
            this.txtUpperBoundary.ReadOnly = false;
            this.txtUpperBoundary.ScientificFormat = false;
            this.txtUpperBoundary.ShowToolTip = false;
            this.txtUpperBoundary.ShowUnit = false;
            this.txtUpperBoundary.Size = new System.Drawing.Size(85, 24);
            this.txtUpperBoundary.StorageUnit = "";
            this.txtUpperBoundary.TabIndex = 36;
            this.txtUpperBoundary.Unit = "";
            this.txtUpperBoundary.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtUpperBoundary.UnitOffset = 17;
            this.txtUpperBoundary.Value = 0D;
            this.txtUpperBoundary.ValueDouble = 0D;
            // 
            // txtLowerBoundary
            // 
            this.txtLowerBoundary.Decimals = 2;
            this.txtLowerBoundary.EditWidth = 64;
            this.txtLowerBoundary.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtLowerBoundary.ForceNumeric = true;
            this.txtLowerBoundary.ForeColor = System.Drawing.Color.Black;
            this.txtLowerBoundary.FormatType = "";
            this.txtLowerBoundary.Location = new System.Drawing.Point(208, 444);
            this.txtLowerBoundary.LockNumericInput = false;
            this.txtLowerBoundary.Margin = new System.Windows.Forms.Padding(4);
            this.txtLowerBoundary.Maximum = 0D;
            this.txtLowerBoundary.Minimum = 0D;
            this.txtLowerBoundary.Name = "txtLowerBoundary";
            this.txtLowerBoundary.Physical = "";
            this.txtLowerBoundary.RangeCheck = false;
            this.txtLowerBoundary.RangeCheckWarningText = null;
            this.txtLowerBoundary.ReadOnly = false;
            this.txtLowerBoundary.ScientificFormat = false;
            this.txtLowerBoundary.ShowToolTip = false;
            this.txtLowerBoundary.ShowUnit = false;
            this.txtLowerBoundary.Size = new System.Drawing.Size(85, 24);
            this.txtLowerBoundary.StorageUnit = "";
            this.txtLowerBoundary.TabIndex = 35;
            this.txtLowerBoundary.Unit = "";
            this.txtLowerBoundary.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtLowerBoundary.UnitOffset = 17;
            this.txtLowerBoundary.Value = 0D;
            this.txtLowerBoundary.ValueDouble = 0D;
            // 
            // lblUpperBoundary
            // 
            this.lblUpperBoundary.AutoSize = true;
            this.lblUpperBoundary.Location = new System.Drawing.Point(292, 452);
            this.lblUpperBoundary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUpperBoundary.Name = "lblUpperBoundary";
            this.lblUpperBoundary.Size = new System.Drawing.Size(16, 17);
            this.lblUpperBoundary.TabIndex = 126;
            this.lblUpperBoundary.Text = "~";
            // 
            // lblLowerBoundary
            // 
            this.lblLowerBoundary.AutoSize = true;
            this.lblLowerBoundary.Location = new System.Drawing.Point(13, 447);
            this.lblLowerBoundary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLowerBoundary.Name = "lblLowerBoundary";
            this.lblLowerBoundary.Size = new System.Drawing.Size(139, 17);
            this.lblLowerBoundary.TabIndex = 125;
            this.lblLowerBoundary.Text = "Barred speed range:";
            // 
            // chkConsiderBarredSpeedRange
            // 
            this.chkConsiderBarredSpeedRange.AutoSize = true;
            this.chkConsiderBarredSpeedRange.Location = new System.Drawing.Point(12, 415);
            this.chkConsiderBarredSpeedRange.Margin = new System.Windows.Forms.Padding(4);
            this.chkConsiderBarredSpeedRange.Name = "chkConsiderBarredSpeedRange";
            this.chkConsiderBarredSpeedRange.Size = new System.Drawing.Size(216, 21);
            this.chkConsiderBarredSpeedRange.TabIndex = 34;
            this.chkConsiderBarredSpeedRange.Text = "Consider barred speed range";
            this.chkConsiderBarredSpeedRange.UseVisualStyleBackColor = true;
            this.chkConsiderBarredSpeedRange.CheckedChanged += new System.EventHandler(this.chkConsiderBarredSpeedRange_CheckedChanged);
            // 
            // txtRpmStep
            // 
            this.txtRpmStep.Decimals = 2;
            this.txtRpmStep.EditWidth = 64;
            this.txtRpmStep.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRpmStep.ForceNumeric = true;
            this.txtRpmStep.ForeColor = System.Drawing.Color.Black;
            this.txtRpmStep.FormatType = "";
            this.txtRpmStep.Location = new System.Drawing.Point(208, 384);
            this.txtRpmStep.LockNumericInput = false;
            this.txtRpmStep.Margin = new System.Windows.Forms.Padding(4);
            this.txtRpmStep.Maximum = 0D;
            this.txtRpmStep.Minimum = 0D;
            this.txtRpmStep.Name = "txtRpmStep";
            this.txtRpmStep.Physical = "";
            this.txtRpmStep.RangeCheck = false;
            this.txtRpmStep.RangeCheckWarningText = null;
            this.txtRpmStep.ReadOnly = false;
            this.txtRpmStep.ScientificFormat = false;
            this.txtRpmStep.ShowToolTip = false;
            this.txtRpmStep.ShowUnit = false;
            this.txtRpmStep.Size = new System.Drawing.Size(85, 24);
            this.txtRpmStep.StorageUnit = "";
            this.txtRpmStep.TabIndex = 33;
            this.txtRpmStep.Unit = "";
            this.txtRpmStep.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRpmStep.UnitOffset = 17;
            this.txtRpmStep.Value = 0D;
            this.txtRpmStep.ValueDouble = 0D;
            // 
            // txtMaxPropellerRpm
            // 
            this.txtMaxPropellerRpm.Decimals = 2;
            this.txtMaxPropellerRpm.EditWidth = 64;
            this.txtMaxPropellerRpm.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxPropellerRpm.ForceNumeric = true;
            this.txtMaxPropellerRpm.ForeColor = System.Drawing.Color.Black;
            this.txtMaxPropellerRpm.FormatType = "";
            this.txtMaxPropellerRpm.Location = new System.Drawing.Point(324, 352);
            this.txtMaxPropellerRpm.LockNumericInput = false;
            this.txtMaxPropellerRpm.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaxPropellerRpm.Maximum = 0D;
            this.txtMaxPropellerRpm.Minimum = 0D;
            this.txtMaxPropellerRpm.Name = "txtMaxPropellerRpm";
            this.txtMaxPropellerRpm.Physical = "";
            this.txtMaxPropellerRpm.RangeCheck = false;
            this.txtMaxPropellerRpm.RangeCheckWarningText = null;
            this.txtMaxPropellerRpm.ReadOnly = false;
            this.txtMaxPropellerRpm.ScientificFormat = false;
            this.txtMaxPropellerRpm.ShowToolTip = false;
            this.txtMaxPropellerRpm.ShowUnit = false;
            this.txtMaxPropellerRpm.Size = new System.Drawing.Size(85, 24);
            this.txtMaxPropellerRpm.StorageUnit = "";
            this.txtMaxPropellerRpm.TabIndex = 32;
            this.txtMaxPropellerRpm.Unit = "";
            this.txtMaxPropellerRpm.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtMaxPropellerRpm.UnitOffset = 17;
            this.txtMaxPropellerRpm.Value = 0D;
            this.txtMaxPropellerRpm.ValueDouble = 0D;
            // 
            // txtMinPropellerRpm
            // 
            this.txtMinPropellerRpm.Decimals = 2;
            this.txtMinPropellerRpm.EditWidth = 64;
            this.txtMinPropellerRpm.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinPropellerRpm.ForceNumeric = true;
            this.txtMinPropellerRpm.ForeColor = System.Drawing.Color.Black;
            this.txtMinPropellerRpm.FormatType = "";
            this.txtMinPropellerRpm.Location = new System.Drawing.Point(208, 352);
            this.txtMinPropellerRpm.LockNumericInput = false;
            this.txtMinPropellerRpm.Margin = new System.Windows.Forms.Padding(4);
            this.txtMinPropellerRpm.Maximum = 0D;
            this.txtMinPropellerRpm.Minimum = 0D;
            this.txtMinPropellerRpm.Name = "txtMinPropellerRpm";
            this.txtMinPropellerRpm.Physical = "";
            this.txtMinPropellerRpm.RangeCheck = false;
            this.txtMinPropellerRpm.RangeCheckWarningText = null;
            this.txtMinPropellerRpm.ReadOnly = false;
            this.txtMinPropellerRpm.ScientificFormat = false;
            this.txtMinPropellerRpm.ShowToolTip = false;
            this.txtMinPropellerRpm.ShowUnit = false;
            this.txtMinPropellerRpm.Size = new System.Drawing.Size(85, 24);
            this.txtMinPropellerRpm.StorageUnit = "";
            this.txtMinPropellerRpm.TabIndex = 31;
            this.txtMinPropellerRpm.Unit = "";
            this.txtMinPropellerRpm.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtMinPropellerRpm.UnitOffset = 17;
            this.txtMinPropellerRpm.Value = 0D;
            this.txtMinPropellerRpm.ValueDouble = 0D;
            // 
            // lblRpmStep
            // 
            this.lblRpmStep.AutoSize = true;
            this.lblRpmStep.Location = new System.Drawing.Point(13, 388);
            this.lblRpmStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRpmStep.Name = "lblRpmStep";
            this.lblRpmStep.Size = new System.Drawing.Size(73, 17);
            this.lblRpmStep.TabIndex = 120;
            this.lblRpmStep.Text = "RPM step:";
            // 
            // lblMaxPropellerRpm
            // 
            this.lblMaxPropellerRpm.AutoSize = true;
            this.lblMaxPropellerRpm.Location = new System.Drawing.Point(292, 359);
            this.lblMaxPropellerRpm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxPropellerRpm.Name = "lblMaxPropellerRpm";
            this.lblMaxPropellerRpm.Size = new System.Drawing.Size(16, 17);
            this.lblMaxPropellerRpm.TabIndex = 119;
            this.lblMaxPropellerRpm.Text = "~";
            // 
            // lblMinPropellerRpm
            // 
            this.lblMinPropellerRpm.AutoSize = true;
            this.lblMinPropellerRpm.Location = new System.Drawing.Point(13, 354);
            this.lblMinPropellerRpm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinPropellerRpm.Name = "lblMinPropellerRpm";
            this.lblMinPropellerRpm.Size = new System.Drawing.Size(83, 17);
            this.lblMinPropellerRpm.TabIndex = 118;
            this.lblMinPropellerRpm.Text = "RPM range:";
            // 
            // chkRunSimulationForSpeedRange
            // 
            this.chkRunSimulationForSpeedRange.AutoSize = true;
            this.chkRunSimulationForSpeedRange.Location = new System.Drawing.Point(12, 320);
            this.chkRunSimulationForSpeedRange.Margin = new System.Windows.Forms.Padding(4);
            this.chkRunSimulationForSpeedRange.Name = "chkRunSimulationForSpeedRange";
            this.chkRunSimulationForSpeedRange.Size = new System.Drawing.Size(288, 21);
            this.chkRunSimulationForSpeedRange.TabIndex = 30;
            this.chkRunSimulationForSpeedRange.Text = "Run simulation for propeller speed range";
            this.chkRunSimulationForSpeedRange.UseVisualStyleBackColor = true;
            this.chkRunSimulationForSpeedRange.CheckedChanged += new System.EventHandler(this.chkRunSimulationForSpeedRange_CheckedChanged);
            // 
            // txtFreeWaterRunningRpm
            // 
            this.txtFreeWaterRunningRpm.Decimals = 2;
            this.txtFreeWaterRunningRpm.EditWidth = 84;
            this.txtFreeWaterRunningRpm.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtFreeWaterRunningRpm.ForceNumeric = true;
            this.txtFreeWaterRunningRpm.ForeColor = System.Drawing.Color.Black;
            this.txtFreeWaterRunningRpm.FormatType = "";
            this.txtFreeWaterRunningRpm.Location = new System.Drawing.Point(208, 191);
            this.txtFreeWaterRunningRpm.LockNumericInput = false;
            this.txtFreeWaterRunningRpm.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtFreeWaterRunningRpm.Maximum = 100000D;
            this.txtFreeWaterRunningRpm.Minimum = 0D;
            this.txtFreeWaterRunningRpm.Name = "txtFreeWaterRunningRpm";
            this.txtFreeWaterRunningRpm.Physical = "";
            this.txtFreeWaterRunningRpm.RangeCheck = true;
            this.txtFreeWaterRunningRpm.RangeCheckWarningText = null;
            this.txtFreeWaterRunningRpm.ReadOnly = false;
            this.txtFreeWaterRunningRpm.ScientificFormat = false;
            this.txtFreeWaterRunningRpm.ShowToolTip = false;
            this.txtFreeWaterRunningRpm.ShowUnit = true;
            this.txtFreeWaterRunningRpm.Size = new System.Drawing.Size(195, 24);
            this.txtFreeWaterRunningRpm.StorageUnit = "";
            this.txtFreeWaterRunningRpm.TabIndex = 27;
            this.txtFreeWaterRunningRpm.Unit = "RPM";
            this.txtFreeWaterRunningRpm.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtFreeWaterRunningRpm.UnitOffset = 17;
            this.txtFreeWaterRunningRpm.Value = 0D;
            this.txtFreeWaterRunningRpm.ValueDouble = 0D;
            // 
            // lblPropellerFreeWater
            // 
            this.lblPropellerFreeWater.AutoSize = true;
            this.lblPropellerFreeWater.Location = new System.Drawing.Point(9, 188);
            this.lblPropellerFreeWater.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPropellerFreeWater.Name = "lblPropellerFreeWater";
            this.lblPropellerFreeWater.Size = new System.Drawing.Size(127, 34);
            this.lblPropellerFreeWater.TabIndex = 115;
            this.lblPropellerFreeWater.Text = "Propeller RPM \r\nfree water running:";
            // 
            // chkNeglectEngineExcitation
            // 
            this.chkNeglectEngineExcitation.AutoSize = true;
            this.chkNeglectEngineExcitation.Location = new System.Drawing.Point(196, 577);
            this.chkNeglectEngineExcitation.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkNeglectEngineExcitation.Name = "chkNeglectEngineExcitation";
            this.chkNeglectEngineExcitation.Size = new System.Drawing.Size(229, 21);
            this.chkNeglectEngineExcitation.TabIndex = 40;
            this.chkNeglectEngineExcitation.Text = "Neglect diesel engine excitation";
            this.chkNeglectEngineExcitation.UseVisualStyleBackColor = true;
            // 
            // lblPhaseAngleStep
            // 
            this.lblPhaseAngleStep.AutoSize = true;
            this.lblPhaseAngleStep.Location = new System.Drawing.Point(9, 281);
            this.lblPhaseAngleStep.Name = "lblPhaseAngleStep";
            this.lblPhaseAngleStep.Size = new System.Drawing.Size(122, 17);
            this.lblPhaseAngleStep.TabIndex = 113;
            this.lblPhaseAngleStep.Text = "Phase angle step:";
            // 
            // txtPhaseAngleStep
            // 
            this.txtPhaseAngleStep.Decimals = 2;
            this.txtPhaseAngleStep.EditWidth = 84;
            this.txtPhaseAngleStep.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPhaseAngleStep.ForceNumeric = true;
            this.txtPhaseAngleStep.ForeColor = System.Drawing.Color.Black;
            this.txtPhaseAngleStep.FormatType = "";
            this.txtPhaseAngleStep.Location = new System.Drawing.Point(208, 277);
            this.txtPhaseAngleStep.LockNumericInput = false;
            this.txtPhaseAngleStep.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtPhaseAngleStep.Maximum = 1000D;
            this.txtPhaseAngleStep.Minimum = 0D;
            this.txtPhaseAngleStep.Name = "txtPhaseAngleStep";
            this.txtPhaseAngleStep.Physical = "";
            this.txtPhaseAngleStep.RangeCheck = true;
            this.txtPhaseAngleStep.RangeCheckWarningText = null;
            this.txtPhaseAngleStep.ReadOnly = false;
            this.txtPhaseAngleStep.ScientificFormat = false;
            this.txtPhaseAngleStep.ShowToolTip = false;
            this.txtPhaseAngleStep.ShowUnit = true;
            this.txtPhaseAngleStep.Size = new System.Drawing.Size(195, 24);
            this.txtPhaseAngleStep.StorageUnit = "";
            this.txtPhaseAngleStep.TabIndex = 29;
            this.txtPhaseAngleStep.Unit = "deg";
            this.txtPhaseAngleStep.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPhaseAngleStep.UnitOffset = 17;
            this.txtPhaseAngleStep.Value = 0D;
            this.txtPhaseAngleStep.ValueDouble = 0D;
            // 
            // chkFindWorstExcitationPhaseAngle
            // 
            this.chkFindWorstExcitationPhaseAngle.AutoSize = true;
            this.chkFindWorstExcitationPhaseAngle.Location = new System.Drawing.Point(12, 241);
            this.chkFindWorstExcitationPhaseAngle.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chkFindWorstExcitationPhaseAngle.Name = "chkFindWorstExcitationPhaseAngle";
            this.chkFindWorstExcitationPhaseAngle.Size = new System.Drawing.Size(239, 21);
            this.chkFindWorstExcitationPhaseAngle.TabIndex = 28;
            this.chkFindWorstExcitationPhaseAngle.Text = "Find worst excitation phase angle";
            this.chkFindWorstExcitationPhaseAngle.UseVisualStyleBackColor = true;
            this.chkFindWorstExcitationPhaseAngle.CheckedChanged += new System.EventHandler(this.chkFindWorstExcitationPhaseAngle_CheckedChanged);
            // 
            // txtTotalPropellerRev
            // 
            this.txtTotalPropellerRev.Decimals = 0;
            this.txtTotalPropellerRev.EditWidth = 84;
            this.txtTotalPropellerRev.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTotalPropellerRev.ForceNumeric = true;
            this.txtTotalPropellerRev.ForeColor = System.Drawing.Color.Black;
            this.txtTotalPropellerRev.FormatType = "";
            this.txtTotalPropellerRev.Location = new System.Drawing.Point(208, 534);
            this.txtTotalPropellerRev.LockNumericInput = false;
            this.txtTotalPropellerRev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtTotalPropellerRev.Maximum = 1000000D;
            this.txtTotalPropellerRev.Minimum = 5D;
            this.txtTotalPropellerRev.Name = "txtTotalPropellerRev";
            this.txtTotalPropellerRev.Physical = "";
            this.txtTotalPropellerRev.RangeCheck = true;
            this.txtTotalPropellerRev.RangeCheckWarningText = null;
            this.txtTotalPropellerRev.ReadOnly = false;
            this.txtTotalPropellerRev.ScientificFormat = false;
            this.txtTotalPropellerRev.ShowToolTip = false;
            this.txtTotalPropellerRev.ShowUnit = false;
            this.txtTotalPropellerRev.Size = new System.Drawing.Size(195, 24);
            this.txtTotalPropellerRev.StorageUnit = "";
            this.txtTotalPropellerRev.TabIndex = 38;
            this.txtTotalPropellerRev.Unit = "rev";
            this.txtTotalPropellerRev.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtTotalPropellerRev.UnitOffset = 17;
            this.txtTotalPropellerRev.Value = 0D;
            this.txtTotalPropellerRev.ValueDouble = 0D;
            // 
            // lblTotalPropellerRev
            // 
            this.lblTotalPropellerRev.AutoSize = true;
            this.lblTotalPropellerRev.Location = new System.Drawing.Point(9, 538);
            this.lblTotalPropellerRev.Name = "lblTotalPropellerRev";
            this.lblTotalPropellerRev.Size = new System.Drawing.Size(177, 17);
            this.lblTotalPropellerRev.TabIndex = 110;
            this.lblTotalPropellerRev.Text = "Total propeller revolutions:";
            // 
            // lblRevBeforeIceImpact
            // 
            this.lblRevBeforeIceImpact.AutoSize = true;
            this.lblRevBeforeIceImpact.Location = new System.Drawing.Point(9, 497);
            this.lblRevBeforeIceImpact.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRevBeforeIceImpact.Name = "lblRevBeforeIceImpact";
            this.lblRevBeforeIceImpact.Size = new System.Drawing.Size(153, 17);
            this.lblRevBeforeIceImpact.TabIndex = 102;
            this.lblRevBeforeIceImpact.Text = "Rev. before ice impact:";
            // 
            // txtRevBeforeIceImpact
            // 
            this.txtRevBeforeIceImpact.Decimals = 0;
            this.txtRevBeforeIceImpact.EditWidth = 84;
            this.txtRevBeforeIceImpact.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRevBeforeIceImpact.ForceNumeric = true;
            this.txtRevBeforeIceImpact.ForeColor = System.Drawing.Color.Black;
            this.txtRevBeforeIceImpact.FormatType = "";
            this.txtRevBeforeIceImpact.Location = new System.Drawing.Point(208, 492);
            this.txtRevBeforeIceImpact.LockNumericInput = false;
            this.txtRevBeforeIceImpact.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtRevBeforeIceImpact.Maximum = 100000D;
            this.txtRevBeforeIceImpact.Minimum = 0D;
            this.txtRevBeforeIceImpact.Name = "txtRevBeforeIceImpact";
            this.txtRevBeforeIceImpact.Physical = "";
            this.txtRevBeforeIceImpact.RangeCheck = true;
            this.txtRevBeforeIceImpact.RangeCheckWarningText = null;
            this.txtRevBeforeIceImpact.ReadOnly = false;
            this.txtRevBeforeIceImpact.ScientificFormat = false;
            this.txtRevBeforeIceImpact.ShowToolTip = false;
            this.txtRevBeforeIceImpact.ShowUnit = false;
            this.txtRevBeforeIceImpact.Size = new System.Drawing.Size(195, 24);
            this.txtRevBeforeIceImpact.StorageUnit = "";
            this.txtRevBeforeIceImpact.TabIndex = 37;
            this.txtRevBeforeIceImpact.Unit = "rev";
            this.txtRevBeforeIceImpact.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRevBeforeIceImpact.UnitOffset = 17;
            this.txtRevBeforeIceImpact.Value = 0D;
            this.txtRevBeforeIceImpact.ValueDouble = 0D;
            // 
            // txtCriticalModeNumber
            // 
            this.txtCriticalModeNumber.Decimals = 0;
            this.txtCriticalModeNumber.EditWidth = 84;
            this.txtCriticalModeNumber.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCriticalModeNumber.ForceNumeric = true;
            this.txtCriticalModeNumber.ForeColor = System.Drawing.Color.Black;
            this.txtCriticalModeNumber.FormatType = "";
            this.txtCriticalModeNumber.Location = new System.Drawing.Point(208, 60);
            this.txtCriticalModeNumber.LockNumericInput = false;
            this.txtCriticalModeNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtCriticalModeNumber.Maximum = 100000000D;
            this.txtCriticalModeNumber.Minimum = 0D;
            this.txtCriticalModeNumber.Name = "txtCriticalModeNumber";
            this.txtCriticalModeNumber.Physical = "";
            this.txtCriticalModeNumber.RangeCheck = true;
            this.txtCriticalModeNumber.RangeCheckWarningText = null;
            this.txtCriticalModeNumber.ReadOnly = false;
            this.txtCriticalModeNumber.ScientificFormat = false;
            this.txtCriticalModeNumber.ShowToolTip = false;
            this.txtCriticalModeNumber.ShowUnit = false;
            this.txtCriticalModeNumber.Size = new System.Drawing.Size(212, 24);
            this.txtCriticalModeNumber.StorageUnit = "";
            this.txtCriticalModeNumber.TabIndex = 22;
            this.txtCriticalModeNumber.Unit = "-";
            this.txtCriticalModeNumber.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtCriticalModeNumber.UnitOffset = 17;
            this.txtCriticalModeNumber.Value = 0D;
            this.txtCriticalModeNumber.ValueDouble = 0D;
            this.txtCriticalModeNumber.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtCriticalModeNumber_ValueChanged);
            // 
            // chkFilterSpeed
            // 
            this.chkFilterSpeed.AutoSize = true;
            this.chkFilterSpeed.Location = new System.Drawing.Point(12, 577);
            this.chkFilterSpeed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkFilterSpeed.Name = "chkFilterSpeed";
            this.chkFilterSpeed.Size = new System.Drawing.Size(104, 21);
            this.chkFilterSpeed.TabIndex = 39;
            this.chkFilterSpeed.Text = "Filter speed";
            this.chkFilterSpeed.UseVisualStyleBackColor = true;
            // 
            // lblExcitPhaseAngle
            // 
            this.lblExcitPhaseAngle.AutoSize = true;
            this.lblExcitPhaseAngle.Location = new System.Drawing.Point(9, 150);
            this.lblExcitPhaseAngle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExcitPhaseAngle.Name = "lblExcitPhaseAngle";
            this.lblExcitPhaseAngle.Size = new System.Drawing.Size(154, 17);
            this.lblExcitPhaseAngle.TabIndex = 104;
            this.lblExcitPhaseAngle.Text = "Excitation phase angle:";
            // 
            // txtExcitPhaseAngle
            // 
            this.txtExcitPhaseAngle.Decimals = 2;
            this.txtExcitPhaseAngle.EditWidth = 84;
            this.txtExcitPhaseAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtExcitPhaseAngle.ForceNumeric = true;
            this.txtExcitPhaseAngle.ForeColor = System.Drawing.Color.Black;
            this.txtExcitPhaseAngle.FormatType = "";
            this.txtExcitPhaseAngle.Location = new System.Drawing.Point(208, 145);
            this.txtExcitPhaseAngle.LockNumericInput = false;
            this.txtExcitPhaseAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtExcitPhaseAngle.Maximum = 1000D;
            this.txtExcitPhaseAngle.Minimum = 0D;
            this.txtExcitPhaseAngle.Name = "txtExcitPhaseAngle";
            this.txtExcitPhaseAngle.Physical = "";
            this.txtExcitPhaseAngle.RangeCheck = true;
            this.txtExcitPhaseAngle.RangeCheckWarningText = null;
            this.txtExcitPhaseAngle.ReadOnly = false;
            this.txtExcitPhaseAngle.ScientificFormat = false;
            this.txtExcitPhaseAngle.ShowToolTip = false;
            this.txtExcitPhaseAngle.ShowUnit = true;
            this.txtExcitPhaseAngle.Size = new System.Drawing.Size(195, 24);
            this.txtExcitPhaseAngle.StorageUnit = "";
            this.txtExcitPhaseAngle.TabIndex = 24;
            this.txtExcitPhaseAngle.Unit = "deg";
            this.txtExcitPhaseAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtExcitPhaseAngle.UnitOffset = 17;
            this.txtExcitPhaseAngle.Value = 0D;
            this.txtExcitPhaseAngle.ValueDouble = 0D;
            // 
            // lblTimeStep
            // 
            this.lblTimeStep.AutoSize = true;
            this.lblTimeStep.Location = new System.Drawing.Point(9, 108);
            this.lblTimeStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeStep.Name = "lblTimeStep";
            this.lblTimeStep.Size = new System.Drawing.Size(74, 17);
            this.lblTimeStep.TabIndex = 102;
            this.lblTimeStep.Text = "Time step:";
            // 
            // txtTimeStep
            // 
            this.txtTimeStep.Decimals = 2;
            this.txtTimeStep.EditWidth = 84;
            this.txtTimeStep.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTimeStep.ForceNumeric = true;
            this.txtTimeStep.ForeColor = System.Drawing.Color.Black;
            this.txtTimeStep.FormatType = "";
            this.txtTimeStep.Location = new System.Drawing.Point(208, 102);
            this.txtTimeStep.LockNumericInput = false;
            this.txtTimeStep.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtTimeStep.Maximum = 100D;
            this.txtTimeStep.Minimum = 0D;
            this.txtTimeStep.Name = "txtTimeStep";
            this.txtTimeStep.Physical = "";
            this.txtTimeStep.RangeCheck = true;
            this.txtTimeStep.RangeCheckWarningText = null;
            this.txtTimeStep.ReadOnly = false;
            this.txtTimeStep.ScientificFormat = true;
            this.txtTimeStep.ShowToolTip = false;
            this.txtTimeStep.ShowUnit = true;
            this.txtTimeStep.Size = new System.Drawing.Size(195, 24);
            this.txtTimeStep.StorageUnit = "";
            this.txtTimeStep.TabIndex = 23;
            this.txtTimeStep.Unit = "s";
            this.txtTimeStep.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtTimeStep.UnitOffset = 17;
            this.txtTimeStep.Value = 0D;
            this.txtTimeStep.ValueDouble = 0D;
            // 
            // lblOrderOrMode
            // 
            this.lblOrderOrMode.AutoSize = true;
            this.lblOrderOrMode.Location = new System.Drawing.Point(9, 64);
            this.lblOrderOrMode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOrderOrMode.Name = "lblOrderOrMode";
            this.lblOrderOrMode.Size = new System.Drawing.Size(121, 17);
            this.lblOrderOrMode.TabIndex = 100;
            this.lblOrderOrMode.Text = "Dominating order:";
            // 
            // txtDominatingOrder
            // 
            this.txtDominatingOrder.Decimals = 2;
            this.txtDominatingOrder.EditWidth = 84;
            this.txtDominatingOrder.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDominatingOrder.ForceNumeric = true;
            this.txtDominatingOrder.ForeColor = System.Drawing.Color.Black;
            this.txtDominatingOrder.FormatType = "";
            this.txtDominatingOrder.Location = new System.Drawing.Point(208, 60);
            this.txtDominatingOrder.LockNumericInput = false;
            this.txtDominatingOrder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDominatingOrder.Maximum = 100D;
            this.txtDominatingOrder.Minimum = 0D;
            this.txtDominatingOrder.Name = "txtDominatingOrder";
            this.txtDominatingOrder.Physical = "";
            this.txtDominatingOrder.RangeCheck = true;
            this.txtDominatingOrder.RangeCheckWarningText = null;
            this.txtDominatingOrder.ReadOnly = false;
            this.txtDominatingOrder.ScientificFormat = false;
            this.txtDominatingOrder.ShowToolTip = false;
            this.txtDominatingOrder.ShowUnit = false;
            this.txtDominatingOrder.Size = new System.Drawing.Size(195, 24);
            this.txtDominatingOrder.StorageUnit = "";
            this.txtDominatingOrder.TabIndex = 22;
            this.txtDominatingOrder.Unit = "-";
            this.txtDominatingOrder.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtDominatingOrder.UnitOffset = 17;
            this.txtDominatingOrder.Value = 0D;
            this.txtDominatingOrder.ValueDouble = 0D;
            // 
            // lblDampingMethod
            // 
            this.lblDampingMethod.AutoSize = true;
            this.lblDampingMethod.Location = new System.Drawing.Point(9, 18);
            this.lblDampingMethod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDampingMethod.Name = "lblDampingMethod";
            this.lblDampingMethod.Size = new System.Drawing.Size(119, 17);
            this.lblDampingMethod.TabIndex = 98;
            this.lblDampingMethod.Text = "Damping method:";
            // 
            // cmbDampingMethod
            // 
            this.cmbDampingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDampingMethod.FormattingEnabled = true;
            this.cmbDampingMethod.Location = new System.Drawing.Point(208, 15);
            this.cmbDampingMethod.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmbDampingMethod.Name = "cmbDampingMethod";
            this.cmbDampingMethod.Size = new System.Drawing.Size(192, 24);
            this.cmbDampingMethod.TabIndex = 21;
            this.cmbDampingMethod.SelectedIndexChanged += new System.EventHandler(this.cmbDampingMethod_SelectedIndexChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabCommonData);
            this.tabControl1.Controls.Add(this.tabTimeDomain);
            this.tabControl1.Controls.Add(this.tabSteadyState);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(507, 720);
            this.tabControl1.TabIndex = 96;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_EnabledChanged);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabCommonData
            // 
            this.tabCommonData.BackColor = System.Drawing.Color.White;
            this.tabCommonData.Controls.Add(this.panelCommonData);
            this.tabCommonData.Location = new System.Drawing.Point(4, 25);
            this.tabCommonData.Margin = new System.Windows.Forms.Padding(4);
            this.tabCommonData.Name = "tabCommonData";
            this.tabCommonData.Padding = new System.Windows.Forms.Padding(4);
            this.tabCommonData.Size = new System.Drawing.Size(499, 691);
            this.tabCommonData.TabIndex = 0;
            this.tabCommonData.Text = "Common data";
            // 
            // tabTimeDomain
            // 
            this.tabTimeDomain.BackColor = System.Drawing.Color.White;
            this.tabTimeDomain.Controls.Add(this.PanelTimeDomain);
            this.tabTimeDomain.Location = new System.Drawing.Point(4, 25);
            this.tabTimeDomain.Margin = new System.Windows.Forms.Padding(4);
            this.tabTimeDomain.Name = "tabTimeDomain";
            this.tabTimeDomain.Padding = new System.Windows.Forms.Padding(4);
            this.tabTimeDomain.Size = new System.Drawing.Size(499, 691);
            this.tabTimeDomain.TabIndex = 1;
            this.tabTimeDomain.Text = "Time domain";
            // 
            // tabSteadyState
            // 
            this.tabSteadyState.BackColor = System.Drawing.Color.White;
            this.tabSteadyState.Controls.Add(this.panelSteadyState);
            this.tabSteadyState.Location = new System.Drawing.Point(4, 25);
            this.tabSteadyState.Margin = new System.Windows.Forms.Padding(4);
            this.tabSteadyState.Name = "tabSteadyState";
            this.tabSteadyState.Size = new System.Drawing.Size(499, 691);
            this.tabSteadyState.TabIndex = 2;
            this.tabSteadyState.Text = "Frequency domain";
            // 
            // txtRevBeforeShortCircuit
            // 
            this.txtRevBeforeShortCircuit.Decimals = 0;
            this.txtRevBeforeShortCircuit.EditWidth = 84;
            this.txtRevBeforeShortCircuit.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRevBeforeShortCircuit.ForceNumeric = true;
            this.txtRevBeforeShortCircuit.ForeColor = System.Drawing.Color.Black;
            this.txtRevBeforeShortCircuit.FormatType = "";
            this.txtRevBeforeShortCircuit.Location = new System.Drawing.Point(208, 86);
            this.txtRevBeforeShortCircuit.LockNumericInput = false;
            this.txtRevBeforeShortCircuit.Maximum = 100000D;
            this.txtRevBeforeShortCircuit.Minimum = 0D;
            this.txtRevBeforeShortCircuit.Name = "txtRevBeforeShortCircuit";
            this.txtRevBeforeShortCircuit.Physical = "";
            this.txtRevBeforeShortCircuit.RangeCheck = true;
            this.txtRevBeforeShortCircuit.RangeCheckWarningText = null;
            this.txtRevBeforeShortCircuit.ReadOnly = false;
            this.txtRevBeforeShortCircuit.ScientificFormat = false;
            this.txtRevBeforeShortCircuit.ShowToolTip = false;
            this.txtRevBeforeShortCircuit.ShowUnit = false;
            this.txtRevBeforeShortCircuit.Size = new System.Drawing.Size(195, 24);
            this.txtRevBeforeShortCircuit.StorageUnit = "";
            this.txtRevBeforeShortCircuit.TabIndex = 37;
            this.txtRevBeforeShortCircuit.Unit = "rev";
            this.txtRevBeforeShortCircuit.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRevBeforeShortCircuit.UnitOffset = 17;
            this.txtRevBeforeShortCircuit.Value = 0D;
            this.txtRevBeforeShortCircuit.ValueDouble = 0D;
            // 
            // txtPhaseAngleShortCircuit
            // 
            this.txtPhaseAngleShortCircuit.Decimals = 2;
            this.txtPhaseAngleShortCircuit.EditWidth = 84;
            this.txtPhaseAngleShortCircuit.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPhaseAngleShortCircuit.ForceNumeric = true;
            this.txtPhaseAngleShortCircuit.ForeColor = System.Drawing.Color.Black;
            this.txtPhaseAngleShortCircuit.FormatType = "";
            this.txtPhaseAngleShortCircuit.Location = new System.Drawing.Point(208, 145);
            this.txtPhaseAngleShortCircuit.LockNumericInput = false;
            this.txtPhaseAngleShortCircuit.Maximum = 1000D;
            this.txtPhaseAngleShortCircuit.Minimum = 0D;
            this.txtPhaseAngleShortCircuit.Name = "txtPhaseAngleShortCircuit";
            this.txtPhaseAngleShortCircuit.Physical = "";
            this.txtPhaseAngleShortCircuit.RangeCheck = true;
            this.txtPhaseAngleShortCircuit.RangeCheckWarningText = null;
            this.txtPhaseAngleShortCircuit.ReadOnly = false;
            this.txtPhaseAngleShortCircuit.ScientificFormat = false;
            this.txtPhaseAngleShortCircuit.ShowToolTip = false;
            this.txtPhaseAngleShortCircuit.ShowUnit = true;
            this.txtPhaseAngleShortCircuit.Size = new System.Drawing.Size(195, 24);
            this.txtPhaseAngleShortCircuit.StorageUnit = "";
            this.txtPhaseAngleShortCircuit.TabIndex = 24;
            this.txtPhaseAngleShortCircuit.Unit = "deg";
            this.txtPhaseAngleShortCircuit.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPhaseAngleShortCircuit.UnitOffset = 17;
            this.txtPhaseAngleShortCircuit.Value = 0D;
            this.txtPhaseAngleShortCircuit.ValueDouble = 0D;
            // 
            // lblPhaseAngleShortCircuit
            // 
            this.lblPhaseAngleShortCircuit.AutoSize = true;
            this.lblPhaseAngleShortCircuit.Location = new System.Drawing.Point(9, 52);
            this.lblPhaseAngleShortCircuit.Name = "lblPhaseAngleShortCircuit";
            this.lblPhaseAngleShortCircuit.Size = new System.Drawing.Size(154, 17);
            this.lblPhaseAngleShortCircuit.TabIndex = 0;
            this.lblPhaseAngleShortCircuit.Text = "Excitation phase angle:";
            // 
            // panelIceTorque
            // 
            this.panelIceTorque.Location = new System.Drawing.Point(0, 0);
            this.panelIceTorque.Name = "panelIceTorque";
            this.panelIceTorque.Size = new System.Drawing.Size(200, 100);
            this.panelIceTorque.TabIndex = 0;
            // 
            // DlgIceExcitation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(507, 720);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panelWarningIce);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panelWarningProperty);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "DlgIceExcitation";
            this.Text = "Ice Torque Excitation";
            this.panelCommonData.ResumeLayout(false);
            this.panelCommonData.PerformLayout();
            this.gBCalculationType.ResumeLayout(false);
            this.gBCalculationType.PerformLayout();
            this.panelIcePattern.ResumeLayout(false);
            this.panelIcePattern.PerformLayout();
            this.panelWarningIce.ResumeLayout(false);
            this.panelWarningIce.PerformLayout();
            this.panelWarningProperty.ResumeLayout(false);
            this.panelWarningProperty.PerformLayout();
            this.panelSteadyState.ResumeLayout(false);
            this.panelSteadyState.PerformLayout();
            this.PanelTimeDomain.ResumeLayout(false);
            this.PanelTimeDomain.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabCommonData.ResumeLayout(false);
            this.tabTimeDomain.ResumeLayout(false);
            this.tabSteadyState.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblIceTorque;
        private System.Windows.Forms.Label lblIcePattern;
        private System.Windows.Forms.Label lblCq;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numAlphai;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numCq;
        private System.Windows.Forms.Label lblIceInformation;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cmbIceExcitationPattern;
        private System.Windows.Forms.Label lblInformationText;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lbAlfat;
        private System.Windows.Forms.Panel panelCommonData;
        private System.Windows.Forms.Panel panelIcePattern;
        private System.Windows.Forms.Panel panelWarningIce;
        private System.Windows.Forms.Label lblDefineIce;
        private System.Windows.Forms.Panel panelWarningProperty;
        private System.Windows.Forms.Label lblProperty;
        private System.Windows.Forms.Label lblBossDiameter;
        private System.Windows.Forms.Label lblBladeNumber;
        private System.Windows.Forms.Label lblAnalysisMethod;
        private System.Windows.Forms.Label lblApproachSetting;
        private System.Windows.Forms.ComboBox cmbAnalysisMethod;
        private System.Windows.Forms.Panel panelSteadyState;
        private System.Windows.Forms.Panel PanelTimeDomain;
        private System.Windows.Forms.CheckBox chkFilterSpeed;
        private System.Windows.Forms.Label lblExcitPhaseAngle;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtExcitPhaseAngle;
        private System.Windows.Forms.Label lblTimeStep;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtTimeStep;
        private System.Windows.Forms.Label lblOrderOrMode;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtDominatingOrder;
        private System.Windows.Forms.Label lblDampingMethod;
        private System.Windows.Forms.ComboBox cmbDampingMethod;
        private System.Windows.Forms.RadioButton rBnIACSmethodChangeSpeed;
        private System.Windows.Forms.Label lblIACSinform;
        private System.Windows.Forms.Label lblCq2;
        private System.Windows.Forms.Label lblCq1;
        private System.Windows.Forms.Label lblE0;
        private System.Windows.Forms.Label lblCq0;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblAlpha2;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblAlpha1;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numCq2;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numCq1;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numE0;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numCq0;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numAlpha2;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric numAlpha1;
        private System.Windows.Forms.RadioButton rBnIACSmethod;
        private System.Windows.Forms.RadioButton rBnIsTmaxCorrectedWithActualSpeed;
        private System.Windows.Forms.RadioButton rBnConstantSpeed;
        private System.Windows.Forms.RadioButton rBnGLmethods;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtCriticalModeNumber;
        private System.Windows.Forms.Label lblRevBeforeIceImpact;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRevBeforeIceImpact;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtTotalPropellerRev;
        private System.Windows.Forms.Label lblTotalPropellerRev;
        private System.Windows.Forms.CheckBox chkFindWorstExcitationPhaseAngle;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPhaseAngleStep;
        private System.Windows.Forms.Label lblPhaseAngleStep;
        private System.Windows.Forms.CheckBox chkNeglectEngineExcitation;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtFreeWaterRunningRpm;
        private System.Windows.Forms.Label lblPropellerFreeWater;
        private System.Windows.Forms.CheckBox chkRunSimulationForSpeedRange;
        private System.Windows.Forms.Label lblRpm2;
        private System.Windows.Forms.Label lblRpm;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtUpperBoundary;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtLowerBoundary;
        private System.Windows.Forms.Label lblUpperBoundary;
        private System.Windows.Forms.Label lblLowerBoundary;
        private System.Windows.Forms.CheckBox chkConsiderBarredSpeedRange;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRpmStep;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMaxPropellerRpm;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMinPropellerRpm;
        private System.Windows.Forms.Label lblRpmStep;
        private System.Windows.Forms.Label lblMaxPropellerRpm;
        private System.Windows.Forms.Label lblMinPropellerRpm;
        private System.Windows.Forms.Label lblRpm3;
        private System.Windows.Forms.TabPage tabSteadyState;
        private System.Windows.Forms.TabPage tabTimeDomain;
        private System.Windows.Forms.TabPage tabCommonData;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label lblIceFactorsTimeDomain;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panelIceTorque;
        private System.Windows.Forms.Label lblUnitOfFrequency;
        private System.Windows.Forms.Label lblCriticalModeFrequency;
        private System.Windows.Forms.Label lblPhaseAngleShortCircuit;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRevBeforeShortCircuit;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPhaseAngleShortCircuit;
        private System.Windows.Forms.RadioButton rBnShortCircuitSimulation;
        private System.Windows.Forms.RadioButton rBnIceClassCalculation;
        private System.Windows.Forms.GroupBox gBCalculationType;
    }
}
