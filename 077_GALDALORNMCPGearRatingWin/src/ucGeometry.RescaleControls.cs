/*
 * Validates the wheel rim thickness entered on the geometry tab and resizes the tab's controls for
 * the current display scale. When the rim thickness box loses focus, its value is clamped to zero
 * or more and stored in _data. It is then checked against the module or a tooth height, with a
 * message box for ratios at or below a limit chosen by calculation standard and gear type.
 * RescaleControls first gives default scaled sizes to direct child labels and numeric text boxes,
 * then overrides specific controls with their own scaled sizes, so the explicit assignments must
 * stay after the loop.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win {
    public partial class ucGeometry : TabPageBaseClass {
        /// <summary>
        /// Runs when the wheel rim thickness box loses focus; every check only shows a message and
        /// never blocks leaving the field or changes the stored value further.
        /// </summary>
        private void txtWheelSR_Leave(object sender, EventArgs e)
        {
            // Negative input becomes 0, and the chained assignment writes the clamped value back
            // to the box and to _data.WRimThickness in one step; for example -2 becomes 0 in both.
            _data.WRimThickness = txtWheelSR.Value = Math.Max(0, txtWheelSR.Value);
            // No ratio checks are made unless the rim thickness factor flag is on.
            if (_data.withWheelRimThicknessFacotr)
            {
                // Under ISO only gears that DataUtility.IsCylGear accepts are checked; the else-if
                // branches below run only for other calculation standards.
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                if (DataUtility.IsCylGear(_data.GearType))
                {
                    // Checked before dividing so a zero or negative module never reaches the ratio
                    // test; showing the message ends the method.
                    if (_data.Module <= 0) { MessageBox.Show("mn <= 0 should be avoided"); return; }
                    // Warns at a ratio of 1.75 or lower: SR 3 with mn 2 gives 1.5 and shows the
                    // thin-rim message, while SR 4 with mn 2 gives 2.0 and shows nothing.
                    if (_data.WRimThickness / _data.Module <= 1.75) { MessageBox.Show("SR/mn<=1.75, detail evaluation of stresses in thin rim is necessary."); return; }
                }
            }
            else if (_data.GearType == GearType.Cylindrical)
                {
                    // Same guard as the ISO branch, but this branch compares GearType.Cylindrical
                    // exactly instead of calling IsCylGear.
                    if (_data.Module <= 0) { MessageBox.Show("mn <= 0 should be avoided"); return; }
                    // Same 1.75 limit as under ISO, with a different message text.
                    if (_data.WRimThickness / _data.Module <= 1.75) { MessageBox.Show("SR/mn <= 1.75 should be avoided"); return; }
                }
                else if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid)
                {
                    // The divisor is the pinion value from CN.ToothHeight rather than the module,
                    // so the pinion geometry has to give a positive height before the ratio can be
                    // checked.
                    var highestTooth = CN.ToothHeight(DrivingMember.Pinion);
                    // A non-positive height is treated as missing geometry and stops before the
                    // division.
                    if (highestTooth <= 0) { MessageBox.Show("Geometry parameters should be specified first"); return; }
                    // The limit here is 0.5: SR 4 with h 10 gives 0.4 and warns, while SR 6 gives
                    // 0.6 and does not.
                    if (_data.WRimThickness / highestTooth <= 0.5) { MessageBox.Show("SR/h <= 0.5 should be avoided"); }
                }
            }
        }
        
        /// <summary>
        /// Scale controls using ControlHelper scaled values
        /// </summary>
        private void RescaleControls()
        {
            // Helper for TextBoxNumeric size
            void SetEditSize(GALDALOR.NMCP.Common.Win.TextBoxNumeric txt, int width, int height)
            {
                // Sets only Size; unlike the loop, it leaves EditWidth unchanged.
                txt.Size = new System.Drawing.Size(width, height);
            }

            // Default numeric box size, 64 by 24 before scaling, used by the loop; the height is
            // also reused for every SetEditSize call below.
            int editWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            int editHeight = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24);

            // Scale main labels
            foreach (Control ctrl in this.Controls)
            {
                // Only controls directly in this.Controls are visited, so children of nested
                // containers are not reached by this loop.
                if (ctrl is GALDALOR.NMCP.Common.Win.NMCPLabel || ctrl is System.Windows.Forms.Label)
                {
                    // Every direct label gets the same 341 by 21 default before scaling; any label
                    // sized explicitly below replaces it.
                    ctrl.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(341), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
                }
                else if (ctrl is GALDALOR.NMCP.Common.Win.TextBoxNumeric txtBox)
                {
                    // EditWidth and Size are set together so both match the scaled default width.
                    txtBox.EditWidth = editWidth;
                    txtBox.Size = new System.Drawing.Size(editWidth, editHeight);
                }
            }

            // Scale groupbox
            gbCalculated.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(524), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(102));

            // Scale radio buttons
            rbPTipDiameterInput.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(60), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            // The assignments from here on run after the loop, so any of these controls that is a
            // direct child keeps these sizes instead of the loop defaults.
            rbWTipDiameterInput.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            rbPAddendumInput.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(60), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            rbWAddendumInput.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));

            // Scale button
            btnCorrect.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(57), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));

            // Scale checkboxes
            chkPinionRimThickness.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            chkCheckWheelRimThickness.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));

            // Scale other labels with specific sizes
            lbRatioLim.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(146), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            // Each label here gets its own scaled width with a height of 17 or 21 before scaling.
            lblP.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(47), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            lblW.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(48), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            lbCorrectC2.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(232), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            lbCorrectC1.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(220), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));

            // Scale lb labels
            lbCommonFacewidth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(410), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            lbAddendumFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(410), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            lbDedendumFactor.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(410), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            lbCalcCentreDistance.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(224), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));

            // Scale TextBoxes
            SetEditSize(txtModule, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            // Text boxes use one of two widths, 194 or 130 before scaling, and all of them take
            // editHeight.
            SetEditSize(txtWTeeth, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtPressureAngle, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtHelixAngle, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtCentreDistance, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtIntersectAngle, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtAngleMod, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtCommonFacewidth, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtAddendumFactor, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtDedendumFactor, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtWRootFacewidth, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWAddModCoeff, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWProfileShift, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtPProfileShift, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWToothThickModFactor, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWTipDiameter, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWAddendum, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWTipConeAngle, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtTransverseModule, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtWPitchConeAngle, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWMeanConeDistance, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtPMeanConeDistance, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtPToothDepth, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWToothDepth, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtRatio, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtCalculatedCentreDistance, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(194), editHeight);
            SetEditSize(txtWRefDiam, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWBaseDiam, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWPitchDiam, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtWheelSR, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtHae2, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
            SetEditSize(txtDeltaA2, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(130), editHeight);
        }

        protected override void Dispose(bool disposing)
        {
            // Passes disposing straight to the base class; this override releases nothing of its
            // own.
            base.Dispose(disposing);
        }
    }
}
