namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class DlgUnotchs
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
            this.txtFilletRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtGreatDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblFilletRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblGreatDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.txtFilletRadius);
            this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
            this.groupBoxInput.Controls.Add(this.txtGreatDiameter);
            this.groupBoxInput.Controls.Add(this.lblFilletRadius);
            this.groupBoxInput.Controls.Add(this.nmcpLabel3);
            this.groupBoxInput.Controls.Add(this.nmcpLabel2);
            this.groupBoxInput.Controls.Add(this.nmcpLabel1);
            this.groupBoxInput.Controls.Add(this.lblGreatDiameter);
            this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
            this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblGreatDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel1, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel2, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel3, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblFilletRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtGreatDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtFilletRadius, 0);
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
            // txtFilletRadius
            // 
            this.txtFilletRadius.Decimals = 1;
            this.txtFilletRadius.EditWidth = 49;
            this.txtFilletRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtFilletRadius.ForceNumeric = true;
            this.txtFilletRadius.ForeColor = System.Drawing.Color.Black;
            this.txtFilletRadius.FormatType = "";
            this.txtFilletRadius.Location = new System.Drawing.Point(203, 68);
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
            this.txtFilletRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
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
            this.txtMinorDiameter.Location = new System.Drawing.Point(203, 43);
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
            this.txtMinorDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtMinorDiameter.UnitOffset = 5;
            this.txtMinorDiameter.Value = 0D;
            // 
            // txtGreatDiameter
            // 
            this.txtGreatDiameter.Decimals = 1;
            this.txtGreatDiameter.EditWidth = 49;
            this.txtGreatDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtGreatDiameter.ForceNumeric = true;
            this.txtGreatDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtGreatDiameter.FormatType = "";
            this.txtGreatDiameter.Location = new System.Drawing.Point(203, 19);
            this.txtGreatDiameter.LockNumericInput = false;
            this.txtGreatDiameter.Maximum = 1000000000D;
            this.txtGreatDiameter.Minimum = 0D;
            this.txtGreatDiameter.Name = "txtGreatDiameter";
            this.txtGreatDiameter.Physical = "";
            this.txtGreatDiameter.RangeCheck = false;
            this.txtGreatDiameter.RangeCheckWarningText = "";
            this.txtGreatDiameter.ReadOnly = false;
            this.txtGreatDiameter.ScientificFormat = false;
            this.txtGreatDiameter.ShowToolTip = false;
            this.txtGreatDiameter.ShowUnit = true;
            this.txtGreatDiameter.Size = new System.Drawing.Size(99, 21);
            this.txtGreatDiameter.StorageUnit = "";
            this.txtGreatDiameter.TabIndex = 0;
            this.txtGreatDiameter.Unit = "[mm]";
            this.txtGreatDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtGreatDiameter.UnitOffset = 5;
            this.txtGreatDiameter.Value = 0D;
            // 
            // lblFilletRadius
            // 
            this.lblFilletRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblFilletRadius.Location = new System.Drawing.Point(16, 68);
            this.lblFilletRadius.Name = "lblFilletRadius";
            this.lblFilletRadius.ShowToolTip = false;
            this.lblFilletRadius.Size = new System.Drawing.Size(113, 20);
            this.lblFilletRadius.String = "Fillet radius:";
            this.lblFilletRadius.TabIndex = 11;
            this.lblFilletRadius.TabStop = false;
            this.lblFilletRadius.Tooltip = "";
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel3.Location = new System.Drawing.Point(165, 68);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel3.String = "r = ";
            this.nmcpLabel3.TabIndex = 9;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(165, 43);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.ShowToolTip = false;
            this.nmcpLabel2.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel2.String = "d = ";
            this.nmcpLabel2.TabIndex = 5;
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Tooltip = "";
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel1.Location = new System.Drawing.Point(165, 20);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.ShowToolTip = false;
            this.nmcpLabel1.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel1.String = "D = ";
            this.nmcpLabel1.TabIndex = 7;
            this.nmcpLabel1.TabStop = false;
            this.nmcpLabel1.Tooltip = "";
            // 
            // lblGreatDiameter
            // 
            this.lblGreatDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblGreatDiameter.Location = new System.Drawing.Point(16, 19);
            this.lblGreatDiameter.Name = "lblGreatDiameter";
            this.lblGreatDiameter.ShowToolTip = false;
            this.lblGreatDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblGreatDiameter.String = "Great diameter:";
            this.lblGreatDiameter.TabIndex = 6;
            this.lblGreatDiameter.TabStop = false;
            this.lblGreatDiameter.Tooltip = "";
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinorDiameter.Location = new System.Drawing.Point(16, 42);
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 8;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // DlgUnotchs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(409, 625);
            this.Name = "DlgUnotchs";
            this.Text = "Groove (U-notch)";
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtFilletRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMinorDiameter;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtGreatDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblFilletRadius;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel1;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblGreatDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblMinorDiameter;
        #endregion
    }
}
