/*
 * Provides a tab page for per-pinion and per-wheel geometry inputs held in one shared Data object:
 * tip and root relief, quality class, pitch and profile deviations, flank and fillet roughness and
 * Ra, plus an optional profile-crowning or fZCa row. ShowPage rebuilds the quality-class lists,
 * copies Data into the controls, recomputes derived deviations, lays out the rows and shows or
 * hides the standard-specific rows; HidePage copies the controls back into Data. Leave handlers
 * clamp entries as focus leaves, and the pinion handlers copy their value to the wheel while the
 * wheel box is still zero. Choosing a quality class above N/A makes ClassNote_41_2 compute pitch
 * and profile deviations and locks those boxes. A GearTypeChanged subscription re-runs the row
 * layout when the gear type changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.GearRating.Win.Properties;
using GearTypeChangedHandler = GALDALOR.NMCP.GearRating.Model.Data.GearTypeChangedHandler;
namespace GALDALOR.NMCP.GearRating.Win
{
	/// <summary>
	/// Page lifecycle comes from the ShowPage and HidePage overrides: showing loads from Data and
	/// hiding stores to Data.
	/// </summary>
	public class ucGeometryRelated : TabPageBaseClass
	{
        #region Fields

        /// <summary>
        /// Model instance read and written by every handler; the same object is the binding source
        /// and raises GearTypeChanged.
        /// </summary>
        Data _data;
        const string _warningInfoTitle = "Geometry Related";
        const string _warningInfoRzFla = "Rz_fla: Special high finish requires verification of process!\r\n";
        const string _warningInfoRyFil = "Ry_fil: Special high finish requires verification of process!\r\n";
        /// <summary>
        /// Error text for a roughness entry below 1, shown before the value is clamped up to 1; the
        /// warning text above covers entries from 1 up to but not including 2.
        /// </summary>
        const string _errorInfoRzFla = "- Mean peak to valley roughness of flank must be [1, 1000]!\r\n- When the value falls within the range [1, 2], it is considered a special high finish and requires a verification process!\r\n";
        const string _errorInfoRyFil = "- Peak to valley roughness of fillet must be [1, 1000]!\r\n- When the value falls within the range [1, 2], it is considered a special high finish and requires a verification process!\r\n";
        /// <summary>
        /// Shown when an Ra entry is zero or negative, just before Ra is replaced by a default.
        /// </summary>
        const string _warningInfoRa = "Ra: Must be value other than 0!\r\n";

        #endregion
        #region Constructor

        public ucGeometryRelated(Data data)
		{
			_data = data;

			Text = "Geometry related";

			InitializeComponent();

            // These strings are stored verbatim in Data.ProfileCrowning via Text, and
            // UpdateFromData reselects by setting Text, so a stored value must match one of them
            // exactly.
            cmbProfileCrowning.Items.Clear();
            cmbProfileCrowning.Items.Add("High (e.g. industrial gears)");
            cmbProfileCrowning.Items.Add("Low (e.g. automotive gears)");

            // factor fzca
            cmbFactorFzca.Items.Clear();
            cmbFactorFzca.AddEnumString(EnumHelper.Description(FactorFzCaOptions.ModificationBasedOn3DProgram), FactorFzCaOptions.ModificationBasedOn3DProgram);
            cmbFactorFzca.AddEnumString(EnumHelper.Description(FactorFzCaOptions.ModificationAccordingToExperience), FactorFzCaOptions.ModificationAccordingToExperience);
            cmbFactorFzca.AddEnumString(EnumHelper.Description(FactorFzCaOptions.WithoutModification), FactorFzCaOptions.WithoutModification);

            // Gear-type changes only trigger a relayout of the rows, not a reload of values.
            _data.GearTypeChanged += GearTypeChanged;

			UpdateUI();

			dataBindingSource.DataSource = _data;
            // Moves the warning label from the designer's x of 419 to a scaled x of 522, keeping
            // its y.
            lbWarning.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(522), lbWarning.Location.Y);

            UpateQualityClass();
        }

        /// <summary>
        /// Item 0 is "N/A" and items 1..count are the class numbers, so SelectedIndex equals the
        /// class number and 0 means unknown. Bevel types (the three Klingelnberg/Gleason values)
        /// only change the label and keep 12 classes. For other types under ISO with Edition2019 or
        /// later, count drops to 11, giving 12 items in total. For other standards the label keeps
        /// its previous text.
        /// </summary>
        void UpateQualityClass()
        {
            int count = 12;
            if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid || _data.GearType == GearType.Gleason)
            {
                lbQualityClass.String = "Quality Class acc. to DIN 3965 teil 2 (1986)";
                if(_data.CalculationStandard == CalculationStandard.Iso)
                {
                    lbQualityClass.String = "Quality Class acc. to ISO 17485 (2006)";
                }
            }
            else
            {
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {                    
                    lbQualityClass.String = "Quality Class acc. to ISO 1328-1 1995 (E)";
                }
                else
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    if (_data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006)
                    {
                        lbQualityClass.String = "Quality Class acc. to ISO 1328-1 1995 (E)";
                    }
                    else
                    if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                    {
                        count = 11;// ISO 6336-1:2019 Appendix A.2 point 3 and 4 scope of accuracy grades 6 to 11 according to ISO 6336-1:2019
                        lbQualityClass.String = "Quality Class acc. to ISO 1328-1 2013 (E)";                     
                    }
                }
            }
            // Rebuilding clears the current selection, so callers must reselect afterwards;
            // ShowPage does this through UpdateFromData.
            cboPQualityClass.Items.Clear();
            cboWQualityClass.Items.Clear();

            cboPQualityClass.Items.Add("N/A");
            cboWQualityClass.Items.Add("N/A");

            for (int number = 1; number <= count; number++)
            {
                cboPQualityClass.Items.Add(number);
                cboWQualityClass.Items.Add(number);
            }
        }

        public void GearTypeChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Rows are stacked from y = 3 in steps of a scaled 27. For cylindrical gears the tip
		/// relief row sits at 3 + d, root at 3 + 2d and quality class at 3 + 3d. For the three
		/// bevel types the relief rows are hidden and quality class moves up to 3 + d.
		/// </summary>
		void UpdateUI()
		{
			// update position of items manually because it is easy to manage space or move items up/down
			int start = 3;
			int diff = ControlHelper.GetScaledValue(27);

			RecalculateLocations();

			// The Pinion/Wheel header row has no label control, so null is passed for the first
			// slot.
			Common.PositionObject(null, lblP, lblW, start); start += diff;
            if (_data.GearType == GearType.KlingelnbergZycloPalloid || _data.GearType == GearType.KlingelnbergPalloid || _data.GearType == GearType.Gleason)
			{
                lbTipRelief.Visible = txtPTipRelief.Visible = txtWTipRelief.Visible = false;
                lbRootRelief.Visible = txtPRootRelief.Visible = txtWRootRelief.Visible = false;
            }
			else
			{
				Common.PositionObject(lbTipRelief, txtPTipRelief, txtWTipRelief, start); start += diff;
				Common.PositionObject(lbRootRelief, txtPRootRelief, txtWRootRelief, start); start += diff;
			}

			Common.PositionObject(lbQualityClass, cboPQualityClass, cboWQualityClass, start); start += diff;

			Common.PositionObject(lbMaxBasePitchTolerance, txtPPitchTolerance, txtWPitchTolerance, start); start += diff;
			Common.PositionObject(lbMaxProfileTolerance, txtPProfileTolerance, txtWProfileTolerance, start); start += diff;

			Common.PositionObject(lbFlankPeak, txtPFlankPeak, txtWFlankPeak, start); start += diff;
			Common.PositionObject(lbFilletPeak, txtPFilletPeak, txtWFilletPeak, start); start += diff;

            Common.PositionObject(lblRa, txtRa1, txtRa2, start); start += diff; 

        }

        /// <summary>
        /// The label set includes the crowning and fZCa labels, which UpdateUI does not position;
        /// ShowPage places those itself afterwards.
        /// </summary>
        void RecalculateLocations()
        {            
            Control[] controls = [lbTipRelief, lbRootRelief, lbQualityClass, lbMaxBasePitchTolerance, lbMaxProfileTolerance,
                lbFlankPeak, lbFilletPeak, lblRa, lblProfileCrowning, lblFactorFzCa];
            Common.RecalculateLocations(controls);       
        }

        #endregion

        #region Events

        /// <summary>
        /// Stores the index as the class (0 for N/A) and recomputes or unlocks the wheel deviation
        /// boxes.
        /// </summary>
        private void cboWQualityClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			_data.WQualityClass = cboWQualityClass.SelectedIndex;
			UpdateCalculated();
		}

		private void cboPQualityClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			_data.PQualityClass = cboPQualityClass.SelectedIndex;
			UpdateCalculated();
		}

        private void cmbProfileCrowning_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the display text, not the index; see the item strings added in the
            // constructor.
            _data.ProfileCrowning = cmbProfileCrowning.Text;
        }

        #endregion

        /// <summary>
        /// Re-points the binding source at Data and reapplies the quality-class selections, which
        /// have no data binding.
        /// </summary>
        public void RefreshBinding()
		{
			dataBindingSource.DataSource = _data;
			cboPQualityClass.SelectedIndex = _data.PQualityClass;
			cboWQualityClass.SelectedIndex = _data.WQualityClass;
		}

		/// <summary>
		/// With a positive module, relief is clamped to [0, 20 × Module]. For example, Module 3
		/// gives a maximum of 60: an entry of 75 is stored as 60 and -5 is stored as 0. With a zero
		/// or negative module the entry is stored as typed. Only Data gets the clamped value; the
		/// box keeps the typed text.
		/// </summary>
		private void txtPTipRelief_Leave(object sender, EventArgs e)
		{
			if (_data.Module > 0)
			{
                _data.PTipRelief = Math.Max(Math.Min(txtPTipRelief.Value, 20 * _data.Module), 0);
            }
            else
            {
                _data.PTipRelief = txtPTipRelief.Value;
            }

            // A wheel value of zero counts as not yet entered, so it takes the pinion value in
            // both the box and Data. Entering the pinion value first therefore fills the wheel as
            // well.
            if (txtWTipRelief.Value == 0)
            {
                _data.WTipRelief = txtWTipRelief.Value = _data.PTipRelief;
            }
        }

        private void txtWTipRelief_Leave(object sender, EventArgs e)
        {
            if (_data.Module > 0)
            {
                _data.WTipRelief = Math.Max(Math.Min(txtWTipRelief.Value, 20 * _data.Module), 0);
            }
            else
            {
                _data.WTipRelief = txtWTipRelief.Value;
            }
        }

        /// <summary>
        /// Same clamp and wheel-default rule as tip relief, applied to root relief.
        /// </summary>
        private void txtPRootRelief_Leave(object sender, EventArgs e)
		{
			if (_data.Module > 0)
			{
                _data.PRootRelief = Math.Max(Math.Min(txtPRootRelief.Value, _data.Module * 20), 0);
            }
            else
            {
                _data.PRootRelief = txtPRootRelief.Value;
            }

            if (txtWRootRelief.Value == 0)
            {
                _data.WRootRelief = txtWRootRelief.Value = _data.PRootRelief;
            }
        }

        private void txtWRootRelief_Leave(object sender, EventArgs e)
        {
            if (_data.Module > 0)
            {
                _data.WRootRelief = Math.Max(Math.Min(txtWRootRelief.Value, _data.Module * 20), 0);
            }
            else
            {
                _data.WRootRelief = txtWRootRelief.Value;
            }
        }

        /// <summary>
        /// The value is editable only when the pinion class is N/A (index 0); otherwise
        /// UpdateCalculated owns it and has made the box read-only. The value is clamped to [1,
        /// 100] in both box and Data: 0.5 becomes 1 and 150 becomes 100.
        /// </summary>
        private void txtPPitchTolerance_Leave(object sender, EventArgs e)
		{
            if (_data.PQualityClass == 0)  // unkown quality
            {
                _data.PSinglePitchDeviation = txtPPitchTolerance.Value = Math.Min(Math.Max(txtPPitchTolerance.Value, 1), 100); 
            }
        }

        private void txtWPitchTolerance_Leave(object sender, EventArgs e)
        {
            if (_data.WQualityClass == 0)  // unkown quality
            {
                _data.WSinglePitchDeviation = txtWPitchTolerance.Value = Math.Min(Math.Max(txtWPitchTolerance.Value, 1), 100);
            }
        }
        /// <summary>
        /// Same N/A-only clamp to [1, 100], applied to the pinion total profile deviation.
        /// </summary>
        private void txtPProfileTolerance_Leave(object sender, EventArgs e)
		{
            if (_data.PQualityClass == 0)  // unkown quality
            {
                _data.PProfileDeviation = txtPProfileTolerance.Value = Math.Min(Math.Max(txtPProfileTolerance.Value, 1), 100);
            }
        }

        private void txtWProfileTolerance_Leave(object sender, EventArgs e)
        {
            if (_data.WQualityClass == 0)  // unkown quality
            {
                _data.WProfileDeviation = txtWProfileTolerance.Value = Math.Min(Math.Max(txtWProfileTolerance.Value, 1), 100);
            }
        }
        /// <summary>
        /// Any entry below 1 gets the error text and 1 ≤ x &lt; 2 gets the special-finish warning.
        /// Either way the value is then clamped to [1, 1000]. For example, 0.4 shows the error and
        /// is stored as 1, 1.5 shows the warning and stays 1.5, and 1200 shows nothing and is
        /// stored as 1000.
        /// </summary>
        private void txtPFlankPeak_Leave(object sender, EventArgs e)
        {
            if (txtPFlankPeak.Value < 1)
            {
                MessageBox.Show(_errorInfoRzFla, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (txtPFlankPeak.Value < 2)
            {
                MessageBox.Show(_warningInfoRzFla, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            _data.PMeanPeak = txtPFlankPeak.Value = Math.Min(Math.Max(txtPFlankPeak.Value, 1), 1000);

            // The wheel Rz takes the clamped pinion value while the wheel box is still zero.
            if (txtWFlankPeak.Value == 0)
            {
                _data.WMeanPeak = txtWFlankPeak.Value = _data.PMeanPeak;
            }
        }

        private void txtWFlankPeak_Leave(object sender, EventArgs e)
        {
            if (txtWFlankPeak.Value < 1)
            {
                MessageBox.Show(_errorInfoRzFla, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (txtWFlankPeak.Value < 2)
            {
                MessageBox.Show(_warningInfoRzFla, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            _data.WMeanPeak = txtWFlankPeak.Value = Math.Min(Math.Max(txtWFlankPeak.Value, 1), 1000);
        }

        /// <summary>
        /// Same messages and [1, 1000] clamp as flank roughness, using the fillet texts.
        /// </summary>
        private void txtPFilletPeak_Leave(object sender, EventArgs e)
		{
            if (txtPFilletPeak.Value < 1)
            {
                MessageBox.Show(_errorInfoRyFil, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (txtPFilletPeak.Value < 2)
            {
                MessageBox.Show(_warningInfoRyFil, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            _data.PPeak = txtPFilletPeak.Value = Math.Min(Math.Max(txtPFilletPeak.Value, 1), 1000);

            if (txtWFilletPeak.Value == 0)
            {
                _data.WPeak = txtWFilletPeak.Value = _data.PPeak;
            }
        }

        private void txtWFilletPeak_Leave(object sender, EventArgs e)
        {
            if (txtWFilletPeak.Value < 1)
            {
                MessageBox.Show(_errorInfoRyFil, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (txtWFilletPeak.Value < 2)
            {
                MessageBox.Show(_warningInfoRyFil, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            _data.WPeak = txtWFilletPeak.Value = Math.Min(Math.Max(txtWFilletPeak.Value, 1), 1000);
        }

        /// <summary>
        /// A positive entry is not written here; it reaches Data through UpdateToData when the page
        /// hides. A zero or negative entry defaults to pinion flank Rz / 6, so PMeanPeak 3 gives
        /// Ra1 = 0.5.
        /// </summary>
        private void txtRa1_Leave(object sender, EventArgs e)
        {
            if (txtRa1.Value <= 0)
            {
                MessageBox.Show(_warningInfoRa, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtRa1.Value = _data.Ra1 = _data.PMeanPeak / 6;                
            }
        }

        private void txtRa2_Leave(object sender, EventArgs e)
        {
            if (txtRa2.Value <= 0)
            {
                MessageBox.Show(_warningInfoRa, _warningInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The wheel default uses the wheel flank Rz: WMeanPeak 6 gives Ra2 = 1.
                txtRa2.Value = _data.Ra2 = _data.WMeanPeak / 6;
            }
        }
        #region UpdateFromData

        /// <summary>
        /// Copies every stored value into its control, then applies the same Ra fallback as the
        /// Leave handlers. A stored Ra of zero or less is therefore replaced in Data as well as on
        /// screen.
        /// </summary>
        public void UpdateFromData()
		{
			txtPTipRelief.Value = _data.PTipRelief;
			txtWTipRelief.Value = _data.WTipRelief;
			txtPRootRelief.Value = _data.PRootRelief;
			txtWRootRelief.Value = _data.WRootRelief;
			cboPQualityClass.SelectedIndex = _data.PQualityClass;
			cboWQualityClass.SelectedIndex = _data.WQualityClass;
            cmbProfileCrowning.Text = _data.ProfileCrowning;
            txtPPitchTolerance.Value = _data.PSinglePitchDeviation;
			txtWPitchTolerance.Value = _data.WSinglePitchDeviation;
			txtPProfileTolerance.Value = _data.PProfileDeviation;
			txtWProfileTolerance.Value = _data.WProfileDeviation;
			txtPFlankPeak.Value = _data.PMeanPeak;
			txtWFlankPeak.Value = _data.WMeanPeak;
			txtPFilletPeak.Value = _data.PPeak;
			txtWFilletPeak.Value = _data.WPeak;
            txtRa1.Value = _data.Ra1;
            txtRa2.Value = _data.Ra2;

            if(_data.Ra1 <= 0)
            {
                txtRa1.Value = _data.Ra1 = _data.PMeanPeak / 6;
            }

            if(_data.Ra2 <= 0)
            {
                txtRa2.Value = _data.Ra2 = _data.WMeanPeak / 6;
            }

            cmbFactorFzca.Select((int)_data.FactorFzCa);
        }

		#endregion

		#region UpdateToData

		/// <summary>
		/// Reverse of UpdateFromData, called from HidePage. It writes each box's current Value as
		/// it stands, and quality classes as combo indices.
		/// </summary>
		public void UpdateToData()
		{
			_data.PTipRelief = txtPTipRelief.Value;
			_data.WTipRelief = txtWTipRelief.Value;
			_data.PRootRelief = txtPRootRelief.Value;
			_data.WRootRelief = txtWRootRelief.Value;
			_data.PQualityClass = cboPQualityClass.SelectedIndex;
			_data.WQualityClass = cboWQualityClass.SelectedIndex;
            _data.ProfileCrowning = cmbProfileCrowning.Text;
            _data.PSinglePitchDeviation = txtPPitchTolerance.Value;
			_data.WSinglePitchDeviation = txtWPitchTolerance.Value;
			_data.PProfileDeviation = txtPProfileTolerance.Value;
			_data.WProfileDeviation = txtWProfileTolerance.Value;
			_data.PMeanPeak = txtPFlankPeak.Value;
			_data.WMeanPeak = txtWFlankPeak.Value;
			_data.PPeak = txtPFilletPeak.Value;
			_data.WPeak = txtWFilletPeak.Value;
            _data.Ra1 = txtRa1.Value;
            _data.Ra2 = txtRa2.Value;

            _data.FactorFzCa = (FactorFzCaOptions)cmbFactorFzca.GetSelectedValue();
        }

		#endregion

		#region UpdateCalculated

		/// <summary>
		/// Builds one ClassNote_41_2 from the current Data and handles pinion and wheel
		/// independently. With a class index above 0, f_pt and F_alfa are computed into both box
		/// and Data and the boxes become read-only. With index 0 (N/A), values are left as they are
		/// and the boxes become editable.
		/// </summary>
		public void UpdateCalculated()
		{
			ClassNote_41_2 o = new ClassNote_41_2(_data);

			bool bChanged = cboPQualityClass.SelectedIndex > 0;
			if (bChanged)
			{
				txtPPitchTolerance.Value = _data.PSinglePitchDeviation = o.GetSinglePitchDev_f_pt(DrivingMember.Pinion);
				txtPProfileTolerance.Value = _data.PProfileDeviation = o.F_alfa_TotProfDev(DrivingMember.Pinion);
			}
			txtPPitchTolerance.ReadOnly = txtPProfileTolerance.ReadOnly = bChanged;


			bChanged = cboWQualityClass.SelectedIndex > 0;
			if (bChanged)
			{
				txtWPitchTolerance.Value = _data.WSinglePitchDeviation = o.GetSinglePitchDev_f_pt(DrivingMember.Wheel);
				txtWProfileTolerance.Value = _data.WProfileDeviation = o.F_alfa_TotProfDev(DrivingMember.Wheel);
			}
			txtWPitchTolerance.ReadOnly = txtWProfileTolerance.ReadOnly = bChanged;

        }

		#endregion

        /// <summary>
        /// Quality lists are rebuilt before UpdateFromData so the stored class index selects into
        /// the new list. UpdateCalculated runs next because it reads those selections. UpdateUI
        /// then fixes the Ra row's Y, which the optional rows below are offset from.
        /// </summary>
        public override void ShowPage()
		{            
            UpateQualityClass();
            UpdateFromData();
			UpdateCalculated();
            RecalculateLocations();
            UpdateUI();            
            // The "complete the geometry input" label shows whenever DataUtility.AllGeometryParams
            // reports that parameters are incomplete.
            lbWarning.Visible = !DataUtility.AllGeometryParams(_data);

            // The crowning row applies to ISO with non-cylindrical gears and the fZCa row to ISO
            // with cylindrical gears. Because of the IsCylGear test both can take the same slot,
            // one scaled 27 below Ra, without overlapping.
            if (_data.CalculationStandard == CalculationStandard.Iso && !DataUtility.IsCylGear(_data.GearType))
            {
                lblProfileCrowning.Visible = cmbProfileCrowning.Visible = picISO10300Table3.Visible = true;

                int start = lblRa.Location.Y + ControlHelper.GetScaledValue(27);

                Common.PositionObject(lblProfileCrowning, cmbProfileCrowning, null, start);             
            }
            else
            {
                lblProfileCrowning.Visible = cmbProfileCrowning.Visible = picISO10300Table3.Visible = false;
            }

            // The fZCa row also requires an ISO 6336 version later than Edition2006.
            if (_data.CalculationStandard == CalculationStandard.Iso && DataUtility.IsCylGear(_data.GearType) && _data.ISO6336RuleVersion > ISO6336RuleVersion.Edition2006)
            {
                lblFactorFzCa.Visible = cmbFactorFzca.Visible = picFactorFzca.Visible = true;

                int start = lblRa.Location.Y + ControlHelper.GetScaledValue(27);

                Common.PositionObject(lblFactorFzCa, cmbFactorFzca, null, start);
            }
            else
            {
                lblFactorFzCa.Visible = cmbFactorFzca.Visible = picFactorFzca.Visible = false;
            }
        }

		/// <summary>
		/// Persists the page's inputs into Data whenever the page is left.
		/// </summary>
		public override void HidePage()
		{
			UpdateToData();
		}


        #region Region methods

        /// <summary>
        /// Stores the choice immediately; UpdateToData writes the same value again on hide.
        /// </summary>
        private void cmbFactorFzca_SelectedIndexChanged(object sender, EventArgs e)
        {
            _data.FactorFzCa = (FactorFzCaOptions)cmbFactorFzca.GetSelectedValue();
        }

        #endregion

        #region Designer

        private IContainer components;
        private NMCPLabel lbTipRelief;
        private NMCPLabel lbRootRelief;
        private NMCPLabel lbMaxProfileTolerance;
        private NMCPLabel lbMaxBasePitchTolerance;
        private NMCPLabel lbFlankPeak;
        private NMCPLabel lbFilletPeak;
        private Label lblP;
        private TextBoxNumeric txtPTipRelief;
        private Label lblW;
        private Label lbWarning;
        private TextBoxNumeric txtWTipRelief;
        private TextBoxNumeric txtWRootRelief;
        private TextBoxNumeric txtPRootRelief;
        private TextBoxNumeric txtWPitchTolerance;
        private TextBoxNumeric txtPPitchTolerance;
        private TextBoxNumeric txtWProfileTolerance;
        private TextBoxNumeric txtPProfileTolerance;
        private TextBoxNumeric txtWFlankPeak;
        private TextBoxNumeric txtPFlankPeak;
        private TextBoxNumeric txtWFilletPeak;
        private TextBoxNumeric txtPFilletPeak;
        private ComboBox cboPQualityClass;
        private ComboBox cboWQualityClass;
        private NMCPLabel lbQualityClass;
        private PictureBox picRough;
        private PictureBox picISO10300Table3;
        private BindingSource dataBindingSource;
        private GroupBox groupBox1;
        private Label lbRough1;
        private Label lbRough2;
        private NMCPLabel lblProfileCrowning;
        private ComboBox cmbProfileCrowning;
        private TextBoxNumeric txtRa1;
        private NMCPLabel lblRa;
        private TextBoxNumeric txtRa2;
        private NMCPLabel lblFactorFzCa;
        private EnumComboBox cmbFactorFzca;
        private PictureBox picFactorFzca;

        /// <summary>
        /// Disposing the container also disposes the binding source, which InitializeComponent
        /// registered with it, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every location and size passes through ControlHelper.GetScaledValue, and UpdateUI and
        /// ShowPage later overwrite most row positions. The data bindings target each box's Tag, so
        /// the shown Value is set by UpdateFromData and read back by UpdateToData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucGeometryRelated));
            this.lbTipRelief = new NMCPLabel();
            this.lbRootRelief = new NMCPLabel();
            this.lbMaxProfileTolerance = new NMCPLabel();
            this.lbMaxBasePitchTolerance = new NMCPLabel();
            this.lbFlankPeak = new NMCPLabel();
            this.lbFilletPeak = new NMCPLabel();
            this.lblP = new Label();
            this.txtPTipRelief = new TextBoxNumeric();
            this.dataBindingSource = new BindingSource(this.components);
            this.lblW = new Label();
            this.lbWarning = new Label();
            this.txtWTipRelief = new TextBoxNumeric();
            this.txtWRootRelief = new TextBoxNumeric();
            this.txtPRootRelief = new TextBoxNumeric();
            this.txtWPitchTolerance = new TextBoxNumeric();
            this.txtPPitchTolerance = new TextBoxNumeric();
            this.txtWProfileTolerance = new TextBoxNumeric();
            this.txtPProfileTolerance = new TextBoxNumeric();
            this.txtWFlankPeak = new TextBoxNumeric();
            this.txtPFlankPeak = new TextBoxNumeric();
            this.txtWFilletPeak = new TextBoxNumeric();
            this.txtPFilletPeak = new TextBoxNumeric();
            this.cboPQualityClass = new ComboBox();
            this.cboWQualityClass = new ComboBox();
            this.lbQualityClass = new NMCPLabel();
            this.picRough = new PictureBox();
            this.picISO10300Table3 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.lbRough2 = new Label();
            this.lbRough1 = new Label();
            this.lblProfileCrowning = new NMCPLabel();
            this.cmbProfileCrowning = new ComboBox();
            this.txtRa1 = new TextBoxNumeric();
            this.lblRa = new NMCPLabel();
            this.txtRa2 = new TextBoxNumeric();
            this.lblFactorFzCa = new NMCPLabel();
            this.cmbFactorFzca = new EnumComboBox();
            this.picFactorFzca = new PictureBox();
            ((ISupportInitialize)(this.dataBindingSource)).BeginInit();
            ((ISupportInitialize)(this.picRough)).BeginInit();
            ((ISupportInitialize)(this.picISO10300Table3)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.picFactorFzca)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTipRelief
            // 
            this.lbTipRelief.Adjustment = TextAdjustment.Left;
            this.lbTipRelief.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(18));
            this.lbTipRelief.Name = "lbTipRelief";
            this.lbTipRelief.ShowToolTip = false;
            this.lbTipRelief.Size = new Size(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(21));
            this.lbTipRelief.String = "Tip relief, C|3a";
            this.lbTipRelief.TabIndex = 16;
            this.lbTipRelief.TabStop = false;
            this.lbTipRelief.Tooltip = "";
            // 
            // lbRootRelief
            // 
            this.lbRootRelief.Adjustment = TextAdjustment.Left;
            this.lbRootRelief.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(45));
            this.lbRootRelief.Name = "lbRootRelief";
            this.lbRootRelief.ShowToolTip = false;
            this.lbRootRelief.Size = new Size(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(21));
            this.lbRootRelief.String = "Root relief, C|3f";
            this.lbRootRelief.TabIndex = 17;
            this.lbRootRelief.TabStop = false;
            this.lbRootRelief.Tooltip = "";
            // 
            // lbMaxProfileTolerance
            // 
            this.lbMaxProfileTolerance.Adjustment = TextAdjustment.Left;
            this.lbMaxProfileTolerance.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(126));
            this.lbMaxProfileTolerance.Name = "lbMaxProfileTolerance";
            this.lbMaxProfileTolerance.ShowToolTip = false;
            this.lbMaxProfileTolerance.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lbMaxProfileTolerance.String = "Total profile deviation, f|4a";
            this.lbMaxProfileTolerance.TabIndex = 20;
            this.lbMaxProfileTolerance.TabStop = false;
            this.lbMaxProfileTolerance.Tooltip = "";
            // 
            // lbMaxBasePitchTolerance
            // 
            this.lbMaxBasePitchTolerance.Adjustment = TextAdjustment.Left;
            this.lbMaxBasePitchTolerance.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(99));
            this.lbMaxBasePitchTolerance.Name = "lbMaxBasePitchTolerance";
            this.lbMaxBasePitchTolerance.ShowToolTip = false;
            this.lbMaxBasePitchTolerance.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lbMaxBasePitchTolerance.String = "Single pitch deviation, f|3pt";
            this.lbMaxBasePitchTolerance.TabIndex = 19;
            this.lbMaxBasePitchTolerance.TabStop = false;
            this.lbMaxBasePitchTolerance.Tooltip = "";
            // 
            // lbFlankPeak
            // 
            this.lbFlankPeak.Adjustment = TextAdjustment.Left;
            this.lbFlankPeak.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(153));
            this.lbFlankPeak.Name = "lbFlankPeak";
            this.lbFlankPeak.ShowToolTip = false;
            this.lbFlankPeak.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lbFlankPeak.String = "Mean peak to valley roughness of flank, Rz|3fla";
            this.lbFlankPeak.TabIndex = 21;
            this.lbFlankPeak.TabStop = false;
            this.lbFlankPeak.Tooltip = "";
            // 
            // lbFilletPeak
            // 
            this.lbFilletPeak.Adjustment = TextAdjustment.Left;
            this.lbFilletPeak.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(180));
            this.lbFilletPeak.Name = "lbFilletPeak";
            this.lbFilletPeak.ShowToolTip = false;
            this.lbFilletPeak.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lbFilletPeak.String = "Peak to valley roughness of fillet, Ry|3fil";
            this.lbFilletPeak.TabIndex = 22;
            this.lbFilletPeak.TabStop = false;
            this.lbFilletPeak.Tooltip = "";
            // 
            // lblP
            // 
            this.lblP.AutoSize = true;
            this.lblP.Location = new Point(ControlHelper.GetScaledValue(434), ControlHelper.GetScaledValue(0));
            this.lblP.Name = "lblP";
            this.lblP.Size = new Size(ControlHelper.GetScaledValue(47), ControlHelper.GetScaledValue(17));
            this.lblP.TabIndex = 14;
            this.lblP.Text = "Pinion";
            // 
            // txtPTipRelief
            // 
            this.txtPTipRelief.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PTipRelief", true));
            this.txtPTipRelief.Decimals = 2;
            this.txtPTipRelief.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPTipRelief.Font = new Font("Verdana", 8.25F);
            this.txtPTipRelief.ForceNumeric = true;
            this.txtPTipRelief.ForeColor = Color.Black;
            this.txtPTipRelief.FormatType = "";
            this.txtPTipRelief.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(18));
            this.txtPTipRelief.LockNumericInput = false;
            this.txtPTipRelief.Maximum = 0D;
            this.txtPTipRelief.Minimum = 0D;
            this.txtPTipRelief.Name = "txtPTipRelief";
            this.txtPTipRelief.Physical = "";
            this.txtPTipRelief.RangeCheck = false;
            this.txtPTipRelief.RangeCheckWarningText = null;
            this.txtPTipRelief.ReadOnly = false;
            this.txtPTipRelief.ScientificFormat = false;
            this.txtPTipRelief.ShowToolTip = false;
            this.txtPTipRelief.ShowUnit = true;
            this.txtPTipRelief.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPTipRelief.StorageUnit = "";
            this.txtPTipRelief.TabIndex = 0;
            this.txtPTipRelief.Unit = "";
            this.txtPTipRelief.UnitAlignment = UnitAlignment.Right;
            this.txtPTipRelief.UnitOffset = 17;
            this.txtPTipRelief.Value = 0D;
            this.txtPTipRelief.ValueDouble = 0D;
            this.txtPTipRelief.Leave += new EventHandler(this.txtPTipRelief_Leave);
            // 
            // dataBindingSource
            // 
            this.dataBindingSource.DataSource = typeof(Data);
            // 
            // lblW
            // 
            this.lblW.AutoSize = true;
            this.lblW.Location = new Point(ControlHelper.GetScaledValue(582), ControlHelper.GetScaledValue(0));
            this.lblW.Name = "lblW";
            this.lblW.Size = new Size(ControlHelper.GetScaledValue(48), ControlHelper.GetScaledValue(17));
            this.lblW.TabIndex = 15;
            this.lblW.Text = "Wheel";
            // 
            // lbWarning
            // 
            this.lbWarning.AutoSize = true;
            this.lbWarning.Location = new Point(ControlHelper.GetScaledValue(419), ControlHelper.GetScaledValue(246));
            this.lbWarning.Name = "lbWarning";
            this.lbWarning.Size = new Size(ControlHelper.GetScaledValue(237), ControlHelper.GetScaledValue(17));
            this.lbWarning.TabIndex = 23;
            this.lbWarning.Text = "Please complete the geometry input!";
            this.lbWarning.Visible = false;
            // 
            // txtWTipRelief
            // 
            this.txtWTipRelief.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WTipRelief", true));
            this.txtWTipRelief.Decimals = 2;
            this.txtWTipRelief.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWTipRelief.Font = new Font("Verdana", 8.25F);
            this.txtWTipRelief.ForceNumeric = true;
            this.txtWTipRelief.ForeColor = Color.Black;
            this.txtWTipRelief.FormatType = "";
            this.txtWTipRelief.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(18));
            this.txtWTipRelief.LockNumericInput = false;
            this.txtWTipRelief.Maximum = 0D;
            this.txtWTipRelief.Minimum = 0D;
            this.txtWTipRelief.Name = "txtWTipRelief";
            this.txtWTipRelief.Physical = "Length";
            this.txtWTipRelief.RangeCheck = false;
            this.txtWTipRelief.RangeCheckWarningText = null;
            this.txtWTipRelief.ReadOnly = false;
            this.txtWTipRelief.ScientificFormat = false;
            this.txtWTipRelief.ShowToolTip = false;
            this.txtWTipRelief.ShowUnit = true;
            this.txtWTipRelief.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWTipRelief.StorageUnit = "um";
            this.txtWTipRelief.TabIndex = 1;
            this.txtWTipRelief.Unit = "um";
            this.txtWTipRelief.UnitAlignment = UnitAlignment.Right;
            this.txtWTipRelief.UnitOffset = 17;
            this.txtWTipRelief.Value = 0D;
            this.txtWTipRelief.ValueDouble = 0D;
            this.txtWTipRelief.Leave += new EventHandler(this.txtWTipRelief_Leave);
            // 
            // txtWRootRelief
            // 
            this.txtWRootRelief.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WRootRelief", true));
            this.txtWRootRelief.Decimals = 2;
            this.txtWRootRelief.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWRootRelief.Font = new Font("Verdana", 8.25F);
            this.txtWRootRelief.ForceNumeric = true;
            this.txtWRootRelief.ForeColor = Color.Black;
            this.txtWRootRelief.FormatType = "";
            this.txtWRootRelief.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(45));
            this.txtWRootRelief.LockNumericInput = false;
            this.txtWRootRelief.Maximum = 0D;
            this.txtWRootRelief.Minimum = 0D;
            this.txtWRootRelief.Name = "txtWRootRelief";
            this.txtWRootRelief.Physical = "Length";
            this.txtWRootRelief.RangeCheck = false;
            this.txtWRootRelief.RangeCheckWarningText = null;
            this.txtWRootRelief.ReadOnly = false;
            this.txtWRootRelief.ScientificFormat = false;
            this.txtWRootRelief.ShowToolTip = false;
            this.txtWRootRelief.ShowUnit = true;
            this.txtWRootRelief.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWRootRelief.StorageUnit = "um";
            this.txtWRootRelief.TabIndex = 3;
            this.txtWRootRelief.Unit = "um";
            this.txtWRootRelief.UnitAlignment = UnitAlignment.Right;
            this.txtWRootRelief.UnitOffset = 17;
            this.txtWRootRelief.Value = 0D;
            this.txtWRootRelief.ValueDouble = 0D;
            this.txtWRootRelief.Leave += new EventHandler(this.txtWRootRelief_Leave);
            // 
            // txtPRootRelief
            // 
            this.txtPRootRelief.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PRootRelief", true));
            this.txtPRootRelief.Decimals = 2;
            this.txtPRootRelief.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPRootRelief.Font = new Font("Verdana", 8.25F);
            this.txtPRootRelief.ForceNumeric = true;
            this.txtPRootRelief.ForeColor = Color.Black;
            this.txtPRootRelief.FormatType = "";
            this.txtPRootRelief.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(45));
            this.txtPRootRelief.LockNumericInput = false;
            this.txtPRootRelief.Maximum = 0D;
            this.txtPRootRelief.Minimum = 0D;
            this.txtPRootRelief.Name = "txtPRootRelief";
            this.txtPRootRelief.Physical = "";
            this.txtPRootRelief.RangeCheck = false;
            this.txtPRootRelief.RangeCheckWarningText = null;
            this.txtPRootRelief.ReadOnly = false;
            this.txtPRootRelief.ScientificFormat = false;
            this.txtPRootRelief.ShowToolTip = false;
            this.txtPRootRelief.ShowUnit = true;
            this.txtPRootRelief.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPRootRelief.StorageUnit = "";
            this.txtPRootRelief.TabIndex = 2;
            this.txtPRootRelief.Unit = "";
            this.txtPRootRelief.UnitAlignment = UnitAlignment.Right;
            this.txtPRootRelief.UnitOffset = 17;
            this.txtPRootRelief.Value = 0D;
            this.txtPRootRelief.ValueDouble = 0D;
            this.txtPRootRelief.Leave += new EventHandler(this.txtPRootRelief_Leave);
            // 
            // txtWPitchTolerance
            // 
            this.txtWPitchTolerance.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WSinglePitchDeviation", true));
            this.txtWPitchTolerance.Decimals = 2;
            this.txtWPitchTolerance.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWPitchTolerance.Font = new Font("Verdana", 8.25F);
            this.txtWPitchTolerance.ForceNumeric = true;
            this.txtWPitchTolerance.ForeColor = Color.Black;
            this.txtWPitchTolerance.FormatType = "";
            this.txtWPitchTolerance.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(99));
            this.txtWPitchTolerance.LockNumericInput = false;
            this.txtWPitchTolerance.Maximum = 0D;
            this.txtWPitchTolerance.Minimum = 0D;
            this.txtWPitchTolerance.Name = "txtWPitchTolerance";
            this.txtWPitchTolerance.Physical = "Length";
            this.txtWPitchTolerance.RangeCheck = false;
            this.txtWPitchTolerance.RangeCheckWarningText = null;
            this.txtWPitchTolerance.ReadOnly = false;
            this.txtWPitchTolerance.ScientificFormat = false;
            this.txtWPitchTolerance.ShowToolTip = false;
            this.txtWPitchTolerance.ShowUnit = true;
            this.txtWPitchTolerance.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWPitchTolerance.StorageUnit = "um";
            this.txtWPitchTolerance.TabIndex = 7;
            this.txtWPitchTolerance.Unit = "um";
            this.txtWPitchTolerance.UnitAlignment = UnitAlignment.Right;
            this.txtWPitchTolerance.UnitOffset = 17;
            this.txtWPitchTolerance.Value = 0D;
            this.txtWPitchTolerance.ValueDouble = 0D;
            this.txtWPitchTolerance.Leave += new EventHandler(this.txtWPitchTolerance_Leave);
            // 
            // txtPPitchTolerance
            // 
            this.txtPPitchTolerance.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PSinglePitchDeviation", true));
            this.txtPPitchTolerance.Decimals = 2;
            this.txtPPitchTolerance.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPPitchTolerance.Font = new Font("Verdana", 8.25F);
            this.txtPPitchTolerance.ForceNumeric = true;
            this.txtPPitchTolerance.ForeColor = Color.Black;
            this.txtPPitchTolerance.FormatType = "";
            this.txtPPitchTolerance.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(99));
            this.txtPPitchTolerance.LockNumericInput = false;
            this.txtPPitchTolerance.Maximum = 0D;
            this.txtPPitchTolerance.Minimum = 0D;
            this.txtPPitchTolerance.Name = "txtPPitchTolerance";
            this.txtPPitchTolerance.Physical = "";
            this.txtPPitchTolerance.RangeCheck = false;
            this.txtPPitchTolerance.RangeCheckWarningText = null;
            this.txtPPitchTolerance.ReadOnly = false;
            this.txtPPitchTolerance.ScientificFormat = false;
            this.txtPPitchTolerance.ShowToolTip = false;
            this.txtPPitchTolerance.ShowUnit = true;
            this.txtPPitchTolerance.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPPitchTolerance.StorageUnit = "";
            this.txtPPitchTolerance.TabIndex = 6;
            this.txtPPitchTolerance.Unit = "";
            this.txtPPitchTolerance.UnitAlignment = UnitAlignment.Right;
            this.txtPPitchTolerance.UnitOffset = 17;
            this.txtPPitchTolerance.Value = 0D;
            this.txtPPitchTolerance.ValueDouble = 0D;
            this.txtPPitchTolerance.Leave += new EventHandler(this.txtPPitchTolerance_Leave);
            // 
            // txtWProfileTolerance
            // 
            this.txtWProfileTolerance.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WProfileDeviation", true));
            this.txtWProfileTolerance.Decimals = 2;
            this.txtWProfileTolerance.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWProfileTolerance.Font = new Font("Verdana", 8.25F);
            this.txtWProfileTolerance.ForceNumeric = true;
            this.txtWProfileTolerance.ForeColor = Color.Black;
            this.txtWProfileTolerance.FormatType = "";
            this.txtWProfileTolerance.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(126));
            this.txtWProfileTolerance.LockNumericInput = false;
            this.txtWProfileTolerance.Maximum = 0D;
            this.txtWProfileTolerance.Minimum = 0D;
            this.txtWProfileTolerance.Name = "txtWProfileTolerance";
            this.txtWProfileTolerance.Physical = "Length";
            this.txtWProfileTolerance.RangeCheck = false;
            this.txtWProfileTolerance.RangeCheckWarningText = null;
            this.txtWProfileTolerance.ReadOnly = false;
            this.txtWProfileTolerance.ScientificFormat = false;
            this.txtWProfileTolerance.ShowToolTip = false;
            this.txtWProfileTolerance.ShowUnit = true;
            this.txtWProfileTolerance.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWProfileTolerance.StorageUnit = "um";
            this.txtWProfileTolerance.TabIndex = 9;
            this.txtWProfileTolerance.Unit = "um";
            this.txtWProfileTolerance.UnitAlignment = UnitAlignment.Right;
            this.txtWProfileTolerance.UnitOffset = 17;
            this.txtWProfileTolerance.Value = 0D;
            this.txtWProfileTolerance.ValueDouble = 0D;
            this.txtWProfileTolerance.Leave += new EventHandler(this.txtWProfileTolerance_Leave);
            // 
            // txtPProfileTolerance
            // 
            this.txtPProfileTolerance.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PProfileDeviation", true));
            this.txtPProfileTolerance.Decimals = 2;
            this.txtPProfileTolerance.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPProfileTolerance.Font = new Font("Verdana", 8.25F);
            this.txtPProfileTolerance.ForceNumeric = true;
            this.txtPProfileTolerance.ForeColor = Color.Black;
            this.txtPProfileTolerance.FormatType = "";
            this.txtPProfileTolerance.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(126));
            this.txtPProfileTolerance.LockNumericInput = false;
            this.txtPProfileTolerance.Maximum = 0D;
            this.txtPProfileTolerance.Minimum = 0D;
            this.txtPProfileTolerance.Name = "txtPProfileTolerance";
            this.txtPProfileTolerance.Physical = "";
            this.txtPProfileTolerance.RangeCheck = false;
            this.txtPProfileTolerance.RangeCheckWarningText = null;
            this.txtPProfileTolerance.ReadOnly = false;
            this.txtPProfileTolerance.ScientificFormat = false;
            this.txtPProfileTolerance.ShowToolTip = false;
            this.txtPProfileTolerance.ShowUnit = true;
            this.txtPProfileTolerance.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPProfileTolerance.StorageUnit = "";
            this.txtPProfileTolerance.TabIndex = 8;
            this.txtPProfileTolerance.Unit = "";
            this.txtPProfileTolerance.UnitAlignment = UnitAlignment.Right;
            this.txtPProfileTolerance.UnitOffset = 17;
            this.txtPProfileTolerance.Value = 0D;
            this.txtPProfileTolerance.ValueDouble = 0D;
            this.txtPProfileTolerance.Leave += new EventHandler(this.txtPProfileTolerance_Leave);
            // 
            // txtWFlankPeak
            // 
            this.txtWFlankPeak.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WMeanPeak", true));
            this.txtWFlankPeak.Decimals = 2;
            this.txtWFlankPeak.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWFlankPeak.Font = new Font("Verdana", 8.25F);
            this.txtWFlankPeak.ForceNumeric = true;
            this.txtWFlankPeak.ForeColor = Color.Black;
            this.txtWFlankPeak.FormatType = "";
            this.txtWFlankPeak.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(153));
            this.txtWFlankPeak.LockNumericInput = false;
            this.txtWFlankPeak.Maximum = 0D;
            this.txtWFlankPeak.Minimum = 0D;
            this.txtWFlankPeak.Name = "txtWFlankPeak";
            this.txtWFlankPeak.Physical = "Length";
            this.txtWFlankPeak.RangeCheck = false;
            this.txtWFlankPeak.RangeCheckWarningText = null;
            this.txtWFlankPeak.ReadOnly = false;
            this.txtWFlankPeak.ScientificFormat = false;
            this.txtWFlankPeak.ShowToolTip = false;
            this.txtWFlankPeak.ShowUnit = true;
            this.txtWFlankPeak.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWFlankPeak.StorageUnit = "um";
            this.txtWFlankPeak.TabIndex = 11;
            this.txtWFlankPeak.Unit = "um";
            this.txtWFlankPeak.UnitAlignment = UnitAlignment.Right;
            this.txtWFlankPeak.UnitOffset = 17;
            this.txtWFlankPeak.Value = 0D;
            this.txtWFlankPeak.ValueDouble = 0D;
            this.txtWFlankPeak.Leave += new EventHandler(this.txtWFlankPeak_Leave);
            // 
            // txtPFlankPeak
            // 
            this.txtPFlankPeak.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PMeanPeak", true));
            this.txtPFlankPeak.Decimals = 2;
            this.txtPFlankPeak.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPFlankPeak.Font = new Font("Verdana", 8.25F);
            this.txtPFlankPeak.ForceNumeric = true;
            this.txtPFlankPeak.ForeColor = Color.Black;
            this.txtPFlankPeak.FormatType = "";
            this.txtPFlankPeak.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(153));
            this.txtPFlankPeak.LockNumericInput = false;
            this.txtPFlankPeak.Maximum = 0D;
            this.txtPFlankPeak.Minimum = 0D;
            this.txtPFlankPeak.Name = "txtPFlankPeak";
            this.txtPFlankPeak.Physical = "";
            this.txtPFlankPeak.RangeCheck = false;
            this.txtPFlankPeak.RangeCheckWarningText = null;
            this.txtPFlankPeak.ReadOnly = false;
            this.txtPFlankPeak.ScientificFormat = false;
            this.txtPFlankPeak.ShowToolTip = false;
            this.txtPFlankPeak.ShowUnit = true;
            this.txtPFlankPeak.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPFlankPeak.StorageUnit = "";
            this.txtPFlankPeak.TabIndex = 10;
            this.txtPFlankPeak.Unit = "";
            this.txtPFlankPeak.UnitAlignment = UnitAlignment.Right;
            this.txtPFlankPeak.UnitOffset = 17;
            this.txtPFlankPeak.Value = 0D;
            this.txtPFlankPeak.ValueDouble = 0D;
            this.txtPFlankPeak.Leave += new EventHandler(this.txtPFlankPeak_Leave);
            // 
            // txtWFilletPeak
            // 
            this.txtWFilletPeak.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "WPeak", true));
            this.txtWFilletPeak.Decimals = 2;
            this.txtWFilletPeak.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtWFilletPeak.Font = new Font("Verdana", 8.25F);
            this.txtWFilletPeak.ForceNumeric = true;
            this.txtWFilletPeak.ForeColor = Color.Black;
            this.txtWFilletPeak.FormatType = "";
            this.txtWFilletPeak.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(180));
            this.txtWFilletPeak.LockNumericInput = false;
            this.txtWFilletPeak.Maximum = 0D;
            this.txtWFilletPeak.Minimum = 0D;
            this.txtWFilletPeak.Name = "txtWFilletPeak";
            this.txtWFilletPeak.Physical = "Length";
            this.txtWFilletPeak.RangeCheck = false;
            this.txtWFilletPeak.RangeCheckWarningText = null;
            this.txtWFilletPeak.ReadOnly = false;
            this.txtWFilletPeak.ScientificFormat = false;
            this.txtWFilletPeak.ShowToolTip = false;
            this.txtWFilletPeak.ShowUnit = true;
            this.txtWFilletPeak.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtWFilletPeak.StorageUnit = "um";
            this.txtWFilletPeak.TabIndex = 13;
            this.txtWFilletPeak.Unit = "um";
            this.txtWFilletPeak.UnitAlignment = UnitAlignment.Right;
            this.txtWFilletPeak.UnitOffset = 17;
            this.txtWFilletPeak.Value = 0D;
            this.txtWFilletPeak.ValueDouble = 0D;
            this.txtWFilletPeak.Leave += new EventHandler(this.txtWFilletPeak_Leave);
            // 
            // txtPFilletPeak
            // 
            this.txtPFilletPeak.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "PPeak", true));
            this.txtPFilletPeak.Decimals = 2;
            this.txtPFilletPeak.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtPFilletPeak.Font = new Font("Verdana", 8.25F);
            this.txtPFilletPeak.ForceNumeric = true;
            this.txtPFilletPeak.ForeColor = Color.Black;
            this.txtPFilletPeak.FormatType = "";
            this.txtPFilletPeak.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(180));
            this.txtPFilletPeak.LockNumericInput = false;
            this.txtPFilletPeak.Maximum = 0D;
            this.txtPFilletPeak.Minimum = 0D;
            this.txtPFilletPeak.Name = "txtPFilletPeak";
            this.txtPFilletPeak.Physical = "";
            this.txtPFilletPeak.RangeCheck = false;
            this.txtPFilletPeak.RangeCheckWarningText = null;
            this.txtPFilletPeak.ReadOnly = false;
            this.txtPFilletPeak.ScientificFormat = false;
            this.txtPFilletPeak.ShowToolTip = false;
            this.txtPFilletPeak.ShowUnit = true;
            this.txtPFilletPeak.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtPFilletPeak.StorageUnit = "";
            this.txtPFilletPeak.TabIndex = 12;
            this.txtPFilletPeak.Unit = "";
            this.txtPFilletPeak.UnitAlignment = UnitAlignment.Right;
            this.txtPFilletPeak.UnitOffset = 17;
            this.txtPFilletPeak.Value = 0D;
            this.txtPFilletPeak.ValueDouble = 0D;
            this.txtPFilletPeak.Leave += new EventHandler(this.txtPFilletPeak_Leave);
            // 
            // cboPQualityClass
            // 
            this.cboPQualityClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPQualityClass.FormattingEnabled = true;
            this.cboPQualityClass.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(72));
            this.cboPQualityClass.Name = "cboPQualityClass";
            this.cboPQualityClass.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.cboPQualityClass.TabIndex = 4;
            this.cboPQualityClass.SelectedIndexChanged += new EventHandler(this.cboPQualityClass_SelectedIndexChanged);
            // 
            // cboWQualityClass
            // 
            this.cboWQualityClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboWQualityClass.FormattingEnabled = true;
            this.cboWQualityClass.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(72));
            this.cboWQualityClass.Name = "cboWQualityClass";
            this.cboWQualityClass.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.cboWQualityClass.TabIndex = 5;
            this.cboWQualityClass.SelectedIndexChanged += new EventHandler(this.cboWQualityClass_SelectedIndexChanged);
            // 
            // lbQualityClass
            // 
            this.lbQualityClass.Adjustment = TextAdjustment.Left;
            this.lbQualityClass.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(72));
            this.lbQualityClass.Name = "lbQualityClass";
            this.lbQualityClass.ShowToolTip = false;
            this.lbQualityClass.Size = new Size(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(21));
            this.lbQualityClass.String = "Quality class acc. to ISO 1328-1 1995 (E)";
            this.lbQualityClass.TabIndex = 18;
            this.lbQualityClass.TabStop = false;
            this.lbQualityClass.Tooltip = "";
            // 
            // picRough
            // 
            this.picRough.Image = Resources.Rough;
            this.picRough.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(271));
            this.picRough.Name = "picRough";
            this.picRough.Size = new Size(ControlHelper.GetScaledValue(512), ControlHelper.GetScaledValue(182));
            this.picRough.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picRough.TabIndex = 26;
            this.picRough.TabStop = false;
            // 
            // picISO10300Table3
            // 
            this.picISO10300Table3.BackgroundImageLayout = ImageLayout.Stretch;
            this.picISO10300Table3.Image = Resources.ISO10300_2_2014_Table_3;
            this.picISO10300Table3.Location = new Point(this.picRough.Size.Width + 16, ControlHelper.GetScaledValue(285));
            this.picISO10300Table3.Name = "picISO10300Table3";
            this.picISO10300Table3.Size = new Size(ControlHelper.GetScaledValue(675), ControlHelper.GetScaledValue(118));
            this.picISO10300Table3.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picISO10300Table3.TabIndex = 30;
            this.picISO10300Table3.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbRough2);
            this.groupBox1.Controls.Add(this.lbRough1);
            this.groupBox1.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(459));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(ControlHelper.GetScaledValue(512), ControlHelper.GetScaledValue(154));
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            // 
            // lbRough2
            // 
            this.lbRough2.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(90));
            this.lbRough2.Name = "lbRough2";
            this.lbRough2.Size = new Size(ControlHelper.GetScaledValue(500), ControlHelper.GetScaledValue(55));
            this.lbRough2.TabIndex = 1;
            this.lbRough2.Text = "Peak to valley roughness of fillet Ryfil, is the max. peak to valley roughness within the measured length.";
            // 
            // lbRough1
            // 
            this.lbRough1.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(16));
            this.lbRough1.Name = "lbRough1";
            this.lbRough1.Size = new Size(ControlHelper.GetScaledValue(500), ControlHelper.GetScaledValue(71));
            this.lbRough1.TabIndex = 0;
            this.lbRough1.Text = "Mean peak to valley roughness of flank after running in Rzfla, is the average of the max. peak to valley roughnesses in 5 parts of the measured length.";
            // 
            // lblProfileCrowning
            // 
            this.lblProfileCrowning.Adjustment = TextAdjustment.Left;
            this.lblProfileCrowning.Location = new Point(ControlHelper.GetScaledValue(9), ControlHelper.GetScaledValue(207));
            this.lblProfileCrowning.Name = "lblProfileCrowning";
            this.lblProfileCrowning.ShowToolTip = false;
            this.lblProfileCrowning.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lblProfileCrowning.String = "Profile crowning (ISO10300-2(2014) Table 3)";
            this.lblProfileCrowning.TabIndex = 37;
            this.lblProfileCrowning.TabStop = false;
            this.lblProfileCrowning.Tooltip = "";
            // 
            // cmbProfileCrowning
            // 
            this.cmbProfileCrowning.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbProfileCrowning.FormattingEnabled = true;
            this.cmbProfileCrowning.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(207));
            this.cmbProfileCrowning.Name = "cmbProfileCrowning";
            this.cmbProfileCrowning.Size = new Size(ControlHelper.GetScaledValue(212), ControlHelper.GetScaledValue(24));
            this.cmbProfileCrowning.TabIndex = 38;
            this.cmbProfileCrowning.SelectedIndexChanged += new EventHandler(this.cmbProfileCrowning_SelectedIndexChanged);
            // 
            // txtRa1
            // 
            this.txtRa1.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "Ra1", true));
            this.txtRa1.Decimals = 2;
            this.txtRa1.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtRa1.Font = new Font("Verdana", 8.25F);
            this.txtRa1.ForceNumeric = true;
            this.txtRa1.ForeColor = Color.Black;
            this.txtRa1.FormatType = "";
            this.txtRa1.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(234));
            this.txtRa1.LockNumericInput = false;
            this.txtRa1.Maximum = 0D;
            this.txtRa1.Minimum = 0D;
            this.txtRa1.Name = "txtRa1";
            this.txtRa1.Physical = "";
            this.txtRa1.RangeCheck = false;
            this.txtRa1.RangeCheckWarningText = null;
            this.txtRa1.ReadOnly = false;
            this.txtRa1.ScientificFormat = false;
            this.txtRa1.ShowToolTip = false;
            this.txtRa1.ShowUnit = true;
            this.txtRa1.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            this.txtRa1.StorageUnit = "";
            this.txtRa1.TabIndex = 31;
            this.txtRa1.Unit = "";
            this.txtRa1.UnitAlignment = UnitAlignment.Right;
            this.txtRa1.UnitOffset = 17;
            this.txtRa1.Value = 0D;
            this.txtRa1.ValueDouble = 0D;
            this.txtRa1.Leave += new EventHandler(this.txtRa1_Leave);
            // 
            // lblRa
            // 
            this.lblRa.Adjustment = TextAdjustment.Left;
            this.lblRa.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(234));
            this.lblRa.Name = "lblRa";
            this.lblRa.ShowToolTip = false;
            this.lblRa.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lblRa.String = "Tooth flank surface roughness, Ra";
            this.lblRa.TabIndex = 33;
            this.lblRa.TabStop = false;
            this.lblRa.Tooltip = "";
            // 
            // txtRa2
            // 
            this.txtRa2.DataBindings.Add(new Binding("Tag", this.dataBindingSource, "Ra2", true));
            this.txtRa2.Decimals = 2;
            this.txtRa2.EditWidth = ControlHelper.GetScaledValue(64);
            this.txtRa2.Font = new Font("Verdana", 8.25F);
            this.txtRa2.ForceNumeric = true;
            this.txtRa2.ForeColor = Color.Black;
            this.txtRa2.FormatType = "";
            this.txtRa2.Location = new Point(ControlHelper.GetScaledValue(570), ControlHelper.GetScaledValue(234));
            this.txtRa2.LockNumericInput = false;
            this.txtRa2.Maximum = 0D;
            this.txtRa2.Minimum = 0D;
            this.txtRa2.Name = "txtRa2";
            this.txtRa2.Physical = "Length";
            this.txtRa2.RangeCheck = false;
            this.txtRa2.RangeCheckWarningText = null;
            this.txtRa2.ReadOnly = false;
            this.txtRa2.ScientificFormat = false;
            this.txtRa2.ShowToolTip = false;
            this.txtRa2.ShowUnit = true;
            this.txtRa2.Size = new Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(24));
            this.txtRa2.StorageUnit = "um";
            this.txtRa2.TabIndex = 32;
            this.txtRa2.Unit = "um";
            this.txtRa2.UnitAlignment = UnitAlignment.Right;
            this.txtRa2.UnitOffset = 17;
            this.txtRa2.Value = 0D;
            this.txtRa2.ValueDouble = 0D;
            this.txtRa2.Leave += new EventHandler(this.txtRa2_Leave);
            // 
            // lblFactorFzCa
            // 
            this.lblFactorFzCa.Adjustment = TextAdjustment.Left;
            this.lblFactorFzCa.Location = new Point(ControlHelper.GetScaledValue(6), ControlHelper.GetScaledValue(285));
            this.lblFactorFzCa.Name = "lblFactorFzCa";
            this.lblFactorFzCa.ShowToolTip = false;
            this.lblFactorFzCa.Size = new Size(ControlHelper.GetScaledValue(338), ControlHelper.GetScaledValue(21));
            this.lblFactorFzCa.String = "Factor f|3ZCa |1 (ISO 6336-2(2019) Table 3)";
            this.lblFactorFzCa.TabIndex = 34;
            this.lblFactorFzCa.TabStop = false;
            this.lblFactorFzCa.Tooltip = "";
            // 
            // cmbFactorFzca
            // 
            this.cmbFactorFzca.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFactorFzca.DropDownWidth = ControlHelper.GetScaledValue(480);
            this.cmbFactorFzca.FormattingEnabled = true;
            this.cmbFactorFzca.Location = new Point(ControlHelper.GetScaledValue(422), ControlHelper.GetScaledValue(282));
            this.cmbFactorFzca.Name = "cmbFactorFzca";
            this.cmbFactorFzca.Size = new Size(ControlHelper.GetScaledValue(212), ControlHelper.GetScaledValue(24));
            this.cmbFactorFzca.TabIndex = 36;
            this.cmbFactorFzca.SelectedIndexChanged += new EventHandler(this.cmbFactorFzca_SelectedIndexChanged);
            // 
            // picFactorFzca
            // 
            this.picFactorFzca.BackgroundImageLayout = ImageLayout.Stretch;
            this.picFactorFzca.Image = ((Image)(resources.GetObject("picFactorFzca.Image")));
            this.picFactorFzca.Location = new Point(ControlHelper.GetScaledValue(543), ControlHelper.GetScaledValue(285));
            this.picFactorFzca.Name = "picFactorFzca";
            this.picFactorFzca.Size = new Size(ControlHelper.GetScaledValue(657), ControlHelper.GetScaledValue(218));
            this.picFactorFzca.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picFactorFzca.TabIndex = 39;
            this.picFactorFzca.TabStop = false;
            // 
            // ucGeometryRelated
            // 
            this.AutoScroll = true;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.picFactorFzca);
            this.Controls.Add(this.cmbFactorFzca);
            this.Controls.Add(this.lblFactorFzCa);
            this.Controls.Add(this.txtRa1);
            this.Controls.Add(this.lblRa);
            this.Controls.Add(this.txtRa2);
            this.Controls.Add(this.cmbProfileCrowning);
            this.Controls.Add(this.lblProfileCrowning);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.picRough);
            this.Controls.Add(this.picISO10300Table3);
            this.Controls.Add(this.lbQualityClass);
            this.Controls.Add(this.cboWQualityClass);
            this.Controls.Add(this.cboPQualityClass);
            this.Controls.Add(this.txtPFilletPeak);
            this.Controls.Add(this.txtPFlankPeak);
            this.Controls.Add(this.txtPProfileTolerance);
            this.Controls.Add(this.txtPPitchTolerance);
            this.Controls.Add(this.txtPRootRelief);
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.lblW);
            this.Controls.Add(this.lblP);
            this.Controls.Add(this.lbFilletPeak);
            this.Controls.Add(this.lbFlankPeak);
            this.Controls.Add(this.lbMaxBasePitchTolerance);
            this.Controls.Add(this.lbMaxProfileTolerance);
            this.Controls.Add(this.lbRootRelief);
            this.Controls.Add(this.lbTipRelief);
            this.Controls.Add(this.txtPTipRelief);
            this.Controls.Add(this.txtWTipRelief);
            this.Controls.Add(this.txtWRootRelief);
            this.Controls.Add(this.txtWPitchTolerance);
            this.Controls.Add(this.txtWProfileTolerance);
            this.Controls.Add(this.txtWFlankPeak);
            this.Controls.Add(this.txtWFilletPeak);
            this.Name = "ucGeometryRelated";
            this.Size = new Size(ControlHelper.GetScaledValue(589), ControlHelper.GetScaledValue(459));
            ((ISupportInitialize)(this.dataBindingSource)).EndInit();
            ((ISupportInitialize)(this.picRough)).EndInit();
            ((ISupportInitialize)(this.picISO10300Table3)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.picFactorFzca)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
