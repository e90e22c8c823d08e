/*
 * Modal Windows Forms dialog for the global X-axis range of a time line. The constructor copies an
 * AxisXSetting into the controls, and the caller reads the edited values back through read-only
 * properties after the dialog returns. The checkbox enables or disables all four value inputs, and
 * the decimals spinner pushes its value into the three numeric text boxes. OK closes the dialog
 * only when the minimum is below the maximum.
 */
using System;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public class DlgGlobalAxisXSetting : System.Windows.Forms.Form
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.Label lblMinimum;
        private System.Windows.Forms.Label lblMaximum;
        private System.Windows.Forms.Label lbeDecimals;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkUseGlobalSetting;
        private TextBoxNumeric numStep;
        private TextBoxNumeric numMinimum;
        private TextBoxNumeric numMaximum;
        private System.Windows.Forms.NumericUpDown numDecimals;
        #endregion

        public DlgGlobalAxisXSetting(Model.DataModel.AxisXSetting axisXSetting)
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            //Initialize the control
            SetTextBoxState(axisXSetting.UseSpecifiedSetting);
            // CheckedChanged fires only when the value actually changes, so the enabled state is
            // set explicitly just before this line. When UseSpecifiedSetting is false, the
            // checkbox stays unchecked and no event fires; without that explicit call, the inputs
            // would remain enabled.
            chkUseGlobalSetting.Checked = axisXSetting.UseSpecifiedSetting;
            numStep.Value = axisXSetting.Step;
            numMinimum.Value = axisXSetting.Minimum;
            numMaximum.Value = axisXSetting.Maximum;
            // Set last so that ValueChanged applies the loaded decimals to the three text boxes.
            // The value must lie within the spinner's default range of 0 to 100, or NumericUpDown
            // throws. If the value equals the designer's 2, no event fires, and the boxes keep
            // their designer Decimals of 2, which already matches.
            numDecimals.Value = axisXSetting.Decimals;
        }

        #region Properties
        /// <summary>
        /// Reads live control state, so it reflects edits even after Cancel; DialogResult tells the
        /// caller whether to use these values.
        /// </summary>
        public bool UseGlobalSetting { get { return chkUseGlobalSetting.Checked; } }

        public double Step { get { return numStep.Value; } }

        public double MinimumValue { get { return numMinimum.Value; } }

        public double MaximumValue { get { return numMaximum.Value; } }

        public int Decimals { get { return Convert.ToInt32(numDecimals.Value); } }
        #endregion

        #region Methods
        private void SetTextBoxState(bool enable)
        {
            numStep.Enabled = enable;
            numMinimum.Enabled = enable;
            numMaximum.Enabled = enable;
            numDecimals.Enabled = enable;
        }
        #endregion

        #region Control Event
        private void chkUseGlobalSetting_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxState(chkUseGlobalSetting.Checked);
        }

        private void numDecimals_ValueChanged(object sender, EventArgs e)
        {
            numStep.Decimals = Decimals;
            numMinimum.Decimals = Decimals;
            numMaximum.Decimals = Decimals;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Equal bounds are rejected as well as reversed ones, for example 5 and 5. The check
            // also runs while the inputs are disabled. On failure DialogResult stays unset, so the
            // dialog remains open for correction.
            if (numMinimum.Value >= numMaximum.Value)
            {
                System.Windows.Forms.MessageBox.Show("The minimum value should not be larger than the maximum value!", "Warning", 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblStep = new System.Windows.Forms.Label();
            lblMinimum = new System.Windows.Forms.Label();
            lblMaximum = new System.Windows.Forms.Label();
            lbeDecimals = new System.Windows.Forms.Label();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            chkUseGlobalSetting = new System.Windows.Forms.CheckBox();
            numDecimals = new System.Windows.Forms.NumericUpDown();
            numMaximum = new TextBoxNumeric();
            numMinimum = new TextBoxNumeric();
            numStep = new TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)numDecimals).BeginInit();
            SuspendLayout();
            // 
            // lblStep
            // 
            lblStep.AutoSize = true;
            lblStep.Location = new System.Drawing.Point(11, 48);
            lblStep.Name = "lblStep";
            lblStep.Size = new System.Drawing.Size(32, 13);
            lblStep.TabIndex = 1;
            lblStep.Text = "Step:";
            // 
            // lblMinimum
            // 
            lblMinimum.AutoSize = true;
            lblMinimum.Location = new System.Drawing.Point(11, 79);
            lblMinimum.Name = "lblMinimum";
            lblMinimum.Size = new System.Drawing.Size(51, 13);
            lblMinimum.TabIndex = 2;
            lblMinimum.Text = "Minimum:";
            // 
            // lblMaximum
            // 
            lblMaximum.AutoSize = true;
            lblMaximum.Location = new System.Drawing.Point(11, 110);
            lblMaximum.Name = "lblMaximum";
            lblMaximum.Size = new System.Drawing.Size(54, 13);
            lblMaximum.TabIndex = 3;
            lblMaximum.Text = "Maximum:";
            // 
            // lbeDecimals
            // 
            lbeDecimals.AutoSize = true;
            lbeDecimals.Location = new System.Drawing.Point(11, 141);
            lbeDecimals.Name = "lbeDecimals";
            lbeDecimals.Size = new System.Drawing.Size(53, 13);
            lbeDecimals.TabIndex = 4;
            lbeDecimals.Text = "Decimals:";
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(127, 172);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(72, 23);
            btnOK.TabIndex = 5;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(218, 172);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(72, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkUseGlobalSetting
            // 
            chkUseGlobalSetting.AutoSize = true;
            chkUseGlobalSetting.Location = new System.Drawing.Point(14, 16);
            chkUseGlobalSetting.Name = "chkUseGlobalSetting";
            chkUseGlobalSetting.Size = new System.Drawing.Size(157, 17);
            chkUseGlobalSetting.TabIndex = 7;
            chkUseGlobalSetting.Text = "Specify global axis-X setting";
            chkUseGlobalSetting.UseVisualStyleBackColor = true;
            chkUseGlobalSetting.CheckedChanged += new EventHandler(chkUseGlobalSetting_CheckedChanged);
            // 
            // numDecimals
            // 
            numDecimals.Location = new System.Drawing.Point(127, 137);
            numDecimals.Name = "numDecimals";
            numDecimals.Size = new System.Drawing.Size(80, 20);
            numDecimals.TabIndex = 11;
            numDecimals.Value = new decimal(new int[] { 2, 0, 0, 0 });
            numDecimals.ValueChanged += new EventHandler(numDecimals_ValueChanged);
            // 
            // numMaximum
            // 
            numMaximum.Decimals = 2;
            numMaximum.EditWidth = 80;
            numMaximum.Font = new System.Drawing.Font("Verdana", 8.25F);
            numMaximum.ForceNumeric = true;
            numMaximum.ForeColor = System.Drawing.Color.Black;
            numMaximum.FormatType = "";
            numMaximum.Location = new System.Drawing.Point(127, 106);
            numMaximum.LockNumericInput = false;
            numMaximum.Maximum = 0D;
            numMaximum.Minimum = 0D;
            numMaximum.Name = "numMaximum";
            numMaximum.Physical = "";
            numMaximum.RangeCheck = false;
            numMaximum.RangeCheckWarningText = null;
            numMaximum.ReadOnly = false;
            numMaximum.ScientificFormat = false;
            numMaximum.ShowToolTip = false;
            numMaximum.ShowUnit = true;
            numMaximum.Size = new System.Drawing.Size(140, 21);
            numMaximum.StorageUnit = "";
            numMaximum.TabIndex = 10;
            numMaximum.Unit = "[s]";
            numMaximum.UnitAlignment = UnitAlignment.Right;
            numMaximum.UnitOffset = 17;
            numMaximum.Value = 0D;
            numMaximum.ValueDouble = 0D;
            // 
            // numMinimum
            // 
            numMinimum.Decimals = 2;
            numMinimum.EditWidth = 80;
            numMinimum.Font = new System.Drawing.Font("Verdana", 8.25F);
            numMinimum.ForceNumeric = true;
            numMinimum.ForeColor = System.Drawing.Color.Black;
            numMinimum.FormatType = "";
            numMinimum.Location = new System.Drawing.Point(127, 75);
            numMinimum.LockNumericInput = false;
            numMinimum.Maximum = 0D;
            numMinimum.Minimum = 0D;
            numMinimum.Name = "numMinimum";
            numMinimum.Physical = "";
            numMinimum.RangeCheck = false;
            numMinimum.RangeCheckWarningText = null;
            numMinimum.ReadOnly = false;
            numMinimum.ScientificFormat = false;
            numMinimum.ShowToolTip = false;
            numMinimum.ShowUnit = true;
            numMinimum.Size = new System.Drawing.Size(140, 21);
            numMinimum.StorageUnit = "";
            numMinimum.TabIndex = 9;
            numMinimum.Unit = "[s]";
            numMinimum.UnitAlignment = UnitAlignment.Right;
            numMinimum.UnitOffset = 17;
            numMinimum.Value = 0D;
            numMinimum.ValueDouble = 0D;
            // 
            // numStep
            // 
            numStep.Decimals = 2;
            numStep.EditWidth = 80;
            numStep.Font = new System.Drawing.Font("Verdana", 8.25F);
            numStep.ForceNumeric = true;
            numStep.ForeColor = System.Drawing.Color.Black;
            numStep.FormatType = "";
            numStep.Location = new System.Drawing.Point(127, 44);
            numStep.LockNumericInput = false;
            numStep.Maximum = 0D;
            numStep.Minimum = 0D;
            numStep.Name = "numStep";
            numStep.Physical = "";
            numStep.RangeCheck = false;
            numStep.RangeCheckWarningText = null;
            numStep.ReadOnly = false;
            numStep.ScientificFormat = false;
            numStep.ShowToolTip = false;
            numStep.ShowUnit = true;
            numStep.Size = new System.Drawing.Size(140, 21);
            numStep.StorageUnit = "";
            numStep.TabIndex = 8;
            numStep.Unit = "[s]";
            numStep.UnitAlignment = UnitAlignment.Right;
            numStep.UnitOffset = 17;
            numStep.Value = 0D;
            numStep.ValueDouble = 0D;
            // 
            // DlgGlobalAxisXSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(307, 210);
            Controls.Add(numDecimals);
            Controls.Add(numMaximum);
            Controls.Add(numMinimum);
            Controls.Add(numStep);
            Controls.Add(chkUseGlobalSetting);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(lbeDecimals);
            Controls.Add(lblMaximum);
            Controls.Add(lblMinimum);
            Controls.Add(lblStep);
            Name = "DlgGlobalAxisXSetting";
            Text = "Specify global axis-X setting of time line";
            ((System.ComponentModel.ISupportInitialize)numDecimals).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
