/*
 * A modal dialog that lets the user pick a contact pattern verification category (a, b or c), a
 * bevel gear type, and an expected active facewidth as a percentage, starting from the values held
 * in a LoadData object. The constructor copies the stored choices into the radio buttons and the
 * numeric box, then refreshes the computed factor and the guidance text. Changing the category or
 * leaving the facewidth box clamps the percentage and recomputes the factor shown for category b.
 * The caller reads the choices back through KTest, Gears and Beff.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public class dlgCalculateKHB : Form
    {
        private LoadData _load;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbC;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbFormula;
        private System.Windows.Forms.RadioButton rbB;
        private System.Windows.Forms.RadioButton rbA;
        private System.Windows.Forms.RadioButton rbLapped;
        private System.Windows.Forms.RadioButton rbGround;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbDescription;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBeff;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel1;
        private System.Windows.Forms.TextBox txtGuidance;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbBTest;
        /// <summary>
        /// The three guidance texts go into txtGuidance when category a, b or c is chosen.
        /// </summary>
        private string _atest =
"For ground or hard metal hobbed gears with the specified contact pattern verified at full rating or at full torque slow turning at a condition representative for the thermal expansion at normal operation.\r\n\r\n" +
"It also applies when the bearing arrangement/support has insignificant elastic deflections and thermal axial expansion.\r\n" +
" However, each initial mesh contact must be verified to be within acceptance criteria that are calibrated against a type test at full load and with relevant measurements";
        private string _btest =
"For designs with possible influence of thermal expansion in the axial direction of the pinion.\r\n" +
" The initial mesh contact verified with low load or spin test where the acceptance criteria are calibrated against a type test at full load.";
        private string _ctest =
"If test is only checked by toolmaker's blue or by spin test contact.\r\n" +
"For gears in this category beff/b > 0,85 is not to be used in the calculation.";

        public dlgCalculateKHB(LoadData load)
        {
            _load = load;

            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);
            BackColor = System.Drawing.Color.White;

            // A tag other than 0, 1 or 2 leaves all three unchecked, so SelectTestOption does
            // nothing and KTest returns -1.
            rbA.Checked = load.KTestTag == 0;
            rbB.Checked = load.KTestTag == 1;
            rbC.Checked = load.KTestTag == 2;

            rbGround.Checked = load.BevKFType == 0;
            rbLapped.Checked = load.BevKFType == 1;

            txtBeff.Value = load.CommonClassNoteData.Beff;

            UpdateKtest();
            // The checked button's handler already fired when Checked was set above, but before
            // txtBeff held the stored value. Calling it again applies category c's cap of 85 to
            // the loaded value.
            SelectTestOption();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Checked is not tested, so this runs on unchecking as well as on checking.
        /// </summary>
        private void rbA_CheckedChanged(object sender, EventArgs e)
        {
            txtGuidance.Text = _atest;
            lbBTest.Enabled = false;
        }
        private void rbB_CheckedChanged(object sender, EventArgs e)
        {
            txtGuidance.Text = _btest;
            lbBTest.Enabled = true;
        }
        private void rbC_CheckedChanged(object sender, EventArgs e)
        {
            // Clamps first, so choosing c lowers a stored facewidth above 85 to 85 and recomputes
            // the factor.
            txtBeff_Leave(null, null);
            txtGuidance.Text = _ctest;
            lbBTest.Enabled = false;
        }
        private void txtBeff_Leave(object sender, EventArgs e)
        {
            double x = txtBeff.Value;
            // Keeps the percentage within 0 to 100, for example 120 becomes 100 and -5 becomes 0.
            // Under c the cap is 85, so 92 becomes 85.
            x = Math.Max(Math.Min(x, 100), 0);
            if(rbC.Checked && x > 85)
            {
                x = 85;
            }
            txtBeff.Value = x;
            UpdateKtest();
        }
        private void SelectTestOption()
        {
            if(rbA.Checked)
            {
                rbA_CheckedChanged(null, null);
            }
            else if(rbB.Checked)
            {
                rbB_CheckedChanged(null, null);
            }
            else if(rbC.Checked)
            {
                rbC_CheckedChanged(null, null);
            }
        }
        private void UpdateKtest()
        {
            // The factor comes from the ratio capped at 0.9. For 75% it is 1 + 0.4 × (0.75 − 0.6)
            // = 1.06. For 95% the ratio is capped at 0.9, giving 1.12. For 0% it gives 0.76.
            double x = Math.Min(Math.Max(txtBeff.Value / 100, 0), 0.9);
            double m = 0.4;
            double y = 1 + m * (x - 0.6);
            lbBTest.String = y.ToString("N2");
        }

        /// <summary>
        /// -1 when none of the category buttons is checked.
        /// </summary>
        public int KTest => (rbA.Checked ? 0 : (rbB.Checked ? 1 : (rbC.Checked ? 2 : -1)));
        /// <summary>
        /// Follows the same coding as BevKFType: 0 is ground, 1 is lapped, and -1 means neither is
        /// checked.
        /// </summary>
        public int Gears => (rbGround.Checked ? 0 : (rbLapped.Checked ? 1 : -1));
        /// <summary>
        /// The percentage as shown in the box. It is kept within 0 to 100 only by txtBeff_Leave.
        /// </summary>
        public double Beff => txtBeff.Value;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires CheckedChanged for the three category buttons and Leave for txtBeff. OK and Cancel
        /// carry a DialogResult, so either one closes the dialog when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbBTest = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtGuidance = new System.Windows.Forms.TextBox();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbDescription = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.rbC = new System.Windows.Forms.RadioButton();
            this.lbFormula = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.rbB = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbA = new System.Windows.Forms.RadioButton();
            this.txtBeff = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbLapped = new System.Windows.Forms.RadioButton();
            this.rbGround = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbBTest);
            this.groupBox1.Controls.Add(this.txtGuidance);
            this.groupBox1.Controls.Add(this.nmcpLabel2);
            this.groupBox1.Controls.Add(this.nmcpLabel1);
            this.groupBox1.Controls.Add(this.lbDescription);
            this.groupBox1.Controls.Add(this.rbC);
            this.groupBox1.Controls.Add(this.lbFormula);
            this.groupBox1.Controls.Add(this.rbB);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbA);
            this.groupBox1.Controls.Add(this.txtBeff);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(408, 408);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Faceload distribution factors";
            // 
            // lbBTest
            // 
            this.lbBTest.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbBTest.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbBTest.Location = new System.Drawing.Point(291, 224);
            this.lbBTest.Name = "lbBTest";
            this.lbBTest.Size = new System.Drawing.Size(64, 21);
            this.lbBTest.String = "";
            this.lbBTest.TabIndex = 1;
            this.lbBTest.TabStop = false;
            // 
            // txtGuidance
            // 
            this.txtGuidance.Location = new System.Drawing.Point(18, 317);
            this.txtGuidance.Multiline = true;
            this.txtGuidance.Name = "txtGuidance";
            this.txtGuidance.ReadOnly = true;
            this.txtGuidance.Size = new System.Drawing.Size(373, 73);
            this.txtGuidance.TabIndex = 2;
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(18, 290);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.Size = new System.Drawing.Size(267, 21);
            this.nmcpLabel2.String = "Guidance";
            this.nmcpLabel2.TabIndex = 10;
            this.nmcpLabel2.TabStop = false;
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel1.Location = new System.Drawing.Point(18, 174);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.Size = new System.Drawing.Size(299, 21);
            this.nmcpLabel1.String = "Select contact pattern verification factor, K|3est";
            this.nmcpLabel1.TabIndex = 6;
            this.nmcpLabel1.TabStop = false;
            // 
            // lbDescription
            // 
            this.lbDescription.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbDescription.Location = new System.Drawing.Point(18, 136);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(267, 21);
            this.lbDescription.String = "Expected active facewidth of b,  b|3eff";
            this.lbDescription.TabIndex = 5;
            this.lbDescription.TabStop = false;
            // 
            // rbC
            // 
            this.rbC.AutoSize = true;
            this.rbC.Location = new System.Drawing.Point(21, 247);
            this.rbC.Name = "rbC";
            this.rbC.Size = new System.Drawing.Size(64, 17);
            this.rbC.TabIndex = 9;
            this.rbC.TabStop = true;
            this.rbC.Text = "c)  = 1,2";
            this.rbC.UseVisualStyleBackColor = true;
            this.rbC.CheckedChanged += new System.EventHandler(this.rbC_CheckedChanged);
            // 
            // lbFormula
            // 
            this.lbFormula.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbFormula.Location = new System.Drawing.Point(50, 82);
            this.lbFormula.Name = "lbFormula";
            this.lbFormula.Size = new System.Drawing.Size(267, 21);
            this.lbFormula.String = "K|3H|4b|1 = 1,85 (1,85 -b|3eff|1/b) K|3test";
            this.lbFormula.TabIndex = 4;
            this.lbFormula.TabStop = false;
            // 
            // rbB
            // 
            this.rbB.AutoSize = true;
            this.rbB.Location = new System.Drawing.Point(21, 224);
            this.rbB.Name = "rbB";
            this.rbB.Size = new System.Drawing.Size(144, 17);
            this.rbB.TabIndex = 8;
            this.rbB.TabStop = true;
            this.rbB.Text = "b)  = 1 + 0,4 (beff/b - 0,6)";
            this.rbB.UseVisualStyleBackColor = true;
            this.rbB.CheckedChanged += new System.EventHandler(this.rbB_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 37);
            this.label1.TabIndex = 3;
            this.label1.Text = "If a theoretical approach is not documented, the following may be used (CG-0036, " +
    "1.9.9).";
            // 
            // rbA
            // 
            this.rbA.AutoSize = true;
            this.rbA.Location = new System.Drawing.Point(21, 201);
            this.rbA.Name = "rbA";
            this.rbA.Size = new System.Drawing.Size(64, 17);
            this.rbA.TabIndex = 7;
            this.rbA.TabStop = true;
            this.rbA.Text = "a)  = 1,0";
            this.rbA.UseVisualStyleBackColor = true;
            this.rbA.CheckedChanged += new System.EventHandler(this.rbA_CheckedChanged);
            // 
            // txtBeff
            // 
            this.txtBeff.Decimals = 2;
            this.txtBeff.EditWidth = 64;
            this.txtBeff.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtBeff.ForeColor = System.Drawing.Color.Black;
            this.txtBeff.Location = new System.Drawing.Point(291, 136);
            this.txtBeff.LockNumericInput = false;
            this.txtBeff.Maximum = 0D;
            this.txtBeff.Minimum = 0D;
            this.txtBeff.Name = "txtBeff";
            this.txtBeff.Physical = "";
            this.txtBeff.RangeCheck = false;
            this.txtBeff.ReadOnly = false;
            this.txtBeff.ScientificFormat = false;
            this.txtBeff.ShowToolTip = false;
            this.txtBeff.ShowUnit = true;
            this.txtBeff.Size = new System.Drawing.Size(111, 21);
            this.txtBeff.StorageUnit = "";
            this.txtBeff.TabIndex = 0;
            this.txtBeff.Unit = "%";
            this.txtBeff.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtBeff.UnitOffset = 17;
            this.txtBeff.Value = 0D;
            this.txtBeff.Leave += new System.EventHandler(this.txtBeff_Leave);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.rbLapped);
            this.groupBox2.Controls.Add(this.rbGround);
            this.groupBox2.Location = new System.Drawing.Point(12, 426);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(408, 120);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Transverse load distribution factors";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Select bevel gear type";
            // 
            // rbLapped
            // 
            this.rbLapped.AutoSize = true;
            this.rbLapped.Location = new System.Drawing.Point(9, 83);
            this.rbLapped.Name = "rbLapped";
            this.rbLapped.Size = new System.Drawing.Size(90, 17);
            this.rbLapped.TabIndex = 1;
            this.rbLapped.TabStop = true;
            this.rbLapped.Text = "Lapped gears";
            this.rbLapped.UseVisualStyleBackColor = true;
            // 
            // rbGround
            // 
            this.rbGround.AutoSize = true;
            this.rbGround.Location = new System.Drawing.Point(9, 60);
            this.rbGround.Name = "rbGround";
            this.rbGround.Size = new System.Drawing.Size(192, 17);
            this.rbGround.TabIndex = 0;
            this.rbGround.TabStop = true;
            this.rbGround.Text = "Ground or hard metal hobbed gears";
            this.rbGround.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(345, 552);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(264, 552);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // dlgCalculateKHB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 582);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCalculateKHB";
            this.Text = "Load distribution factors";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
