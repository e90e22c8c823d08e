namespace GALDALOR.NMCP.GearRating.Win.Dialogs
{
    partial class dlgCalKhbISO10300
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
            this.cboVerificationPattern = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.nmcpLabel5 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboMountingCondition = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cboKF0 = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtKhBetaBe = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.groupBoxKf0 = new System.Windows.Forms.GroupBox();
            this.txtKF0 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel8 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel7 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.radioFaceMilling = new System.Windows.Forms.RadioButton();
            this.radFaceHobbing = new System.Windows.Forms.RadioButton();
            this.txtZ0 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel6 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtRm2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRc0 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblConeDistance = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblCutterRadii = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxKf0.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboVerificationPattern
            // 
            this.cboVerificationPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVerificationPattern.FormattingEnabled = true;
            this.cboVerificationPattern.Location = new System.Drawing.Point(385, 57);
            this.cboVerificationPattern.Margin = new System.Windows.Forms.Padding(4);
            this.cboVerificationPattern.Name = "cboVerificationPattern";
            this.cboVerificationPattern.Size = new System.Drawing.Size(477, 24);
            this.cboVerificationPattern.TabIndex = 1;
            this.cboVerificationPattern.SelectedIndexChanged += new System.EventHandler(this.cboVerificationPattern_SelectedIndexChanged);
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel5.Location = new System.Drawing.Point(16, 57);
            this.nmcpLabel5.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.nmcpLabel5.ShowToolTip = false;
            this.nmcpLabel5.Size = new System.Drawing.Size(292, 26);
            this.nmcpLabel5.String = "Verification of contact pattern";
            this.nmcpLabel5.TabIndex = 49;
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Tooltip = "";
            // 
            // cboMountingCondition
            // 
            this.cboMountingCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMountingCondition.FormattingEnabled = true;
            this.cboMountingCondition.Location = new System.Drawing.Point(385, 90);
            this.cboMountingCondition.Margin = new System.Windows.Forms.Padding(4);
            this.cboMountingCondition.Name = "cboMountingCondition";
            this.cboMountingCondition.Size = new System.Drawing.Size(477, 24);
            this.cboMountingCondition.TabIndex = 2;
            this.cboMountingCondition.SelectedIndexChanged += new System.EventHandler(this.cboMountingCondition_SelectedIndexChanged);
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(16, 90);
            this.nmcpLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.ShowToolTip = false;
            this.nmcpLabel2.Size = new System.Drawing.Size(292, 26);
            this.nmcpLabel2.String = "Mounting condition";
            this.nmcpLabel2.TabIndex = 52;
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Tooltip = "";
            // 
            // cboKF0
            // 
            this.cboKF0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKF0.DropDownWidth = 400;
            this.cboKF0.FormattingEnabled = true;
            this.cboKF0.Location = new System.Drawing.Point(385, 157);
            this.cboKF0.Margin = new System.Windows.Forms.Padding(4);
            this.cboKF0.Name = "cboKF0";
            this.cboKF0.Size = new System.Drawing.Size(477, 24);
            this.cboKF0.TabIndex = 4;
            this.cboKF0.SelectedIndexChanged += new System.EventHandler(this.cboKF0_SelectedIndexChanged);
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel3.Location = new System.Drawing.Point(16, 157);
            this.nmcpLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(467, 26);
            this.nmcpLabel3.String = "Lengthwise curvature factor case";
            this.nmcpLabel3.TabIndex = 54;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(764, 410);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(649, 410);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 20;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel4.Location = new System.Drawing.Point(16, 124);
            this.nmcpLabel4.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.ShowToolTip = false;
            this.nmcpLabel4.Size = new System.Drawing.Size(292, 26);
            this.nmcpLabel4.String = "Mounting factor, K|3H|4b|3-be";
            this.nmcpLabel4.TabIndex = 69;
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Tooltip = "";
            // 
            // txtKhBetaBe
            // 
            this.txtKhBetaBe.Decimals = 2;
            this.txtKhBetaBe.EditWidth = 140;
            this.txtKhBetaBe.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKhBetaBe.ForceNumeric = true;
            this.txtKhBetaBe.ForeColor = System.Drawing.Color.Black;
            this.txtKhBetaBe.FormatType = "";
            this.txtKhBetaBe.Location = new System.Drawing.Point(385, 124);
            this.txtKhBetaBe.LockNumericInput = false;
            this.txtKhBetaBe.Margin = new System.Windows.Forms.Padding(4);
            this.txtKhBetaBe.Maximum = 0D;
            this.txtKhBetaBe.Minimum = 0D;
            this.txtKhBetaBe.Name = "txtKhBetaBe";
            this.txtKhBetaBe.Physical = "Length";
            this.txtKhBetaBe.RangeCheck = false;
            this.txtKhBetaBe.RangeCheckWarningText = null;
            this.txtKhBetaBe.ReadOnly = true;
            this.txtKhBetaBe.ScientificFormat = false;
            this.txtKhBetaBe.ShowToolTip = false;
            this.txtKhBetaBe.ShowUnit = true;
            this.txtKhBetaBe.Size = new System.Drawing.Size(235, 24);
            this.txtKhBetaBe.StorageUnit = "mm";
            this.txtKhBetaBe.TabIndex = 3;
            this.txtKhBetaBe.Unit = "-";
            this.txtKhBetaBe.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtKhBetaBe.UnitOffset = 10;
            this.txtKhBetaBe.Value = 0D;
            this.txtKhBetaBe.ValueDouble = 0D;
            // 
            // groupBoxKf0
            // 
            this.groupBoxKf0.Controls.Add(this.label2);
            this.groupBoxKf0.Controls.Add(this.txtKF0);
            this.groupBoxKf0.Controls.Add(this.nmcpLabel8);
            this.groupBoxKf0.Controls.Add(this.nmcpLabel7);
            this.groupBoxKf0.Controls.Add(this.radioFaceMilling);
            this.groupBoxKf0.Controls.Add(this.radFaceHobbing);
            this.groupBoxKf0.Controls.Add(this.txtZ0);
            this.groupBoxKf0.Controls.Add(this.nmcpLabel6);
            this.groupBoxKf0.Controls.Add(this.txtRm2);
            this.groupBoxKf0.Controls.Add(this.txtRc0);
            this.groupBoxKf0.Controls.Add(this.lblConeDistance);
            this.groupBoxKf0.Controls.Add(this.lblCutterRadii);
            this.groupBoxKf0.Location = new System.Drawing.Point(16, 189);
            this.groupBoxKf0.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxKf0.Name = "groupBoxKf0";
            this.groupBoxKf0.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBoxKf0.Size = new System.Drawing.Size(848, 217);
            this.groupBoxKf0.TabIndex = 71;
            this.groupBoxKf0.TabStop = false;
            this.groupBoxKf0.Text = "Lengthwise curvature factor for bending strength";
            // 
            // txtKF0
            // 
            this.txtKF0.Decimals = 2;
            this.txtKF0.EditWidth = 140;
            this.txtKF0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKF0.ForceNumeric = true;
            this.txtKF0.ForeColor = System.Drawing.Color.Black;
            this.txtKF0.FormatType = "";
            this.txtKF0.Location = new System.Drawing.Point(369, 172);
            this.txtKF0.LockNumericInput = false;
            this.txtKF0.Margin = new System.Windows.Forms.Padding(4);
            this.txtKF0.Maximum = 0D;
            this.txtKF0.Minimum = 0D;
            this.txtKF0.Name = "txtKF0";
            this.txtKF0.Physical = "Length";
            this.txtKF0.RangeCheck = false;
            this.txtKF0.RangeCheckWarningText = null;
            this.txtKF0.ReadOnly = true;
            this.txtKF0.ScientificFormat = false;
            this.txtKF0.ShowToolTip = false;
            this.txtKF0.ShowUnit = true;
            this.txtKF0.Size = new System.Drawing.Size(247, 24);
            this.txtKF0.StorageUnit = "mm";
            this.txtKF0.TabIndex = 11;
            this.txtKF0.Unit = "-";
            this.txtKF0.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtKF0.UnitOffset = 10;
            this.txtKF0.Value = 0D;
            this.txtKF0.ValueDouble = 0D;
            // 
            // nmcpLabel8
            // 
            this.nmcpLabel8.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel8.Location = new System.Drawing.Point(7, 172);
            this.nmcpLabel8.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel8.Name = "nmcpLabel8";
            this.nmcpLabel8.ShowToolTip = false;
            this.nmcpLabel8.Size = new System.Drawing.Size(339, 26);
            this.nmcpLabel8.String = "Lengthwise curvature factor, K|3F0";
            this.nmcpLabel8.TabIndex = 53;
            this.nmcpLabel8.TabStop = false;
            this.nmcpLabel8.Tooltip = "";
            // 
            // nmcpLabel7
            // 
            this.nmcpLabel7.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel7.Location = new System.Drawing.Point(7, 37);
            this.nmcpLabel7.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel7.Name = "nmcpLabel7";
            this.nmcpLabel7.ShowToolTip = false;
            this.nmcpLabel7.Size = new System.Drawing.Size(339, 26);
            this.nmcpLabel7.String = "Cutting process";
            this.nmcpLabel7.TabIndex = 52;
            this.nmcpLabel7.TabStop = false;
            this.nmcpLabel7.Tooltip = "";
            // 
            // radioFaceMilling
            // 
            this.radioFaceMilling.AutoSize = true;
            this.radioFaceMilling.Location = new System.Drawing.Point(369, 37);
            this.radioFaceMilling.Margin = new System.Windows.Forms.Padding(4);
            this.radioFaceMilling.Name = "radioFaceMilling";
            this.radioFaceMilling.Size = new System.Drawing.Size(107, 21);
            this.radioFaceMilling.TabIndex = 7;
            this.radioFaceMilling.TabStop = true;
            this.radioFaceMilling.Text = "Face milling ";
            this.radioFaceMilling.UseVisualStyleBackColor = true;
            this.radioFaceMilling.CheckedChanged += new System.EventHandler(this.radioFaceMilling_CheckedChanged);
            // 
            // radFaceHobbing
            // 
            this.radFaceHobbing.AutoSize = true;
            this.radFaceHobbing.Location = new System.Drawing.Point(591, 37);
            this.radFaceHobbing.Margin = new System.Windows.Forms.Padding(4);
            this.radFaceHobbing.Name = "radFaceHobbing";
            this.radFaceHobbing.Size = new System.Drawing.Size(115, 21);
            this.radFaceHobbing.TabIndex = 8;
            this.radFaceHobbing.TabStop = true;
            this.radFaceHobbing.Text = "Face hobbing";
            this.radFaceHobbing.UseVisualStyleBackColor = true;
            // 
            // txtZ0
            // 
            this.txtZ0.Decimals = 2;
            this.txtZ0.EditWidth = 140;
            this.txtZ0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtZ0.ForceNumeric = true;
            this.txtZ0.ForeColor = System.Drawing.Color.Black;
            this.txtZ0.FormatType = "";
            this.txtZ0.Location = new System.Drawing.Point(369, 105);
            this.txtZ0.LockNumericInput = false;
            this.txtZ0.Margin = new System.Windows.Forms.Padding(4);
            this.txtZ0.Maximum = 0D;
            this.txtZ0.Minimum = 0D;
            this.txtZ0.Name = "txtZ0";
            this.txtZ0.Physical = "Length";
            this.txtZ0.RangeCheck = false;
            this.txtZ0.RangeCheckWarningText = null;
            this.txtZ0.ReadOnly = false;
            this.txtZ0.ScientificFormat = false;
            this.txtZ0.ShowToolTip = false;
            this.txtZ0.ShowUnit = true;
            this.txtZ0.Size = new System.Drawing.Size(247, 24);
            this.txtZ0.StorageUnit = "mm";
            this.txtZ0.TabIndex = 10;
            this.txtZ0.Unit = "-";
            this.txtZ0.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtZ0.UnitOffset = 10;
            this.txtZ0.Value = 0D;
            this.txtZ0.ValueDouble = 0D;
            this.txtZ0.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtZ0_ValueChanged);
            // 
            // nmcpLabel6
            // 
            this.nmcpLabel6.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel6.Location = new System.Drawing.Point(7, 105);
            this.nmcpLabel6.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel6.Name = "nmcpLabel6";
            this.nmcpLabel6.ShowToolTip = false;
            this.nmcpLabel6.Size = new System.Drawing.Size(355, 26);
            this.nmcpLabel6.String = "Number of blade groups of the cutter, Z|30";
            this.nmcpLabel6.TabIndex = 48;
            this.nmcpLabel6.TabStop = false;
            this.nmcpLabel6.Tooltip = "";
            // 
            // txtRm2
            // 
            this.txtRm2.Decimals = 2;
            this.txtRm2.EditWidth = 140;
            this.txtRm2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRm2.ForceNumeric = true;
            this.txtRm2.ForeColor = System.Drawing.Color.Black;
            this.txtRm2.FormatType = "";
            this.txtRm2.Location = new System.Drawing.Point(369, 138);
            this.txtRm2.LockNumericInput = false;
            this.txtRm2.Margin = new System.Windows.Forms.Padding(4);
            this.txtRm2.Maximum = 0D;
            this.txtRm2.Minimum = 0D;
            this.txtRm2.Name = "txtRm2";
            this.txtRm2.Physical = "Length";
            this.txtRm2.RangeCheck = false;
            this.txtRm2.RangeCheckWarningText = null;
            this.txtRm2.ReadOnly = false;
            this.txtRm2.ScientificFormat = false;
            this.txtRm2.ShowToolTip = false;
            this.txtRm2.ShowUnit = true;
            this.txtRm2.Size = new System.Drawing.Size(247, 24);
            this.txtRm2.StorageUnit = "mm";
            this.txtRm2.TabIndex = 6;
            this.txtRm2.Unit = "mm";
            this.txtRm2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRm2.UnitOffset = 10;
            this.txtRm2.Value = 0D;
            this.txtRm2.ValueDouble = 0D;
            this.txtRm2.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtRm2_ValueChanged);
            // 
            // txtRc0
            // 
            this.txtRc0.Decimals = 2;
            this.txtRc0.EditWidth = 140;
            this.txtRc0.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRc0.ForceNumeric = true;
            this.txtRc0.ForeColor = System.Drawing.Color.Black;
            this.txtRc0.FormatType = "";
            this.txtRc0.Location = new System.Drawing.Point(369, 71);
            this.txtRc0.LockNumericInput = false;
            this.txtRc0.Margin = new System.Windows.Forms.Padding(4);
            this.txtRc0.Maximum = 0D;
            this.txtRc0.Minimum = 0D;
            this.txtRc0.Name = "txtRc0";
            this.txtRc0.Physical = "Length";
            this.txtRc0.RangeCheck = false;
            this.txtRc0.RangeCheckWarningText = null;
            this.txtRc0.ReadOnly = false;
            this.txtRc0.ScientificFormat = false;
            this.txtRc0.ShowToolTip = false;
            this.txtRc0.ShowUnit = true;
            this.txtRc0.Size = new System.Drawing.Size(247, 24);
            this.txtRc0.StorageUnit = "mm";
            this.txtRc0.TabIndex = 5;
            this.txtRc0.Unit = "mm";
            this.txtRc0.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRc0.UnitOffset = 10;
            this.txtRc0.Value = 0D;
            this.txtRc0.ValueDouble = 0D;
            this.txtRc0.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtRc0_ValueChanged);
            // 
            // lblConeDistance
            // 
            this.lblConeDistance.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblConeDistance.Location = new System.Drawing.Point(7, 138);
            this.lblConeDistance.Margin = new System.Windows.Forms.Padding(4);
            this.lblConeDistance.Name = "lblConeDistance";
            this.lblConeDistance.ShowToolTip = false;
            this.lblConeDistance.Size = new System.Drawing.Size(355, 26);
            this.lblConeDistance.String = "Mean cone distance of the wheel, R|3m2";
            this.lblConeDistance.TabIndex = 39;
            this.lblConeDistance.TabStop = false;
            this.lblConeDistance.Tooltip = "";
            // 
            // lblCutterRadii
            // 
            this.lblCutterRadii.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblCutterRadii.Location = new System.Drawing.Point(7, 71);
            this.lblCutterRadii.Margin = new System.Windows.Forms.Padding(4);
            this.lblCutterRadii.Name = "lblCutterRadii";
            this.lblCutterRadii.ShowToolTip = false;
            this.lblCutterRadii.Size = new System.Drawing.Size(339, 26);
            this.lblCutterRadii.String = "Cutter radii, r|3c0";
            this.lblCutterRadii.TabIndex = 38;
            this.lblCutterRadii.TabStop = false;
            this.lblCutterRadii.Tooltip = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(606, 34);
            this.label1.TabIndex = 72;
            this.label1.Text = "Face load distribution factors are estimated according to ISO10300 part1 chapter 8.4 Method C\r\nTransverse load factors are estimated according to ISO10300 part1 chapter 9.3 Method B";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(588, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(239, 51);
            this.label2.TabIndex = 55;
            this.label2.Text = "The ISO23509 Annex E gives \r\na list of nominal cutter radii and \r\nnumber of blade groups of the cutter";
            // 
            // dlgCalKhbISO10300
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(911, 446);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxKf0);
            this.Controls.Add(this.txtKhBetaBe);
            this.Controls.Add(this.nmcpLabel4);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cboKF0);
            this.Controls.Add(this.nmcpLabel3);
            this.Controls.Add(this.cboMountingCondition);
            this.Controls.Add(this.nmcpLabel2);
            this.Controls.Add(this.cboVerificationPattern);
            this.Controls.Add(this.nmcpLabel5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "dlgCalKhbISO10300";
            this.Text = "Estimate faceload factors";
            this.groupBoxKf0.ResumeLayout(false);
            this.groupBoxKf0.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GALDALOR.NMCP.Common.Win.EnumComboBox cboVerificationPattern;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel5;
        private GALDALOR.NMCP.Common.Win.EnumComboBox cboMountingCondition;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
        private GALDALOR.NMCP.Common.Win.EnumComboBox cboKF0;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel4;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKhBetaBe;
        private System.Windows.Forms.GroupBox groupBoxKf0;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtZ0;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel6;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRm2;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRc0;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblConeDistance;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblCutterRadii;
        private System.Windows.Forms.RadioButton radioFaceMilling;
        private System.Windows.Forms.RadioButton radFaceHobbing;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel7;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKF0;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
