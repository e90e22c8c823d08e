/*
 * Edits the general gear rating settings held in a shared Data object: gear type, calculation
 * type, number of load cases, calculation standard, ISO 6336 rule version, the class flag, the
 * safety factor preset, the boundary condition and the required safety factors for the main and
 * ice columns. The constructor fills the lists. UpdateFromData then pushes Data into the controls
 * with most selection handlers detached and _loading set, so the reset logic in those handlers
 * does not overwrite stored values. After that, each handler writes its choice back to Data,
 * rebuilds the safety factor list where needed and calls UpdateUI, which stacks the visible rows
 * from top to bottom. ShowPage and HidePage keep Data and the controls in step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucGeneral : TabPageBaseClass
    {
        #region "Member"

        /// <summary>
        /// Shared model that every handler reads from and writes to immediately, so the order of
        /// writes inside a handler decides what later calls see.
        /// </summary>
        private Data _data;
        /// <summary>
        /// True only while UpdateFromData runs. ResetSafetyFactorCombbox, ResetGeneratedMethod, the
        /// preset mapping in the calculation type handler and the load case copy prompt all check
        /// it and skip their work during loading.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// -1 until the first load case selection. The copy prompt needs a value above 0, so the
        /// very first selection only records the count.
        /// </summary>
        private int _lastloadcasecount = -1;

        /// <summary>
        /// Raised by CopyLoadCases after load case 1 has been copied into the added cases.
        /// </summary>
        public event EventHandler AfterCopyLoadCases;

        //item-.item heights
        static int heightTxt = ControlHelper.GetScaledValue(27);

        /// <summary>
        /// Vertical step for a combo box row. heightTxt is the smaller step for a text box row, and
        /// UpdateUI advances its running top by one of the two after each row it places.
        /// </summary>
        static int heightCbo = ControlHelper.GetScaledValue(43);
        #endregion "Member"

        #region "Constructor and Event"
        /// <summary>
        /// Takes the Data instance the page edits and keeps it for the page's lifetime.
        /// </summary>
        public ucGeneral(Data data)
        {
            _data = data;
            Text = "General";
            InitializeComponent();

            // InitializeComponent attached these handlers; removing them first keeps the list
            // filling below from writing into _data. cboGearType's handler is not in this set, so
            // the selection at 682 does reach cboGearType_SelectedIndexChanged.
            DetachSelectedChangedEvent();
            cboGearType.AddEnumString(EnumHelper.Description(GearType.Cylindrical), GearType.Cylindrical);
            cboGearType.AddEnumString(EnumHelper.Description(GearType.CylindricalInternal), GearType.CylindricalInternal);
            cboGearType.AddEnumString(EnumHelper.Description(GearType.CylindricalDouble), GearType.CylindricalDouble);
            cboGearType.AddEnumString(EnumHelper.Description(GearType.KlingelnbergZycloPalloid), GearType.KlingelnbergZycloPalloid);
            cboGearType.AddEnumString(EnumHelper.Description(GearType.KlingelnbergPalloid), GearType.KlingelnbergPalloid);
            cboGearType.SelectedIndex = 0;

            cboCalculationType.AddEnumString(EnumHelper.Description(CalculationType.Simplified), CalculationType.Simplified);
            cboCalculationType.AddEnumString(EnumHelper.Description(CalculationType.General), CalculationType.General);
            cboCalculationType.AddEnumString(EnumHelper.Description(CalculationType.GeneralWithIceClass), CalculationType.GeneralWithIceClass);

            cmbStandard.AddEnumString(EnumHelper.Description(CalculationStandard.Obbebex), CalculationStandard.Obbebex);
            cmbStandard.AddEnumString(EnumHelper.Description(CalculationStandard.Iso), CalculationStandard.Iso);

            // These three texts are compared verbatim in _data_MnChanged, in both boundary and
            // safety factor handlers and in UpdateFromData, and the code relies on their order as
            // indexes 0, 1 and 2.
            cboBoundaryConditions.Items.Add("Module mn < 16");
            cboBoundaryConditions.Items.Add("Module mn > 16");
            cboBoundaryConditions.Items.Add("Two independent systems up to an input torque 8kNm");

            // Edition2019 is entry 0 and the default. The box stays disabled unless the old rule
            // version check box is ticked.
            cmbRuleVersion.AddEnumString(EnumHelper.Description(ISO6336RuleVersion.Edition2019), ISO6336RuleVersion.Edition2019);
            cmbRuleVersion.AddEnumString(EnumHelper.Description(ISO6336RuleVersion.Edition2006), ISO6336RuleVersion.Edition2006);
            cmbRuleVersion.SelectedValue = ISO6336RuleVersion.Edition2019;
            cmbRuleVersion.Enabled = false;
            ckbUseOldRuleVersion.Checked = false;

            // Entry i-1 holds the number i, so UpdateFromData maps LoadCases n to index n-1. A
            // count outside 1..10 has no matching index.
            for (int i = 1; i <= 10; i++)
            {
                cboLoadCases.Items.Add(i);
            }
            cboLoadCases.SelectedIndex = 0;
            // At this point no boundary condition is selected yet (index -1), so the direct call
            // leaves everything unchanged. Later MnChanged events do resync it.
            _data.MnChanged += _data_MnChanged;
            _data_MnChanged(null, null);
            // Load values first, then lay out from the loaded state.
            UpdateFromData();
            UpdateUI();
            // Widens the column headers beyond the 64 set in InitializeComponent.
            lblMainClass.Width = ControlHelper.GetScaledValue(104);
            lblIceClass.Width = ControlHelper.GetScaledValue(104);
            // From here on user changes flow straight into _data.
            AttachSelectedChangedEvent();
        }

        /// <summary>
        /// Must be paired with AttachSelectedChangedEvent; attaching twice would run each handler
        /// twice per change. Removing with a new delegate works because delegates to the same
        /// method on the same instance compare equal. The gear type, load case, class flag and text
        /// box handlers are not touched here and stay attached.
        /// </summary>
        private void DetachSelectedChangedEvent()
        {
            cboCalculationType.SelectedIndexChanged -= new EventHandler(cboCalculationType_SelectedIndexChanged);
            cboSafetyFactors.SelectedIndexChanged -= new EventHandler(cboSafetyFactors_SelectedIndexChanged);
            cmbStandard.SelectedIndexChanged -= new EventHandler(cmbStandard_SelectedIndexChanged);
            cmbRuleVersion.SelectedIndexChanged -= new EventHandler(cmbRuleVersion_SelectedIndexChanged);
            ckbUseOldRuleVersion.CheckedChanged -= new EventHandler(ckbUseOldRuleVersion_CheckedChanged);
            cboBoundaryConditions.SelectedIndexChanged -= new EventHandler(cboBoundaryConditions_SelectedIndexChanged);
        }

        private void AttachSelectedChangedEvent()
        {
            cboCalculationType.SelectedIndexChanged += new EventHandler(cboCalculationType_SelectedIndexChanged);
            cboSafetyFactors.SelectedIndexChanged += new EventHandler(cboSafetyFactors_SelectedIndexChanged);
            cmbStandard.SelectedIndexChanged += new EventHandler(cmbStandard_SelectedIndexChanged);
            cmbRuleVersion.SelectedIndexChanged += new EventHandler(cmbRuleVersion_SelectedIndexChanged);
            ckbUseOldRuleVersion.CheckedChanged += new EventHandler(ckbUseOldRuleVersion_CheckedChanged);
            cboBoundaryConditions.SelectedIndexChanged += new EventHandler(cboBoundaryConditions_SelectedIndexChanged);
        }

        /// <summary>
        /// Public so Data's MnChanged can drive it. It acts only once some boundary condition is
        /// selected and forces a module based choice: Module below 16 gives index 0, anything else,
        /// 16 included, gives "Module mn &gt; 16" at index 1. This also replaces a "Two independent
        /// systems" selection.
        /// </summary>
        public void _data_MnChanged(object sender, EventArgs e)
        {
            if (cboBoundaryConditions.SelectedIndex != -1)
            {
                if (_data.Module < 16)
                {
                    _data.BoundaryConditionType = "Module mn < 16";
                    cboBoundaryConditions.SelectedIndex = 0;
                }
                else
                {
                    _data.BoundaryConditionType = "Module mn > 16";
                    cboBoundaryConditions.SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// Hides every optional row, then places rows downward from one text row below
        /// lblStandardDesc. Example for ISO, cylindrical gear, ship preset, no ice: the rule
        /// version, class flag, safety factor and boundary rows each add heightCbo, then the three
        /// factor rows each add heightTxt before the picture.
        /// </summary>
        private void UpdateUI()
        {
            SuspendLayout();
            lblSFScuffingFree.String = "Safety factor for scuffing, S|3S|1 ";

            //item initial
            lblIsObbebexClass.Visible = btnQuestion.Visible = chkIsObbebexClass.Visible = false;
            lblNoteSFScuffing.Visible = false;
            lblIceClass.Visible = lblMainClass.Visible = false;
            cboBoundaryConditions.Visible = lblBoundaryConditions.Visible = false;
            txtSFScuffingIce.Visible = txtSFContactStressesIce.Visible = txtSFToothRootIce.Visible = false;
            // The formula labels are hidden on every layout pass and are shown again only by
            // cboBoundaryConditions_SelectedIndexChanged.
            lblFormulaSF.Visible = lblFormulaSH.Visible = false;
            // The standard row is never moved, so its label and combo X positions anchor the two
            // columns.
            int left = lblStandard.Location.X;
            int top = lblStandardDesc.Location.Y + heightTxt;
            int ctrLeft = cmbStandard.Location.X;
            // Among the five gear types offered in the list, only the three cylindrical ones pass
            // this test, so the rule version row appears only for ISO cylindrical gears.
            if (_data.CalculationStandard == CalculationStandard.Iso &&
                _data.GearType != GearType.Gleason &&
                _data.GearType != GearType.KlingelnbergZycloPalloid &&
                _data.GearType != GearType.KlingelnbergPalloid)
            {
                lblRuleVersion.Location = new Point(left, top);
                lblRuleVersion.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(20));
                lblRuleVersion.Visible = true;
                cmbRuleVersion.Location = new Point(ctrLeft, top);
                cmbRuleVersion.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
                cmbRuleVersion.Visible = true;
                btnRuleVersionQuestion.Visible = true;
                // Offsets of 30 and 130 from the combo's right edge are unscaled, while the sizes
                // are scaled.
                btnRuleVersionQuestion.Location = new Point(ctrLeft + cmbRuleVersion.Width + 30, top);
                btnRuleVersionQuestion.Size = new Size(ControlHelper.GetScaledValue(30), ControlHelper.GetScaledValue(24));

                ckbUseOldRuleVersion.Location = new Point(ctrLeft + cmbRuleVersion.Width + 130, top);
                ckbUseOldRuleVersion.Size = new Size(ControlHelper.GetScaledValue(300), ControlHelper.GetScaledValue(24));
                ckbUseOldRuleVersion.Visible = true;
                top += heightCbo;
            }
            else
            {
                // Hidden controls are parked at the origin so they cannot overlap the rows placed
                // below.
                lblRuleVersion.Location = new Point(0, 0);
                lblRuleVersion.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(20));
                lblRuleVersion.Visible = false;
                cmbRuleVersion.Location = new Point(0, 0);
                cmbRuleVersion.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
                cmbRuleVersion.Visible = false;
                btnRuleVersionQuestion.Location = new Point(0, 0);
                btnRuleVersionQuestion.Visible = false;

                ckbUseOldRuleVersion.Location = new Point(0, 0);
                ckbUseOldRuleVersion.Size = new Size(ControlHelper.GetScaledValue(300), ControlHelper.GetScaledValue(24));
                ckbUseOldRuleVersion.Visible = false;
            }


            // The class flag row exists only under ISO. The help button keeps its own X and
            // follows only the row's Y.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                lblIsObbebexClass.Visible = btnQuestion.Visible = chkIsObbebexClass.Visible = true;
                lblIsObbebexClass.Location = new Point(left, top);
                chkIsObbebexClass.Location = new Point(ctrLeft, top);
                btnQuestion.Location = new Point(btnQuestion.Location.X, top);
                top += heightCbo;
            }

            lblSafetyFactors.Location = new Point(left, top);
            cboSafetyFactors.Location = new Point(ctrLeft, top);
            top += heightCbo;
            // The boundary condition row appears only for ISO with this exact preset text,
            // matching the check in the boundary handler.
            if (_data.CalculationStandard == CalculationStandard.Iso && _data.SafetyFactorType == "Ship propulsion / generator drive / DP")
            {
                lblBoundaryConditions.Visible = cboBoundaryConditions.Visible = true;
                lblBoundaryConditions.Location = new Point(left, top);
                cboBoundaryConditions.Location = new Point(ctrLeft, top);
                top += heightCbo;
            }
            // txtSFToothRootIce is only ever moved vertically, so its X serves as the fixed ice
            // column.
            int ctrLeft2 = txtSFToothRootIce.Location.X;
            //ice
            if (_data.CalculationType == CalculationType.GeneralWithIceClass)
            {
                // Adds the "Main Class" / "Ice Class" header row above the three factor rows,
                // which then show a second value column.
                lblIceClass.Visible = lblMainClass.Visible = true;
                txtSFToothRootIce.Visible = txtSFContactStressesIce.Visible = txtSFScuffingIce.Visible = true;
                lblMainClass.Location = new Point(ctrLeft, top);
                lblIceClass.Location = new Point(ctrLeft2, top);
                top += heightTxt;
            }
            //ToothRoot
            lblSFToothRoot.Location = new Point(left, top);
            txtSFToothRoot.Location = new Point(ctrLeft, top);
            txtSFToothRootIce.Location = new Point(ctrLeft2, top);
            // The formula labels keep their X and only track the row height.
            lblFormulaSF.Location = new Point(lblFormulaSF.Location.X, top);
            top += heightTxt;

            //contacts
            lblSFContactStresses.Location = new Point(left, top);
            txtSFContactStresses.Location = new Point(ctrLeft, top);
            txtSFContactStressesIce.Location = new Point(ctrLeft2, top);
            lblFormulaSH.Location = new Point(lblFormulaSH.Location.X, top);
            top += heightTxt;

            //Scuffing
            lblSFScuffingFree.Location = new Point(left, top);
            txtSFScuffingFree.Location = new Point(ctrLeft, top);
            txtSFScuffingIce.Location = new Point(ctrLeft2, top);
            top += heightTxt;

            // The scuffing note appears only when ISO is chosen and the class flag is set.
            if (_data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass)
            {
                lblNoteSFScuffing.Visible = true;
                lblNoteSFScuffing.Location = new Point(left, top);
                top += heightCbo;
            }

            picGear.Location = new Point(left, top);
            // ISO normally names ISO 6336; the Klingelnberg types under ISO switch to ISO 10300
            // below. Any other standard shows the other Common constant.
            lblStandardDesc.Text = _data.CalculationStandard == CalculationStandard.Iso ? Common.ISO6336 : Common.MelvenixCG0036;
            if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid)
            {
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    lblStandardDesc.Text = Common.ISO10300;
                }
            }
            // Layout was suspended at the start so the many moves produce a single layout pass.
            ResumeLayout();
            PerformLayout();
        }

        private void chkIsObbebexClass_CheckedChanged(object sender, EventArgs e)
        {
            // Stored before the rebuild because InitialCboSafetyFactors and
            // ResetSafetyFactorCombbox read IsIsoAndObbebexClass from _data.
            _data.IsIsoAndObbebexClass = chkIsObbebexClass.Checked;
            // The MELVENIX class flag changes which safety factor sets ISO offers for bevel and spur
            // gears, so the list is rebuilt before the layout.
            ResetSafetyFactorCombbox();
            UpdateUI();
        }

        private void btnQuestion_Click(object sender, EventArgs e)
        {
            MessageBox.Show("For MELVENIX Class, the material endurance limits will be calculated according to MELVENIX RU-ship Pt.4 Ch.4 Sec.2 [2.1.2].", "Is MELVENIX Class", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnRuleVersionQuestion_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Select ISO 6336 edition 2019 or edition 2006 for the calculation. Please refer to the user manual for the detail information.", "Rule version", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Index 0 is always "Custom", so only that entry leaves the factor boxes editable; any
        /// preset makes them read-only. The boxes are then reloaded from Finp, Sinp and Hinp so
        /// they show what _data now holds.
        /// </summary>
        private void cboSafetyFactors_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.SafetyFactorType = cboSafetyFactors.SelectedItem.ToString();
            txtSFContactStresses.ReadOnly = txtSFScuffingFree.ReadOnly = txtSFToothRoot.ReadOnly = (cboSafetyFactors.SelectedIndex > 0);
            txtSFToothRoot.Value = _data.Finp;
            txtSFScuffingFree.Value = _data.Sinp;
            txtSFContactStresses.Value = _data.Hinp;
            // The ice boxes are refreshed only in ice mode; otherwise they keep their previous
            // state.
            if (_data.CalculationType == CalculationType.GeneralWithIceClass)
            {
                txtSFContactStressesIce.ReadOnly = txtSFScuffingIce.ReadOnly = txtSFToothRootIce.ReadOnly = (cboSafetyFactors.SelectedIndex > 0);
                txtSFToothRootIce.Value = _data.Finp_IceExtension;
                txtSFScuffingIce.Value = _data.Sinp_IceExtension;
                txtSFContactStressesIce.Value = _data.Hinp_IceExtension;
            }

            // Re-derives the boundary condition from the module by the same < 16 rule as
            // _data_MnChanged, except when "Two independent systems" is chosen, which is kept.
            if (_data.CalculationStandard == CalculationStandard.Iso && _data.SafetyFactorType == "Ship propulsion / generator drive / DP" && _data.BoundaryConditionType != "Two independent systems up to an input torque 8kNm")
            {
                if (_data.Module < 16)
                {
                    cboBoundaryConditions.SelectedIndex = 0;
                }
                else
                {
                    cboBoundaryConditions.SelectedIndex = 1;
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Selections made while another standard or preset is active are ignored and not stored.
        /// </summary>
        private void cboBoundaryConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_data.CalculationStandard == CalculationStandard.Iso && _data.SafetyFactorType == "Ship propulsion / generator drive / DP")
            {
                _data.BoundaryConditionType = cboBoundaryConditions.SelectedItem.ToString();
                txtSFToothRoot.Value = _data.Finp;
                txtSFScuffingFree.Value = _data.Sinp;
                txtSFContactStresses.Value = _data.Hinp;
                lblFormulaSF.Visible = lblFormulaSH.Visible = false;
                // Only the "Module mn > 16" case shows the module-dependent formula labels beside
                // the factor rows.
                if (_data.BoundaryConditionType == "Module mn > 16")
                {
                    lblFormulaSF.Visible = lblFormulaSH.Visible = true;
                }
            }
        }

        private void cboGearType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written first because every reset below reads _data.GearType.
            _data.GearType = (GearType)cboGearType.GetSelectedValue();
            ResetGeneratedMethod();
            ResetSafetyFactorCombbox();
            UpdateGearImage();
            ResetQualityClass();
            UpdateUI();
        }

        /// <summary>
        /// The three cylindrical types each have their own image; every other type falls back to
        /// the bevel gear image.
        /// </summary>
        private void UpdateGearImage()
        {
            switch (_data.GearType)
            {
                case GearType.Cylindrical:
                    picGear.Image = Properties.Resources.SingleHelix;
                    break;
                case GearType.CylindricalInternal:
                    picGear.Image = Properties.Resources.InternalGear;
                    break;
                case GearType.CylindricalDouble:
                    picGear.Image = Properties.Resources.DoubleHelix;
                    break;
                default:
                    picGear.Image = Properties.Resources.BevelGear;
                    break;
            }
        }

        private void cboCalculationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored before ResetSafetyFactorCombbox, whose list and preset choice depend on the
            // ice mode.
            _data.CalculationType = (CalculationType)(cboCalculationType.SelectedItem as ComboItemWrapper).Value;
            ResetSafetyFactorCombbox();
            UpdateUI();
            // Index 0 is Simplified, so the load case count can be edited only for General and
            // GeneralWithIceClass.
            cboLoadCases.Enabled = cboCalculationType.SelectedIndex >= 1;
            if (!_loading)
            {
                // For that standard, switching into ice mode moves any non-custom preset to "Main
                // propulsion ice", and leaving ice mode maps that name back to "Main propulsion /
                // dynamic positioning"; cboSafetyFactors.Text then shows the result.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    if (_data.CalculationType == CalculationType.GeneralWithIceClass)
                    {
                        InitialCboSafetyFactors(true);
                        if (_data.SafetyFactorType != "Custom")
                        {
                            _data.SafetyFactorType = "Main propulsion ice";
                        }
                    }
                    else
                    {
                        InitialCboSafetyFactors(false);
                        if (_data.SafetyFactorType == "Main propulsion ice")
                        {
                            _data.SafetyFactorType = "Main propulsion / dynamic positioning";
                        }
                    }
                    cboSafetyFactors.Text = _data.SafetyFactorType;
                }
            }
            // Simplified forces one load case. Selecting index 0 runs the load case handler, which
            // sets _lastloadcasecount to 1, so a later switch to General with 3 cases prompts to
            // copy cases 2 to 3.
            if (cboCalculationType.SelectedIndex == 0)
            {
                _data.LoadCases = 1;
                if (cboLoadCases.Items.Count > 0)
                {
                    cboLoadCases.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the preset list with "Custom" always at index 0. This standard's lists are
        /// Custom, Main propulsion ice, Azimuth for ice, or Custom, Main/DP, Auxiliary purpose,
        /// Azimuth otherwise. ISO offers Custom plus four ship sets, or Custom plus ISO10300.
        /// </summary>
        private void InitialCboSafetyFactors(bool isIce)
        {
            cboSafetyFactors.Items.Clear();
            cboSafetyFactors.Items.Add("Custom");
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                if (isIce)
                {
                    cboSafetyFactors.Items.Add("Main propulsion ice");
                }
                else
                {
                    cboSafetyFactors.Items.Add("Main propulsion / dynamic positioning");
                    cboSafetyFactors.Items.Add("Auxiliary purpose");
                }
                cboSafetyFactors.Items.Add("Azimuth steering gear");
            }
            else
            {
                // ISO bevel and spur gears without MELVENIX class get only the ISO10300 preset; all
                // others get the four ship sets.
                if (_data.IsIsoAndObbebexClass ||
                    (_data.GearType != GearType.KlingelnbergZycloPalloid && _data.GearType != GearType.KlingelnbergPalloid))
                {
                    cboSafetyFactors.Items.Add("Ship propulsion / generator drive / DP");
                    cboSafetyFactors.Items.Add("Auxiliary drive subjected to dynamic loads");
                    cboSafetyFactors.Items.Add("Auxiliary drive for DYNPOS");
                    cboSafetyFactors.Items.Add("Auxiliary drive subjected to static loads");
                }
                else
                    cboSafetyFactors.Items.Add("ISO10300");
            }
            // Reselects the entry whose text equals the stored preset name, so a stored name must
            // match an item text exactly to stay selected.
            cboSafetyFactors.Text = _data.SafetyFactorType;
        }

        /// <summary>
        /// Stores the chosen count. Only an increase prompts; a decrease changes LoadCases without
        /// copying or asking. Example: going from 2 to 5 asks about "load cases 3 to 5", and going
        /// from 2 to 3 asks about "load case 3".
        /// </summary>
        private void cboLoadCases_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.LoadCases = (int)cboLoadCases.SelectedItem;
            if (!_loading && _lastloadcasecount > 0)
            {
                if (_data.LoadCases > _lastloadcasecount)
                {
                    string s1 = "Do you wish to copy the load data from load case no 1\r\nto load case";
                    string s2 = "";
                    if (_data.LoadCases - _lastloadcasecount == 1)
                        s2 = " " + _data.LoadCases.ToString();
                    else
                        s2 = "s " + (_lastloadcasecount + 1).ToString() + " to " + _data.LoadCases.ToString();
                    if (MessageBox.Show(s1 + s2 + "?", "Copy load case data",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        CopyLoadCases(_data.LoadCases, _lastloadcasecount);
                }
            }
            // Recorded even when the user declines or during loading, so the next prompt compares
            // against the count now shown.
            _lastloadcasecount = _data.LoadCases;
        }

        /// <summary>
        /// Copies load case 1 into each case above iPrev up to iNow. LoadcaseData is zero-based, so
        /// for iNow 5 and iPrev 2 it fills indexes 4, 3 and 2, which are cases 5, 4 and 3. Case 1
        /// itself is skipped.
        /// </summary>
        private void CopyLoadCases(int iNow, int iPrev)
        {
            for (int i = iNow; i > iPrev; i--)
            {
                if (i != 1)
                    _data.LoadcaseData[i - 1].CopyFrom(_data.GetLoadData(1));
            }
            AfterCopyLoadCases(this, EventArgs.Empty);
        }

        private void txtSFToothRoot_Leave(object sender, EventArgs e)
        {
            // Negative entries are clamped to 0 and written back both to the box and to _data, for
            // example -1.2 becomes 0.
            double d = Math.Max((double)txtSFToothRoot.Value, 0);
            _data.Finp = txtSFToothRoot.Value = d;
        }

        private void txtSFContactStresses_Leave(object sender, EventArgs e)
        {
            double d = Math.Max((double)txtSFContactStresses.Value, 0);
            _data.Hinp = txtSFContactStresses.Value = d;
        }

        private void txtSFScuffing_Leave(object sender, EventArgs e)
        {
            double d = Math.Max((double)txtSFScuffingFree.Value, 0);
            _data.Sinp = txtSFScuffingFree.Value = d;
        }

        private void txtSFToothRootIce_Leave(object sender, EventArgs e)
        {
            double d = Math.Max((double)txtSFToothRootIce.Value, 0);
            _data.Finp_IceExtension = txtSFToothRootIce.Value = d;
        }

        private void txtSFContactStressesIce_Leave(object sender, EventArgs e)
        {
            double d = Math.Max((double)txtSFContactStressesIce.Value, 0);
            _data.Hinp_IceExtension = txtSFContactStressesIce.Value = d;
        }

        private void txtSFScuffingIce_Leave(object sender, EventArgs e)
        {
            double d = Math.Max((double)txtSFScuffingIce.Value, 0);
            _data.Sinp_IceExtension = txtSFScuffingIce.Value = d;
        }

        /// <summary>
        /// Called from HidePage to copy the control states into _data. Boundary condition and rule
        /// version are not written here; their own handlers store them. Ice values are copied only
        /// in ice mode.
        /// </summary>
        public void UpdateToData()
        {
            _data.Finp = txtSFToothRoot.Value;
            _data.Hinp = txtSFContactStresses.Value;
            _data.Sinp = txtSFScuffingFree.Value;
            _data.GearType = (GearType)cboGearType.GetSelectedValue();
            _data.CalculationType = (CalculationType)cboCalculationType.GetSelectedValue();
            _data.LoadCases = (int)cboLoadCases.SelectedItem;
            // Stores the displayed text, so the saved preset name is whatever entry the list
            // shows.
            _data.SafetyFactorType = cboSafetyFactors.Text;
            _data.CalculationStandard = (CalculationStandard)cmbStandard.GetSelectedValue();
            _data.IsIsoAndObbebexClass = chkIsObbebexClass.Checked;
            _data.UseOldRuleVersion = ckbUseOldRuleVersion.Checked;
            if (_data.CalculationType == CalculationType.GeneralWithIceClass)
            {
                _data.Sinp_IceExtension = txtSFScuffingIce.Value;
                _data.Hinp_IceExtension = txtSFContactStressesIce.Value;
                _data.Finp_IceExtension = txtSFToothRootIce.Value;
            }
        }

        /// <summary>
        /// Pushes _data into the controls with the main handlers detached and _loading set. The
        /// gear type, load case and class flag handlers stay attached and may still run, but their
        /// reset steps check _loading and are skipped.
        /// </summary>
        public void UpdateFromData(bool isDeSerializing = false)
        {
            DetachSelectedChangedEvent();
            _loading = true;

            //Update ToothRoot,Contacts,ScuffFree
            txtSFToothRoot.Value = _data.Finp;
            txtSFContactStresses.Value = _data.Hinp;
            txtSFScuffingFree.Value = _data.Sinp;

            //Update ToothRootIce,ContactsIce,ScuffIce
            txtSFToothRootIce.Value = _data.Finp_IceExtension;
            txtSFContactStressesIce.Value = _data.Hinp_IceExtension;
            txtSFScuffingIce.Value = _data.Sinp_IceExtension;

            //update gearing type, calculation type, load cases, ruleversion
            cboGearType.Select((int)_data.GearType);
            cboCalculationType.Select((int)_data.CalculationType);
            cmbStandard.Select((int)_data.CalculationStandard);
            cmbRuleVersion.Select((int)_data.ISO6336RuleVersion);
            // The check box handler is detached here, so the rule version combo's enabled state is
            // set explicitly on the next line.
            ckbUseOldRuleVersion.Checked = _data.UseOldRuleVersion;
            cmbRuleVersion.Enabled = _data.UseOldRuleVersion;

            //update check box is obbebex
            chkIsObbebexClass.Checked = _data.IsIsoAndObbebexClass;

            // Maps LoadCases n to index n-1; the still attached load case handler records the
            // count without prompting because _loading is true.
            cboLoadCases.SelectedIndex = _data.LoadCases - 1;
            // Names that already use spaces, such as "Main propulsion ice", contain neither key
            // and are left unchanged.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // Maps older stored safety factor names onto the current MELVENIX item texts.
                if (_data.SafetyFactorType.Contains("MainPropulsion"))
                {
                    _data.SafetyFactorType = "Main propulsion / dynamic positioning";
                }
                else if (_data.SafetyFactorType.Contains("Auxiliary"))
                {
                    _data.SafetyFactorType = "Auxiliary purpose";
                }
            }

            // Only deserialization rebuilds the preset list; otherwise the existing items are kept
            // and only the stored value is used.
            if (isDeSerializing)
            {
                InitialCboSafetyFactors(_data.CalculationType == CalculationType.GeneralWithIceClass);
            }
            // Selects the boundary item with the same text as the stored condition.
            cboBoundaryConditions.Text = _data.BoundaryConditionType;
            _loading = false;
            AttachSelectedChangedEvent();
        }

        #endregion

        #region TapPage Overrides
        /// <summary>
        /// Refreshes the controls from _data whenever the page is shown.
        /// </summary>
        public override void ShowPage()
        {
            UpdateFromData();
        }

        /// <summary>
        /// Stores the controls into _data when the page is left.
        /// </summary>
        public override void HidePage()
        {
            UpdateToData();
        }

        #endregion

        private void cmbStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored before the layout and resets, all of which branch on the standard.
            _data.CalculationStandard = (CalculationStandard)(cmbStandard.GetSelectedValue());
            UpdateUI();
            ResetSafetyFactorCombbox();
            ResetGeneratedMethod();
            ResetQualityClass();
        }

        private void cmbRuleVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo value is passed on as an int and cast back to the edition enum.
            ChangeRuleVersion(cmbRuleVersion.GetSelectedValue());
        }

        private void ckbUseOldRuleVersion_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking disables the combo and resets it to index 0, which is Edition2019. That
            // selection runs cmbRuleVersion's handler and stores Edition2019 in _data.
            _data.UseOldRuleVersion = ckbUseOldRuleVersion.Checked;
            EnableRuleVersionComboBox(ckbUseOldRuleVersion.Checked);
        }

        /// <summary>
        /// Outside loading, rebuilds the preset list for the current mode and, unless "Custom" is
        /// chosen, selects index 1, the first preset. The stored name is then aligned with that
        /// preset, and for ISO ship presets the boundary condition goes to index 0.
        /// </summary>
        void ResetSafetyFactorCombbox()
        {
            if (!_loading)
            {
                if (_data.CalculationType == CalculationType.GeneralWithIceClass)
                {
                    InitialCboSafetyFactors(true);
                    if (_data.SafetyFactorType != "Custom")
                    {
                        // With handlers attached, this selection also runs
                        // cboSafetyFactors_SelectedIndexChanged, which stores the item text; the
                        // assignments below set the name explicitly.
                        cboSafetyFactors.SelectedIndex = 1;
                        if (_data.CalculationStandard == CalculationStandard.Obbebex)
                        {
                            _data.SafetyFactorType = "Main propulsion ice";
                        }
                        else
                        {
                            if (!_data.IsIsoAndObbebexClass &&
                                (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid))
                            {
                                _data.SafetyFactorType = "ISO10300";
                            }
                            else
                            {
                                _data.SafetyFactorType = "Ship propulsion / generator drive / DP";
                                // Always resets to "Module mn < 16", regardless of the current
                                // module.
                                cboBoundaryConditions.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    InitialCboSafetyFactors(false);
                    if (_data.SafetyFactorType != "Custom")
                    {
                        // For this standard in non-ice mode, index 1 is "Main propulsion / dynamic
                        // positioning"; only the ice preset name is rewritten here.
                        cboSafetyFactors.SelectedIndex = 1;
                        if (_data.CalculationStandard == CalculationStandard.Obbebex)
                        {
                            if (_data.SafetyFactorType == "Main propulsion ice")
                            {
                                _data.SafetyFactorType = "Main propulsion / dynamic positioning";
                            }
                        }
                        else
                        {
                            if (!_data.IsIsoAndObbebexClass &&
                                (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid))
                            {
                                _data.SafetyFactorType = "ISO10300";
                            }
                            else
                            {
                                _data.SafetyFactorType = "Ship propulsion / generator drive / DP";
                                cboBoundaryConditions.SelectedIndex = 0;
                            }
                        }
                    }
                }
            }
        }
        //Tool generated method
        void ResetGeneratedMethod()
        {
            // Skipped while loading. Only internal cylindrical gears under ISO edition 2019 or
            // later are forced to the shaper cutter method; other combinations keep their method.
            if (!_loading)
            {
                if (_data.GearType == GearType.CylindricalInternal)
                {
                    if (_data.CalculationStandard == CalculationStandard.Iso && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                    {
                        _data.WGeneratedMethod = ToolGeneratedMethod.GeneratedWithShapperCutter;
                    }
                }
            }
        }
        //Quality class
        void ResetQualityClass()
        {
            // Applies even during loading. For cylindrical gears under ISO edition 2019 or later,
            // both quality classes are capped at 11, so 12 becomes 11 while 8 stays 8.
            if (_data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalInternal || _data.GearType == GearType.CylindricalDouble)
            {
                if (_data.CalculationStandard == CalculationStandard.Iso && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    _data.PQualityClass = Math.Min(11, _data.PQualityClass);
                    _data.WQualityClass = Math.Min(11, _data.WQualityClass);
                }
            }
        }
        //ISO6336 Rule Version
        void ChangeRuleVersion(int ruleVersion)
        {
            // Stores the chosen edition; the generated method and quality class resets compare
            // against it.
            _data.ISO6336RuleVersion = (ISO6336RuleVersion)ruleVersion;
        }

        /// <summary>
        /// When disabled, the combo also returns to index 0, Edition2019, the first entry added in
        /// the constructor.
        /// </summary>
        void EnableRuleVersionComboBox(bool enable)
        {
            if (enable)
                cmbRuleVersion.Enabled = true;
            else
            {
                cmbRuleVersion.Enabled = false;
                cmbRuleVersion.SelectedIndex = 0;
            }
        }
    }
}
