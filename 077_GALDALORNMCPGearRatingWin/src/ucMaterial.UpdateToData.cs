/*
 * Keeps the material inputs for the pinion and the wheel in step with the `_data` model, in both
 * directions. Each combo handler writes one selection into `_data` and then refreshes that member
 * with `UpdatePinion` or `UpdateWheel`. The treatment, material type and OBBEBEX handlers also
 * re-run `AdjustLifeFactorPanelContent`. `UpdateToData` copies every control into the model and
 * `UpdateFromData` copies the model back into the controls. `ShowPage` calls
 * `detachSelectedChangedEvent` before loading the controls, then refreshes both members and the
 * layout. The Leave handlers clamp the 1E10 life factors to the range 0 to 1.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucMaterial : TabPageBaseClass
    {
        #region ComboBoxIndexChanged Events
        void cboIsoTreatmentP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handlers for treatment, material type and OBBEBEX type also call
            // AdjustLifeFactorPanelContent, because those three values decide whether limited
            // pitting is allowed.
            _data.PTreatmentIso = (TreatmentIso)cboIsoTreatmentP.GetSelectedValue();

            UpdatePinion();

            // This runs after `_data.PTreatmentIso` is assigned, because the panel layout reads
            // the treatment from `_data` and not from the combo. In the reverse order the limited
            // pitting check would use the previous treatment.
            AdjustLifeFactorPanelContent();
        }

        void cboIsoTreatmentW_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.WTreatmentIso = (TreatmentIso)cboIsoTreatmentW.GetSelectedValue();

            UpdateWheel();

            AdjustLifeFactorPanelContent();
        }

        /// <summary>
        /// Quality changes call `SetIsoTreatmentSelections` but not `AdjustLifeFactorPanelContent`.
        /// Quality is not one of the arguments of the limited pitting check, so the panel layout
        /// cannot change here.
        /// </summary>
        void cboIsoQualityP_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.PMaterialQualityIso = (MaterialQualityIso)cboIsoQualityP.GetSelectedValue();

            // `SetIsoTreatmentSelections` runs after the new quality is stored in `_data` and
            // before `UpdatePinion`, so the pinion refresh happens after the treatment choices are
            // set.
            SetIsoTreatmentSelections(DrivingMember.Pinion);

            UpdatePinion();
        }

        void cboIsoQualityW_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.WMaterialQualityIso = (MaterialQualityIso)cboIsoQualityW.GetSelectedValue();

            SetIsoTreatmentSelections(DrivingMember.Wheel);

            UpdateWheel();
        }

        void cboIsoMaterialP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A material type change affects both the treatment choices and the limited pitting
            // check. That is why this handler calls all three follow-up methods.
            _data.PMaterialTypeIso = (MaterialTypeIso)cboIsoMaterialP.GetSelectedValue();

            SetIsoTreatmentSelections(DrivingMember.Pinion);

            UpdatePinion();

            AdjustLifeFactorPanelContent();
        }

        void cboIsoMaterialW_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.WMaterialTypeIso = (MaterialTypeIso)cboIsoMaterialW.GetSelectedValue();

            SetIsoTreatmentSelections(DrivingMember.Wheel);

            UpdateWheel();

            AdjustLifeFactorPanelContent();
        }

        /// <summary>
        /// OBBEBEX Material type
        /// </summary>
        void cboIsoObbebexMaterialP_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.PMaterialTypeIsoObbebex = (MaterialTypeIsoObbebex)cboIsoObbebexMaterialP.GetSelectedValue();

            UpdatePinion();

            AdjustLifeFactorPanelContent();
        }

        void cboIsoObbebexMaterialW_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.WMaterialTypeIsoObbebex = (MaterialTypeIsoObbebex)cboIsoObbebexMaterialW.GetSelectedValue();

            UpdateWheel();

            AdjustLifeFactorPanelContent();
        }

        void cboIsoAlternatingToothP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The alternating tooth setting only refreshes its own member. It plays no part in the
            // life factor panel layout.
            _data.PAlternatingTooth = (AlternatingTooth)cboIsoAlternatingToothP.GetSelectedValue();

            UpdatePinion();
        }

        void cboIsoAlternatingToothW_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.WAlternatingTooth = (AlternatingTooth)cboIsoAlternatingToothW.GetSelectedValue();

            UpdateWheel();
        }
        #endregion
        /// <summary>
        /// With `fromMasterCtrl` false, every field is copied from its control as it stands. With
        /// `fromMasterCtrl` true, an empty name box or a combo whose selected value is 0 leaves the
        /// model field untouched. For example, if `cboPMethod` returns 0, `PMaterialMethod` keeps
        /// its old value. The numeric boxes further down are copied in both modes.
        /// </summary>
        public void UpdateToData(bool fromMasterCtrl = false)
        {
            if (!fromMasterCtrl || !string.IsNullOrEmpty(txtPName.Text))
            {
                _data.PMaterialName = txtPName.Text;
            }

            if (!fromMasterCtrl || !string.IsNullOrEmpty(txtWName.Text))
            {
                _data.WMaterialName = txtWName.Text;
            }

            // `GetSelectedValue` is read twice, once for the test and once for the cast to the
            // enum type. Both reads return the same selection, since nothing changes the combo in
            // between.
            if (!fromMasterCtrl || cboPTreatment.GetSelectedValue() != 0)
            {
                _data.PMaterialType = (MaterialType)cboPTreatment.GetSelectedValue();
            }

            if (!fromMasterCtrl || cboWTreatment.GetSelectedValue() != 0)
            {
                _data.WMaterialType = (MaterialType)cboWTreatment.GetSelectedValue();
            }

            if (!fromMasterCtrl || cboPMethod.GetSelectedValue() != 0)
            {
                _data.PMaterialMethod = (ManufacturingMethod)cboPMethod.GetSelectedValue();
            }

            if (!fromMasterCtrl || cboWMethod.GetSelectedValue() != 0)
            {
                _data.WMaterialMethod = (ManufacturingMethod)cboWMethod.GetSelectedValue();
            }

            #region ISO and OBBEBEX classification Material
            // The ISO treatment, material type and quality combos are copied only outside the
            // combined ISO and OBBEBEX class. In that class the model keeps whatever it already
            // held for these six fields.
            if (!_data.IsIsoAndObbebexClass)
            {
                // Only the ISO treatment, type and quality fields are gated by
                // `IsIsoAndObbebexClass`. The plain material type, method and name above are
                // copied in every class.
                if (!fromMasterCtrl || cboIsoTreatmentP.GetSelectedValue() != 0)
                {
                    _data.PTreatmentIso = (TreatmentIso)cboIsoTreatmentP.GetSelectedValue();
                }
                if (!fromMasterCtrl || cboIsoTreatmentW.GetSelectedValue() != 0)
                {
                    _data.WTreatmentIso = (TreatmentIso)cboIsoTreatmentW.GetSelectedValue();
                }

                if (!fromMasterCtrl || cboIsoMaterialP.GetSelectedValue() != 0)
                {
                    _data.PMaterialTypeIso = (MaterialTypeIso)cboIsoMaterialP.GetSelectedValue();
                }

                if (!fromMasterCtrl || cboIsoMaterialW.GetSelectedValue() != 0)
                {
                    _data.WMaterialTypeIso = (MaterialTypeIso)cboIsoMaterialW.GetSelectedValue();
                }

                if (!fromMasterCtrl || cboIsoQualityP.GetSelectedValue() != 0)
                {
                    _data.PMaterialQualityIso = (MaterialQualityIso)cboIsoQualityP.GetSelectedValue();
                }

                if (!fromMasterCtrl || cboIsoQualityW.GetSelectedValue() != 0)
                {
                    _data.WMaterialQualityIso = (MaterialQualityIso)cboIsoQualityW.GetSelectedValue();
                }
            }
            #endregion
            #region DNVGLCP classification
            // The OBBEBEX material type and alternating tooth combos are copied whatever the
            // class, under the same fromMasterCtrl rule as above.
            if (!fromMasterCtrl || cboIsoObbebexMaterialP.GetSelectedValue() != 0)
            {
                _data.PMaterialTypeIsoObbebex = (MaterialTypeIsoObbebex)cboIsoObbebexMaterialP.GetSelectedValue();
            }

            if (!fromMasterCtrl || cboIsoObbebexMaterialW.GetSelectedValue() != 0)
            {
                _data.WMaterialTypeIsoObbebex = (MaterialTypeIsoObbebex)cboIsoObbebexMaterialW.GetSelectedValue();
            }
            if (!fromMasterCtrl || cboIsoAlternatingToothP.GetSelectedValue() != 0)
            {
                _data.PAlternatingTooth = (AlternatingTooth)cboIsoAlternatingToothP.GetSelectedValue();
            }

            if (!fromMasterCtrl || cboIsoAlternatingToothW.GetSelectedValue() != 0)
            {
                _data.WAlternatingTooth = (AlternatingTooth)cboIsoAlternatingToothW.GetSelectedValue();
            }
            #endregion
            // These endurance limit, size factor, life factor and elastic modulus values are
            // copied whatever the standard and whatever `fromMasterCtrl` is.
            _data.PToothRootFatigueEnduranceLimit = txtPToothRootEL.Value;
            _data.WToothRootFatigueEnduranceLimit = txtWToothRootEL.Value;

            _data.PToothRootFatigueEnduranceLimitIsoAndObbebex = txtPToothRootFlim.Value;
            _data.WToothRootFatigueEnduranceLimitIsoAndObbebex = txtWToothRootFlim.Value;

            _data.PContactStressEnduranceLimit = txtPContactStressEL.Value;
            _data.WContactStressEnduranceLimit = txtWContactStressEL.Value;

            _data.PSizeFactor = txtPSizeFactor.Value;
            _data.WSizeFactor = txtWSizeFactor.Value;

            // The 1E10 life factors are copied exactly as typed here. The clamp to the range 0 to
            // 1 happens only in the Leave handlers further down.
            _data.PToothRootStressesLifeFactor = txtPToothRootLF1E10.Value;
            _data.WToothRootStressesLifeFactor = txtWToothRootLF1E10.Value;

            _data.PContactStressesLifeFactor = txtPContactStressLF1E10.Value;
            _data.WContactStressesLifeFactor = txtWContactStressLF1E10.Value;

            _data.PElasticModule = txtE1.Value;
            _data.WElasticModule = txtE2.Value;

            // The static and 1E7 life factors and the yield and tensile strengths are copied only
            // under the ISO standard. Under any other standard the model keeps the values it
            // already held for them.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                #region ISO Only
                _data.YnStaticPinion = txtPToothRootLFStatic.Value;
                _data.YnStaticWheel = txtWToothRootLFStatic.Value;

                _data.Zn1E7Pinion = txtPContactStressLF1E7.Value;
                _data.Zn1E7Wheel = txtWContactStressLF1E7.Value;

                _data.ZnStaticPinion = txtPContactStressLFStatic.Value;
                _data.ZnStaticWheel = txtWContactStressLFStatic.Value;
                #endregion
                #region ISO And OBBEBEX
                _data.PBaseMaterialYieldStrength = txtSigmaYP.Value;
                _data.WBaseMaterialYieldStrength = txtSigmaYW.Value;

                _data.PBaseMaterialTensileStrength = txtSigmaBP.Value;
                _data.WBaseMaterialTensileStrength = txtSigmaBW.Value;
                // In the combined ISO and OBBEBEX class, the root endurance limit copied from
                // `txtPToothRootEL` a few lines up is replaced by twice the Flim box value. For
                // example, a Flim of 300 stores 600. This happens only when the standard is ISO.
                if (_data.IsIsoAndObbebexClass == true)
                {
                    _data.PToothRootFatigueEnduranceLimit = _data.PToothRootFatigueEnduranceLimitIsoAndObbebex * 2;
                    _data.WToothRootFatigueEnduranceLimit = _data.WToothRootFatigueEnduranceLimitIsoAndObbebex * 2;
                }
                #endregion
            }
        }

        /// <summary>
        /// The combos are set by casting each enum field to int. The ISO treatment combos are not
        /// set here; `ShowPage` calls `SetIsoTreatmentSelections` for them afterwards. The ISO-only
        /// boxes are filled whatever the current standard.
        /// </summary>
        public void UpdateFromData()
        {
            txtPName.Text = _data.PMaterialName;
            txtWName.Text = _data.WMaterialName;
            // `UpdateFromData` sets combos through `Select`, so it can raise the
            // SelectedIndexChanged handlers above unless `detachSelectedChangedEvent` has run
            // first, as it does in `ShowPage`. Those handlers write back into `_data` and refresh
            // members while the load is still partly done.
            cboPTreatment.Select((int)_data.PMaterialType);
            cboWTreatment.Select((int)_data.WMaterialType);
            cboPMethod.Select((int)_data.PMaterialMethod);
            cboWMethod.Select((int)_data.WMaterialMethod);
            #region ISO and OBBEBEX material class

            cboIsoMaterialP.Select((int)_data.PMaterialTypeIso);
            cboIsoMaterialW.Select((int)_data.WMaterialTypeIso);
            cboIsoQualityP.Select((int)_data.PMaterialQualityIso);
            cboIsoQualityW.Select((int)_data.WMaterialQualityIso);
            cboIsoObbebexMaterialP.Select((int)_data.PMaterialTypeIsoObbebex);
            cboIsoObbebexMaterialW.Select((int)_data.WMaterialTypeIsoObbebex);
            cboIsoAlternatingToothP.Select((int)_data.PAlternatingTooth);
            cboIsoAlternatingToothW.Select((int)_data.WAlternatingTooth);
            #endregion
            txtPToothRootEL.Value = _data.PToothRootFatigueEnduranceLimit;
            txtWToothRootEL.Value = _data.WToothRootFatigueEnduranceLimit;

            txtPToothRootFlim.Value = _data.PToothRootFatigueEnduranceLimitIsoAndObbebex;
            txtWToothRootFlim.Value = _data.WToothRootFatigueEnduranceLimitIsoAndObbebex;

            txtPContactStressEL.Value = _data.PContactStressEnduranceLimit;
            txtWContactStressEL.Value = _data.WContactStressEnduranceLimit;

            // The case depth factor and static Y_C boxes are filled from the model here, but
            // `UpdateToData` does not read them back.
            txtPCaseDepthFactor.Value = _data.PCaseDepthFactor;
            txtWCaseDepthFactor.Value = _data.WCaseDepthFactor;

            txtPYcstatic.Value = _data.PY_C_Static;
            txtWYcstatic.Value = _data.WY_C_Static;

            txtPSizeFactor.Value = _data.PSizeFactor;
            txtWSizeFactor.Value = _data.WSizeFactor;

            txtPToothRootLF1E10.Value = _data.PToothRootStressesLifeFactor;
            txtPToothRootLFStatic.Value = _data.YnStaticPinion;
            txtWToothRootLF1E10.Value = _data.WToothRootStressesLifeFactor;
            txtWToothRootLFStatic.Value = _data.YnStaticWheel;

            txtPContactStressLF1E10.Value = _data.PContactStressesLifeFactor;

            txtPContactStressLF1E7.Value = _data.Zn1E7Pinion;
            txtPContactStressLFStatic.Value = _data.ZnStaticPinion;

            txtWContactStressLF1E10.Value = _data.WContactStressesLifeFactor;
            txtWContactStressLF1E7.Value = _data.Zn1E7Wheel;
            txtWContactStressLFStatic.Value = _data.ZnStaticWheel;

            txtE1.Value = _data.PElasticModule;
            txtE2.Value = _data.WElasticModule;

            txtSigmaYP.Value = _data.PBaseMaterialYieldStrength;
            txtSigmaYW.Value = _data.WBaseMaterialYieldStrength;


            txtSigmaBP.Value = _data.PBaseMaterialTensileStrength;
            txtSigmaBW.Value = _data.WBaseMaterialTensileStrength;
        }

        /// <summary>
        /// The chained assignment clamps the box value, writes it back into the box and stores the
        /// same value in the model. For example, 1.3 becomes 1, -0.2 becomes 0, and 0.8 is kept.
        /// </summary>
        private void txtPToothRootLF_Leave(object sender, EventArgs e)
        {
            _data.PToothRootStressesLifeFactor =
                txtPToothRootLF1E10.Value = Math.Min(Math.Max(txtPToothRootLF1E10.Value, 0), 1);
        }

        private void txtWToothRootLF_Leave(object sender, EventArgs e)
        {
            _data.WToothRootStressesLifeFactor =
                txtWToothRootLF1E10.Value = Math.Min(Math.Max(txtWToothRootLF1E10.Value, 0), 1);
        }

        private void txtPContactStressLF_Leave(object sender, EventArgs e)
        {
            _data.PContactStressesLifeFactor =
                txtPContactStressLF1E10.Value = Math.Min(Math.Max(txtPContactStressLF1E10.Value, 0), 1);
        }

        private void txtWContactStressLF_Leave(object sender, EventArgs e)
        {
            _data.WContactStressesLifeFactor =
                txtWContactStressLF1E10.Value = Math.Min(Math.Max(txtWContactStressLF1E10.Value, 0), 1);
        }

        /// <summary>
        /// `detachSelectedChangedEvent` is called before `UpdateFromData`. The order then refreshes
        /// the treatment choices for plain ISO only, then updates both members, then calls
        /// `AdjustUi` last.
        /// </summary>
        public override void ShowPage()
        {
            detachSelectedChangedEvent();
            UpdateFromData();
            #region ISO Only
            // The treatment choices are refreshed only when the standard is ISO outside the
            // combined class, which matches the cases where `UpdateToData` copies the ISO
            // treatment combos.
            if (_data.CalculationStandard == CalculationStandard.Iso && !_data.IsIsoAndObbebexClass)
            {
                SetIsoTreatmentSelections(DrivingMember.Pinion);
                SetIsoTreatmentSelections(DrivingMember.Wheel);
            }
            #endregion

            UpdatePinion();
            UpdateWheel();

            AdjustUi();
        }

        /// <summary>
        /// The method lays out the life factor rows by moving controls vertically onto the Y
        /// coordinate of hidden anchor labels, keeping each control's X. The ISO branch always
        /// returns before the section for other standards. Under other standards the yield
        /// strength, tensile strength and elastic modulus rows are not moved at all.
        /// </summary>
        private void AdjustLifeFactorPanelContent()
        {
            #region ISO Only
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // Under ISO, both static life factor rows are always visible. The 1E10 tooth root
                // row sits at the second Yn anchor, below the static row.
                lbToothRootLFStatic.Visible =
                txtPToothRootLFStatic.Visible =
                txtWToothRootLFStatic.Visible =
                lbContactStressLFStatic.Visible =
                txtPContactStressLFStatic.Visible =
                txtWContactStressLFStatic.Visible = true;

                #region Some layout management
                lbToothRootLF1E10.Location = new Point(lbToothRootLF1E10.Location.X, lblYn2Location.Location.Y);
                txtPToothRootLF1E10.Location = new Point(txtPToothRootLF1E10.Location.X, lblYn2Location.Location.Y);
                txtWToothRootLF1E10.Location = new Point(txtWToothRootLF1E10.Location.X, lblYn2Location.Location.Y);
                #endregion
                // A `GeneralWithIceClass` calculation never allows limited pitting. For any other
                // type, a member needs both a material that `DataUtility` accepts and its own
                // `LimitedPitting` flag set.
                bool isStrengthCalc = _data.CalculationType == CalculationType.GeneralWithIceClass;
                bool isAllowLimitedPittingPinion = !isStrengthCalc && DataUtility.IsAllowLimitedPittingMaterialISO(_data.PMaterialTypeIso, _data.PTreatmentIso, _data.PMaterialTypeIsoObbebex, _data.IsIsoAndObbebexClass) && _data.LimitedPittingPinion;
                bool isAllowLimitedPittingWheel = !isStrengthCalc && DataUtility.IsAllowLimitedPittingMaterialISO(_data.WMaterialTypeIso, _data.WTreatmentIso, _data.WMaterialTypeIsoObbebex, _data.IsIsoAndObbebexClass) && _data.LimitedPittingWheel;
                // Each member's 1E7 box follows that member's own result. The shared label stays
                // visible if either member qualifies. For example, if the pinion is allowed and
                // the wheel is not, the label and the pinion box show and the wheel box is hidden.
                txtPContactStressLF1E7.Visible = isAllowLimitedPittingPinion;
                txtWContactStressLF1E7.Visible = isAllowLimitedPittingWheel;
                lbContactStressLF1E7.Visible = isAllowLimitedPittingPinion || isAllowLimitedPittingWheel;
                // When neither member allows limited pitting, the 1E7 row is hidden. The 1E10
                // contact row and the yield strength, tensile strength and elastic modulus rows
                // each move up one anchor to close the gap: Zn2, Zn3, SigmaY anchor, SigmaB
                // anchor.
                if (!isAllowLimitedPittingPinion && !isAllowLimitedPittingWheel)
                {
                    #region Some layout management
                    lbContactStressLF1E10.Location = new Point(lbContactStressLF1E10.Location.X, lblZn2Location.Location.Y);
                    txtPContactStressLF1E10.Location = new Point(txtPContactStressLF1E10.Location.X, lblZn2Location.Location.Y);
                    txtWContactStressLF1E10.Location = new Point(txtWContactStressLF1E10.Location.X, lblZn2Location.Location.Y);

                    lblSigmaY.Location = new Point(lblSigmaY.Location.X, lblZn3Location.Location.Y);
                    txtSigmaYP.Location = new Point(txtSigmaYP.Location.X, lblZn3Location.Location.Y);
                    txtSigmaYW.Location = new Point(txtSigmaYW.Location.X, lblZn3Location.Location.Y);

                    lblSigmaB.Location = new Point(lblSigmaB.Location.X, lblSigmaYLocation.Location.Y);
                    txtSigmaBP.Location = new Point(txtSigmaBP.Location.X, lblSigmaYLocation.Location.Y);
                    txtSigmaBW.Location = new Point(txtSigmaBW.Location.X, lblSigmaYLocation.Location.Y);

                    lblE.Location = new Point(lblE.Location.X, lblSigmaBLocation.Location.Y);
                    txtE1.Location = new Point(txtE1.Location.X, lblSigmaBLocation.Location.Y);
                    txtE2.Location = new Point(txtE2.Location.X, lblSigmaBLocation.Location.Y);
                    #endregion
                    return;
                }

                #region Some layout management
                // When at least one member allows limited pitting, the 1E10 contact row sits below
                // the 1E7 row at Zn3. The strength and modulus rows go back to their own anchors.
                // These moves are needed because an earlier call may have shifted the rows up.
                lbContactStressLF1E10.Location = new Point(lbContactStressLF1E10.Location.X, lblZn3Location.Location.Y);
                txtPContactStressLF1E10.Location = new Point(txtPContactStressLF1E10.Location.X, lblZn3Location.Location.Y);
                txtWContactStressLF1E10.Location = new Point(txtWContactStressLF1E10.Location.X, lblZn3Location.Location.Y);

                lblSigmaY.Location = new Point(lblSigmaY.Location.X, lblSigmaYLocation.Location.Y);
                txtSigmaYP.Location = new Point(txtSigmaYP.Location.X, lblSigmaYLocation.Location.Y);
                txtSigmaYW.Location = new Point(txtSigmaYW.Location.X, lblSigmaYLocation.Location.Y);

                lblSigmaB.Location = new Point(lblSigmaB.Location.X, lblSigmaBLocation.Location.Y);
                txtSigmaBP.Location = new Point(txtSigmaBP.Location.X, lblSigmaBLocation.Location.Y);
                txtSigmaBW.Location = new Point(txtSigmaBW.Location.X, lblSigmaBLocation.Location.Y);

                lblE.Location = new Point(lblE.Location.X, lblELocation.Location.Y);
                txtE1.Location = new Point(txtE1.Location.X, lblELocation.Location.Y);
                txtE2.Location = new Point(txtE2.Location.X, lblELocation.Location.Y);
                #endregion
                return;
            }
            #endregion
            #region Other standards
            // Under other standards, the static and 1E7 rows are all hidden whatever the material
            // or the limited pitting flags.
            lbToothRootLFStatic.Visible =
                txtPToothRootLFStatic.Visible =
                txtWToothRootLFStatic.Visible = false;

            lbContactStressLFStatic.Visible =
                txtPContactStressLFStatic.Visible =
                txtWContactStressLFStatic.Visible = false;

            lbContactStressLF1E7.Visible =
                txtPContactStressLF1E7.Visible =
                txtWContactStressLF1E7.Visible = false;

            #region Some layout management
            // With the static rows hidden, the 1E10 tooth root row moves up to the first Yn
            // anchor. The 1E10 contact row takes the second Yn anchor, directly below it.
            lbToothRootLF1E10.Location = new Point(lbToothRootLF1E10.Location.X, lblYn1Location.Location.Y);
            txtPToothRootLF1E10.Location = new Point(txtPToothRootLF1E10.Location.X, lblYn1Location.Location.Y);
            txtWToothRootLF1E10.Location = new Point(txtWToothRootLF1E10.Location.X, lblYn1Location.Location.Y);
            lbContactStressLF1E10.Location = new Point(lbContactStressLF1E10.Location.X, lblYn2Location.Location.Y);
            txtPContactStressLF1E10.Location = new Point(txtPContactStressLF1E10.Location.X, lblYn2Location.Location.Y);
            txtWContactStressLF1E10.Location = new Point(txtWContactStressLF1E10.Location.X, lblYn2Location.Location.Y);
            #endregion

            #endregion
        }
    }
}
