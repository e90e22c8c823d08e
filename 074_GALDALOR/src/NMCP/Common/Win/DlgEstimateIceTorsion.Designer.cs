using GALDALOR.NMCP.Common.Win.Properties;

namespace GALDALOR.NMCP.Common.Win
{
    partial class DlgEstimateIceTorsion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            SuperToolTipInfoWrapper superTooltipInfoWrapper1 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo1 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper2 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo2 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper3 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo3 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper4 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo4 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper5 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo5 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper6 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo6 = new SuperToolTipInfo();
            SuperToolTipInfoWrapper superTooltipInfoWrapper7 = new SuperToolTipInfoWrapper();
            SuperToolTipInfo superTooltipInfo7 = new SuperToolTipInfo();
            this.txtGearRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.iceCommonDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblRatio = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtLoadCyclesPinion = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblLoadCyclesPinion = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtReferenceSpeed = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblReferenceSpeed = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPropellerSpeed = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtSpeedRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblSpeedRatio = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblPropSpeed = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.chkPithRatio = new System.Windows.Forms.CheckBox();
            this.chkHubratio = new System.Windows.Forms.CheckBox();
            this.txtTaverage = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtTmin = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtTpeak = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBoth = new System.Windows.Forms.Button();
            this.btnTorque = new System.Windows.Forms.Button();
            this.btnLoadCycles = new System.Windows.Forms.Button();
            this.txtTamax = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtTmax = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtLoadCycles = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblLoadCycles = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTaverage = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTmin = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTPeak = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTamax = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel9 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel8 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtInertiaRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblInertiaRatio = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTmax = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.txtHubRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel5 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtDepthCentreline = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPitchRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtHubDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtNoOfBlades = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPropellerDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPitch = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel18 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblNoOfBlades = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblPitch = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cmboPropPitch = new System.Windows.Forms.ComboBox();
            this.cmboPropellerApplication = new System.Windows.Forms.ComboBox();
            this.lblPropellerType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cmboPropellerLoacation = new System.Windows.Forms.ComboBox();
            this.lblPropellerLoacation = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cmboPropellerType = new System.Windows.Forms.ComboBox();
            this.nmcpLabel14 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblPropellerApplication = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblForNice = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.superToolTip1 = new SuperToolTip(this.components);
            this.chkDirectlyCoupled = new System.Windows.Forms.CheckBox();
            this.nmcpLblQvib = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtQvib = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.panelModification = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.iceCommonDataBindingSource)).BeginInit();
            this.panelModification.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtGearRatio
            // 
            this.txtGearRatio.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "GearRatio", true));
            this.txtGearRatio.Decimals = 3;
            this.txtGearRatio.EditWidth = 64;
            this.txtGearRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtGearRatio.ForceNumeric = true;
            this.txtGearRatio.ForeColor = System.Drawing.Color.Black;
            this.txtGearRatio.FormatType = "";
            this.txtGearRatio.Location = new System.Drawing.Point(420, 78);
            this.txtGearRatio.LockNumericInput = false;
            this.txtGearRatio.Maximum = ((long)(0));
            this.txtGearRatio.Minimum = ((long)(0));
            this.txtGearRatio.Name = "txtGearRatio";
            this.txtGearRatio.Physical = "";
            this.txtGearRatio.RangeCheck = false;
            this.txtGearRatio.RangeCheckWarningText = null;
            this.txtGearRatio.ReadOnly = true;
            this.txtGearRatio.ScientificFormat = false;
            this.txtGearRatio.ShowToolTip = false;
            this.txtGearRatio.ShowUnit = true;
            this.txtGearRatio.Size = new System.Drawing.Size(118, 21);
            this.txtGearRatio.StorageUnit = "";
            this.txtGearRatio.TabIndex = 60;
            this.txtGearRatio.TabStop = false;
            this.txtGearRatio.Unit = "-";
            this.txtGearRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtGearRatio.UnitOffset = 5;
            this.txtGearRatio.Value = 0D;
            this.txtGearRatio.ValueDouble = 0D;
            this.txtGearRatio.Visible = false;
            // 
            // iceCommonDataBindingSource
            // 
            this.iceCommonDataBindingSource.DataSource = typeof(GALDALOR.NMCP.Common.Core.IceCommonData);
            // 
            // lblRatio
            // 
            this.lblRatio.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblRatio.Location = new System.Drawing.Point(3, 73);
            this.lblRatio.Name = "lblRatio";
            this.lblRatio.ShowToolTip = false;
            this.lblRatio.Size = new System.Drawing.Size(278, 20);
            this.lblRatio.String = "Gear ratio considered mesh u=z|32|1/z|31|1:";
            this.lblRatio.TabIndex = 61;
            this.lblRatio.TabStop = false;
            this.lblRatio.Tooltip = "";
            this.lblRatio.Visible = false;
            // 
            // txtLoadCyclesPinion
            // 
            this.txtLoadCyclesPinion.Decimals = 3;
            this.txtLoadCyclesPinion.EditWidth = 84;
            this.txtLoadCyclesPinion.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtLoadCyclesPinion.ForceNumeric = true;
            this.txtLoadCyclesPinion.ForeColor = System.Drawing.Color.Black;
            this.txtLoadCyclesPinion.FormatType = "";
            this.txtLoadCyclesPinion.Location = new System.Drawing.Point(543, 98);
            this.txtLoadCyclesPinion.LockNumericInput = false;
            this.txtLoadCyclesPinion.Maximum = ((long)(0));
            this.txtLoadCyclesPinion.Minimum = ((long)(0));
            this.txtLoadCyclesPinion.Name = "txtLoadCyclesPinion";
            this.txtLoadCyclesPinion.Physical = "";
            this.txtLoadCyclesPinion.RangeCheck = false;
            this.txtLoadCyclesPinion.RangeCheckWarningText = null;
            this.txtLoadCyclesPinion.ReadOnly = true;
            this.txtLoadCyclesPinion.ScientificFormat = true;
            this.txtLoadCyclesPinion.ShowToolTip = false;
            this.txtLoadCyclesPinion.ShowUnit = true;
            this.txtLoadCyclesPinion.Size = new System.Drawing.Size(118, 21);
            this.txtLoadCyclesPinion.StorageUnit = "";
            this.txtLoadCyclesPinion.TabIndex = 59;
            this.txtLoadCyclesPinion.Unit = "-";
            this.txtLoadCyclesPinion.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtLoadCyclesPinion.UnitOffset = 5;
            this.txtLoadCyclesPinion.Value = 0D;
            this.txtLoadCyclesPinion.ValueDouble = 0D;
            this.txtLoadCyclesPinion.Visible = false;
            // 
            // lblLoadCyclesPinion
            // 
            this.lblLoadCyclesPinion.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblLoadCyclesPinion.Location = new System.Drawing.Point(381, 99);
            this.lblLoadCyclesPinion.Name = "lblLoadCyclesPinion";
            this.lblLoadCyclesPinion.ShowToolTip = false;
            this.lblLoadCyclesPinion.Size = new System.Drawing.Size(176, 20);
            this.lblLoadCyclesPinion.String = "N|3ice_Pinion|1= u|3total|1 * N|3ice|1:";
            superTooltipInfo1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo1.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo1.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo1.BodyImage = GALDALOR.NMCP.Common.Win.Properties.Resources.NiceSuperToolTip;
            superTooltipInfo1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo1.HeaderText = "Total number of ice loads on propeller blade for the ship’s service life";
            superTooltipInfo1.ShowHeader = true;
            superTooltipInfo1.ShowHeaderSeparator = true;
            superTooltipInfoWrapper1.SuperToolTipInfo = superTooltipInfo1;
            superTooltipInfoWrapper1.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.lblLoadCyclesPinion, superTooltipInfoWrapper1);
            this.lblLoadCyclesPinion.TabIndex = 58;
            this.lblLoadCyclesPinion.TabStop = false;
            this.lblLoadCyclesPinion.Tooltip = "";
            this.lblLoadCyclesPinion.Visible = false;
            this.lblLoadCyclesPinion.MouseEnter += new System.EventHandler(this.lblLoadCyclesPinion_MouseEnter);
            this.lblLoadCyclesPinion.MouseLeave += new System.EventHandler(this.lblLoadCyclesPinion_MouseLeave);
            // 
            // txtReferenceSpeed
            // 
            this.txtReferenceSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "ReferenceSpeedBollardCondition", true));
            this.txtReferenceSpeed.Decimals = 2;
            this.txtReferenceSpeed.EditWidth = 64;
            this.txtReferenceSpeed.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtReferenceSpeed.ForceNumeric = true;
            this.txtReferenceSpeed.ForeColor = System.Drawing.Color.Black;
            this.txtReferenceSpeed.FormatType = "";
            this.txtReferenceSpeed.Location = new System.Drawing.Point(420, 28);
            this.txtReferenceSpeed.LockNumericInput = false;
            this.txtReferenceSpeed.Maximum = ((long)(1000000000));
            this.txtReferenceSpeed.Minimum = ((long)(0));
            this.txtReferenceSpeed.Name = "txtReferenceSpeed";
            this.txtReferenceSpeed.Physical = "";
            this.txtReferenceSpeed.RangeCheck = false;
            this.txtReferenceSpeed.RangeCheckWarningText = null;
            this.txtReferenceSpeed.ReadOnly = true;
            this.txtReferenceSpeed.ScientificFormat = false;
            this.txtReferenceSpeed.ShowToolTip = false;
            this.txtReferenceSpeed.ShowUnit = true;
            this.txtReferenceSpeed.Size = new System.Drawing.Size(98, 21);
            this.txtReferenceSpeed.StorageUnit = "";
            this.txtReferenceSpeed.TabIndex = 15;
            this.txtReferenceSpeed.TabStop = false;
            this.txtReferenceSpeed.Unit = "rpm";
            this.txtReferenceSpeed.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtReferenceSpeed.UnitOffset = 5;
            this.txtReferenceSpeed.Value = 0D;
            this.txtReferenceSpeed.ValueDouble = 0D;
            // 
            // lblReferenceSpeed
            // 
            this.lblReferenceSpeed.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblReferenceSpeed.Location = new System.Drawing.Point(3, 29);
            this.lblReferenceSpeed.Name = "lblReferenceSpeed";
            this.lblReferenceSpeed.ShowToolTip = false;
            this.lblReferenceSpeed.Size = new System.Drawing.Size(278, 20);
            this.lblReferenceSpeed.String = "Shaft rotational speed (bollard condition):";
            this.lblReferenceSpeed.TabIndex = 57;
            this.lblReferenceSpeed.TabStop = false;
            this.lblReferenceSpeed.Tooltip = "";
            // 
            // txtPropellerSpeed
            // 
            this.txtPropellerSpeed.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "PropSpeedBollardConditon", true));
            this.txtPropellerSpeed.Decimals = 2;
            this.txtPropellerSpeed.EditWidth = 64;
            this.txtPropellerSpeed.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPropellerSpeed.ForceNumeric = true;
            this.txtPropellerSpeed.ForeColor = System.Drawing.Color.Maroon;
            this.txtPropellerSpeed.FormatType = "";
            this.txtPropellerSpeed.Location = new System.Drawing.Point(420, 3);
            this.txtPropellerSpeed.LockNumericInput = false;
            this.txtPropellerSpeed.Maximum = ((long)(1000000000));
            this.txtPropellerSpeed.Minimum = ((long)(0));
            this.txtPropellerSpeed.Name = "txtPropellerSpeed";
            this.txtPropellerSpeed.Physical = "";
            this.txtPropellerSpeed.RangeCheck = false;
            this.txtPropellerSpeed.RangeCheckWarningText = null;
            this.txtPropellerSpeed.ReadOnly = false;
            this.txtPropellerSpeed.ScientificFormat = false;
            this.txtPropellerSpeed.ShowToolTip = false;
            this.txtPropellerSpeed.ShowUnit = true;
            this.txtPropellerSpeed.Size = new System.Drawing.Size(99, 21);
            this.txtPropellerSpeed.StorageUnit = "";
            this.txtPropellerSpeed.TabIndex = 14;
            this.txtPropellerSpeed.Unit = "rpm";
            this.txtPropellerSpeed.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPropellerSpeed.UnitOffset = 5;
            this.txtPropellerSpeed.Value = 0D;
            this.txtPropellerSpeed.ValueDouble = 0D;
            this.txtPropellerSpeed.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPropellerSpeed_ValueChanged);
            // 
            // txtSpeedRatio
            // 
            this.txtSpeedRatio.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "SpeedRatio", true));
            this.txtSpeedRatio.Decimals = 3;
            this.txtSpeedRatio.EditWidth = 64;
            this.txtSpeedRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSpeedRatio.ForceNumeric = true;
            this.txtSpeedRatio.ForeColor = System.Drawing.Color.Black;
            this.txtSpeedRatio.FormatType = "";
            this.txtSpeedRatio.Location = new System.Drawing.Point(420, 51);
            this.txtSpeedRatio.LockNumericInput = false;
            this.txtSpeedRatio.Maximum = ((long)(1000000000));
            this.txtSpeedRatio.Minimum = ((long)(0));
            this.txtSpeedRatio.Name = "txtSpeedRatio";
            this.txtSpeedRatio.Physical = "";
            this.txtSpeedRatio.RangeCheck = false;
            this.txtSpeedRatio.RangeCheckWarningText = null;
            this.txtSpeedRatio.ReadOnly = true;
            this.txtSpeedRatio.ScientificFormat = false;
            this.txtSpeedRatio.ShowToolTip = false;
            this.txtSpeedRatio.ShowUnit = true;
            this.txtSpeedRatio.Size = new System.Drawing.Size(87, 21);
            this.txtSpeedRatio.StorageUnit = "";
            this.txtSpeedRatio.TabIndex = 16;
            this.txtSpeedRatio.TabStop = false;
            this.txtSpeedRatio.Unit = "-";
            this.txtSpeedRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtSpeedRatio.UnitOffset = 5;
            this.txtSpeedRatio.Value = 0D;
            this.txtSpeedRatio.ValueDouble = 0D;
            // 
            // lblSpeedRatio
            // 
            this.lblSpeedRatio.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblSpeedRatio.Location = new System.Drawing.Point(3, 52);
            this.lblSpeedRatio.Name = "lblSpeedRatio";
            this.lblSpeedRatio.ShowToolTip = false;
            this.lblSpeedRatio.Size = new System.Drawing.Size(400, 20);
            this.lblSpeedRatio.String = "Speed ratio u=shaft speed / propeller speed:";
            this.lblSpeedRatio.TabIndex = 54;
            this.lblSpeedRatio.TabStop = false;
            this.lblSpeedRatio.Tooltip = "";
            // 
            // lblPropSpeed
            // 
            this.lblPropSpeed.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblPropSpeed.Location = new System.Drawing.Point(3, 4);
            this.lblPropSpeed.Name = "lblPropSpeed";
            this.lblPropSpeed.ShowToolTip = false;
            this.lblPropSpeed.Size = new System.Drawing.Size(290, 20);
            this.lblPropSpeed.String = "Propeller rotational speed (bollard condition):";
            this.lblPropSpeed.TabIndex = 53;
            this.lblPropSpeed.TabStop = false;
            this.lblPropSpeed.Tooltip = "";
            // 
            // chkPithRatio
            // 
            this.chkPithRatio.AutoSize = true;
            this.chkPithRatio.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iceCommonDataBindingSource, "IsManualInputPitchRatio", true));
            this.chkPithRatio.Location = new System.Drawing.Point(618, 120);
            this.chkPithRatio.Name = "chkPithRatio";
            this.chkPithRatio.Size = new System.Drawing.Size(87, 17);
            this.chkPithRatio.TabIndex = 11;
            this.chkPithRatio.Text = "Manual input";
            this.chkPithRatio.UseVisualStyleBackColor = true;
            this.chkPithRatio.CheckedChanged += new System.EventHandler(this.chkPithRatio_CheckedChanged);
            // 
            // chkHubratio
            // 
            this.chkHubratio.AutoSize = true;
            this.chkHubratio.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iceCommonDataBindingSource, "IsManualInputHubRatio", true));
            this.chkHubratio.Location = new System.Drawing.Point(618, 67);
            this.chkHubratio.Name = "chkHubratio";
            this.chkHubratio.Size = new System.Drawing.Size(87, 17);
            this.chkHubratio.TabIndex = 8;
            this.chkHubratio.Text = "Manual input";
            this.chkHubratio.UseVisualStyleBackColor = true;
            this.chkHubratio.CheckedChanged += new System.EventHandler(this.chkHubratio_CheckedChanged);
            // 
            // txtTaverage
            // 
            this.txtTaverage.Decimals = 2;
            this.txtTaverage.EditWidth = 84;
            this.txtTaverage.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTaverage.ForceNumeric = true;
            this.txtTaverage.ForeColor = System.Drawing.Color.Black;
            this.txtTaverage.FormatType = "";
            this.txtTaverage.Location = new System.Drawing.Point(543, 152);
            this.txtTaverage.LockNumericInput = false;
            this.txtTaverage.Maximum = ((long)(0));
            this.txtTaverage.Minimum = ((long)(0));
            this.txtTaverage.Name = "txtTaverage";
            this.txtTaverage.Physical = "";
            this.txtTaverage.RangeCheck = false;
            this.txtTaverage.RangeCheckWarningText = null;
            this.txtTaverage.ReadOnly = true;
            this.txtTaverage.ScientificFormat = false;
            this.txtTaverage.ShowToolTip = false;
            this.txtTaverage.ShowUnit = true;
            this.txtTaverage.Size = new System.Drawing.Size(118, 21);
            this.txtTaverage.StorageUnit = "";
            this.txtTaverage.TabIndex = 52;
            this.txtTaverage.Unit = "kNm";
            this.txtTaverage.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTaverage.UnitOffset = 5;
            this.txtTaverage.Value = 0D;
            this.txtTaverage.ValueDouble = 0D;
            // 
            // txtTmin
            // 
            this.txtTmin.Decimals = 2;
            this.txtTmin.EditWidth = 84;
            this.txtTmin.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTmin.ForceNumeric = true;
            this.txtTmin.ForeColor = System.Drawing.Color.Black;
            this.txtTmin.FormatType = "";
            this.txtTmin.Location = new System.Drawing.Point(543, 125);
            this.txtTmin.LockNumericInput = false;
            this.txtTmin.Maximum = ((long)(0));
            this.txtTmin.Minimum = ((long)(0));
            this.txtTmin.Name = "txtTmin";
            this.txtTmin.Physical = "";
            this.txtTmin.RangeCheck = false;
            this.txtTmin.RangeCheckWarningText = null;
            this.txtTmin.ReadOnly = true;
            this.txtTmin.ScientificFormat = false;
            this.txtTmin.ShowToolTip = false;
            this.txtTmin.ShowUnit = true;
            this.txtTmin.Size = new System.Drawing.Size(118, 21);
            this.txtTmin.StorageUnit = "";
            this.txtTmin.TabIndex = 51;
            this.txtTmin.Unit = "kNm";
            this.txtTmin.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTmin.UnitOffset = 5;
            this.txtTmin.Value = 0D;
            this.txtTmin.ValueDouble = 0D;
            // 
            // txtTpeak
            // 
            this.txtTpeak.Decimals = 2;
            this.txtTpeak.EditWidth = 84;
            this.txtTpeak.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTpeak.ForceNumeric = true;
            this.txtTpeak.ForeColor = System.Drawing.Color.Black;
            this.txtTpeak.FormatType = "";
            this.txtTpeak.Location = new System.Drawing.Point(259, 176);
            this.txtTpeak.LockNumericInput = false;
            this.txtTpeak.Maximum = ((long)(0));
            this.txtTpeak.Minimum = ((long)(0));
            this.txtTpeak.Name = "txtTpeak";
            this.txtTpeak.Physical = "";
            this.txtTpeak.RangeCheck = false;
            this.txtTpeak.RangeCheckWarningText = null;
            this.txtTpeak.ReadOnly = true;
            this.txtTpeak.ScientificFormat = false;
            this.txtTpeak.ShowToolTip = false;
            this.txtTpeak.ShowUnit = true;
            this.txtTpeak.Size = new System.Drawing.Size(118, 21);
            this.txtTpeak.StorageUnit = "";
            superTooltipInfo2.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo2.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo2.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo2.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo2.BodyText = DlgEstimateIceTorsion.infroBranchedSystem;
            superTooltipInfo2.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo2.HeaderText = "This simplified estimation method for ice torque on shaft line with the following" +
    " limitations:";
            superTooltipInfo2.ShowHeader = true;
            superTooltipInfo2.ShowHeaderSeparator = true;
            superTooltipInfoWrapper2.SuperToolTipInfo = superTooltipInfo2;
            superTooltipInfoWrapper2.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.txtTpeak, superTooltipInfoWrapper2);
            this.txtTpeak.TabIndex = 50;
            this.txtTpeak.Unit = "kNm";
            this.txtTpeak.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTpeak.UnitOffset = 5;
            this.txtTpeak.Value = 0D;
            this.txtTpeak.ValueDouble = 0D;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(626, 212);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBoth
            // 
            this.btnBoth.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnBoth.Location = new System.Drawing.Point(532, 212);
            this.btnBoth.Name = "btnBoth";
            this.btnBoth.Size = new System.Drawing.Size(88, 23);
            this.btnBoth.TabIndex = 20;
            this.btnBoth.Text = "Apply both";
            this.btnBoth.UseVisualStyleBackColor = true;
            this.btnBoth.Click += new System.EventHandler(this.btnBoth_Click);
            // 
            // btnTorque
            // 
            this.btnTorque.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnTorque.Location = new System.Drawing.Point(421, 212);
            this.btnTorque.Name = "btnTorque";
            this.btnTorque.Size = new System.Drawing.Size(105, 23);
            this.btnTorque.TabIndex = 19;
            this.btnTorque.Text = "Apply Torque";
            this.btnTorque.UseVisualStyleBackColor = true;
            this.btnTorque.Click += new System.EventHandler(this.btnTorque_Click);
            // 
            // btnLoadCycles
            // 
            this.btnLoadCycles.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnLoadCycles.Location = new System.Drawing.Point(289, 212);
            this.btnLoadCycles.Name = "btnLoadCycles";
            this.btnLoadCycles.Size = new System.Drawing.Size(129, 23);
            this.btnLoadCycles.TabIndex = 18;
            this.btnLoadCycles.Text = "Apply load cycles";
            this.btnLoadCycles.UseVisualStyleBackColor = true;
            this.btnLoadCycles.Click += new System.EventHandler(this.btnLoadCycles_Click);
            // 
            // txtTamax
            // 
            this.txtTamax.Decimals = 2;
            this.txtTamax.EditWidth = 84;
            this.txtTamax.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTamax.ForceNumeric = true;
            this.txtTamax.ForeColor = System.Drawing.Color.Black;
            this.txtTamax.FormatType = "";
            this.txtTamax.Location = new System.Drawing.Point(259, 150);
            this.txtTamax.LockNumericInput = false;
            this.txtTamax.Maximum = ((long)(0));
            this.txtTamax.Minimum = ((long)(0));
            this.txtTamax.Name = "txtTamax";
            this.txtTamax.Physical = "";
            this.txtTamax.RangeCheck = false;
            this.txtTamax.RangeCheckWarningText = null;
            this.txtTamax.ReadOnly = true;
            this.txtTamax.ScientificFormat = false;
            this.txtTamax.ShowToolTip = false;
            this.txtTamax.ShowUnit = true;
            this.txtTamax.Size = new System.Drawing.Size(118, 21);
            this.txtTamax.StorageUnit = "";
            superTooltipInfo3.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo3.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo3.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo3.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo3.BodyText = DlgEstimateIceTorsion.infroBranchedSystem;
            superTooltipInfo3.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo3.HeaderText = "This simplified estimation method for ice torque on shaft line with the following" +
    " limitations:";
            superTooltipInfo3.ShowHeader = true;
            superTooltipInfo3.ShowHeaderSeparator = true;
            superTooltipInfoWrapper3.SuperToolTipInfo = superTooltipInfo3;
            superTooltipInfoWrapper3.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.txtTamax, superTooltipInfoWrapper3);
            this.txtTamax.TabIndex = 45;
            this.txtTamax.Unit = "kNm";
            this.txtTamax.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTamax.UnitOffset = 5;
            this.txtTamax.Value = 0D;
            this.txtTamax.ValueDouble = 0D;
            // 
            // txtTmax
            // 
            this.txtTmax.Decimals = 2;
            this.txtTmax.EditWidth = 84;
            this.txtTmax.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTmax.ForceNumeric = true;
            this.txtTmax.ForeColor = System.Drawing.Color.Black;
            this.txtTmax.FormatType = "";
            this.txtTmax.Location = new System.Drawing.Point(259, 125);
            this.txtTmax.LockNumericInput = false;
            this.txtTmax.Maximum = ((long)(0));
            this.txtTmax.Minimum = ((long)(0));
            this.txtTmax.Name = "txtTmax";
            this.txtTmax.Physical = "";
            this.txtTmax.RangeCheck = false;
            this.txtTmax.RangeCheckWarningText = null;
            this.txtTmax.ReadOnly = true;
            this.txtTmax.ScientificFormat = false;
            this.txtTmax.ShowToolTip = false;
            this.txtTmax.ShowUnit = true;
            this.txtTmax.Size = new System.Drawing.Size(118, 21);
            this.txtTmax.StorageUnit = "";
            this.txtTmax.TabIndex = 44;
            this.txtTmax.Unit = "kNm";
            this.txtTmax.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTmax.UnitOffset = 5;
            this.txtTmax.Value = 0D;
            this.txtTmax.ValueDouble = 0D;
            // 
            // txtLoadCycles
            // 
            this.txtLoadCycles.Decimals = 3;
            this.txtLoadCycles.EditWidth = 84;
            this.txtLoadCycles.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtLoadCycles.ForceNumeric = true;
            this.txtLoadCycles.ForeColor = System.Drawing.Color.Black;
            this.txtLoadCycles.FormatType = "";
            this.txtLoadCycles.Location = new System.Drawing.Point(543, 177);
            this.txtLoadCycles.LockNumericInput = false;
            this.txtLoadCycles.Maximum = ((long)(0));
            this.txtLoadCycles.Minimum = ((long)(0));
            this.txtLoadCycles.Name = "txtLoadCycles";
            this.txtLoadCycles.Physical = "";
            this.txtLoadCycles.RangeCheck = false;
            this.txtLoadCycles.RangeCheckWarningText = null;
            this.txtLoadCycles.ReadOnly = true;
            this.txtLoadCycles.ScientificFormat = true;
            this.txtLoadCycles.ShowToolTip = false;
            this.txtLoadCycles.ShowUnit = true;
            this.txtLoadCycles.Size = new System.Drawing.Size(118, 21);
            this.txtLoadCycles.StorageUnit = "";
            this.txtLoadCycles.TabIndex = 43;
            this.txtLoadCycles.Unit = "-";
            this.txtLoadCycles.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtLoadCycles.UnitOffset = 5;
            this.txtLoadCycles.Value = 0D;
            this.txtLoadCycles.ValueDouble = 0D;
            // 
            // lblLoadCycles
            // 
            this.lblLoadCycles.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblLoadCycles.Location = new System.Drawing.Point(411, 178);
            this.lblLoadCycles.Name = "lblLoadCycles";
            this.lblLoadCycles.ShowToolTip = false;
            this.lblLoadCycles.Size = new System.Drawing.Size(142, 20);
            this.lblLoadCycles.String = "Load cycles Z*N|3ice|1:";
            superTooltipInfo4.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo4.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo4.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo4.BodyImage = GALDALOR.NMCP.Common.Win.Properties.Resources.NiceSuperToolTip;
            superTooltipInfo4.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo4.HeaderText = "Total number of ice loads on propeller blade for the ship’s service life";
            superTooltipInfo4.ShowHeader = true;
            superTooltipInfo4.ShowHeaderSeparator = true;
            superTooltipInfoWrapper4.SuperToolTipInfo = superTooltipInfo4;
            superTooltipInfoWrapper4.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.lblLoadCycles, superTooltipInfoWrapper4);
            this.lblLoadCycles.TabIndex = 42;
            this.lblLoadCycles.TabStop = false;
            this.lblLoadCycles.Tooltip = "";
            this.lblLoadCycles.MouseEnter += new System.EventHandler(this.lblLoadCycles_MouseEnter);
            this.lblLoadCycles.MouseLeave += new System.EventHandler(this.lblLoadCycles_MouseLeave);
            // 
            // lblTaverage
            // 
            this.lblTaverage.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblTaverage.Location = new System.Drawing.Point(410, 150);
            this.lblTaverage.Name = "lblTaverage";
            this.lblTaverage.ShowToolTip = false;
            this.lblTaverage.Size = new System.Drawing.Size(102, 20);
            this.lblTaverage.String = "Q|3average|1=Q|3b|1:";
            this.lblTaverage.TabIndex = 41;
            this.lblTaverage.TabStop = false;
            this.lblTaverage.Tooltip = "";
            // 
            // lblTmin
            // 
            this.lblTmin.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblTmin.Location = new System.Drawing.Point(410, 126);
            this.lblTmin.Name = "lblTmin";
            this.lblTmin.ShowToolTip = false;
            this.lblTmin.Size = new System.Drawing.Size(120, 20);
            this.lblTmin.String = "Q|3min|1=Q|3b|1-Q|3Amax|1:";
            this.lblTmin.TabIndex = 40;
            this.lblTmin.TabStop = false;
            this.lblTmin.Tooltip = "";
            // 
            // lblTPeak
            // 
            this.lblTPeak.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblTPeak.Location = new System.Drawing.Point(3, 177);
            this.lblTPeak.Name = "lblTPeak";
            this.lblTPeak.ShowToolTip = false;
            this.lblTPeak.Size = new System.Drawing.Size(162, 20);
            this.lblTPeak.String = "Q|3peak|1=Q|3b|1+Q|3Amax|1:";
            superTooltipInfo5.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo5.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo5.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo5.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo5.BodyText = DlgEstimateIceTorsion.infroBranchedSystem;
            superTooltipInfo5.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo5.HeaderText = "This simplified estimation method for ice torque on shaft line with the following" +
    " limitations:";
            superTooltipInfo5.ShowHeader = true;
            superTooltipInfo5.ShowHeaderSeparator = true;
            superTooltipInfoWrapper5.SuperToolTipInfo = superTooltipInfo5;
            superTooltipInfoWrapper5.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.lblTPeak, superTooltipInfoWrapper5);
            this.lblTPeak.TabIndex = 39;
            this.lblTPeak.TabStop = false;
            this.lblTPeak.Tooltip = "";
            // 
            // lblTamax
            // 
            this.lblTamax.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblTamax.Location = new System.Drawing.Point(3, 151);
            this.lblTamax.Name = "lblTamax";
            this.lblTamax.ShowToolTip = false;
            this.lblTamax.Size = new System.Drawing.Size(250, 20);
            this.lblTamax.String = "Q|3Amax|1=Q|3max|1*(I/I|3t|1)*(1/u|3total|1)+Qvib:";
            superTooltipInfo6.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo6.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo6.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo6.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo6.BodyText = DlgEstimateIceTorsion.infroBranchedSystem;
            superTooltipInfo6.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo6.HeaderText = "This simplified estimation method for ice torque on shaft line with the following" +
    " limitations:";
            superTooltipInfo6.ShowHeader = true;
            superTooltipInfo6.ShowHeaderSeparator = true;
            superTooltipInfoWrapper6.SuperToolTipInfo = superTooltipInfo6;
            superTooltipInfoWrapper6.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.lblTamax, superTooltipInfoWrapper6);
            this.lblTamax.TabIndex = 38;
            this.lblTamax.TabStop = false;
            this.lblTamax.Tooltip = "";
            this.lblTamax.MouseEnter += new System.EventHandler(this.lblTamax_MouseEnter);
            this.lblTamax.MouseLeave += new System.EventHandler(this.lblTamax_MouseLeave);
            // 
            // nmcpLabel9
            // 
            this.nmcpLabel9.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel9.Location = new System.Drawing.Point(12, 185);
            this.nmcpLabel9.Name = "nmcpLabel9";
            this.nmcpLabel9.ShowToolTip = false;
            this.nmcpLabel9.Size = new System.Drawing.Size(425, 20);
            this.nmcpLabel9.String = "I|3t|1 - equivalent mass moment of inertia of the whole propulsion system";
            this.nmcpLabel9.TabIndex = 37;
            this.nmcpLabel9.TabStop = false;
            this.nmcpLabel9.Tooltip = "";
            // 
            // nmcpLabel8
            // 
            this.nmcpLabel8.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel8.Location = new System.Drawing.Point(12, 167);
            this.nmcpLabel8.Name = "nmcpLabel8";
            this.nmcpLabel8.ShowToolTip = false;
            this.nmcpLabel8.Size = new System.Drawing.Size(425, 20);
            this.nmcpLabel8.String = "I - equivalent mass moment of inertia on engine side of component";
            this.nmcpLabel8.TabIndex = 36;
            this.nmcpLabel8.TabStop = false;
            this.nmcpLabel8.Tooltip = "";
            // 
            // txtInertiaRatio
            // 
            this.txtInertiaRatio.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "InertiaRatio", true));
            this.txtInertiaRatio.Decimals = 3;
            this.txtInertiaRatio.EditWidth = 64;
            this.txtInertiaRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtInertiaRatio.ForceNumeric = true;
            this.txtInertiaRatio.ForeColor = System.Drawing.Color.Black;
            this.txtInertiaRatio.FormatType = "";
            this.txtInertiaRatio.Location = new System.Drawing.Point(215, 143);
            this.txtInertiaRatio.LockNumericInput = false;
            this.txtInertiaRatio.Maximum = ((long)(1000000000));
            this.txtInertiaRatio.Minimum = ((long)(0));
            this.txtInertiaRatio.Name = "txtInertiaRatio";
            this.txtInertiaRatio.Physical = "";
            this.txtInertiaRatio.RangeCheck = false;
            this.txtInertiaRatio.RangeCheckWarningText = null;
            this.txtInertiaRatio.ReadOnly = false;
            this.txtInertiaRatio.ScientificFormat = false;
            this.txtInertiaRatio.ShowToolTip = false;
            this.txtInertiaRatio.ShowUnit = true;
            this.txtInertiaRatio.Size = new System.Drawing.Size(87, 21);
            this.txtInertiaRatio.StorageUnit = "";
            this.txtInertiaRatio.TabIndex = 5;
            this.txtInertiaRatio.Unit = "-";
            this.txtInertiaRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtInertiaRatio.UnitOffset = 5;
            this.txtInertiaRatio.Value = 0D;
            this.txtInertiaRatio.ValueDouble = 0D;
            this.txtInertiaRatio.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtInertiaRatio_ValueChanged);
            // 
            // lblInertiaRatio
            // 
            this.lblInertiaRatio.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblInertiaRatio.Location = new System.Drawing.Point(12, 141);
            this.lblInertiaRatio.Name = "lblInertiaRatio";
            this.lblInertiaRatio.ShowToolTip = false;
            this.lblInertiaRatio.Size = new System.Drawing.Size(273, 20);
            this.lblInertiaRatio.String = "Mass moment of inertia ratio I/I|3t|1:";
            this.lblInertiaRatio.TabIndex = 34;
            this.lblInertiaRatio.TabStop = false;
            this.lblInertiaRatio.Tooltip = "";
            // 
            // lblTmax
            // 
            this.lblTmax.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblTmax.Location = new System.Drawing.Point(3, 125);
            this.lblTmax.Name = "lblTmax";
            this.lblTmax.ShowToolTip = false;
            this.lblTmax.Size = new System.Drawing.Size(228, 20);
            this.lblTmax.String = "Max ice torque on propeller Q|3max|1:";
            superTooltipInfo7.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo7.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo7.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superTooltipInfo7.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo7.BodyImage = GALDALOR.NMCP.Common.Win.Properties.Resources.IceTorqueOnPropeller;
            superTooltipInfo7.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superTooltipInfo7.HeaderText = "Maximum propeller ice torque applied to the propeller";
            superTooltipInfo7.ShowHeader = true;
            superTooltipInfo7.ShowHeaderSeparator = true;
            superTooltipInfoWrapper7.SuperToolTipInfo = superTooltipInfo7;
            superTooltipInfoWrapper7.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.lblTmax, superTooltipInfoWrapper7);
            this.lblTmax.TabIndex = 33;
            this.lblTmax.TabStop = false;
            this.lblTmax.Tooltip = "";
            this.lblTmax.MouseEnter += new System.EventHandler(this.lblTmax_MouseEnter);
            this.lblTmax.MouseLeave += new System.EventHandler(this.lblTmax_MouseLeave);
            // 
            // btnCalculate
            // 
            this.btnCalculate.Location = new System.Drawing.Point(3, 99);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(75, 23);
            this.btnCalculate.TabIndex = 17;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // txtHubRatio
            // 
            this.txtHubRatio.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "HubRatio", true));
            this.txtHubRatio.Decimals = 3;
            this.txtHubRatio.EditWidth = 64;
            this.txtHubRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHubRatio.ForceNumeric = true;
            this.txtHubRatio.ForeColor = System.Drawing.Color.Black;
            this.txtHubRatio.FormatType = "";
            this.txtHubRatio.Location = new System.Drawing.Point(510, 63);
            this.txtHubRatio.LockNumericInput = false;
            this.txtHubRatio.Maximum = ((long)(1000000000));
            this.txtHubRatio.Minimum = ((long)(0));
            this.txtHubRatio.Name = "txtHubRatio";
            this.txtHubRatio.Physical = "";
            this.txtHubRatio.RangeCheck = false;
            this.txtHubRatio.RangeCheckWarningText = null;
            this.txtHubRatio.ReadOnly = false;
            this.txtHubRatio.ScientificFormat = false;
            this.txtHubRatio.ShowToolTip = false;
            this.txtHubRatio.ShowUnit = true;
            this.txtHubRatio.Size = new System.Drawing.Size(95, 21);
            this.txtHubRatio.StorageUnit = "";
            this.txtHubRatio.TabIndex = 9;
            this.txtHubRatio.Unit = "-";
            this.txtHubRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtHubRatio.UnitOffset = 5;
            this.txtHubRatio.Value = 0D;
            this.txtHubRatio.ValueDouble = 0D;
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel5.Location = new System.Drawing.Point(339, 91);
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.nmcpLabel5.ShowToolTip = false;
            this.nmcpLabel5.Size = new System.Drawing.Size(160, 20);
            this.nmcpLabel5.String = "Pitch@0.7R radius P|30.7|1:";
            this.nmcpLabel5.TabIndex = 30;
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Tooltip = "";
            // 
            // txtDepthCentreline
            // 
            this.txtDepthCentreline.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "DepthOfPropellerCentreline_LIWL", true));
            this.txtDepthCentreline.Decimals = 2;
            this.txtDepthCentreline.EditWidth = 64;
            this.txtDepthCentreline.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDepthCentreline.ForceNumeric = true;
            this.txtDepthCentreline.ForeColor = System.Drawing.Color.Black;
            this.txtDepthCentreline.FormatType = "";
            this.txtDepthCentreline.Location = new System.Drawing.Point(510, 144);
            this.txtDepthCentreline.LockNumericInput = false;
            this.txtDepthCentreline.Maximum = ((long)(1000000000));
            this.txtDepthCentreline.Minimum = ((long)(0));
            this.txtDepthCentreline.Name = "txtDepthCentreline";
            this.txtDepthCentreline.Physical = "";
            this.txtDepthCentreline.RangeCheck = false;
            this.txtDepthCentreline.RangeCheckWarningText = null;
            this.txtDepthCentreline.ReadOnly = false;
            this.txtDepthCentreline.ScientificFormat = false;
            this.txtDepthCentreline.ShowToolTip = false;
            this.txtDepthCentreline.ShowUnit = true;
            this.txtDepthCentreline.Size = new System.Drawing.Size(95, 21);
            this.txtDepthCentreline.StorageUnit = "";
            this.txtDepthCentreline.TabIndex = 13;
            this.txtDepthCentreline.Unit = "m";
            this.txtDepthCentreline.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtDepthCentreline.UnitOffset = 5;
            this.txtDepthCentreline.Value = 0D;
            this.txtDepthCentreline.ValueDouble = 0D;
            // 
            // txtPitchRatio
            // 
            this.txtPitchRatio.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "PitchRatio", true));
            this.txtPitchRatio.Decimals = 3;
            this.txtPitchRatio.EditWidth = 64;
            this.txtPitchRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPitchRatio.ForceNumeric = true;
            this.txtPitchRatio.ForeColor = System.Drawing.Color.Black;
            this.txtPitchRatio.FormatType = "";
            this.txtPitchRatio.Location = new System.Drawing.Point(510, 120);
            this.txtPitchRatio.LockNumericInput = false;
            this.txtPitchRatio.Maximum = ((long)(1000000000));
            this.txtPitchRatio.Minimum = ((long)(0));
            this.txtPitchRatio.Name = "txtPitchRatio";
            this.txtPitchRatio.Physical = "";
            this.txtPitchRatio.RangeCheck = false;
            this.txtPitchRatio.RangeCheckWarningText = null;
            this.txtPitchRatio.ReadOnly = false;
            this.txtPitchRatio.ScientificFormat = false;
            this.txtPitchRatio.ShowToolTip = false;
            this.txtPitchRatio.ShowUnit = false;
            this.txtPitchRatio.Size = new System.Drawing.Size(95, 21);
            this.txtPitchRatio.StorageUnit = "";
            this.txtPitchRatio.TabIndex = 12;
            this.txtPitchRatio.Unit = "-";
            this.txtPitchRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPitchRatio.UnitOffset = 5;
            this.txtPitchRatio.Value = 0D;
            this.txtPitchRatio.ValueDouble = 0D;
            // 
            // txtHubDiameter
            // 
            this.txtHubDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "HubDiameter", true));
            this.txtHubDiameter.Decimals = 2;
            this.txtHubDiameter.EditWidth = 64;
            this.txtHubDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHubDiameter.ForceNumeric = true;
            this.txtHubDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtHubDiameter.FormatType = "";
            this.txtHubDiameter.Location = new System.Drawing.Point(510, 38);
            this.txtHubDiameter.LockNumericInput = false;
            this.txtHubDiameter.Maximum = ((long)(1000000000));
            this.txtHubDiameter.Minimum = ((long)(0));
            this.txtHubDiameter.Name = "txtHubDiameter";
            this.txtHubDiameter.Physical = "";
            this.txtHubDiameter.RangeCheck = false;
            this.txtHubDiameter.RangeCheckWarningText = null;
            this.txtHubDiameter.ReadOnly = false;
            this.txtHubDiameter.ScientificFormat = false;
            this.txtHubDiameter.ShowToolTip = false;
            this.txtHubDiameter.ShowUnit = true;
            this.txtHubDiameter.Size = new System.Drawing.Size(95, 21);
            this.txtHubDiameter.StorageUnit = "";
            this.txtHubDiameter.TabIndex = 7;
            this.txtHubDiameter.Unit = "m";
            this.txtHubDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtHubDiameter.UnitOffset = 5;
            this.txtHubDiameter.Value = 0D;
            this.txtHubDiameter.ValueDouble = 0D;
            this.txtHubDiameter.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtHubDiameter_ValueChanged);
            // 
            // txtNoOfBlades
            // 
            this.txtNoOfBlades.Decimals = 0;
            this.txtNoOfBlades.EditWidth = 64;
            this.txtNoOfBlades.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtNoOfBlades.ForceNumeric = true;
            this.txtNoOfBlades.ForeColor = System.Drawing.Color.Black;
            this.txtNoOfBlades.FormatType = "";
            this.txtNoOfBlades.Location = new System.Drawing.Point(215, 118);
            this.txtNoOfBlades.LockNumericInput = false;
            this.txtNoOfBlades.Maximum = ((long)(1000000000));
            this.txtNoOfBlades.Minimum = ((long)(0));
            this.txtNoOfBlades.Name = "txtNoOfBlades";
            this.txtNoOfBlades.Physical = "";
            this.txtNoOfBlades.RangeCheck = false;
            this.txtNoOfBlades.RangeCheckWarningText = null;
            this.txtNoOfBlades.ReadOnly = false;
            this.txtNoOfBlades.ScientificFormat = false;
            this.txtNoOfBlades.ShowToolTip = false;
            this.txtNoOfBlades.ShowUnit = true;
            this.txtNoOfBlades.Size = new System.Drawing.Size(87, 21);
            this.txtNoOfBlades.StorageUnit = "";
            this.txtNoOfBlades.TabIndex = 4;
            this.txtNoOfBlades.Unit = "-";
            this.txtNoOfBlades.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtNoOfBlades.UnitOffset = 5;
            this.txtNoOfBlades.Value = 0D;
            this.txtNoOfBlades.ValueDouble = 0D;
            this.txtNoOfBlades.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtNoOfBlades_ValueChanged);
            // 
            // txtPropellerDiameter
            // 
            this.txtPropellerDiameter.BackColor = System.Drawing.Color.White;
            this.txtPropellerDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "PropellerDiameter", true));
            this.txtPropellerDiameter.Decimals = 2;
            this.txtPropellerDiameter.EditWidth = 64;
            this.txtPropellerDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPropellerDiameter.ForceNumeric = true;
            this.txtPropellerDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtPropellerDiameter.FormatType = "";
            this.txtPropellerDiameter.Location = new System.Drawing.Point(510, 13);
            this.txtPropellerDiameter.LockNumericInput = false;
            this.txtPropellerDiameter.Maximum = ((long)(1000000000));
            this.txtPropellerDiameter.Minimum = ((long)(0));
            this.txtPropellerDiameter.Name = "txtPropellerDiameter";
            this.txtPropellerDiameter.Physical = "";
            this.txtPropellerDiameter.RangeCheck = false;
            this.txtPropellerDiameter.RangeCheckWarningText = null;
            this.txtPropellerDiameter.ReadOnly = false;
            this.txtPropellerDiameter.ScientificFormat = false;
            this.txtPropellerDiameter.ShowToolTip = false;
            this.txtPropellerDiameter.ShowUnit = true;
            this.txtPropellerDiameter.Size = new System.Drawing.Size(95, 21);
            this.txtPropellerDiameter.StorageUnit = "";
            this.txtPropellerDiameter.TabIndex = 6;
            this.txtPropellerDiameter.Unit = "m";
            this.txtPropellerDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPropellerDiameter.UnitOffset = 5;
            this.txtPropellerDiameter.Value = 0D;
            this.txtPropellerDiameter.ValueDouble = 0D;
            this.txtPropellerDiameter.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPropellerDiameter_ValueChanged);
            // 
            // txtPitch
            // 
            this.txtPitch.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "PitchBolardCondition", true));
            this.txtPitch.Decimals = 2;
            this.txtPitch.EditWidth = 64;
            this.txtPitch.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPitch.ForceNumeric = true;
            this.txtPitch.ForeColor = System.Drawing.Color.Black;
            this.txtPitch.FormatType = "";
            this.txtPitch.Location = new System.Drawing.Point(510, 93);
            this.txtPitch.LockNumericInput = false;
            this.txtPitch.Maximum = ((long)(1000000000));
            this.txtPitch.Minimum = ((long)(0));
            this.txtPitch.Name = "txtPitch";
            this.txtPitch.Physical = "";
            this.txtPitch.RangeCheck = false;
            this.txtPitch.RangeCheckWarningText = null;
            this.txtPitch.ReadOnly = false;
            this.txtPitch.ScientificFormat = false;
            this.txtPitch.ShowToolTip = false;
            this.txtPitch.ShowUnit = true;
            this.txtPitch.Size = new System.Drawing.Size(95, 21);
            this.txtPitch.StorageUnit = "";
            this.txtPitch.TabIndex = 10;
            this.txtPitch.Unit = "m";
            this.txtPitch.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPitch.UnitOffset = 5;
            this.txtPitch.Value = 0D;
            this.txtPitch.ValueDouble = 0D;
            this.txtPitch.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPitch_ValueChanged);
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel3.Location = new System.Drawing.Point(339, 38);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(115, 20);
            this.nmcpLabel3.String = "Hub dia. d:";
            this.nmcpLabel3.TabIndex = 21;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // nmcpLabel18
            // 
            this.nmcpLabel18.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel18.Location = new System.Drawing.Point(339, 143);
            this.nmcpLabel18.Name = "nmcpLabel18";
            this.nmcpLabel18.ShowToolTip = false;
            this.nmcpLabel18.Size = new System.Drawing.Size(160, 20);
            this.nmcpLabel18.String = "Depth Prop. centreline h|3o|1:";
            this.nmcpLabel18.TabIndex = 22;
            this.nmcpLabel18.TabStop = false;
            this.nmcpLabel18.Tooltip = "";
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel4.Location = new System.Drawing.Point(339, 117);
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.ShowToolTip = false;
            this.nmcpLabel4.Size = new System.Drawing.Size(115, 20);
            this.nmcpLabel4.String = "Ratio of  P|30.7|1 to D|3p|1:";
            this.nmcpLabel4.TabIndex = 23;
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Tooltip = "";
            // 
            // lblNoOfBlades
            // 
            this.lblNoOfBlades.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblNoOfBlades.Location = new System.Drawing.Point(12, 117);
            this.lblNoOfBlades.Name = "lblNoOfBlades";
            this.lblNoOfBlades.ShowToolTip = false;
            this.lblNoOfBlades.Size = new System.Drawing.Size(201, 20);
            this.lblNoOfBlades.String = "Number of blades Z:";
            this.lblNoOfBlades.TabIndex = 18;
            this.lblNoOfBlades.TabStop = false;
            this.lblNoOfBlades.Tooltip = "";
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel1.Location = new System.Drawing.Point(339, 13);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.ShowToolTip = false;
            this.nmcpLabel1.Size = new System.Drawing.Size(115, 20);
            this.nmcpLabel1.String = "Propeller dia. D|3p|1:";
            this.nmcpLabel1.TabIndex = 17;
            this.nmcpLabel1.TabStop = false;
            this.nmcpLabel1.Tooltip = "";
            // 
            // lblPitch
            // 
            this.lblPitch.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblPitch.Location = new System.Drawing.Point(339, 65);
            this.lblPitch.Name = "lblPitch";
            this.lblPitch.ShowToolTip = false;
            this.lblPitch.Size = new System.Drawing.Size(160, 20);
            this.lblPitch.String = "Ratio of d to D|3p|1:";
            this.lblPitch.TabIndex = 20;
            this.lblPitch.TabStop = false;
            this.lblPitch.Tooltip = "";
            // 
            // cmboPropPitch
            // 
            this.cmboPropPitch.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iceCommonDataBindingSource, "PropellerPitchType", true));
            this.cmboPropPitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboPropPitch.FormattingEnabled = true;
            this.cmboPropPitch.Location = new System.Drawing.Point(164, 89);
            this.cmboPropPitch.Name = "cmboPropPitch";
            this.cmboPropPitch.Size = new System.Drawing.Size(138, 21);
            this.cmboPropPitch.TabIndex = 3;
            this.cmboPropPitch.SelectedIndexChanged += new System.EventHandler(this.cmboPropPitch_SelectedIndexChanged);
            // 
            // cmboPropellerApplication
            // 
            this.cmboPropellerApplication.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iceCommonDataBindingSource, "PropellerApplication", true));
            this.cmboPropellerApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboPropellerApplication.FormattingEnabled = true;
            this.cmboPropellerApplication.Location = new System.Drawing.Point(164, 63);
            this.cmboPropellerApplication.Name = "cmboPropellerApplication";
            this.cmboPropellerApplication.Size = new System.Drawing.Size(138, 21);
            this.cmboPropellerApplication.TabIndex = 2;
            // 
            // lblPropellerType
            // 
            this.lblPropellerType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblPropellerType.Location = new System.Drawing.Point(12, 12);
            this.lblPropellerType.Name = "lblPropellerType";
            this.lblPropellerType.ShowToolTip = false;
            this.lblPropellerType.Size = new System.Drawing.Size(97, 20);
            this.lblPropellerType.String = "Propeller type:";
            this.lblPropellerType.TabIndex = 13;
            this.lblPropellerType.TabStop = false;
            this.lblPropellerType.Tooltip = "";
            // 
            // cmboPropellerLoacation
            // 
            this.cmboPropellerLoacation.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iceCommonDataBindingSource, "PropellerLocation", true));
            this.cmboPropellerLoacation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboPropellerLoacation.FormattingEnabled = true;
            this.cmboPropellerLoacation.Location = new System.Drawing.Point(164, 37);
            this.cmboPropellerLoacation.Name = "cmboPropellerLoacation";
            this.cmboPropellerLoacation.Size = new System.Drawing.Size(138, 21);
            this.cmboPropellerLoacation.TabIndex = 1;
            // 
            // lblPropellerLoacation
            // 
            this.lblPropellerLoacation.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblPropellerLoacation.Location = new System.Drawing.Point(12, 38);
            this.lblPropellerLoacation.Name = "lblPropellerLoacation";
            this.lblPropellerLoacation.ShowToolTip = false;
            this.lblPropellerLoacation.Size = new System.Drawing.Size(126, 20);
            this.lblPropellerLoacation.String = "Propeller location:";
            this.lblPropellerLoacation.TabIndex = 12;
            this.lblPropellerLoacation.TabStop = false;
            this.lblPropellerLoacation.Tooltip = "";
            // 
            // cmboPropellerType
            // 
            this.cmboPropellerType.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.iceCommonDataBindingSource, "PropellerType", true));
            this.cmboPropellerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboPropellerType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmboPropellerType.FormattingEnabled = true;
            this.cmboPropellerType.Location = new System.Drawing.Point(164, 12);
            this.cmboPropellerType.Name = "cmboPropellerType";
            this.cmboPropellerType.Size = new System.Drawing.Size(138, 21);
            this.cmboPropellerType.TabIndex = 0;
            this.cmboPropellerType.SelectedIndexChanged += new System.EventHandler(this.cmboPropellerType_SelectedIndexChanged);
            // 
            // nmcpLabel14
            // 
            this.nmcpLabel14.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLabel14.Location = new System.Drawing.Point(12, 90);
            this.nmcpLabel14.Name = "nmcpLabel14";
            this.nmcpLabel14.ShowToolTip = false;
            this.nmcpLabel14.Size = new System.Drawing.Size(97, 20);
            this.nmcpLabel14.String = "Propeller pitch:";
            this.nmcpLabel14.TabIndex = 14;
            this.nmcpLabel14.TabStop = false;
            this.nmcpLabel14.Tooltip = "";
            // 
            // lblPropellerApplication
            // 
            this.lblPropellerApplication.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblPropellerApplication.Location = new System.Drawing.Point(12, 64);
            this.lblPropellerApplication.Name = "lblPropellerApplication";
            this.lblPropellerApplication.ShowToolTip = false;
            this.lblPropellerApplication.Size = new System.Drawing.Size(134, 20);
            this.lblPropellerApplication.String = "Propulsion type:";
            this.lblPropellerApplication.TabIndex = 14;
            this.lblPropellerApplication.TabStop = false;
            this.lblPropellerApplication.Tooltip = "";
            // 
            // lblForNice
            // 
            this.lblForNice.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.lblForNice.BackColor = System.Drawing.Color.LightYellow;
            this.lblForNice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblForNice.Location = new System.Drawing.Point(161, 8);
            this.lblForNice.Name = "lblForNice";
            this.lblForNice.ShowToolTip = false;
            this.lblForNice.Size = new System.Drawing.Size(145, 80);
            this.lblForNice.String = "";
            this.lblForNice.TabIndex = 62;
            this.lblForNice.TabStop = false;
            this.lblForNice.Tooltip = "";
            // 
            // chkDirectlyCoupled
            // 
            this.chkDirectlyCoupled.AutoSize = true;
            this.chkDirectlyCoupled.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.iceCommonDataBindingSource, "DirectlyCoupled", true));
            this.chkDirectlyCoupled.Location = new System.Drawing.Point(12, 218);
            this.chkDirectlyCoupled.Name = "chkDirectlyCoupled";
            this.chkDirectlyCoupled.Size = new System.Drawing.Size(341, 17);
            this.chkDirectlyCoupled.TabIndex = 63;
            this.chkDirectlyCoupled.Text = "Directly coupled two stroke Diesel engines without flexible coupling";
            this.chkDirectlyCoupled.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkDirectlyCoupled.UseVisualStyleBackColor = true;
            this.chkDirectlyCoupled.CheckedChanged += new System.EventHandler(this.chkDirectlyCoupled_CheckedChanged);
            // 
            // nmcpLblQvib
            // 
            this.nmcpLblQvib.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Normal;
            this.nmcpLblQvib.Location = new System.Drawing.Point(463, 218);
            this.nmcpLblQvib.Name = "nmcpLblQvib";
            this.nmcpLblQvib.ShowToolTip = false;
            this.nmcpLblQvib.Size = new System.Drawing.Size(61, 20);
            this.nmcpLblQvib.String = "Qvib:";
            this.nmcpLblQvib.TabIndex = 65;
            this.nmcpLblQvib.TabStop = false;
            this.nmcpLblQvib.Tooltip = "";
            // 
            // txtQvib
            // 
            this.txtQvib.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceCommonDataBindingSource, "VibratoryTorque", true));
            this.txtQvib.Decimals = 2;
            this.txtQvib.EditWidth = 64;
            this.txtQvib.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtQvib.ForceNumeric = true;
            this.txtQvib.ForeColor = System.Drawing.Color.Black;
            this.txtQvib.FormatType = "";
            this.txtQvib.Location = new System.Drawing.Point(510, 218);
            this.txtQvib.LockNumericInput = false;
            this.txtQvib.Maximum = ((long)(1000000000));
            this.txtQvib.Minimum = ((long)(0));
            this.txtQvib.Name = "txtQvib";
            this.txtQvib.Physical = "";
            this.txtQvib.RangeCheck = false;
            this.txtQvib.RangeCheckWarningText = null;
            this.txtQvib.ReadOnly = false;
            this.txtQvib.ScientificFormat = false;
            this.txtQvib.ShowToolTip = false;
            this.txtQvib.ShowUnit = true;
            this.txtQvib.Size = new System.Drawing.Size(109, 21);
            this.txtQvib.StorageUnit = "";
            this.txtQvib.TabIndex = 66;
            this.txtQvib.Unit = "kNm";
            this.txtQvib.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtQvib.UnitOffset = 5;
            this.txtQvib.Value = 0D;
            this.txtQvib.ValueDouble = 0D;
            this.txtQvib.Load += new System.EventHandler(this.txtQvib_Load);
            // 
            // panelModification
            // 
            this.panelModification.Controls.Add(this.txtTpeak);
            this.panelModification.Controls.Add(this.txtLoadCycles);
            this.panelModification.Controls.Add(this.txtSpeedRatio);
            this.panelModification.Controls.Add(this.txtPropellerSpeed);
            this.panelModification.Controls.Add(this.txtLoadCyclesPinion);
            this.panelModification.Controls.Add(this.txtGearRatio);
            this.panelModification.Controls.Add(this.btnCancel);
            this.panelModification.Controls.Add(this.txtReferenceSpeed);
            this.panelModification.Controls.Add(this.btnBoth);
            this.panelModification.Controls.Add(this.txtTaverage);
            this.panelModification.Controls.Add(this.btnTorque);
            this.panelModification.Controls.Add(this.txtTmin);
            this.panelModification.Controls.Add(this.btnLoadCycles);
            this.panelModification.Controls.Add(this.txtTmax);
            this.panelModification.Controls.Add(this.txtTamax);
            this.panelModification.Controls.Add(this.lblPropSpeed);
            this.panelModification.Controls.Add(this.lblSpeedRatio);
            this.panelModification.Controls.Add(this.lblLoadCyclesPinion);
            this.panelModification.Controls.Add(this.lblLoadCycles);
            this.panelModification.Controls.Add(this.lblReferenceSpeed);
            this.panelModification.Controls.Add(this.lblTPeak);
            this.panelModification.Controls.Add(this.lblRatio);
            this.panelModification.Controls.Add(this.btnCalculate);
            this.panelModification.Controls.Add(this.lblTmax);
            this.panelModification.Controls.Add(this.lblTamax);
            this.panelModification.Controls.Add(this.lblTmin);
            this.panelModification.Controls.Add(this.lblTaverage);
            this.panelModification.Location = new System.Drawing.Point(7, 244);
            this.panelModification.Name = "panelModification";
            this.panelModification.Size = new System.Drawing.Size(707, 239);
            this.panelModification.TabIndex = 67;
            // 
            // DlgEstimateIceTorsion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(717, 491);
            this.Controls.Add(this.panelModification);
            this.Controls.Add(this.txtQvib);
            this.Controls.Add(this.nmcpLblQvib);
            this.Controls.Add(this.chkDirectlyCoupled);
            this.Controls.Add(this.chkPithRatio);
            this.Controls.Add(this.chkHubratio);
            this.Controls.Add(this.nmcpLabel9);
            this.Controls.Add(this.nmcpLabel8);
            this.Controls.Add(this.txtInertiaRatio);
            this.Controls.Add(this.lblInertiaRatio);
            this.Controls.Add(this.txtHubRatio);
            this.Controls.Add(this.nmcpLabel5);
            this.Controls.Add(this.txtDepthCentreline);
            this.Controls.Add(this.txtPitchRatio);
            this.Controls.Add(this.txtHubDiameter);
            this.Controls.Add(this.txtNoOfBlades);
            this.Controls.Add(this.txtPropellerDiameter);
            this.Controls.Add(this.txtPitch);
            this.Controls.Add(this.nmcpLabel3);
            this.Controls.Add(this.nmcpLabel18);
            this.Controls.Add(this.nmcpLabel4);
            this.Controls.Add(this.lblNoOfBlades);
            this.Controls.Add(this.nmcpLabel1);
            this.Controls.Add(this.lblPitch);
            this.Controls.Add(this.cmboPropPitch);
            this.Controls.Add(this.cmboPropellerApplication);
            this.Controls.Add(this.lblPropellerType);
            this.Controls.Add(this.cmboPropellerLoacation);
            this.Controls.Add(this.lblPropellerLoacation);
            this.Controls.Add(this.cmboPropellerType);
            this.Controls.Add(this.nmcpLabel14);
            this.Controls.Add(this.lblPropellerApplication);
            this.Controls.Add(this.lblForNice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DlgEstimateIceTorsion";
            this.Text = "Estimate maximum ice torque and load cycles";
            ((System.ComponentModel.ISupportInitialize)(this.iceCommonDataBindingSource)).EndInit();
            this.panelModification.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBoxNumeric txtDepthCentreline;
        private TextBoxNumeric txtPitchRatio;
        private TextBoxNumeric txtHubDiameter;
        private TextBoxNumeric txtNoOfBlades;
        private TextBoxNumeric txtPropellerDiameter;
        private TextBoxNumeric txtPitch;
        private NMCPLabel nmcpLabel3;
        private NMCPLabel nmcpLabel18;
        private NMCPLabel nmcpLabel4;
        private NMCPLabel lblNoOfBlades;
        private NMCPLabel nmcpLabel1;
        private NMCPLabel lblPitch;
        private System.Windows.Forms.ComboBox cmboPropellerApplication;
        private NMCPLabel lblPropellerType;
        private System.Windows.Forms.ComboBox cmboPropellerLoacation;
        private NMCPLabel lblPropellerLoacation;
        private System.Windows.Forms.ComboBox cmboPropellerType;
        private NMCPLabel lblPropellerApplication;
        private NMCPLabel nmcpLabel5;
        private TextBoxNumeric txtHubRatio;
        private System.Windows.Forms.Button btnCalculate;
        private NMCPLabel lblTmax;
        private NMCPLabel lblInertiaRatio;
        private TextBoxNumeric txtInertiaRatio;
        private NMCPLabel nmcpLabel8;
        private NMCPLabel nmcpLabel9;
        private NMCPLabel lblTamax;
        private NMCPLabel lblTPeak;
        private NMCPLabel lblTmin;
        private NMCPLabel lblTaverage;
        private TextBoxNumeric txtLoadCycles;
        private NMCPLabel lblLoadCycles;
        private TextBoxNumeric txtTmax;
        private TextBoxNumeric txtTamax;
        private System.Windows.Forms.Button btnLoadCycles;
        private System.Windows.Forms.Button btnTorque;
        private System.Windows.Forms.Button btnBoth;
        private System.Windows.Forms.Button btnCancel;
        private TextBoxNumeric txtTpeak;
        private TextBoxNumeric txtTmin;
        private TextBoxNumeric txtTaverage;
        private NMCPLabel nmcpLabel14;
        private System.Windows.Forms.ComboBox cmboPropPitch;
        private System.Windows.Forms.CheckBox chkHubratio;
        private System.Windows.Forms.CheckBox chkPithRatio;
        private System.Windows.Forms.BindingSource iceCommonDataBindingSource;
        private NMCPLabel lblPropSpeed;
        private NMCPLabel lblSpeedRatio;
        private TextBoxNumeric txtSpeedRatio;
        private TextBoxNumeric txtPropellerSpeed;
        private TextBoxNumeric txtReferenceSpeed;
        private NMCPLabel lblReferenceSpeed;
        private TextBoxNumeric txtLoadCyclesPinion;
        private NMCPLabel lblLoadCyclesPinion;
        private TextBoxNumeric txtGearRatio;
        private NMCPLabel lblRatio;
        public SuperToolTip superToolTip1;
        private NMCPLabel lblForNice;
        private System.Windows.Forms.CheckBox chkDirectlyCoupled;
        private NMCPLabel nmcpLblQvib;
        private TextBoxNumeric txtQvib;
        private System.Windows.Forms.Panel panelModification;
    }
}
