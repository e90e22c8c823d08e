/*
 * Edits one shaft's description, length, outer and inner diameters, concentrated mass and inertia
 * fields through a binding source set to the shaft passed in. Each numeric field is checked when
 * focus leaves it: a failing value shows an error box and is replaced by a fallback. OK runs all
 * the checks again and closes the dialog only when every check passes. Cancel closes through its
 * designer-set DialogResult. The concentrated mass and inertia rows are hidden, and the form
 * shrunk, unless the caller asks for the mass field or the shaft already has a nonzero
 * concentrated mass.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Dialog box for shaft properties
    /// </summary>
    public partial class DlgShaftProperties : Form
    {
        /// <summary>
        /// Constructor for dialog for shaft properties class
        /// </summary>
        /// <param name="shaft">Shaft object</param>
        /// <param name="unit">Unit quantity object</param>
        /// <param name="formats">Number formats</param>
        public DlgShaftProperties(Model.Shaft shaft, Model.UnitQuantity unit, Model.NumberFormats formats) : this(shaft, unit, formats, false)
        {
        }

        /// <summary>
        /// Constructor for dialog for shaft properties class
        /// </summary>
        /// <param name="shaft">Shaft object</param>
        /// <param name="unit">Unit quantity object</param>
        /// <param name="formats">Number formats</param>
        /// <param name="externalMass">If a concentrated mass is added from the Left pane</param>
        public DlgShaftProperties(Model.Shaft shaft, Model.UnitQuantity unit, Model.NumberFormats formats, bool externalMass)
        {
            InitializeComponent();
            Common.Win.CellStyles.FormatDialog(this, true, true);
            Model.CellStyles.FormatNumericInputFields(this, unit, formats);
            // The numeric fields bind their Tag property to shaft members, so this runs after the
            // fields are formatted.
            shaftBindingSource.DataSource = shaft;
            // Type is stored as a string, so it is compared with the enum member names.
            if (shaft.Type == Model.ShaftTypeEnum.Tube.ToString() || shaft.Type == Model.ShaftTypeEnum.Cyclindrical.ToString())
            {
                // if the geometry type is tube or cyclindrical, the forward outer diameter should be set as inactive.
                numDiamOuterFwd.Enabled = false;
            }
            // An external mass request wins over the zero-mass rule, so the field stays visible
            // and focused even when the mass is zero.
            if (externalMass)
            {
                FocusMassField();
            }
            else if (shaft.MassConcentrated.Amount == 0.0)
            {
                // For legacy projects, hide the diameter mass field unless user want to use it or it has value.
                HideMassField();
            }
        }

        private void FocusMassField()
        {
            // Focus does nothing before the form is shown; setting ActiveControl makes this field
            // the focused one when the dialog opens.
            this.numMassConcentrated.Focus();
            this.ActiveControl = numMassConcentrated;
        }

        private void HideMassField()
        {
            // The hidden rows form the bottom band of the layout; with the designer positions the
            // band is 341 - 239 = 102 pixels. The OK and Cancel buttons are anchored bottom-right,
            // so they move up with the shrunk form.
            int diamInertiaLabelTop = label4.Top;
            int heightToShrink = textBoxNumeric2.Bottom - diamInertiaLabelTop;
            label4.Visible = false;
            label5.Visible = false;
            numMassConcentrated.Visible = false;

            label10.Visible = false;
            textBoxNumeric1.Visible = false;

            label11.Visible = false;
            textBoxNumeric2.Visible = false;

            Height -= heightToShrink;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On failure DialogResult stays unset and the dialog remains open for correction.
            if (CheckInputValue())
                DialogResult = DialogResult.OK;
        }

        private bool CheckInputValue()
        {
            // The && chain stops at the first failing check, so at most one error box appears per
            // OK press.
            bool result = CheckDiameterValues();
            result = result && CheckBelowOrEqualZero(numLength.Value, "Length");
            result = result && CheckBelowZero(numMassConcentrated.Value, "Mass");
            result = result && CheckBelowZero(numMass.Value, "Mass (by geometry)");
            return result;
        }

        private bool CheckDiameterValues()
        {
            double diameterInner = numDiamInner.Value;
            double diameterOuterFwd = numDiamOuterFwd.Value;
            double diameterOuterAft = numDiamOuterAft.Value;
            bool result = CheckBelowZero(diameterInner, "Diameter inner");
            result = result && CheckBelowZero(diameterOuterFwd, "Diameter outer forward");
            result = result && CheckBelowOrEqualZero(diameterOuterAft, "Diameter outer Aft");
            // The inner diameter is compared with the smaller outer end, for example aft 100 and
            // fwd 80 give 80, so inner 80 fails because the test is >=.
            var minOuterDiam = (diameterOuterAft > diameterOuterFwd) ? diameterOuterFwd : diameterOuterAft;
            if (result && diameterInner >= minOuterDiam)
            {
                MessageBox.Show("Inner diameter should not be higher than outer diameter", "Assign inner diameter value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
            }
            return result;
        }

        private static bool CheckBelowOrEqualZero(double val, string msg)
        {
            bool result = true;
            // Zero is rejected here, unlike CheckBelowZero.
            if (val <= 0.0)
            {
                result = false;
                MessageBox.Show(msg + " cannot be negative or zero", "Shaft property", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        private static bool CheckBelowZero(double val, string msg)
        {
            bool result = true;
            if (val < 0.0)
            {
                result = false;
                MessageBox.Show(msg + " cannot be negative", "Shaft property", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        private void numLength_Leave(object sender, EventArgs e)
        {
            // Only this field's own value is checked, so it is reset only when its own check
            // fails.
            if (!CheckBelowOrEqualZero(numLength.Value, "Length"))
            {
                numLength.Value = 1;
                numLength.Invalidate();
            }
        }

        private void numDiamOuterAft_Leave(object sender, EventArgs e)
        {
            // All three diameters are checked, so a fault in any of them resets this field.
            if (!CheckDiameterValues())
            {
                // The fallback sits just above the inner diameter, for example inner 50 gives 51,
                // and inner 0.5 gives 1.
                double val = (numDiamInner.Value > 1) ? numDiamInner.Value + 1 : 1;
                numDiamOuterAft.Value = val;
                numDiamOuterAft.Invalidate();
            }
        }

        private void numDiamOuterFwd_Leave(object sender, EventArgs e)
        {
            if (!CheckDiameterValues())
            {
                // Same fallback as the aft field, for example inner 50 gives 51.
                double val = (numDiamInner.Value > 1) ? numDiamInner.Value + 1 : 1;
                numDiamOuterFwd.Value = val;
                numDiamOuterFwd.Invalidate();
            }
        }

        private void numMassConcentrated_Leave(object sender, EventArgs e)
        {
            if (!CheckBelowZero(numMassConcentrated.Value, "Mass"))
            {
                // A negative concentrated mass falls back to 0, which the check allows.
                numMassConcentrated.Value = 0;
                numMassConcentrated.Invalidate();
            }
        }

        private void numMass_Leave(object sender, EventArgs e)
        {
            if (!CheckBelowZero(numMass.Value, "Mass (by geometry)"))
            {
                // A negative mass falls back to 0, which the check allows.
                numMass.Value = 0;
                numMass.Invalidate();
            }
        }

        private void numDiamInner_Leave(object sender, EventArgs e)
        {
            if (!CheckDiameterValues())
            {
                // Resetting the inner diameter to 0 makes it pass the inner-versus-outer check
                // whenever the smaller outer diameter is positive.
                numDiamInner.Value = 0;
                numDiamInner.Invalidate();
            }
        }
    }
}
