namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class DlgEstimateIceBending
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper1 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper2 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper3 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper4 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper5 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper6 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper7 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper8 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper9 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper10 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfo superToolTipInfo1 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfo();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper11 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper12 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper13 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper14 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper15 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper16 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper17 = new GALDALOR.NMCP.Common.Win.SuperToolTipInfoWrapper();
            this.chkManualInputFex = new System.Windows.Forms.CheckBox();
            this.txtPropellerDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.iceDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.txtMex = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.txtBladeFailureLoad = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel13 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel12 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtBladeReferenceStrenth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtBladeTensileStrenth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtBladeYieldStrenth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel11 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel10 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel9 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtChordLength = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtBladeThickness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPropellertermRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel7 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel6 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel5 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.superToolTip1 = new GALDALOR.NMCP.Common.Win.SuperToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.iceDataBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // chkManualInputFex
            // 
            this.chkManualInputFex.AutoSize = true;
            this.chkManualInputFex.Location = new System.Drawing.Point(246, 271);
            this.chkManualInputFex.Name = "chkManualInputFex";
            this.chkManualInputFex.Size = new System.Drawing.Size(100, 17);
            superToolTipInfoWrapper1.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.chkManualInputFex, superToolTipInfoWrapper1);
            this.chkManualInputFex.TabIndex = 9;
            this.chkManualInputFex.Text = "Direct input Fex";
            this.chkManualInputFex.UseVisualStyleBackColor = true;
            this.chkManualInputFex.CheckedChanged += new System.EventHandler(this.chkManualInputFex_CheckedChanged);
            // 
            // txtPropellerDiameter
            // 
            this.txtPropellerDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "PropellerDiameter", true));
            this.txtPropellerDiameter.Decimals = 2;
            this.txtPropellerDiameter.EditWidth = 64;
            this.txtPropellerDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPropellerDiameter.ForceNumeric = true;
            this.txtPropellerDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtPropellerDiameter.FormatType = "";
            this.txtPropellerDiameter.Location = new System.Drawing.Point(246, 17);
            this.txtPropellerDiameter.LockNumericInput = false;
            this.txtPropellerDiameter.Maximum = 1000000000D;
            this.txtPropellerDiameter.Minimum = 0D;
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
            superToolTipInfoWrapper2.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtPropellerDiameter, superToolTipInfoWrapper2);
            this.txtPropellerDiameter.TabIndex = 0;
            this.txtPropellerDiameter.Unit = "m";
            this.txtPropellerDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPropellerDiameter.UnitOffset = 5;
            this.txtPropellerDiameter.Value = 0D;
            this.txtPropellerDiameter.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPropellerDiameter_ValueChanged);
            // 
            // iceDataBindingSource
            // 
            this.iceDataBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftFatigue.Data.IceClassDataShaft);
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel1.Location = new System.Drawing.Point(12, 17);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.ShowToolTip = false;
            this.nmcpLabel1.Size = new System.Drawing.Size(115, 20);
            this.nmcpLabel1.String = "Propeller dia. D|3p|1:";
            superToolTipInfoWrapper3.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel1, superToolTipInfoWrapper3);
            this.nmcpLabel1.TabIndex = 47;
            this.nmcpLabel1.TabStop = false;
            this.nmcpLabel1.Tooltip = "";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(293, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 23);
            superToolTipInfoWrapper4.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.btnCancel, superToolTipInfoWrapper4);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.Location = new System.Drawing.Point(214, 322);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(73, 23);
            superToolTipInfoWrapper5.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.btnApply, superToolTipInfoWrapper5);
            this.btnApply.TabIndex = 11;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // txtMex
            // 
            this.txtMex.Decimals = 2;
            this.txtMex.EditWidth = 64;
            this.txtMex.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMex.ForceNumeric = true;
            this.txtMex.ForeColor = System.Drawing.Color.Black;
            this.txtMex.FormatType = "";
            this.txtMex.Location = new System.Drawing.Point(246, 294);
            this.txtMex.LockNumericInput = false;
            this.txtMex.Maximum = 1000000000D;
            this.txtMex.Minimum = 0D;
            this.txtMex.Name = "txtMex";
            this.txtMex.Physical = "";
            this.txtMex.RangeCheck = false;
            this.txtMex.RangeCheckWarningText = null;
            this.txtMex.ReadOnly = true;
            this.txtMex.ScientificFormat = false;
            this.txtMex.ShowToolTip = false;
            this.txtMex.ShowUnit = true;
            this.txtMex.Size = new System.Drawing.Size(118, 21);
            this.txtMex.StorageUnit = "";
            superToolTipInfoWrapper6.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtMex, superToolTipInfoWrapper6);
            this.txtMex.TabIndex = 10;
            this.txtMex.Unit = "kNm";
            this.txtMex.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMex.UnitOffset = 5;
            this.txtMex.Value = 0D;
            // 
            // btnCalculate
            // 
            this.btnCalculate.Location = new System.Drawing.Point(12, 209);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(73, 23);
            superToolTipInfoWrapper7.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.btnCalculate, superToolTipInfoWrapper7);
            this.btnCalculate.TabIndex = 7;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // txtBladeFailureLoad
            // 
            this.txtBladeFailureLoad.Decimals = 2;
            this.txtBladeFailureLoad.EditWidth = 64;
            this.txtBladeFailureLoad.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBladeFailureLoad.ForceNumeric = true;
            this.txtBladeFailureLoad.ForeColor = System.Drawing.Color.Black;
            this.txtBladeFailureLoad.FormatType = "";
            this.txtBladeFailureLoad.Location = new System.Drawing.Point(246, 243);
            this.txtBladeFailureLoad.LockNumericInput = false;
            this.txtBladeFailureLoad.Maximum = 1000000000D;
            this.txtBladeFailureLoad.Minimum = 0D;
            this.txtBladeFailureLoad.Name = "txtBladeFailureLoad";
            this.txtBladeFailureLoad.Physical = "";
            this.txtBladeFailureLoad.RangeCheck = false;
            this.txtBladeFailureLoad.RangeCheckWarningText = null;
            this.txtBladeFailureLoad.ReadOnly = false;
            this.txtBladeFailureLoad.ScientificFormat = false;
            this.txtBladeFailureLoad.ShowToolTip = false;
            this.txtBladeFailureLoad.ShowUnit = true;
            this.txtBladeFailureLoad.Size = new System.Drawing.Size(118, 21);
            this.txtBladeFailureLoad.StorageUnit = "";
            superToolTipInfoWrapper8.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtBladeFailureLoad, superToolTipInfoWrapper8);
            this.txtBladeFailureLoad.TabIndex = 8;
            this.txtBladeFailureLoad.Unit = "kN";
            this.txtBladeFailureLoad.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBladeFailureLoad.UnitOffset = 5;
            this.txtBladeFailureLoad.Value = 0D;
            this.txtBladeFailureLoad.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtBladeFailureLoad_ValueChanged);
            // 
            // nmcpLabel13
            // 
            this.nmcpLabel13.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel13.Location = new System.Drawing.Point(12, 292);
            this.nmcpLabel13.Name = "nmcpLabel13";
            this.nmcpLabel13.ShowToolTip = false;
            this.nmcpLabel13.Size = new System.Drawing.Size(215, 20);
            this.nmcpLabel13.String = "Bending moment M|3ex|1=0.8*R|3p|1*F|3ex|1:";
            superToolTipInfoWrapper9.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel13, superToolTipInfoWrapper9);
            this.nmcpLabel13.TabIndex = 42;
            this.nmcpLabel13.TabStop = false;
            this.nmcpLabel13.Tooltip = "";
            // 
            // nmcpLabel12
            // 
            this.nmcpLabel12.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel12.Location = new System.Drawing.Point(12, 242);
            this.nmcpLabel12.Name = "nmcpLabel12";
            this.nmcpLabel12.ShowToolTip = false;
            this.nmcpLabel12.Size = new System.Drawing.Size(151, 20);
            this.nmcpLabel12.String = "Blade failure load F|3ex|1:";
            superToolTipInfo1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(255, 255, 192);
            superToolTipInfo1.BackgroundGradientEnd = System.Drawing.Color.FromArgb(255, 255, 192);
            superToolTipInfo1.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(255, 255, 192);
            superToolTipInfo1.BodyImage = GALDALOR.NMCP.ShaftFatigue.Win.Properties.Resources.FexSuperToolTip;
            superToolTipInfo1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo1.HeaderText = "Blade Failure Load for both Open and Nozzle Propeller";
            superToolTipInfo1.ShowHeader = true;
            superToolTipInfo1.ShowHeaderSeparator = true;
            superToolTipInfoWrapper10.SuperToolTipInfo = superToolTipInfo1;
            superToolTipInfoWrapper10.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel12, superToolTipInfoWrapper10);
            this.nmcpLabel12.TabIndex = 43;
            this.nmcpLabel12.TabStop = false;
            this.nmcpLabel12.Tooltip = "";
            // 
            // txtBladeReferenceStrenth
            // 
            this.txtBladeReferenceStrenth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "ReferenceStress", true));
            this.txtBladeReferenceStrenth.Decimals = 2;
            this.txtBladeReferenceStrenth.EditWidth = 64;
            this.txtBladeReferenceStrenth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBladeReferenceStrenth.ForceNumeric = true;
            this.txtBladeReferenceStrenth.ForeColor = System.Drawing.Color.Black;
            this.txtBladeReferenceStrenth.FormatType = "";
            this.txtBladeReferenceStrenth.Location = new System.Drawing.Point(246, 175);
            this.txtBladeReferenceStrenth.LockNumericInput = false;
            this.txtBladeReferenceStrenth.Maximum = 1000000000D;
            this.txtBladeReferenceStrenth.Minimum = 0D;
            this.txtBladeReferenceStrenth.Name = "txtBladeReferenceStrenth";
            this.txtBladeReferenceStrenth.Physical = "";
            this.txtBladeReferenceStrenth.RangeCheck = false;
            this.txtBladeReferenceStrenth.RangeCheckWarningText = null;
            this.txtBladeReferenceStrenth.ReadOnly = true;
            this.txtBladeReferenceStrenth.ScientificFormat = false;
            this.txtBladeReferenceStrenth.ShowToolTip = false;
            this.txtBladeReferenceStrenth.ShowUnit = true;
            this.txtBladeReferenceStrenth.Size = new System.Drawing.Size(118, 21);
            this.txtBladeReferenceStrenth.StorageUnit = "";
            superToolTipInfoWrapper11.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtBladeReferenceStrenth, superToolTipInfoWrapper11);
            this.txtBladeReferenceStrenth.TabIndex = 6;
            this.txtBladeReferenceStrenth.Unit = "N/mm2";
            this.txtBladeReferenceStrenth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBladeReferenceStrenth.UnitOffset = 5;
            this.txtBladeReferenceStrenth.Value = 0D;
            // 
            // txtBladeTensileStrenth
            // 
            this.txtBladeTensileStrenth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "TensileStrengthBlade", true));
            this.txtBladeTensileStrenth.Decimals = 2;
            this.txtBladeTensileStrenth.EditWidth = 64;
            this.txtBladeTensileStrenth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBladeTensileStrenth.ForceNumeric = true;
            this.txtBladeTensileStrenth.ForeColor = System.Drawing.Color.Black;
            this.txtBladeTensileStrenth.FormatType = "";
            this.txtBladeTensileStrenth.Location = new System.Drawing.Point(246, 148);
            this.txtBladeTensileStrenth.LockNumericInput = false;
            this.txtBladeTensileStrenth.Maximum = 1000000000D;
            this.txtBladeTensileStrenth.Minimum = 0D;
            this.txtBladeTensileStrenth.Name = "txtBladeTensileStrenth";
            this.txtBladeTensileStrenth.Physical = "";
            this.txtBladeTensileStrenth.RangeCheck = false;
            this.txtBladeTensileStrenth.RangeCheckWarningText = null;
            this.txtBladeTensileStrenth.ReadOnly = false;
            this.txtBladeTensileStrenth.ScientificFormat = false;
            this.txtBladeTensileStrenth.ShowToolTip = false;
            this.txtBladeTensileStrenth.ShowUnit = true;
            this.txtBladeTensileStrenth.Size = new System.Drawing.Size(118, 21);
            this.txtBladeTensileStrenth.StorageUnit = "";
            this.txtBladeTensileStrenth.TabIndex = 5;
            this.txtBladeTensileStrenth.Unit = "N/mm2";
            this.txtBladeTensileStrenth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBladeTensileStrenth.UnitOffset = 5;
            this.txtBladeTensileStrenth.Value = 0D;
            // 
            // txtBladeYieldStrenth
            // 
            this.txtBladeYieldStrenth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "YieldStrengthBlade", true));
            this.txtBladeYieldStrenth.Decimals = 2;
            this.txtBladeYieldStrenth.EditWidth = 64;
            this.txtBladeYieldStrenth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBladeYieldStrenth.ForceNumeric = true;
            this.txtBladeYieldStrenth.ForeColor = System.Drawing.Color.Black;
            this.txtBladeYieldStrenth.FormatType = "";
            this.txtBladeYieldStrenth.Location = new System.Drawing.Point(246, 121);
            this.txtBladeYieldStrenth.LockNumericInput = false;
            this.txtBladeYieldStrenth.Maximum = 1000000000D;
            this.txtBladeYieldStrenth.Minimum = 0D;
            this.txtBladeYieldStrenth.Name = "txtBladeYieldStrenth";
            this.txtBladeYieldStrenth.Physical = "";
            this.txtBladeYieldStrenth.RangeCheck = false;
            this.txtBladeYieldStrenth.RangeCheckWarningText = null;
            this.txtBladeYieldStrenth.ReadOnly = false;
            this.txtBladeYieldStrenth.ScientificFormat = false;
            this.txtBladeYieldStrenth.ShowToolTip = false;
            this.txtBladeYieldStrenth.ShowUnit = true;
            this.txtBladeYieldStrenth.Size = new System.Drawing.Size(118, 21);
            this.txtBladeYieldStrenth.StorageUnit = "";
            superToolTipInfoWrapper12.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtBladeYieldStrenth, superToolTipInfoWrapper12);
            this.txtBladeYieldStrenth.TabIndex = 4;
            this.txtBladeYieldStrenth.Unit = "N/mm2";
            this.txtBladeYieldStrenth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBladeYieldStrenth.UnitOffset = 5;
            this.txtBladeYieldStrenth.Value = 0D;
            // 
            // nmcpLabel11
            // 
            this.nmcpLabel11.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel11.Location = new System.Drawing.Point(12, 173);
            this.nmcpLabel11.Name = "nmcpLabel11";
            this.nmcpLabel11.ShowToolTip = false;
            this.nmcpLabel11.Size = new System.Drawing.Size(215, 20);
            this.nmcpLabel11.String = "Reference stess |2s|3ref|1:";
            superToolTipInfoWrapper13.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel11, superToolTipInfoWrapper13);
            this.nmcpLabel11.TabIndex = 41;
            this.nmcpLabel11.TabStop = false;
            this.nmcpLabel11.Tooltip = "";
            // 
            // nmcpLabel10
            // 
            this.nmcpLabel10.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel10.Location = new System.Drawing.Point(12, 147);
            this.nmcpLabel10.Name = "nmcpLabel10";
            this.nmcpLabel10.ShowToolTip = false;
            this.nmcpLabel10.Size = new System.Drawing.Size(215, 20);
            this.nmcpLabel10.String = "Max. blade tensile strength  |2s|3B|1:";
            this.nmcpLabel10.TabIndex = 39;
            this.nmcpLabel10.TabStop = false;
            this.nmcpLabel10.Tooltip = "";
            // 
            // nmcpLabel9
            // 
            this.nmcpLabel9.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel9.Location = new System.Drawing.Point(12, 121);
            this.nmcpLabel9.Name = "nmcpLabel9";
            this.nmcpLabel9.ShowToolTip = false;
            this.nmcpLabel9.Size = new System.Drawing.Size(215, 20);
            this.nmcpLabel9.String = "Max. blade yield strength |2s|3y|1:";
            this.nmcpLabel9.TabIndex = 40;
            this.nmcpLabel9.TabStop = false;
            this.nmcpLabel9.Tooltip = "";
            // 
            // txtChordLength
            // 
            this.txtChordLength.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "ChordLength", true));
            this.txtChordLength.Decimals = 2;
            this.txtChordLength.EditWidth = 64;
            this.txtChordLength.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtChordLength.ForceNumeric = true;
            this.txtChordLength.ForeColor = System.Drawing.Color.Black;
            this.txtChordLength.FormatType = "";
            this.txtChordLength.Location = new System.Drawing.Point(246, 70);
            this.txtChordLength.LockNumericInput = false;
            this.txtChordLength.Maximum = 1000000000D;
            this.txtChordLength.Minimum = 0D;
            this.txtChordLength.Name = "txtChordLength";
            this.txtChordLength.Physical = "";
            this.txtChordLength.RangeCheck = false;
            this.txtChordLength.RangeCheckWarningText = null;
            this.txtChordLength.ReadOnly = false;
            this.txtChordLength.ScientificFormat = false;
            this.txtChordLength.ShowToolTip = false;
            this.txtChordLength.ShowUnit = true;
            this.txtChordLength.Size = new System.Drawing.Size(118, 21);
            this.txtChordLength.StorageUnit = "";
            this.txtChordLength.TabIndex = 2;
            this.txtChordLength.Unit = "mm";
            this.txtChordLength.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtChordLength.UnitOffset = 5;
            this.txtChordLength.Value = 0D;
            // 
            // txtBladeThickness
            // 
            this.txtBladeThickness.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "BladeThickness", true));
            this.txtBladeThickness.Decimals = 2;
            this.txtBladeThickness.EditWidth = 64;
            this.txtBladeThickness.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBladeThickness.ForceNumeric = true;
            this.txtBladeThickness.ForeColor = System.Drawing.Color.Black;
            this.txtBladeThickness.FormatType = "";
            this.txtBladeThickness.Location = new System.Drawing.Point(246, 96);
            this.txtBladeThickness.LockNumericInput = false;
            this.txtBladeThickness.Maximum = 1000000000D;
            this.txtBladeThickness.Minimum = 0D;
            this.txtBladeThickness.Name = "txtBladeThickness";
            this.txtBladeThickness.Physical = "";
            this.txtBladeThickness.RangeCheck = false;
            this.txtBladeThickness.RangeCheckWarningText = null;
            this.txtBladeThickness.ReadOnly = false;
            this.txtBladeThickness.ScientificFormat = false;
            this.txtBladeThickness.ShowToolTip = false;
            this.txtBladeThickness.ShowUnit = true;
            this.txtBladeThickness.Size = new System.Drawing.Size(118, 21);
            this.txtBladeThickness.StorageUnit = "";
            this.txtBladeThickness.TabIndex = 3;
            this.txtBladeThickness.Unit = "mm";
            this.txtBladeThickness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBladeThickness.UnitOffset = 5;
            this.txtBladeThickness.Value = 0D;
            // 
            // txtPropellertermRadius
            // 
            this.txtPropellertermRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.iceDataBindingSource, "PropellerTermRadiusRatio", true));
            this.txtPropellertermRadius.Decimals = 3;
            this.txtPropellertermRadius.EditWidth = 64;
            this.txtPropellertermRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPropellertermRadius.ForceNumeric = true;
            this.txtPropellertermRadius.ForeColor = System.Drawing.Color.Black;
            this.txtPropellertermRadius.FormatType = "";
            this.txtPropellertermRadius.Location = new System.Drawing.Point(246, 43);
            this.txtPropellertermRadius.LockNumericInput = false;
            this.txtPropellertermRadius.Maximum = 1000000000D;
            this.txtPropellertermRadius.Minimum = 0D;
            this.txtPropellertermRadius.Name = "txtPropellertermRadius";
            this.txtPropellertermRadius.Physical = "";
            this.txtPropellertermRadius.RangeCheck = false;
            this.txtPropellertermRadius.RangeCheckWarningText = null;
            this.txtPropellertermRadius.ReadOnly = false;
            this.txtPropellertermRadius.ScientificFormat = false;
            this.txtPropellertermRadius.ShowToolTip = false;
            this.txtPropellertermRadius.ShowUnit = true;
            this.txtPropellertermRadius.Size = new System.Drawing.Size(118, 21);
            this.txtPropellertermRadius.StorageUnit = "";
            superToolTipInfoWrapper14.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.txtPropellertermRadius, superToolTipInfoWrapper14);
            this.txtPropellertermRadius.TabIndex = 1;
            this.txtPropellertermRadius.Unit = " -";
            this.txtPropellertermRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPropellertermRadius.UnitOffset = 5;
            this.txtPropellertermRadius.Value = 0D;
            this.txtPropellertermRadius.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtPropellertermRadius_ValueChanged);
            // 
            // nmcpLabel7
            // 
            this.nmcpLabel7.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel7.Location = new System.Drawing.Point(12, 69);
            this.nmcpLabel7.Name = "nmcpLabel7";
            this.nmcpLabel7.ShowToolTip = false;
            this.nmcpLabel7.Size = new System.Drawing.Size(228, 20);
            this.nmcpLabel7.String = "Chord length critical section c|3crit|1:";
            superToolTipInfoWrapper15.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel7, superToolTipInfoWrapper15);
            this.nmcpLabel7.TabIndex = 29;
            this.nmcpLabel7.TabStop = false;
            this.nmcpLabel7.Tooltip = "";
            // 
            // nmcpLabel6
            // 
            this.nmcpLabel6.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel6.Location = new System.Drawing.Point(12, 95);
            this.nmcpLabel6.Name = "nmcpLabel6";
            this.nmcpLabel6.ShowToolTip = false;
            this.nmcpLabel6.Size = new System.Drawing.Size(228, 20);
            this.nmcpLabel6.String = "Blade thickness critical section t|3crit|1:";
            superToolTipInfoWrapper16.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel6, superToolTipInfoWrapper16);
            this.nmcpLabel6.TabIndex = 28;
            this.nmcpLabel6.TabStop = false;
            this.nmcpLabel6.Tooltip = "";
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel5.Location = new System.Drawing.Point(12, 43);
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.nmcpLabel5.ShowToolTip = true;
            this.nmcpLabel5.Size = new System.Drawing.Size(198, 20);
            this.nmcpLabel5.String = "Propeller term. radius ratio r/R|3p|1:";
            superToolTipInfoWrapper17.SuperToolTipInfo = null;
            this.superToolTip1.SetSuperStuff(this.nmcpLabel5, superToolTipInfoWrapper17);
            this.nmcpLabel5.TabIndex = 30;
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Tooltip = "The ratio of the critical root section for blade failure load radius to propeller radius";
            // 
            // DlgEstimateIceBending
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(370, 348);
            this.Controls.Add(this.chkManualInputFex);
            this.Controls.Add(this.txtPropellerDiameter);
            this.Controls.Add(this.nmcpLabel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.txtMex);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.txtBladeFailureLoad);
            this.Controls.Add(this.nmcpLabel13);
            this.Controls.Add(this.nmcpLabel12);
            this.Controls.Add(this.txtBladeReferenceStrenth);
            this.Controls.Add(this.txtBladeTensileStrenth);
            this.Controls.Add(this.txtBladeYieldStrenth);
            this.Controls.Add(this.nmcpLabel11);
            this.Controls.Add(this.nmcpLabel10);
            this.Controls.Add(this.nmcpLabel9);
            this.Controls.Add(this.txtChordLength);
            this.Controls.Add(this.txtBladeThickness);
            this.Controls.Add(this.txtPropellertermRadius);
            this.Controls.Add(this.nmcpLabel7);
            this.Controls.Add(this.nmcpLabel6);
            this.Controls.Add(this.nmcpLabel5);
            this.Name = "DlgEstimateIceBending";
            this.Text = "Estimate maximum ice bending on propeller";
            ((System.ComponentModel.ISupportInitialize)(this.iceDataBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel7;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel6;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel5;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtChordLength;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBladeThickness;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPropellertermRadius;
        private System.Windows.Forms.Button btnCalculate;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBladeFailureLoad;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel13;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel12;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBladeReferenceStrenth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBladeTensileStrenth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBladeYieldStrenth;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel11;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel10;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel9;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMex;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPropellerDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel1;
        private System.Windows.Forms.BindingSource iceDataBindingSource;
        public GALDALOR.NMCP.Common.Win.SuperToolTip superToolTip1;
        private System.Windows.Forms.CheckBox chkManualInputFex;
    }
}
