/*
 * Collects propeller and shaft-line inputs into an IceCommonData object, checks them, and runs
 * IceClassCriteria to estimate the maximum ice torque, its amplitude, the peak and minimum
 * torques, and ice load cycle counts. The constructor sets up the layout for one of two modes:
 * gear (pinions on a wheel) or plain shaft line. It then binds the data and calls UpdateFromData,
 * which fills the controls and calculates at once if the inputs pass and the licence flag is set.
 * Edits reach the data object through the ValueChanged handlers and UpdateToData, and CheckInput
 * reads only the data object, so it must run after them. Four buttons close the dialog and record
 * in two public flags which results the caller should take. Hovering over a result label
 * highlights the input boxes behind that formula.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Win.Properties;

namespace GALDALOR.NMCP.Common.Win
{
    public partial class DlgEstimateIceTorsion : Form
    {
        
        /// <summary>
        /// The caller's data object. The dialog makes no copy of it, and no handler here restores
        /// earlier values when Cancel is pressed.
        /// </summary>
        private GALDALOR.NMCP.Common.Core.IceCommonData _iceCommonData;
        /// <summary>
        /// Built anew from _iceCommonData on each calculation that passes validation.
        /// </summary>
        private GALDALOR.NMCP.Common.Core.IceClassCriteria _iceClassCriteria;
        /// <summary>
        /// Set by CheckInput; it decides whether a calculation may run.
        /// </summary>
        private bool _hasWarning;
        /// <summary>
        /// Pixels taken off the dialog height and off the panel's top in gear mode, where the Qvib
        /// row and the directly-coupled checkbox are hidden.
        /// </summary>
        private const int HightAdjustForGearIce = 30;
        /// <summary>
        /// Rebuilt by each CheckInput call. Each message ends in a newline, so btnCalculate_Click
        /// can join them by plain concatenation.
        /// </summary>
        private List<string> _lstWarning = new List<string>();
        /// <summary>
        /// Chooses gear or shaft-line mode for the whole life of the dialog.
        /// </summary>
        private bool _isGearIce;
        /// <summary>
        /// Read by the caller after the dialog closes. The apply buttons also carry DialogResult OK
        /// and Cancel carries DialogResult Cancel.
        /// </summary>
        public bool _passLoadCycles;
        public bool _passTorques;
        /// <summary>
        /// Bollard-condition torque Qb. The ice torque amplitude is added to it for the peak and
        /// taken from it for the minimum.
        /// </summary>
        private double _torqueBollardCondition;
        /// <summary>
        /// Used as the tooltip body on the torque rows and as the warning shown when more than one
        /// pinion is entered.
        /// </summary>
        private const string infroBranchedSystem = "For branched systems\nSimulation of the transient dynamic response in the time domain is in general recommended.";
        /// <summary>
        /// Mode-specific formula text for the amplitude label; UpdatelblTaMax completes it.
        /// </summary>
        private string _qAmaxString;
        /// <summary>
        /// When false, btnCalculate_Click only shows a licence message, and UpdateFromData skips
        /// its automatic calculation.
        /// </summary>
        public bool HasIceLicence { get; set; }

        /// <summary>
        /// InitializeIceCombo reads IsBalticIceClass, so _iceCommonData must be assigned before it
        /// runs. The combo items must also exist before UpdateFromData sets the combo Text values.
        /// </summary>
        public DlgEstimateIceTorsion(IceCommonData iceCommonData, double torqueBollardCondition, bool isGearIce, bool hasIceLicence)
        {
            InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            _iceCommonData = iceCommonData;
            _isGearIce = isGearIce;
            HasIceLicence = hasIceLicence;
            InitializeIceCombo();
            ShowUnit();
            // Switches the binding source from the designer's type placeholder to this instance,
            // so the bound Tag, Checked and Text properties follow it.
            iceCommonDataBindingSource.DataSource = _iceCommonData;
            _torqueBollardCondition = torqueBollardCondition;
            lblForNice.Visible = false;
            // Each manual-input checkbox makes one box of its pair editable: the ratio box when
            // checked, the hub diameter or pitch box otherwise.
            txtHubRatio.Enabled = chkHubratio.Checked;
            txtPitchRatio.Enabled = chkPithRatio.Checked;
            txtHubDiameter.Enabled = !chkHubratio.Checked;
            txtPitch.Enabled = !chkPithRatio.Checked;
            if (!_isGearIce)
            {
                // Shaft-line mode shows the Qvib row and moves the four speed and ratio boxes 60
                // px left of txtPropellerSpeed's X. For example, a designer X of 420 becomes 360.
                nmcpLblQvib.Visible = this.txtQvib.Visible = chkDirectlyCoupled.Visible = true;
                int x = txtPropellerSpeed.Location.X;
                txtPropellerSpeed.Location = new Point(x-60, txtPropellerSpeed.Location.Y); 
                txtReferenceSpeed.Location = new Point(x-60, txtReferenceSpeed.Location.Y);
                txtSpeedRatio.Location = new Point(x-60, txtSpeedRatio.Location.Y);
                txtGearRatio.Location = new Point(x-60, txtGearRatio.Location.Y);
                _qAmaxString = "Q|3Amax|1=Q|3max|1* (I/I|3t|1)*(1/u)";
            }
            if (_isGearIce)
            {
                // Gear mode relabels the rows for pinions and a wheel, and hides the Qvib row.
                Height -= HightAdjustForGearIce;
                panelModification.Location = new Point(panelModification.Location.X,panelModification.Location.Y - HightAdjustForGearIce);
                nmcpLblQvib.Visible = this.txtQvib.Visible = chkDirectlyCoupled.Visible = false;
                lblNoOfBlades.String = "Number of pinions on wheel i:";
                _qAmaxString = "Q|3ice max|1=Q|3max|1* (I/I|3t|1)*(1/u|3total|1)";
                lblSpeedRatio.String = "Speed ratio u|3total|1=considered pinion speed / propeller speed:";
                lblSpeedRatio.Size = new Size(txtSpeedRatio.Location.X - 10, 20);
                lblLoadCycles.String = "N|3ice_Wheel|1 = i*(N|3ice_Pinion|1/u):";
                lblReferenceSpeed.String = "Pinion rotational speed (bollard condition):";
                lblTPeak.String = "Q|3peak|1=Q|3b|1+Q|3ice max|1:";
                // Torques are shown in Nm here to match the factor of 1000 applied to
                // MaxPropellerIceTorque in btnCalculate_Click.
                txtTmax.Unit = "Nm";
                txtTamax.Unit = "Nm";
                txtTpeak.Unit = "Nm";
                // The minimum and average torque rows are hidden, and the pinion and wheel
                // load-cycle rows move into their places.
                lblTmin.Visible = false;
                txtTmin.Visible = false;
                lblTaverage.Visible = false;
                txtTaverage.Visible = false;
                lblLoadCyclesPinion.Visible = true;
                txtLoadCyclesPinion.Visible = true;
                lblRatio.Visible = true;
                txtGearRatio.Visible = true;
                lblLoadCyclesPinion.Location = lblTmin.Location;
                lblLoadCycles.Location = lblTaverage.Location;
                // Labels sit 10 px left and boxes 45 px right of the hidden rows. For example,
                // txtTmin at (543,125) places txtLoadCyclesPinion at (588,125).
                lblLoadCyclesPinion.Location = new Point(lblTmin.Location.X - 10, lblTmin.Location.Y);
                lblLoadCycles.Location = new Point(lblTaverage.Location.X - 10, lblTaverage.Location.Y);
                txtLoadCyclesPinion.Location = new Point(txtTmin.Location.X + 45, txtTmin.Location.Y);
                txtLoadCycles.Location = new Point(txtTaverage.Location.X + 45, txtTaverage.Location.Y);
                lblLoadCycles.Size = new Size(186, 20);
            }
            UpdatelblTaMax();
            UpdateFromData();
        }

        private void UpdatelblTaMax()
        {

            // Adds the Qvib term only for a directly coupled shaft line. Gear mode never shows it,
            // even if DirectlyCoupled is true.
            lblTamax.String = _iceCommonData.DirectlyCoupled && !_isGearIce  ? _qAmaxString + "+ Qvib:" : _qAmaxString + ":";
            // Forces a repaint so the changed formula appears at once.
            lblTamax.Refresh();
        }

        /// <summary>
        /// Copies the data object into the controls, fills in a default propeller speed, validates,
        /// and calculates when there are no warnings and a licence is present.
        /// </summary>
        private void UpdateFromData()
        {
            cmboPropellerApplication.Text = _iceCommonData.PropellerApplication;
            cmboPropellerLoacation.Text = _iceCommonData.PropellerLocation;
            cmboPropellerType.Text = _iceCommonData.PropellerType;
            cmboPropPitch.Text = _iceCommonData.PropellerPitchType;
            txtDepthCentreline.Value = _iceCommonData.DepthOfPropellerCentreline_LIWL;
            txtPitchRatio.Value = _iceCommonData.PitchRatio;
            txtHubDiameter.Value = _iceCommonData.HubDiameter;
            txtPitchRatio.Value = _iceCommonData.PitchRatio;
            txtInertiaRatio.Value = _iceCommonData.InertiaRatio;
            // The same box holds the pinion count (Twin) in gear mode and the blade count
            // otherwise.
            txtNoOfBlades.Value = _isGearIce ? _iceCommonData.Twin : _iceCommonData.NoOfBlades;
            txtPitch.Value = _iceCommonData.PitchBolardCondition;
            txtPropellerDiameter.Value = _iceCommonData.PropellerDiameter;
            txtQvib.Value = _iceCommonData.VibratoryTorque;
            // Must come before CheckInput, because it can replace a zero propeller speed that
            // would otherwise raise a warning.
            SetDefaultValueForPropellerSpeed();
            CheckInput();
            if (!_hasWarning && HasIceLicence)
            {
                // The handler is called directly with null arguments; it does not read them.
                btnCalculate_Click(null, null);
            }
        }

        /// <summary>
        /// Reverse of UpdateFromData. HubRatio, the two speeds and the gear ratio are not copied
        /// here; they reach the data object by other paths.
        /// </summary>
        private void UpdateToData()
        {
            _iceCommonData.PropellerApplication = cmboPropellerApplication.Text;
            _iceCommonData.PropellerLocation = cmboPropellerLoacation.Text;
            _iceCommonData.PropellerType = cmboPropellerType.Text;
            _iceCommonData.PropellerPitchType = cmboPropPitch.Text;
            _iceCommonData.DepthOfPropellerCentreline_LIWL = txtDepthCentreline.Value;
            _iceCommonData.PitchRatio = txtPitchRatio.Value;
            _iceCommonData.HubDiameter = txtHubDiameter.Value;
            _iceCommonData.InertiaRatio = txtInertiaRatio.Value;
            _iceCommonData.VibratoryTorque = txtQvib.Value;
            if (_isGearIce)
            {
                // The cast truncates, so a value of 2.7 is stored as 2.
                _iceCommonData.Twin = (int)txtNoOfBlades.Value;
            }
            else
            {
                _iceCommonData.NoOfBlades = (int)txtNoOfBlades.Value;

            }
            _iceCommonData.PitchBolardCondition = txtPitch.Value;
            _iceCommonData.PropellerDiameter = txtPropellerDiameter.Value;
        }


        private void ShowUnit()
        {
            // Turns units on for these boxes, overriding the designer's false on txtPitchRatio.
            this.txtDepthCentreline.ShowUnit = true;
            this.txtPitchRatio.ShowUnit = true;
            this.txtHubDiameter.ShowUnit = true;
            this.txtLoadCycles.ShowUnit = true;
            this.txtNoOfBlades.ShowUnit = true;
            this.txtPitch.ShowUnit = true;
            this.txtPropellerDiameter.ShowUnit = true;
        }

        /// <summary>
        /// Rebuilds the fixed option lists. The combo Text bindings and CheckInput compare the data
        /// object's strings against these items.
        /// </summary>
        private void InitializeIceCombo()
        {
            cmboPropellerType.Items.Clear();
            cmboPropellerApplication.Items.Clear();
            cmboPropPitch.Items.Clear();
            cmboPropellerType.Items.Add("Open");
            cmboPropellerType.Items.Add("Ducted");
            cmboPropellerApplication.Items.Add("Fixed");
            cmboPropellerApplication.Items.Add("Azimuthing");

            this.cmboPropellerLoacation.Items.Clear();
            this.cmboPropellerLoacation.Items.Add("Centre");
            this.cmboPropellerLoacation.Items.Add("Wing");
            this.cmboPropellerLoacation.Items.Add("Pulling propeller");
            this.cmboPropellerLoacation.Items.Add("Bow mounted propeller");
            // The stern-first location is offered only for Baltic ice classes.
            if (_iceCommonData.IsBalticIceClass)
            {
                this.cmboPropellerLoacation.Items.Add("Stern first operation (DAV)");
            }

            cmboPropPitch.Items.Add("Fixed pitch");
            cmboPropPitch.Items.Add("Controllable pitch");
        }

        /// <summary>
        /// Pushes the controls into the data object and recalculates only when validation passes,
        /// so no warning box appears. A missing licence still shows the licence message from
        /// btnCalculate_Click.
        /// </summary>
        private void RefreshResult()
        {
            UpdateToData();
            CheckInput();
            if (_hasWarning == false)
            {
                btnCalculate_Click(null, null);
            }
        }

        /// <summary>
        /// Runs in this order: licence check, copy controls to data, validate, then compute with
        /// IceClassCriteria and fill the result boxes. If a check fails, all collected warnings are
        /// shown in one box and nothing is computed.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            if (!HasIceLicence)
            {
                MessageBox.Show("The current licence-level is not valid for ice-class calculations. Only main class results will be shown.", @"Nauticus Machinery Licence Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            UpdateToData();
            CheckInput();
            if (_hasWarning)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string str in _lstWarning)
                {
                    sb.Append(str);
                }
                MessageBox.Show(sb.ToString(), @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            _iceClassCriteria = new GALDALOR.NMCP.Common.Core.IceClassCriteria(_iceCommonData);
            // The maximum propeller ice torque is computed first, then the number of ice loads;
            // the results are read back from _iceCommonData.
            _iceClassCriteria.CalcualteMaxPropellerIceTorque();
            _iceClassCriteria.CalculateNumberOfIceLoads(false);
            // Gear mode shows the wheel count here. The pinion box is filled in both modes, but it
            // is visible only in gear mode.
            txtLoadCycles.Value = _isGearIce ? _iceCommonData.Nice_wheel : _iceCommonData.Nice_LoadCycles;
            this.txtLoadCyclesPinion.Value = _iceCommonData.Nice_pinion;
            if (_isGearIce)
            {
                // Scales the stored value by 1000 to fit the Nm units set in gear mode. The scaled
                // value is written back into the data object.
                _iceCommonData.MaxPropellerIceTorque = 1000 * _iceCommonData.MaxPropellerIceTorque;
            }
            this.txtTmax.Value = _iceCommonData.MaxPropellerIceTorque;
            this.txtTamax.Value = _iceCommonData.MaxIceTorqueAmplitudeDesign;
            // Peak equals amplitude plus Qb, and the result is also stored as IcePeakTorque. For
            // example, an amplitude of 120 and Qb of 300 give a peak of 420 and, in shaft-line
            // mode, a minimum of 180.
            _iceCommonData.IcePeakTorque = this.txtTpeak.Value = _iceCommonData.MaxIceTorqueAmplitudeDesign + _torqueBollardCondition;
            if (!_isGearIce)
            {
                // Shaft-line mode only, since gear mode hides the average and minimum boxes.
                this.txtTaverage.Value = _torqueBollardCondition;
                _iceCommonData.IceMinTorque = this.txtTmin.Value = _torqueBollardCondition - _iceCommonData.MaxIceTorqueAmplitudeDesign;
            }
        }
        private void btnLoadCycles_Click(object sender, EventArgs e)
        {
            // Load cycles only.
            _passLoadCycles = true;
            _passTorques = false;
            Close();
        }

        private void btnTorque_Click(object sender, EventArgs e)
        {
            // Torques only.
            _passLoadCycles = false;
            _passTorques = true;
            Close();
        }

        private void btnBoth_Click(object sender, EventArgs e)
        {
            // Both results.
            _passLoadCycles = true;
            _passTorques = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Neither result.
            _passLoadCycles = false;
            _passTorques = false;
            Close();
        }

        /// <summary>
        /// Keeps exactly one of hub ratio and hub diameter editable.
        /// </summary>
        private void chkHubratio_CheckedChanged(object sender, EventArgs e)
        {
            txtHubRatio.Enabled = chkHubratio.Checked;
            txtHubDiameter.Enabled = !chkHubratio.Checked;
        }

        /// <summary>
        /// Keeps exactly one of pitch ratio and pitch editable.
        /// </summary>
        private void chkPithRatio_CheckedChanged(object sender, EventArgs e)
        {
            txtPitchRatio.Enabled = chkPithRatio.Checked;
            txtPitch.Enabled = !chkPithRatio.Checked; 
        }

        private void cmboPropPitch_SelectedIndexChanged(object sender, EventArgs e)
        {
            _iceCommonData.PropellerPitchType = cmboPropPitch.Text;
            // With false, bound controls re-read their values without rebuilding the binding's
            // property list. The other edit handlers use the same pattern.
            iceCommonDataBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Reads only _iceCommonData. Numeric rules reject values of zero or below, except the gear
        /// ratio, which is rejected only when exactly zero. Strings are rejected when null or
        /// empty. The speed and count checks depend on the mode.
        /// </summary>
        private void CheckInput()
        {
            _lstWarning.Clear();
            _hasWarning = false;
            if(_iceCommonData.PropellerDiameter <= 0)
            {
                _lstWarning.Add("The propeller diameter is zero \n");
                _hasWarning = true;
            }
            if (string.IsNullOrEmpty(_iceCommonData.PropellerLocation))
            {
                _lstWarning.Add("The propeller location is not specified \n");
                _hasWarning = true;
            }
            if (string.IsNullOrEmpty(_iceCommonData.PropellerApplication))
            {
                _lstWarning.Add("The propeller application is not specified \n");
                _hasWarning = true;
            }
            if (string.IsNullOrEmpty(_iceCommonData.PropellerType))
            {
                _lstWarning.Add("The propeller type is not specified \n");
                _hasWarning = true;
            }
            if(_iceCommonData.HubRatio <= 0)
            {
                _lstWarning.Add("The ratio of hub diameter to propeller diameter is zero \n");
                _hasWarning = true;
            }
            if(_iceCommonData.PitchRatio <= 0)
            {
                _lstWarning.Add("The ratio of pitch at 0.7R to propeller diameter is zero \n");
                _hasWarning = true;
            }
            if (_iceCommonData.DepthOfPropellerCentreline_LIWL <= 0)
            {
                _lstWarning.Add("The depth of propeller centerline is zero \n");
                _hasWarning = true;
            }
            if (_iceCommonData.InertiaRatio <= 0)
            {
                _lstWarning.Add("The mass moment of inertia ratio is zero \n");
                _hasWarning = true;
            }
            if (_iceCommonData.PropSpeedBollardConditon <= 0)
            {
                _lstWarning.Add("The propeller rotational speed is zero \n");
                _hasWarning = true;
            }
            if (_isGearIce)
            {
                if(_iceCommonData.ReferenceSpeedBollardCondition <= 0)
                {
                    _lstWarning.Add("The pinion rotational speed is zero \n");
                    _hasWarning = true;
                }
                if(_iceCommonData.Twin <= 0)
                {
                    _lstWarning.Add("The number of pinions on wheel is zero \n");
                    _hasWarning = true;
                }
                if(_iceCommonData.GearRatio == 0)
                {
                    _lstWarning.Add("The gear ratio is zero \n");
                    _hasWarning = true;
                }
            }
            else
            {
                if (_iceCommonData.ReferenceSpeedBollardCondition <= 0)
                {
                    _lstWarning.Add("The shaft rotational speed is zero \n");
                    _hasWarning = true;
                }
                if (_iceCommonData.NoOfBlades <= 0)
                {
                    _lstWarning.Add("The propeller blade number is zero \n");
                    _hasWarning = true;
                }
            }
        }

        private void txtPropellerSpeed_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // The speed is stored first, then the default is applied, so entering 0 is replaced by
            // the derived speed.
            _iceCommonData.PropSpeedBollardConditon = txtPropellerSpeed.Value;
            SetDefaultValueForPropellerSpeed();
        }

        /// <summary>
        /// Acts only when the propeller speed is zero or negative. It copies the reference speed
        /// and, in gear mode with a positive GearRatioAbs, divides by it. For example, a pinion
        /// speed of 900 rpm with a ratio of 6 gives 150 rpm.
        /// </summary>
        private void SetDefaultValueForPropellerSpeed()
        {
            if (_iceCommonData.PropSpeedBollardConditon <= 0)
            {
                txtPropellerSpeed.Value = _iceCommonData.PropSpeedBollardConditon = _iceCommonData.ReferenceSpeedBollardCondition;
                if (_isGearIce && _iceCommonData.GearRatioAbs > 0)
                {
                    txtPropellerSpeed.Value = _iceCommonData.PropSpeedBollardConditon = _iceCommonData.ReferenceSpeedBollardCondition / _iceCommonData.GearRatioAbs;
                }
            }
        }

        private void txtNoOfBlades_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Only gear mode with more than one pinion stores Twin here and warns about branched
            // systems. Other values reach the data object through UpdateToData.
            if (_isGearIce && txtNoOfBlades.Value > 1)
            {
                _iceCommonData.Twin = (int) txtNoOfBlades.Value;
                MessageBox.Show(infroBranchedSystem, @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                iceCommonDataBindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// The hover pairs highlight on enter and clear on leave; the formula label tooltips are
        /// attached in the designer.
        /// </summary>
        private void lblTmax_MouseEnter(object sender, EventArgs e)
        {
            HightLightTextForTmax();
        }

        private void lblTmax_MouseLeave(object sender, EventArgs e)
        {
            ResetAllTheText();
        }

        private void lblTamax_MouseEnter(object sender, EventArgs e)
        {
            HightLightTextForTAmax();
        }

        private void lblTamax_MouseLeave(object sender, EventArgs e)
        {
            ResetAllTheText();
        }

        private void lblLoadCyclesPinion_MouseEnter(object sender, EventArgs e)
        {
            // The pinion label is shown only in gear mode, and this guard mirrors that.
            if (_isGearIce)
            {
                HightLightTextForNicePinionOrShaft();
            }
        }

        private void lblLoadCyclesPinion_MouseLeave(object sender, EventArgs e)
        {
            if (_isGearIce)
            {
                ResetAllTheText();
            }
        }

        private void lblLoadCycles_MouseEnter(object sender, EventArgs e)
        {
            if (_isGearIce)
            {
                HightLightTextForNiceWheel();
            }
            else
            {
                // In shaft-line mode the load-cycle count uses the same inputs as the gear-mode
                // pinion count.
                HightLightTextForNicePinionOrShaft();
            }
        }

        private void lblLoadCycles_MouseLeave(object sender, EventArgs e)
        {
            ResetAllTheText();
        }

        private void HightLightTextForTmax()
        {
            // Clears first, so only one formula's inputs are highlighted at a time.
            ResetAllTheText();
            // The inputs of Qmax: propeller diameter, propeller speed, hub ratio and pitch ratio.
            this.txtPropellerDiameter.BorderStyle = BorderStyle.FixedSingle;
            this.txtPropellerSpeed.BorderStyle = BorderStyle.FixedSingle;
            this.txtHubRatio.BorderStyle = BorderStyle.FixedSingle;
            this.txtPitchRatio.BorderStyle = BorderStyle.FixedSingle;
            this.txtPropellerDiameter.BackColor = Color.LightYellow;
            this.txtPropellerSpeed.BackColor = Color.LightYellow;
            this.txtPitchRatio.BackColor = Color.LightYellow;
            this.txtHubRatio.BackColor = Color.LightYellow;
        }

        private void HightLightTextForTAmax()
        {
            ResetAllTheText();
            // The amplitude uses Qmax, the inertia ratio and the speed ratio.
            this.txtTmax.BorderStyle = BorderStyle.FixedSingle;
            this.txtInertiaRatio.BorderStyle = BorderStyle.FixedSingle;
            this.txtSpeedRatio.BorderStyle = BorderStyle.FixedSingle;
            this.txtTmax.BackColor = Color.LightYellow;
            this.txtInertiaRatio.BackColor = Color.LightYellow;
            this.txtSpeedRatio.BackColor = Color.LightYellow;

        }

        private void HightLightTextForNicePinionOrShaft()
        {
            ResetAllTheText();
            this.txtDepthCentreline.BorderStyle = BorderStyle.FixedSingle;
            this.txtPropellerDiameter.BorderStyle = BorderStyle.FixedSingle;
            this.txtDepthCentreline.BackColor = Color.LightYellow;
            this.txtPropellerDiameter.BackColor = Color.LightYellow;
            // Shows the yellow box over the combos as part of the highlight; ResetAllTheText hides
            // it again.
            this.lblForNice.Visible = true;
            if (_isGearIce)
            {
                this.txtSpeedRatio.BorderStyle = BorderStyle.FixedSingle;
                this.txtSpeedRatio.BackColor = Color.LightYellow;
            }
            else
            {
                this.txtNoOfBlades.BorderStyle = BorderStyle.FixedSingle;
                this.txtNoOfBlades.BackColor = Color.LightYellow;
                
            }
        }

        private void HightLightTextForNiceWheel()
        {
            ResetAllTheText();
            // Wheel cycles depend on pinion cycles, the pinion count and the gear ratio. In
            // shaft-line mode this method only clears the highlights.
            if (_isGearIce)
            {
                this.txtLoadCyclesPinion.BorderStyle = BorderStyle.FixedSingle;
                this.txtNoOfBlades.BorderStyle = BorderStyle.FixedSingle;
                this.txtGearRatio.BorderStyle = BorderStyle.FixedSingle;
                this.txtLoadCyclesPinion.BackColor = Color.LightYellow;
                this.txtNoOfBlades.BackColor = Color.LightYellow;
                this.txtGearRatio.BackColor = Color.LightYellow;
               
            }
        }

        private void ResetTextBox(IDisposable control)
        {
            // Controls other than TextBoxNumeric are skipped, so labels and buttons keep their own
            // styles. Every numeric box returns to white with no border.
            if (control is TextBoxNumeric)
            {
                (control as TextBoxNumeric).BackColor = Color.White;
                (control as TextBoxNumeric).BorderStyle = BorderStyle.None;
            }
        }


        private void ResetAllTheText()
        {
            // Two loops are needed because the panel's children are not in the form's own Controls
            // collection.
            foreach (Control control in this.Controls)
            {
                ResetTextBox(control);
            }
            foreach (Control control in panelModification.Controls)
            {
                ResetTextBox(control);
            }
            lblForNice.Visible = false;
        }

        private void txtInertiaRatio_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Each edit handler writes its field into the data object at once and then refreshes
            // the bindings, so CheckInput and the bound boxes see the new value.
            _iceCommonData.InertiaRatio = txtInertiaRatio.Value;
            iceCommonDataBindingSource.ResetBindings(false);
        }

        private void cmboPropellerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Propeller type: written to data, then bindings refreshed.
            _iceCommonData.PropellerType = cmboPropellerType.Text;
            iceCommonDataBindingSource.ResetBindings(false); 
        }

        private void txtPropellerDiameter_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Propeller diameter: written to data, then bindings refreshed.
            _iceCommonData.PropellerDiameter = txtPropellerDiameter.Value;
            iceCommonDataBindingSource.ResetBindings(false); 
        }

        private void txtPitch_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Pitch: written to data, then bindings refreshed.
            _iceCommonData.PitchBolardCondition = txtPitch.Value;
            iceCommonDataBindingSource.ResetBindings(false); 
        }

        private void txtHubDiameter_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Hub diameter: written to data, then bindings refreshed.
            _iceCommonData.HubDiameter = txtHubDiameter.Value;
            iceCommonDataBindingSource.ResetBindings(false); 
        }

        private void chkDirectlyCoupled_CheckedChanged(object sender, EventArgs e)
        {
            // Qvib is editable only for a directly coupled shaft. The flag is stored, the formula
            // label updated and the result recalculated.
            txtQvib.Enabled = chkDirectlyCoupled.Checked;
            if (chkDirectlyCoupled.Checked == false)
            {
                txtQvib.Enabled = false;
                _iceCommonData.DirectlyCoupled = false;
            }
            else
            {
                txtQvib.Enabled = true;
                _iceCommonData.DirectlyCoupled = true;
            }
            UpdatelblTaMax();
            RefreshResult();
        }

        private void txtQvib_Load(object sender, EventArgs e)
        {
            // Qvib starts disabled when the control loads; it is enabled only by checking the
            // directly-coupled box.
            txtQvib.Enabled = false;
        }
    }

}
