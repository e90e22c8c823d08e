/*
 * Edits an IceClassDataShaft in place and derives from it the blade failure load Fex and the ice
 * bending moment Mex on the propeller shaft. The constructor binds the data to the inputs, sets
 * which fields are editable, validates, and calculates at once when the licence flag is set and no
 * warning is found. Some value-changed handlers write control values into the shared data object
 * and rerun Calculate. Calculate checks the licence, then validates through Checkinput, then has
 * IceClassCriteriaShaft compute Fex (unless it was entered by hand) before Mex, and finally shows
 * both results. The warning list and flag are rebuilt on each CollectWarningMessage call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;


namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class DlgEstimateIceBending : Form
    {
        /// <summary>
        /// Kept by reference, so every handler's edits go straight into the object the caller
        /// passed in.
        /// </summary>
        private IceClassDataShaft _iceClassData;
        /// <summary>
        /// Set only by CollectWarningMessage; true when any required input is zero or negative.
        /// </summary>
        private bool _hasWarning;
        /// <summary>
        /// Cleared and refilled on each validation, so messages never pile up across calculations.
        /// </summary>
        private List<string> _lstWarning = new List<string>();
        /// <summary>
        /// Checked first in Calculate; when false, a notice is shown and nothing is computed.
        /// </summary>
        public bool HasShaftFatigueIceLicence { get; set; }

        public DlgEstimateIceBending(IceClassDataShaft iceClassData, bool hasIceLicence)
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true); 
            _iceClassData = iceClassData;
            HasShaftFatigueIceLicence = hasIceLicence;

            ShowUnit();
            // Assigned after the data is stored so the bound Tag properties of the inputs read
            // from this object.
            iceDataBindingSource.DataSource = _iceClassData;
            // disable manual input of the propeller diameter when PropellerDiameter > 0, value obtained from local propeller
            txtPropellerDiameter.Enabled = _iceClassData.PropellerDiameter <= 0.0d;
            // The checkbox starts unchecked, so CheckedChanged fires here only when the data is
            // already in manual mode, and then it just makes Fex editable without calculating.
            chkManualInputFex.Checked = _iceClassData.IsManualInputFailureLoad;
            txtBladeFailureLoad.ReadOnly = !_iceClassData.IsManualInputFailureLoad;

            if (hasIceLicence)
            {
                // Without the licence, the field keeps its designer default of 0.
                txtBladeFailureLoad.Value = _iceClassData.BladeFailureLoad;
            }

            CollectWarningMessage();
            // if input is complete, calculate immediately  
            if (hasIceLicence && !_hasWarning)
            {
                // Null sender and arguments are fine because the handler ignores both.
                btnCalculate_Click(null, null);
            }
        }

        void ShowUnit()
        {
            txtBladeYieldStrenth.ShowUnit = true;
            txtBladeTensileStrenth.ShowUnit = true;
            txtBladeReferenceStrenth.ShowUnit = true;
            txtBladeFailureLoad.ShowUnit = true;
            txtBladeThickness.ShowUnit = true;
            txtChordLength.ShowUnit = true;
            txtPropellertermRadius.ShowUnit = true;
            txtMex.ShowUnit = true;
            txtPropellerDiameter.ShowUnit = true;
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        /// <summary>
        /// Order matters: validation must pass before the criteria object runs, and Fex must exist
        /// before Mex is derived from it.
        /// </summary>
        void Calculate()
        {
            if (!HasShaftFatigueIceLicence)
            {
                MessageBox.Show("The current licence-level is not valid for ice-class calculations. Only main class results will be shown.", "Nauticus Machinery Licence Check",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Checkinput();
            if (_hasWarning)
                return;

            // Results are read back from _iceClassData afterwards, not from this object.
            var iceClassCriteria = new IceClassCriteriaShaft(_iceClassData);
            // calculate Failure load fex of 3 blades, kN
            if (!_iceClassData.IsManualInputFailureLoad)
            {
                // In manual mode the BladeFailureLoad already stored in the data is used as Fex.
                iceClassCriteria.CalculateBladeFailureLoad();
            }

            // calculate bending moment Mex on propeller shaft, kNm
            iceClassCriteria.CalcualteIceBendingMomentOnPropellerShaft();

            txtBladeFailureLoad.Value = _iceClassData.BladeFailureLoad;
            txtMex.Value = _iceClassData.IceBendingMomentOnPropellerShaft;
        }

        /// <summary>
        /// Only the diameter is required when Fex is entered by hand; the other five inputs matter
        /// only when Fex is computed. Negative values are reported with the same "is zero" text.
        /// </summary>
        private void CollectWarningMessage()
        {
            _lstWarning.Clear();
            _hasWarning = false;
            if (_iceClassData.PropellerDiameter <= 0.0d)
            {
                _lstWarning.Add("The propeller diameter is zero \n");
                _hasWarning = true;
            }

            // Is failure load Fex manual input or automatic calculate
            if (!_iceClassData.IsManualInputFailureLoad)
            {
                if (_iceClassData.PropellerTermRadiusRatio <= 0.0d)
                {
                    _lstWarning.Add("The propeller term. radius ratio is zero \n");
                    _hasWarning = true;
                }
                if (_iceClassData.ChordLength <= 0.0d)
                {
                    _lstWarning.Add("The chord length at critical section is zero \n");
                    _hasWarning = true;
                }
                if (_iceClassData.BladeThickness <= 0.0d)
                {
                    _lstWarning.Add("The blade thickness at critical section is zero \n");
                    _hasWarning = true;
                }
                if (_iceClassData.TensileStrengthBlade <= 0.0d)
                {
                    _lstWarning.Add("The maximum tensile strength of the blade is zero \n");
                    _hasWarning = true;
                }
                if (_iceClassData.YieldStrengthBlade <= 0.0d)
                {
                    _lstWarning.Add("The maximum yield strength of the blade is zero \n");
                    _hasWarning = true;
                }
            }
        }

        /// <summary>
        /// Joins all messages into one box; each message ends in a newline, so each shows on its
        /// own line.
        /// </summary>
        private void Checkinput()
        {
            CollectWarningMessage();
            if (_hasWarning)
            {
                var tempBuilder = new StringBuilder();
                foreach (var str in _lstWarning)
                {
                    tempBuilder.Append(str);
                }

                MessageBox.Show(tempBuilder.ToString(), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void txtBladeFailureLoad_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // In manual mode this stored value is the Fex that Calculate uses; in automatic mode
            // Calculate replaces it with the computed load.
            _iceClassData.BladeFailureLoad = txtBladeFailureLoad.Value;
            Calculate();
        }

        // Direct input Fex checkbox checked/unchecked
        // if checked, turn off readonly of Fex
        // if unchecked, turn on readonly and calculate automatically
        private void chkManualInputFex_CheckedChanged(object sender, EventArgs e)
        {
            _iceClassData.IsManualInputFailureLoad = chkManualInputFex.Checked;

            txtBladeFailureLoad.ReadOnly = !_iceClassData.IsManualInputFailureLoad;
            if (!_iceClassData.IsManualInputFailureLoad)
            {
                // Zeroes the stored and shown load, so if validation stops Calculate, no earlier
                // manual Fex is left in place.
                _iceClassData.BladeFailureLoad = txtBladeFailureLoad.Value = 0.0d;
                // calculate
                Calculate();
            }
        }

        // when propeller diameter changes, 
        // if manually input Fex, trigger calculation
        private void txtPropellerDiameter_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // In automatic mode the new diameter is only stored; the result is refreshed when
            // Calculate is pressed or another handler calculates.
            _iceClassData.PropellerDiameter = txtPropellerDiameter.Value;
            if (_iceClassData.IsManualInputFailureLoad)
            {
                Calculate();
            }
        }

        private void txtPropellertermRadius_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _iceClassData.PropellerTermRadiusRatio = txtPropellertermRadius.Value;
            // Makes all bound controls re-read the data object; no calculation is started here.
            iceDataBindingSource.ResetBindings(false);
        }
    }
}
