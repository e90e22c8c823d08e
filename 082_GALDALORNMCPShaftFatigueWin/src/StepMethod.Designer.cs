namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class StepMethod
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.superToolTip1 = new GALDALOR.NMCP.Common.Win.SuperToolTip(this.components);
            this.txtStaticSafetyFactorIcePlain = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtStaticSafetyFactorIceNotched = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtLowSafetyFactorIce = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblS_IceClass = new System.Windows.Forms.Label();
            this.lblS_MainClass = new System.Windows.Forms.Label();
            this.lblLowSafetyFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtLowSafetyFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblHighSafetyFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSafetyFactor = new System.Windows.Forms.Label();
            this.lblCodeCheck = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblMethod = new System.Windows.Forms.Label();
            this.txtHighSafetyFactorIce = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblStaticSafetyFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtHighSafetyFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPlainSection = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.chkShowHoSpot = new System.Windows.Forms.CheckBox();
            this.cmbCodeCheck = new System.Windows.Forms.ComboBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.cmbMethod = new System.Windows.Forms.ComboBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.txtNotchedSection = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // txtStaticSafetyFactorIcePlain
            // 
            this.txtStaticSafetyFactorIcePlain.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SafetyFactorIceStaticPlain", true));
            this.txtStaticSafetyFactorIcePlain.Decimals = 2;
            this.txtStaticSafetyFactorIcePlain.EditWidth = 64;
            this.txtStaticSafetyFactorIcePlain.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtStaticSafetyFactorIcePlain.ForceNumeric = true;
            this.txtStaticSafetyFactorIcePlain.ForeColor = System.Drawing.Color.Black;
            this.txtStaticSafetyFactorIcePlain.FormatType = "";
            this.txtStaticSafetyFactorIcePlain.Location = new System.Drawing.Point(702, 89);
            this.txtStaticSafetyFactorIcePlain.LockNumericInput = false;
            this.txtStaticSafetyFactorIcePlain.Maximum = 1000000000D;
            this.txtStaticSafetyFactorIcePlain.Minimum = 1D;
            this.txtStaticSafetyFactorIcePlain.Name = "txtStaticSafetyFactorIcePlain";
            this.txtStaticSafetyFactorIcePlain.Physical = "";
            this.txtStaticSafetyFactorIcePlain.RangeCheck = false;
            this.txtStaticSafetyFactorIcePlain.RangeCheckWarningText = null;
            this.txtStaticSafetyFactorIcePlain.ReadOnly = false;
            this.txtStaticSafetyFactorIcePlain.ScientificFormat = false;
            this.txtStaticSafetyFactorIcePlain.ShowToolTip = false;
            this.txtStaticSafetyFactorIcePlain.ShowUnit = true;
            this.txtStaticSafetyFactorIcePlain.Size = new System.Drawing.Size(92, 21);
            this.txtStaticSafetyFactorIcePlain.StorageUnit = "";
            this.txtStaticSafetyFactorIcePlain.TabIndex = 46;
            this.txtStaticSafetyFactorIcePlain.Unit = "-";
            this.txtStaticSafetyFactorIcePlain.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtStaticSafetyFactorIcePlain.UnitOffset = 5;
            this.txtStaticSafetyFactorIcePlain.Value = 0D;
            this.txtStaticSafetyFactorIcePlain.ValueDouble = 0D;
            this.txtStaticSafetyFactorIcePlain.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtStaticSafetyFactorIce_ValueChanged);
            this.txtStaticSafetyFactorIcePlain.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // txtStaticSafetyFactorIceNotched
            // 
            this.txtStaticSafetyFactorIceNotched.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SafetyFactorIceStaticNotched", true));
            this.txtStaticSafetyFactorIceNotched.Decimals = 2;
            this.txtStaticSafetyFactorIceNotched.EditWidth = 64;
            this.txtStaticSafetyFactorIceNotched.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtStaticSafetyFactorIceNotched.ForceNumeric = true;
            this.txtStaticSafetyFactorIceNotched.ForeColor = System.Drawing.Color.Black;
            this.txtStaticSafetyFactorIceNotched.FormatType = "";
            this.txtStaticSafetyFactorIceNotched.Location = new System.Drawing.Point(702, 113);
            this.txtStaticSafetyFactorIceNotched.LockNumericInput = false;
            this.txtStaticSafetyFactorIceNotched.Maximum = 1000000000D;
            this.txtStaticSafetyFactorIceNotched.Minimum = 1D;
            this.txtStaticSafetyFactorIceNotched.Name = "txtStaticSafetyFactorIceNotched";
            this.txtStaticSafetyFactorIceNotched.Physical = "";
            this.txtStaticSafetyFactorIceNotched.RangeCheck = false;
            this.txtStaticSafetyFactorIceNotched.RangeCheckWarningText = null;
            this.txtStaticSafetyFactorIceNotched.ReadOnly = false;
            this.txtStaticSafetyFactorIceNotched.ScientificFormat = false;
            this.txtStaticSafetyFactorIceNotched.ShowToolTip = false;
            this.txtStaticSafetyFactorIceNotched.ShowUnit = true;
            this.txtStaticSafetyFactorIceNotched.Size = new System.Drawing.Size(92, 21);
            this.txtStaticSafetyFactorIceNotched.StorageUnit = "";
            this.txtStaticSafetyFactorIceNotched.TabIndex = 47;
            this.txtStaticSafetyFactorIceNotched.Unit = "-";
            this.txtStaticSafetyFactorIceNotched.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtStaticSafetyFactorIceNotched.UnitOffset = 5;
            this.txtStaticSafetyFactorIceNotched.Value = 0D;
            this.txtStaticSafetyFactorIceNotched.ValueDouble = 0D;
            this.txtStaticSafetyFactorIceNotched.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtStaticSafetyFactorIceNotched_ValueChanged);
            this.txtStaticSafetyFactorIceNotched.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // txtLowSafetyFactorIce
            // 
            this.txtLowSafetyFactorIce.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SafetyFactorIce_LowCycles", true));
            this.txtLowSafetyFactorIce.Decimals = 2;
            this.txtLowSafetyFactorIce.EditWidth = 64;
            this.txtLowSafetyFactorIce.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtLowSafetyFactorIce.ForceNumeric = true;
            this.txtLowSafetyFactorIce.ForeColor = System.Drawing.Color.Black;
            this.txtLowSafetyFactorIce.FormatType = "";
            this.txtLowSafetyFactorIce.Location = new System.Drawing.Point(702, 43);
            this.txtLowSafetyFactorIce.LockNumericInput = false;
            this.txtLowSafetyFactorIce.Maximum = 1000000000D;
            this.txtLowSafetyFactorIce.Minimum = 1D;
            this.txtLowSafetyFactorIce.Name = "txtLowSafetyFactorIce";
            this.txtLowSafetyFactorIce.Physical = "";
            this.txtLowSafetyFactorIce.RangeCheck = false;
            this.txtLowSafetyFactorIce.RangeCheckWarningText = null;
            this.txtLowSafetyFactorIce.ReadOnly = false;
            this.txtLowSafetyFactorIce.ScientificFormat = false;
            this.txtLowSafetyFactorIce.ShowToolTip = false;
            this.txtLowSafetyFactorIce.ShowUnit = true;
            this.txtLowSafetyFactorIce.Size = new System.Drawing.Size(92, 21);
            this.txtLowSafetyFactorIce.StorageUnit = "";
            this.txtLowSafetyFactorIce.TabIndex = 44;
            this.txtLowSafetyFactorIce.Unit = "-";
            this.txtLowSafetyFactorIce.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtLowSafetyFactorIce.UnitOffset = 5;
            this.txtLowSafetyFactorIce.Value = 0D;
            this.txtLowSafetyFactorIce.ValueDouble = 0D;
            this.txtLowSafetyFactorIce.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtLowSafetyFactorIce_ValueChanged);
            this.txtLowSafetyFactorIce.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // lblS_IceClass
            // 
            this.lblS_IceClass.AutoSize = true;
            this.lblS_IceClass.Location = new System.Drawing.Point(709, 24);
            this.lblS_IceClass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblS_IceClass.Name = "lblS_IceClass";
            this.lblS_IceClass.Size = new System.Drawing.Size(49, 13);
            this.lblS_IceClass.TabIndex = 0;
            this.lblS_IceClass.Text = "Ice class";
            this.lblS_IceClass.Visible = false;
            // 
            // lblS_MainClass
            // 
            this.lblS_MainClass.AutoSize = true;
            this.lblS_MainClass.Location = new System.Drawing.Point(617, 26);
            this.lblS_MainClass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblS_MainClass.Name = "lblS_MainClass";
            this.lblS_MainClass.Size = new System.Drawing.Size(57, 13);
            this.lblS_MainClass.TabIndex = 0;
            this.lblS_MainClass.Text = "Main class";
            this.lblS_MainClass.Visible = false;
            // 
            // lblLowSafetyFactor
            // 
            this.lblLowSafetyFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblLowSafetyFactor.Location = new System.Drawing.Point(509, 45);
            this.lblLowSafetyFactor.Name = "lblLowSafetyFactor";
            this.lblLowSafetyFactor.ShowToolTip = false;
            this.lblLowSafetyFactor.Size = new System.Drawing.Size(90, 18);
            this.lblLowSafetyFactor.String = "Low cycle S =";
            this.lblLowSafetyFactor.TabIndex = 0;
            this.lblLowSafetyFactor.TabStop = false;
            this.lblLowSafetyFactor.Tooltip = "";
            this.lblLowSafetyFactor.Visible = false;
            // 
            // txtLowSafetyFactor
            // 
            this.txtLowSafetyFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SaftyFactorLCF", true));
            this.txtLowSafetyFactor.Decimals = 2;
            this.txtLowSafetyFactor.EditWidth = 64;
            this.txtLowSafetyFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtLowSafetyFactor.ForceNumeric = true;
            this.txtLowSafetyFactor.ForeColor = System.Drawing.Color.Black;
            this.txtLowSafetyFactor.FormatType = "";
            this.txtLowSafetyFactor.Location = new System.Drawing.Point(610, 44);
            this.txtLowSafetyFactor.LockNumericInput = false;
            this.txtLowSafetyFactor.Maximum = 1000000000D;
            this.txtLowSafetyFactor.Minimum = 1D;
            this.txtLowSafetyFactor.Name = "txtLowSafetyFactor";
            this.txtLowSafetyFactor.Physical = "";
            this.txtLowSafetyFactor.RangeCheck = false;
            this.txtLowSafetyFactor.RangeCheckWarningText = null;
            this.txtLowSafetyFactor.ReadOnly = false;
            this.txtLowSafetyFactor.ScientificFormat = false;
            this.txtLowSafetyFactor.ShowToolTip = false;
            this.txtLowSafetyFactor.ShowUnit = true;
            this.txtLowSafetyFactor.Size = new System.Drawing.Size(86, 21);
            this.txtLowSafetyFactor.StorageUnit = "";
            this.txtLowSafetyFactor.TabIndex = 42;
            this.txtLowSafetyFactor.Unit = "-";
            this.txtLowSafetyFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtLowSafetyFactor.UnitOffset = 5;
            this.txtLowSafetyFactor.Value = 0D;
            this.txtLowSafetyFactor.ValueDouble = 0D;
            this.txtLowSafetyFactor.Visible = false;
            this.txtLowSafetyFactor.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // lblHighSafetyFactor
            // 
            this.lblHighSafetyFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblHighSafetyFactor.Location = new System.Drawing.Point(509, 67);
            this.lblHighSafetyFactor.Name = "lblHighSafetyFactor";
            this.lblHighSafetyFactor.ShowToolTip = false;
            this.lblHighSafetyFactor.Size = new System.Drawing.Size(94, 18);
            this.lblHighSafetyFactor.String = "High cycle S =";
            this.lblHighSafetyFactor.TabIndex = 0;
            this.lblHighSafetyFactor.TabStop = false;
            this.lblHighSafetyFactor.Tooltip = "";
            this.lblHighSafetyFactor.Visible = false;
            // 
            // lblSafetyFactor
            // 
            this.lblSafetyFactor.AutoSize = true;
            this.lblSafetyFactor.Location = new System.Drawing.Point(487, 18);
            this.lblSafetyFactor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSafetyFactor.Name = "lblSafetyFactor";
            this.lblSafetyFactor.Size = new System.Drawing.Size(73, 13);
            this.lblSafetyFactor.TabIndex = 0;
            this.lblSafetyFactor.Text = "Safety factor :";
            this.lblSafetyFactor.Visible = false;
            // 
            // lblCodeCheck
            // 
            this.lblCodeCheck.AutoSize = true;
            this.lblCodeCheck.Location = new System.Drawing.Point(8, 113);
            this.lblCodeCheck.Name = "lblCodeCheck";
            this.lblCodeCheck.Size = new System.Drawing.Size(74, 13);
            this.lblCodeCheck.TabIndex = 0;
            this.lblCodeCheck.Text = "Rule chapter :";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(8, 70);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(66, 13);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Description :";
            // 
            // lblMethod
            // 
            this.lblMethod.AutoSize = true;
            this.lblMethod.Location = new System.Drawing.Point(8, 18);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(103, 13);
            this.lblMethod.TabIndex = 0;
            this.lblMethod.Text = "Calculating method :";
            // 
            // txtHighSafetyFactorIce
            // 
            this.txtHighSafetyFactorIce.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SafetyFactorIce_HighCycles", true));
            this.txtHighSafetyFactorIce.Decimals = 2;
            this.txtHighSafetyFactorIce.EditWidth = 64;
            this.txtHighSafetyFactorIce.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHighSafetyFactorIce.ForceNumeric = true;
            this.txtHighSafetyFactorIce.ForeColor = System.Drawing.Color.Black;
            this.txtHighSafetyFactorIce.FormatType = "";
            this.txtHighSafetyFactorIce.Location = new System.Drawing.Point(702, 66);
            this.txtHighSafetyFactorIce.LockNumericInput = false;
            this.txtHighSafetyFactorIce.Maximum = 1000000000D;
            this.txtHighSafetyFactorIce.Minimum = 1D;
            this.txtHighSafetyFactorIce.Name = "txtHighSafetyFactorIce";
            this.txtHighSafetyFactorIce.Physical = "";
            this.txtHighSafetyFactorIce.RangeCheck = false;
            this.txtHighSafetyFactorIce.RangeCheckWarningText = null;
            this.txtHighSafetyFactorIce.ReadOnly = false;
            this.txtHighSafetyFactorIce.ScientificFormat = false;
            this.txtHighSafetyFactorIce.ShowToolTip = false;
            this.txtHighSafetyFactorIce.ShowUnit = true;
            this.txtHighSafetyFactorIce.Size = new System.Drawing.Size(92, 21);
            this.txtHighSafetyFactorIce.StorageUnit = "";
            this.txtHighSafetyFactorIce.TabIndex = 45;
            this.txtHighSafetyFactorIce.Unit = "-";
            this.txtHighSafetyFactorIce.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtHighSafetyFactorIce.UnitOffset = 5;
            this.txtHighSafetyFactorIce.Value = 0D;
            this.txtHighSafetyFactorIce.ValueDouble = 0D;
            this.txtHighSafetyFactorIce.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtHighSafetyFactorIce_ValueChanged);
            this.txtHighSafetyFactorIce.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // lblStaticSafetyFactor
            // 
            this.lblStaticSafetyFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblStaticSafetyFactor.Location = new System.Drawing.Point(509, 91);
            this.lblStaticSafetyFactor.Name = "lblStaticSafetyFactor";
            this.lblStaticSafetyFactor.ShowToolTip = false;
            this.lblStaticSafetyFactor.Size = new System.Drawing.Size(45, 18);
            this.lblStaticSafetyFactor.String = "Static";
            this.lblStaticSafetyFactor.TabIndex = 0;
            this.lblStaticSafetyFactor.TabStop = false;
            this.lblStaticSafetyFactor.Tooltip = "";
            this.lblStaticSafetyFactor.Visible = false;
            // 
            // txtHighSafetyFactor
            // 
            this.txtHighSafetyFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "SaftyFactorHCF", true));
            this.txtHighSafetyFactor.Decimals = 2;
            this.txtHighSafetyFactor.EditWidth = 64;
            this.txtHighSafetyFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHighSafetyFactor.ForceNumeric = true;
            this.txtHighSafetyFactor.ForeColor = System.Drawing.Color.Black;
            this.txtHighSafetyFactor.FormatType = "";
            this.txtHighSafetyFactor.Location = new System.Drawing.Point(610, 66);
            this.txtHighSafetyFactor.LockNumericInput = false;
            this.txtHighSafetyFactor.Maximum = 1000000000D;
            this.txtHighSafetyFactor.Minimum = 1D;
            this.txtHighSafetyFactor.Name = "txtHighSafetyFactor";
            this.txtHighSafetyFactor.Physical = "";
            this.txtHighSafetyFactor.RangeCheck = false;
            this.txtHighSafetyFactor.RangeCheckWarningText = null;
            this.txtHighSafetyFactor.ReadOnly = false;
            this.txtHighSafetyFactor.ScientificFormat = false;
            this.txtHighSafetyFactor.ShowToolTip = false;
            this.txtHighSafetyFactor.ShowUnit = true;
            this.txtHighSafetyFactor.Size = new System.Drawing.Size(84, 21);
            this.txtHighSafetyFactor.StorageUnit = "";
            this.txtHighSafetyFactor.TabIndex = 43;
            this.txtHighSafetyFactor.Unit = "-";
            this.txtHighSafetyFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtHighSafetyFactor.UnitOffset = 5;
            this.txtHighSafetyFactor.Value = 0D;
            this.txtHighSafetyFactor.ValueDouble = 0D;
            this.txtHighSafetyFactor.Visible = false;
            this.txtHighSafetyFactor.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // txtPlainSection
            // 
            this.txtPlainSection.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.txtPlainSection.Location = new System.Drawing.Point(560, 93);
            this.txtPlainSection.Name = "txtPlainSection";
            this.txtPlainSection.ShowToolTip = false;
            this.txtPlainSection.Size = new System.Drawing.Size(115, 18);
            this.txtPlainSection.String = "Plain section     S=";
            this.txtPlainSection.TabIndex = 0;
            this.txtPlainSection.TabStop = false;
            this.txtPlainSection.Tooltip = "";
            this.txtPlainSection.Visible = false;
            // 
            // chkShowHoSpot
            // 
            this.chkShowHoSpot.AutoSize = true;
            this.chkShowHoSpot.Checked = true;
            this.chkShowHoSpot.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowHoSpot.Location = new System.Drawing.Point(129, 92);
            this.chkShowHoSpot.Name = "chkShowHoSpot";
            this.chkShowHoSpot.Size = new System.Drawing.Size(316, 17);
            this.chkShowHoSpot.TabIndex = 40;
            this.chkShowHoSpot.Text = "Show hot spot symbol for this calculation case on the drawing";
            this.chkShowHoSpot.UseVisualStyleBackColor = true;
            this.chkShowHoSpot.CheckedChanged += new System.EventHandler(this.UpdateCalculation);
            // 
            // cmbCodeCheck
            // 
            this.cmbCodeCheck.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCodeCheck.FormattingEnabled = true;
            this.cmbCodeCheck.Location = new System.Drawing.Point(129, 113);
            this.cmbCodeCheck.Name = "cmbCodeCheck";
            this.cmbCodeCheck.Size = new System.Drawing.Size(345, 21);
            this.cmbCodeCheck.TabIndex = 41;
            // 
            // txtDescription
            // 
            this.txtDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataModelBindingSource, "Description", true));
            this.txtDescription.Location = new System.Drawing.Point(129, 68);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(233, 20);
            this.txtDescription.TabIndex = 39;
            // 
            // cmbMethod
            // 
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.FormattingEnabled = true;
            this.cmbMethod.Location = new System.Drawing.Point(129, 15);
            this.cmbMethod.Name = "cmbMethod";
            this.cmbMethod.Size = new System.Drawing.Size(187, 21);
            this.cmbMethod.TabIndex = 38;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(130, 39);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(314, 26);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "According to MELVENIX Rule Pt.5 Ch.1 + MELVENIX Classification Note 51.1\r\n and Classification Note 41.4";
            // 
            // txtNotchedSection
            // 
            this.txtNotchedSection.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.txtNotchedSection.Location = new System.Drawing.Point(559, 112);
            this.txtNotchedSection.Name = "txtNotchedSection";
            this.txtNotchedSection.ShowToolTip = false;
            this.txtNotchedSection.Size = new System.Drawing.Size(135, 18);
            this.txtNotchedSection.String = "Notched section S =";
            this.txtNotchedSection.TabIndex = 0;
            this.txtNotchedSection.TabStop = false;
            this.txtNotchedSection.Tooltip = "";
            this.txtNotchedSection.Visible = false;
            // 
            // StepMethod
            // 
            this.AutoScroll = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtNotchedSection);
            this.Controls.Add(this.txtPlainSection);
            this.Controls.Add(this.txtStaticSafetyFactorIceNotched);
            this.Controls.Add(this.txtStaticSafetyFactorIcePlain);
            this.Controls.Add(this.lblStaticSafetyFactor);
            this.Controls.Add(this.lblS_IceClass);
            this.Controls.Add(this.txtHighSafetyFactorIce);
            this.Controls.Add(this.txtLowSafetyFactorIce);
            this.Controls.Add(this.lblS_MainClass);
            this.Controls.Add(this.chkShowHoSpot);
            this.Controls.Add(this.lblLowSafetyFactor);
            this.Controls.Add(this.txtLowSafetyFactor);
            this.Controls.Add(this.lblHighSafetyFactor);
            this.Controls.Add(this.lblSafetyFactor);
            this.Controls.Add(this.txtHighSafetyFactor);
            this.Controls.Add(this.cmbCodeCheck);
            this.Controls.Add(this.lblCodeCheck);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.cmbMethod);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblMethod);
            this.Name = "StepMethod";
            this.Size = new System.Drawing.Size(797, 146);
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMethod;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.ComboBox cmbMethod;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.ComboBox cmbCodeCheck;
        private System.Windows.Forms.Label lblCodeCheck;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblHighSafetyFactor;
        private System.Windows.Forms.Label lblSafetyFactor;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtHighSafetyFactor;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblLowSafetyFactor;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtLowSafetyFactor;
        private System.Windows.Forms.CheckBox chkShowHoSpot;
        public GALDALOR.NMCP.Common.Win.SuperToolTip superToolTip1;
        public GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper simplifiedToolTip1;
        public GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper simplifiedToolTip2;
        public GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper simplifiedToolTip3;
        public GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper simplifiedToolTip0;
        private GALDALOR.NMCP.Common.Win.SuperToolTipInfo superToolTipInfo1;
        private GALDALOR.NMCP.Common.Win.SuperToolTipInfo superToolTipInfo2;
        private GALDALOR.NMCP.Common.Win.SuperToolTipInfo superToolTipInfo3;
        private GALDALOR.NMCP.Common.Win.SuperToolTipInfo superToolTipInfo0;
        private System.Windows.Forms.Label lblS_MainClass;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtLowSafetyFactorIce;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtHighSafetyFactorIce;
        private System.Windows.Forms.Label lblS_IceClass;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblStaticSafetyFactor;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtStaticSafetyFactorIcePlain;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtStaticSafetyFactorIceNotched;
        private GALDALOR.NMCP.Common.Win.NMCPLabel txtPlainSection;
        private GALDALOR.NMCP.Common.Win.NMCPLabel txtNotchedSection;
    }
}
