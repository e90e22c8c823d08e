namespace GALDALOR.NMCP.ShaftFatigue.Win {
    partial class DlgKeyways {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cboKeywayType = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.txtFilletRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFilletRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKeywayType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.cboKeywayType);
            this.groupBoxInput.Controls.Add(this.txtFilletRadius);
            this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
            this.groupBoxInput.Controls.Add(this.lblFilletRadius);
            this.groupBoxInput.Controls.Add(this.lblKeywayType);
            this.groupBoxInput.Controls.Add(this.nmcpLabel3);
            this.groupBoxInput.Controls.Add(this.nmcpLabel2);
            this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
            this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel2, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel3, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblKeywayType, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblFilletRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtFilletRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.cboKeywayType, 0);
            // 
            // btnCalculate
            // 
            this.btnCalculate.TabIndex = 3;
            // 
            // txtSCFt
            // 
            this.txtSCFt.ShowUnit = true;
            // 
            // txtCIFhb
            // 
            this.txtCIFhb.ShowUnit = true;
            // 
            // txtCIFht
            // 
            this.txtCIFht.ShowUnit = true;
            // 
            // txtCIFl
            // 
            this.txtCIFl.ShowUnit = true;
            // 
            // txtSCFb
            // 
            this.txtSCFb.ShowUnit = true;
            // 
            // cboKeywayType
            // 
            this.cboKeywayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKeywayType.FormattingEnabled = true;
            this.cboKeywayType.Location = new System.Drawing.Point(135, 15);
            this.cboKeywayType.Name = "cboKeywayType";
            this.cboKeywayType.Size = new System.Drawing.Size(161, 21);
            this.cboKeywayType.TabIndex = 0;
            this.cboKeywayType.SelectedIndexChanged += new System.EventHandler(this.cboKeywayType_SelectedIndexChanged);
            // 
            // txtFilletRadius
            // 
            this.txtFilletRadius.Decimals = 1;
            this.txtFilletRadius.EditWidth = 49;
            this.txtFilletRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtFilletRadius.ForceNumeric = true;
            this.txtFilletRadius.ForeColor = System.Drawing.Color.Black;
            this.txtFilletRadius.FormatType = "";
            this.txtFilletRadius.Location = new System.Drawing.Point(206, 79);
            this.txtFilletRadius.LockNumericInput = false;
            this.txtFilletRadius.Maximum = 1000000000D;
            this.txtFilletRadius.Minimum = 0D;
            this.txtFilletRadius.Name = "txtFilletRadius";
            this.txtFilletRadius.Physical = "";
            this.txtFilletRadius.RangeCheck = false;
            this.txtFilletRadius.RangeCheckWarningText = "";
            this.txtFilletRadius.ReadOnly = false;
            this.txtFilletRadius.ScientificFormat = false;
            this.txtFilletRadius.ShowToolTip = false;
            this.txtFilletRadius.ShowUnit = true;
            this.txtFilletRadius.Size = new System.Drawing.Size(99, 21);
            this.txtFilletRadius.StorageUnit = "";
            this.txtFilletRadius.TabIndex = 2;
            this.txtFilletRadius.Unit = "[mm]";
            this.txtFilletRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtFilletRadius.UnitOffset = 5;
            this.txtFilletRadius.Value = 0D;
            // 
            // txtMinorDiameter
            // 
            this.txtMinorDiameter.Decimals = 1;
            this.txtMinorDiameter.EditWidth = 49;
            this.txtMinorDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinorDiameter.ForceNumeric = true;
            this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtMinorDiameter.FormatType = "";
            this.txtMinorDiameter.Location = new System.Drawing.Point(206, 47);
            this.txtMinorDiameter.LockNumericInput = false;
            this.txtMinorDiameter.Maximum = 1000000000D;
            this.txtMinorDiameter.Minimum = 0D;
            this.txtMinorDiameter.Name = "txtMinorDiameter";
            this.txtMinorDiameter.Physical = "";
            this.txtMinorDiameter.RangeCheck = false;
            this.txtMinorDiameter.RangeCheckWarningText = "";
            this.txtMinorDiameter.ReadOnly = true;
            this.txtMinorDiameter.ScientificFormat = false;
            this.txtMinorDiameter.ShowToolTip = false;
            this.txtMinorDiameter.ShowUnit = true;
            this.txtMinorDiameter.Size = new System.Drawing.Size(99, 21);
            this.txtMinorDiameter.StorageUnit = "";
            this.txtMinorDiameter.TabIndex = 1;
            this.txtMinorDiameter.Unit = "[mm]";
            this.txtMinorDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMinorDiameter.UnitOffset = 5;
            this.txtMinorDiameter.Value = 0D;
            // 
            // lblFilletRadius
            //             
            this.lblFilletRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFilletRadius.Location = new System.Drawing.Point(16, 80);
            this.lblFilletRadius.Name = "lblFilletRadius";
            this.lblFilletRadius.ShowToolTip = false;
            this.lblFilletRadius.Size = new System.Drawing.Size(113, 20);
            this.lblFilletRadius.String = "Fillet radius:";
            this.lblFilletRadius.TabIndex = 10;
            this.lblFilletRadius.TabStop = false;
            this.lblFilletRadius.Tooltip = "";
            // 
            // lblKeywayType
            // 
            this.lblKeywayType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblKeywayType.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKeywayType.Location = new System.Drawing.Point(16, 16);
            this.lblKeywayType.Name = "lblKeywayType";
            this.lblKeywayType.ShowToolTip = false;
            this.lblKeywayType.Size = new System.Drawing.Size(113, 20);
            this.lblKeywayType.String = "Keyway type:";
            this.lblKeywayType.TabIndex = 8;
            this.lblKeywayType.TabStop = false;
            this.lblKeywayType.Tooltip = "";
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel3.Location = new System.Drawing.Point(168, 80);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel3.String = "r = ";
            this.nmcpLabel3.TabIndex = 5;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(168, 48);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.ShowToolTip = false;
            this.nmcpLabel2.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel2.String = "d = ";
            this.nmcpLabel2.TabIndex = 6;
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Tooltip = "";
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinorDiameter.Location = new System.Drawing.Point(16, 48);
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 7;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // DlgKeyways
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 625);
            this.Name = "DlgKeyways";
            this.Text = "Keyways";
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxInput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Common.Win.EnumComboBox cboKeywayType;
        private Common.Win.TextBoxNumeric txtFilletRadius;
        private Common.Win.TextBoxNumeric txtMinorDiameter;
        private Common.Win.NMCPLabel lblFilletRadius;
        private Common.Win.NMCPLabel lblKeywayType;
        private Common.Win.NMCPLabel nmcpLabel3;
        private Common.Win.NMCPLabel nmcpLabel2;
        private Common.Win.NMCPLabel lblMinorDiameter;
    }
}
