using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    partial class ucExternalLoad
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rbDeriveMaxPower = new System.Windows.Forms.RadioButton();
            this.bindLoad = new System.Windows.Forms.BindingSource(this.components);
            this.rbDeriveSpeed = new System.Windows.Forms.RadioButton();
            this.rbDeriveMaxTorque = new System.Windows.Forms.RadioButton();
            this.cboPeakTorqueDuration = new EnumComboBox();
            this.btnCopyLoadCycleCount = new System.Windows.Forms.Button();
            this.btnSpecifyWheelY_M = new System.Windows.Forms.Button();
            this.btnSpecifyPinionY_M = new System.Windows.Forms.Button();
            this.lbPinion = new System.Windows.Forms.Label();
            this.lbWheel = new System.Windows.Forms.Label();
            this.nmcpLabel8 = new NMCPLabel();
            this.nmcpLabel7 = new NMCPLabel();
            this.lbPeakTorqueDuration = new NMCPLabel();
            this.txtWMeanStressInfluenceFactor = new TextBoxNumeric();
            this.txtPMeanStressInfluenceFactor = new TextBoxNumeric();
            this.cboWLoadDescription = new EnumComboBox();
            this.txtIceApplicationFactor = new TextBoxNumeric();
            this.txtWLoadCycles = new TextBoxNumeric();
            this.txtPLoadCycles = new TextBoxNumeric();
            this.txtPeakApplicationFactor = new TextBoxNumeric();
            this.txtApplicationFactor = new TextBoxNumeric();
            this.txtWNominalTangentialStress = new TextBoxNumeric();
            this.txtMaxTorque = new TextBoxNumeric();
            this.txtSpeed = new TextBoxNumeric();
            this.txtMaxPower = new TextBoxNumeric();
            this.nmcpLabel5 = new NMCPLabel();
            this.nmcpLabel4 = new NMCPLabel();
            this.lbIceApplicationFactor = new NMCPLabel();
            this.lbPeakApplicationFactor = new NMCPLabel();
            this.btnPeakApplicationFactor = new System.Windows.Forms.Button();
            this.cboPLoadDescription = new EnumComboBox();
            this.lbApplicationFactor = new NMCPLabel();
            this.txtPNominalTangentialStress = new TextBoxNumeric();
            this.lbPower = new NMCPLabel();
            this.lbSpeed = new NMCPLabel();
            this.lbMaxTorque = new NMCPLabel();
            this.nmcpLabel12 = new NMCPLabel();
            this.bindGear = new System.Windows.Forms.BindingSource(this.components);
            this.lbSplitter = new System.Windows.Forms.Label();
            this.cboIceTorqueDuration = new EnumComboBox();
            this.lblIceTorqueDuration = new NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.bindLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindGear)).BeginInit();
            this.SuspendLayout();
            // 
            // rbDeriveMaxPower
            // 
            this.rbDeriveMaxPower.AutoSize = true;
            this.rbDeriveMaxPower.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbDeriveMaxPower.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(417), ControlHelper.GetScaledValue(4));
            this.rbDeriveMaxPower.Name = "rbDeriveMaxPower";
            this.rbDeriveMaxPower.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(70), ControlHelper.GetScaledValue(21));
            this.rbDeriveMaxPower.TabIndex = 0;
            this.rbDeriveMaxPower.Text = "Derive";
            this.rbDeriveMaxPower.UseVisualStyleBackColor = true;
            this.rbDeriveMaxPower.CheckedChanged += new System.EventHandler(this.rbDeriveMaxPower_CheckedChanged);
            // 
            // rbDeriveSpeed
            // 
            this.rbDeriveSpeed.AutoSize = true;
            this.rbDeriveSpeed.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbDeriveSpeed.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(417), ControlHelper.GetScaledValue(31));
            this.rbDeriveSpeed.Name = "rbDeriveSpeed";
            this.rbDeriveSpeed.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(70), ControlHelper.GetScaledValue(21));
            this.rbDeriveSpeed.TabIndex = 2;
            this.rbDeriveSpeed.Text = "Derive";
            this.rbDeriveSpeed.UseVisualStyleBackColor = true;
            this.rbDeriveSpeed.CheckedChanged += new System.EventHandler(this.rbDeriveSpeed_CheckedChanged);
            // 
            // rbDeriveMaxTorque
            // 
            this.rbDeriveMaxTorque.AutoSize = true;
            this.rbDeriveMaxTorque.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbDeriveMaxTorque.Checked = true;
            this.rbDeriveMaxTorque.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(417), ControlHelper.GetScaledValue(58));
            this.rbDeriveMaxTorque.Name = "rbDeriveMaxTorque";
            this.rbDeriveMaxTorque.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(70), ControlHelper.GetScaledValue(21));
            this.rbDeriveMaxTorque.TabIndex = 4;
            this.rbDeriveMaxTorque.TabStop = true;
            this.rbDeriveMaxTorque.Text = "Derive";
            this.rbDeriveMaxTorque.UseVisualStyleBackColor = true;
            this.rbDeriveMaxTorque.CheckedChanged += new System.EventHandler(this.rbDeriveMaxTorque_CheckedChanged);
            // 
            // cboPeakTorqueDuration
            // 
            this.cboPeakTorqueDuration.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindLoad, "PeakTorqueDuration", true));
            this.cboPeakTorqueDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPeakTorqueDuration.FormattingEnabled = true;
            this.cboPeakTorqueDuration.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(138));
            this.cboPeakTorqueDuration.Name = "cboPeakTorqueDuration";
            this.cboPeakTorqueDuration.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.cboPeakTorqueDuration.TabIndex = 8;
            // 
            // btnCopyLoadCycleCount
            // 
            this.btnCopyLoadCycleCount.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(500), ControlHelper.GetScaledValue(264));
            this.btnCopyLoadCycleCount.Name = "btnCopyLoadCycleCount";
            this.btnCopyLoadCycleCount.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(56), ControlHelper.GetScaledValue(21));
            this.btnCopyLoadCycleCount.TabIndex = 12;
            this.btnCopyLoadCycleCount.Text = "< = >";
            this.btnCopyLoadCycleCount.UseVisualStyleBackColor = true;
            this.btnCopyLoadCycleCount.Click += new System.EventHandler(this.btnCopyLoadCycleCount_Click);
            // 
            // btnSpecifyWheelY_M
            // 
            this.btnSpecifyWheelY_M.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(318));
            this.btnSpecifyWheelY_M.Name = "btnSpecifyWheelY_M";
            this.btnSpecifyWheelY_M.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(26));
            this.btnSpecifyWheelY_M.TabIndex = 17;
            this.btnSpecifyWheelY_M.Text = "Specify...";
            this.btnSpecifyWheelY_M.UseVisualStyleBackColor = true;
            this.btnSpecifyWheelY_M.Click += new System.EventHandler(this.btnSpecifyWheelY_M_Click);
            // 
            // btnSpecifyPinionY_M
            // 
            this.btnSpecifyPinionY_M.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(318));
            this.btnSpecifyPinionY_M.Name = "btnSpecifyPinionY_M";
            this.btnSpecifyPinionY_M.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(26));
            this.btnSpecifyPinionY_M.TabIndex = 16;
            this.btnSpecifyPinionY_M.Text = "Specify...";
            this.btnSpecifyPinionY_M.UseVisualStyleBackColor = true;
            this.btnSpecifyPinionY_M.Click += new System.EventHandler(this.btnSpecifyPinionY_M_Click);
            // 
            // lbPinion
            // 
            this.lbPinion.AutoSize = true;
            this.lbPinion.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(434), ControlHelper.GetScaledValue(246));
            this.lbPinion.Name = "lbPinion";
            this.lbPinion.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(47), ControlHelper.GetScaledValue(17));
            this.lbPinion.TabIndex = 30;
            this.lbPinion.Text = "Pinion";
            // 
            // lbWheel
            // 
            this.lbWheel.AutoSize = true;
            this.lbWheel.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(582), ControlHelper.GetScaledValue(246));
            this.lbWheel.Name = "lbWheel";
            this.lbWheel.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(48), ControlHelper.GetScaledValue(17));
            this.lbWheel.TabIndex = 31;
            this.lbWheel.Text = "Wheel";
            // 
            // nmcpLabel8
            // 
            this.nmcpLabel8.Adjustment = TextAdjustment.Left;
            this.nmcpLabel8.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(372));
            this.nmcpLabel8.Name = "nmcpLabel8";
            this.nmcpLabel8.ShowToolTip = false;
            this.nmcpLabel8.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.nmcpLabel8.String = "For shrink fitted tooth rims,";
            this.nmcpLabel8.TabIndex = 35;
            this.nmcpLabel8.TabStop = false;
            this.nmcpLabel8.Tooltip = "";
            // 
            // nmcpLabel7
            // 
            this.nmcpLabel7.Adjustment = TextAdjustment.Left;
            this.nmcpLabel7.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(264));
            this.nmcpLabel7.Name = "nmcpLabel7";
            this.nmcpLabel7.ShowToolTip = false;
            this.nmcpLabel7.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(201), ControlHelper.GetScaledValue(21));
            this.nmcpLabel7.String = "No. of load cycles";
            this.nmcpLabel7.TabIndex = 33;
            this.nmcpLabel7.TabStop = false;
            this.nmcpLabel7.Tooltip = "";
            // 
            // lbPeakTorqueDuration
            // 
            this.lbPeakTorqueDuration.Adjustment = TextAdjustment.Left;
            this.lbPeakTorqueDuration.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(138));
            this.lbPeakTorqueDuration.Name = "lbPeakTorqueDuration";
            this.lbPeakTorqueDuration.ShowToolTip = false;
            this.lbPeakTorqueDuration.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbPeakTorqueDuration.String = "Duration of peak torque, several revs.";
            this.lbPeakTorqueDuration.TabIndex = 27;
            this.lbPeakTorqueDuration.TabStop = false;
            this.lbPeakTorqueDuration.Tooltip = "";
            // 
            // txtWMeanStressInfluenceFactor
            // 
            this.txtWMeanStressInfluenceFactor.Decimals = 2;
            this.txtWMeanStressInfluenceFactor.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtWMeanStressInfluenceFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWMeanStressInfluenceFactor.ForceNumeric = true;
            this.txtWMeanStressInfluenceFactor.ForeColor = System.Drawing.Color.Black;
            this.txtWMeanStressInfluenceFactor.FormatType = "";
            this.txtWMeanStressInfluenceFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(350));
            this.txtWMeanStressInfluenceFactor.LockNumericInput = false;
            this.txtWMeanStressInfluenceFactor.Maximum = 0D;
            this.txtWMeanStressInfluenceFactor.Minimum = 0D;
            this.txtWMeanStressInfluenceFactor.Name = "txtWMeanStressInfluenceFactor";
            this.txtWMeanStressInfluenceFactor.Physical = "";
            this.txtWMeanStressInfluenceFactor.RangeCheck = false;
            this.txtWMeanStressInfluenceFactor.RangeCheckWarningText = null;
            this.txtWMeanStressInfluenceFactor.ReadOnly = false;
            this.txtWMeanStressInfluenceFactor.ScientificFormat = false;
            this.txtWMeanStressInfluenceFactor.ShowToolTip = false;
            this.txtWMeanStressInfluenceFactor.ShowUnit = true;
            this.txtWMeanStressInfluenceFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtWMeanStressInfluenceFactor.StorageUnit = "";
            this.txtWMeanStressInfluenceFactor.TabIndex = 19;
            this.txtWMeanStressInfluenceFactor.Unit = "";
            this.txtWMeanStressInfluenceFactor.UnitAlignment = UnitAlignment.Right;
            this.txtWMeanStressInfluenceFactor.UnitOffset = 17;
            this.txtWMeanStressInfluenceFactor.Value = 0D;
            this.txtWMeanStressInfluenceFactor.ValueDouble = 0D;
            this.txtWMeanStressInfluenceFactor.Leave += new System.EventHandler(this.txtWMeanStressInfluenceFactor_Leave);
            // 
            // txtPMeanStressInfluenceFactor
            // 
            this.txtPMeanStressInfluenceFactor.Decimals = 2;
            this.txtPMeanStressInfluenceFactor.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtPMeanStressInfluenceFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPMeanStressInfluenceFactor.ForceNumeric = true;
            this.txtPMeanStressInfluenceFactor.ForeColor = System.Drawing.Color.Black;
            this.txtPMeanStressInfluenceFactor.FormatType = "";
            this.txtPMeanStressInfluenceFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(350));
            this.txtPMeanStressInfluenceFactor.LockNumericInput = false;
            this.txtPMeanStressInfluenceFactor.Maximum = 0D;
            this.txtPMeanStressInfluenceFactor.Minimum = 0D;
            this.txtPMeanStressInfluenceFactor.Name = "txtPMeanStressInfluenceFactor";
            this.txtPMeanStressInfluenceFactor.Physical = "";
            this.txtPMeanStressInfluenceFactor.RangeCheck = false;
            this.txtPMeanStressInfluenceFactor.RangeCheckWarningText = null;
            this.txtPMeanStressInfluenceFactor.ReadOnly = false;
            this.txtPMeanStressInfluenceFactor.ScientificFormat = false;
            this.txtPMeanStressInfluenceFactor.ShowToolTip = false;
            this.txtPMeanStressInfluenceFactor.ShowUnit = true;
            this.txtPMeanStressInfluenceFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtPMeanStressInfluenceFactor.StorageUnit = "";
            this.txtPMeanStressInfluenceFactor.TabIndex = 18;
            this.txtPMeanStressInfluenceFactor.Unit = "";
            this.txtPMeanStressInfluenceFactor.UnitAlignment = UnitAlignment.Right;
            this.txtPMeanStressInfluenceFactor.UnitOffset = 17;
            this.txtPMeanStressInfluenceFactor.Value = 0D;
            this.txtPMeanStressInfluenceFactor.ValueDouble = 0D;
            this.txtPMeanStressInfluenceFactor.Leave += new System.EventHandler(this.txtPMeanStressInfluenceFactor_Leave);
            // 
            // cboWLoadDescription
            // 
            this.cboWLoadDescription.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWLoadDescription.FormattingEnabled = true;
            this.cboWLoadDescription.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(291));
            this.cboWLoadDescription.Name = "cboWLoadDescription";
            this.cboWLoadDescription.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(200), ControlHelper.GetScaledValue(24));
            this.cboWLoadDescription.TabIndex = 15;
            this.cboWLoadDescription.DropDownWidth = 290;
            // 
            // txtIceApplicationFactor
            // 
            this.txtIceApplicationFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "ICEApplicationFactor", true));
            this.txtIceApplicationFactor.Decimals = 2;
            this.txtIceApplicationFactor.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtIceApplicationFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtIceApplicationFactor.ForceNumeric = true;
            this.txtIceApplicationFactor.ForeColor = System.Drawing.Color.Black;
            this.txtIceApplicationFactor.FormatType = "";
            this.txtIceApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(165));
            this.txtIceApplicationFactor.LockNumericInput = false;
            this.txtIceApplicationFactor.Maximum = 0D;
            this.txtIceApplicationFactor.Minimum = 0D;
            this.txtIceApplicationFactor.Name = "txtIceApplicationFactor";
            this.txtIceApplicationFactor.Physical = "";
            this.txtIceApplicationFactor.RangeCheck = false;
            this.txtIceApplicationFactor.RangeCheckWarningText = null;
            this.txtIceApplicationFactor.ReadOnly = false;
            this.txtIceApplicationFactor.ScientificFormat = false;
            this.txtIceApplicationFactor.ShowToolTip = false;
            this.txtIceApplicationFactor.ShowUnit = true;
            this.txtIceApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtIceApplicationFactor.StorageUnit = "";
            this.txtIceApplicationFactor.TabIndex = 9;
            this.txtIceApplicationFactor.Unit = "";
            this.txtIceApplicationFactor.UnitAlignment = UnitAlignment.Right;
            this.txtIceApplicationFactor.UnitOffset = 17;
            this.txtIceApplicationFactor.Value = 0D;
            this.txtIceApplicationFactor.ValueDouble = 0D;
            this.txtIceApplicationFactor.Leave += new System.EventHandler(this.txtIceApplicationFactor_Leave);
            // 
            // txtWLoadCycles
            // 
            this.txtWLoadCycles.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "WLoadCycles", true));
            this.txtWLoadCycles.Decimals = 3;
            this.txtWLoadCycles.EditWidth = ControlHelper.GetScaledValue(110);
            this.txtWLoadCycles.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWLoadCycles.ForceNumeric = true;
            this.txtWLoadCycles.ForeColor = System.Drawing.Color.Black;
            this.txtWLoadCycles.FormatType = "";
            this.txtWLoadCycles.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(264));
            this.txtWLoadCycles.LockNumericInput = false;
            this.txtWLoadCycles.Maximum = 0D;
            this.txtWLoadCycles.Minimum = 0D;
            this.txtWLoadCycles.Name = "txtWLoadCycles";
            this.txtWLoadCycles.Physical = "";
            this.txtWLoadCycles.RangeCheck = false;
            this.txtWLoadCycles.RangeCheckWarningText = null;
            this.txtWLoadCycles.ReadOnly = false;
            this.txtWLoadCycles.ScientificFormat = true;
            this.txtWLoadCycles.ShowToolTip = false;
            this.txtWLoadCycles.ShowUnit = true;
            this.txtWLoadCycles.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
            this.txtWLoadCycles.StorageUnit = "";
            this.txtWLoadCycles.TabIndex = 13;
            this.txtWLoadCycles.Unit = "";
            this.txtWLoadCycles.UnitAlignment = UnitAlignment.Right;
            this.txtWLoadCycles.UnitOffset = 17;
            this.txtWLoadCycles.Value = 0D;
            this.txtWLoadCycles.ValueDouble = 0D;
            this.txtWLoadCycles.Enter += new System.EventHandler(this.txtWLoadCycles_Enter);
            this.txtWLoadCycles.Leave += new System.EventHandler(this.txtWLoadCycles_Leave);
            // 
            // txtPLoadCycles
            // 
            this.txtPLoadCycles.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "PLoadCycles", true));
            this.txtPLoadCycles.Decimals = 3;
            this.txtPLoadCycles.EditWidth = ControlHelper.GetScaledValue(110);
            this.txtPLoadCycles.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPLoadCycles.ForceNumeric = true;
            this.txtPLoadCycles.ForeColor = System.Drawing.Color.Black;
            this.txtPLoadCycles.FormatType = "";
            this.txtPLoadCycles.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(374), ControlHelper.GetScaledValue(264));
            this.txtPLoadCycles.LockNumericInput = false;
            this.txtPLoadCycles.Maximum = 0D;
            this.txtPLoadCycles.Minimum = 0D;
            this.txtPLoadCycles.Name = "txtPLoadCycles";
            this.txtPLoadCycles.Physical = "";
            this.txtPLoadCycles.RangeCheck = false;
            this.txtPLoadCycles.RangeCheckWarningText = null;
            this.txtPLoadCycles.ReadOnly = false;
            this.txtPLoadCycles.ScientificFormat = true;
            this.txtPLoadCycles.ShowToolTip = false;
            this.txtPLoadCycles.ShowUnit = true;
            this.txtPLoadCycles.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
            this.txtPLoadCycles.StorageUnit = "";
            this.txtPLoadCycles.TabIndex = 11;
            this.txtPLoadCycles.Unit = "";
            this.txtPLoadCycles.UnitAlignment = UnitAlignment.Right;
            this.txtPLoadCycles.UnitOffset = 0;
            this.txtPLoadCycles.Value = 0D;
            this.txtPLoadCycles.ValueDouble = 0D;
            this.txtPLoadCycles.Enter += new System.EventHandler(this.txtPLoadCycles_Enter);
            this.txtPLoadCycles.Leave += new System.EventHandler(this.txtPLoadCycles_Leave);
            // 
            // txtPeakApplicationFactor
            // 
            this.txtPeakApplicationFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "PeakApplicationFactor", true));
            this.txtPeakApplicationFactor.Decimals = 2;
            this.txtPeakApplicationFactor.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtPeakApplicationFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPeakApplicationFactor.ForceNumeric = true;
            this.txtPeakApplicationFactor.ForeColor = System.Drawing.Color.Black;
            this.txtPeakApplicationFactor.FormatType = "";
            this.txtPeakApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(111));
            this.txtPeakApplicationFactor.LockNumericInput = false;
            this.txtPeakApplicationFactor.Maximum = 0D;
            this.txtPeakApplicationFactor.Minimum = 0D;
            this.txtPeakApplicationFactor.Name = "txtPeakApplicationFactor";
            this.txtPeakApplicationFactor.Physical = "";
            this.txtPeakApplicationFactor.RangeCheck = false;
            this.txtPeakApplicationFactor.RangeCheckWarningText = null;
            this.txtPeakApplicationFactor.ReadOnly = false;
            this.txtPeakApplicationFactor.ScientificFormat = false;
            this.txtPeakApplicationFactor.ShowToolTip = false;
            this.txtPeakApplicationFactor.ShowUnit = true;
            this.txtPeakApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtPeakApplicationFactor.StorageUnit = "";
            this.txtPeakApplicationFactor.TabIndex = 7;
            this.txtPeakApplicationFactor.Unit = "";
            this.txtPeakApplicationFactor.UnitAlignment = UnitAlignment.Right;
            this.txtPeakApplicationFactor.UnitOffset = 17;
            this.txtPeakApplicationFactor.Value = 0D;
            this.txtPeakApplicationFactor.ValueDouble = 0D;
            this.txtPeakApplicationFactor.Leave += new System.EventHandler(this.txtPeakApplicationFactor_Leave);
            // 
            // txtApplicationFactor
            // 
            this.txtApplicationFactor.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "ApplicationFactor", true));
            this.txtApplicationFactor.Decimals = 2;
            this.txtApplicationFactor.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtApplicationFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtApplicationFactor.ForceNumeric = true;
            this.txtApplicationFactor.ForeColor = System.Drawing.Color.Black;
            this.txtApplicationFactor.FormatType = "";
            this.txtApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(84));
            this.txtApplicationFactor.LockNumericInput = false;
            this.txtApplicationFactor.Maximum = 0D;
            this.txtApplicationFactor.Minimum = 0D;
            this.txtApplicationFactor.Name = "txtApplicationFactor";
            this.txtApplicationFactor.Physical = "";
            this.txtApplicationFactor.RangeCheck = false;
            this.txtApplicationFactor.RangeCheckWarningText = null;
            this.txtApplicationFactor.ReadOnly = false;
            this.txtApplicationFactor.ScientificFormat = false;
            this.txtApplicationFactor.ShowToolTip = false;
            this.txtApplicationFactor.ShowUnit = true;
            this.txtApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtApplicationFactor.StorageUnit = "";
            this.txtApplicationFactor.TabIndex = 6;
            this.txtApplicationFactor.Unit = "";
            this.txtApplicationFactor.UnitAlignment = UnitAlignment.Right;
            this.txtApplicationFactor.UnitOffset = 17;
            this.txtApplicationFactor.Value = 0D;
            this.txtApplicationFactor.ValueDouble = 0D;
            this.txtApplicationFactor.Leave += new System.EventHandler(this.txtApplicationFactor_Leave);
            // 
            // txtWNominalTangentialStress
            // 
            this.txtWNominalTangentialStress.Decimals = 2;
            this.txtWNominalTangentialStress.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtWNominalTangentialStress.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWNominalTangentialStress.ForceNumeric = true;
            this.txtWNominalTangentialStress.ForeColor = System.Drawing.Color.Black;
            this.txtWNominalTangentialStress.FormatType = "";
            this.txtWNominalTangentialStress.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(377));
            this.txtWNominalTangentialStress.LockNumericInput = false;
            this.txtWNominalTangentialStress.Maximum = 0D;
            this.txtWNominalTangentialStress.Minimum = 0D;
            this.txtWNominalTangentialStress.Name = "txtWNominalTangentialStress";
            this.txtWNominalTangentialStress.Physical = "Pressure/Stress";
            this.txtWNominalTangentialStress.RangeCheck = false;
            this.txtWNominalTangentialStress.RangeCheckWarningText = null;
            this.txtWNominalTangentialStress.ReadOnly = false;
            this.txtWNominalTangentialStress.ScientificFormat = false;
            this.txtWNominalTangentialStress.ShowToolTip = false;
            this.txtWNominalTangentialStress.ShowUnit = true;
            this.txtWNominalTangentialStress.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtWNominalTangentialStress.StorageUnit = "N/mm^2";
            this.txtWNominalTangentialStress.TabIndex = 21;
            this.txtWNominalTangentialStress.Unit = "N/mm^2";
            this.txtWNominalTangentialStress.UnitAlignment = UnitAlignment.Right;
            this.txtWNominalTangentialStress.UnitOffset = 17;
            this.txtWNominalTangentialStress.Value = 0D;
            this.txtWNominalTangentialStress.ValueDouble = 0D;
            this.txtWNominalTangentialStress.Leave += new System.EventHandler(this.txtWNominalTangentialStress_Leave);
            // 
            // txtMaxTorque
            // 
            this.txtMaxTorque.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "MaxNominalTorque", true));
            this.txtMaxTorque.Decimals = 2;
            this.txtMaxTorque.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtMaxTorque.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxTorque.ForceNumeric = true;
            this.txtMaxTorque.ForeColor = System.Drawing.Color.Black;
            this.txtMaxTorque.FormatType = "";
            this.txtMaxTorque.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(57));
            this.txtMaxTorque.LockNumericInput = false;
            this.txtMaxTorque.Maximum = 0D;
            this.txtMaxTorque.Minimum = 0D;
            this.txtMaxTorque.Name = "txtMaxTorque";
            this.txtMaxTorque.Physical = "Energy";
            this.txtMaxTorque.RangeCheck = false;
            this.txtMaxTorque.RangeCheckWarningText = null;
            this.txtMaxTorque.ReadOnly = false;
            this.txtMaxTorque.ScientificFormat = false;
            this.txtMaxTorque.ShowToolTip = false;
            this.txtMaxTorque.ShowUnit = true;
            this.txtMaxTorque.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtMaxTorque.StorageUnit = "Nm";
            this.txtMaxTorque.TabIndex = 5;
            this.txtMaxTorque.Unit = "Nm";
            this.txtMaxTorque.UnitAlignment = UnitAlignment.Right;
            this.txtMaxTorque.UnitOffset = 17;
            this.txtMaxTorque.Value = 0D;
            this.txtMaxTorque.ValueDouble = 0D;
            this.txtMaxTorque.Leave += new System.EventHandler(this.txtMaxTorque_Leave);
            // 
            // txtSpeed
            // 
            this.txtSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "NominalRatedSpeed", true));
            this.txtSpeed.Decimals = 2;
            this.txtSpeed.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtSpeed.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSpeed.ForceNumeric = true;
            this.txtSpeed.ForeColor = System.Drawing.Color.Black;
            this.txtSpeed.FormatType = "";
            this.txtSpeed.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(30));
            this.txtSpeed.LockNumericInput = false;
            this.txtSpeed.Maximum = 0D;
            this.txtSpeed.Minimum = 0D;
            this.txtSpeed.Name = "txtSpeed";
            this.txtSpeed.Physical = "Rotational speed";
            this.txtSpeed.RangeCheck = false;
            this.txtSpeed.RangeCheckWarningText = null;
            this.txtSpeed.ReadOnly = false;
            this.txtSpeed.ScientificFormat = false;
            this.txtSpeed.ShowToolTip = false;
            this.txtSpeed.ShowUnit = true;
            this.txtSpeed.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtSpeed.StorageUnit = "RPM";
            this.txtSpeed.TabIndex = 3;
            this.txtSpeed.Unit = "RPM";
            this.txtSpeed.UnitAlignment = UnitAlignment.Right;
            this.txtSpeed.UnitOffset = 17;
            this.txtSpeed.Value = 0D;
            this.txtSpeed.ValueDouble = 0D;
            this.txtSpeed.Leave += new System.EventHandler(this.txtSpeed_Leave);
            // 
            // txtMaxPower
            // 
            this.txtMaxPower.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.bindLoad, "MaxNominalRatedPower", true));
            this.txtMaxPower.Decimals = 2;
            this.txtMaxPower.EditWidth = ControlHelper.GetScaledValue(90);
            this.txtMaxPower.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxPower.ForceNumeric = true;
            this.txtMaxPower.ForeColor = System.Drawing.Color.Black;
            this.txtMaxPower.FormatType = "";
            this.txtMaxPower.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(3));
            this.txtMaxPower.LockNumericInput = false;
            this.txtMaxPower.Maximum = 0D;
            this.txtMaxPower.Minimum = 0D;
            this.txtMaxPower.Name = "txtMaxPower";
            this.txtMaxPower.Physical = "Power";
            this.txtMaxPower.RangeCheck = false;
            this.txtMaxPower.RangeCheckWarningText = null;
            this.txtMaxPower.ReadOnly = true;
            this.txtMaxPower.ScientificFormat = false;
            this.txtMaxPower.ShowToolTip = false;
            this.txtMaxPower.ShowUnit = true;
            this.txtMaxPower.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtMaxPower.StorageUnit = "kW";
            this.txtMaxPower.TabIndex = 1;
            this.txtMaxPower.Unit = "kW";
            this.txtMaxPower.UnitAlignment = UnitAlignment.Right;
            this.txtMaxPower.UnitOffset = 17;
            this.txtMaxPower.Value = 0D;
            this.txtMaxPower.ValueDouble = 0D;
            this.txtMaxPower.Leave += new System.EventHandler(this.txtMaxPower_Leave);
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.Adjustment = TextAdjustment.Left;
            this.nmcpLabel5.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(390));
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.nmcpLabel5.ShowToolTip = false;
            this.nmcpLabel5.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.nmcpLabel5.String = "nominal tangential (hoop) stress, |2s|3hoop";
            this.nmcpLabel5.TabIndex = 36;
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Tooltip = "";
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = TextAdjustment.Left;
            this.nmcpLabel4.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(350));
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.ShowToolTip = false;
            this.nmcpLabel4.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.nmcpLabel4.String = "Mean stress influence factor Y|3M";
            this.nmcpLabel4.TabIndex = 34;
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Tooltip = "";
            // 
            // lbIceApplicationFactor
            // 
            this.lbIceApplicationFactor.Adjustment = TextAdjustment.Left;
            this.lbIceApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(165));
            this.lbIceApplicationFactor.Name = "lbIceApplicationFactor";
            this.lbIceApplicationFactor.ShowToolTip = false;
            this.lbIceApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(481), ControlHelper.GetScaledValue(21));
            this.lbIceApplicationFactor.String = "Application factor for ice, K|3Aice|1 (0.00 if no Ice Class)";
            this.lbIceApplicationFactor.TabIndex = 28;
            this.lbIceApplicationFactor.TabStop = false;
            this.lbIceApplicationFactor.Tooltip = "";
            // 
            // lbPeakApplicationFactor
            // 
            this.lbPeakApplicationFactor.Adjustment = TextAdjustment.Left;
            this.lbPeakApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(111));
            this.lbPeakApplicationFactor.Name = "lbPeakApplicationFactor";
            this.lbPeakApplicationFactor.ShowToolTip = false;
            this.lbPeakApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbPeakApplicationFactor.String = "Peak application factor, K|3AP";
            this.lbPeakApplicationFactor.TabIndex = 26;
            this.lbPeakApplicationFactor.TabStop = false;
            this.lbPeakApplicationFactor.Tooltip = "";
            // 
            // btnPeakApplicationFactor
            // 
            this.btnPeakApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(450), ControlHelper.GetScaledValue(111));
            this.btnPeakApplicationFactor.Margin = new System.Windows.Forms.Padding(4);
            this.btnPeakApplicationFactor.Name = "btnPeakApplicationFactor";
            this.btnPeakApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(21), ControlHelper.GetScaledValue(21));
            this.btnPeakApplicationFactor.TabIndex = 100;
            this.btnPeakApplicationFactor.Text = "?";
            this.btnPeakApplicationFactor.UseVisualStyleBackColor = true;
            this.btnPeakApplicationFactor.Click += new System.EventHandler(this.btnPeakApplicationFactor_Click);
            // 
            // cboPLoadDescription
            // 
            this.cboPLoadDescription.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPLoadDescription.FormattingEnabled = true;
            this.cboPLoadDescription.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(284), ControlHelper.GetScaledValue(291));
            this.cboPLoadDescription.Name = "cboPLoadDescription";
            this.cboPLoadDescription.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(200), ControlHelper.GetScaledValue(24));
            this.cboPLoadDescription.TabIndex = 14;
            this.cboPLoadDescription.DropDownWidth = 290;
            // 
            // lbApplicationFactor
            // 
            this.lbApplicationFactor.Adjustment = TextAdjustment.Left;
            this.lbApplicationFactor.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(84));
            this.lbApplicationFactor.Name = "lbApplicationFactor";
            this.lbApplicationFactor.ShowToolTip = false;
            this.lbApplicationFactor.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbApplicationFactor.String = "Application factor, K|3A";
            this.lbApplicationFactor.TabIndex = 25;
            this.lbApplicationFactor.TabStop = false;
            this.lbApplicationFactor.Tooltip = "";
            // 
            // txtPNominalTangentialStress
            // 
            this.txtPNominalTangentialStress.Decimals = 2;
            this.txtPNominalTangentialStress.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtPNominalTangentialStress.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPNominalTangentialStress.ForceNumeric = true;
            this.txtPNominalTangentialStress.ForeColor = System.Drawing.Color.Black;
            this.txtPNominalTangentialStress.FormatType = "";
            this.txtPNominalTangentialStress.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(377));
            this.txtPNominalTangentialStress.LockNumericInput = false;
            this.txtPNominalTangentialStress.Maximum = 0D;
            this.txtPNominalTangentialStress.Minimum = 0D;
            this.txtPNominalTangentialStress.Name = "txtPNominalTangentialStress";
            this.txtPNominalTangentialStress.Physical = "";
            this.txtPNominalTangentialStress.RangeCheck = false;
            this.txtPNominalTangentialStress.RangeCheckWarningText = null;
            this.txtPNominalTangentialStress.ReadOnly = false;
            this.txtPNominalTangentialStress.ScientificFormat = false;
            this.txtPNominalTangentialStress.ShowToolTip = false;
            this.txtPNominalTangentialStress.ShowUnit = true;
            this.txtPNominalTangentialStress.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtPNominalTangentialStress.StorageUnit = "";
            this.txtPNominalTangentialStress.TabIndex = 20;
            this.txtPNominalTangentialStress.Unit = "";
            this.txtPNominalTangentialStress.UnitAlignment = UnitAlignment.Right;
            this.txtPNominalTangentialStress.UnitOffset = 17;
            this.txtPNominalTangentialStress.Value = 0D;
            this.txtPNominalTangentialStress.ValueDouble = 0D;
            this.txtPNominalTangentialStress.Leave += new System.EventHandler(this.txtPNominalTangentialStress_Leave);
            // 
            // lbPower
            // 
            this.lbPower.Adjustment = TextAdjustment.Left;
            this.lbPower.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(3));
            this.lbPower.Name = "lbPower";
            this.lbPower.ShowToolTip = false;
            this.lbPower.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbPower.String = "Max. nominal rated power, P";
            this.lbPower.TabIndex = 22;
            this.lbPower.TabStop = false;
            this.lbPower.Tooltip = "";
            // 
            // lbSpeed
            // 
            this.lbSpeed.Adjustment = TextAdjustment.Left;
            this.lbSpeed.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(30));
            this.lbSpeed.Name = "lbSpeed";
            this.lbSpeed.ShowToolTip = false;
            this.lbSpeed.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbSpeed.String = "Nominal rated pinion speed, n";
            this.lbSpeed.TabIndex = 23;
            this.lbSpeed.TabStop = false;
            this.lbSpeed.Tooltip = "";
            // 
            // lbMaxTorque
            // 
            this.lbMaxTorque.Adjustment = TextAdjustment.Left;
            this.lbMaxTorque.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(57));
            this.lbMaxTorque.Name = "lbMaxTorque";
            this.lbMaxTorque.ShowToolTip = false;
            this.lbMaxTorque.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lbMaxTorque.String = "Max. nominal torque, T";
            this.lbMaxTorque.TabIndex = 24;
            this.lbMaxTorque.TabStop = false;
            this.lbMaxTorque.Tooltip = "";
            // 
            // nmcpLabel12
            // 
            this.nmcpLabel12.Adjustment = TextAdjustment.Left;
            this.nmcpLabel12.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(291));
            this.nmcpLabel12.Name = "nmcpLabel12";
            this.nmcpLabel12.ShowToolTip = false;
            this.nmcpLabel12.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(160), ControlHelper.GetScaledValue(21));
            this.nmcpLabel12.String = "Description of load";
            this.nmcpLabel12.TabIndex = 32;
            this.nmcpLabel12.TabStop = false;
            this.nmcpLabel12.Tooltip = "";
            // 
            // lbSplitter
            // 
            this.lbSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbSplitter.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(0), ControlHelper.GetScaledValue(228));
            this.lbSplitter.Name = "lbSplitter";
            this.lbSplitter.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(812), ControlHelper.GetScaledValue(2));
            this.lbSplitter.TabIndex = 37;
            // 
            // cboIceTorqueDuration
            // 
            this.cboIceTorqueDuration.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindLoad, "IceTorqueDuration", true));
            this.cboIceTorqueDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIceTorqueDuration.FormattingEnabled = true;
            this.cboIceTorqueDuration.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(496), ControlHelper.GetScaledValue(193));
            this.cboIceTorqueDuration.Name = "cboIceTorqueDuration";
            this.cboIceTorqueDuration.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.cboIceTorqueDuration.TabIndex = 10;
            this.cboIceTorqueDuration.SelectedIndexChanged += new System.EventHandler(this.cboTorqueDuration_SelectedIndexChanged);
            // 
            // lblIceTorqueDuration
            // 
            this.lblIceTorqueDuration.Adjustment = TextAdjustment.Left;
            this.lblIceTorqueDuration.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(193));
            this.lblIceTorqueDuration.Name = "lblIceTorqueDuration";
            this.lblIceTorqueDuration.ShowToolTip = false;
            this.lblIceTorqueDuration.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(353), ControlHelper.GetScaledValue(21));
            this.lblIceTorqueDuration.String = "Duration of ice torque, several revs.";
            this.lblIceTorqueDuration.TabIndex = 29;
            this.lblIceTorqueDuration.TabStop = false;
            this.lblIceTorqueDuration.Tooltip = "";
            // 
            // ucExternalLoad
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lbSplitter);
            this.Controls.Add(this.nmcpLabel12);
            this.Controls.Add(this.lbMaxTorque);
            this.Controls.Add(this.lbSpeed);
            this.Controls.Add(this.lbPower);
            this.Controls.Add(this.nmcpLabel8);
            this.Controls.Add(this.nmcpLabel7);
            this.Controls.Add(this.lblIceTorqueDuration);
            this.Controls.Add(this.lbPeakTorqueDuration);
            this.Controls.Add(this.cboWLoadDescription);
            this.Controls.Add(this.btnSpecifyPinionY_M);
            this.Controls.Add(this.btnSpecifyWheelY_M);
            this.Controls.Add(this.cboIceTorqueDuration);
            this.Controls.Add(this.btnCopyLoadCycleCount);
            this.Controls.Add(this.cboPeakTorqueDuration);
            this.Controls.Add(this.rbDeriveMaxTorque);
            this.Controls.Add(this.rbDeriveSpeed);
            this.Controls.Add(this.rbDeriveMaxPower);
            this.Controls.Add(this.txtWNominalTangentialStress);
            this.Controls.Add(this.txtMaxTorque);
            this.Controls.Add(this.txtSpeed);
            this.Controls.Add(this.txtMaxPower);
            this.Controls.Add(this.nmcpLabel5);
            this.Controls.Add(this.nmcpLabel4);
            this.Controls.Add(this.lbIceApplicationFactor);
            this.Controls.Add(this.lbPeakApplicationFactor);
            this.Controls.Add(this.btnPeakApplicationFactor);
            this.Controls.Add(this.cboPLoadDescription);
            this.Controls.Add(this.lbApplicationFactor);
            this.Controls.Add(this.txtApplicationFactor);
            this.Controls.Add(this.txtPeakApplicationFactor);
            this.Controls.Add(this.txtIceApplicationFactor);
            this.Controls.Add(this.txtWLoadCycles);
            this.Controls.Add(this.txtPLoadCycles);
            this.Controls.Add(this.txtWMeanStressInfluenceFactor);
            this.Controls.Add(this.txtPMeanStressInfluenceFactor);
            this.Controls.Add(this.txtPNominalTangentialStress);
            this.Controls.Add(this.lbWheel);
            this.Controls.Add(this.lbPinion);
            this.Name = "ucExternalLoad";
            this.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(812), ControlHelper.GetScaledValue(491));
            ((System.ComponentModel.ISupportInitialize)(this.bindLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindGear)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private NMCPLabel lbApplicationFactor;
        private EnumComboBox cboPLoadDescription;
        private TextBoxNumeric txtPNominalTangentialStress;
        private NMCPLabel lbPeakApplicationFactor;
        private NMCPLabel lbIceApplicationFactor;
        private NMCPLabel nmcpLabel4;
        private NMCPLabel nmcpLabel5;
        private TextBoxNumeric txtMaxPower;
        private TextBoxNumeric txtSpeed;
        private TextBoxNumeric txtMaxTorque;
        private TextBoxNumeric txtWNominalTangentialStress;
        private TextBoxNumeric txtApplicationFactor;
        private TextBoxNumeric txtPeakApplicationFactor;
        private System.Windows.Forms.RadioButton rbDeriveMaxPower;
        private System.Windows.Forms.RadioButton rbDeriveSpeed;
        private System.Windows.Forms.RadioButton rbDeriveMaxTorque;
        private EnumComboBox cboPeakTorqueDuration;
        private System.Windows.Forms.Button btnCopyLoadCycleCount;
        private System.Windows.Forms.Button btnSpecifyWheelY_M;
        private System.Windows.Forms.Button btnSpecifyPinionY_M;
        private TextBoxNumeric txtPLoadCycles;
        private TextBoxNumeric txtWLoadCycles;
        private TextBoxNumeric txtIceApplicationFactor;
        private System.Windows.Forms.Label lbPinion;
        private System.Windows.Forms.Label lbWheel;
        private EnumComboBox cboWLoadDescription;
        private TextBoxNumeric txtWMeanStressInfluenceFactor;
        private TextBoxNumeric txtPMeanStressInfluenceFactor;
        private System.Windows.Forms.BindingSource bindGear;
        private NMCPLabel lbPeakTorqueDuration;
        private NMCPLabel nmcpLabel7;
        private NMCPLabel nmcpLabel8;
        private NMCPLabel lbPower;
        private NMCPLabel lbSpeed;
        private NMCPLabel lbMaxTorque;
        private NMCPLabel nmcpLabel12;
        private System.Windows.Forms.BindingSource bindLoad;
        private System.Windows.Forms.Label lbSplitter;
        private EnumComboBox cboIceTorqueDuration;
        private NMCPLabel lblIceTorqueDuration;
        private System.Windows.Forms.Button btnPeakApplicationFactor;
    }
}
