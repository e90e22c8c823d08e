/*
 * Runs the geometry tab of a gear-rating page. Numeric boxes for pinion (P) and wheel (W) are
 * copied into the shared _data object, derived geometry is recalculated, and the results are
 * written back to the boxes. UpdateCalculated is the hub: nearly every Enter and Leave handler
 * calls it. It always starts with UpdateToData, so at that moment the controls, not _data, are the
 * source of truth. Handlers that clamp or mirror a value therefore write it both to its box and to
 * _data before recalculating. ShowPage and HidePage keep _data and the boxes in step when the page
 * is shown or hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using static GALDALOR.NMCP.GearRating.Model.DataUtility;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucGeometry : TabPageBaseClass
    {
        #region MainPart

        #region Public Function

        /// <summary>
        /// Recomputes every derived value from the current box contents. Order matters:
        /// UpdateToData first pulls all boxes into _data, overwriting anything set on _data alone.
        /// Then results are computed, the warning labels are updated, and UpdateFromData pushes
        /// everything back to the boxes.
        /// </summary>
        public void UpdateCalculated()
        {
            UpdateToData();
            // CheckInternalGear runs before the zero-teeth guard, so it is called even when
            // nothing else can be computed.
            CN.CheckInternalGear();
            bool isCylGear = CN.IsCylGear();

            // The product is zero if either tooth count is zero. The method then returns without
            // calling UpdateFromData, so the boxes keep what the user typed and derived outputs
            // stay stale. The guard also keeps the bevel ratio below from dividing by a zero wheel
            // count.
            if (_data.PTeeth * _data.WTeeth == 0)
            {
                return;
            }

            if (isCylGear)
            {
                m_dRefDiameter[0] = CN.GetReferenceDia_d(Model.DrivingMember.Pinion);
                m_dRefDiameter[1] = CN.GetReferenceDia_d(Model.DrivingMember.Wheel);
                // Flag value 0 means the tip diameter is the input and the addendum is recomputed.
                // Any other value means the addendum is the input and the tip diameter is
                // recomputed. UpdateFromData uses the same encoding to decide which box is
                // read-only.
                if (_data.PTipDiameterAddendumInput == 0)
                    _data.PAddendum = CN.GetAddendum_h_a(Model.DrivingMember.Pinion);
                else
                    _data.PTipDiameter = CN.TipDia_d_a(Model.DrivingMember.Pinion);
                if (_data.WTipDiameterAddendumInput == 0)
                    _data.WAddendum = CN.GetAddendum_h_a(Model.DrivingMember.Wheel);
                else
                    _data.WTipDiameter = CN.TipDia_d_a(Model.DrivingMember.Wheel);

                // Base diameters are stored on _data only in the cylindrical branch; m_dBaseDia
                // below is filled for both kinds of gear.
                _data.PBaseDiameter = CN.BaseDia_d_b(Model.DrivingMember.Pinion);
                _data.WBaseDiameter = CN.BaseDia_d_b(Model.DrivingMember.Wheel);
            }
            else
            {
                // Bevel branch. As in every m_d array, index 0 is the pinion and index 1 is the
                // wheel.
                m_dRefDiameter[0] = CN.Bev_d_m(Model.DrivingMember.Pinion);
                m_dRefDiameter[1] = CN.Bev_d_m(Model.DrivingMember.Wheel);

                // The cast forces floating-point division: 20 and 40 teeth give 0.5 rather than 0.
                double U = _data.PTeeth / (double)_data.WTeeth;
                // Wheel pitch cone angle is atan(sin Σ / (U + cos Σ)), where Σ is IntersectAngle,
                // converted to radians and back to degrees. Example: Σ = 90 with 20/40 teeth gives
                // U = 0.5, sin = 1, cos = 0, so atan(2) ≈ 63.43°. The pinion then gets 90 − 63.43
                // = 26.57°, so the two pitch angles always add up to IntersectAngle.
                _data.WPitchConeAngle = Math.Atan(Math.Sin(_data.IntersectAngle * ClassNote_41_2.DEG2RAD) / (U + Math.Cos(_data.IntersectAngle * ClassNote_41_2.DEG2RAD))) * ClassNote_41_2.RAD2DEG;
                _data.PPitchConeAngle = _data.IntersectAngle - _data.WPitchConeAngle;
                // AngleMod is taken from the pinion and given to the wheel, so the tip cone angles
                // still sum to IntersectAngle. With AngleMod 1 the example becomes 25.57° and
                // 64.43°. Any tip cone angle the user typed is overwritten here.
                _data.PTipConeAngle = _data.PPitchConeAngle - _data.AngleMod;
                _data.WTipConeAngle = _data.WPitchConeAngle + _data.AngleMod;

                _data.PMeanConeDistance = CN.R_m(Model.DrivingMember.Pinion);
                _data.WMeanConeDistance = CN.R_m(Model.DrivingMember.Wheel);
                // Both members receive the same mean tooth depth value.
                _data.PToothDepth = CN.MeanWholeToothDepth();
                _data.WToothDepth = CN.MeanWholeToothDepth();

                m_dPitchDiaOuter[0] = CN.PitchDiaOuter(Model.DrivingMember.Pinion);
                m_dPitchDiaOuter[1] = CN.PitchDiaOuter(Model.DrivingMember.Wheel);

                _data.TransverseModule = CN.M_t_OuterEnd();
                // In the bevel branch the addendum and the tip diameter are both recomputed,
                // whatever the input flags say. UpdateFromData makes both boxes read-only for the
                // bevel types.
                _data.PAddendum = CN.GetAddendum_h_a(Model.DrivingMember.Pinion);
                _data.WAddendum = CN.GetAddendum_h_a(Model.DrivingMember.Wheel);

                _data.PTipDiameter = CN.TipDia_d_a(Model.DrivingMember.Pinion);
                _data.WTipDiameter = CN.TipDia_d_a(Model.DrivingMember.Wheel);
            }

            m_dCalcCentDist = CN.CentreDistance_a();
            // A NaN result is shown as 0 instead. A zero calculated distance also switches off the
            // deviation check below, which requires a nonzero value.
            if (double.IsNaN(m_dCalcCentDist))
                m_dCalcCentDist = 0;

            m_dBaseDia[0] = CN.BaseDia_d_b(Model.DrivingMember.Pinion);
            m_dBaseDia[1] = CN.BaseDia_d_b(Model.DrivingMember.Wheel);

            // The ratio-limit label shows only for non-cylindrical gears whose pinion tooth count
            // exceeds the absolute wheel count, e.g. 41 against 40.
            if (_data.PTeeth * _data.WTeeth != 0 && _data.PTeeth > Math.Abs(_data.WTeeth) && !isCylGear)
                lbRatioLim.Visible = true;
            else
                lbRatioLim.Visible = false;


            // C1 and C2 are the two warning labels; the third flag controls the correction button.
            // The button appears only with the centre-distance mismatch.
            bool showCorrectC1 = false, showCorrectC2 = false, showCorrect = false;

            // Fires when the entered centre distance deviates from the calculated one by more than
            // 0.5%. Example: 100 vs 101 gives 1/101 ≈ 0.0099, so it shows; 100 vs 100.4 gives
            // about 0.004, so it stays hidden. The nonzero test on m_dCalcCentDist prevents
            // division by zero.
            if (CN.IsCylGear() && _data.Ratio != 0 && m_dCalcCentDist != 0 && (Math.Abs(_data.CentreDistance - m_dCalcCentDist) / Math.Abs(m_dCalcCentDist) > 0.005))
            {
                // The text is assigned before the label is made visible and repainted below.
                lbCorrectC2.String = "|ba = f (z|31,2|1, m|3n|1, |2a|3n|1, |2b, |1x|31,2|1)";
                showCorrectC1 = showCorrectC2 = showCorrect = true;
            }
            else
            {
                // Bevel types only, and only when both addendum modification coefficients are
                // nonzero. They must cancel to within 0.005: 0.3 and −0.3 pass, while 0.3 and −0.2
                // (sum 0.1) are flagged. The tooth thickness factors are checked the same way only
                // if the coefficients pass. Both checks share lbCorrectC2, so at most one message
                // is shown.
                if (!CN.IsCylGear() && _data.PAddendumModificationCoefficient != 0 && _data.WAddendumModificationCoefficient != 0)
                {
                    if (Math.Abs(_data.PAddendumModificationCoefficient + _data.WAddendumModificationCoefficient) > 0.005)
                    {
                        lbCorrectC2.String = "|bIllogical values for  x|3m1,2";
                        showCorrectC2 = true;
                    }
                    else
                        if (_data.PToothThicknessModFactor != 0 && _data.WToothThicknessModFactor != 0 && Math.Abs(_data.PToothThicknessModFactor + _data.WToothThicknessModFactor) > 0.005)
                    {
                        lbCorrectC2.String = "|bIllogical values for  x|3sm1,2";
                        showCorrectC2 = true;
                    }
                }
            }

            // Visibility is reassigned on every pass, so a warning disappears once the inputs
            // become consistent.
            lbCorrectC1.Visible = showCorrectC1;
            lbCorrectC2.Visible = showCorrectC2;

            // Invalidate forces a repaint so the newly assigned String is drawn.
            if (showCorrectC1)
            {
                lbCorrectC1.Invalidate();
            }
            if (showCorrectC2)
            {
                lbCorrectC2.Invalidate();
            }

            btnCorrect.Visible = showCorrect;
            // Brought to the front so that overlapping controls do not cover the button.
            btnCorrect.BringToFront();

            // Writes computed values, and any clamped inputs, back to the boxes.
            UpdateFromData();
        }

        #endregion

        #region Leave Event

        /// <summary>
        /// Handler that only recalculates; any control event can be wired to it.
        /// </summary>
        private void UpdateCalculateEvent(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPTeeth_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWTeeth_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtModule_Leave(object sender, EventArgs e)
        {
            // The clamped value is written to the box as well as to _data, because
            // UpdateCalculated reads the boxes first. A negative module becomes 0.
            _data.Module = txtModule.Value = Math.Max(txtModule.Value, 0);
            UpdateCalculated();
        }

        private void txtPressureAngle_Leave(object sender, EventArgs e)
        {
            // Only an upper cap of 45 degrees is applied, e.g. 50 becomes 45; negative values pass
            // unchanged.
            _data.PressureAngle = txtPressureAngle.Value = Math.Min(txtPressureAngle.Value, 45);
            UpdateCalculated();
        }


        private void txtHelixAngle_Leave(object sender, EventArgs e)
        {
            // Same 45-degree cap as the pressure angle, with no lower bound.
            _data.HelixAngle = txtHelixAngle.Value = Math.Min(txtHelixAngle.Value, 45);
            UpdateCalculated();
        }

        private void txtCentreDistance_Leave(object sender, EventArgs e)
        {
            // The 0.1 lower bound applies only when Ratio is positive. With Ratio zero, negative
            // or NaN, the value is kept as typed, because !(x > 0) is true for NaN.
            _data.CentreDistance = txtCentreDistance.Value = !(_data.Ratio > 0) ? txtCentreDistance.Value : Math.Max(txtCentreDistance.Value, 0.1);
            UpdateCalculated();
        }

        private void txtIntersectAngle_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtAngleMod_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtAddendumFactor_Leave(object sender, EventArgs e)
        {
            _data.AddendumFactor = txtAddendumFactor.Value = Math.Max(txtAddendumFactor.Value, 0);
            // The range warning runs after clamping, so a negative entry is reported as 0, which
            // lies outside 1.0–1.1.
            CheckInput();
            UpdateCalculated();
        }

        private void txtDedendumFactor_Leave(object sender, EventArgs e)
        {
            _data.DedendumFactor = txtDedendumFactor.Value = Math.Max(txtDedendumFactor.Value, 0);
            UpdateCalculated();
        }

        private void txtPRootFacewidth_Leave(object sender, EventArgs e)
        {
            _data.PRootFacewidth = txtPRootFacewidth.Value = Math.Max(txtPRootFacewidth.Value, 0);
            UpdateCalculated();
        }

        private void txtWRootFacewidth_Leave(object sender, EventArgs e)
        {
            _data.WRootFacewidth = txtWRootFacewidth.Value = Math.Max(txtWRootFacewidth.Value, 0);
            UpdateCalculated();
        }

        private void txtPAddModCoeff_Leave(object sender, EventArgs e)
        {
            // Recalculates first, then resets the box from _data. For non-cylindrical types with a
            // zero wheel coefficient, the wheel value is set to the negated pinion value, e.g.
            // 0.25 gives −0.25. That happens after the recalculation, so derived values include it
            // only on the next UpdateCalculated, which reads it back from txtWAddModCoeff.
            UpdateCalculated();
            txtPAddModCoeff.Value = _data.PAddendumModificationCoefficient;
            if (DataUtility.IsCylGear(_data.GearType) == false && _data.WAddendumModificationCoefficient == 0)
                _data.WAddendumModificationCoefficient = txtWAddModCoeff.Value = -_data.PAddendumModificationCoefficient;
        }

        private void txtWAddModCoeff_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
            txtWAddModCoeff.Value = _data.WAddendumModificationCoefficient;
        }

        private void txtPToothThickModFactor_Leave(object sender, EventArgs e)
        {
            // Mirrors before recalculating, for every gear type. With the wheel factor at 0, a
            // pinion value of 0.1 sets the wheel to −0.1; a nonzero wheel factor is left alone.
            if (_data.WToothThicknessModFactor == 0)
                _data.WToothThicknessModFactor = txtWToothThickModFactor.Value = -txtPToothThickModFactor.Value;
            UpdateCalculated();
        }

        private void txtWToothThickModFactor_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        /// <summary>
        /// Warns only for an editable box holding a value ≤ 0; read-only boxes are skipped.
        /// </summary>
        private void ShowRangeMessage(double value, bool isReadyOnly)
        {
            if (isReadyOnly)
            {
                return;
            }

            if (value <= 0)
            {
                string message = @"NB!Normal range: value>0 !";
                MessageBox.Show(message, "Nauticus Gear Rating", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Gathers warnings into a single dialog. Only the addendum factor is checked: 1.0, 1.05
        /// and 1.1 pass, while 0.9 or 1.2 shows the warning.
        /// </summary>
        private void CheckInput()
        {
            string message;
            bool ok = true;
            message = "Warning!\r\n";
            if (_data.AddendumFactor < 1 || _data.AddendumFactor > 1.1)
            {
                message += "Basic crown gear addendum factor outside normal range:\r\n";
                message += "     1.0 =< K_hap <= 1.1\r\n";
                ok = false;
            }
            if (ok == false)
            {
                MessageBox.Show(message, "Geometry", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Detaches the Leave handlers of the tip diameter and addendum boxes, so leaving them no
        /// longer stores their values or recalculates. New delegate instances still remove the
        /// handlers, because delegate equality compares target and method.
        /// </summary>
        public void UnRegisterLeaveEvent()
        {
            txtPTipDiameter.Leave -= new EventHandler(txtPTipDiameter_Leave);
            txtWTipDiameter.Leave -= new EventHandler(txtWTipDiameter_Leave);
            txtPAddendum.Leave -= new EventHandler(txtPAddendum_Leave);
            txtWAddendum.Leave -= new EventHandler(txtWAddendum_Leave);
        }

        private void txtPTipDiameter_Leave(object sender, EventArgs e)
        {
            // Internal cylindrical gears are exempt from the > 0 warning. The value is stored
            // whether or not the warning appears.
            if (_data.GearType != GearType.CylindricalInternal)
                ShowRangeMessage(txtPTipDiameter.Value, txtPTipDiameter.ReadOnly);
            _data.PTipDiameter = txtPTipDiameter.Value;
            UpdateCalculated();
        }

        private void txtWTipDiameter_Leave(object sender, EventArgs e)
        {
            if (_data.GearType != GearType.CylindricalInternal)
                ShowRangeMessage(txtWTipDiameter.Value, txtWTipDiameter.ReadOnly);
            _data.WTipDiameter = txtWTipDiameter.Value;
            UpdateCalculated();
        }

        private void txtPAddendum_Leave(object sender, EventArgs e)
        {

            // Stores the box value, and UpdateCalculated then reads the same box again through
            // UpdateToData.
            _data.PAddendum = txtPAddendum.Value = txtPAddendum.Value;
            UpdateCalculated();
        }

        private void txtWAddendum_Leave(object sender, EventArgs e)
        {
            _data.WAddendum = txtWAddendum.Value = txtWAddendum.Value;
            UpdateCalculated();
        }

        #endregion

        #region Enter Event

        /// <summary>
        /// Enter handlers recalculate when a box gains focus, so the outputs reflect edits made in
        /// other boxes before this one is edited.
        /// </summary>
        private void txtPressureAngle_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtHelixAngle_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtCentreDistance_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtIntersectAngle_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtAngleMod_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtCommonFacewidth_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void UpdateCalculatedEvent(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPRootFacewidth_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWRootFacewidth_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPAddModCoeff_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWAddModCoeff_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPToothThickModFactor_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWToothThickModFactor_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPTipDiameter_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWTipDiameter_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPAddendum_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWAddendum_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtOutput_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtModule_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPTeeth_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWTeeth_Enter(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        #endregion

        /// <summary>
        /// Only recalculates; in the bevel branch the calculation overwrites TransverseModule, so
        /// an edit here does not persist for those types.
        /// </summary>
        private void txtTransverseModule_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }


        /// <summary>
        /// If the wheel tip angle is already positive, IntersectAngle becomes the sum, e.g. 25 + 65
        /// = 90. Otherwise the wheel angle is filled as IntersectAngle minus this one, e.g. 90 − 25
        /// = 65. For bevel gears with nonzero teeth, UpdateCalculated then recomputes both tip
        /// angles from the pitch cone angles and AngleMod, so the lasting effect is on
        /// IntersectAngle.
        /// </summary>
        private void txtPTipConeAngle_Leave(object sender, EventArgs e)
        {
            _data.PTipConeAngle = txtPTipConeAngle.Value;
            if (_data.WTipConeAngle > 0)
            {
                _data.IntersectAngle = txtIntersectAngle.Value = _data.PTipConeAngle + _data.WTipConeAngle;
            }
            else
                _data.WTipConeAngle = txtWTipConeAngle.Value = _data.IntersectAngle - _data.PTipConeAngle;
            UpdateCalculated();
        }

        /// <summary>
        /// Same logic as the pinion handler above, with pinion and wheel swapped.
        /// </summary>
        private void txtWTipConeAngle_Leave(object sender, EventArgs e)
        {
            _data.WTipConeAngle = txtWTipConeAngle.Value;
            if (_data.PTipConeAngle > 0)
            {
                _data.IntersectAngle = txtIntersectAngle.Value = _data.WTipConeAngle + _data.PTipConeAngle;
            }
            else
                _data.PTipConeAngle = txtPTipConeAngle.Value = _data.IntersectAngle - _data.WTipConeAngle;
            UpdateCalculated();
        }

        /// <summary>
        /// For bevel gears the calculation rewrites the pitch cone angle boxes, so typed values
        /// there do not last.
        /// </summary>
        private void txtPPitchConeAngle_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWPitchConeAngle_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtRatio_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtCalculatedCentreDistance_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        /// <summary>
        /// Reference and base diameter boxes are refilled by every calculation that passes the
        /// teeth guard, for either gear kind.
        /// </summary>
        private void txtPRefDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWRefDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtPBaseDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWBaseDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        /// <summary>
        /// Outer pitch diameters are recomputed only in the bevel branch; for cylindrical gears the
        /// box value is just read and written back.
        /// </summary>
        private void txtPPitchDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        private void txtWPitchDiam_Leave(object sender, EventArgs e)
        {
            UpdateCalculated();
        }

        #endregion

        #region Rim Tab Control

        /// <summary>
        /// Copies every box, radio button and checkbox into _data and the private result arrays.
        /// Result boxes are read too, so the m_d arrays hold the displayed values until a
        /// calculation replaces them. The teeth casts truncate, e.g. 20.7 becomes 20.
        /// </summary>
        public void UpdateToData()
        {
            _data.PTeeth = (int)txtPTeeth.Value;
            _data.WTeeth = (int)txtWTeeth.Value;
            _data.Module = txtModule.Value;
            _data.PressureAngle = txtPressureAngle.Value;
            _data.HelixAngle = txtHelixAngle.Value;
            _data.CentreDistance = txtCentreDistance.Value;
            _data.CommonFacewidth = txtCommonFacewidth.Value;
            _data.AddendumFactor = txtAddendumFactor.Value;
            _data.DedendumFactor = txtDedendumFactor.Value;
            _data.PRootFacewidth = txtPRootFacewidth.Value;
            _data.WRootFacewidth = txtWRootFacewidth.Value;
            _data.PTipDiameter = txtPTipDiameter.Value;
            _data.WTipDiameter = txtWTipDiameter.Value;
            _data.PAddendum = txtPAddendum.Value;
            _data.WAddendum = txtWAddendum.Value;
            _data.PAddendumModificationCoefficient = txtPAddModCoeff.Value;
            _data.WAddendumModificationCoefficient = txtWAddModCoeff.Value;
            _data.PSmallestGeneratingProfileShift = txtPProfileShift.Value;
            _data.WSmallestGeneratingProfileShift = txtWProfileShift.Value;
            _data.TransverseModule = txtTransverseModule.Value;
            _data.IntersectAngle = txtIntersectAngle.Value;
            _data.PTipConeAngle = txtPTipConeAngle.Value;
            _data.WTipConeAngle = txtWTipConeAngle.Value;
            _data.PMeanConeDistance = txtPMeanConeDistance.Value;
            _data.WMeanConeDistance = txtWMeanConeDistance.Value;
            _data.PToothDepth = txtPToothDepth.Value;
            _data.WToothDepth = txtWToothDepth.Value;
            _data.PPitchConeAngle = txtPPitchConeAngle.Value;
            _data.WPitchConeAngle = txtWPitchConeAngle.Value;
            _data.AngleMod = txtAngleMod.Value;
            _data.PToothThicknessModFactor = txtPToothThickModFactor.Value;
            _data.WToothThicknessModFactor = txtWToothThickModFactor.Value;
            _data.Ratio = txtRatio.Value;
            m_dCalcCentDist = txtCalculatedCentreDistance.Value;
            m_dRefDiameter[0] = txtPRefDiam.Value;
            m_dRefDiameter[1] = txtWRefDiam.Value;
            m_dPitchDiaOuter[0] = txtPPitchDiam.Value;
            m_dPitchDiaOuter[1] = txtWPitchDiam.Value;
            m_dBaseDia[0] = txtPBaseDiam.Value;
            m_dBaseDia[1] = txtWBaseDiam.Value;

            // Encodes the radio choice: 1 means the addendum is the input, 0 means the tip
            // diameter is the input.
            _data.PTipDiameterAddendumInput = rbPAddendumInput.Checked ? 1 : 0;
            _data.WTipDiameterAddendumInput = rbWAddendumInput.Checked ? 1 : 0;

            _data.withPinionRimThicknessFacotr = chkPinionRimThickness.Checked;
            _data.withWheelRimThicknessFacotr = chkCheckWheelRimThickness.Checked;
            _data.WRimThickness = txtWheelSR.Value;
            _data.PRimThickness = txtPinionSR.Value;
            _data.POuterConeAngle = txtDeltaA1.Value;
            _data.WOuterConeAngle = txtDeltaA2.Value;
            _data.PAddendumOuterEnd = txtHae1.Value;
            _data.WAddendumouterEnd = txtHae2.Value;


        }

        /// <summary>
        /// Inverse of UpdateToData. It also sets the radio buttons and the read-only state of the
        /// input boxes.
        /// </summary>
        public void UpdateFromData()
        {
            txtPTeeth.Value = _data.PTeeth;
            txtWTeeth.Value = _data.WTeeth;
            txtModule.Value = _data.Module;
            txtPressureAngle.Value = _data.PressureAngle;
            txtHelixAngle.Value = _data.HelixAngle;
            txtCentreDistance.Value = _data.CentreDistance;
            txtCommonFacewidth.Value = _data.CommonFacewidth;
            txtAddendumFactor.Value = _data.AddendumFactor;
            txtDedendumFactor.Value = _data.DedendumFactor;
            txtPRootFacewidth.Value = _data.PRootFacewidth;
            txtWRootFacewidth.Value = _data.WRootFacewidth;
            txtPTipDiameter.Value = _data.PTipDiameter;
            txtWTipDiameter.Value = _data.WTipDiameter;
            txtPAddendum.Value = _data.PAddendum;
            txtWAddendum.Value = _data.WAddendum;
            txtPAddModCoeff.Value = _data.PAddendumModificationCoefficient;
            txtWAddModCoeff.Value = _data.WAddendumModificationCoefficient;
            txtPProfileShift.Value = _data.PSmallestGeneratingProfileShift;
            txtWProfileShift.Value = _data.WSmallestGeneratingProfileShift;
            txtTransverseModule.Value = _data.TransverseModule;
            txtIntersectAngle.Value = _data.IntersectAngle;
            txtPTipConeAngle.Value = _data.PTipConeAngle;
            txtWTipConeAngle.Value = _data.WTipConeAngle;
            txtPPitchConeAngle.Value = _data.PPitchConeAngle;
            txtWPitchConeAngle.Value = _data.WPitchConeAngle;
            txtPMeanConeDistance.Value = _data.PMeanConeDistance;
            txtWMeanConeDistance.Value = _data.WMeanConeDistance;
            txtPToothDepth.Value = _data.PToothDepth;
            txtWToothDepth.Value = _data.WToothDepth;
            txtAngleMod.Value = _data.AngleMod;
            txtPToothThickModFactor.Value = _data.PToothThicknessModFactor;
            txtWToothThickModFactor.Value = _data.WToothThicknessModFactor;
            txtRatio.Value = _data.Ratio;
            txtCalculatedCentreDistance.Value = m_dCalcCentDist;
            txtPRefDiam.Value = m_dRefDiameter[0];
            txtWRefDiam.Value = m_dRefDiameter[1];
            txtPPitchDiam.Value = m_dPitchDiaOuter[0];
            txtWPitchDiam.Value = m_dPitchDiaOuter[1];
            txtPBaseDiam.Value = m_dBaseDia[0];
            txtWBaseDiam.Value = m_dBaseDia[1];

            // For cylindrical types the input box is editable and its partner is read-only. Flag 0
            // makes the tip diameter editable and the addendum read-only. Types outside both lists
            // keep their previous read-only state.
            if (_data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalInternal || _data.GearType == GearType.CylindricalDouble)
            {
                rbPTipDiameterInput.Checked = _data.PTipDiameterAddendumInput == 0;
                rbPAddendumInput.Checked = !rbPTipDiameterInput.Checked;
                rbWTipDiameterInput.Checked = _data.WTipDiameterAddendumInput == 0;
                rbWAddendumInput.Checked = !rbWTipDiameterInput.Checked;

                txtPTipDiameter.ReadOnly = _data.PTipDiameterAddendumInput == 1;
                txtPAddendum.ReadOnly = !txtPTipDiameter.ReadOnly;
                txtWTipDiameter.ReadOnly = _data.WTipDiameterAddendumInput == 1;
                txtWAddendum.ReadOnly = !txtWTipDiameter.ReadOnly;
            }

            // Both boxes are locked for these three types, because the bevel branch computes both
            // values.
            if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid || _data.GearType == GearType.Gleason)
            {
                txtPTipDiameter.ReadOnly = txtWTipDiameter.ReadOnly = true;
                txtPAddendum.ReadOnly = txtWAddendum.ReadOnly = true;
            }

            chkPinionRimThickness.Checked = _data.withPinionRimThicknessFacotr;
            chkCheckWheelRimThickness.Checked = _data.withWheelRimThicknessFacotr;
            txtWheelSR.Value = _data.WRimThickness;
            txtPinionSR.Value = _data.PRimThickness;

            // Rim thickness boxes are editable only while the matching checkbox is ticked.
            txtPinionSR.ReadOnly = !_data.withPinionRimThicknessFacotr;
            txtWheelSR.ReadOnly = !_data.withWheelRimThicknessFacotr;

            txtDeltaA1.Value = _data.POuterConeAngle;
            txtDeltaA2.Value = _data.WOuterConeAngle;
            txtHae1.Value = _data.PAddendumOuterEnd;
            txtHae2.Value = _data.WAddendumouterEnd;
        }

        #endregion

        /// <summary>
        /// The cylindrical texts are set first, and CylindricalDouble then overrides the two face
        /// width labels. The bevel types set more labels, and the ISO standard replaces the generic
        /// root face width text. A label not assigned here keeps its previous text.
        /// </summary>
        private void UpdateLabels()
        {
            if (_data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalInternal || _data.GearType == GearType.CylindricalDouble)
            {
                lbModule.String = "Normal module, m|3n";
                lbHelixAngle.String = "Helix angle, |2b";
                lbCommonFacewidth.String = "Common face width at pitch diameter, b";
                lbRootDiamFacewidth.String = "Face width at root diameter, b|3F1,2";
                lbTipDiameter.String = "Tip diameter, d|3a1,2";
                lbAddendum.String = "Addendum, h|3a1,2";
                lbAddModCoeff.String = "Addendum modification coeff, x|31,2";
                lbCalcCentreDistance.String = "Calculated centre distance, a";
                lbRefDiameter.String = "Reference diameter, d|31,2";
                lbBaseDiameter.String = "Base diameter, d|3b1,2";
            }

            if (_data.GearType == GearType.CylindricalDouble)
            {
                lbCommonFacewidth.String = "Sum of common face width at pitch dia.(excluding centre gap), b";
                lbRootDiamFacewidth.String = "Total face width at root dia. (incl. centre gap), b|3F1,2";
            }

            if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid || _data.GearType == GearType.Gleason)
            {
                lbModule.String = "Normal module in mid section, m|3nm";
                lbHelixAngle.String = "Helix angle at mid section, |2b|3m";
                lbCommonFacewidth.String = "Common face width, b (NB: measured along pitch cone, not tip cone)";
                lbAddendumFactor.String = "Basic crown gear addendum factor, k|3hap";
                lbDedendumFactor.String = "Basic crown gear dedendum factor, k|3hfp";
                lbRootDiamFacewidth.String = "Face width at tooth root, b|3F1,2";
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    lbRootDiamFacewidth.String = "Face width at tooth root, b|3v1,2";
                }
                lbTipDiameter.String = "Tip diameter at outer end, d|3ae1,2";
                lbAddendum.String = "Addendum at mid section, h|3am1,2";
                lbAddModCoeff.String = "Addendum mod. coeff. at mid section, x|3m1,2";
                lbCalcCentreDistance.String = "Calculated centre distance, a|3v";
                lbRefDiameter.String = "Reference diameter at mid section, d|3m1,2";
                lbPitchDiameter.String = "Pitch diameter at outer end, d|3e1,2";
                lbTransverseModule.String = "Transverse module at outer end, m|3t";
                lbTipConeAngle.String = "Tip cone angle, |2d|3E1,2";
                lbPitchConeAngle.String = "Pitch cone angle, |2d|31,2";
                lbMeanConeDistance.String = "Mean cone distance, R|3m1,2";
                lbToothDepth.String = "Tooth depth at mean cone distance, h|3m1,2";
                lbIntersectAngle.String = "Angle between intersecting axes, |2S";
                lbPinionModAngle.String = "Angle modification of pinion, |2J|3K";
                lbToothThickModFactor.String = "Tooth thickness mod. factor, x|3sm1,2";

            }
        }

        /// <summary>
        /// Every label in the array is passed with the same offset to Common.RecalculateLocations.
        /// A label left out of the array is not included in that call.
        /// </summary>
        private void RecalculateLocations(int offset)
        {
            Control[] controlArray =
            {
                lbTeeth, lbModule, lbPressureAngle, lbHelixAngle, lbCommonFacewidth,lblCheckRimThickenss, lblSR, lbToothDepth,
                lbRootDiamFacewidth, lbTipDiameter, lbAddendum, lbAddModCoeff, lbCalcCentreDistance, 
                lbRefDiameter, lbBaseDiameter, lbCentreDistance,lbProfileShift, lbTipDiameter, lbRatio, 
                lbIntersectAngle, lbPinionModAngle, lbAddendumFactor, lbDedendumFactor, lbToothThickModFactor, lbTransverseModule,
                lbPitchDiameter, lbTipConeAngle, lbPitchConeAngle, lbMeanConeDistance, lbCorrectC1, lbCorrectC2
            };
            Common.RecalculateLocations(controlArray, offset);
        }

        /// <summary>
        /// The button is placed at scaled coordinates. UpdateFromData must come before
        /// UpdateCalculated: the latter starts with UpdateToData, which would otherwise copy stale
        /// box contents over _data.
        /// </summary>
        public override void ShowPage()
        {
            btnCorrect.Location = new Point(ControlHelper.GetScaledValue(670), ControlHelper.GetScaledValue(420));
            UpdateFromData();
            UpdateCalculated();

            UpdateUI();
        }

        /// <summary>
        /// Saves the box contents to _data without recalculating, so edits survive a page switch.
        /// </summary>
        public override void HidePage()
        {
            UpdateToData();
        }

        /// <summary>
        /// Sets the flag and the read-only state immediately. There is no recalculation or check;
        /// the rim thickness checks run when the rim box is left.
        /// </summary>
        private void chkPinionRimThickness_CheckedChanged(object sender, EventArgs e)
        {
            _data.withPinionRimThicknessFacotr = chkPinionRimThickness.Checked;
            txtPinionSR.ReadOnly = !chkPinionRimThickness.Checked;
        }

        private void chkCheckWheelRimThickness_CheckedChanged(object sender, EventArgs e)
        {
            _data.withWheelRimThicknessFacotr = chkCheckWheelRimThickness.Checked;
            txtWheelSR.ReadOnly = !chkCheckWheelRimThickness.Checked;
        }

        /// <summary>
        /// A negative thickness is clamped to 0 and stored before any check. Checks run only while
        /// the flag is on, and each path stops at the first message.
        /// </summary>
        private void txtPinionSR_Leave(object sender, EventArgs e)
        {
            _data.PRimThickness = txtPinionSR.Value = System.Math.Max(0, txtPinionSR.Value);
            if (_data.withPinionRimThicknessFacotr == false)
            {
                return;
            }
            // ISO, any cylindrical type: the module must be positive and SR/mn must exceed 1.75.
            // SR 3 with mn 2 gives 1.5 and warns; SR 4 gives 2.0 and passes.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                if (DataUtility.IsCylGear(_data.GearType))
                {
                    if (_data.Module <= 0)
                    {
                        MessageBox.Show("mn <= 0 should be avoided");
                        return;
                    }
                    if ((_data.PRimThickness / _data.Module) <= 1.75)
                    {
                        MessageBox.Show("SR/mn<=1.75, detail evaluation of stresses in thin rim is necessary.");
                        return;
                    }
                }
            }
            else
            {
                // Other standards: internal gears use the same SR/mn test with different wording.
                // External and double cylindrical gears use tooth height instead, and bevel types
                // get no check.
                if (_data.GearType == GearType.CylindricalInternal)
                {
                    if (_data.Module <= 0)
                    {
                        MessageBox.Show("mn <= 0 should be avoided");
                        return;
                    }
                    if ((_data.PRimThickness / _data.Module) <= 1.75)
                    {
                        MessageBox.Show("SR/mn <= 1.75 should be avoided");
                        return;
                    }
                }
                else
                {
                    if ((_data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalDouble))
                    {
                        // Uses the pinion value from CN.ToothHeight; a non-positive result skips
                        // the ratio check. Height 4.5 with SR 2 gives 0.44 and warns; SR 3 gives
                        // 0.67 and passes.
                        double height = CN.ToothHeight(Model.DrivingMember.Pinion);
                        if (height <= 0)
                        {
                            MessageBox.Show("Geometry parameters should be specified first");
                            return;
                        }
                        if ((_data.PRimThickness / height) <= 0.5)
                        {
                            MessageBox.Show("SR/h <= 0.5 should be avoided");
                        }
                    }
                }
            }
        }
    }
}
