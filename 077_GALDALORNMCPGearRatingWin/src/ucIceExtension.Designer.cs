using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    partial class ucIceExtension
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmboIceClass = new ComboBox();
            this.iceClassDataBindingSource = new BindingSource(this.components);
            this.btnEstimateIceTorque = new Button();
            this.pictureBox1 = new PictureBox();
            this.grbBollardCondition = new GroupBox();
            this.chkManualInputPinionTorque = new CheckBox();
            this.btnShowBollardTorquePic = new Button();
            this.txtPower = new TextBoxNumeric();
            this.txtPinionSpeedIce = new TextBoxNumeric();
            this.txtTorqueOnPinion = new TextBoxNumeric();
            this.zalrelioLabel30 = new NMCPLabel();
            this.zalrelioLabel4 = new NMCPLabel();
            this.zalrelioLabel3 = new NMCPLabel();
            this.groupBox1 = new GroupBox();
            this.chkDirectInputKfBeta = new CheckBox();
            this.lblKFBeta = new NMCPLabel();
            this.txtKFbetaMax = new TextBoxNumeric();
            this.txtKFbetaKaOpt = new TextBoxNumeric();
            this.txtKFbetaMcr = new TextBoxNumeric();
            this.zalrelioLabel12 = new NMCPLabel();
            this.zalrelioLabel11 = new NMCPLabel();
            this.zalrelioLabel13 = new NMCPLabel();
            this.txtKAopt = new TextBoxNumeric();
            this.txtKHbetaMcr = new TextBoxNumeric();
            this.txtKHbetaKaOpt = new TextBoxNumeric();
            this.txtKHbetaMaxIce = new TextBoxNumeric();
            this.zalrelioLabel8 = new NMCPLabel();
            this.groupBox2 = new GroupBox();
            this.btnShowWeibullCyclesPic = new Button();
            this.zalrelioLabel1 = new NMCPLabel();
            this.zalrelioLabel19 = new NMCPLabel();
            this.txtNicePinion = new TextBoxNumeric();
            this.txtNiceWheel = new TextBoxNumeric();
            this.zalrelioLabel9 = new NMCPLabel();
            this.txtNumberLoadBins = new TextBoxNumeric();
            this.cmboLoadCaseNoForBulkTemp = new ComboBox();
            this.btnShowWeibullTorquePic = new Button();
            this.btnCalcDynamic = new Button();
            this.btnSpecifyPinionY_M = new Button();
            this.btnSpecifyWheelY_M = new Button();
            this.lblLoadDescription = new NMCPLabel();
            this.cboWLoadDescription = new EnumComboBox();
            this.commonClassNoteDataBindingSource = new BindingSource(this.components);
            this.lblYM = new NMCPLabel();
            this.cboPLoadDescription = new EnumComboBox();
            this.txtWMeanStressInfluenceFactor = new TextBoxNumeric();
            this.txtPMeanStressInfluenceFactor = new TextBoxNumeric();
            this.lbDynamicFactor = new NMCPLabel();
            this.lbKvMethod = new NMCPLabel();
            this.txtDynamicFactor = new TextBoxNumeric();
            this.cboKvMethod = new EnumComboBox();
            this.lbLoadSharingFactor = new NMCPLabel();
            this.txtLoadSharingFactor = new TextBoxNumeric();
            this.zalrelioLabel5 = new NMCPLabel();
            this.lblOilTempIce = new NMCPLabel();
            this.txtOilTempIce = new TextBoxNumeric();
            this.zalrelioLabel10 = new NMCPLabel();
            this.txtTicemax = new TextBoxNumeric();
            this.txtPeakTorque = new TextBoxNumeric();
            this.lblIceClass = new NMCPLabel();
            this.lblShrinkFit = new NMCPLabel();
            this.txtWShrinkageStressPrestress = new TextBoxNumeric();
            this.lblHoopStress = new NMCPLabel();
            this.txtPShrinkageStressPrestress = new TextBoxNumeric();
            this.lbMeanMeshStiffness = new NMCPLabel();
            this.lbMaxStiffness = new NMCPLabel();
            this.txtMeanMeshStiffness = new TextBoxNumeric();
            this.txtMaxStiffness = new TextBoxNumeric();
            this.btnCalcStiffness = new Button();
            this.lblKv = new NMCPLabel();
            this.lblToolTipForbtnEstimate = new NMCPLabel();
            this.chkIceBreaker = new CheckBox();
            this.lblBveff = new NMCPLabel();
            this.txtBveffOpt = new TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.iceClassDataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grbBollardCondition.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commonClassNoteDataBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmboIceClass
            // 
            this.cmboIceClass.DataBindings.Add(new Binding("Text", this.iceClassDataBindingSource, "IceClassNotation", true));
            this.cmboIceClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmboIceClass.FormattingEnabled = true;
            this.cmboIceClass.Location = new Point((int)(107F * ControlHelper.GetScalingSize()), (int)(24F * ControlHelper.GetScalingSize()));
            this.cmboIceClass.Name = "cmboIceClass";
            this.cmboIceClass.Size = new Size((int)(121F * ControlHelper.GetScalingSize()), (int)(24F * ControlHelper.GetScalingSize()));
            this.cmboIceClass.TabIndex = 0;
            this.cmboIceClass.SelectedIndexChanged += new System.EventHandler(this.cmboIceClass_SelectedIndexChanged);
            // 
            // iceClassDataBindingSource
            // 
            this.iceClassDataBindingSource.DataSource = typeof(IceClassDataGear);
            // 
            // btnEstimateIceTorque
            // 
            this.btnEstimateIceTorque.Location = new Point((int)(390F * ControlHelper.GetScalingSize()), (int)(273F * ControlHelper.GetScalingSize()));
            this.btnEstimateIceTorque.Name = "btnEstimateIceTorque";
            this.btnEstimateIceTorque.Size = new Size((int)(81F * ControlHelper.GetScalingSize()), (int)(25F * ControlHelper.GetScalingSize()));
            this.btnEstimateIceTorque.TabIndex = 6;
            this.btnEstimateIceTorque.Text = "Estimate";
            this.btnEstimateIceTorque.UseVisualStyleBackColor = true;
            this.btnEstimateIceTorque.Click += new System.EventHandler(this.btnEstimateIceTorque_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.IceTorqueGear;
            this.pictureBox1.Location = new Point((int)(531F * ControlHelper.GetScalingSize()), (int)(30F * ControlHelper.GetScalingSize()));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size((int)(568F * ControlHelper.GetScalingSize()), (int)(319F * ControlHelper.GetScalingSize()));
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            // 
            // grbBollardCondition
            // 
            this.grbBollardCondition.Controls.Add(this.chkManualInputPinionTorque);
            this.grbBollardCondition.Controls.Add(this.btnShowBollardTorquePic);
            this.grbBollardCondition.Controls.Add(this.txtPower);
            this.grbBollardCondition.Controls.Add(this.txtPinionSpeedIce);
            this.grbBollardCondition.Controls.Add(this.txtTorqueOnPinion);
            this.grbBollardCondition.Controls.Add(this.zalrelioLabel30);
            this.grbBollardCondition.Controls.Add(this.zalrelioLabel4);
            this.grbBollardCondition.Controls.Add(this.zalrelioLabel3);
            this.grbBollardCondition.Location = new Point((int)(4F * ControlHelper.GetScalingSize()), (int)(61F * ControlHelper.GetScalingSize()));
            this.grbBollardCondition.Name = "grbBollardCondition";
            this.grbBollardCondition.Size = new Size((int)(520F * ControlHelper.GetScalingSize()), (int)(118F * ControlHelper.GetScalingSize()));
            this.grbBollardCondition.TabIndex = 1;
            this.grbBollardCondition.TabStop = false;
            this.grbBollardCondition.Text = "Bollard conditon";
            // 
            // chkManualInputPinionTorque
            // 
            this.chkManualInputPinionTorque.AutoSize = true;
            this.chkManualInputPinionTorque.DataBindings.Add(new Binding("CheckState", this.iceClassDataBindingSource, "IsManualInputPinionTorque", true));
            this.chkManualInputPinionTorque.DataBindings.Add(new Binding("Checked", this.iceClassDataBindingSource, "IsManualInputPinionTorque", true));
            this.chkManualInputPinionTorque.Location = new Point((int)(386F * ControlHelper.GetScalingSize()), (int)(90F * ControlHelper.GetScalingSize()));
            this.chkManualInputPinionTorque.Name = "chkManualInputPinionTorque";
            this.chkManualInputPinionTorque.Size = new Size((int)(111F * ControlHelper.GetScalingSize()), (int)(21F * ControlHelper.GetScalingSize()));
            this.chkManualInputPinionTorque.TabIndex = 3;
            this.chkManualInputPinionTorque.Text = "Manual input";
            this.chkManualInputPinionTorque.UseVisualStyleBackColor = true;
            this.chkManualInputPinionTorque.CheckedChanged += new System.EventHandler(this.chkManualInputPinionTorque_CheckedChanged);
            // 
            // btnShowBollardTorquePic
            // 
            this.btnShowBollardTorquePic.Location = new Point((int)(349F * ControlHelper.GetScalingSize()), (int)(61F * ControlHelper.GetScalingSize()));
            this.btnShowBollardTorquePic.Name = "btnShowBollardTorquePic";
            this.btnShowBollardTorquePic.Size = new Size((int)(28F * ControlHelper.GetScalingSize()), (int)(23F * ControlHelper.GetScalingSize()));
            this.btnShowBollardTorquePic.TabIndex = 4;
            this.btnShowBollardTorquePic.Text = "?";
            this.btnShowBollardTorquePic.UseVisualStyleBackColor = true;
            this.btnShowBollardTorquePic.Click += new System.EventHandler(this.btnShowBollardTorquePic_Click);
            // 
            // txtPower
            // 
            this.txtPower.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "PowerBollardCondition", true));
            this.txtPower.Decimals = 2;
            this.txtPower.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtPower.Font = new Font("Verdana", 8.25F);
            this.txtPower.ForceNumeric = true;
            this.txtPower.ForeColor = Color.Black;
            this.txtPower.FormatType = "";
            this.txtPower.Location = new Point((int)(386F * ControlHelper.GetScalingSize()), (int)(11F * ControlHelper.GetScalingSize()));
            this.txtPower.LockNumericInput = false;
            this.txtPower.Maximum = 0D;
            this.txtPower.Minimum = 0D;
            this.txtPower.Name = "txtPower";
            this.txtPower.Physical = "";
            this.txtPower.RangeCheck = false;
            this.txtPower.RangeCheckWarningText = null;
            this.txtPower.ReadOnly = false;
            this.txtPower.ScientificFormat = false;
            this.txtPower.ShowToolTip = false;
            this.txtPower.ShowUnit = true;
            this.txtPower.Size = new Size((int)(118F * ControlHelper.GetScalingSize()), (int)(24F * ControlHelper.GetScalingSize()));
            this.txtPower.StorageUnit = "";
            this.txtPower.TabIndex = 0;
            this.txtPower.Unit = "kW";
            this.txtPower.UnitAlignment = UnitAlignment.Right;
            this.txtPower.UnitOffset = 5;
            this.txtPower.Value = 0D;
            this.txtPower.ValueDouble = 0D;
            // 
            // txtPinionSpeedIce
            // 
            this.txtPinionSpeedIce.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "ReferenceSpeedBollardCondition", true));
            this.txtPinionSpeedIce.Decimals = 2;
            this.txtPinionSpeedIce.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtPinionSpeedIce.Font = new Font("Verdana", 8.25F);
            this.txtPinionSpeedIce.ForceNumeric = true;
            this.txtPinionSpeedIce.ForeColor = Color.Black;
            this.txtPinionSpeedIce.FormatType = "";
            this.txtPinionSpeedIce.Location = new Point((int)(386F * ControlHelper.GetScalingSize()), (int)(38F * ControlHelper.GetScalingSize()));
            this.txtPinionSpeedIce.LockNumericInput = false;
            this.txtPinionSpeedIce.Maximum = 0D;
            this.txtPinionSpeedIce.Minimum = 0D;
            this.txtPinionSpeedIce.Name = "txtPinionSpeedIce";
            this.txtPinionSpeedIce.Physical = "";
            this.txtPinionSpeedIce.RangeCheck = false;
            this.txtPinionSpeedIce.RangeCheckWarningText = null;
            this.txtPinionSpeedIce.ReadOnly = false;
            this.txtPinionSpeedIce.ScientificFormat = false;
            this.txtPinionSpeedIce.ShowToolTip = false;
            this.txtPinionSpeedIce.ShowUnit = true;
            this.txtPinionSpeedIce.Size = new Size((int)(130F * ControlHelper.GetScalingSize()), (int)(24F * ControlHelper.GetScalingSize()));
            this.txtPinionSpeedIce.StorageUnit = "";
            this.txtPinionSpeedIce.TabIndex = 1;
            this.txtPinionSpeedIce.Unit = "rpm";
            this.txtPinionSpeedIce.UnitAlignment = UnitAlignment.Right;
            this.txtPinionSpeedIce.UnitOffset = 5;
            this.txtPinionSpeedIce.Value = 0D;
            this.txtPinionSpeedIce.ValueDouble = 0D;
            // 
            // txtTorqueOnPinion
            // 
            this.txtTorqueOnPinion.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "TorqueOnPinion", true));
            this.txtTorqueOnPinion.Decimals = 2;
            this.txtTorqueOnPinion.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtTorqueOnPinion.Font = new Font("Verdana", 8.25F);
            this.txtTorqueOnPinion.ForceNumeric = true;
            this.txtTorqueOnPinion.ForeColor = Color.Black;
            this.txtTorqueOnPinion.FormatType = "";
            this.txtTorqueOnPinion.Location = new Point((int)(386F * ControlHelper.GetScalingSize()), (int)(63F * ControlHelper.GetScalingSize()));
            this.txtTorqueOnPinion.LockNumericInput = false;
            this.txtTorqueOnPinion.Maximum = 0D;
            this.txtTorqueOnPinion.Minimum = 0D;
            this.txtTorqueOnPinion.Name = "txtTorqueOnPinion";
            this.txtTorqueOnPinion.Physical = "";
            this.txtTorqueOnPinion.RangeCheck = false;
            this.txtTorqueOnPinion.RangeCheckWarningText = null;
            this.txtTorqueOnPinion.ReadOnly = false;
            this.txtTorqueOnPinion.ScientificFormat = false;
            this.txtTorqueOnPinion.ShowToolTip = false;
            this.txtTorqueOnPinion.ShowUnit = true;
            this.txtTorqueOnPinion.Size = new Size((int)(118F * ControlHelper.GetScalingSize()), (int)(24F * ControlHelper.GetScalingSize()));
            this.txtTorqueOnPinion.StorageUnit = "";
            this.txtTorqueOnPinion.TabIndex = 2;
            this.txtTorqueOnPinion.Unit = "Nm";
            this.txtTorqueOnPinion.UnitAlignment = UnitAlignment.Right;
            this.txtTorqueOnPinion.UnitOffset = 5;
            this.txtTorqueOnPinion.Value = 0D;
            this.txtTorqueOnPinion.ValueDouble = 0D;
            // 
            // zalrelioLabel30
            // 
            this.zalrelioLabel30.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel30.Location = new Point((int)(6F * ControlHelper.GetScalingSize()), (int)(15F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel30.Name = "zalrelioLabel30";
            this.zalrelioLabel30.ShowToolTip = false;
            this.zalrelioLabel30.Size = new Size((int)(298F * ControlHelper.GetScalingSize()), (int)(20F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel30.String = "Power on pinion (bollard condition):";
            this.zalrelioLabel30.TabIndex = 44;
            this.zalrelioLabel30.TabStop = false;
            this.zalrelioLabel30.Tooltip = "";
            // 
            // zalrelioLabel4
            // 
            this.zalrelioLabel4.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel4.Location = new Point((int)(6F * ControlHelper.GetScalingSize()), (int)(67F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel4.Name = "zalrelioLabel4";
            this.zalrelioLabel4.ShowToolTip = false;
            this.zalrelioLabel4.Size = new Size((int)(278F * ControlHelper.GetScalingSize()), (int)(20F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel4.String = "Torque (bollard condition) Q|3b|1 :";
            this.zalrelioLabel4.TabIndex = 43;
            this.zalrelioLabel4.TabStop = false;
            this.zalrelioLabel4.Tooltip = "";
            // 
            // zalrelioLabel3
            // 
            this.zalrelioLabel3.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel3.Location = new Point((int)(6F * ControlHelper.GetScalingSize()), (int)(41F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel3.Name = "zalrelioLabel3";
            this.zalrelioLabel3.ShowToolTip = false;
            this.zalrelioLabel3.Size = new Size((int)(298F * ControlHelper.GetScalingSize()), (int)(20F * ControlHelper.GetScalingSize()));
            this.zalrelioLabel3.String = "Pinion speed (bollard condition):";
            this.zalrelioLabel3.TabIndex = 45;
            this.zalrelioLabel3.TabStop = false;
            this.zalrelioLabel3.Tooltip = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkDirectInputKfBeta);
            this.groupBox1.Controls.Add(this.lblKFBeta);
            this.groupBox1.Controls.Add(this.txtKFbetaMax);
            this.groupBox1.Controls.Add(this.txtKFbetaKaOpt);
            this.groupBox1.Controls.Add(this.txtKFbetaMcr);
            this.groupBox1.Controls.Add(this.zalrelioLabel12);
            this.groupBox1.Controls.Add(this.zalrelioLabel11);
            this.groupBox1.Controls.Add(this.zalrelioLabel13);
            this.groupBox1.Controls.Add(this.txtKAopt);
            this.groupBox1.Controls.Add(this.txtKHbetaMcr);
            this.groupBox1.Controls.Add(this.txtKHbetaKaOpt);
            this.groupBox1.Controls.Add(this.txtKHbetaMaxIce);
            this.groupBox1.Controls.Add(this.zalrelioLabel8);
            this.groupBox1.Location = new Point((int)(3F * ControlHelper.GetScalingSize()), (int)(341F * ControlHelper.GetScalingSize()));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size((int)(520F * ControlHelper.GetScalingSize()), (int)(165F * ControlHelper.GetScalingSize()));
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Face load factors";
            // 
            // chkDirectInputKfBeta
            // 
            this.chkDirectInputKfBeta.AutoSize = true;
            this.chkDirectInputKfBeta.Location = new Point((int)(400F * ControlHelper.GetScalingSize()), (int)(14F * ControlHelper.GetScalingSize()));
            this.chkDirectInputKfBeta.Name = "chkDirectInputKfBeta";
            this.chkDirectInputKfBeta.Size = new Size((int)(102F * ControlHelper.GetScalingSize()), (int)(21F * ControlHelper.GetScalingSize()));
            this.chkDirectInputKfBeta.TabIndex = 10;
            this.chkDirectInputKfBeta.Text = "Direct input";
            this.chkDirectInputKfBeta.UseVisualStyleBackColor = true;
            this.chkDirectInputKfBeta.CheckedChanged += new System.EventHandler(this.chkDirectInputKfBeta_CheckedChanged);
            // 
            // lblKFBeta
            // 
            this.lblKFBeta.Adjustment = TextAdjustment.Left;
            this.lblKFBeta.Location = new Point((int)(406F * ControlHelper.GetScalingSize()), (int)(41F * ControlHelper.GetScalingSize()));
            this.lblKFBeta.Name = "lblKFBeta";
            this.lblKFBeta.ShowToolTip = false;
            this.lblKFBeta.Size = new Size(ControlHelper.GetScaledValue(52), ControlHelper.GetScaledValue(20));
            this.lblKFBeta.String = "K |3F|4b|1 :";
            this.lblKFBeta.TabIndex = 44;
            this.lblKFBeta.TabStop = false;
            this.lblKFBeta.Tooltip = "";
            // 
            // txtKFbetaMax
            // 
            this.txtKFbetaMax.Decimals = 2;
            this.txtKFbetaMax.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKFbetaMax.Font = new Font("Verdana", 8.25F);
            this.txtKFbetaMax.ForceNumeric = true;
            this.txtKFbetaMax.ForeColor = Color.Black;
            this.txtKFbetaMax.FormatType = "";
            this.txtKFbetaMax.Location = new Point(ControlHelper.GetScaledValue(406), ControlHelper.GetScaledValue(127));
            this.txtKFbetaMax.LockNumericInput = false;
            this.txtKFbetaMax.Maximum = 1000000000D;
            this.txtKFbetaMax.Minimum = 0D;
            this.txtKFbetaMax.Name = "txtKFbetaMax";
            this.txtKFbetaMax.Physical = "";
            this.txtKFbetaMax.RangeCheck = false;
            this.txtKFbetaMax.RangeCheckWarningText = null;
            this.txtKFbetaMax.ReadOnly = false;
            this.txtKFbetaMax.ScientificFormat = false;
            this.txtKFbetaMax.ShowToolTip = false;
            this.txtKFbetaMax.ShowUnit = true;
            this.txtKFbetaMax.Size = new Size(ControlHelper.GetScaledValue(92), ControlHelper.GetScaledValue(24));
            this.txtKFbetaMax.StorageUnit = "";
            this.txtKFbetaMax.TabIndex = 43;
            this.txtKFbetaMax.Unit = "-";
            this.txtKFbetaMax.UnitAlignment = UnitAlignment.Right;
            this.txtKFbetaMax.UnitOffset = 5;
            this.txtKFbetaMax.Value = 0D;
            this.txtKFbetaMax.ValueDouble = 0D;
            this.txtKFbetaMax.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKFbetaMax_ValueChanged);
            // 
            // txtKFbetaKaOpt
            // 
            this.txtKFbetaKaOpt.Decimals = 2;
            this.txtKFbetaKaOpt.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKFbetaKaOpt.Font = new Font("Verdana", 8.25F);
            this.txtKFbetaKaOpt.ForceNumeric = true;
            this.txtKFbetaKaOpt.ForeColor = Color.Black;
            this.txtKFbetaKaOpt.FormatType = "";
            this.txtKFbetaKaOpt.Location = new Point(ControlHelper.GetScaledValue(406), ControlHelper.GetScaledValue(97));
            this.txtKFbetaKaOpt.LockNumericInput = false;
            this.txtKFbetaKaOpt.Maximum = 1000000000D;
            this.txtKFbetaKaOpt.Minimum = 0D;
            this.txtKFbetaKaOpt.Name = "txtKFbetaKaOpt";
            this.txtKFbetaKaOpt.Physical = "";
            this.txtKFbetaKaOpt.RangeCheck = false;
            this.txtKFbetaKaOpt.RangeCheckWarningText = null;
            this.txtKFbetaKaOpt.ReadOnly = false;
            this.txtKFbetaKaOpt.ScientificFormat = false;
            this.txtKFbetaKaOpt.ShowToolTip = false;
            this.txtKFbetaKaOpt.ShowUnit = true;
            this.txtKFbetaKaOpt.Size = new Size(ControlHelper.GetScaledValue(92), ControlHelper.GetScaledValue(24));
            this.txtKFbetaKaOpt.StorageUnit = "";
            this.txtKFbetaKaOpt.TabIndex = 42;
            this.txtKFbetaKaOpt.Unit = "-";
            this.txtKFbetaKaOpt.UnitAlignment = UnitAlignment.Right;
            this.txtKFbetaKaOpt.UnitOffset = 5;
            this.txtKFbetaKaOpt.Value = 0D;
            this.txtKFbetaKaOpt.ValueDouble = 0D;
            this.txtKFbetaKaOpt.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKFbetaKaOpt_ValueChanged);
            // 
            // txtKFbetaMcr
            // 
            this.txtKFbetaMcr.Decimals = 2;
            this.txtKFbetaMcr.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKFbetaMcr.Font = new Font("Verdana", 8.25F);
            this.txtKFbetaMcr.ForceNumeric = true;
            this.txtKFbetaMcr.ForeColor = Color.Black;
            this.txtKFbetaMcr.FormatType = "";
            this.txtKFbetaMcr.Location = new Point(ControlHelper.GetScaledValue(406), ControlHelper.GetScaledValue(67));
            this.txtKFbetaMcr.LockNumericInput = false;
            this.txtKFbetaMcr.Maximum = 1000000000D;
            this.txtKFbetaMcr.Minimum = 0D;
            this.txtKFbetaMcr.Name = "txtKFbetaMcr";
            this.txtKFbetaMcr.Physical = "";
            this.txtKFbetaMcr.RangeCheck = false;
            this.txtKFbetaMcr.RangeCheckWarningText = null;
            this.txtKFbetaMcr.ReadOnly = false;
            this.txtKFbetaMcr.ScientificFormat = false;
            this.txtKFbetaMcr.ShowToolTip = false;
            this.txtKFbetaMcr.ShowUnit = true;
            this.txtKFbetaMcr.Size = new Size(ControlHelper.GetScaledValue(92), ControlHelper.GetScaledValue(24));
            this.txtKFbetaMcr.StorageUnit = "";
            this.txtKFbetaMcr.TabIndex = 41;
            this.txtKFbetaMcr.Unit = "-";
            this.txtKFbetaMcr.UnitAlignment = UnitAlignment.Right;
            this.txtKFbetaMcr.UnitOffset = 5;
            this.txtKFbetaMcr.Value = 0D;
            this.txtKFbetaMcr.ValueDouble = 0D;
            this.txtKFbetaMcr.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKFbetaMcr_ValueChanged);
            // 
            // zalrelioLabel12
            // 
            this.zalrelioLabel12.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel12.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(127));
            this.zalrelioLabel12.Name = "zalrelioLabel12";
            this.zalrelioLabel12.ShowToolTip = false;
            this.zalrelioLabel12.Size = new Size(ControlHelper.GetScaledValue(185), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel12.String = "At Max. ice load";
            this.zalrelioLabel12.TabIndex = 40;
            this.zalrelioLabel12.TabStop = false;
            this.zalrelioLabel12.Tooltip = "";
            // 
            // zalrelioLabel11
            // 
            this.zalrelioLabel11.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel11.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(71));
            this.zalrelioLabel11.Name = "zalrelioLabel11";
            this.zalrelioLabel11.ShowToolTip = false;
            this.zalrelioLabel11.Size = new Size(ControlHelper.GetScaledValue(212), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel11.String = "At MCR bollard condition";
            this.zalrelioLabel11.TabIndex = 40;
            this.zalrelioLabel11.TabStop = false;
            this.zalrelioLabel11.Tooltip = "";
            // 
            // zalrelioLabel13
            // 
            this.zalrelioLabel13.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel13.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(97));
            this.zalrelioLabel13.Name = "zalrelioLabel13";
            this.zalrelioLabel13.ShowToolTip = false;
            this.zalrelioLabel13.Size = new Size(ControlHelper.GetScaledValue(195), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel13.String = "Optimised at K|3Aopt|1 :";
            this.zalrelioLabel13.TabIndex = 40;
            this.zalrelioLabel13.TabStop = false;
            this.zalrelioLabel13.Tooltip = "";
            // 
            // txtKAopt
            // 
            this.txtKAopt.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "KaOpt", true));
            this.txtKAopt.Decimals = 2;
            this.txtKAopt.EditWidth = ControlHelper.GetScaledValue(60);
            this.txtKAopt.Font = new Font("Verdana", 8.25F);
            this.txtKAopt.ForceNumeric = true;
            this.txtKAopt.ForeColor = Color.Black;
            this.txtKAopt.FormatType = "";
            this.txtKAopt.Location = new Point(ControlHelper.GetScaledValue(207), ControlHelper.GetScaledValue(97));
            this.txtKAopt.LockNumericInput = false;
            this.txtKAopt.Maximum = 1000000000D;
            this.txtKAopt.Minimum = 0D;
            this.txtKAopt.Name = "txtKAopt";
            this.txtKAopt.Physical = "";
            this.txtKAopt.RangeCheck = false;
            this.txtKAopt.RangeCheckWarningText = null;
            this.txtKAopt.ReadOnly = false;
            this.txtKAopt.ScientificFormat = false;
            this.txtKAopt.ShowToolTip = false;
            this.txtKAopt.ShowUnit = true;
            this.txtKAopt.Size = new Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtKAopt.StorageUnit = "";
            this.txtKAopt.TabIndex = 0;
            this.txtKAopt.Unit = "-";
            this.txtKAopt.UnitAlignment = UnitAlignment.Right;
            this.txtKAopt.UnitOffset = 5;
            this.txtKAopt.Value = 0D;
            this.txtKAopt.ValueDouble = 0D;
            // 
            // txtKHbetaMcr
            // 
            this.txtKHbetaMcr.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "KhBetaMCR", true));
            this.txtKHbetaMcr.Decimals = 2;
            this.txtKHbetaMcr.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKHbetaMcr.Font = new Font("Verdana", 8.25F);
            this.txtKHbetaMcr.ForceNumeric = true;
            this.txtKHbetaMcr.ForeColor = Color.Black;
            this.txtKHbetaMcr.FormatType = "";
            this.txtKHbetaMcr.Location = new Point(ControlHelper.GetScaledValue(304), ControlHelper.GetScaledValue(67));
            this.txtKHbetaMcr.LockNumericInput = false;
            this.txtKHbetaMcr.Maximum = 1000000000D;
            this.txtKHbetaMcr.Minimum = 0D;
            this.txtKHbetaMcr.Name = "txtKHbetaMcr";
            this.txtKHbetaMcr.Physical = "";
            this.txtKHbetaMcr.RangeCheck = false;
            this.txtKHbetaMcr.RangeCheckWarningText = null;
            this.txtKHbetaMcr.ReadOnly = false;
            this.txtKHbetaMcr.ScientificFormat = false;
            this.txtKHbetaMcr.ShowToolTip = false;
            this.txtKHbetaMcr.ShowUnit = true;
            this.txtKHbetaMcr.Size = new Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtKHbetaMcr.StorageUnit = "";
            this.txtKHbetaMcr.TabIndex = 1;
            this.txtKHbetaMcr.Unit = "-";
            this.txtKHbetaMcr.UnitAlignment = UnitAlignment.Right;
            this.txtKHbetaMcr.UnitOffset = 5;
            this.txtKHbetaMcr.Value = 0D;
            this.txtKHbetaMcr.ValueDouble = 0D;
            this.txtKHbetaMcr.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKHbetaMcr_ValueChanged);
            // 
            // txtKHbetaKaOpt
            // 
            this.txtKHbetaKaOpt.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "KhBetaOpt", true));
            this.txtKHbetaKaOpt.Decimals = 2;
            this.txtKHbetaKaOpt.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKHbetaKaOpt.Font = new Font("Verdana", 8.25F);
            this.txtKHbetaKaOpt.ForceNumeric = true;
            this.txtKHbetaKaOpt.ForeColor = Color.Black;
            this.txtKHbetaKaOpt.FormatType = "";
            this.txtKHbetaKaOpt.Location = new Point(ControlHelper.GetScaledValue(305), ControlHelper.GetScaledValue(97));
            this.txtKHbetaKaOpt.LockNumericInput = false;
            this.txtKHbetaKaOpt.Maximum = 1000000000D;
            this.txtKHbetaKaOpt.Minimum = 0D;
            this.txtKHbetaKaOpt.Name = "txtKHbetaKaOpt";
            this.txtKHbetaKaOpt.Physical = "";
            this.txtKHbetaKaOpt.RangeCheck = false;
            this.txtKHbetaKaOpt.RangeCheckWarningText = null;
            this.txtKHbetaKaOpt.ReadOnly = false;
            this.txtKHbetaKaOpt.ScientificFormat = false;
            this.txtKHbetaKaOpt.ShowToolTip = false;
            this.txtKHbetaKaOpt.ShowUnit = true;
            this.txtKHbetaKaOpt.Size = new Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtKHbetaKaOpt.StorageUnit = "";
            this.txtKHbetaKaOpt.TabIndex = 2;
            this.txtKHbetaKaOpt.Unit = "-";
            this.txtKHbetaKaOpt.UnitAlignment = UnitAlignment.Right;
            this.txtKHbetaKaOpt.UnitOffset = 5;
            this.txtKHbetaKaOpt.Value = 0D;
            this.txtKHbetaKaOpt.ValueDouble = 0D;
            this.txtKHbetaKaOpt.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKHbetaKaOpt_ValueChanged);
            // 
            // txtKHbetaMaxIce
            // 
            this.txtKHbetaMaxIce.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "KhBetaIce", true));
            this.txtKHbetaMaxIce.Decimals = 2;
            this.txtKHbetaMaxIce.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtKHbetaMaxIce.Font = new Font("Verdana", 8.25F);
            this.txtKHbetaMaxIce.ForceNumeric = true;
            this.txtKHbetaMaxIce.ForeColor = Color.Black;
            this.txtKHbetaMaxIce.FormatType = "";
            this.txtKHbetaMaxIce.Location = new Point(ControlHelper.GetScaledValue(304), ControlHelper.GetScaledValue(127));
            this.txtKHbetaMaxIce.LockNumericInput = false;
            this.txtKHbetaMaxIce.Maximum = 1000000000D;
            this.txtKHbetaMaxIce.Minimum = 0D;
            this.txtKHbetaMaxIce.Name = "txtKHbetaMaxIce";
            this.txtKHbetaMaxIce.Physical = "";
            this.txtKHbetaMaxIce.RangeCheck = false;
            this.txtKHbetaMaxIce.RangeCheckWarningText = null;
            this.txtKHbetaMaxIce.ReadOnly = false;
            this.txtKHbetaMaxIce.ScientificFormat = false;
            this.txtKHbetaMaxIce.ShowToolTip = false;
            this.txtKHbetaMaxIce.ShowUnit = true;
            this.txtKHbetaMaxIce.Size = new Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(24));
            this.txtKHbetaMaxIce.StorageUnit = "";
            this.txtKHbetaMaxIce.TabIndex = 3;
            this.txtKHbetaMaxIce.Unit = "-";
            this.txtKHbetaMaxIce.UnitAlignment = UnitAlignment.Right;
            this.txtKHbetaMaxIce.UnitOffset = 5;
            this.txtKHbetaMaxIce.Value = 0D;
            this.txtKHbetaMaxIce.ValueDouble = 0D;
            this.txtKHbetaMaxIce.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtKHbetaMaxIce_ValueChanged);
            // 
            // zalrelioLabel8
            // 
            this.zalrelioLabel8.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel8.Location = new Point(ControlHelper.GetScaledValue(305), ControlHelper.GetScaledValue(41));
            this.zalrelioLabel8.Name = "zalrelioLabel8";
            this.zalrelioLabel8.ShowToolTip = false;
            this.zalrelioLabel8.Size = new Size(ControlHelper.GetScaledValue(52), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel8.String = "K |3H|4b|1 :";
            this.zalrelioLabel8.TabIndex = 40;
            this.zalrelioLabel8.TabStop = false;
            this.zalrelioLabel8.Tooltip = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnShowWeibullCyclesPic);
            this.groupBox2.Controls.Add(this.zalrelioLabel1);
            this.groupBox2.Controls.Add(this.zalrelioLabel19);
            this.groupBox2.Controls.Add(this.txtNicePinion);
            this.groupBox2.Controls.Add(this.txtNiceWheel);
            this.groupBox2.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(187));
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(ControlHelper.GetScaledValue(520), ControlHelper.GetScaledValue(80));
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ice load cycles";
            // 
            // btnShowWeibullCyclesPic
            // 
            this.btnShowWeibullCyclesPic.Location = new Point(ControlHelper.GetScaledValue(349), ControlHelper.GetScaledValue(30));
            this.btnShowWeibullCyclesPic.Name = "btnShowWeibullCyclesPic";
            this.btnShowWeibullCyclesPic.Size = new Size(ControlHelper.GetScaledValue(28), ControlHelper.GetScaledValue(25));
            this.btnShowWeibullCyclesPic.TabIndex = 2;
            this.btnShowWeibullCyclesPic.Text = "?";
            this.btnShowWeibullCyclesPic.UseVisualStyleBackColor = true;
            this.btnShowWeibullCyclesPic.Click += new System.EventHandler(this.btnShowWeibullCyclesPic_Click);
            // 
            // zalrelioLabel1
            // 
            this.zalrelioLabel1.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel1.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(19));
            this.zalrelioLabel1.Name = "zalrelioLabel1";
            this.zalrelioLabel1.ShowToolTip = false;
            this.zalrelioLabel1.Size = new Size(ControlHelper.GetScaledValue(298), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel1.String = "Load cycles on pinion N|3ice_pinion|1:";
            this.zalrelioLabel1.TabIndex = 42;
            this.zalrelioLabel1.TabStop = false;
            this.zalrelioLabel1.Tooltip = "";
            // 
            // zalrelioLabel19
            // 
            this.zalrelioLabel19.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel19.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(45));
            this.zalrelioLabel19.Name = "zalrelioLabel19";
            this.zalrelioLabel19.ShowToolTip = false;
            this.zalrelioLabel19.Size = new Size(ControlHelper.GetScaledValue(298), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel19.String = "Load cycles on wheel N|3ice_Wheel|1:";
            this.zalrelioLabel19.TabIndex = 36;
            this.zalrelioLabel19.TabStop = false;
            this.zalrelioLabel19.Tooltip = "";
            // 
            // txtNicePinion
            // 
            this.txtNicePinion.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "Nice_pinion", true));
            this.txtNicePinion.Decimals = 3;
            this.txtNicePinion.EditWidth = ControlHelper.GetScaledValue(104);
            this.txtNicePinion.Font = new Font("Verdana", 8.25F);
            this.txtNicePinion.ForceNumeric = true;
            this.txtNicePinion.ForeColor = Color.Black;
            this.txtNicePinion.FormatType = "";
            this.txtNicePinion.Location = new Point(ControlHelper.GetScaledValue(386), ControlHelper.GetScaledValue(21));
            this.txtNicePinion.LockNumericInput = false;
            this.txtNicePinion.Maximum = 0D;
            this.txtNicePinion.Minimum = 0D;
            this.txtNicePinion.Name = "txtNicePinion";
            this.txtNicePinion.Physical = "";
            this.txtNicePinion.RangeCheck = false;
            this.txtNicePinion.RangeCheckWarningText = null;
            this.txtNicePinion.ReadOnly = false;
            this.txtNicePinion.ScientificFormat = true;
            this.txtNicePinion.ShowToolTip = false;
            this.txtNicePinion.ShowUnit = true;
            this.txtNicePinion.Size = new Size(ControlHelper.GetScaledValue(128), ControlHelper.GetScaledValue(24));
            this.txtNicePinion.StorageUnit = "";
            this.txtNicePinion.TabIndex = 0;
            this.txtNicePinion.Unit = "-";
            this.txtNicePinion.UnitAlignment = UnitAlignment.Right;
            this.txtNicePinion.UnitOffset = 5;
            this.txtNicePinion.Value = 0D;
            this.txtNicePinion.ValueDouble = 0D;
            // 
            // txtNiceWheel
            // 
            this.txtNiceWheel.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "Nice_wheel", true));
            this.txtNiceWheel.Decimals = 3;
            this.txtNiceWheel.EditWidth = ControlHelper.GetScaledValue(104);
            this.txtNiceWheel.Font = new Font("Verdana", 8.25F);
            this.txtNiceWheel.ForceNumeric = true;
            this.txtNiceWheel.ForeColor = Color.Black;
            this.txtNiceWheel.FormatType = "";
            this.txtNiceWheel.Location = new Point(ControlHelper.GetScaledValue(386), ControlHelper.GetScaledValue(47));
            this.txtNiceWheel.LockNumericInput = false;
            this.txtNiceWheel.Maximum = 0D;
            this.txtNiceWheel.Minimum = 0D;
            this.txtNiceWheel.Name = "txtNiceWheel";
            this.txtNiceWheel.Physical = "";
            this.txtNiceWheel.RangeCheck = false;
            this.txtNiceWheel.RangeCheckWarningText = null;
            this.txtNiceWheel.ReadOnly = false;
            this.txtNiceWheel.ScientificFormat = true;
            this.txtNiceWheel.ShowToolTip = false;
            this.txtNiceWheel.ShowUnit = true;
            this.txtNiceWheel.Size = new Size(ControlHelper.GetScaledValue(128), ControlHelper.GetScaledValue(24));
            this.txtNiceWheel.StorageUnit = "";
            this.txtNiceWheel.TabIndex = 1;
            this.txtNiceWheel.Unit = "-";
            this.txtNiceWheel.UnitAlignment = UnitAlignment.Right;
            this.txtNiceWheel.UnitOffset = 5;
            this.txtNiceWheel.Value = 0D;
            this.txtNiceWheel.ValueDouble = 0D;
            // 
            // zalrelioLabel9
            // 
            this.zalrelioLabel9.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel9.Location = new Point(ControlHelper.GetScaledValue(10), ControlHelper.GetScaledValue(305));
            this.zalrelioLabel9.Name = "zalrelioLabel9";
            this.zalrelioLabel9.ShowToolTip = false;
            this.zalrelioLabel9.Size = new Size(ControlHelper.GetScaledValue(354), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel9.String = "Number of load bins for ice load spectrum :";
            this.zalrelioLabel9.TabIndex = 40;
            this.zalrelioLabel9.TabStop = false;
            this.zalrelioLabel9.Tooltip = "";
            // 
            // txtNumberLoadBins
            // 
            this.txtNumberLoadBins.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "LoadBlockNumbers", true));
            this.txtNumberLoadBins.Decimals = 0;
            this.txtNumberLoadBins.EditWidth = ControlHelper.GetScaledValue(80);
            this.txtNumberLoadBins.Font = new Font("Verdana", 8.25F);
            this.txtNumberLoadBins.ForceNumeric = true;
            this.txtNumberLoadBins.ForeColor = Color.Black;
            this.txtNumberLoadBins.FormatType = "";
            this.txtNumberLoadBins.Location = new Point(ControlHelper.GetScaledValue(390), ControlHelper.GetScaledValue(305));
            this.txtNumberLoadBins.LockNumericInput = false;
            this.txtNumberLoadBins.Maximum = 1000000000D;
            this.txtNumberLoadBins.Minimum = 0D;
            this.txtNumberLoadBins.Name = "txtNumberLoadBins";
            this.txtNumberLoadBins.Physical = "";
            this.txtNumberLoadBins.RangeCheck = false;
            this.txtNumberLoadBins.RangeCheckWarningText = null;
            this.txtNumberLoadBins.ReadOnly = false;
            this.txtNumberLoadBins.ScientificFormat = false;
            this.txtNumberLoadBins.ShowToolTip = false;
            this.txtNumberLoadBins.ShowUnit = true;
            this.txtNumberLoadBins.Size = new Size(ControlHelper.GetScaledValue(103), ControlHelper.GetScaledValue(24));
            this.txtNumberLoadBins.StorageUnit = "";
            this.txtNumberLoadBins.TabIndex = 7;
            this.txtNumberLoadBins.Unit = "-";
            this.txtNumberLoadBins.UnitAlignment = UnitAlignment.Right;
            this.txtNumberLoadBins.UnitOffset = 5;
            this.txtNumberLoadBins.Value = 0D;
            this.txtNumberLoadBins.ValueDouble = 0D;
            // 
            // cmboLoadCaseNoForBulkTemp
            // 
            this.cmboLoadCaseNoForBulkTemp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmboLoadCaseNoForBulkTemp.FormattingEnabled = true;
            this.cmboLoadCaseNoForBulkTemp.Location = new Point(ControlHelper.GetScaledValue(1038), ControlHelper.GetScaledValue(355));
            this.cmboLoadCaseNoForBulkTemp.Name = "cmboLoadCaseNoForBulkTemp";
            this.cmboLoadCaseNoForBulkTemp.Size = new Size(ControlHelper.GetScaledValue(234), ControlHelper.GetScaledValue(24));
            this.cmboLoadCaseNoForBulkTemp.TabIndex = 9;
            this.cmboLoadCaseNoForBulkTemp.SelectedIndexChanged += new System.EventHandler(this.cmboLoadCaseNoForBulkTemp_SelectedIndexChanged);
            // 
            // btnShowWeibullTorquePic
            // 
            this.btnShowWeibullTorquePic.Location = new Point(ControlHelper.GetScaledValue(1064), ControlHelper.GetScaledValue(123));
            this.btnShowWeibullTorquePic.Name = "btnShowWeibullTorquePic";
            this.btnShowWeibullTorquePic.Size = new Size(ControlHelper.GetScaledValue(28), ControlHelper.GetScaledValue(25));
            this.btnShowWeibullTorquePic.TabIndex = 5;
            this.btnShowWeibullTorquePic.Text = "?";
            this.btnShowWeibullTorquePic.UseVisualStyleBackColor = true;
            this.btnShowWeibullTorquePic.Click += new System.EventHandler(this.btnShowWeibullTorquePic_Click);
            // 
            // btnCalcDynamic
            // 
            this.btnCalcDynamic.Location = new Point(ControlHelper.GetScaledValue(1158), ControlHelper.GetScaledValue(515));
            this.btnCalcDynamic.Name = "btnCalcDynamic";
            this.btnCalcDynamic.Size = new Size(ControlHelper.GetScaledValue(89), ControlHelper.GetScaledValue(24));
            this.btnCalcDynamic.TabIndex = 16;
            this.btnCalcDynamic.Text = "Calc Kv...";
            this.btnCalcDynamic.UseVisualStyleBackColor = true;
            this.btnCalcDynamic.Click += new System.EventHandler(this.btnCalcDynamic_Click);
            // 
            // btnSpecifyPinionY_M
            // 
            this.btnSpecifyPinionY_M.Location = new Point(ControlHelper.GetScaledValue(516), ControlHelper.GetScaledValue(570));
            this.btnSpecifyPinionY_M.Name = "btnSpecifyPinionY_M";
            this.btnSpecifyPinionY_M.Size = new Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(27));
            this.btnSpecifyPinionY_M.TabIndex = 19;
            this.btnSpecifyPinionY_M.TabStop = false;
            this.btnSpecifyPinionY_M.Text = "Specify...";
            this.btnSpecifyPinionY_M.UseVisualStyleBackColor = true;
            this.btnSpecifyPinionY_M.Click += new System.EventHandler(this.btnSpecifyPinionY_M_Click);
            // 
            // btnSpecifyWheelY_M
            // 
            this.btnSpecifyWheelY_M.Location = new Point(ControlHelper.GetScaledValue(686), ControlHelper.GetScaledValue(570));
            this.btnSpecifyWheelY_M.Name = "btnSpecifyWheelY_M";
            this.btnSpecifyWheelY_M.Size = new Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(27));
            this.btnSpecifyWheelY_M.TabIndex = 23;
            this.btnSpecifyWheelY_M.TabStop = false;
            this.btnSpecifyWheelY_M.Text = "Specify...";
            this.btnSpecifyWheelY_M.UseVisualStyleBackColor = true;
            this.btnSpecifyWheelY_M.Click += new System.EventHandler(this.btnSpecifyWheelY_M_Click);
            // 
            // lblLoadDescription
            // 
            this.lblLoadDescription.Adjustment = TextAdjustment.Left;
            this.lblLoadDescription.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(546));
            this.lblLoadDescription.Name = "lblLoadDescription";
            this.lblLoadDescription.ShowToolTip = false;
            this.lblLoadDescription.Size = new Size(ControlHelper.GetScaledValue(201), ControlHelper.GetScaledValue(21));
            this.lblLoadDescription.String = "Description of load";
            this.lblLoadDescription.TabIndex = 73;
            this.lblLoadDescription.TabStop = false;
            this.lblLoadDescription.Tooltip = "";
            // 
            // cboWLoadDescription
            // 
            this.cboWLoadDescription.DataBindings.Add(new Binding("Text", this.commonClassNoteDataBindingSource, "WLoadDescription", true));
            this.cboWLoadDescription.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboWLoadDescription.FormattingEnabled = true;
            this.cboWLoadDescription.Location = new Point(ControlHelper.GetScaledValue(686), ControlHelper.GetScaledValue(543));
            this.cboWLoadDescription.Name = "cboWLoadDescription";
            this.cboWLoadDescription.Size = new Size(ControlHelper.GetScaledValue(254), ControlHelper.GetScaledValue(24));
            this.cboWLoadDescription.TabIndex = 22;
            this.cboWLoadDescription.SelectedIndexChanged += new System.EventHandler(this.cboWLoadDescription_SelectedIndexChanged);
            // 
            // commonClassNoteDataBindingSource
            // 
            this.commonClassNoteDataBindingSource.DataSource = typeof(CommonClassNoteData);
            // 
            // lblYM
            // 
            this.lblYM.Adjustment = TextAdjustment.Left;
            this.lblYM.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(602));
            this.lblYM.Name = "lblYM";
            this.lblYM.ShowToolTip = false;
            this.lblYM.Size = new Size(ControlHelper.GetScaledValue(360), ControlHelper.GetScaledValue(21));
            this.lblYM.String = "Mean stress influence factor Y|3M";
            this.lblYM.TabIndex = 74;
            this.lblYM.TabStop = false;
            this.lblYM.Tooltip = "";
            // 
            // cboPLoadDescription
            // 
            this.cboPLoadDescription.DataBindings.Add(new Binding("Text", this.commonClassNoteDataBindingSource, "PLoadDescription", true));
            this.cboPLoadDescription.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPLoadDescription.FormattingEnabled = true;
            this.cboPLoadDescription.Location = new Point(ControlHelper.GetScaledValue(360), ControlHelper.GetScaledValue(543));
            this.cboPLoadDescription.Name = "cboPLoadDescription";
            this.cboPLoadDescription.Size = new Size(ControlHelper.GetScaledValue(254), ControlHelper.GetScaledValue(24));
            this.cboPLoadDescription.TabIndex = 18;
            this.cboPLoadDescription.SelectedIndexChanged += new System.EventHandler(this.cboPLoadDescription_SelectedIndexChanged);
            // 
            // txtWMeanStressInfluenceFactor
            // 
            this.txtWMeanStressInfluenceFactor.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "WStressInfluenceFactorYM", true));
            this.txtWMeanStressInfluenceFactor.Decimals = 2;
            this.txtWMeanStressInfluenceFactor.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWMeanStressInfluenceFactor.Font = new Font("Verdana", 8.25F);
            this.txtWMeanStressInfluenceFactor.ForceNumeric = true;
            this.txtWMeanStressInfluenceFactor.ForeColor = Color.Black;
            this.txtWMeanStressInfluenceFactor.FormatType = "";
            this.txtWMeanStressInfluenceFactor.Location = new Point(ControlHelper.GetScaledValue(686), ControlHelper.GetScaledValue(604));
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
            this.txtWMeanStressInfluenceFactor.Size = new Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtWMeanStressInfluenceFactor.StorageUnit = "";
            this.txtWMeanStressInfluenceFactor.TabIndex = 24;
            this.txtWMeanStressInfluenceFactor.Unit = "-";
            this.txtWMeanStressInfluenceFactor.UnitAlignment = UnitAlignment.Right;
            this.txtWMeanStressInfluenceFactor.UnitOffset = 5;
            this.txtWMeanStressInfluenceFactor.Value = 0D;
            this.txtWMeanStressInfluenceFactor.ValueDouble = 0D;
            // 
            // txtPMeanStressInfluenceFactor
            // 
            this.txtPMeanStressInfluenceFactor.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "PStressInfluenceFactorYM", true));
            this.txtPMeanStressInfluenceFactor.Decimals = 2;
            this.txtPMeanStressInfluenceFactor.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPMeanStressInfluenceFactor.Font = new Font("Verdana", 8.25F);
            this.txtPMeanStressInfluenceFactor.ForceNumeric = true;
            this.txtPMeanStressInfluenceFactor.ForeColor = Color.Black;
            this.txtPMeanStressInfluenceFactor.FormatType = "";
            this.txtPMeanStressInfluenceFactor.Location = new Point(ControlHelper.GetScaledValue(516), ControlHelper.GetScaledValue(604));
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
            this.txtPMeanStressInfluenceFactor.Size = new Size(ControlHelper.GetScaledValue(84), ControlHelper.GetScaledValue(24));
            this.txtPMeanStressInfluenceFactor.StorageUnit = "";
            this.txtPMeanStressInfluenceFactor.TabIndex = 20;
            this.txtPMeanStressInfluenceFactor.Unit = "-";
            this.txtPMeanStressInfluenceFactor.UnitAlignment = UnitAlignment.Right;
            this.txtPMeanStressInfluenceFactor.UnitOffset = 5;
            this.txtPMeanStressInfluenceFactor.Value = 0D;
            this.txtPMeanStressInfluenceFactor.ValueDouble = 0D;
            // 
            // lbDynamicFactor
            // 
            this.lbDynamicFactor.Adjustment = TextAdjustment.Left;
            this.lbDynamicFactor.Location = new Point(ControlHelper.GetScaledValue(532), ControlHelper.GetScaledValue(515));
            this.lbDynamicFactor.Name = "lbDynamicFactor";
            this.lbDynamicFactor.ShowToolTip = false;
            this.lbDynamicFactor.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
            this.lbDynamicFactor.String = "Dynamic factor, K|3v";
            this.lbDynamicFactor.TabIndex = 66;
            this.lbDynamicFactor.TabStop = false;
            this.lbDynamicFactor.Tooltip = "";
            // 
            // lbKvMethod
            // 
            this.lbKvMethod.Adjustment = TextAdjustment.Left;
            this.lbKvMethod.Location = new Point(ControlHelper.GetScaledValue(532), ControlHelper.GetScaledValue(488));
            this.lbKvMethod.Name = "lbKvMethod";
            this.lbKvMethod.ShowToolTip = false;
            this.lbKvMethod.Size = new Size(ControlHelper.GetScaledValue(365), ControlHelper.GetScaledValue(21));
            this.lbKvMethod.String = "Method for estimating K|3v";
            this.lbKvMethod.TabIndex = 65;
            this.lbKvMethod.TabStop = false;
            this.lbKvMethod.Tooltip = "";
            // 
            // txtDynamicFactor
            // 
            this.txtDynamicFactor.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "DynamicFactor", true));
            this.txtDynamicFactor.Decimals = 2;
            this.txtDynamicFactor.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtDynamicFactor.Font = new Font("Verdana", 8.25F);
            this.txtDynamicFactor.ForceNumeric = true;
            this.txtDynamicFactor.ForeColor = Color.Black;
            this.txtDynamicFactor.FormatType = "";
            this.txtDynamicFactor.Location = new Point(ControlHelper.GetScaledValue(1039), ControlHelper.GetScaledValue(515));
            this.txtDynamicFactor.LockNumericInput = false;
            this.txtDynamicFactor.Maximum = 0D;
            this.txtDynamicFactor.Minimum = 0D;
            this.txtDynamicFactor.Name = "txtDynamicFactor";
            this.txtDynamicFactor.Physical = "";
            this.txtDynamicFactor.RangeCheck = false;
            this.txtDynamicFactor.RangeCheckWarningText = null;
            this.txtDynamicFactor.ReadOnly = false;
            this.txtDynamicFactor.ScientificFormat = false;
            this.txtDynamicFactor.ShowToolTip = false;
            this.txtDynamicFactor.ShowUnit = true;
            this.txtDynamicFactor.Size = new Size(ControlHelper.GetScaledValue(95), ControlHelper.GetScaledValue(24));
            this.txtDynamicFactor.StorageUnit = "";
            this.txtDynamicFactor.TabIndex = 17;
            this.txtDynamicFactor.Unit = "-";
            this.txtDynamicFactor.UnitAlignment = UnitAlignment.Right;
            this.txtDynamicFactor.UnitOffset = 5;
            this.txtDynamicFactor.Value = 0D;
            this.txtDynamicFactor.ValueDouble = 0D;
            // 
            // cboKvMethod
            // 
            this.cboKvMethod.DataBindings.Add(new Binding("Text", this.commonClassNoteDataBindingSource, "DynamicFactorEstimationMethod", true));
            this.cboKvMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboKvMethod.DropDownWidth = 300;
            this.cboKvMethod.FormattingEnabled = true;
            this.cboKvMethod.Location = new Point(ControlHelper.GetScaledValue(1039), ControlHelper.GetScaledValue(488));
            this.cboKvMethod.Name = "cboKvMethod";
            this.cboKvMethod.Size = new Size(ControlHelper.GetScaledValue(236), ControlHelper.GetScaledValue(24));
            this.cboKvMethod.TabIndex = 15;
            this.cboKvMethod.SelectedIndexChanged += new System.EventHandler(this.cboKvMethod_SelectedIndexChanged);
            // 
            // lbLoadSharingFactor
            // 
            this.lbLoadSharingFactor.Adjustment = TextAdjustment.Left;
            this.lbLoadSharingFactor.Location = new Point(ControlHelper.GetScaledValue(532), ControlHelper.GetScaledValue(409));
            this.lbLoadSharingFactor.Name = "lbLoadSharingFactor";
            this.lbLoadSharingFactor.ShowToolTip = false;
            this.lbLoadSharingFactor.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
            this.lbLoadSharingFactor.String = "Load sharing factor, K|4g";
            this.lbLoadSharingFactor.TabIndex = 61;
            this.lbLoadSharingFactor.TabStop = false;
            this.lbLoadSharingFactor.Tooltip = "";
            // 
            // txtLoadSharingFactor
            // 
            this.txtLoadSharingFactor.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "LoadSharingFactor", true));
            this.txtLoadSharingFactor.Decimals = 2;
            this.txtLoadSharingFactor.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtLoadSharingFactor.Font = new Font("Verdana", 8.25F);
            this.txtLoadSharingFactor.ForceNumeric = true;
            this.txtLoadSharingFactor.ForeColor = Color.Black;
            this.txtLoadSharingFactor.FormatType = "";
            this.txtLoadSharingFactor.Location = new Point(ControlHelper.GetScaledValue(1039), ControlHelper.GetScaledValue(409));
            this.txtLoadSharingFactor.LockNumericInput = false;
            this.txtLoadSharingFactor.Maximum = 0D;
            this.txtLoadSharingFactor.Minimum = 0D;
            this.txtLoadSharingFactor.Name = "txtLoadSharingFactor";
            this.txtLoadSharingFactor.Physical = "";
            this.txtLoadSharingFactor.RangeCheck = false;
            this.txtLoadSharingFactor.RangeCheckWarningText = null;
            this.txtLoadSharingFactor.ReadOnly = false;
            this.txtLoadSharingFactor.ScientificFormat = false;
            this.txtLoadSharingFactor.ShowToolTip = false;
            this.txtLoadSharingFactor.ShowUnit = true;
            this.txtLoadSharingFactor.Size = new Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
            this.txtLoadSharingFactor.StorageUnit = "";
            this.txtLoadSharingFactor.TabIndex = 11;
            this.txtLoadSharingFactor.Unit = "-";
            this.txtLoadSharingFactor.UnitAlignment = UnitAlignment.Right;
            this.txtLoadSharingFactor.UnitOffset = 5;
            this.txtLoadSharingFactor.Value = 0D;
            this.txtLoadSharingFactor.ValueDouble = 0D;
            // 
            // zalrelioLabel5
            // 
            this.zalrelioLabel5.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel5.Location = new Point(ControlHelper.GetScaledValue(531), ControlHelper.GetScaledValue(355));
            this.zalrelioLabel5.Name = "zalrelioLabel5";
            this.zalrelioLabel5.ShowToolTip = false;
            this.zalrelioLabel5.Size = new Size(ControlHelper.GetScaledValue(467), ControlHelper.GetScaledValue(21));
            this.zalrelioLabel5.String = "Specify load case no. for bulk temperature calculation:";
            this.zalrelioLabel5.TabIndex = 57;
            this.zalrelioLabel5.TabStop = false;
            this.zalrelioLabel5.Tooltip = "";
            // 
            // lblOilTempIce
            // 
            this.lblOilTempIce.Adjustment = TextAdjustment.Left;
            this.lblOilTempIce.Location = new Point(ControlHelper.GetScaledValue(531), ControlHelper.GetScaledValue(382));
            this.lblOilTempIce.Name = "lblOilTempIce";
            this.lblOilTempIce.ShowToolTip = false;
            this.lblOilTempIce.Size = new Size(ControlHelper.GetScaledValue(501), ControlHelper.GetScaledValue(21));
            this.lblOilTempIce.String = "Max. expected oil temperature before it reaches the mesh, |2J|3oil_ice";
            this.lblOilTempIce.TabIndex = 56;
            this.lblOilTempIce.TabStop = false;
            this.lblOilTempIce.Tooltip = "";
            // 
            // txtOilTempIce
            // 
            this.txtOilTempIce.Decimals = 2;
            this.txtOilTempIce.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtOilTempIce.Font = new Font("Verdana", 8.25F);
            this.txtOilTempIce.ForceNumeric = true;
            this.txtOilTempIce.ForeColor = Color.Black;
            this.txtOilTempIce.FormatType = "";
            this.txtOilTempIce.Location = new Point(ControlHelper.GetScaledValue(1038), ControlHelper.GetScaledValue(382));
            this.txtOilTempIce.LockNumericInput = false;
            this.txtOilTempIce.Maximum = 0D;
            this.txtOilTempIce.Minimum = 0D;
            this.txtOilTempIce.Name = "txtOilTempIce";
            this.txtOilTempIce.Physical = "Temperature";
            this.txtOilTempIce.RangeCheck = false;
            this.txtOilTempIce.RangeCheckWarningText = null;
            this.txtOilTempIce.ReadOnly = false;
            this.txtOilTempIce.ScientificFormat = false;
            this.txtOilTempIce.ShowToolTip = false;
            this.txtOilTempIce.ShowUnit = true;
            this.txtOilTempIce.Size = new Size(ControlHelper.GetScaledValue(111), ControlHelper.GetScaledValue(24));
            this.txtOilTempIce.StorageUnit = "deg C";
            this.txtOilTempIce.TabIndex = 10;
            this.txtOilTempIce.Unit = "deg C";
            this.txtOilTempIce.UnitAlignment = UnitAlignment.Right;
            this.txtOilTempIce.UnitOffset = 5;
            this.txtOilTempIce.Value = 0D;
            this.txtOilTempIce.ValueDouble = 0D;
            this.txtOilTempIce.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtOilTempIce_ValueChanged);
            // 
            // zalrelioLabel10
            // 
            this.zalrelioLabel10.Adjustment = TextAdjustment.Left;
            this.zalrelioLabel10.Location = new Point(ControlHelper.GetScaledValue(567), ControlHelper.GetScaledValue(9));
            this.zalrelioLabel10.Name = "zalrelioLabel10";
            this.zalrelioLabel10.ShowToolTip = false;
            this.zalrelioLabel10.Size = new Size(ControlHelper.GetScaledValue(216), ControlHelper.GetScaledValue(20));
            this.zalrelioLabel10.String = "Max. ice torque on the pinion shaft";
            this.zalrelioLabel10.TabIndex = 51;
            this.zalrelioLabel10.TabStop = false;
            this.zalrelioLabel10.Tooltip = "";
            // 
            // txtTicemax
            // 
            this.txtTicemax.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "MaxIceTorqueOnPinion", true));
            this.txtTicemax.Decimals = 2;
            this.txtTicemax.EditWidth = ControlHelper.GetScaledValue(94);
            this.txtTicemax.Font = new Font("Verdana", 8.25F);
            this.txtTicemax.ForceNumeric = true;
            this.txtTicemax.ForeColor = Color.Black;
            this.txtTicemax.FormatType = "";
            this.txtTicemax.Location = new Point(ControlHelper.GetScaledValue(938), ControlHelper.GetScaledValue(124));
            this.txtTicemax.LockNumericInput = false;
            this.txtTicemax.Maximum = 0D;
            this.txtTicemax.Minimum = 0D;
            this.txtTicemax.Name = "txtTicemax";
            this.txtTicemax.Physical = "";
            this.txtTicemax.RangeCheck = false;
            this.txtTicemax.RangeCheckWarningText = null;
            this.txtTicemax.ReadOnly = true;
            this.txtTicemax.ScientificFormat = false;
            this.txtTicemax.ShowToolTip = false;
            this.txtTicemax.ShowUnit = true;
            this.txtTicemax.Size = new Size(ControlHelper.GetScaledValue(128), ControlHelper.GetScaledValue(24));
            this.txtTicemax.StorageUnit = "";
            this.txtTicemax.TabIndex = 4;
            this.txtTicemax.Unit = "Nm";
            this.txtTicemax.UnitAlignment = UnitAlignment.Right;
            this.txtTicemax.UnitOffset = 2;
            this.txtTicemax.Value = 0D;
            this.txtTicemax.ValueDouble = 0D;
            // 
            // txtPeakTorque
            // 
            this.txtPeakTorque.DataBindings.Add(new Binding("Tag", this.iceClassDataBindingSource, "IcePeakTorque", true));
            this.txtPeakTorque.Decimals = 2;
            this.txtPeakTorque.EditWidth = ControlHelper.GetScaledValue(94);
            this.txtPeakTorque.Font = new Font("Verdana", 8.25F);
            this.txtPeakTorque.ForceNumeric = true;
            this.txtPeakTorque.ForeColor = Color.Black;
            this.txtPeakTorque.FormatType = "";
            this.txtPeakTorque.Location = new Point(ControlHelper.GetScaledValue(641), ControlHelper.GetScaledValue(56));
            this.txtPeakTorque.LockNumericInput = false;
            this.txtPeakTorque.Maximum = 0D;
            this.txtPeakTorque.Minimum = 0D;
            this.txtPeakTorque.Name = "txtPeakTorque";
            this.txtPeakTorque.Physical = "";
            this.txtPeakTorque.RangeCheck = false;
            this.txtPeakTorque.RangeCheckWarningText = null;
            this.txtPeakTorque.ReadOnly = false;
            this.txtPeakTorque.ScientificFormat = false;
            this.txtPeakTorque.ShowToolTip = false;
            this.txtPeakTorque.ShowUnit = true;
            this.txtPeakTorque.Size = new Size(ControlHelper.GetScaledValue(129), ControlHelper.GetScaledValue(24));
            this.txtPeakTorque.StorageUnit = "";
            this.txtPeakTorque.TabIndex = 3;
            this.txtPeakTorque.Unit = "Nm";
            this.txtPeakTorque.UnitAlignment = UnitAlignment.Right;
            this.txtPeakTorque.UnitOffset = 2;
            this.txtPeakTorque.Value = 0D;
            this.txtPeakTorque.ValueDouble = 0D;
            // 
            // lblIceClass
            // 
            this.lblIceClass.Adjustment = TextAdjustment.Left;
            this.lblIceClass.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(24));
            this.lblIceClass.Name = "lblIceClass";
            this.lblIceClass.ShowToolTip = false;
            this.lblIceClass.Size = new Size(ControlHelper.GetScaledValue(97), ControlHelper.GetScaledValue(20));
            this.lblIceClass.String = "Ice class:";
            this.lblIceClass.TabIndex = 100;
            this.lblIceClass.TabStop = false;
            this.lblIceClass.Tooltip = "";
            // 
            // lblShrinkFit
            // 
            this.lblShrinkFit.Adjustment = TextAdjustment.Left;
            this.lblShrinkFit.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(629));
            this.lblShrinkFit.Name = "lblShrinkFit";
            this.lblShrinkFit.ShowToolTip = false;
            this.lblShrinkFit.Size = new Size(ControlHelper.GetScaledValue(344), ControlHelper.GetScaledValue(21));
            this.lblShrinkFit.String = "For shrink fitted tooth rims,";
            this.lblShrinkFit.TabIndex = 78;
            this.lblShrinkFit.TabStop = false;
            this.lblShrinkFit.Tooltip = "";
            // 
            // txtWShrinkageStressPrestress
            // 
            this.txtWShrinkageStressPrestress.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "WTangShrinkfitPrestress", true));
            this.txtWShrinkageStressPrestress.Decimals = 2;
            this.txtWShrinkageStressPrestress.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtWShrinkageStressPrestress.Font = new Font("Verdana", 8.25F);
            this.txtWShrinkageStressPrestress.ForceNumeric = true;
            this.txtWShrinkageStressPrestress.ForeColor = Color.Black;
            this.txtWShrinkageStressPrestress.FormatType = "";
            this.txtWShrinkageStressPrestress.Location = new Point(ControlHelper.GetScaledValue(686), ControlHelper.GetScaledValue(634));
            this.txtWShrinkageStressPrestress.LockNumericInput = false;
            this.txtWShrinkageStressPrestress.Maximum = 0D;
            this.txtWShrinkageStressPrestress.Minimum = 0D;
            this.txtWShrinkageStressPrestress.Name = "txtWShrinkageStressPrestress";
            this.txtWShrinkageStressPrestress.Physical = "Pressure/Stress";
            this.txtWShrinkageStressPrestress.RangeCheck = false;
            this.txtWShrinkageStressPrestress.RangeCheckWarningText = null;
            this.txtWShrinkageStressPrestress.ReadOnly = false;
            this.txtWShrinkageStressPrestress.ScientificFormat = false;
            this.txtWShrinkageStressPrestress.ShowToolTip = false;
            this.txtWShrinkageStressPrestress.ShowUnit = true;
            this.txtWShrinkageStressPrestress.Size = new Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtWShrinkageStressPrestress.StorageUnit = "N/mm^2";
            this.txtWShrinkageStressPrestress.TabIndex = 25;
            this.txtWShrinkageStressPrestress.Unit = "N/mm^2";
            this.txtWShrinkageStressPrestress.UnitAlignment = UnitAlignment.Right;
            this.txtWShrinkageStressPrestress.UnitOffset = 17;
            this.txtWShrinkageStressPrestress.Value = 0D;
            this.txtWShrinkageStressPrestress.ValueDouble = 0D;
            this.txtWShrinkageStressPrestress.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtWShrinkageStressPrestress_ValueChanged);
            // 
            // lblHoopStress
            // 
            this.lblHoopStress.Adjustment = TextAdjustment.Left;
            this.lblHoopStress.Location = new Point(ControlHelper.GetScaledValue(4), ControlHelper.GetScaledValue(647));
            this.lblHoopStress.Name = "lblHoopStress";
            this.lblHoopStress.ShowToolTip = false;
            this.lblHoopStress.Size = new Size(ControlHelper.GetScaledValue(344), ControlHelper.GetScaledValue(21));
            this.lblHoopStress.String = "nominal tangential (hoop) stress, |2s|3hoop";
            this.lblHoopStress.TabIndex = 79;
            this.lblHoopStress.TabStop = false;
            this.lblHoopStress.Tooltip = "";
            // 
            // txtPShrinkageStressPrestress
            // 
            this.txtPShrinkageStressPrestress.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "PTangShrinkfitPrestress", true));
            this.txtPShrinkageStressPrestress.Decimals = 2;
            this.txtPShrinkageStressPrestress.EditWidth = ControlHelper.GetScaledValue(84);
            this.txtPShrinkageStressPrestress.Font = new Font("Verdana", 8.25F);
            this.txtPShrinkageStressPrestress.ForceNumeric = true;
            this.txtPShrinkageStressPrestress.ForeColor = Color.Black;
            this.txtPShrinkageStressPrestress.FormatType = "";
            this.txtPShrinkageStressPrestress.Location = new Point(ControlHelper.GetScaledValue(516), ControlHelper.GetScaledValue(634));
            this.txtPShrinkageStressPrestress.LockNumericInput = false;
            this.txtPShrinkageStressPrestress.Maximum = 0D;
            this.txtPShrinkageStressPrestress.Minimum = 0D;
            this.txtPShrinkageStressPrestress.Name = "txtPShrinkageStressPrestress";
            this.txtPShrinkageStressPrestress.Physical = "Pressure/Stress";
            this.txtPShrinkageStressPrestress.RangeCheck = false;
            this.txtPShrinkageStressPrestress.RangeCheckWarningText = null;
            this.txtPShrinkageStressPrestress.ReadOnly = false;
            this.txtPShrinkageStressPrestress.ScientificFormat = false;
            this.txtPShrinkageStressPrestress.ShowToolTip = false;
            this.txtPShrinkageStressPrestress.ShowUnit = true;
            this.txtPShrinkageStressPrestress.Size = new Size(ControlHelper.GetScaledValue(150), ControlHelper.GetScaledValue(24));
            this.txtPShrinkageStressPrestress.StorageUnit = "N/mm^2";
            this.txtPShrinkageStressPrestress.TabIndex = 21;
            this.txtPShrinkageStressPrestress.Unit = "N/mm^2";
            this.txtPShrinkageStressPrestress.UnitAlignment = UnitAlignment.Right;
            this.txtPShrinkageStressPrestress.UnitOffset = 17;
            this.txtPShrinkageStressPrestress.Value = 0D;
            this.txtPShrinkageStressPrestress.ValueDouble = 0D;
            this.txtPShrinkageStressPrestress.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtPShrinkageStressPrestress_ValueChanged);
            // 
            // lbMeanMeshStiffness
            // 
            this.lbMeanMeshStiffness.Adjustment = TextAdjustment.Left;
            this.lbMeanMeshStiffness.Location = new Point(ControlHelper.GetScaledValue(532), ControlHelper.GetScaledValue(463));
            this.lbMeanMeshStiffness.Name = "lbMeanMeshStiffness";
            this.lbMeanMeshStiffness.ShowToolTip = false;
            this.lbMeanMeshStiffness.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
            this.lbMeanMeshStiffness.String = "Mean mesh stiffness, c|4g";
            this.lbMeanMeshStiffness.TabIndex = 83;
            this.lbMeanMeshStiffness.TabStop = false;
            this.lbMeanMeshStiffness.Tooltip = "";
            // 
            // lbMaxStiffness
            // 
            this.lbMaxStiffness.Adjustment = TextAdjustment.Left;
            this.lbMaxStiffness.Location = new Point(ControlHelper.GetScaledValue(532), ControlHelper.GetScaledValue(436));
            this.lbMaxStiffness.Name = "lbMaxStiffness";
            this.lbMaxStiffness.ShowToolTip = false;
            this.lbMaxStiffness.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
            this.lbMaxStiffness.String = "Maximum single pair stiffness, c'";
            this.lbMaxStiffness.TabIndex = 82;
            this.lbMaxStiffness.TabStop = false;
            this.lbMaxStiffness.Tooltip = "";
            // 
            // txtMeanMeshStiffness
            // 
            this.txtMeanMeshStiffness.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "MeanMeshStiffness", true));
            this.txtMeanMeshStiffness.Decimals = 2;
            this.txtMeanMeshStiffness.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtMeanMeshStiffness.Font = new Font("Verdana", 8.25F);
            this.txtMeanMeshStiffness.ForceNumeric = true;
            this.txtMeanMeshStiffness.ForeColor = Color.Black;
            this.txtMeanMeshStiffness.FormatType = "";
            this.txtMeanMeshStiffness.Location = new Point(ControlHelper.GetScaledValue(1039), ControlHelper.GetScaledValue(463));
            this.txtMeanMeshStiffness.LockNumericInput = false;
            this.txtMeanMeshStiffness.Maximum = 0D;
            this.txtMeanMeshStiffness.Minimum = 0D;
            this.txtMeanMeshStiffness.Name = "txtMeanMeshStiffness";
            this.txtMeanMeshStiffness.Physical = "Pressure/Stress";
            this.txtMeanMeshStiffness.RangeCheck = false;
            this.txtMeanMeshStiffness.RangeCheckWarningText = null;
            this.txtMeanMeshStiffness.ReadOnly = false;
            this.txtMeanMeshStiffness.ScientificFormat = false;
            this.txtMeanMeshStiffness.ShowToolTip = false;
            this.txtMeanMeshStiffness.ShowUnit = true;
            this.txtMeanMeshStiffness.Size = new Size(ControlHelper.GetScaledValue(144), ControlHelper.GetScaledValue(24));
            this.txtMeanMeshStiffness.StorageUnit = "kN/mm^2";
            this.txtMeanMeshStiffness.TabIndex = 14;
            this.txtMeanMeshStiffness.Unit = "kN/mm^2";
            this.txtMeanMeshStiffness.UnitAlignment = UnitAlignment.Right;
            this.txtMeanMeshStiffness.UnitOffset = 17;
            this.txtMeanMeshStiffness.Value = 0D;
            this.txtMeanMeshStiffness.ValueDouble = 0D;
            // 
            // txtMaxStiffness
            // 
            this.txtMaxStiffness.DataBindings.Add(new Binding("Tag", this.commonClassNoteDataBindingSource, "MaxSinglePairStiffness", true));
            this.txtMaxStiffness.Decimals = 2;
            this.txtMaxStiffness.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtMaxStiffness.Font = new Font("Verdana", 8.25F);
            this.txtMaxStiffness.ForceNumeric = true;
            this.txtMaxStiffness.ForeColor = Color.Black;
            this.txtMaxStiffness.FormatType = "";
            this.txtMaxStiffness.Location = new Point(ControlHelper.GetScaledValue(1039), ControlHelper.GetScaledValue(436));
            this.txtMaxStiffness.LockNumericInput = false;
            this.txtMaxStiffness.Maximum = 0D;
            this.txtMaxStiffness.Minimum = 0D;
            this.txtMaxStiffness.Name = "txtMaxStiffness";
            this.txtMaxStiffness.Physical = "Pressure/Stress";
            this.txtMaxStiffness.RangeCheck = false;
            this.txtMaxStiffness.RangeCheckWarningText = null;
            this.txtMaxStiffness.ReadOnly = false;
            this.txtMaxStiffness.ScientificFormat = false;
            this.txtMaxStiffness.ShowToolTip = false;
            this.txtMaxStiffness.ShowUnit = true;
            this.txtMaxStiffness.Size = new Size(ControlHelper.GetScaledValue(144), ControlHelper.GetScaledValue(24));
            this.txtMaxStiffness.StorageUnit = "kN/mm^2";
            this.txtMaxStiffness.TabIndex = 13;
            this.txtMaxStiffness.Unit = "kN/mm^2";
            this.txtMaxStiffness.UnitAlignment = UnitAlignment.Right;
            this.txtMaxStiffness.UnitOffset = 17;
            this.txtMaxStiffness.Value = 0D;
            this.txtMaxStiffness.ValueDouble = 0D;
            // 
            // btnCalcStiffness
            // 
            this.btnCalcStiffness.Location = new Point(ControlHelper.GetScaledValue(1188), ControlHelper.GetScaledValue(447));
            this.btnCalcStiffness.Name = "btnCalcStiffness";
            this.btnCalcStiffness.Size = new Size(ControlHelper.GetScaledValue(111), ControlHelper.GetScaledValue(25));
            this.btnCalcStiffness.TabIndex = 12;
            this.btnCalcStiffness.Text = "Calc stiffness...";
            this.btnCalcStiffness.UseVisualStyleBackColor = true;
            this.btnCalcStiffness.Click += new System.EventHandler(this.btnCalcStiffness_Click);
            // 
            // lblKv
            // 
            this.lblKv.Adjustment = TextAdjustment.Left;
            this.lblKv.Location = new Point(ControlHelper.GetScaledValue(531), ControlHelper.GetScaledValue(514));
            this.lblKv.Name = "lblKv";
            this.lblKv.ShowToolTip = false;
            this.lblKv.Size = new Size(ControlHelper.GetScaledValue(467), ControlHelper.GetScaledValue(21));
            this.lblKv.String = "Dynamic factor, K|3v|1 will be calculated for each ice load bins";
            this.lblKv.TabIndex = 85;
            this.lblKv.TabStop = false;
            this.lblKv.Tooltip = "";
            // 
            // lblToolTipForbtnEstimate
            // 
            this.lblToolTipForbtnEstimate.Adjustment = TextAdjustment.Left;
            this.lblToolTipForbtnEstimate.Location = new Point(ControlHelper.GetScaledValue(10), ControlHelper.GetScaledValue(278));
            this.lblToolTipForbtnEstimate.Name = "lblToolTipForbtnEstimate";
            this.lblToolTipForbtnEstimate.ShowToolTip = true;
            this.lblToolTipForbtnEstimate.Size = new Size(ControlHelper.GetScaledValue(354), ControlHelper.GetScaledValue(20));
            this.lblToolTipForbtnEstimate.String = "Estimate max. ice torque and ice load cycles:                    ";
            this.lblToolTipForbtnEstimate.TabIndex = 86;
            this.lblToolTipForbtnEstimate.TabStop = false;
            this.lblToolTipForbtnEstimate.Tooltip = "";
            // 
            // chkIceBreaker
            // 
            this.chkIceBreaker.AutoSize = true;
            this.chkIceBreaker.DataBindings.Add(new Binding("CheckState", this.iceClassDataBindingSource, "IsIceBreaker", true));
            this.chkIceBreaker.DataBindings.Add(new Binding("Checked", this.iceClassDataBindingSource, "IsIceBreaker", true));
            this.chkIceBreaker.Location = new Point(ControlHelper.GetScaledValue(390), ControlHelper.GetScaledValue(24));
            this.chkIceBreaker.Name = "chkIceBreaker";
            this.chkIceBreaker.Size = new Size(ControlHelper.GetScaledValue(115), ControlHelper.GetScaledValue(21));
            this.chkIceBreaker.TabIndex = 1;
            this.chkIceBreaker.Text = "Is ice breaker";
            this.chkIceBreaker.UseVisualStyleBackColor = true;
            this.chkIceBreaker.CheckedChanged += new System.EventHandler(this.chkIceBreaker_CheckedChanged);
            // 
            // lblBveff
            // 
            this.lblBveff.Adjustment = TextAdjustment.Left;
            this.lblBveff.Location = new Point(ControlHelper.GetScaledValue(9), ControlHelper.GetScaledValue(516));
            this.lblBveff.Name = "lblBveff";
            this.lblBveff.ShowToolTip = false;
            this.lblBveff.Size = new Size(ControlHelper.GetScaledValue(195), ControlHelper.GetScaledValue(20));
            this.lblBveff.String = "b|3v,eff|1 at K|3Aopt|1 in % of b:";
            this.lblBveff.TabIndex = 101;
            this.lblBveff.TabStop = false;
            this.lblBveff.Tooltip = "";
            // 
            // txtBveffOpt
            // 
            this.txtBveffOpt.Decimals = 2;
            this.txtBveffOpt.EditWidth = ControlHelper.GetScaledValue(80);
            this.txtBveffOpt.Font = new Font("Verdana", 8.25F);
            this.txtBveffOpt.ForceNumeric = true;
            this.txtBveffOpt.ForeColor = Color.Black;
            this.txtBveffOpt.FormatType = "";
            this.txtBveffOpt.Location = new Point(ControlHelper.GetScaledValue(390), ControlHelper.GetScaledValue(515));
            this.txtBveffOpt.LockNumericInput = false;
            this.txtBveffOpt.Maximum = 1000000000D;
            this.txtBveffOpt.Minimum = 0D;
            this.txtBveffOpt.Name = "txtBveffOpt";
            this.txtBveffOpt.Physical = "";
            this.txtBveffOpt.RangeCheck = false;
            this.txtBveffOpt.RangeCheckWarningText = null;
            this.txtBveffOpt.ReadOnly = false;
            this.txtBveffOpt.ScientificFormat = false;
            this.txtBveffOpt.ShowToolTip = false;
            this.txtBveffOpt.ShowUnit = true;
            this.txtBveffOpt.Size = new Size(ControlHelper.GetScaledValue(103), ControlHelper.GetScaledValue(24));
            this.txtBveffOpt.StorageUnit = "";
            this.txtBveffOpt.TabIndex = 8;
            this.txtBveffOpt.Unit = "%";
            this.txtBveffOpt.UnitAlignment = UnitAlignment.Right;
            this.txtBveffOpt.UnitOffset = 5;
            this.txtBveffOpt.Value = 0D;
            this.txtBveffOpt.ValueDouble = 0D;
            this.txtBveffOpt.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtBveffOpt_ValueChanged);
            // 
            // ucIceExtension
            // 
            this.AutoScroll = true;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.txtBveffOpt);
            this.Controls.Add(this.lblBveff);
            this.Controls.Add(this.chkIceBreaker);
            this.Controls.Add(this.lblKv);
            this.Controls.Add(this.btnCalcStiffness);
            this.Controls.Add(this.zalrelioLabel9);
            this.Controls.Add(this.lbMeanMeshStiffness);
            this.Controls.Add(this.lbMaxStiffness);
            this.Controls.Add(this.txtMeanMeshStiffness);
            this.Controls.Add(this.txtNumberLoadBins);
            this.Controls.Add(this.txtMaxStiffness);
            this.Controls.Add(this.lblShrinkFit);
            this.Controls.Add(this.txtWShrinkageStressPrestress);
            this.Controls.Add(this.lblHoopStress);
            this.Controls.Add(this.txtPShrinkageStressPrestress);
            this.Controls.Add(this.lblLoadDescription);
            this.Controls.Add(this.cboWLoadDescription);
            this.Controls.Add(this.btnSpecifyPinionY_M);
            this.Controls.Add(this.btnSpecifyWheelY_M);
            this.Controls.Add(this.lblYM);
            this.Controls.Add(this.cboPLoadDescription);
            this.Controls.Add(this.txtWMeanStressInfluenceFactor);
            this.Controls.Add(this.txtPMeanStressInfluenceFactor);
            this.Controls.Add(this.lbDynamicFactor);
            this.Controls.Add(this.lbKvMethod);
            this.Controls.Add(this.btnCalcDynamic);
            this.Controls.Add(this.txtDynamicFactor);
            this.Controls.Add(this.cboKvMethod);
            this.Controls.Add(this.lbLoadSharingFactor);
            this.Controls.Add(this.txtLoadSharingFactor);
            this.Controls.Add(this.btnShowWeibullTorquePic);
            this.Controls.Add(this.cmboLoadCaseNoForBulkTemp);
            this.Controls.Add(this.zalrelioLabel5);
            this.Controls.Add(this.lblOilTempIce);
            this.Controls.Add(this.txtOilTempIce);
            this.Controls.Add(this.zalrelioLabel10);
            this.Controls.Add(this.txtTicemax);
            this.Controls.Add(this.btnEstimateIceTorque);
            this.Controls.Add(this.txtPeakTorque);
            this.Controls.Add(this.lblIceClass);
            this.Controls.Add(this.cmboIceClass);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.grbBollardCondition);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblToolTipForbtnEstimate);
            this.Name = "ucIceExtension";
            this.Size = new Size(ControlHelper.GetScaledValue(1310), ControlHelper.GetScaledValue(700));
            ((System.ComponentModel.ISupportInitialize)(this.iceClassDataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grbBollardCondition.ResumeLayout(false);
            this.grbBollardCondition.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.commonClassNoteDataBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TextBoxNumeric txtTorqueOnPinion;
        private TextBoxNumeric txtPinionSpeedIce;
        private NMCPLabel lblIceClass;
        private ComboBox cmboIceClass;
        private TextBoxNumeric txtNiceWheel;
        private NMCPLabel zalrelioLabel19;
        private NMCPLabel zalrelioLabel8;
        private NMCPLabel zalrelioLabel9;
        private BindingSource iceClassDataBindingSource;
        private NMCPLabel zalrelioLabel11;
        private NMCPLabel zalrelioLabel12;
        private NMCPLabel zalrelioLabel13;
        private TextBoxNumeric txtPeakTorque;
        private TextBoxNumeric txtNumberLoadBins;
        private TextBoxNumeric txtKHbetaMcr;
        private TextBoxNumeric txtKAopt;
        private TextBoxNumeric txtKHbetaMaxIce;
        private TextBoxNumeric txtKHbetaKaOpt;
        private TextBoxNumeric txtPower;
        private Button btnEstimateIceTorque;
        private NMCPLabel zalrelioLabel1;
        private NMCPLabel zalrelioLabel30;
        private NMCPLabel zalrelioLabel3;
        private NMCPLabel zalrelioLabel4;
        private TextBoxNumeric txtNicePinion;
        private PictureBox pictureBox1;
        private TextBoxNumeric txtTicemax;
        private NMCPLabel zalrelioLabel10;
        private GroupBox grbBollardCondition;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btnShowBollardTorquePic;
        private Button btnShowWeibullCyclesPic;
        private NMCPLabel lblOilTempIce;
        private TextBoxNumeric txtOilTempIce;
        private NMCPLabel zalrelioLabel5;
        private ComboBox cmboLoadCaseNoForBulkTemp;
        private Button btnShowWeibullTorquePic;
        private NMCPLabel lbLoadSharingFactor;
        private TextBoxNumeric txtLoadSharingFactor;
        private NMCPLabel lbDynamicFactor;
        private NMCPLabel lbKvMethod;
        private Button btnCalcDynamic;
        private TextBoxNumeric txtDynamicFactor;
        private EnumComboBox cboKvMethod;
        private NMCPLabel lblLoadDescription;
        private EnumComboBox cboWLoadDescription;
        private Button btnSpecifyPinionY_M;
        private Button btnSpecifyWheelY_M;
        private NMCPLabel lblYM;
        private EnumComboBox cboPLoadDescription;
        private TextBoxNumeric txtWMeanStressInfluenceFactor;
        private TextBoxNumeric txtPMeanStressInfluenceFactor;
        private CheckBox chkManualInputPinionTorque;
        private NMCPLabel lblShrinkFit;
        private TextBoxNumeric txtWShrinkageStressPrestress;
        private NMCPLabel lblHoopStress;
        private TextBoxNumeric txtPShrinkageStressPrestress;
        private NMCPLabel lbMeanMeshStiffness;
        private NMCPLabel lbMaxStiffness;
        private TextBoxNumeric txtMeanMeshStiffness;
        private TextBoxNumeric txtMaxStiffness;
        private Button btnCalcStiffness;
        private BindingSource commonClassNoteDataBindingSource;
        private NMCPLabel lblKv;
        private NMCPLabel lblToolTipForbtnEstimate;
        private CheckBox chkIceBreaker;
        private CheckBox chkDirectInputKfBeta;
        private NMCPLabel lblKFBeta;
        private TextBoxNumeric txtKFbetaMax;
        private TextBoxNumeric txtKFbetaKaOpt;
        private TextBoxNumeric txtKFbetaMcr;
        private NMCPLabel lblBveff;
        private TextBoxNumeric txtBveffOpt;
    }
}
