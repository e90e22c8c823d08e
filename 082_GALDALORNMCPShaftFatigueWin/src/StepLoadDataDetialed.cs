/*
 * Defines a wizard page that collects load data for the detailed and the detailed-with-ice-class
 * calculation methods and keeps it in the shared WizardModel. OnLoad runs ShowPreview to show and
 * place controls for a direct-coupled or a geared plant. It then binds the model to the controls
 * and copies the two reversible-torque choices into the radio buttons. Leave handlers on the text
 * boxes check values as the user edits, and IsValidated runs CheckInput, which rebuilds the
 * model's error and warning lists before the wizard moves on.
 */
using GALDALOR.NMCP.Common.Win;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public class StepLoadDataDetialed : WizardStep
    {
        public StepLoadDataDetialed()
        {
            // Must run before the tooltip setup below, because it creates the labels those lines
            // write to.
            InitializeComponent();

            // top lable tooltip
            lblTmax.ShowToolTip = lblKa.ShowToolTip = lblKap.ShowToolTip = lblKaice.ShowToolTip =
               lblNc.ShowToolTip = lblMb.ShowToolTip = lblMbmax.ShowToolTip = true;
            lblKa.Tooltip = "Application factor, repetitive cyclic torques";
            lblKap.Tooltip = "Application factor, temporary occasional peak torques";
            lblKaice.Tooltip = "Application factor, ice shock torques";
            lblNc.Tooltip = "Accumulated number of load cycles";
            lblMb.Tooltip = "Notch sensitivity coefficient for high cycle fatigue (bending)";
            lblMbmax.Tooltip = "Maximum stochastic bending moments";
            lblTmax.Tooltip = "Maximum value of (T + Tv) in the entire speed range for fwd running\n\r-T is Nominal mean torque\n\r-Tv is Vibratory torsional torque amplitude";
        }

        private void radUseSpecifiedReversibleTorque_CheckedChanged(object sender, EventArgs e)
        {
            // Only toggles the torque box; the model flags are written by the safe-simplification
            // handler, which also fires whenever this button is checked, because checking one
            // radio button unchecks its sibling.
            txtSpecifiedReversibleTorque.Enabled = radUseSpecifiedReversibleTorque.Checked;
        }

        private void radUseSafeSimplification_CheckedChanged(object sender, EventArgs e)
        {
            txtSpecifiedReversibleTorque.Enabled = radUseSpecifiedReversibleTorque.Checked;
            // Both flags are written together, so they always stay opposite after a change of
            // either radio button.
            WizardModel.SafeSimplificationDeltaTau = radUseSafeSimplification.Checked;

            WizardModel.SpecifiedReversibleTorque = !radUseSafeSimplification.Checked;
        }

        private void StepLoadDataDetialed_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// show field - detailed/ detailed with ice class
        /// </summary>
        private void ShowPreview()
        {
            lblZeroPitchTorque.Visible = WizardModel.IsDirectCoupled;
            // The Nc row appears under the same condition that CheckInput uses to require Nc, so a
            // hidden Nc is never reported as missing.
            lblNc.Visible = txtNc.Visible = (WizardModel.IsDirectCoupled && (WizardModel.MaterialType == "Ordinary steel" || WizardModel.IsTreatedAsOrdinarySteel));
            txtZeropitchTorque.Visible = WizardModel.IsDirectCoupled;

            if (WizardModel.IsDirectCoupled)
            {
                // reversible plant : text change
                chkReversiblePlant.Text = "Reversible plant (direct coupled)";
                // Takes the place of the Ka label, which is hidden for direct-coupled plants
                // further down.
                chkReversiblePlant.Location = new Point(lblKa.Location.X, lblKa.Location.Y);

                // Tpeak locationm same with text
                int x = lblTmax.Location.X;
                int y = lblTmax.Location.Y;
                // Row spacing is 1.3 text-box heights; with the designer height of 21 this is
                // (int)27.3 = 27.
                int distance = (int)(txtTmax.Height + 0.3 * txtTmax.Height);

                // With the designer label at X 384 and width 65, the box goes to 384 + (int)84.5 =
                // 468, on the label's row.
                txtTmax.Location = new Point(lblTmax.Location.X + (int)(1.3 * lblTmax.Width), lblTmax.Location.Y);
                radUseSafeSimplification.Location = new Point(x, y + distance);
                radUseSpecifiedReversibleTorque.Location = new Point(x, y + 2 * distance);
                txtSpecifiedReversibleTorque.Location = new Point(x + radUseSpecifiedReversibleTorque.Width, y + 2 * distance);

                lblTmax.Visible = txtTmax.Visible = true;
                lblTmax.Enabled = txtTmax.Enabled = chkReversiblePlant.Checked;
            }
            else
            {
                // Geared layout puts the checkbox at the column of the stochastic-moment label and
                // the row of the Kaice label, (8, 69) with designer values. The radios are
                // indented (int)(0.15 × 144) = 21 pixels and sit 27 and 54 pixels lower.
                int x = lblMbmax.Location.X;
                int y = lblKaice.Location.Y;

                int distance = (int)(txtSpecifiedReversibleTorque.Height + 0.3 * txtSpecifiedReversibleTorque.Height);

                chkReversiblePlant.Location = new Point(x, y);
                radUseSafeSimplification.Location = new Point(x + (int)(0.15 * chkReversiblePlant.Width), y + distance);
                radUseSpecifiedReversibleTorque.Location = new Point(x + (int)(0.15 * chkReversiblePlant.Width), y + 2 * distance);
                txtSpecifiedReversibleTorque.Location = new Point(x + (int)(1.3 * radUseSpecifiedReversibleTorque.Width), y + 2 * distance);
                lblTmax.Visible = txtTmax.Visible = false;
            }

            // The radio's Enabled state follows the reversible-plant checkbox, so the torque box
            // is editable only when the plant is reversible and the specified-torque option is
            // chosen.
            txtSpecifiedReversibleTorque.Enabled = radUseSpecifiedReversibleTorque.Enabled && radUseSpecifiedReversibleTorque.Checked; // enabled -logical value;

            // for Detailed method & Detailed method with ice class
            txtKa.Visible = lblKa.Visible = !WizardModel.IsDirectCoupled;
            txtKap.Visible = lblKap.Visible = !WizardModel.IsDirectCoupled;
            // Kaice shows only for a geared plant whose method is not "Detailed with Ice Class".
            txtKaice.Visible = lblKaice.Visible = (!WizardModel.IsDirectCoupled && WizardModel.CalculationMethod != "Detailed with Ice Class");
        }

        public override void OnLoad()
        {
            // preview
            this.ShowPreview();

            //1. wizardmodel into databinding
            dataModelBindingSource.DataSource = this.WizardModel;

            // Pushes the current model values into the bound controls; ShowPreview has already
            // run, so layout and visibility reflect the model before the values appear.
            dataModelBindingSource.ResetBindings(false);
            //2. others
            base.OnLoad();

            radUseSafeSimplification.CheckedChanged -= radUseSafeSimplification_CheckedChanged;
            radUseSpecifiedReversibleTorque.CheckedChanged -= radUseSpecifiedReversibleTorque_CheckedChanged;

            //牴觸，因為他兩會互相影響registryData裡。
            if (this.WizardModel != null)
            {
                // Geared plant
                radUseSafeSimplification.Checked = WizardModel.SafeSimplificationDeltaTau;
                // The two buttons share a parent, so checking one clears the other; if both model
                // flags are true, this second assignment decides the result.
                radUseSpecifiedReversibleTorque.Checked = WizardModel.SpecifiedReversibleTorque;
                txtSpecifiedReversibleTorque.Enabled = radUseSpecifiedReversibleTorque.Checked;
            }

            radUseSafeSimplification.CheckedChanged += radUseSafeSimplification_CheckedChanged;
            radUseSpecifiedReversibleTorque.CheckedChanged += radUseSpecifiedReversibleTorque_CheckedChanged;
        }

        // set GetHead
        public override string GetHead()
        {
            string method = "";
            // For example, "Detailed with Ice Class" gives "Input load data for detailed with ice
            // class method (Only validate for Main class)". Any other value, null included, gives
            // the "detailed method" heading.
            if (this.WizardModel.CalculationMethod == "Detailed with Ice Class")
                method = "detailed with ice class method";
            else
                method = "detailed method";

            return "Input load data for " + method + " (Only validate for Main class)";
        }

        /// <summary>
        /// The checkbox "Reversible plant" show float options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkReversiblePlant_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the plant disables the options without changing which option is checked.
            radUseSpecifiedReversibleTorque.Enabled = chkReversiblePlant.Checked;
            radUseSafeSimplification.Enabled = chkReversiblePlant.Checked;

            lblTmax.Enabled = txtTmax.Enabled = chkReversiblePlant.Checked;
        }

        #region Bending stress calculation

        /// <summary>
        /// 2017/6/9 add
        /// Rotating bending moment /Stochastic bending moment
        /// </summary>
        private void CalculateBendingStress()
        {
            // Both moments are copied on leaving either box, so the model holds the current pair
            // before BendingStress runs.
            WizardModel.RotatingBendingMoment = txtRotatingBendMoment.Value;
            WizardModel.StochasticBendingMoment = txtStochasticBendMomnent.Value;
            this.BendingStress();
        }

        private void txtRotatingBendMoment_Leave(object sender, EventArgs e)
        {
            this.CalculateBendingStress();
        }

        private void txtStochasticBendMomnent_Leave(object sender, EventArgs e)
        {
            this.CalculateBendingStress();
        }

        #endregion

        public override bool IsValidated()
        {
            // CheckInput must run first, because it clears and then sets the flag read below.
            this.CheckInput();

            if (this.WizardModel.ShowErrorMessage)
            {
                // Only errors block the step; the Ka warning leaves the result true.
                return false;
            }

            return true;
        }

        private void CheckInput()
        {
            // Both lists and flags are reset on every call, so messages from an earlier check
            // never carry over.
            WizardModel.ListErrorMessage.Clear();
            WizardModel.ListWarningMessage.Clear();
            WizardModel.ShowErrorMessage = false;
            WizardModel.ShowWarningMessage = false;

            if (WizardModel.IsDirectCoupled)
            {
                if (this.WizardModel.MaterialType == "Ordinary steel" || this.WizardModel.IsTreatedAsOrdinarySteel)
                {
                    // NaN fails the "<= 0" comparison, so it needs its own test to count as unset.
                    if (WizardModel.Nc <= 0 || Double.IsNaN(WizardModel.Nc))
                    {
                        WizardModel.ShowErrorMessage = true;
                        WizardModel.ListErrorMessage.Add("Accumulated number of load cycles has not been set \n");
                    }
                }
            }

            // For example, a geared plant with Ka = 1.05 adds this warning but no error, so
            // IsValidated still returns true.
            if (!WizardModel.IsDirectCoupled && WizardModel.KaNorm < 1.1)
            {
                WizardModel.ShowWarningMessage = true;
                WizardModel.ListWarningMessage.Add("Application factor Ka is below 1.10, which may be not in compliance with class Rules. Please check input value! \nHowever, it is still possible to perform the calculation with Ka < 1.10.");
            }
        }

        /// <summary>
        /// Enabled the Mb
        /// </summary>
        public bool RotatingBendMomentEnabled
        {
            get { return this.txtRotatingBendMoment.Enabled; }
            set
            {
                this.txtRotatingBendMoment.Enabled = value;

                // Disabling also resets the box to 0; enabling again does not bring back the
                // earlier value.
                if (!value)
                    this.txtRotatingBendMoment.Value = 0;
            }
        }

        #region Save the value of old input

        /// <summary>
        /// 100 for percentage, Maximum can not over 100%
        /// </summary>
        private void txtZeropitchTorque_Leave(object sender, EventArgs e)
        {
            // Runs through ValueCheck with 100 and 0 each time focus leaves the zero-pitch torque
            // box.
            this.txtZeropitchTorque.Value = this.ValueCheck(100, 0, this.txtZeropitchTorque.Value);
        }

        /// <summary>
        /// Set default value - for the ka and kap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SetDefaultValue(object sender, EventArgs e)
        {
            // Shared Leave handler for the Ka, Kap and Kaice boxes; a sender that is not a
            // TextBoxNumeric is ignored.
            TextBoxNumeric customTextBox = sender as TextBoxNumeric;
            if (customTextBox != null)
            {
                customTextBox.Value = this.ValueCheck(1000000, 1, customTextBox.Value);
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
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
        /// Values and Tag bindings for the numeric boxes go to dataModelBindingSource, whose
        /// DataSource is set to the model in OnLoad. The reversible-plant checkbox binds CheckState
        /// with OnPropertyChanged, so it updates the model as soon as it is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMbmax = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSpecifiedReversibleTorque = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.chkReversiblePlant = new System.Windows.Forms.CheckBox();
            this.radUseSpecifiedReversibleTorque = new System.Windows.Forms.RadioButton();
            this.lblZeroPitchTorque = new System.Windows.Forms.Label();
            this.radUseSafeSimplification = new System.Windows.Forms.RadioButton();
            this.txtNc = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRotatingBendMoment = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtKa = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtKap = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtZeropitchTorque = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtStochasticBendMomnent = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtKaice = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblNc = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKa = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKap = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKaice = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblTmax = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtTmax = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMbmax
            // 
            this.lblMbmax.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblMbmax.Location = new System.Drawing.Point(8, 43);
            this.lblMbmax.MeasuredWidth = 171;
            this.lblMbmax.Name = "lblMbmax";
            this.lblMbmax.ShowToolTip = false;
            this.lblMbmax.Size = new System.Drawing.Size(191, 18);
            this.lblMbmax.String = "Stochastic bending moment :";
            this.lblMbmax.TabIndex = 46;
            this.lblMbmax.TabStop = false;
            this.lblMbmax.Tooltip = "";
            // 
            // lblMb
            // 
            this.lblMb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblMb.Location = new System.Drawing.Point(8, 16);
            this.lblMb.MeasuredWidth = 161;
            this.lblMb.Name = "lblMb";
            this.lblMb.ShowToolTip = false;
            this.lblMb.Size = new System.Drawing.Size(166, 18);
            this.lblMb.String = "Rotating bending moment :";
            this.lblMb.TabIndex = 45;
            this.lblMb.TabStop = false;
            this.lblMb.Tooltip = "";
            // 
            // txtSpecifiedReversibleTorque
            // 
            this.txtSpecifiedReversibleTorque.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "MaxTorqueRev", true));
            this.txtSpecifiedReversibleTorque.Decimals = 2;
            this.txtSpecifiedReversibleTorque.EditWidth = 64;
            this.txtSpecifiedReversibleTorque.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSpecifiedReversibleTorque.ForceNumeric = true;
            this.txtSpecifiedReversibleTorque.ForeColor = System.Drawing.Color.Black;
            this.txtSpecifiedReversibleTorque.FormatType = "";
            this.txtSpecifiedReversibleTorque.Location = new System.Drawing.Point(229, 109);
            this.txtSpecifiedReversibleTorque.LockNumericInput = false;
            this.txtSpecifiedReversibleTorque.Maximum = 0D;
            this.txtSpecifiedReversibleTorque.Minimum = 0D;
            this.txtSpecifiedReversibleTorque.Name = "txtSpecifiedReversibleTorque";
            this.txtSpecifiedReversibleTorque.Physical = "";
            this.txtSpecifiedReversibleTorque.RangeCheck = false;
            this.txtSpecifiedReversibleTorque.RangeCheckWarningText = null;
            this.txtSpecifiedReversibleTorque.ReadOnly = false;
            this.txtSpecifiedReversibleTorque.ScientificFormat = false;
            this.txtSpecifiedReversibleTorque.ShowToolTip = false;
            this.txtSpecifiedReversibleTorque.ShowUnit = true;
            this.txtSpecifiedReversibleTorque.Size = new System.Drawing.Size(136, 21);
            this.txtSpecifiedReversibleTorque.StorageUnit = "";
            this.txtSpecifiedReversibleTorque.TabIndex = 49;
            this.txtSpecifiedReversibleTorque.Unit = "kNm";
            this.txtSpecifiedReversibleTorque.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtSpecifiedReversibleTorque.UnitOffset = 5;
            this.txtSpecifiedReversibleTorque.Value = 0D;
            this.txtSpecifiedReversibleTorque.ValueDouble = 0D;
            // 
            // chkReversiblePlant
            // 
            this.chkReversiblePlant.AutoSize = true;
            this.chkReversiblePlant.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataModelBindingSource, "ReversiblePlant", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkReversiblePlant.Location = new System.Drawing.Point(12, 70);
            this.chkReversiblePlant.Name = "chkReversiblePlant";
            this.chkReversiblePlant.Size = new System.Drawing.Size(144, 17);
            this.chkReversiblePlant.TabIndex = 7;
            this.chkReversiblePlant.Text = "Reversible plant (geared)";
            this.chkReversiblePlant.UseVisualStyleBackColor = true;
            this.chkReversiblePlant.CheckedChanged += new System.EventHandler(this.chkReversiblePlant_CheckedChanged);
            // 
            // radUseSpecifiedReversibleTorque
            // 
            this.radUseSpecifiedReversibleTorque.AutoSize = true;
            this.radUseSpecifiedReversibleTorque.Enabled = false;
            this.radUseSpecifiedReversibleTorque.Location = new System.Drawing.Point(25, 109);
            this.radUseSpecifiedReversibleTorque.Name = "radUseSpecifiedReversibleTorque";
            this.radUseSpecifiedReversibleTorque.Size = new System.Drawing.Size(170, 17);
            this.radUseSpecifiedReversibleTorque.TabIndex = 39;
            this.radUseSpecifiedReversibleTorque.Text = "Use specified reversible torque";
            this.radUseSpecifiedReversibleTorque.UseVisualStyleBackColor = true;
            this.radUseSpecifiedReversibleTorque.CheckedChanged += new System.EventHandler(this.radUseSpecifiedReversibleTorque_CheckedChanged);
            // 
            // lblZeroPitchTorque
            // 
            this.lblZeroPitchTorque.AutoSize = true;
            this.lblZeroPitchTorque.Location = new System.Drawing.Point(8, 72);
            this.lblZeroPitchTorque.Name = "lblZeroPitchTorque";
            this.lblZeroPitchTorque.Size = new System.Drawing.Size(94, 13);
            this.lblZeroPitchTorque.TabIndex = 36;
            this.lblZeroPitchTorque.Text = "Zero pitch torque :";
            // 
            // radUseSafeSimplification
            // 
            this.radUseSafeSimplification.AutoSize = true;
            this.radUseSafeSimplification.Checked = true;
            this.radUseSafeSimplification.Enabled = false;
            this.radUseSafeSimplification.Location = new System.Drawing.Point(25, 88);
            this.radUseSafeSimplification.Name = "radUseSafeSimplification";
            this.radUseSafeSimplification.Size = new System.Drawing.Size(129, 17);
            this.radUseSafeSimplification.TabIndex = 40;
            this.radUseSafeSimplification.TabStop = true;
            this.radUseSafeSimplification.Text = "Use safe simplification";
            this.radUseSafeSimplification.UseVisualStyleBackColor = true;
            this.radUseSafeSimplification.CheckedChanged += new System.EventHandler(this.radUseSafeSimplification_CheckedChanged);
            // 
            // txtNc
            // 
            this.txtNc.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Nc", true));
            this.txtNc.Decimals = 1;
            this.txtNc.EditWidth = 64;
            this.txtNc.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtNc.ForceNumeric = true;
            this.txtNc.ForeColor = System.Drawing.Color.Black;
            this.txtNc.FormatType = "";
            this.txtNc.Location = new System.Drawing.Point(251, 96);
            this.txtNc.LockNumericInput = false;
            this.txtNc.Maximum = 0D;
            this.txtNc.Minimum = 0D;
            this.txtNc.Name = "txtNc";
            this.txtNc.Physical = "";
            this.txtNc.RangeCheck = false;
            this.txtNc.RangeCheckWarningText = null;
            this.txtNc.ReadOnly = false;
            this.txtNc.ScientificFormat = true;
            this.txtNc.ShowToolTip = false;
            this.txtNc.ShowUnit = true;
            this.txtNc.Size = new System.Drawing.Size(136, 21);
            this.txtNc.StorageUnit = "";
            this.txtNc.TabIndex = 3;
            this.txtNc.Unit = "-";
            this.txtNc.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtNc.UnitOffset = 5;
            this.txtNc.Value = 0D;
            this.txtNc.ValueDouble = 0D;
            // 
            // txtRotatingBendMoment
            // 
            this.txtRotatingBendMoment.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "RotatingBendingMoment", true));
            this.txtRotatingBendMoment.Decimals = 1;
            this.txtRotatingBendMoment.EditWidth = 64;
            this.txtRotatingBendMoment.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRotatingBendMoment.ForceNumeric = true;
            this.txtRotatingBendMoment.ForeColor = System.Drawing.Color.Black;
            this.txtRotatingBendMoment.FormatType = "";
            this.txtRotatingBendMoment.Location = new System.Drawing.Point(251, 15);
            this.txtRotatingBendMoment.LockNumericInput = false;
            this.txtRotatingBendMoment.Maximum = 0D;
            this.txtRotatingBendMoment.Minimum = 0D;
            this.txtRotatingBendMoment.Name = "txtRotatingBendMoment";
            this.txtRotatingBendMoment.Physical = "";
            this.txtRotatingBendMoment.RangeCheck = false;
            this.txtRotatingBendMoment.RangeCheckWarningText = null;
            this.txtRotatingBendMoment.ReadOnly = false;
            this.txtRotatingBendMoment.ScientificFormat = false;
            this.txtRotatingBendMoment.ShowToolTip = false;
            this.txtRotatingBendMoment.ShowUnit = true;
            this.txtRotatingBendMoment.Size = new System.Drawing.Size(136, 21);
            this.txtRotatingBendMoment.StorageUnit = "";
            this.txtRotatingBendMoment.TabIndex = 0;
            this.txtRotatingBendMoment.Unit = "kNm";
            this.txtRotatingBendMoment.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtRotatingBendMoment.UnitOffset = 5;
            this.txtRotatingBendMoment.Value = 0D;
            this.txtRotatingBendMoment.ValueDouble = 0D;
            this.txtRotatingBendMoment.Leave += new System.EventHandler(this.txtRotatingBendMoment_Leave);
            // 
            // txtKa
            // 
            this.txtKa.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KaNorm", true));
            this.txtKa.Decimals = 2;
            this.txtKa.EditWidth = 64;
            this.txtKa.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKa.ForceNumeric = true;
            this.txtKa.ForeColor = System.Drawing.Color.Black;
            this.txtKa.FormatType = "";
            this.txtKa.Location = new System.Drawing.Point(443, 15);
            this.txtKa.LockNumericInput = false;
            this.txtKa.Maximum = 0D;
            this.txtKa.Minimum = 0D;
            this.txtKa.Name = "txtKa";
            this.txtKa.Physical = "";
            this.txtKa.RangeCheck = false;
            this.txtKa.RangeCheckWarningText = null;
            this.txtKa.ReadOnly = false;
            this.txtKa.ScientificFormat = false;
            this.txtKa.ShowToolTip = false;
            this.txtKa.ShowUnit = true;
            this.txtKa.Size = new System.Drawing.Size(136, 21);
            this.txtKa.StorageUnit = "";
            this.txtKa.TabIndex = 5;
            this.txtKa.Unit = "-";
            this.txtKa.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKa.UnitOffset = 5;
            this.txtKa.Value = 0D;
            this.txtKa.ValueDouble = 0D;
            this.txtKa.Visible = false;
            this.txtKa.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // txtKap
            // 
            this.txtKap.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KaPeak", true));
            this.txtKap.Decimals = 2;
            this.txtKap.EditWidth = 64;
            this.txtKap.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKap.ForceNumeric = true;
            this.txtKap.ForeColor = System.Drawing.Color.Black;
            this.txtKap.FormatType = "";
            this.txtKap.Location = new System.Drawing.Point(443, 42);
            this.txtKap.LockNumericInput = false;
            this.txtKap.Maximum = 0D;
            this.txtKap.Minimum = 0D;
            this.txtKap.Name = "txtKap";
            this.txtKap.Physical = "";
            this.txtKap.RangeCheck = false;
            this.txtKap.RangeCheckWarningText = null;
            this.txtKap.ReadOnly = false;
            this.txtKap.ScientificFormat = false;
            this.txtKap.ShowToolTip = false;
            this.txtKap.ShowUnit = true;
            this.txtKap.Size = new System.Drawing.Size(136, 21);
            this.txtKap.StorageUnit = "";
            this.txtKap.TabIndex = 6;
            this.txtKap.Unit = "-";
            this.txtKap.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKap.UnitOffset = 5;
            this.txtKap.Value = 0D;
            this.txtKap.ValueDouble = 0D;
            this.txtKap.Visible = false;
            this.txtKap.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // txtZeropitchTorque
            // 
            this.txtZeropitchTorque.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "ZeroPitchTorqueRatio", true));
            this.txtZeropitchTorque.Decimals = 1;
            this.txtZeropitchTorque.EditWidth = 64;
            this.txtZeropitchTorque.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtZeropitchTorque.ForceNumeric = true;
            this.txtZeropitchTorque.ForeColor = System.Drawing.Color.Black;
            this.txtZeropitchTorque.FormatType = "";
            this.txtZeropitchTorque.Location = new System.Drawing.Point(251, 68);
            this.txtZeropitchTorque.LockNumericInput = false;
            this.txtZeropitchTorque.Maximum = 100D;
            this.txtZeropitchTorque.Minimum = 0D;
            this.txtZeropitchTorque.Name = "txtZeropitchTorque";
            this.txtZeropitchTorque.Physical = "";
            this.txtZeropitchTorque.RangeCheck = false;
            this.txtZeropitchTorque.RangeCheckWarningText = "Value can not > 100%";
            this.txtZeropitchTorque.ReadOnly = false;
            this.txtZeropitchTorque.ScientificFormat = false;
            this.txtZeropitchTorque.ShowToolTip = false;
            this.txtZeropitchTorque.ShowUnit = true;
            this.txtZeropitchTorque.Size = new System.Drawing.Size(136, 21);
            this.txtZeropitchTorque.StorageUnit = "";
            this.txtZeropitchTorque.TabIndex = 2;
            this.txtZeropitchTorque.Unit = "%";
            this.txtZeropitchTorque.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtZeropitchTorque.UnitOffset = 5;
            this.txtZeropitchTorque.Value = 0D;
            this.txtZeropitchTorque.ValueDouble = 0D;
            this.txtZeropitchTorque.Leave += new System.EventHandler(this.txtZeropitchTorque_Leave);
            // 
            // txtStochasticBendMomnent
            // 
            this.txtStochasticBendMomnent.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "StochasticBendingMoment", true));
            this.txtStochasticBendMomnent.Decimals = 1;
            this.txtStochasticBendMomnent.EditWidth = 64;
            this.txtStochasticBendMomnent.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtStochasticBendMomnent.ForceNumeric = true;
            this.txtStochasticBendMomnent.ForeColor = System.Drawing.Color.Black;
            this.txtStochasticBendMomnent.FormatType = "";
            this.txtStochasticBendMomnent.Location = new System.Drawing.Point(251, 42);
            this.txtStochasticBendMomnent.LockNumericInput = false;
            this.txtStochasticBendMomnent.Maximum = 0D;
            this.txtStochasticBendMomnent.Minimum = 0D;
            this.txtStochasticBendMomnent.Name = "txtStochasticBendMomnent";
            this.txtStochasticBendMomnent.Physical = "";
            this.txtStochasticBendMomnent.RangeCheck = false;
            this.txtStochasticBendMomnent.RangeCheckWarningText = null;
            this.txtStochasticBendMomnent.ReadOnly = false;
            this.txtStochasticBendMomnent.ScientificFormat = false;
            this.txtStochasticBendMomnent.ShowToolTip = false;
            this.txtStochasticBendMomnent.ShowUnit = true;
            this.txtStochasticBendMomnent.Size = new System.Drawing.Size(136, 21);
            this.txtStochasticBendMomnent.StorageUnit = "";
            this.txtStochasticBendMomnent.TabIndex = 1;
            this.txtStochasticBendMomnent.Unit = "kNm";
            this.txtStochasticBendMomnent.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtStochasticBendMomnent.UnitOffset = 5;
            this.txtStochasticBendMomnent.Value = 0D;
            this.txtStochasticBendMomnent.ValueDouble = 0D;
            this.txtStochasticBendMomnent.Leave += new System.EventHandler(this.txtStochasticBendMomnent_Leave);
            // 
            // txtKaice
            // 
            this.txtKaice.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KaIce", true));
            this.txtKaice.Decimals = 2;
            this.txtKaice.EditWidth = 64;
            this.txtKaice.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKaice.ForceNumeric = true;
            this.txtKaice.ForeColor = System.Drawing.Color.Black;
            this.txtKaice.FormatType = "";
            this.txtKaice.Location = new System.Drawing.Point(443, 68);
            this.txtKaice.LockNumericInput = false;
            this.txtKaice.Maximum = 0D;
            this.txtKaice.Minimum = 0D;
            this.txtKaice.Name = "txtKaice";
            this.txtKaice.Physical = "";
            this.txtKaice.RangeCheck = false;
            this.txtKaice.RangeCheckWarningText = null;
            this.txtKaice.ReadOnly = false;
            this.txtKaice.ScientificFormat = false;
            this.txtKaice.ShowToolTip = false;
            this.txtKaice.ShowUnit = true;
            this.txtKaice.Size = new System.Drawing.Size(136, 21);
            this.txtKaice.StorageUnit = "";
            this.txtKaice.TabIndex = 7;
            this.txtKaice.Unit = "-";
            this.txtKaice.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKaice.UnitOffset = 5;
            this.txtKaice.Value = 0D;
            this.txtKaice.ValueDouble = 0D;
            this.txtKaice.Visible = false;
            this.txtKaice.Leave += new System.EventHandler(this.SetDefaultValue);
            // 
            // lblNc
            // 
            this.lblNc.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblNc.Location = new System.Drawing.Point(8, 96);
            this.lblNc.MeasuredWidth = 233;
            this.lblNc.Name = "lblNc";
            this.lblNc.ShowToolTip = false;
            this.lblNc.Size = new System.Drawing.Size(239, 18);
            this.lblNc.String = "Accumulated number of load cycles Nc :";
            this.lblNc.TabIndex = 44;
            this.lblNc.TabStop = false;
            this.lblNc.Tooltip = "";
            this.lblNc.Visible = false;
            // 
            // lblKa
            // 
            this.lblKa.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblKa.Location = new System.Drawing.Point(372, 16);
            this.lblKa.MeasuredWidth = 35;
            this.lblKa.Name = "lblKa";
            this.lblKa.ShowToolTip = false;
            this.lblKa.Size = new System.Drawing.Size(48, 20);
            this.lblKa.String = "K|3A|1 =";
            this.lblKa.TabIndex = 47;
            this.lblKa.TabStop = false;
            this.lblKa.Tooltip = "";
            // 
            // lblKap
            // 
            this.lblKap.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblKap.Location = new System.Drawing.Point(372, 43);
            this.lblKap.MeasuredWidth = 43;
            this.lblKap.Name = "lblKap";
            this.lblKap.ShowToolTip = false;
            this.lblKap.Size = new System.Drawing.Size(48, 20);
            this.lblKap.String = "K|3A|3P|1 =";
            this.lblKap.TabIndex = 47;
            this.lblKap.TabStop = false;
            this.lblKap.Tooltip = "";
            // 
            // lblKaice
            // 
            this.lblKaice.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblKaice.Location = new System.Drawing.Point(372, 69);
            this.lblKaice.MeasuredWidth = 50;
            this.lblKaice.Name = "lblKaice";
            this.lblKaice.ShowToolTip = false;
            this.lblKaice.Size = new System.Drawing.Size(65, 20);
            this.lblKaice.String = "K|3A|3ice|1 =";
            this.lblKaice.TabIndex = 47;
            this.lblKaice.TabStop = false;
            this.lblKaice.Tooltip = "";
            // 
            // lblTmax
            // 
            this.lblTmax.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Default;
            this.lblTmax.Location = new System.Drawing.Point(384, 42);
            this.lblTmax.MeasuredWidth = 50;
            this.lblTmax.Name = "lblTpeak";
            this.lblTmax.ShowToolTip = false;
            this.lblTmax.Size = new System.Drawing.Size(65, 20);
            this.lblTmax.String = "T|3Max|3|1 =";
            this.lblTmax.TabIndex = 8;
            this.lblTmax.TabStop = false;
            this.lblTmax.Tooltip = "";
            // 
            // txtTmax
            // 
            this.txtTmax.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "MaxTorqueFwd", true));
            this.txtTmax.Decimals = 2;
            this.txtTmax.EditWidth = 64;
            this.txtTmax.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTmax.ForceNumeric = true;
            this.txtTmax.ForeColor = System.Drawing.Color.Black;
            this.txtTmax.FormatType = "";
            this.txtTmax.Location = new System.Drawing.Point(455, 41);
            this.txtTmax.LockNumericInput = false;
            this.txtTmax.Maximum = 0D;
            this.txtTmax.Minimum = 0D;
            this.txtTmax.Name = "txtTpeak";
            this.txtTmax.Physical = "";
            this.txtTmax.RangeCheck = false;
            this.txtTmax.RangeCheckWarningText = null;
            this.txtTmax.ReadOnly = false;
            this.txtTmax.ScientificFormat = false;
            this.txtTmax.ShowToolTip = false;
            this.txtTmax.ShowUnit = true;
            this.txtTmax.Size = new System.Drawing.Size(136, 21);
            this.txtTmax.StorageUnit = "";
            this.txtTmax.TabIndex = 8;
            this.txtTmax.Unit = "KNm";
            this.txtTmax.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtTmax.UnitOffset = 5;
            this.txtTmax.Value = 0D;
            this.txtTmax.ValueDouble = 0D;
            this.txtTmax.Visible = false;
            // 
            // StepLoadDataDetialed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.lblTmax);
            this.Controls.Add(this.txtTmax);
            this.Controls.Add(this.lblKaice);
            this.Controls.Add(this.lblKap);
            this.Controls.Add(this.lblKa);
            this.Controls.Add(this.lblMbmax);
            this.Controls.Add(this.lblMb);
            this.Controls.Add(this.txtSpecifiedReversibleTorque);
            this.Controls.Add(this.chkReversiblePlant);
            this.Controls.Add(this.radUseSpecifiedReversibleTorque);
            this.Controls.Add(this.lblZeroPitchTorque);
            this.Controls.Add(this.radUseSafeSimplification);
            this.Controls.Add(this.txtNc);
            this.Controls.Add(this.txtRotatingBendMoment);
            this.Controls.Add(this.txtKa);
            this.Controls.Add(this.txtKap);
            this.Controls.Add(this.txtZeropitchTorque);
            this.Controls.Add(this.txtStochasticBendMomnent);
            this.Controls.Add(this.txtKaice);
            this.Controls.Add(this.lblNc);
            this.Name = "StepLoadDataDetialed";
            this.Size = new System.Drawing.Size(700, 157);
            this.Load += new System.EventHandler(this.StepLoadDataDetialed_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtSpecifiedReversibleTorque;
        private System.Windows.Forms.CheckBox chkReversiblePlant;
        private System.Windows.Forms.RadioButton radUseSpecifiedReversibleTorque;
        private System.Windows.Forms.Label lblZeroPitchTorque;
        private System.Windows.Forms.RadioButton radUseSafeSimplification;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRotatingBendMoment;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKa;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKap;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtStochasticBendMomnent;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtNc;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblNc;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblMb;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblMbmax;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtZeropitchTorque;
        /// <summary>
        /// These last five controls are public fields, so they can be reached from outside the
        /// class.
        /// </summary>
        public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKaice;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKa;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKap;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKaice;
        /// <summary>
        /// The designer gives this label and txtTmax the control names "lblTpeak" and "txtTpeak",
        /// which differ from their field names.
        /// </summary>
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblTmax;
        public GALDALOR.NMCP.Common.Win.TextBoxNumeric txtTmax;
    }
}
