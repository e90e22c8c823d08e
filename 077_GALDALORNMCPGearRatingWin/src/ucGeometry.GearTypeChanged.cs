/*
 * Lays out the geometry tab for the current gear type and keeps each member's choice between tip
 * diameter and addendum input in step with the shared Data. The constructor fills the controls,
 * runs UpdateCalculated before the first layout and then subscribes to GearTypeChanged, so every
 * change of gear type re-runs UpdateUI. UpdateUI stacks rows top to bottom at a scaled pitch,
 * frames the calculated values in a group box and re-places the warnings beside the boxes they
 * refer to. The radio handlers and the centre-distance button write to Data first and call
 * UpdateCalculated afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucGeometry : TabPageBaseClass
    {
        private Data _data;
        private ClassNote_41_2 CN;
        /// <summary>
        /// Value that btnCorrect_Click copies into both the centre distance input box and Data.
        /// </summary>
        private double m_dCalcCentDist;
        // Index 0 is the pinion, 1 the wheel.
        private double[] m_dRefDiameter = new double[2];
        /// <summary>
        /// Indexed like m_dRefDiameter: 0 pinion, 1 wheel.
        /// </summary>
        private double[] m_dPitchDiaOuter = new double[2];
        private double[] m_dBaseDia = new double[2];

        public ucGeometry(Data data)
        {
            _data = data;
            CN = new ClassNote_41_2(_data);
            Text = "Geometry";
            InitializeComponent();
            // InitializeComponent has to come first, because rescaling and the visibility line
            // below touch controls that it creates.
            RescaleControls();
            // The warnings start hidden, so only the calls that follow can show them; UpdateUI
            // later restores whatever state they have.
            lbCorrectC1.Visible = lbCorrectC2.Visible = btnCorrect.Visible = lbRatioLim.Visible = false;
            UpdateFromData();
            // UpdateCalculated runs before UpdateUI, so the warning states that UpdateUI captures
            // and restores are already current.
            UpdateCalculated();
            UpdateUI();
            // Subscribing last means the handler cannot run before the constructor has finished
            // the first layout.
            _data.GearTypeChanged += GearTypeChanged;
        }

        public void GearTypeChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Shows the rows of the current gear type, one under the other: cylindrical gears take centre distance,
        /// tip diameter / addendum inputs and profile shift (ISO only); bevel gears take the cone angles and
        /// crown gear factors.
        /// </summary>
        void UpdateUI()
        {
            bool isCylGear = DataUtility.IsCylGear(_data.GearType);
            // start is the top of the next row and diff is the row pitch; unscaled, the header
            // sits at 3, teeth at 30 and module at 57.
            int start = 3;
            int diff = ControlHelper.GetScaledValue(27);

            // The warnings and the correction button keep what UpdateCalculated decided.
            bool[] shown = { lbCorrectC1.Visible, lbCorrectC2.Visible, btnCorrect.Visible, lbRatioLim.Visible };
            // Hiding every control also hides the four warning controls, which is why their state
            // was captured just above.
            HideAllControls();
            UpdateLabels();
            RecalculateLocations(ControlHelper.GetScaledValue(60));

            Common.PositionObject(null, lblP, lblW, start); start += diff;
            Common.PositionObject(lbTeeth, txtPTeeth, txtWTeeth, start); start += diff;
            Common.PositionObject(lbModule, txtModule, start); start += diff;
            Common.PositionObject(lbPressureAngle, txtPressureAngle, start); start += diff;
            Common.PositionObject(lbHelixAngle, txtHelixAngle, start); start += diff;
            if (isCylGear)
            {
                Common.PositionObject(lbCentreDistance, txtCentreDistance, start); start += diff;
            }
            else
            {
                Common.PositionObject(lbIntersectAngle, txtIntersectAngle, start); start += diff;
                Common.PositionObject(lbPinionModAngle, txtAngleMod, start); start += diff;
            }
            Common.PositionObject(lbCommonFacewidth, txtCommonFacewidth, start); start += diff;
            if (!isCylGear)
            {
                Common.PositionObject(lbAddendumFactor, txtAddendumFactor, start); start += diff;
                Common.PositionObject(lbDedendumFactor, txtDedendumFactor, start); start += diff;
            }
            Common.PositionObject(lbRootDiamFacewidth, txtPRootFacewidth, txtWRootFacewidth, start); start += diff;
            // The tip diameter radios share this row, so start is advanced only after them; bevel
            // gears get no radios because they have no input choice here.
            Common.PositionObject(lbTipDiameter, txtPTipDiameter, txtWTipDiameter, start);
            if (isCylGear)
                Common.PositionRadios(rbPTipDiameterInput, rbWTipDiameterInput, start);
            start += diff;
            Common.PositionObject(lbAddendum, txtPAddendum, txtWAddendum, start);
            if (isCylGear)
                Common.PositionRadios(rbPAddendumInput, rbWAddendumInput, start);
            start += diff;
            Common.PositionObject(lbAddModCoeff, txtPAddModCoeff, txtWAddModCoeff, start); start += diff;
            // Profile shift appears only for cylindrical gears under ISO; in every other case the
            // rows below move up one pitch.
            if (isCylGear && _data.CalculationStandard == CalculationStandard.Iso)
            {
                Common.PositionObject(lbProfileShift, txtPProfileShift, txtWProfileShift, start); start += diff;
            }
            if (!isCylGear)
            {
                Common.PositionObject(lbToothThickModFactor, txtPToothThickModFactor, txtWToothThickModFactor, start); start += diff;
                Common.PositionObject(nmlblHae, txtHae1, txtHae2, start); start += diff;
                Common.PositionObject(nmlblFaceAngle, txtDeltaA1, txtDeltaA2, start); start += diff;
            }
            Common.PositionObject(lblCheckRimThickenss, chkPinionRimThickness, chkCheckWheelRimThickness, start); start += diff;
            Common.PositionObject(lblSR, txtPinionSR, txtWheelSR, start); start += diff;

            // The calculated values are framed by the group box; their boxes stay on the page itself.
            int groupTop = start;
            start += diff;
            Common.PositionObject(lbRatio, txtRatio, start); start += diff;
            Common.PositionObject(lbCalcCentreDistance, txtCalculatedCentreDistance, start); start += diff;
            Common.PositionObject(lbRefDiameter, txtPRefDiam, txtWRefDiam, start); start += diff;
            if (isCylGear)
            {
                Common.PositionObject(lbBaseDiameter, txtPBaseDiam, txtWBaseDiam, start); start += diff;
            }
            else
            {
                Common.PositionObject(lbTransverseModule, txtTransverseModule, start); start += diff;
                Common.PositionObject(lbPitchDiameter, txtPPitchDiam, txtWPitchDiam, start); start += diff;
                Common.PositionObject(lbTipConeAngle, txtPTipConeAngle, txtWTipConeAngle, start); start += diff;
                Common.PositionObject(lbPitchConeAngle, txtPPitchConeAngle, txtWPitchConeAngle, start); start += diff;
                Common.PositionObject(lbMeanConeDistance, txtPMeanConeDistance, txtWMeanConeDistance, start); start += diff;
                Common.PositionObject(lbToothDepth, txtPToothDepth, txtWToothDepth, start); start += diff;
            }
            gbCalculated.Location = new Point(0, groupTop);
            // Height is the rows spanned plus half a pitch; for a cylindrical gear with diff 27
            // that is 5 × 27 + 13 = 148. Width grows to reach 10 px past the wheel
            // reference-diameter box but never shrinks.
            gbCalculated.Size = new Size(Math.Max(gbCalculated.Width, txtWRefDiam.Right + 10), start - groupTop + diff / 2);
            gbCalculated.Visible = true;
            // The box covers the same area as the value boxes, so it is sent behind them.
            gbCalculated.SendToBack();
            // The ratio-limit note goes to the right of the wheel teeth box, C1 on the ratio row,
            // and C2 on the calculated centre distance row.
            lbRatioLim.Location = new Point(txtWTeeth.Right + 10, txtWTeeth.Top);
            lbCorrectC1.Location = new Point(txtCalculatedCentreDistance.Right + 10, txtRatio.Top);
            lbCorrectC2.Location = new Point(txtCalculatedCentreDistance.Right + 10, txtCalculatedCentreDistance.Top);
            lbCorrectC1.Visible = shown[0];
            lbCorrectC2.Visible = shown[1];
            btnCorrect.Visible = shown[2];
            lbRatioLim.Visible = shown[3];
            // Values are refilled after the layout pass.
            UpdateFromData();
        }

        private void SetTipDiameterInput(bool pinion, bool addendumInput)
        {
            if (pinion)
            {
                // Data stores the choice as 1 for addendum input and 0 for tip diameter input.
                _data.PTipDiameterAddendumInput = addendumInput ? 1 : 0;
                // The chained assignments make the checked radio and the read-only box agree: with
                // addendum input, the addendum radio is checked and the tip diameter box is
                // locked, while the other radio is cleared and the addendum box is editable.
                rbPAddendumInput.Checked = txtPTipDiameter.ReadOnly = addendumInput;
                rbPTipDiameterInput.Checked = txtPAddendum.ReadOnly = !addendumInput;
            }
            else
            {
                _data.WTipDiameterAddendumInput = addendumInput ? 1 : 0;
                rbWAddendumInput.Checked = txtWTipDiameter.ReadOnly = addendumInput;
                rbWTipDiameterInput.Checked = txtWAddendum.ReadOnly = !addendumInput;
            }
            UpdateCalculated();
        }

        private void rbPTipDiameterInput_Click(object sender, EventArgs e)
        {
            SetTipDiameterInput(true, false);
        }

        private void rbWTipDiameterInput_Click(object sender, EventArgs e)
        {
            SetTipDiameterInput(false, false);
        }

        private void rbPAddendumInput_Click(object sender, EventArgs e)
        {
            SetTipDiameterInput(true, true);
        }

        private void rbWAddendumInput_Click(object sender, EventArgs e)
        {
            SetTipDiameterInput(false, true);
        }

        /// <summary>
        /// "Use": takes the calculated centre distance as the centre distance input.
        /// </summary>
        private void btnCorrect_Click(object sender, EventArgs e)
        {
            // The chained assignment writes the calculated value to the box and to Data at once.
            _data.CentreDistance = txtCentreDistance.Value = m_dCalcCentDist;
            UpdateCalculated();
        }
    }
}
