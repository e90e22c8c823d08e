/*
 * Supplies the shaft wizard's default material values. A small dialog edits the density and shear
 * modulus of a WizardModel in place, and two plain data classes carry per-shaft values. The dialog
 * shows the modulus in GPa while the model stores it scaled by 10^9, converting on load and on OK.
 * The model is written only when OK passes validation; Cancel leaves it untouched.
 */
using System;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Plain holder pairing a model type name with an inertia and a stiffness; all three are set by
    /// the constructor and can be changed afterwards.
    /// </summary>
    public class ShaftWizardInertiaStiffness
    {
        public ShaftWizardInertiaStiffness(string modelType, double inertia, double stiffness)
        {
            ModelType = modelType;
            Inertia = inertia;
            Stiffness = stiffness;
        }

        #region Properties
        public string ModelType { get; set; }
        public double Inertia { get; set; }
        public double Stiffness { get; set; }
        #endregion
    }

    /// <summary>
    /// Plain holder for one shaft section's integer geometry plus its inertia and stiffness;
    /// nothing here derives the latter from the former, so callers must supply consistent values.
    /// </summary>
    public class ShaftWizardGeometricPara
    {
        public ShaftWizardGeometricPara(int id, int length, int outerD, int outerDFwd, int innerD, double inertia, double stiffness)
        {
            ID = id;
            Length = length;
            OuterD = outerD;
            OuterDFwd = outerDFwd;
            InnerD = innerD;
            Inertia = inertia;
            Stiffness = stiffness;
        }

        #region Properties
        public int ID { get; set; }
        public int Length { get; set; }
        public int OuterD { get; set; }
        public int OuterDFwd { get; set; }
        public int InnerD { get; set; }
        public double Inertia { get; set; }
        public double Stiffness { get; set; }
        #endregion
    }

    public class DlgShaftWizardSetting : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// The caller's model, held by reference: OK writes into this same object, so the caller
        /// sees the new values without any copy back.
        /// </summary>
        private WizardModel _wizardModel;
        private System.ComponentModel.IContainer components;
        private TextBoxNumeric txtDensity;
        private TextBoxNumeric txtModulus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        #endregion

        /// <summary>
        /// The model must not be null, since its fields are read immediately. The modulus is shown
        /// in GPa: a model value of 80e9 appears as 80.0, given the box's single decimal.
        /// </summary>
        public DlgShaftWizardSetting(WizardModel wizardModel)
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            _wizardModel = wizardModel;
            txtDensity.Value = _wizardModel.Density;
            txtModulus.Value = _wizardModel.Modulus/Math.Pow(10, 9);
        }

        #region Control Event
        /// <summary>
        /// Both values must be positive before anything is written. Density is checked first, so
        /// when both are invalid only the density message appears and focus goes to its box. On
        /// failure DialogResult is left unset and the form stays open. On success, for example, 2.5
        /// in the modulus box is stored as 2.5e9.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtDensity.Value > 0 && txtModulus.Value > 0)
            {
                _wizardModel.Density = txtDensity.Value;
                _wizardModel.Modulus = txtModulus.Value*Math.Pow(10, 9);

                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else if(txtDensity.Value <= 0)
            {
                txtDensity.Focus();
                System.Windows.Forms.MessageBox.Show("The density should be bigger than zero.", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                txtModulus.Focus();
                System.Windows.Forms.MessageBox.Show("The modulus should be bigger than zero.", "",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only sets DialogResult; the model is written only by OK, so nothing needs undoing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            txtDensity = new TextBoxNumeric();
            txtModulus = new TextBoxNumeric();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // txtDensity
            // 
            txtDensity.Decimals = 0;
            txtDensity.EditWidth = 64;
            txtDensity.Font = new System.Drawing.Font("Verdana", 8.25F);
            txtDensity.ForceNumeric = true;
            txtDensity.ForeColor = System.Drawing.Color.Black;
            txtDensity.FormatType = "";
            txtDensity.Location = new System.Drawing.Point(121, 20);
            txtDensity.LockNumericInput = false;
            txtDensity.Maximum = 0D;
            txtDensity.Minimum = 0D;
            txtDensity.Name = "txtDensity";
            txtDensity.Physical = "";
            txtDensity.RangeCheck = false;
            txtDensity.RangeCheckWarningText = null;
            txtDensity.ReadOnly = false;
            txtDensity.ScientificFormat = false;
            txtDensity.ShowToolTip = false;
            txtDensity.ShowUnit = true;
            txtDensity.Size = new System.Drawing.Size(130, 21);
            txtDensity.StorageUnit = "";
            txtDensity.TabIndex = 0;
            txtDensity.Unit = "kg/m3";
            txtDensity.UnitAlignment = UnitAlignment.Right;
            txtDensity.UnitOffset = 17;
            txtDensity.Value = 0D;
            txtDensity.ValueDouble = 0D;
            // 
            // txtModulus
            // 
            txtModulus.Decimals = 1;
            txtModulus.EditWidth = 64;
            txtModulus.Font = new System.Drawing.Font("Verdana", 8.25F);
            txtModulus.ForceNumeric = true;
            txtModulus.ForeColor = System.Drawing.Color.Black;
            txtModulus.FormatType = "";
            txtModulus.Location = new System.Drawing.Point(121, 47);
            txtModulus.LockNumericInput = false;
            txtModulus.Maximum = 0D;
            txtModulus.Minimum = 0D;
            txtModulus.Name = "txtModulus";
            txtModulus.Physical = "";
            txtModulus.RangeCheck = false;
            txtModulus.RangeCheckWarningText = "Shear modulus should be bigger than zero.";
            txtModulus.ReadOnly = false;
            txtModulus.ScientificFormat = false;
            txtModulus.ShowToolTip = false;
            txtModulus.ShowUnit = true;
            txtModulus.Size = new System.Drawing.Size(130, 21);
            txtModulus.StorageUnit = "";
            txtModulus.TabIndex = 1;
            txtModulus.Unit = "GPa";
            txtModulus.UnitAlignment = UnitAlignment.Right;
            txtModulus.UnitOffset = 17;
            txtModulus.Value = 0D;
            txtModulus.ValueDouble = 0D;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(21, 28);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(45, 13);
            label1.TabIndex = 2;
            label1.Text = "Density:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(21, 55);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(80, 13);
            label2.TabIndex = 3;
            label2.Text = "Shear modulus:";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.Location = new System.Drawing.Point(197, 85);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(116, 85);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 6;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // DlgShaftWizardSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(284, 111);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(txtModulus);
            Controls.Add(txtDensity);
            Name = "DlgShaftWizardSetting";
            Text = "Default Setting";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
