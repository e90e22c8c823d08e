/*
 * Dialog for entering radial-hole notch data on a copy of a load case and computing its factors.
 * The constructor clones the given LoadCase into _tempDm, and every later step reads or writes
 * only that copy. InitialForm fills the hole-type list with two entries and restores the saved
 * choice and sizes. Changing the hole type switches whether the eccentric-bore radius is editable,
 * and which drawing is shown. The Calculate button writes the three inputs back into the copy and
 * hands it to CalculateFactors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.NMCP.ShaftFatigue.Data;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public class DlgRadialHoles : DlgBase
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GALDALOR.NMCP.Common.Win.EnumComboBox cboHoleType;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtDiameterOfHole;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRadiusToEccentricBore;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMinorDiameter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblDh;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblHoleType;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel4;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblRec;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblMinorDiameter;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// This method is required for auto Designer support - 
        /// do not modify the content of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboHoleType = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.txtDiameterOfHole = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRadiusToEccentricBore = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinorDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblDh = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblHoleType = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblRec = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMinorDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.cboHoleType);
            this.groupBoxInput.Controls.Add(this.txtDiameterOfHole);
            this.groupBoxInput.Controls.Add(this.txtRadiusToEccentricBore);
            this.groupBoxInput.Controls.Add(this.txtMinorDiameter);
            this.groupBoxInput.Controls.Add(this.lblDh);
            this.groupBoxInput.Controls.Add(this.lblHoleType);
            this.groupBoxInput.Controls.Add(this.nmcpLabel4);
            this.groupBoxInput.Controls.Add(this.nmcpLabel3);
            this.groupBoxInput.Controls.Add(this.nmcpLabel2);
            this.groupBoxInput.Controls.Add(this.lblRec);
            this.groupBoxInput.Controls.Add(this.lblMinorDiameter);
            this.groupBoxInput.Controls.SetChildIndex(this.btnCalculate, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblRec, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel2, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel3, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.nmcpLabel4, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblHoleType, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.lblDh, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtMinorDiameter, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtRadiusToEccentricBore, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.txtDiameterOfHole, 0);
            this.groupBoxInput.Controls.SetChildIndex(this.cboHoleType, 0);
            this.btnCalculate.TabIndex = 4;
            this.txtSCFt.ShowUnit = true;
            this.txtCIFhb.ShowUnit = true;
            this.txtCIFht.ShowUnit = true;
            this.txtCIFl.ShowUnit = true;
            this.txtSCFb.ShowUnit = true;
            // 
            // cboHoleType
            // 
            this.cboHoleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHoleType.FormattingEnabled = true;
            this.cboHoleType.Location = new System.Drawing.Point(152, 16);
            this.cboHoleType.Name = "cboHoleType";
            this.cboHoleType.Size = new System.Drawing.Size(161, 21);
            this.cboHoleType.TabIndex = 0;
            this.cboHoleType.SelectedIndexChanged += new System.EventHandler(this.cboHoleType_SelectedIndexChanged);
            // 
            // txtDiameterOfHole
            // 
            this.txtDiameterOfHole.Decimals = 1;
            this.txtDiameterOfHole.EditWidth = 49;
            this.txtDiameterOfHole.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDiameterOfHole.ForceNumeric = true;
            this.txtDiameterOfHole.ForeColor = System.Drawing.Color.Black;
            this.txtDiameterOfHole.FormatType = "";
            this.txtDiameterOfHole.Location = new System.Drawing.Point(214, 70);
            this.txtDiameterOfHole.LockNumericInput = false;
            this.txtDiameterOfHole.Maximum = 1000000000D;
            this.txtDiameterOfHole.Minimum = 0D;
            this.txtDiameterOfHole.Name = "txtDiameterOfHole";
            this.txtDiameterOfHole.Physical = "";
            this.txtDiameterOfHole.RangeCheck = false;
            this.txtDiameterOfHole.RangeCheckWarningText = "";
            this.txtDiameterOfHole.ReadOnly = false;
            this.txtDiameterOfHole.ScientificFormat = false;
            this.txtDiameterOfHole.ShowToolTip = false;
            this.txtDiameterOfHole.ShowUnit = true;
            this.txtDiameterOfHole.Size = new System.Drawing.Size(99, 21);
            this.txtDiameterOfHole.StorageUnit = "";
            this.txtDiameterOfHole.TabIndex = 2;
            this.txtDiameterOfHole.Unit = "[mm]";
            this.txtDiameterOfHole.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtDiameterOfHole.UnitOffset = 5;
            this.txtDiameterOfHole.Value = 0D;
            // 
            // txtRadiusToEccentricBore
            // 
            this.txtRadiusToEccentricBore.Decimals = 1;
            this.txtRadiusToEccentricBore.EditWidth = 49;
            this.txtRadiusToEccentricBore.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRadiusToEccentricBore.ForceNumeric = true;
            this.txtRadiusToEccentricBore.ForeColor = System.Drawing.Color.Black;
            this.txtRadiusToEccentricBore.FormatType = "";
            this.txtRadiusToEccentricBore.Location = new System.Drawing.Point(214, 97);
            this.txtRadiusToEccentricBore.LockNumericInput = false;
            this.txtRadiusToEccentricBore.Maximum = 1000000000D;
            this.txtRadiusToEccentricBore.Minimum = 0D;
            this.txtRadiusToEccentricBore.Name = "txtRadiusToEccentricBore";
            this.txtRadiusToEccentricBore.Physical = "";
            this.txtRadiusToEccentricBore.RangeCheck = false;
            this.txtRadiusToEccentricBore.RangeCheckWarningText = "";
            this.txtRadiusToEccentricBore.ReadOnly = false;
            this.txtRadiusToEccentricBore.ScientificFormat = false;
            this.txtRadiusToEccentricBore.ShowToolTip = false;
            this.txtRadiusToEccentricBore.ShowUnit = true;
            this.txtRadiusToEccentricBore.Size = new System.Drawing.Size(99, 21);
            this.txtRadiusToEccentricBore.StorageUnit = "";
            this.txtRadiusToEccentricBore.TabIndex = 3;
            this.txtRadiusToEccentricBore.Unit = "[mm]";
            this.txtRadiusToEccentricBore.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRadiusToEccentricBore.UnitOffset = 5;
            this.txtRadiusToEccentricBore.Value = 0D;
            // 
            // txtMinorDiameter
            // 
            this.txtMinorDiameter.Decimals = 1;
            this.txtMinorDiameter.EditWidth = 49;
            this.txtMinorDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinorDiameter.ForceNumeric = true;
            this.txtMinorDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtMinorDiameter.FormatType = "";
            this.txtMinorDiameter.Location = new System.Drawing.Point(214, 43);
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
            // lblDh
            // 
            this.lblDh.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblDh.Location = new System.Drawing.Point(16, 71);
            this.lblDh.Name = "lblDh";
            this.lblDh.ShowToolTip = false;
            this.lblDh.Size = new System.Drawing.Size(113, 20);
            this.lblDh.String = "Diameter of hole:";
            this.lblDh.TabIndex = 12;
            this.lblDh.TabStop = false;
            this.lblDh.Tooltip = "";
            // 
            // lblHoleType
            // 
            this.lblHoleType.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblHoleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHoleType.Location = new System.Drawing.Point(16, 16);
            this.lblHoleType.Name = "lblHoleType";
            this.lblHoleType.ShowToolTip = false;
            this.lblHoleType.Size = new System.Drawing.Size(113, 20);
            this.lblHoleType.String = "Hole type:";
            this.lblHoleType.TabIndex = 13;
            this.lblHoleType.TabStop = false;
            this.lblHoleType.Tooltip = "";
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel4.Location = new System.Drawing.Point(176, 97);
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.ShowToolTip = false;
            this.nmcpLabel4.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel4.String = "r|3ec";
            this.nmcpLabel4.TabIndex = 7;
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Tooltip = "";
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel3.Location = new System.Drawing.Point(176, 69);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel3.String = "d|3h";
            this.nmcpLabel3.TabIndex = 6;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(176, 43);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.ShowToolTip = false;
            this.nmcpLabel2.Size = new System.Drawing.Size(32, 20);
            this.nmcpLabel2.String = "d = ";
            this.nmcpLabel2.TabIndex = 8;
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Tooltip = "";
            // 
            // lblRec
            // 
            this.lblRec.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblRec.Location = new System.Drawing.Point(16, 98);
            this.lblRec.Name = "lblRec";
            this.lblRec.ShowToolTip = false;
            this.lblRec.Size = new System.Drawing.Size(154, 20);
            this.lblRec.String = "Radius to eccentric bore:";
            this.lblRec.TabIndex = 10;
            this.lblRec.TabStop = false;
            this.lblRec.Tooltip = "";
            // 
            // lblMinorDiameter
            // 
            this.lblMinorDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMinorDiameter.Location = new System.Drawing.Point(16, 42);
            this.lblMinorDiameter.Name = "lblMinorDiameter";
            this.lblMinorDiameter.ShowToolTip = false;
            this.lblMinorDiameter.Size = new System.Drawing.Size(113, 20);
            this.lblMinorDiameter.String = "Minor diameter:";
            this.lblMinorDiameter.TabIndex = 9;
            this.lblMinorDiameter.TabStop = false;
            this.lblMinorDiameter.Tooltip = "";
            // 
            // DlgRadialHoles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 625);
            this.Name = "DlgRadialHoles";
            this.Text = "Radial holes";
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        public DlgRadialHoles(LoadCase dm)
        {
            InitializeComponent();
            // The clone must exist before InitialForm runs because InitialForm reads it. Edits
            // then never touch the caller's dm.
            _tempDm = dm.Clone();
            this.txtDiameterOfHole.Leave += new EventHandler(SetDefaultValue);
            this.txtRadiusToEccentricBore.Leave += new EventHandler(SetDefaultValue);
            this.InitialForm();

            // The chained assignment turns tooltips on for all three labels.
            this.lblMinorDiameter.ShowToolTip = this.lblDh.ShowToolTip = this.lblRec.ShowToolTip = true;
            this.lblDh.Tooltip = "Diameter of hole";
            this.lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            this.lblRec.Tooltip = "Radius to eccentric axial bore";

        }
        #region Public methods and functions
        public override void InitialForm()
        {
            this.pictureBoxDrawing.Image = Properties.Resources.NotchRadialHoleCentralBore;
            // Minor diameter comes from Dout and is shown read-only, so it is not written back on
            // Calculate.
            this.txtMinorDiameter.Value = this._tempDm.Dout;

            this.cboHoleType.Items.Clear();
            this.cboHoleType.Items.Add("Radial hole");
            this.cboHoleType.Items.Add("Eccentric axial bore");

            // A null saved type maps to index 0 ("Radial hole"). Text matching neither item gives
            // -1, and the stored sizes are then not loaded.
            int index = _tempDm.NotchTypeInformation == null ? 0 : this.cboHoleType.Items.IndexOf(_tempDm.NotchTypeInformation);

            // Setting 0 first guarantees a valid selection even when index is -1. This can fire
            // the change handler, which zeroes Rec for "Radial hole".
            this.cboHoleType.SelectedIndex = 0;
            if(index != -1)
            {
                this.cboHoleType.SelectedIndex = index;
                // The sizes are written after the selection, so the handler's zeroing does not
                // overwrite the loaded Rec.
                this.txtDiameterOfHole.Value = _tempDm.Dh;
                this.txtRadiusToEccentricBore.Value = _tempDm.Rec;
            }
        }

        public override void btnCalculate_Click(object sender, EventArgs e)
        {
            this._tempDm.Dh = this.txtDiameterOfHole.Value;
            this._tempDm.Rec = this.txtRadiusToEccentricBore.Value;
            // The combo text is stored so InitialForm can find it again with IndexOf.
            this._tempDm.NotchTypeInformation = this.cboHoleType.Text;
            this.CalculateFactors(this._tempDm);
        }
        #endregion

        #region Event handler functions
        private void cboHoleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // These literals must match the item texts added in InitialForm exactly, or neither
            // branch runs.
            if (this.cboHoleType.Text == "Eccentric axial bore")
            {
                this.txtRadiusToEccentricBore.ReadOnly = false;
                this.pictureBoxDrawing.Image = Properties.Resources.NotchRadialHoleEccenctricBore;
            }
            if (this.cboHoleType.Text == "Radial hole")
            {
                this.txtRadiusToEccentricBore.ReadOnly = true;
                this.txtRadiusToEccentricBore.Value = 0.0;
                this.pictureBoxDrawing.Image = Properties.Resources.NotchRadialHoleCentralBore;
            }
        }
        #endregion
    }
}
