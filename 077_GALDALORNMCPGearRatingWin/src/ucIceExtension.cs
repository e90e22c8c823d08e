/*
 * A WinForms tab page for the ice-class extension of a gear rating. It edits _data.IceClassData
 * and its CommonClassNoteData, partly through two BindingSources set up in the designer and partly
 * through handlers that copy control values into the model by hand. ShowPage rebuilds derived
 * state from the model each time the page opens: KFbeta values, combo selections, layout for the
 * calculation standard, the Kv controls, Y_M factors and the bulk temperature load case list.
 * HidePage writes back the two fields that have no binding. Several handlers open dialogs that
 * change the model in place, then rebind or recompute so the controls match.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucIceExtension : TabPageBaseClass
    {
        /// <summary>
        /// Shared model for the whole page. It is assigned in the constructor before
        /// InitializeComponent, and every handler reads and writes it directly.
        /// </summary>
        private Data _data;

        /// <summary>
        /// Passed unchanged to DlgEstimateIceTorsion when the estimate dialog opens. Nothing else
        /// on this page reads it.
        /// </summary>
        public bool GearRatingIceLicence { get; set; }

        #region constructor
        /// <summary>
        /// InitializeComponent must run before the binding sources and combos are touched, because
        /// it creates them. The binding sources then replace their designer type placeholders with
        /// the live model objects.
        /// </summary>
        public ucIceExtension(Data data)
        {
            Text = "Ice class data";
            _data = data;
            InitializeComponent();
            DisableTabStop();
            iceClassDataBindingSource.DataSource = _data.IceClassData;
            commonClassNoteDataBindingSource.DataSource = _data.IceClassData.CommonClassNoteData;
            InitializeIceCombo();
            InitializeShowUnit();
            InitializeUIdata();
            // Gear ratio is wheel teeth over pinion teeth, with 0 when the pinion has no teeth so
            // the division never runs. Example: 20 pinion teeth and 60 wheel teeth give 3.0.
            _data.IceClassData.GearRatio = _data.PTeeth == 0 ? 0.0 : ((double)_data.WTeeth /(double) _data.PTeeth);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Moves a control up by deltaY pixels, so a negative delta moves it down. A null control
        /// or a zero delta leaves everything unchanged.
        /// </summary>
        private void AdjustPosition(Control obj, int deltaY)
        {
            if (obj != null && Math.Abs(deltaY) > 0)
            {
                obj.Location = new Point(obj.Location.X, obj.Location.Y - deltaY);
            }
        }

        /// <summary>
        /// Shifts the whole stiffness and Kv block (labels, boxes and both calc buttons) by the
        /// same delta, so the rows keep their spacing.
        /// </summary>
        private void AdjustPositionForISO10300(int deltaY)
        {
            AdjustPosition(lbMaxStiffness, deltaY);
            AdjustPosition(txtMaxStiffness, deltaY);
            AdjustPosition(lbMeanMeshStiffness, deltaY);
            AdjustPosition(txtMeanMeshStiffness, deltaY);
            AdjustPosition(btnCalcStiffness, deltaY);
            AdjustPosition(lbKvMethod, deltaY);
            AdjustPosition(cboKvMethod, deltaY);
            AdjustPosition(lblKv, deltaY);
            AdjustPosition(lbDynamicFactor, deltaY);
            AdjustPosition(txtDynamicFactor, deltaY);
            AdjustPosition(btnCalcDynamic, deltaY);
        }

        /// <summary>
        /// Switches between two layouts. For a non-cylindrical gear under ISO, the load sharing row
        /// is hidden, the stiffness and Kv block moves up into its slot, and the Bveff row is
        /// shown. In every other case the load sharing row is shown, the block moves back, and
        /// Bveff is hidden.
        /// </summary>
        private void AdjustUiForISO10300() 
        {
            if (!DataUtility.IsCylGear(_data.GearType) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                // With the designer layout the stiffness row sits 27 scaled pixels below the load
                // sharing row, so the block moves up 27. Once moved, the delta is 0, so showing
                // the page again does not move it a second time.
                int delatY = txtMaxStiffness.Location.Y - txtLoadSharingFactor.Location.Y;
                if (delatY > 0)
                {
                    AdjustPositionForISO10300(delatY);
                }
                lblBveff.Visible = txtBveffOpt.Visible = true;
                txtLoadSharingFactor.Visible = lbLoadSharingFactor.Visible = false;
                return;
            }

            // Load sharing being hidden means the ISO bevel layout was applied earlier and must be
            // undone.
            if (!txtLoadSharingFactor.Visible)
            {
                // The oil temperature row is one row above load sharing, so this delta is negative
                // (382 − 409 = −27 in the designer). Passing it to AdjustPosition moves the block
                // back down by one row.
                int delatY = txtOilTempIce.Location.Y - txtLoadSharingFactor.Location.Y;

                // The block is moved back only while the stiffness row still sits on the load
                // sharing row, within 2 pixels, so it is never pushed down twice.
                if (Math.Abs(txtMaxStiffness.Location.Y - txtLoadSharingFactor.Location.Y)<2)
                {
                    AdjustPositionForISO10300(delatY);
                }
            }
            lblBveff.Visible = txtBveffOpt.Visible = false;
            txtLoadSharingFactor.Visible = lbLoadSharingFactor.Visible = true;
        }

        /// <summary>
        /// The helper buttons are taken out of the tab order, so tabbing moves only between input
        /// fields.
        /// </summary>
        private void DisableTabStop()
        {
            btnShowBollardTorquePic.TabStop = false;
            btnShowWeibullCyclesPic.TabStop = false;
            btnEstimateIceTorque.TabStop = false;
            btnShowWeibullTorquePic.TabStop = false;
            btnCalcStiffness.TabStop = false;
            btnCalcDynamic.TabStop = false;
            btnSpecifyPinionY_M.TabStop = false;
            btnSpecifyWheelY_M.TabStop = false;
        }

        /// <summary>
        /// Fills the ice-class list and the three enum combos. The order of the AddEnumString calls
        /// fixes each item's index: index 0 is "Direct input" for Kv and "Unidirectional load" for
        /// both load descriptions. Other handlers rely on index 0 meaning those entries.
        /// </summary>
        private void InitializeIceCombo()
        {
            cmboIceClass.Items.Clear();
            cmboIceClass.Items.Add("ICE-1C");
            cmboIceClass.Items.Add("ICE-1B");
            cmboIceClass.Items.Add("ICE-1A");
            cmboIceClass.Items.Add("ICE-1A*");
            cmboIceClass.Items.Add("PC7");
            cmboIceClass.Items.Add("PC6");
            cmboIceClass.Items.Add("PC5");
            cmboIceClass.Items.Add("PC4");
            cmboIceClass.Items.Add("PC3");
            cmboIceClass.Items.Add("PC2");
            cmboIceClass.Items.Add("PC1");
            cboKvMethod.AddEnumString("1. Direct input", EstimationMethod.Direct);
            cboKvMethod.AddEnumString("2. Simple approx. for slow speed gears", EstimationMethod.Simple);
            cboKvMethod.AddEnumString("3. General method, single stage gears", EstimationMethod.General);
            cboKvMethod.AddEnumString("4. Input of critical speeds", EstimationMethod.Input);
            cboPLoadDescription.AddEnumString("1. Unidirectional load", LoadDescription.Unidirectional);
            cboPLoadDescription.AddEnumString("2. Idler/planet, equal load both directions", LoadDescription.IdlerPlanetEqual);
            cboPLoadDescription.AddEnumString("3. Idler/planet, unequal load both directions", LoadDescription.IdlerPlanetUnequal);
            cboPLoadDescription.AddEnumString("4. Full load periodically both directions", LoadDescription.FullLoad);
            cboPLoadDescription.AddEnumString("5. Occasional full load in reversed direction", LoadDescription.OccasionalFullLoad);
            cboPLoadDescription.AddEnumString("6. Direct input of Y_M", LoadDescription.DirectInput);
            cboWLoadDescription.AddEnumString("1. Unidirectional load", LoadDescription.Unidirectional);
            cboWLoadDescription.AddEnumString("2. Idler/planet, equal load both directions", LoadDescription.IdlerPlanetEqual);
            cboWLoadDescription.AddEnumString("3. Idler/planet, unequal load both directions", LoadDescription.IdlerPlanetUnequal);
            cboWLoadDescription.AddEnumString("4. Full load periodically both directions", LoadDescription.FullLoad);
            cboWLoadDescription.AddEnumString("5. Occasional full load in reversed direction", LoadDescription.OccasionalFullLoad);
            cboWLoadDescription.AddEnumString("6. Direct input of Y_M", LoadDescription.DirectInput);
        }

        /// <summary>
        /// Index 0 is the bollard condition and index n is free-water load case n. The selected
        /// index can therefore be stored directly as LcNoForBulkTemp. Example: with 3 load cases
        /// the list has indices 0 to 3.
        /// </summary>
        private void InitializeLoadCaseForBulkTempCombobox()
        {
            cmboLoadCaseNoForBulkTemp.Items.Clear();            
            cmboLoadCaseNoForBulkTemp.Items.Add("Bollard condition");
            const string Free_water = "Free water running load case no. ";
            for (int i = 0; i < _data.LoadCases; i++)
            {
                cmboLoadCaseNoForBulkTemp.Items.Add(Free_water + (i + 1).ToString());
            }
        }

        private void InitializeShowUnit()
        {
            txtNiceWheel.ShowUnit = true;
            txtPinionSpeedIce.ShowUnit = true;
            txtTorqueOnPinion.ShowUnit = true;
        }

        private void InitializeUIdata()
        {
            // One chained assignment sets both the checkbox and whether the torque box can be
            // edited, both taken from the stored flag.
            chkManualInputPinionTorque.Checked = txtTorqueOnPinion.Enabled = _data.IceClassData.IsManualInputPinionTorque;
            UpdateChkIceBreaker();
        }
        
        /// <summary>
        /// The three KFbeta boxes can be edited only while direct input is checked. Otherwise they
        /// show values computed by InitializeKfBetas.
        /// </summary>
        private void UpdateKfBetaStatus()
        {
            txtKFbetaKaOpt.ReadOnly = txtKFbetaMax.ReadOnly = txtKFbetaMcr.ReadOnly = !chkDirectInputKfBeta.Checked;
        }

        /// <summary>
        /// The ice breaker checkbox is shown only for polar ice classes. For other classes it is
        /// hidden, and the stored IsIceBreaker value is left as it is.
        /// </summary>
        private void UpdateChkIceBreaker()
        {
            if (_data.IceClassData.IsPolarIceClass)
            {
                chkIceBreaker.Visible = true;
                chkIceBreaker.Checked = _data.IceClassData.IsIceBreaker;
            }
            else
            {
                chkIceBreaker.Visible = false;
            }
        }
        #endregion

        #region UI action
        private void cmboIceClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The notation must be written first, because IsPolarIceClass is read right after it.
            _data.IceClassData.IceClassNotation = cmboIceClass.Text.ToString();
            // For a polar class, a propeller location equal to the stern-first text is cleared to
            // null. Spaces are removed from both strings before comparing, so spacing differences
            // do not prevent the match.
            if (_data.IceClassData.IsPolarIceClass && 
                _data.IceClassData.PropellerLocation != null &&
                _data.IceClassData.PropellerLocation.Trim().Replace(" ",string.Empty)== "Stern first operation (DAV)".Trim().Replace(" ",string.Empty))
            {
                _data.IceClassData.PropellerLocation = null;
            }
            UpdateChkIceBreaker();
        }        

        /// <summary>
        /// Oil temperature and Bveff have no data binding in the designer, so they must be copied
        /// into the model here.
        /// </summary>
        public void UpdateToData()
        {
            _data.Theta_oil_ice = txtOilTempIce.Value;
            _data.IceClassData.BveffOpt = txtBveffOpt.Value;
        }

        /// <summary>
        /// The three combo handlers are unhooked while selections are set from the model. Otherwise
        /// a programmatic selection could open the Y_M or Kv dialogs, or recompute values. Setting
        /// the KFbeta checkbox and boxes still raises their handlers, which only write the same
        /// values back or rerun InitializeKfBetas.
        /// </summary>
        public void UpdateFromData()
        {            
            cboPLoadDescription.SelectedIndexChanged -= cboPLoadDescription_SelectedIndexChanged;
            cboWLoadDescription.SelectedIndexChanged -= cboWLoadDescription_SelectedIndexChanged;            
            cboKvMethod.SelectedIndexChanged -= cboKvMethod_SelectedIndexChanged;

            cboKvMethod.Select((int)_data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod);
            txtMaxStiffness.Value = _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness;
            txtMeanMeshStiffness.Value = _data.IceClassData.CommonClassNoteData.MeanMeshStiffness;
            cboPLoadDescription.Select((int)_data.IceClassData.CommonClassNoteData.PLoadDescription);
            cboWLoadDescription.Select((int)_data.IceClassData.CommonClassNoteData.WLoadDescription);
            chkDirectInputKfBeta.Checked = _data.IceClassData.InputKfBeta;
            txtKFbetaMcr.Value = _data.IceClassData.KfBetaMcr;
            txtKFbetaKaOpt.Value = _data.IceClassData.KfBetaOpt;
            txtKFbetaMax.Value = _data.IceClassData.KfBetaMaxIce;
            txtBveffOpt.Value = _data.IceClassData.BveffOpt;
            
            cboKvMethod.SelectedIndexChanged += cboKvMethod_SelectedIndexChanged;
            cboPLoadDescription.SelectedIndexChanged += cboPLoadDescription_SelectedIndexChanged;
            cboWLoadDescription.SelectedIndexChanged += cboWLoadDescription_SelectedIndexChanged;
            // This runs after the handlers are reattached. Its own ValueChanged handler writes the
            // same temperature back to _data.
            txtOilTempIce.Value = _data.Theta_oil_ice;
        }

        /// <summary>
        /// Runs InitialKfBetaIceClassInput on a ClassNote_41_2 built over the same _data, then
        /// copies the three KFbeta values from the model into their boxes.
        /// </summary>
        private void InitializeKfBetas()
        {
            var classNote = new ClassNote_41_2(_data);
            classNote.InitialKfBetaIceClassInput();
            txtKFbetaMcr.Value = _data.IceClassData.KfBetaMcr;
            txtKFbetaKaOpt.Value = _data.IceClassData.KfBetaOpt;
            txtKFbetaMax.Value = _data.IceClassData.KfBetaMaxIce;
        }

        /// <summary>
        /// The order here matters. The model is refreshed first. The combos are filled before
        /// ToggleKvButton and ToggleLoadDescription read their selections. The load case list is
        /// rebuilt before it is selected.
        /// </summary>
        public override void ShowPage()
        {
            // Recomputed on every showing, so the ratio follows the tooth counts currently held in
            // _data (same formula as the constructor).
            _data.IceClassData.GearRatio = _data.PTeeth == 0 ? 0.0 : ((double)_data.WTeeth /(double)_data.PTeeth);
            InitializeKfBetas();
            UpdateFromData();
            _data.IsIceClassExtension = true;
            AdjustUiForISO10300();
            UpdateKfBetaStatus();
            ToggleKvButton();
            ToggleLoadDescription();
            Update_Y_M(DrivingMember.Pinion);
            Update_Y_M(DrivingMember.Wheel);
            InitializeLoadCaseForBulkTempCombobox();
            
            // A stored load case number above the current count is clamped to the last entry.
            // Example: a stored value of 5 with 3 load cases selects index 3. Setting
            // SelectedIndex raises the handler, which stores the clamped value.
            int idx = _data.IceClassData.LcNoForBulkTemp;
            if (_data.IceClassData.LcNoForBulkTemp > _data.LoadCases)
            {
                idx = _data.LoadCases;
            }
            cmboLoadCaseNoForBulkTemp.SelectedIndex = idx;

            // The General and Input methods compute Kv for each ice load bin, so the single Kv box
            // is hidden and the explanatory label is shown instead.
            if (_data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.General ||
                _data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Input)
            {
                lbDynamicFactor.Visible = false;
                lblKv.Visible = true;
                txtDynamicFactor.Visible = false;
            }
            else
            {
                lbDynamicFactor.Visible = true;
                lblKv.Visible = false;
                txtDynamicFactor.Visible = true;
            }
        }

        /// <summary>
        /// Clears the extension flag and saves the unbound fields when the page is left.
        /// </summary>
        public override void HidePage()
        {
            _data.IsIceClassExtension = false;
            UpdateToData();
        }

        /// <summary>
        /// Peak torque and both cycle counts are saved before the dialog opens. The dialog edits a
        /// clone, so cancelling leaves the model object untouched.
        /// </summary>
        private void btnEstimateIceTorque_Click(object sender, EventArgs e)
        {            
            double currentPeakTorque = txtPeakTorque.Value;
            double NiceWheel = txtNiceWheel.Value;
            double NicePinion = txtNicePinion.Value;

            var cloned = _data.IceClassData.Clone() as IceClassDataGear;
            var currentTorque = _data.IceClassData.TorqueOnPinion;
            var frm = new DlgEstimateIceTorsion(cloned, currentTorque, true, GearRatingIceLicence);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the clone replaces the model, and both binding sources must be pointed at
                // the new objects, or the controls would keep editing the old ones.
                _data.IceClassData = cloned;
                iceClassDataBindingSource.DataSource = _data.IceClassData;
                commonClassNoteDataBindingSource.DataSource = _data.IceClassData.CommonClassNoteData;               
                // If the dialog reports that it passed load cycles but not torques, the earlier
                // peak torque is restored. In the opposite case, the earlier cycle counts are
                // restored. When both flags are set, or neither, every value from the clone is
                // kept.
                if (frm._passLoadCycles && !frm._passTorques)
                {
                    txtPeakTorque.Value = _data.IceClassData.IcePeakTorque = currentPeakTorque;
                }
                if (!frm._passLoadCycles && frm._passTorques)
                {
                    txtNiceWheel.Value = _data.IceClassData.Nice_wheel = NiceWheel;
                    txtNicePinion.Value = _data.IceClassData.Nice_pinion = NicePinion;
                }
                
            }
            else
            {
                // On cancel, the saved values are written back to both the boxes and the model.
                txtNiceWheel.Value = _data.IceClassData.Nice_wheel = NiceWheel;
                txtNicePinion.Value = _data.IceClassData.Nice_pinion = NicePinion;
                txtPeakTorque.Value = _data.IceClassData.IcePeakTorque = currentPeakTorque;
            }
            // Refreshes every bound control from the model that is now current.
            iceClassDataBindingSource.ResetBindings(false);
            commonClassNoteDataBindingSource.ResetBindings(false);
        }

        private void btnShowBollardTorquePic_Click(object sender, EventArgs e)
        {
            var frm = new DlgPicture("Motor Torque");
            frm.ShowDialog(this);
        }

        private void btnShowWeibullCyclesPic_Click(object sender, EventArgs e)
        {
            var frm = new DlgPicture("Weibull Cycles Gear");
            frm.ShowDialog(this);
        }
        
        private void btnShowWeibullTorquePic_Click(object sender, EventArgs e)
        {
            var frm = new DlgPicture("Weibull Load Gear");
            frm.ShowDialog(this);
        }

        private void chkManualInputPinionTorque_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the flag and enables the torque box in one chained assignment, so the box can
            // be edited only in manual mode.
            txtTorqueOnPinion.Enabled = _data.IceClassData.IsManualInputPinionTorque = chkManualInputPinionTorque.Checked;
        }

        private void cmboLoadCaseNoForBulkTemp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the index as it is: 0 is bollard condition and n is free-water load case n.
            _data.IceClassData.LcNoForBulkTemp = cmboLoadCaseNoForBulkTemp.SelectedIndex;
        }
        
        /// <summary>
        /// Does nothing when no Kv method is selected. Otherwise it stores the method and runs the
        /// calculation path for it. The binding source is rebound at the end in every case,
        /// including after a cancelled dialog, because break leaves only the switch.
        /// </summary>
        private void btnCalcDynamic_Click(object sender, EventArgs e)
        {            
            if (cboKvMethod.SelectedIndex >= 0)
            {
                EstimationMethod est = (EstimationMethod)((ComboItemWrapper)cboKvMethod.SelectedItem).Value;
                _data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod = est;

                var classNote = new ClassNote_41_2(_data);
                EstimationMethod method = (EstimationMethod)cboKvMethod.GetSelectedValue();
                switch (method)
                {
                    // Direct input has no dialog. Only the button and read-only state are
                    // refreshed.
                    case EstimationMethod.Direct:
                        ToggleKvButton();
                        break;                     
                    case EstimationMethod.Simple:
                        var frmInternalSimple = new dlgInternalSimple(_data);
                        if (frmInternalSimple.ShowDialog() == DialogResult.OK)
                        {
                            // The Kv from the simple dialog goes to both the model and the box,
                            // and UpdateToData then saves the unbound fields as well.
                            _data.IceClassData.CommonClassNoteData.DynamicFactor = txtDynamicFactor.Value =
                                frmInternalSimple.CalculatedKv;                            
                            UpdateToData();
                        }
                        break;
                    case EstimationMethod.General:
                        // The dialog is chosen by standard (ISO or not) and by gear type
                        // (cylindrical or not), giving four different dialogs.
                        if (_data.CalculationStandard == CalculationStandard.Iso)
                        {
                            if (classNote.IsCylGear())
                            {
                                var dlgRelativeMass = new Dialogs.DlgRelativeMass(null, _data);
                                if (dlgRelativeMass.ShowDialog() != DialogResult.OK)
                                    break;
                            }
                            else
                            {
                                var dlgRelativeMass = new DlgRelativeMassIso10300(null, _data);
                                if (dlgRelativeMass.ShowDialog() != DialogResult.OK)
                                    break;
                            }
                        }
                        else
                        {
                            if (classNote.IsCylGear())
                            {
                                var dlgRelativeMass = new dlgInternalGeneral(_data.GearType, null, _data);
                                if (dlgRelativeMass.ShowDialog() != DialogResult.OK)
                                    break;
                            }
                            else
                            {
                                var dlgInternalGeneralBevel = new dlgInternalGeneralBevel(null, _data);
                                if (dlgInternalGeneralBevel.ShowDialog() != DialogResult.OK)
                                    break;                                
                            }
                        }
                        break;
                    case EstimationMethod.Input:
                        // The dialog result is not checked. The rebinding below runs whatever the
                        // user chose.
                        var dlgInput = new dlgInternalInput(null, _data);
                        dlgInput.ShowDialog();
                        break;
                    default:
                        break;
                }
                commonClassNoteDataBindingSource.DataSource = _data.IceClassData.CommonClassNoteData;
                commonClassNoteDataBindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Chooses how Kv is entered and updates the visibility and editability of the Kv controls.
        /// For any method other than direct input, it starts the calculation at once.
        /// </summary>
        private void cboKvMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboKvMethod.SelectedIndex >= 0)
            {
                EstimationMethod method = (EstimationMethod)cboKvMethod.GetSelectedValue();
                // Without positive values for both stiffnesses, the choice is forced to direct
                // input, which is index 0 because of the order set in InitializeIceCombo.
                if (txtMaxStiffness.Value <= 0.0 || txtMeanMeshStiffness.Value <= 0.0)
                {
                    method = EstimationMethod.Direct;
                    cboKvMethod.SelectedIndex = 0;
                }
                if (method == EstimationMethod.General || method == EstimationMethod.Input)
                {
                    lbDynamicFactor.Visible = false;
                    lblKv.Visible = true;
                    txtDynamicFactor.Visible = false;
                }
                else
                {
                    lbDynamicFactor.Visible = true;
                    lblKv.Visible = false;
                    txtDynamicFactor.Visible = true;
                }
                // ToggleKvButton, called right after, writes ReadOnly again, and its value is the
                // one the branch below tests. Example: with zero stiffness, Direct is forced, this
                // line sets ReadOnly to true, ToggleKvButton resets it to false, and the Kv box
                // gets focus. With positive stiffnesses and Simple chosen, ReadOnly stays true and
                // the Simple dialog opens.
                txtDynamicFactor.ReadOnly = 
                    !(method == EstimationMethod.Direct && 
                      txtMaxStiffness.Value > 0.0 && 
                       txtMeanMeshStiffness.Value > 0.0);
                ToggleKvButton();
                if (!txtDynamicFactor.ReadOnly)
                {
                    txtDynamicFactor.Focus();
                }
                else
                {
                    btnCalcDynamic_Click(null,null);
                }
            }
        }

        /// <summary>
        /// The stiffness dialog is chosen by gear type and standard. On OK both stiffness values go
        /// to the model and the boxes. Cancel leaves them unchanged.
        /// </summary>
        private void btnCalcStiffness_Click(object sender, EventArgs e)
        {
            if (DataUtility.IsCylGear(_data.GearType))
            {
                var frm = new dlgStiffness(_data);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness = 
                        txtMaxStiffness.Value = frm.SinglePairStiffness;
                    _data.IceClassData.CommonClassNoteData.MeanMeshStiffness = 
                        txtMeanMeshStiffness.Value = frm.MeanMeshStiffness;                    
                }
            }
            else 
            {
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    var dlgStiffnessISO10300 = new dlgStiffnessISO10300(null, _data);
                    if (dlgStiffnessISO10300.ShowDialog() == DialogResult.OK)
                    {
                        _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness =
                            txtMaxStiffness.Value = dlgStiffnessISO10300.SinglePairStiffness;
                        _data.IceClassData.CommonClassNoteData.MeanMeshStiffness =
                            txtMeanMeshStiffness.Value = dlgStiffnessISO10300.MeanMeshStiffness;
                    }
                }
                else
                {
                    var dlgStiffnessBevel = new dlgStiffnessBevel(null, _data);
                    if (dlgStiffnessBevel.ShowDialog() == DialogResult.OK)
                    {
                        _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness =
                            txtMaxStiffness.Value = dlgStiffnessBevel.SinglePairStiffness;
                        _data.IceClassData.CommonClassNoteData.MeanMeshStiffness =
                            txtMeanMeshStiffness.Value = dlgStiffnessBevel.MeanMeshStiffness;
                    }
                }
            }
            // Whether the Kv button is enabled depends on the stiffness values, so it is rechecked
            // after any change.
            ToggleKvButton();
            commonClassNoteDataBindingSource.DataSource = _data.IceClassData.CommonClassNoteData;
            commonClassNoteDataBindingSource.ResetBindings(false);           
        }

        /// <summary>
        /// The calc button is enabled, and the Kv box made read-only, exactly when the method is
        /// not direct input and both stiffnesses are above 0. Example: General with values 14 and
        /// 20 enables the button and locks the box. Direct leaves the button disabled and the box
        /// editable. With no selection the button is disabled and ReadOnly is not changed.
        /// </summary>
        private void ToggleKvButton()
        {
            if (cboKvMethod.SelectedIndex >= 0)
            {
                EstimationMethod method = (EstimationMethod)cboKvMethod.GetSelectedValue();
                btnCalcDynamic.Enabled = txtDynamicFactor.ReadOnly =
                    method != EstimationMethod.Direct &&
                    !(txtMaxStiffness.Value <= 0.0) &&
                    !(txtMeanMeshStiffness.Value <= 0.0);
            }
            else
            {
                btnCalcDynamic.Enabled = false;
            }
        }

        /// <summary>
        /// Stores the pinion load description. Only direct input lets Y_M be typed. The two cases
        /// that need extra data open the specify dialog straight away. Every other case recomputes
        /// Y_M.
        /// </summary>
        private void cboPLoadDescription_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommonClassNoteData data = _data.IceClassData.CommonClassNoteData;
            int selValue = cboPLoadDescription.GetSelectedValue();
            LoadDescription loadDescr = (LoadDescription)selValue;
            data.PLoadDescription = (LoadDescription)selValue;

            btnSpecifyPinionY_M.Enabled = (loadDescr == LoadDescription.IdlerPlanetUnequal || loadDescr == LoadDescription.FullLoad);
            txtPMeanStressInfluenceFactor.ReadOnly = !(loadDescr == LoadDescription.DirectInput);
            if (loadDescr == LoadDescription.IdlerPlanetUnequal || loadDescr == LoadDescription.FullLoad)
            {
                btnSpecifyPinionY_M_Click(null, null);
            }
            else
            {
                Update_Y_M(DrivingMember.Pinion);
            }
        }

        /// <summary>
        /// The dialog is given the shared CommonClassNoteData object itself, so on OK its edits are
        /// already in the model and only Y_M needs recomputing.
        /// </summary>
        private void btnSpecifyPinionY_M_Click(object sender, EventArgs e)
        {
            if (cboPLoadDescription.SelectedIndex >= 0)
            {
                var frm = new dlgExternalLoad(_data.IceClassData.CommonClassNoteData,
                    DrivingMember.Pinion, _data.CalculationStandard);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Update_Y_M(DrivingMember.Pinion);
                }
            }
        }

        /// <summary>
        /// Y_M is recomputed from the current load description only when it is not direct input, so
        /// a typed value is never overwritten. The result goes to both the box and the model for
        /// the chosen member.
        /// </summary>
        private void Update_Y_M(DrivingMember unit)
        {
            LoadDescription loadDescr = unit == DrivingMember.Pinion
                ? _data.IceClassData.CommonClassNoteData.PLoadDescription
                : _data.IceClassData.CommonClassNoteData.WLoadDescription;

            if (loadDescr != LoadDescription.DirectInput)
            {
                var classNote = new ClassNote_41_2(_data);
                // The value comes from ClassNote_41_2 over the same _data, so it reflects the
                // current shrink-fit prestress and the load data set by the specify dialogs.
                double value = classNote.Y_M_factor(unit, null);
                if (unit == DrivingMember.Pinion)
                {
                    txtPMeanStressInfluenceFactor.Value = _data.IceClassData.CommonClassNoteData.PStressInfluenceFactorYM = value;
                }
                else if (unit == DrivingMember.Wheel)
                {
                    txtWMeanStressInfluenceFactor.Value = _data.IceClassData.CommonClassNoteData.WStressInfluenceFactorYM = value;
                }
            }
        }

        /// <summary>
        /// Wheel version of the pinion handler above. It stores the wheel description, sets button
        /// and read-only state, then opens the dialog or recomputes Y_M.
        /// </summary>
        private void cboWLoadDescription_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommonClassNoteData data = _data.IceClassData.CommonClassNoteData;
            int selValue = cboWLoadDescription.GetSelectedValue();
            LoadDescription loadDescr = (LoadDescription)selValue;
            data.WLoadDescription = (LoadDescription)selValue;

            btnSpecifyWheelY_M.Enabled = (loadDescr == LoadDescription.IdlerPlanetUnequal || loadDescr == LoadDescription.FullLoad);
            txtWMeanStressInfluenceFactor.ReadOnly = !(loadDescr == LoadDescription.DirectInput);
            if (loadDescr == LoadDescription.IdlerPlanetUnequal || loadDescr == LoadDescription.FullLoad)
            {
                btnSpecifyWheelY_M_Click(null, null);
            }
            else
            {
                Update_Y_M(DrivingMember.Wheel);
            }      
        }

        /// <summary>
        /// Wheel version of the pinion specify button. It edits the shared object and recomputes
        /// the wheel Y_M on OK.
        /// </summary>
        private void btnSpecifyWheelY_M_Click(object sender, EventArgs e)
        {
            if (cboWLoadDescription.SelectedIndex >= 0)
            {
                var frm = new dlgExternalLoad(_data.IceClassData.CommonClassNoteData,
                    DrivingMember.Wheel, _data.CalculationStandard);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Update_Y_M(DrivingMember.Wheel);
                }
            }
        }

        /// <summary>
        /// Under ISO, either with the IsIsoAndObbebexClass flag or for a non-cylindrical gear, both
        /// load descriptions are forced to index 0 (unidirectional). Both combos and both
        /// shrink-fit fields are then locked. Otherwise they are all enabled.
        /// </summary>
        private void ToggleLoadDescription()
        {
            var ISOValueOBBEBEXClass = _data.CalculationStandard == CalculationStandard.Iso &&
                                     _data.IsIsoAndObbebexClass;
            var ISOValueNoneClyGear = _data.CalculationStandard == CalculationStandard.Iso &&
                                      !DataUtility.IsCylGear(_data.GearType);

            if (ISOValueOBBEBEXClass || ISOValueNoneClyGear)
            {
                // When this runs from ShowPage the combo handlers are attached again, so these
                // assignments can store the unidirectional description and recompute Y_M.
                cboPLoadDescription.SelectedIndex = cboWLoadDescription.SelectedIndex = 0;
                cboPLoadDescription.Enabled = cboWLoadDescription.Enabled = false;
                txtWShrinkageStressPrestress.Enabled = txtPShrinkageStressPrestress.Enabled = false;
            }
            else
            {
                cboPLoadDescription.Enabled = cboWLoadDescription.Enabled = true;
                txtWShrinkageStressPrestress.Enabled = txtPShrinkageStressPrestress.Enabled = true;
            }

            // The specify buttons and Y_M editability are recomputed from the stored descriptions,
            // so they are correct even when no selection event fired.
            btnSpecifyPinionY_M.Enabled = (_data.IceClassData.CommonClassNoteData.PLoadDescription == LoadDescription.IdlerPlanetUnequal ||
                             _data.IceClassData.CommonClassNoteData.PLoadDescription == LoadDescription.FullLoad);
            btnSpecifyWheelY_M.Enabled = (_data.IceClassData.CommonClassNoteData.WLoadDescription == LoadDescription.IdlerPlanetUnequal ||
                            _data.IceClassData.CommonClassNoteData.WLoadDescription == LoadDescription.FullLoad);

            txtPMeanStressInfluenceFactor.ReadOnly = !(_data.IceClassData.CommonClassNoteData.PLoadDescription == LoadDescription.DirectInput);
            txtWMeanStressInfluenceFactor.ReadOnly = !(_data.IceClassData.CommonClassNoteData.WLoadDescription == LoadDescription.DirectInput);
            
        }
        #endregion

        #region UI data changed

        private void txtBveffOpt_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.BveffOpt = txtBveffOpt.Value;
        }
        private void txtOilTempIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.Theta_oil_ice = txtOilTempIce.Value;
        }

        /// <summary>
        /// A change to any of the three KHbeta values reruns InitializeKfBetas, so the KFbeta boxes
        /// follow their KHbeta counterparts.
        /// </summary>
        private void txtKHbetaMcr_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KhBetaMCR = txtKHbetaMcr.Value;

            InitializeKfBetas();
        }

        private void txtKHbetaKaOpt_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KhBetaOpt = txtKHbetaKaOpt.Value;

            InitializeKfBetas();
        }

        private void txtKHbetaMaxIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KhBetaIce = txtKHbetaMaxIce.Value;

            InitializeKfBetas();
        }

        /// <summary>
        /// The KFbeta boxes only store their values. No recalculation follows, so manual entries
        /// stay as typed.
        /// </summary>
        private void txtKFbetaMcr_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KfBetaMcr = txtKFbetaMcr.Value;
        }

        private void txtKFbetaKaOpt_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KfBetaOpt = txtKFbetaKaOpt.Value;
        }

        private void txtKFbetaMax_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.KfBetaMaxIce = txtKFbetaMax.Value;
        }

        /// <summary>
        /// Stores the direct-input flag and switches the boxes between editable and read-only. It
        /// then reruns InitializeKfBetas, so the boxes show the model values after the switch.
        /// </summary>
        private void chkDirectInputKfBeta_CheckedChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                _data.IceClassData.InputKfBeta = chkDirectInputKfBeta.Checked;
                UpdateKfBetaStatus();
                InitializeKfBetas();                
            }
        }

        private void chkIceBreaker_CheckedChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                _data.IceClassData.IsIceBreaker = chkIceBreaker.Checked;
            }
        }

        /// <summary>
        /// The shrink-fit prestress feeds the Y_M factor, so the pinion Y_M is recomputed after
        /// every change. Under direct input, Update_Y_M leaves it unchanged.
        /// </summary>
        private void txtPShrinkageStressPrestress_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.CommonClassNoteData.PTangShrinkfitPrestress = txtPShrinkageStressPrestress.Value;
            Update_Y_M(DrivingMember.Pinion);
        }

        /// <summary>
        /// Wheel version: stores the prestress and recomputes the wheel Y_M.
        /// </summary>
        private void txtWShrinkageStressPrestress_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _data.IceClassData.CommonClassNoteData.WTangShrinkfitPrestress = txtWShrinkageStressPrestress.Value;
            Update_Y_M(DrivingMember.Wheel);
        }
        #endregion
    }
}
