namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class DlgSquaregroove
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblD0;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblD;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblR;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtNotchRadius;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblMinorDiameter;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMinorDiameter;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtGreaterDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbGreaterDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblNotchRadius;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblB;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtSquareGroove;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblSquareGroove;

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
            this.lblD0 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblD = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblR = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtNotchRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtGreaterDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbGreaterDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblNotchRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblB = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSquareGroove = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblSquareGroove = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Size = new System.Drawing.Size(397, 91);
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.lblB);
            this.groupBoxInput.Controls.Add(this.txtSquareGroove);
            this.groupBoxInput.Controls.Add(this.lblSquareGroove);
            this.groupBoxInput.Controls.Add(this.lblD0);
            this.groupBoxInput.Controls.Add(this.lblD);
            this.groupBoxInput.Controls.Add(this.lblR);
            this.groupBoxInput.Controls.Add(this.txtNotchRadius);
            this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
            this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
            this.groupBoxInput.Controls.Add(this.txtGreaterDiameter);
            this.groupBoxInput.Controls.Add(this.lbGreaterDiameter);
            this.groupBoxInput.Controls.Add(this.lblNotchRadius);
            this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblNotchRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lbGreaterDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtGreaterDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtNotchRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblR, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblD, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblD0, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblSquareGroove, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtSquareGroove, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblB, 0);
            // 
            // btnCalculate
            // 
            this.btnCalculate.TabIndex = 4;
            // 
            // txtSCFt
            // 
            this.txtSCFt.ShowUnit = true;
            //
            // txtSCFb
            //
            this.txtSCFb.ShowUnit = true;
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
            // lblD0
            // 
            this.lblD0.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblD0.Location = new System.Drawing.Point(165, 46);
            this.lblD0.Name = "lblD0";
            this.lblD0.ShowToolTip = false;
            this.lblD0.Size = new System.Drawing.Size(32, 20);
            this.lblD0.String = "d = ";
            this.lblD0.TabIndex = 25;
            this.lblD0.TabStop = false;
            this.lblD0.Tooltip = "";
            // 
            // lblD
            // 
            this.lblD.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblD.Location = new System.Drawing.Point(165, 19);
            this.lblD.Name = "lblD";
            this.lblD.ShowToolTip = false;
            this.lblD.Size = new System.Drawing.Size(32, 20);
            this.lblD.String = "D = ";
            this.lblD.TabIndex = 24;
            this.lblD.TabStop = false;
            this.lblD.Tooltip = "";
            // 
            // lblR
            // 
            this.lblR.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblR.Location = new System.Drawing.Point(165, 73);
            this.lblR.Name = "lblR";
            this.lblR.ShowToolTip = false;
            this.lblR.Size = new System.Drawing.Size(32, 20);
            this.lblR.String = "r = ";
            this.lblR.TabIndex = 23;
            this.lblR.TabStop = false;
            this.lblR.Tooltip = "";
            // 
            // txtNotchRadius
            // 
            this.txtNotchRadius.Decimals = 1;
            this.txtNotchRadius.EditWidth = 49;
            this.txtNotchRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtNotchRadius.ForceNumeric = true;
            this.txtNotchRadius.ForeColor = System.Drawing.Color.Black;
            this.txtNotchRadius.FormatType = "";
            this.txtNotchRadius.Location = new System.Drawing.Point(203, 73);
            this.txtNotchRadius.LockNumericInput = false;
            this.txtNotchRadius.Maximum = 1000000000D;
            this.txtNotchRadius.Minimum = 0D;
            this.txtNotchRadius.Name = "txtNotchRadius";
            this.txtNotchRadius.Physical = "";
            this.txtNotchRadius.RangeCheck = false;
            this.txtNotchRadius.RangeCheckWarningText = "";
            this.txtNotchRadius.ReadOnly = false;
            this.txtNotchRadius.ScientificFormat = false;
            this.txtNotchRadius.ShowToolTip = false;
            this.txtNotchRadius.ShowUnit = true;
            this.txtNotchRadius.Size = new System.Drawing.Size(99, 21);
            this.txtNotchRadius.StorageUnit = "";
            this.txtNotchRadius.TabIndex = 2;
            this.txtNotchRadius.Unit = "[mm]";
            this.txtNotchRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtNotchRadius.UnitOffset = 5;
            this.txtNotchRadius.Value = 0D;
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinorDiameter.Location = new System.Drawing.Point(16, 46);
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 19;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // txtMinorDiameter
            // 
            this.txtMinorDiameter.Decimals = 1;
            this.txtMinorDiameter.EditWidth = 49;
            this.txtMinorDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinorDiameter.ForceNumeric = true;
            this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtMinorDiameter.FormatType = "";
            this.txtMinorDiameter.Location = new System.Drawing.Point(203, 46);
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
            // txtGreaterDiameter
            // 
            this.txtGreaterDiameter.Decimals = 1;
            this.txtGreaterDiameter.EditWidth = 49;
            this.txtGreaterDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtGreaterDiameter.ForceNumeric = true;
            this.txtGreaterDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtGreaterDiameter.FormatType = "";
            this.txtGreaterDiameter.Location = new System.Drawing.Point(203, 19);
            this.txtGreaterDiameter.LockNumericInput = false;
            this.txtGreaterDiameter.Maximum = 1000000000D;
            this.txtGreaterDiameter.Minimum = 0D;
            this.txtGreaterDiameter.Name = "txtGreaterDiameter";
            this.txtGreaterDiameter.Physical = "";
            this.txtGreaterDiameter.RangeCheck = false;
            this.txtGreaterDiameter.RangeCheckWarningText = "";
            this.txtGreaterDiameter.ReadOnly = false;
            this.txtGreaterDiameter.ScientificFormat = false;
            this.txtGreaterDiameter.ShowToolTip = false;
            this.txtGreaterDiameter.ShowUnit = true;
            this.txtGreaterDiameter.Size = new System.Drawing.Size(99, 21);
            this.txtGreaterDiameter.StorageUnit = "";
            this.txtGreaterDiameter.TabIndex = 0;
            this.txtGreaterDiameter.Unit = "[mm]";
            this.txtGreaterDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtGreaterDiameter.UnitOffset = 5;
            this.txtGreaterDiameter.Value = 0D;
            // 
            // lbGreaterDiameter
            // 
            this.lbGreaterDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbGreaterDiameter.Location = new System.Drawing.Point(16, 19);
            this.lbGreaterDiameter.Name = "lbGreaterDiameter";
            this.lbGreaterDiameter.ShowToolTip = false;
            this.lbGreaterDiameter.Size = new System.Drawing.Size(113, 20);
            this.lbGreaterDiameter.String = "Greater diameter:";
            this.lbGreaterDiameter.TabIndex = 18;
            this.lbGreaterDiameter.TabStop = false;
            this.lbGreaterDiameter.Tooltip = "";
            // 
            // lblNotchRadius
            // 
            this.lblNotchRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblNotchRadius.Location = new System.Drawing.Point(16, 73);
            this.lblNotchRadius.Name = "lblNotchRadius";
            this.lblNotchRadius.ShowToolTip = false;
            this.lblNotchRadius.Size = new System.Drawing.Size(113, 20);
            this.lblNotchRadius.String = "Notch radius:";
            this.lblNotchRadius.TabIndex = 20;
            this.lblNotchRadius.TabStop = false;
            this.lblNotchRadius.Tooltip = "";
            // 
            // lblB
            // 
            this.lblB.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblB.Location = new System.Drawing.Point(165, 99);
            this.lblB.Name = "lblB";
            this.lblB.ShowToolTip = false;
            this.lblB.Size = new System.Drawing.Size(32, 20);
            this.lblB.String = "b = ";
            this.lblB.TabIndex = 28;
            this.lblB.TabStop = false;
            this.lblB.Tooltip = "";
            // 
            // txtSquareGroove
            // 
            this.txtSquareGroove.Decimals = 1;
            this.txtSquareGroove.EditWidth = 49;
            this.txtSquareGroove.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSquareGroove.ForceNumeric = true;
            this.txtSquareGroove.ForeColor = System.Drawing.Color.Black;
            this.txtSquareGroove.FormatType = "";
            this.txtSquareGroove.Location = new System.Drawing.Point(203, 99);
            this.txtSquareGroove.LockNumericInput = false;
            this.txtSquareGroove.Maximum = 1000000000D;
            this.txtSquareGroove.Minimum = 0D;
            this.txtSquareGroove.Name = "txtSquareGroove";
            this.txtSquareGroove.Physical = "";
            this.txtSquareGroove.RangeCheck = false;
            this.txtSquareGroove.RangeCheckWarningText = "";
            this.txtSquareGroove.ReadOnly = false;
            this.txtSquareGroove.ScientificFormat = false;
            this.txtSquareGroove.ShowToolTip = false;
            this.txtSquareGroove.ShowUnit = true;
            this.txtSquareGroove.Size = new System.Drawing.Size(99, 21);
            this.txtSquareGroove.StorageUnit = "";
            this.txtSquareGroove.TabIndex = 3;
            this.txtSquareGroove.Unit = "[mm]";
            this.txtSquareGroove.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtSquareGroove.UnitOffset = 5;
            this.txtSquareGroove.Value = 0D;
            // 
            // lblSquareGroove
            // 
            this.lblSquareGroove.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSquareGroove.Location = new System.Drawing.Point(16, 99);
            this.lblSquareGroove.Name = "lblSquareGroove";
            this.lblSquareGroove.ShowToolTip = false;
            this.lblSquareGroove.Size = new System.Drawing.Size(143, 20);
            this.lblSquareGroove.String = "Width of square groove:";
            this.lblSquareGroove.TabIndex = 26;
            this.lblSquareGroove.TabStop = false;
            this.lblSquareGroove.Tooltip = "";
            // 
            // DlgSquaregroove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(409, 625);
            this.Name = "DlgSquaregroove";
            this.Text = "Square groove (Circlip)";
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
