/*
 * Lets the user edit the external load of one load case: rated power, pinion speed and torque (one
 * of the three derived from the other two), the normal, peak and ice application factors with
 * their duration flags, pinion and wheel load cycle counts, load descriptions, mean stress
 * influence factors Y_M and shrink-fit tangential stresses. ShowPage loads the model into the
 * controls, re-applies the derive radio states and calculation-type rules, then recomputes both
 * Y_M values. Each Leave handler clamps its value to zero or more, writes it to the model at once
 * and recomputes what depends on it. HidePage copies the main inputs back. _pinionlast records
 * which load cycle field was edited last, which sets the direction of the copy button.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucExternalLoad : TabPageBaseClass
    {
        /// <summary>
        /// Whole gear data set, read for tooth counts, ratio, gear type, calculation type and
        /// standard.
        /// </summary>
        private Data _data;
        /// <summary>
        /// Load data of the single load case this page edits; every Leave handler writes into it.
        /// </summary>
        private LoadData _loaddata;
        /// <summary>
        /// Cached reference to the load case's class-note data. UpdateFromData fetches it again, so
        /// it follows a replaced object.
        /// </summary>
        private CommonClassNoteData _commonClassNoteData;

        /// <summary>
        /// Setting Text calls an overridable member from the constructor; the attribute silences
        /// that analysis warning.
        /// </summary>
        [SuppressMessage("Reliability", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ucExternalLoad(Data data, int loadcase)
        {
            // The data object is kept whole because tooth counts, ratio and calculation settings
            // are read later, not only at construction.
            _data = data;

            // Select instance of load cycle variables.
            _loaddata = data.GetLoadData(loadcase);
            // Cached here because the load description, Y_M and tangential stress handlers write
            // straight into this object.
            _commonClassNoteData = _loaddata.CommonClassNoteData;

            this.Text = "External";
            InitializeComponent();
            // Both description combos get the same six entries in the same order, so an index
            // selects the same LoadDescription for pinion and wheel.
            cboPLoadDescription.AddEnumString(
                "1. Unidirectional load", LoadDescription.Unidirectional);
            cboPLoadDescription.AddEnumString(
                "2. Idler/planet, equal load both directions", LoadDescription.IdlerPlanetEqual);
            cboPLoadDescription.AddEnumString(
                "3. Idler/planet, unequal load both directions", LoadDescription.IdlerPlanetUnequal);
            cboPLoadDescription.AddEnumString(
                "4. Full load periodically both directions", LoadDescription.FullLoad);
            cboPLoadDescription.AddEnumString(
                "5. Occasional full load in reversed direction", LoadDescription.OccasionalFullLoad);
            cboPLoadDescription.AddEnumString(
                "6. Direct input of Y_M", LoadDescription.DirectInput);

            cboWLoadDescription.AddEnumString(
                "1. Unidirectional load", LoadDescription.Unidirectional);
            cboWLoadDescription.AddEnumString(
                "2. Idler/planet, equal load both directions", LoadDescription.IdlerPlanetEqual);
            cboWLoadDescription.AddEnumString(
                "3. Idler/planet, unequal load both directions", LoadDescription.IdlerPlanetUnequal);
            cboWLoadDescription.AddEnumString(
                "4. Full load periodically both directions", LoadDescription.FullLoad);
            cboWLoadDescription.AddEnumString(
                "5. Occasional full load in reversed direction", LoadDescription.OccasionalFullLoad);
            cboWLoadDescription.AddEnumString(
                "6. Direct input of Y_M", LoadDescription.DirectInput);

            cboPeakTorqueDuration.AddEnumString("No", YesNo.No);
            cboPeakTorqueDuration.AddEnumString("Yes", YesNo.Yes);
            cboIceTorqueDuration.AddEnumString("No", YesNo.No);
            cboIceTorqueDuration.AddEnumString("Yes", YesNo.Yes);

            // Bindings are set after the combo items exist, so the bound Text of the duration
            // combos can match an item.
            bindGear.DataSource = _data;
            bindLoad.DataSource = _loaddata;

            // The pinion and wheel description combos get their handlers only in UpdateFromData,
            // so filling the items here triggers no dialogs.
            cboPeakTorqueDuration.SelectedIndexChanged += cboTorqueDuration_SelectedIndexChanged;
            // The designer also attaches cboTorqueDuration_SelectedIndexChanged to this combo, so
            // a change here re-reads the peak selection too.
            cboIceTorqueDuration.SelectedIndexChanged += cboIceTorqueDuration_SelectedIndexChanged;
        }


        private void cboIceTorqueDuration_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the ice duration to the model as soon as the selection changes.
            _loaddata.IceTorqueDuration = (YesNo)cboIceTorqueDuration.GetSelectedValue();
        }


        /// <summary>
        /// CheckedChanged fires for the button that is checked and for the one that is cleared, so
        /// the flag and ReadOnly follow Checked both ways.
        /// </summary>
        private void rbDeriveMaxPower_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment stores the same bool as the model flag and as the field's
            // read-only state, so a derived field cannot be typed over.
            _loaddata.DerivePower = txtMaxPower.ReadOnly = rbDeriveMaxPower.Checked;
            // The recompute and focus move happen only for the newly checked button; focus goes to
            // the next field the user still enters.
            if (rbDeriveMaxPower.Checked)
            {
                CalcDerivedParameter();
                txtSpeed.Focus();
            }
        }

        private void rbDeriveSpeed_CheckedChanged(object sender, EventArgs e)
        {
            _loaddata.DeriveSpeed = txtSpeed.ReadOnly = rbDeriveSpeed.Checked;
            if (rbDeriveSpeed.Checked)
            {
                CalcDerivedParameter();
                txtMaxTorque.Focus();
            }
        }

        private void rbDeriveMaxTorque_CheckedChanged(object sender, EventArgs e)
        {
            _loaddata.DeriveTorque = txtMaxTorque.ReadOnly = rbDeriveMaxTorque.Checked;
            if (rbDeriveMaxTorque.Checked)
            {
                CalcDerivedParameter();
                txtMaxPower.Focus();
            }
        }


        /// <summary>
        /// Setting DataSource again makes the bound controls re-read the model, then the radio
        /// states and read-only fields are restored from the three derive flags.
        /// </summary>
        public void RefreshBinding()
        {
            bindGear.DataSource = _data;
            bindLoad.DataSource = _loaddata;
            rbDeriveMaxPower.Checked = txtMaxPower.ReadOnly = _loaddata.DerivePower;
            rbDeriveSpeed.Checked = txtSpeed.ReadOnly = _loaddata.DeriveSpeed;
            rbDeriveMaxTorque.Checked = txtMaxTorque.ReadOnly = _loaddata.DeriveTorque;
        }

        /// <summary>
        /// Runs only while attached by UpdateFromData, so only user changes and ToggleForCalcType's
        /// forced reset reach it.
        /// </summary>
        private void cboPLoadDescription_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadDescription loadDescription;
            _commonClassNoteData.PLoadDescription =
                loadDescription = (LoadDescription)cboPLoadDescription.GetSelectedValue();
            // A Specify dialog exists only for IdlerPlanetUnequal and FullLoad; the Y_M field is
            // editable only for DirectInput.
            btnSpecifyPinionY_M.Enabled = loadDescription == LoadDescription.IdlerPlanetUnequal ||
                                          loadDescription == LoadDescription.FullLoad;

            txtPMeanStressInfluenceFactor.ReadOnly = !(loadDescription == LoadDescription.DirectInput);
            // For the two dialog cases the dialog opens straight away; otherwise Y_M is
            // recomputed, which Update_Y_M skips for DirectInput.
            if (loadDescription == LoadDescription.IdlerPlanetUnequal || loadDescription == LoadDescription.FullLoad)
            {
                btnSpecifyPinionY_M_Click(null, null);
            }
            else
            {
                Update_Y_M(DrivingMember.Pinion);
            }
        }

        /// <summary>
        /// Wheel counterpart of the pinion handler, with the same enabling and dialog rules.
        /// </summary>
        private void cboWLoadDescription_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadDescription loadDescription;
            _commonClassNoteData.WLoadDescription =
                loadDescription = (LoadDescription)cboWLoadDescription.GetSelectedValue();
            btnSpecifyWheelY_M.Enabled = loadDescription == LoadDescription.IdlerPlanetUnequal
                                         || loadDescription == LoadDescription.FullLoad;

            txtWMeanStressInfluenceFactor.ReadOnly = !(loadDescription == LoadDescription.DirectInput);

            if (loadDescription == LoadDescription.IdlerPlanetUnequal || loadDescription == LoadDescription.FullLoad)
            {
                btnSpecifyWheelY_M_Click(null, null);
            }
            else
            {
                Update_Y_M(DrivingMember.Wheel);
            }
        }


        /// <summary>
        /// Reads the peak duration combo only, even when called from the ice combo.
        /// </summary>
        private void cboTorqueDuration_SelectedIndexChanged(object sender, EventArgs e)
        {
            _loaddata.PeakTorqueDuration = (YesNo)cboPeakTorqueDuration.GetSelectedValue();
        }

        private void btnPeakApplicationFactor_Click(object sender, EventArgs e)
        {
            // The title is the label text up to its first comma, for example "Peak application
            // factor".
            MessageBox.Show(Common.PeakApplicationFactorTooltip, lbPeakApplicationFactor.String.Split(',')[0]);
        }

        /// <summary>
        /// Copies the load cycle count from the field edited last to the other member, scaled by
        /// the tooth ratio.
        /// </summary>
        private void btnCopyLoadCycleCount_Click(object sender, EventArgs e)
        {
            // Nothing is copied while the ratio is zero.
            if (Math.Abs(_data.Ratio) > 0)
            {
                // The cast avoids integer division; with 20 pinion and 60 wheel teeth the ratio is
                // 3.0, not the truncated result.
                var gearRatio = (double)_data.WTeeth / _data.PTeeth;
                // Clicking the button moves focus away, so the cycle field's Leave handler has
                // already stored its value and set _pinionlast.
                if (_pinionlast)
                {
                    // Pinion to wheel divides: 3,000,000 pinion cycles at ratio 3 give 1,000,000
                    // wheel cycles; Y_M of the receiving member is then recomputed.
                    txtWLoadCycles.Value = _loaddata.WLoadCycles = _loaddata.PLoadCycles / Math.Abs(gearRatio);
                    Update_Y_M(DrivingMember.Wheel);
                }
                else
                {
                    // Wheel to pinion multiplies: 1,000,000 wheel cycles at ratio 3 give 3,000,000
                    // pinion cycles.
                    txtPLoadCycles.Value = _loaddata.PLoadCycles = _loaddata.WLoadCycles * Math.Abs(gearRatio);
                    Update_Y_M(DrivingMember.Pinion);
                }

                // Rebinding refreshes the Tag-bound cycle fields from the updated model.
                RefreshBinding();
            }
        }


        /// <summary>
        /// Computes Y_M for one member and writes it to both the text box and the class-note data,
        /// keeping them equal.
        /// </summary>
        private void Update_Y_M(DrivingMember unit)
        {
            // With DirectInput the typed Y_M is left as it is, so a recompute never overwrites a
            // value the user entered.
            if ((unit == DrivingMember.Pinion ? _commonClassNoteData.PLoadDescription : _commonClassNoteData.WLoadDescription) != LoadDescription.DirectInput)
            {
                var classNote = new ClassNote_41_2(_data);
                // The computation reads the current load data, including cycle counts and
                // shrink-fit stress, which is why those fields' Leave handlers call this
                // afterwards.
                var Y_M = classNote.Y_M_factor(unit, _loaddata, false);
                if (unit == DrivingMember.Pinion)
                {
                    txtPMeanStressInfluenceFactor.Value = _commonClassNoteData.PStressInfluenceFactorYM = Y_M;
                }
                else if (unit == DrivingMember.Wheel)
                {
                    txtWMeanStressInfluenceFactor.Value = _commonClassNoteData.WStressInfluenceFactorYM = Y_M;
                }
            }
        }

        /// <summary>
        /// Opens the Y_M dialog on the shared class-note data; only OK triggers a recompute, and
        /// Cancel leaves the displayed Y_M unchanged.
        /// </summary>
        private void btnSpecifyPinionY_M_Click(object sender, EventArgs e)
        {
            // Without a selected description there is nothing to specify, so the dialog is not
            // shown.
            if (cboPLoadDescription.SelectedIndex < 0)
            {
                return;
            }

            var dlg = new dlgExternalLoad(_loaddata.CommonClassNoteData, DrivingMember.Pinion, _data.CalculationStandard);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Update_Y_M(DrivingMember.Pinion);
            }
        }

        /// <summary>
        /// Wheel counterpart of the pinion Specify button.
        /// </summary>
        private void btnSpecifyWheelY_M_Click(object sender, EventArgs e)
        {
            if (cboWLoadDescription.SelectedIndex < 0)
            {
                return;
            }

            var dlg = new dlgExternalLoad(_loaddata.CommonClassNoteData, DrivingMember.Wheel, _data.CalculationStandard);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Update_Y_M(DrivingMember.Wheel);
            }
        }


        #region Textbox editing

        /// <summary>
        /// True means the pinion cycle field was edited last. It starts true and ShowPage sets it
        /// to true again.
        /// </summary>
        private bool _pinionlast = true;

        private void txtPLoadCycles_Enter(object sender, EventArgs e)
        {
            _pinionlast = true;
        }

        private void txtWLoadCycles_Enter(object sender, EventArgs e)
        {
            _pinionlast = false;
        }

        private void txtMaxPower_Leave(object sender, EventArgs e)
        {
            // Negative input becomes 0.0, the clamped value is shown and stored, then the derived
            // member of the power, speed and torque triple is recomputed.
            _loaddata.MaxNominalRatedPower = txtMaxPower.Value = Math.Max(txtMaxPower.Value, 0.0);
            CalcDerivedParameter();
        }

        private void txtSpeed_Leave(object sender, EventArgs e)
        {
            _loaddata.NominalRatedSpeed = txtSpeed.Value = Math.Max(txtSpeed.Value, 0.0);
            CalcDerivedParameter();
        }

        private void txtMaxTorque_Leave(object sender, EventArgs e)
        {
            _loaddata.MaxNominalTorque = txtMaxTorque.Value = Math.Max(txtMaxTorque.Value, 0.0);
            CalcDerivedParameter();
        }

        private void txtApplicationFactor_Leave(object sender, EventArgs e)
        {
            // Raising or lowering the factor K_A can change whether the ice factor exceeds it, so
            // the ice label text and the duration combos are updated.
            _loaddata.ApplicationFactor = txtApplicationFactor.Value = Math.Max(txtApplicationFactor.Value, 0.0);
            lbIceApplicationFactor.String =
                _loaddata.ICEApplicationFactor > _loaddata.ApplicationFactor ?
                "Application factor for ice, K|3Aice|1 (Using 10|56|1 cycles for Baltic Class)" :
                "Application factor for ice, K|3Aice|1 (0.00 if no Ice Class)";
            ToggleLoadDuration();
        }

        private void txtPeakApplicationFactor_Leave(object sender, EventArgs e)
        {
            // The peak factor only matters above K_A; ToggleLoadDuration enables or resets the
            // peak duration from that comparison.
            _loaddata.PeakApplicationFactor = txtPeakApplicationFactor.Value = Math.Max(txtPeakApplicationFactor.Value, 0.0);
            ToggleLoadDuration();
        }

        private void txtIceApplicationFactor_Leave(object sender, EventArgs e)
        {
            // Same label switch as for the application factor: the Baltic class text appears only
            // when the ice factor is above K_A.
            _loaddata.ICEApplicationFactor = txtIceApplicationFactor.Value = Math.Max(txtIceApplicationFactor.Value, 0.0);
            lbIceApplicationFactor.String =
                _loaddata.ICEApplicationFactor > _loaddata.ApplicationFactor ?
                "Application factor for ice, K|3Aice|1 (Using 10|56|1 cycles for Baltic Class)" :
                "Application factor for ice, K|3Aice|1 (0.00 if no Ice Class)";
            ToggleLoadDuration();
        }

        private void txtPLoadCycles_Leave(object sender, EventArgs e)
        {
            _loaddata.PLoadCycles = txtPLoadCycles.Value = Math.Max(txtPLoadCycles.Value, 0.0);
            // Y_M can depend on the cycle count, so it is recomputed after the stored value
            // changes.
            Update_Y_M(DrivingMember.Pinion);
            _pinionlast = true;
        }

        private void txtWLoadCycles_Leave(object sender, EventArgs e)
        {
            _loaddata.WLoadCycles = txtWLoadCycles.Value = Math.Max(txtWLoadCycles.Value, 0.0);
            Update_Y_M(DrivingMember.Wheel);
            _pinionlast = false;
        }

        private void txtPMeanStressInfluenceFactor_Leave(object sender, EventArgs e)
        {
            // Only editable with DirectInput, so the value is stored as typed (clamped at zero)
            // and not recomputed.
            _commonClassNoteData.PStressInfluenceFactorYM = txtPMeanStressInfluenceFactor.Value = Math.Max(txtPMeanStressInfluenceFactor.Value, 0.0);
            _pinionlast = true;
        }

        private void txtWMeanStressInfluenceFactor_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.WStressInfluenceFactorYM = txtWMeanStressInfluenceFactor.Value = Math.Max(txtWMeanStressInfluenceFactor.Value, 0.0);
            _pinionlast = false;
        }

        private void txtPNominalTangentialStress_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.PTangShrinkfitPrestress = txtPNominalTangentialStress.Value = Math.Max(txtPNominalTangentialStress.Value, 0.0);
            // Shrink-fit prestress feeds the Y_M calculation, so Y_M is recomputed after it is
            // stored.
            Update_Y_M(DrivingMember.Pinion);
        }

        private void txtWNominalTangentialStress_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.WTangShrinkfitPrestress = txtWNominalTangentialStress.Value = Math.Max(txtWNominalTangentialStress.Value, 0.0);
            Update_Y_M(DrivingMember.Wheel);
        }

        /// <summary>
        /// Fills in whichever one of power, speed or torque is flagged as derived, checking the
        /// flags in that order, from the other two.
        /// </summary>
        private void CalcDerivedParameter()
        {
            // Converts Nm times rpm to kW: 2π/60 gives rad/s and /1000 gives kW, so 1000 Nm at
            // 1500 rpm gives about 157.08 kW.
            double rad2rpm = Math.PI * 2 / (60 * 1000);

            if (_loaddata.DerivePower)
            {
                _loaddata.MaxNominalRatedPower = txtMaxPower.Value = _loaddata.MaxNominalTorque * _loaddata.NominalRatedSpeed * rad2rpm;
            }
            else if (_loaddata.DeriveSpeed)
            {
                // Speed is power divided by torque, so nothing is derived while torque is zero;
                // the old speed stays.
                if (_loaddata.MaxNominalTorque > 0.0)
                {
                    _loaddata.NominalRatedSpeed = txtSpeed.Value = _loaddata.MaxNominalRatedPower / _loaddata.MaxNominalTorque / rad2rpm;
                }
            }
            else if (_loaddata.DeriveTorque)
            {
                // Torque is power divided by speed; a zero speed leaves the stored torque
                // unchanged.
                if (_loaddata.NominalRatedSpeed > 0.0)
                {
                    _loaddata.MaxNominalTorque = txtMaxTorque.Value = _loaddata.MaxNominalRatedPower / _loaddata.NominalRatedSpeed / rad2rpm;
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Brings the derived field up to date first, then copies the main inputs back. Load cycles
        /// and class-note fields were already written by their Leave handlers.
        /// </summary>
        public void UpdateToData()
        {
            CalcDerivedParameter();
            _loaddata.MaxNominalRatedPower = txtMaxPower.Value;
            _loaddata.NominalRatedSpeed = txtSpeed.Value;
            _loaddata.MaxNominalTorque = txtMaxTorque.Value;
            _loaddata.ApplicationFactor = txtApplicationFactor.Value;
            _loaddata.PeakApplicationFactor = txtPeakApplicationFactor.Value;
            _loaddata.PeakTorqueDuration = (YesNo)cboPeakTorqueDuration.GetSelectedValue();
            _loaddata.IceTorqueDuration = (YesNo)cboIceTorqueDuration.GetSelectedValue();
            _loaddata.ICEApplicationFactor = txtIceApplicationFactor.Value;
            _loaddata.CommonClassNoteData = _commonClassNoteData;
        }

        /// <summary>
        /// Fills every control from the model. The description handlers are detached so that
        /// setting their selections neither opens the Y_M dialogs nor writes back.
        /// </summary>
        public void UpdateFromData()
        {
            // Fetched again because the load data may now hold a different class-note object.
            _commonClassNoteData = _loaddata.CommonClassNoteData;

            cboPLoadDescription.SelectedIndexChanged -= cboPLoadDescription_SelectedIndexChanged;
            cboWLoadDescription.SelectedIndexChanged -= cboWLoadDescription_SelectedIndexChanged;

            txtMaxPower.Value = _loaddata.MaxNominalRatedPower;
            txtSpeed.Value = _loaddata.NominalRatedSpeed;
            txtMaxTorque.Value = _loaddata.MaxNominalTorque;
            txtApplicationFactor.Value = _loaddata.ApplicationFactor;
            txtPeakApplicationFactor.Value = _loaddata.PeakApplicationFactor;
            cboPeakTorqueDuration.Select((int)_loaddata.PeakTorqueDuration);
            cboIceTorqueDuration.Select((int)_loaddata.IceTorqueDuration);
            txtIceApplicationFactor.Value = _loaddata.ICEApplicationFactor;
            txtPLoadCycles.Value = _loaddata.PLoadCycles;
            txtWLoadCycles.Value = _loaddata.WLoadCycles;
            cboPLoadDescription.Select((int)_loaddata.CommonClassNoteData.PLoadDescription);
            cboWLoadDescription.Select((int)_loaddata.CommonClassNoteData.WLoadDescription);
            txtPMeanStressInfluenceFactor.Value = _loaddata.CommonClassNoteData.PStressInfluenceFactorYM;
            txtWMeanStressInfluenceFactor.Value = _loaddata.CommonClassNoteData.WStressInfluenceFactorYM;
            txtPNominalTangentialStress.Value = _loaddata.CommonClassNoteData.PTangShrinkfitPrestress;
            txtWNominalTangentialStress.Value = _loaddata.CommonClassNoteData.WTangShrinkfitPrestress;
            // Setting Checked fires the radio handlers, which may recompute the derived value from
            // the values just loaded.
            rbDeriveMaxPower.Checked = _loaddata.DerivePower;
            rbDeriveSpeed.Checked = _loaddata.DeriveSpeed;
            rbDeriveMaxTorque.Checked = _loaddata.DeriveTorque;
            // Attached only here, and removed first above, so repeated calls leave each handler
            // attached once.
            cboPLoadDescription.SelectedIndexChanged += cboPLoadDescription_SelectedIndexChanged;
            cboWLoadDescription.SelectedIndexChanged += cboWLoadDescription_SelectedIndexChanged;
        }

        public void UpdateCalculated()
        {
        }

        /// <summary>
        /// A duration flag applies only when its factor exceeds K_A. For example, with K_A = 1.25 a
        /// peak factor of 1.25 forces No and disables the combo, and 1.5 enables it.
        /// </summary>
        private void ToggleLoadDuration()
        {
            if (_loaddata.PeakApplicationFactor <= _loaddata.ApplicationFactor)
            {
                _loaddata.PeakTorqueDuration = YesNo.No;
                cboPeakTorqueDuration.Select((int)_loaddata.PeakTorqueDuration);
            }
            if (_loaddata.ICEApplicationFactor <= _loaddata.ApplicationFactor)
            {
                _loaddata.IceTorqueDuration = YesNo.No;
                cboIceTorqueDuration.Select((int)_loaddata.IceTorqueDuration);
            }

            cboPeakTorqueDuration.Enabled = _loaddata.PeakApplicationFactor > _loaddata.ApplicationFactor;
            cboIceTorqueDuration.Enabled = _loaddata.ICEApplicationFactor > _loaddata.ApplicationFactor;
        }


        /// <summary>
        /// The order matters: values are loaded first, then the derive handlers sync flags and
        /// read-only states, then calculation-type rules apply, and Y_M is computed last from the
        /// final inputs.
        /// </summary>
        public override void ShowPage()
        {
            UpdateFromData();
            UpdateCalculated();
            // Called with null senders only to apply each radio button's current Checked state.
            rbDeriveMaxPower_CheckedChanged(null, null);
            rbDeriveSpeed_CheckedChanged(null, null);
            rbDeriveMaxTorque_CheckedChanged(null, null);
            ToggleForCalcType();
            _pinionlast = true;

            Update_Y_M(DrivingMember.Pinion);
            Update_Y_M(DrivingMember.Wheel);
        }

        /// <summary>
        /// Writes the inputs back whenever the page is hidden, so the model is current before
        /// another page or the calculation reads it.
        /// </summary>
        public override void HidePage()
        {
            UpdateToData();
        }

        private void ToggleForCalcType()
        {
            // Ice class calculations with a non-custom safety factor fill in the load cycles
            // themselves. The cycle fields become read-only, the copy button is disabled, and the
            // ice inputs are shown.
            bool cylhelp = _data.CalculationType == CalculationType.GeneralWithIceClass &&
                           _data.SafetyFactorType != "Custom";
            // Read-only cycle fields keep the values the ice class calculation fills in.
            txtPLoadCycles.ReadOnly = txtWLoadCycles.ReadOnly = cylhelp;

            bool classnote41 = _data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass;
            bool notCylGear = _data.CalculationStandard == CalculationStandard.Iso && !DataUtility.IsCylGear(_data.GearType);
            // Both flags are always evaluated; when either is true the descriptions are pinned to
            // the first entry and locked.
            if (classnote41 | notCylGear)
            {
                // The handlers are attached by now, so this forced reset stores Unidirectional in
                // the class-note data and recomputes Y_M.
                cboPLoadDescription.SelectedIndex = cboWLoadDescription.SelectedIndex = 0;
                cboPLoadDescription.Enabled = cboWLoadDescription.Enabled = false;
                txtWNominalTangentialStress.Enabled = txtPNominalTangentialStress.Enabled = false;
            }
            else
            {
                cboPLoadDescription.Enabled = cboWLoadDescription.Enabled = true;
                txtWNominalTangentialStress.Enabled = txtPNominalTangentialStress.Enabled = true;
            }

            lbIceApplicationFactor.Visible = txtIceApplicationFactor.Visible = cylhelp;

            lblIceTorqueDuration.Visible = cboIceTorqueDuration.Visible = cylhelp;
            btnCopyLoadCycleCount.Enabled = !cylhelp;
            // Re-applies the same Specify and Y_M read-only rules as the description handlers,
            // from the stored descriptions rather than the combos.
            btnSpecifyPinionY_M.Enabled = _loaddata.CommonClassNoteData.PLoadDescription == LoadDescription.IdlerPlanetUnequal ||
                                          _loaddata.CommonClassNoteData.PLoadDescription == LoadDescription.FullLoad;

            btnSpecifyWheelY_M.Enabled = _loaddata.CommonClassNoteData.WLoadDescription == LoadDescription.IdlerPlanetUnequal ||
                                         _loaddata.CommonClassNoteData.WLoadDescription == LoadDescription.FullLoad;

            txtPMeanStressInfluenceFactor.ReadOnly = !(_loaddata.CommonClassNoteData.PLoadDescription == LoadDescription.DirectInput);

            txtWMeanStressInfluenceFactor.ReadOnly = !(_loaddata.CommonClassNoteData.WLoadDescription == LoadDescription.DirectInput);

            lbIceApplicationFactor.String =
                _loaddata.ICEApplicationFactor > _loaddata.ApplicationFactor ?
                "Application factor for ice, K|3Aice|1 (Using 10|56|1 cycles for Baltic Class)" :
                "Application factor for ice, K|3Aice|1 (0.00 if no Ice Class)";

            // Runs last so the duration combos reflect the factors after all other toggles.
            ToggleLoadDuration();
        }

        #endregion
    }
}
