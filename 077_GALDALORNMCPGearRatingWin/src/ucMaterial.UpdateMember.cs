/*
 * Shows one member's material values on the material tab and switches the selection panels by
 * calculation standard. UpdateMember reads the member's material type and factors from Data and
 * writes them, together with ClassNote_41_2 estimates, into the pinion or wheel boxes.
 * ResetMatData zeroes the member's entered limits and life factors so the estimates take over.
 * AdjustUi shows the panel for the standard in use, moves the stresses panel below it and
 * re-attaches the combo handlers, which detachSelectedChangedEvent removes. The leave handlers
 * store the tensile strength and check it against yield strength and core hardness.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucMaterial : TabPageBaseClass
    {
        private void UpdatePinion()
        {
            UpdateMember(DrivingMember.Pinion);
        }

        private void UpdateWheel()
        {
            UpdateMember(DrivingMember.Wheel);
        }

        /// <summary>
        /// Shows the member's values in force: an entered endurance limit or life factor (above 0) stands, 0 shows
        /// the estimate of the class note for the chosen material and hardness.
        /// </summary>
        private void UpdateMember(DrivingMember unit)
        {
            // A new ClassNote_41_2 is built on each call, so it works on the current contents of
            // _data.
            var cn = new ClassNote_41_2(_data);
            // Any unit other than Pinion is treated as the wheel.
            bool pinion = unit == DrivingMember.Pinion;
            MaterialType type = pinion ? _data.PMaterialType : _data.WMaterialType;
            // A life factor of 0 or below counts as not entered; its box then shows the class note
            // factor for the member's material type instead.
            double toothRootLF = pinion ? _data.PToothRootStressesLifeFactor : _data.WToothRootStressesLifeFactor;
            // The endurance-limit boxes always take SigmaHlim and SigmaFE from the class note, and
            // the Flim box takes half of SigmaFE, so a SigmaFE of 500 shows 250.
            double contactLF = pinion ? _data.PContactStressesLifeFactor : _data.WContactStressesLifeFactor;

            (pinion ? txtPContactStressEL : txtWContactStressEL).Value = cn.SigmaHlim(unit);
            (pinion ? txtPToothRootEL : txtWToothRootEL).Value = cn.SigmaFE(unit);
            (pinion ? txtPToothRootFlim : txtWToothRootFlim).Value = cn.SigmaFE(unit) / 2;
            (pinion ? txtPCaseDepthFactor : txtWCaseDepthFactor).Value = pinion ? _data.PCaseDepthFactor : _data.WCaseDepthFactor;
            (pinion ? txtPYcstatic : txtWYcstatic).Value = pinion ? _data.PY_C_Static : _data.WY_C_Static;
            (pinion ? txtPToothRootLF1E10 : txtWToothRootLF1E10).Value = toothRootLF > 0 ? toothRootLF : cn.Y_N10_factor(type);
            (pinion ? txtPContactStressLF1E10 : txtWContactStressLF1E10).Value = contactLF > 0 ? contactLF : cn.ContactStressFactorZ_N10(type);

            // The estimates rest on the geometry (module, face width).
            lbPleaseComplete.Visible = !DataUtility.AllGeometryParams(_data);
        }

        /// <summary>
        /// Clears what the member's hardness specification decides, so the estimates of the new specification
        /// are shown.
        /// </summary>
        private void ResetMatData(DrivingMember unit)
        {
            // Zero is the value that UpdateMember reads as "not entered" for the life factors, so
            // their estimates reappear on the next update.
            if (unit == DrivingMember.Pinion)
            {
                _data.PToothRootFatigueEnduranceLimit = 0;
                _data.PToothRootFatigueEnduranceLimitIsoAndObbebex = 0;
                _data.PContactStressEnduranceLimit = 0;
                _data.PToothRootStressesLifeFactor = 0;
                _data.PContactStressesLifeFactor = 0;
            }
            else
            {
                _data.WToothRootFatigueEnduranceLimit = 0;
                _data.WToothRootFatigueEnduranceLimitIsoAndObbebex = 0;
                _data.WContactStressEnduranceLimit = 0;
                _data.WToothRootStressesLifeFactor = 0;
                _data.WContactStressesLifeFactor = 0;
            }
        }

        /// <summary>
        /// Shows the selections of the standard in use (class table, ISO material, or ISO with the class
        /// material) above the stresses, then hands the combo events back.
        /// </summary>
        private void AdjustUi()
        {
            // Exactly one of the three panels is visible: Melvenix when the standard is not ISO,
            // IsObbebexClass for ISO with the class flag, and the ISO panel otherwise.
            bool iso = _data.CalculationStandard == CalculationStandard.Iso;
            bool isoClass = iso && _data.IsIsoAndObbebexClass;
            PanelMelvenixSelections.Visible = !iso;
            PanelIsoSelections.Visible = iso && !isoClass;
            PanelIsObbebexClass.Visible = isoClass;

            Panel selections = !iso ? PanelMelvenixSelections : isoClass ? PanelIsObbebexClass : PanelIsoSelections;
            // Every panel is moved to the Melvenix panel's spot so they all share one place; the
            // stresses panel follows 6 px below, so a panel with top 10 and height 100 puts it at
            // 116.
            selections.Location = PanelMelvenixSelections.Location;
            panelStresses.Location = new Point(panelStresses.Left, selections.Bottom + 6);

            // Only with the ISO-with-class option do the Flim boxes and their label replace the
            // endurance-limit boxes; otherwise the reverse holds.
            lbToothRootELObbebex.Visible = txtPToothRootFlim.Visible = txtWToothRootFlim.Visible = isoClass;
            lbToothRootEL.Visible = txtPToothRootEL.Visible = txtWToothRootEL.Visible = !isoClass;

            AdjustLifeFactorPanelContent();
            attachSelectedChangedEvent();
        }

        private void detachSelectedChangedEvent()
        {
            // Removing a handler that is not attached does nothing in .NET, so this can run
            // whether or not the handlers are currently attached.
            cboPTreatment.SelectedIndexChanged -= cboPTreatment_SelectedIndexChanged;
            cboWTreatment.SelectedIndexChanged -= cboWTreatment_SelectedIndexChanged;
            cboPMethod.SelectedIndexChanged -= cboPMethod_SelectedIndexChanged;
            cboWMethod.SelectedIndexChanged -= cboWMethod_SelectedIndexChanged;
            cboIsoMaterialP.SelectedIndexChanged -= cboIsoMaterialP_SelectedIndexChanged;
            cboIsoMaterialW.SelectedIndexChanged -= cboIsoMaterialW_SelectedIndexChanged;
            cboIsoQualityP.SelectedIndexChanged -= cboIsoQualityP_SelectedIndexChanged;
            cboIsoQualityW.SelectedIndexChanged -= cboIsoQualityW_SelectedIndexChanged;
            cboIsoTreatmentP.SelectedIndexChanged -= cboIsoTreatmentP_SelectedIndexChanged;
            cboIsoTreatmentW.SelectedIndexChanged -= cboIsoTreatmentW_SelectedIndexChanged;
            cboIsoObbebexMaterialP.SelectedIndexChanged -= cboIsoObbebexMaterialP_SelectedIndexChanged;
            cboIsoObbebexMaterialW.SelectedIndexChanged -= cboIsoObbebexMaterialW_SelectedIndexChanged;
            cboIsoAlternatingToothP.SelectedIndexChanged -= cboIsoAlternatingToothP_SelectedIndexChanged;
            cboIsoAlternatingToothW.SelectedIndexChanged -= cboIsoAlternatingToothW_SelectedIndexChanged;
        }

        private void attachSelectedChangedEvent()
        {
            // Detached first, so a second attach never doubles a handler.
            detachSelectedChangedEvent();
            cboPTreatment.SelectedIndexChanged += cboPTreatment_SelectedIndexChanged;
            cboWTreatment.SelectedIndexChanged += cboWTreatment_SelectedIndexChanged;
            cboPMethod.SelectedIndexChanged += cboPMethod_SelectedIndexChanged;
            cboWMethod.SelectedIndexChanged += cboWMethod_SelectedIndexChanged;
            cboIsoMaterialP.SelectedIndexChanged += cboIsoMaterialP_SelectedIndexChanged;
            cboIsoMaterialW.SelectedIndexChanged += cboIsoMaterialW_SelectedIndexChanged;
            cboIsoQualityP.SelectedIndexChanged += cboIsoQualityP_SelectedIndexChanged;
            cboIsoQualityW.SelectedIndexChanged += cboIsoQualityW_SelectedIndexChanged;
            cboIsoTreatmentP.SelectedIndexChanged += cboIsoTreatmentP_SelectedIndexChanged;
            cboIsoTreatmentW.SelectedIndexChanged += cboIsoTreatmentW_SelectedIndexChanged;
            cboIsoObbebexMaterialP.SelectedIndexChanged += cboIsoObbebexMaterialP_SelectedIndexChanged;
            cboIsoObbebexMaterialW.SelectedIndexChanged += cboIsoObbebexMaterialW_SelectedIndexChanged;
            cboIsoAlternatingToothP.SelectedIndexChanged += cboIsoAlternatingToothP_SelectedIndexChanged;
            cboIsoAlternatingToothW.SelectedIndexChanged += cboIsoAlternatingToothW_SelectedIndexChanged;
        }

        private void txtSigmaBP_Leave(object sender, EventArgs e)
        {
            // The value is stored before the check, and the check reads yield strength from its
            // box rather than from Data.
            _data.PBaseMaterialTensileStrength = txtSigmaBP.Value;
            CheckTensileStrength(_data.PCoreHardness, txtSigmaYP.Value, txtSigmaBP.Value);
        }

        private void txtSigmaBW_Leave(object sender, EventArgs e)
        {
            _data.WBaseMaterialTensileStrength = txtSigmaBW.Value;
            CheckTensileStrength(_data.WCoreHardness, txtSigmaYW.Value, txtSigmaBW.Value);
        }

        /// <summary>
        /// Warns when the yield strength is outside 0.7 - 0.9 times the tensile strength, or the tensile strength
        /// does not match the core hardness; values not yet entered (0) are not checked.
        /// </summary>
        private static void CheckTensileStrength(double coreHardness, double yieldStrength, double tensileStrength)
        {
            // The yield warning is raised only when both values are above 0; the core hardness
            // check runs in every case and receives the yield warning, or an empty string.
            string warning = yieldStrength > 0 && tensileStrength > 0 && !ConversionUtility.YieldAndTensileOk(yieldStrength, tensileStrength)
                ? Common.YieldStrengthOutRange : "";
            Common.CheckCoreHardnessAndTensileStrength(coreHardness, tensileStrength, warning);
        }
    }
}
