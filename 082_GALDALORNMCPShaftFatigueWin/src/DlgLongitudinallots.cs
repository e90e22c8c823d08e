/*
 * Edits the geometry of a longitudinal shaft slot and runs the shared factor calculation on it.
 * The constructor clones the incoming load case, fills the fields from that clone in InitialForm,
 * and only then wires up the width handler. btnCalculate_Click copies the four field values back
 * into the clone and passes it to CalculateFactors. The clone is the only load case the dialog
 * reads or writes, and a change to the slot width resets the end radius to half of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// Dialog for a shaft notch of type longitudinal slot; edits a copy of the load case and passes
    /// it to the shared factor calculation.
    /// </summary>
    public class DlgLongitudinallots : DlgBase
    {
        #region Construction

        public DlgLongitudinallots(LoadCase dm)
        {
            this.InitializeComponent();
            // Works on a clone, so edits made here never reach the caller's load case directly.
            this._tempDm = dm.Clone();
            // Only the three editable fields get the SetDefaultValue handler on Leave; the minor
            // diameter field is read-only and is left out.
            this.txtTotalLengthSlot.Leave += new System.EventHandler(this.SetDefaultValue);
            this.txtSlotWidth.Leave += new System.EventHandler(this.SetDefaultValue);
            this.txtSlotEndRadius.Leave += new System.EventHandler(this.SetDefaultValue);
            this.txtSlotWidth.ValueChanged -= new TextBoxNumeric.ValueChangedHandler(this.txtSlotWidth_ValueChanged);
            InitialForm();
            // The designer creates these four labels with ShowToolTip off, so tooltips are
            // switched on here before their texts are set.
            this.lbTotalLengthSlot.ShowToolTip = this.lblMinorDiameter.ShowToolTip = this.lblSlotWidth.ShowToolTip = this.lblSlotEndRadius.ShowToolTip = true;
            this.lbTotalLengthSlot.Tooltip = "Total slot length";
            this.lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            this.lblSlotWidth.Tooltip = "Slot width";
            this.lblSlotEndRadius.Tooltip = "Notch radius";
            // Subscribed only after InitialForm, so loading a saved width does not overwrite the
            // saved end radius with half of it.
            this.txtSlotWidth.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtSlotWidth_ValueChanged);
        }

        #endregion Construction

        #region Form Properties & Method

        public override void InitialForm()
        {
            this.pictureBoxDrawing.Image = global::GALDALOR.NMCP.ShaftFatigue.Win.Properties.Resources.NotchSlot;
            // Stored values are loaded only when the case already holds this notch type; otherwise
            // the fields keep their zero defaults. The minor diameter is always the case's.
            if (this._tempDm.NotchType == "Longitudinal Slot")
            {
                this.txtTotalLengthSlot.Value = this._tempDm.L;
                this.txtSlotWidth.Value = this._tempDm.E;
                this.txtSlotEndRadius.Value = this._tempDm.R;
            }
            this.txtMinorDiameter.Value = this._tempDm.Dout;
            // The SCFb and CIFhb output rows are hidden for this notch type, and the location
            // moves below fill the space they leave.
            this.lblSCFb.Visible = this.lblCIFhb.Visible = this.unitSCFb.Visible = this.unitCIFhb.Visible = this.txtSCFb.Visible = this.txtCIFhb.Visible = false;
            // Order matters: the CIFht row takes CIFl's old spot before CIFl moves into the hidden
            // SCFb spot, closing the gap left by the hidden rows.
            this.lblCIFht.Location = this.lblCIFl.Location;
            this.unitCIFht.Location = this.unitCIFl.Location;
            this.txtCIFht.Location = this.txtCIFl.Location;
            this.lblCIFl.Location = this.lblSCFb.Location;
            this.unitCIFl.Location = this.unitSCFb.Location;
            this.txtCIFl.Location = this.txtSCFb.Location;
            AdjustSize();
        }

        /// <summary>
        /// Calculate button's click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void btnCalculate_Click(object sender, EventArgs e)
        {
            // All four inputs are written back, the read-only diameter included, so the clone
            // holds exactly what the form shows when the calculation runs. No range check applies
            // here, since RangeCheck is off on every field.
            this._tempDm.Dout = this.txtMinorDiameter.Value;
            this._tempDm.L = this.txtTotalLengthSlot.Value;
            this._tempDm.E = this.txtSlotWidth.Value;
            this._tempDm.R = this.txtSlotEndRadius.Value;
            CalculateFactors(this._tempDm);
        }

        /// <summary>
        /// Runs on each width change after construction, so a radius other than half the width has
        /// to be entered after the width.
        /// </summary>
        private void txtSlotWidth_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Resets the end radius to half the width, e.g. width 8.0 mm gives r = 4.0 mm,
            // replacing any radius typed earlier.
            txtSlotEndRadius.Value = 0.5 * txtSlotWidth.Value;
        }
        #endregion Form Properties & Method

        #region Designer Generated Codes

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab order runs diameter (0), total length (1), width (2) and end radius (3), then
        /// Calculate (4). Every input shows one decimal with a [mm] unit and has a minimum of 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblR = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSlotEndRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblSlotEndRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblL = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblD0 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblE = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSlotWidth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbTotalLengthSlot = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtTotalLengthSlot = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSlotWidth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Size = new System.Drawing.Size(397, 90);
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.lblR);
            this.groupBoxInput.Controls.Add(this.txtSlotEndRadius);
            this.groupBoxInput.Controls.Add(this.lblSlotEndRadius);
            this.groupBoxInput.Controls.Add(this.lblL);
            this.groupBoxInput.Controls.Add(this.lblD0);
            this.groupBoxInput.Controls.Add(this.lblE);
            this.groupBoxInput.Controls.Add(this.txtSlotWidth);
            this.groupBoxInput.Controls.Add(this.lbTotalLengthSlot);
            this.groupBoxInput.Controls.Add(this.txtTotalLengthSlot);
            this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
            this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
            this.groupBoxInput.Controls.Add(this.lblSlotWidth);
            this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblSlotWidth, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtTotalLengthSlot, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lbTotalLengthSlot, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtSlotWidth, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblE, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblD0, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblL, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblSlotEndRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtSlotEndRadius, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblR, 0);
            this.btnCalculate.TabIndex = 4;
            this.txtSCFt.ShowUnit = true;
            this.txtCIFhb.ShowUnit = true;
            this.txtCIFht.ShowUnit = true;
            this.txtCIFl.ShowUnit = true;
            this.txtSCFb.ShowUnit = true;
            // 
            // lblR
            // 
            this.lblR.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblR.Location = new System.Drawing.Point(165, 99);
            this.lblR.Name = "lblR";
            this.lblR.ShowToolTip = false;
            this.lblR.Size = new System.Drawing.Size(32, 20);
            this.lblR.String = "r = ";
            this.lblR.TabIndex = 40;
            this.lblR.TabStop = false;
            this.lblR.Tooltip = "";
            // 
            // txtSlotEndRadius
            // 
            this.txtSlotEndRadius.Decimals = 1;
            this.txtSlotEndRadius.EditWidth = 49;
            this.txtSlotEndRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSlotEndRadius.ForceNumeric = true;
            this.txtSlotEndRadius.ForeColor = System.Drawing.Color.Black;
            this.txtSlotEndRadius.FormatType = "";
            this.txtSlotEndRadius.Location = new System.Drawing.Point(203, 99);
            this.txtSlotEndRadius.LockNumericInput = false;
            this.txtSlotEndRadius.Maximum = 1000000000D;
            this.txtSlotEndRadius.Minimum = 0D;
            this.txtSlotEndRadius.Name = "txtSlotEndRadius";
            this.txtSlotEndRadius.Physical = "";
            this.txtSlotEndRadius.RangeCheck = false;
            this.txtSlotEndRadius.RangeCheckWarningText = "";
            this.txtSlotEndRadius.ReadOnly = false;
            this.txtSlotEndRadius.ScientificFormat = false;
            this.txtSlotEndRadius.ShowToolTip = false;
            this.txtSlotEndRadius.ShowUnit = true;
            this.txtSlotEndRadius.Size = new System.Drawing.Size(99, 21);
            this.txtSlotEndRadius.StorageUnit = "";
            this.txtSlotEndRadius.TabIndex = 3;
            this.txtSlotEndRadius.Unit = "[mm]";
            this.txtSlotEndRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtSlotEndRadius.UnitOffset = 5;
            this.txtSlotEndRadius.Value = 0D;
            // 
            // lblSlotEndRadius
            // 
            this.lblSlotEndRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSlotEndRadius.Location = new System.Drawing.Point(16, 99);
            this.lblSlotEndRadius.Name = "lblSlotEndRadius";
            this.lblSlotEndRadius.ShowToolTip = false;
            this.lblSlotEndRadius.Size = new System.Drawing.Size(113, 20);
            this.lblSlotEndRadius.String = "Slot end radius:";
            this.lblSlotEndRadius.TabIndex = 38;
            this.lblSlotEndRadius.TabStop = false;
            this.lblSlotEndRadius.Tooltip = "";
            // 
            // lblL
            // 
            this.lblL.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblL.Location = new System.Drawing.Point(165, 46);
            this.lblL.Name = "lblL";
            this.lblL.ShowToolTip = false;
            this.lblL.Size = new System.Drawing.Size(32, 20);
            this.lblL.String = "l = ";
            this.lblL.TabIndex = 37;
            this.lblL.TabStop = false;
            this.lblL.Tooltip = "";
            // 
            // lblD0
            // 
            this.lblD0.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblD0.Location = new System.Drawing.Point(165, 19);
            this.lblD0.Name = "lblD0";
            this.lblD0.ShowToolTip = false;
            this.lblD0.Size = new System.Drawing.Size(32, 20);
            this.lblD0.String = "d = ";
            this.lblD0.TabIndex = 36;
            this.lblD0.TabStop = false;
            this.lblD0.Tooltip = "";
            // 
            // lblE
            // 
            this.lblE.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblE.Location = new System.Drawing.Point(165, 73);
            this.lblE.Name = "lblE";
            this.lblE.ShowToolTip = false;
            this.lblE.Size = new System.Drawing.Size(32, 20);
            this.lblE.String = "e = ";
            this.lblE.TabIndex = 35;
            this.lblE.TabStop = false;
            this.lblE.Tooltip = "";
            // 
            // txtSlotWidth
            // 
            this.txtSlotWidth.Decimals = 1;
            this.txtSlotWidth.EditWidth = 49;
            this.txtSlotWidth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSlotWidth.ForceNumeric = true;
            this.txtSlotWidth.ForeColor = System.Drawing.Color.Black;
            this.txtSlotWidth.FormatType = "";
            this.txtSlotWidth.Location = new System.Drawing.Point(203, 73);
            this.txtSlotWidth.LockNumericInput = false;
            this.txtSlotWidth.Maximum = 1000000000D;
            this.txtSlotWidth.Minimum = 0D;
            this.txtSlotWidth.Name = "txtSlotWidth";
            this.txtSlotWidth.Physical = "";
            this.txtSlotWidth.RangeCheck = false;
            this.txtSlotWidth.RangeCheckWarningText = "";
            this.txtSlotWidth.ReadOnly = false;
            this.txtSlotWidth.ScientificFormat = false;
            this.txtSlotWidth.ShowToolTip = false;
            this.txtSlotWidth.ShowUnit = true;
            this.txtSlotWidth.Size = new System.Drawing.Size(99, 21);
            this.txtSlotWidth.StorageUnit = "";
            this.txtSlotWidth.TabIndex = 2;
            this.txtSlotWidth.Unit = "[mm]";
            this.txtSlotWidth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtSlotWidth.UnitOffset = 5;
            this.txtSlotWidth.Value = 0D;
            // 
            // lbTotalLengthSlot
            // 
            this.lbTotalLengthSlot.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbTotalLengthSlot.Location = new System.Drawing.Point(16, 46);
            this.lbTotalLengthSlot.Name = "lbTotalLengthSlot";
            this.lbTotalLengthSlot.ShowToolTip = false;
            this.lbTotalLengthSlot.Size = new System.Drawing.Size(113, 20);
            this.lbTotalLengthSlot.String = "Total length of slot:";
            this.lbTotalLengthSlot.TabIndex = 31;
            this.lbTotalLengthSlot.TabStop = false;
            this.lbTotalLengthSlot.Tooltip = "";
            // 
            // txtTotalLengthSlot
            // 
            this.txtTotalLengthSlot.Decimals = 1;
            this.txtTotalLengthSlot.EditWidth = 49;
            this.txtTotalLengthSlot.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTotalLengthSlot.ForceNumeric = true;
            this.txtTotalLengthSlot.ForeColor = System.Drawing.Color.Black;
            this.txtTotalLengthSlot.FormatType = "";
            this.txtTotalLengthSlot.Location = new System.Drawing.Point(203, 46);
            this.txtTotalLengthSlot.LockNumericInput = false;
            this.txtTotalLengthSlot.Maximum = 1000000000D;
            this.txtTotalLengthSlot.Minimum = 0D;
            this.txtTotalLengthSlot.Name = "txtTotalLengthSlot";
            this.txtTotalLengthSlot.Physical = "";
            this.txtTotalLengthSlot.RangeCheck = false;
            this.txtTotalLengthSlot.RangeCheckWarningText = "";
            this.txtTotalLengthSlot.ReadOnly = false;
            this.txtTotalLengthSlot.ScientificFormat = false;
            this.txtTotalLengthSlot.ShowToolTip = false;
            this.txtTotalLengthSlot.ShowUnit = true;
            this.txtTotalLengthSlot.Size = new System.Drawing.Size(99, 21);
            this.txtTotalLengthSlot.StorageUnit = "";
            this.txtTotalLengthSlot.TabIndex = 1;
            this.txtTotalLengthSlot.Unit = "[mm]";
            this.txtTotalLengthSlot.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtTotalLengthSlot.UnitOffset = 5;
            this.txtTotalLengthSlot.Value = 0D;
            // 
            // txtMinorDiameter
            // 
            this.txtMinorDiameter.Decimals = 1;
            this.txtMinorDiameter.EditWidth = 49;
            this.txtMinorDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinorDiameter.ForceNumeric = true;
            this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtMinorDiameter.FormatType = "";
            this.txtMinorDiameter.Location = new System.Drawing.Point(203, 19);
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
            this.txtMinorDiameter.TabIndex = 0;
            this.txtMinorDiameter.Unit = "[mm]";
            this.txtMinorDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtMinorDiameter.UnitOffset = 5;
            this.txtMinorDiameter.Value = 0D;
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinorDiameter.Location = new System.Drawing.Point(16, 19);
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 30;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // lblSlotWidth
            // 
            this.lblSlotWidth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSlotWidth.Location = new System.Drawing.Point(16, 73);
            this.lblSlotWidth.Name = "lblSlotWidth";
            this.lblSlotWidth.ShowToolTip = false;
            this.lblSlotWidth.Size = new System.Drawing.Size(113, 20);
            this.lblSlotWidth.String = "Slot width:";
            this.lblSlotWidth.TabIndex = 32;
            this.lblSlotWidth.TabStop = false;
            this.lblSlotWidth.Tooltip = "";
            // 
            // DlgLongitudinallots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(409, 625);
            this.Name = "DlgLongitudinallots";
            this.Text = "Longitudinal slot";
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxInput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private NMCPLabel lblR;
        private TextBoxNumeric txtSlotEndRadius;
        private NMCPLabel lblSlotEndRadius;
        private NMCPLabel lblL;
        private NMCPLabel lblD0;
        private NMCPLabel lblE;
        private TextBoxNumeric txtSlotWidth;
        private NMCPLabel lbTotalLengthSlot;
        private TextBoxNumeric txtTotalLengthSlot;
        private TextBoxNumeric txtMinorDiameter;
        private NMCPLabel lblMinorDiameter;
        private NMCPLabel lblSlotWidth;
        #endregion
    }
}
