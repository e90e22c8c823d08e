/*
 * Backs the "Tool" tab page, where the user edits pinion and wheel tool data in a shared Data
 * object: addendum, tip radius, protuberance, grinding notch, cutter teeth and profile shift,
 * crowning, equivalent tip relief and tool module. ShowPage copies Data into the controls,
 * recomputes the tip-relief values, rebuilds the layout and resets the bindings. HidePage writes
 * every control back into Data. In between, Leave and CheckedChanged handlers push single values
 * into Data; some values are clamped, and some pinion values are copied into wheel fields that are
 * still zero. UpdateUI picks the visible rows from gear type, calculation standard and ISO 6336
 * edition, and UpdateUIAccessibility then shows or hides the cutter fields according to the chosen
 * generating method.
 */
using System;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.GearRating.Win
{
	/// <summary>
	/// Summary description for ucTool.
	/// </summary>
	public partial class ucTool : TabPageBaseClass
	{
		/// <summary>
		/// The model every handler reads and writes. It also raises GearTypeChanged, which makes
		/// this page redo its layout.
		/// </summary>
		private Data _data = null;
        /// <summary>
        /// Order matters: _data must be set and InitializeComponent must have created the controls
        /// before UpdateUI runs. The binding source gets the live instance last, after layout,
        /// replacing the design-time type.
        /// </summary>
        public ucTool(GALDALOR.NMCP.GearRating.Model.Data data)
        {
            this._data = data;
            this.Text = "Tool";

            InitializeComponent();

            // Fixed list of tool modules, formatted with one decimal (e.g. 4 becomes "4.0").
            // UpdateFromData writes the stored module with two decimals ("4.00"), so the combo
            // text need not equal a list entry.
            foreach (var module in new double[] { 1.8, 2.2, 2.6, 3.2, 4, 6, 7, 8, 10, 12, 14, 17, 20, 22, 24, 27, 32 })
            {
                this.cboToolModule.Items.Add(module.ToString("N1"));
            }

            // GearTypeChanged only redoes the layout. Field values and generating-method
            // visibility are refreshed on the next ShowPage.
            this._data.GearTypeChanged += GearTypeChanged;
            this.UpdateUI();
            this.UpdateUIAccessibility();

            this.dataBindingSource.DataSource = this._data;
        }

        public void GearTypeChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            // upn is 1 for internal cylindrical gears, 2 for the three bevel types (Klingelnberg
            // ZycloPalloid, Klingelnberg Palloid, Gleason) and 0 otherwise. Below, only "2" versus
            // "less than 2" is tested, so 0 and 1 take the same path.
            int upn  = this._data.GearType == GearType.CylindricalInternal ? 1 : (this._data.GearType == GearType.KlingelnbergZycloPalloid || 
                this._data.GearType == GearType.KlingelnbergPalloid || this._data.GearType==GearType.Gleason) ? 2 : 0;

            // hide calc/mean calling buttons
            this.btnUseCalculated.Visible = this.btnUseCalculated.Enabled = this.btnUseMean.Visible = this.btnUseMean.Enabled = upn == 2;

            // Label texts depend on gear type and standard, so they are set before any row is
            // placed.
            this.UpdateLabels();

            // y is the running top of the next row. At 100% scaling step is 27, so the header sits
            // at 3 and the first data row at 30.
            int y = 3;
            int step = ControlHelper.GetScaledValue(27);
            // Label locations are recomputed before the header and rows are positioned.
            this.RecalculateLocations();
            // Header row with no label, just the "Pinion" and "Wheel" column captions.
            Common.PositionObject(null, this.lbPinion, this.lbWheel, y);
            y += step;

            // The header was positioned before this hide call, so its two labels are made visible
            // again on the next line.
            this.HideAllControls();

            this.lbPinion.Visible = this.lbWheel.Visible = true;
            // Only bevel types get a tool-module row. For them addendum then lands at y=57 and tip
            // radius at 84 (100% scaling).
            if (upn >= 2)
            {
                Common.PositionObject(this.lbToolModule, this.cboToolModule, y);
                y += step;
            }

            // Every placed row advances y by one step. Rows never placed stay hidden from the call
            // above.
            Common.PositionObject(this.lbToolAddendum, this.txtPToolAddendum, this.txtWToolAddendum, y); y += step;

            Common.PositionObject(this.lbToolTipRadius, this.txtPToolTipRadius, this.txtWToolTipRadius, y); y += step;
            // Non-bevel path: protuberance and the grinding-notch rows, then cutter rows depending
            // on standard and ISO edition.
            if (upn < 2)
            {
                Common.PositionObject(this.lbToolProtuberance, this.txtPToolProtuberance, this.txtWToolProtuberance, y); y += step;
                Common.PositionObject(lbRootFilletGrindingNotch, chkPRootFilletGrindingNotch, chkWRootFilletGrindingNotch, y); y += step;
                Common.PositionObject(lbGrindingNotchDepth, txtPGrindNotchDepth, txtWGrindNotchDepth, y); y += step;
                Common.PositionObject(lbGrindingNotchRadius, txtPGrindNotchRadius, txtWGrindNotchRadius, y); y += step;
                // Cutter rows are only considered for the three cylindrical gear types.
                if (this._data.GearType == GearType.CylindricalInternal || this._data.GearType == GearType.CylindricalDouble ||
                    this._data.GearType == GearType.Cylindrical)
                {
                    // Under this standard only internal gears get cutter rows. The pinion column
                    // holds the single-tooth checkbox instead of a teeth field, and the cutter
                    // addendum shows only in the wheel column.
                    if (this._data.CalculationStandard == CalculationStandard.Obbebex)
                    {
                        if (this._data.GearType == GearType.CylindricalInternal)
                        {
                            Common.PositionObject(this.lbCutterTeeth, this.chkSingleToothCutter, txtGearCutterTeeth, y); y += step;
                            Common.PositionObject(this.lbCutterAddendum, null, this.txtGearCutterAddMod, y); y += step;
                        }
                    }
                    else if (this._data.CalculationStandard == CalculationStandard.Iso)
                    {
                        // ISO 6336 edition 2006 with an internal gear uses the same layout as the
                        // branch above.
                        if (this._data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006 && this._data.GearType == GearType.CylindricalInternal)
                        {
                            Common.PositionObject(this.lbCutterTeeth, this.chkSingleToothCutter, this.txtGearCutterTeeth, y); y += step;
                            Common.PositionObject(this.lbCutterAddendum, null, this.txtGearCutterAddMod, y); y += step;
                        }
                        else if (this._data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 &&
                            (this._data.GearType == GearType.CylindricalInternal || this._data.GearType == GearType.CylindricalDouble ||
                                this._data.GearType == GearType.Cylindrical))
                        {
                            // From edition 2019 on, a generating-method row is added for each
                            // member and the next row is pushed 5 extra scaled pixels down. The
                            // trailing true is passed through to PositionObject.
                            Common.PositionObject(this.lbGeneratingMethod, this.cmbPGeneratingMethod, this.cmbWGeneratingMethod, y, true);
                            y += step + ControlHelper.GetScaledValue(5);

                            // In this layout the single-tooth checkbox is not placed, so the wheel
                            // teeth field is made editable whatever that flag holds.
                            this.txtGearCutterTeeth.ReadOnly = false;

                            // Both columns get teeth and profile-shift fields here.
                            // UpdateUIAccessibility later hides the fields of a member whose
                            // method is not the shaper cutter.
                            Common.PositionObject(this.lbCutterTeeth, this.txtPGearCutterTeeth, this.txtGearCutterTeeth, y); y += step;
                            Common.PositionObject(this.lbCutterAddendum, this.txtPGearCutterAddMod, this.txtGearCutterAddMod, y); y += step;
                        }
                    }
                }
            }
            else
            {
                // Bevel path: crowning, the calculated and mean tip relief (with their Use
                // buttons) and the tip relief actually used.
                Common.PositionObject(lbToolCrowning, txtPToolCrowning, txtWToolCrowning, y); y += step;
                Common.PositionObject(lbCalculatedTipRelief, txtPCalculatedEqTipRelief, txtWCalculatedEqTipRelief,
                    btnUseCalculated, y); y += step;
                Common.PositionObject(lbMeanCalculated, txtPMeanCalculatedC_aeq, txtWMeanCalculatedC_aeq, btnUseMean, y); y += step;
                Common.PositionObject(lbEquivalentRelief, txtPEqTipRelief, txtWEqTipRelief, y); y += step;
                if (this._data.CalculationStandard == CalculationStandard.Iso)
                {
                    if (this._data.GearType == GearType.KlingelnbergZycloPalloid || this._data.GearType == GearType.Gleason)
                    {
                        // The non-generated flag exists only for the wheel, so the pinion column
                        // is left empty.
                        Common.PositionObject(lbIsNonGeneratedWheel, null, chkIsNonGeneratedGear, y); y += step;
                        // The warning is drawn two steps below the current row but y advances by
                        // only one step. SetHa0WarningStatus decides whether it shows.
                        Common.PositionObject(lblHa0Warning, null, null, y+2*step);
                        y += step;
                        this.SetHa0WarningStatus();
                    }
                }
            }

            // Non-bevel layouts leave one blank row before the tool figure.
            if (upn < 2)
            {
                y += step;
            }

            // The figure goes at the left edge under the last row; bevel layouts hide it.
            this.picTool.Location = new Point(ControlHelper.GetScaledValue(3), y);

            this.picTool.Visible = !(upn == 2);
        }

        /// <summary>
        /// Refills a generating-method combo. External members get the hob entry and then the
        /// shaper cutter; internal members get only the shaper cutter. A null combo is ignored.
        /// </summary>
        private void InitializeGeneratingMethod(EnumComboBox enumComboBox, bool isInternalGear)
        {
            if (enumComboBox == null)
            {
                return;
            }

            // Clearing first keeps repeated calls from adding duplicate entries.
            enumComboBox.Items.Clear();

            if (!isInternalGear)
            {
                enumComboBox.AddEnumString(GALDALOR.NMCP.Common.Core.EnumHelper.Description(ToolGeneratedMethod.GeneratedWithHob),
                    ToolGeneratedMethod.GeneratedWithHob);
            }

            enumComboBox.AddEnumString(GALDALOR.NMCP.Common.Core.EnumHelper.Description(ToolGeneratedMethod.GeneratedWithShapperCutter),
                    ToolGeneratedMethod.GeneratedWithShapperCutter);
        }

    
		private void cboPToolStandard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this._data.PToolStandard = ToolStandard.NA;
		}

		private void cboWToolStandard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            this._data.PToolStandard = ToolStandard.NA;
		}

		/// <summary>
		/// The checkbox is also bound through CheckState. This handler writes Data directly and
		/// makes notch depth and radius editable only while the notch is checked.
		/// </summary>
		private void chkPRootFilletGrindingNotch_CheckedChanged(object sender, System.EventArgs e)
		{
			this._data.PGrindNotch = this.chkPRootFilletGrindingNotch.Checked;
			this.txtPGrindNotchDepth.ReadOnly = this.txtPGrindNotchRadius.ReadOnly = !this.chkPRootFilletGrindingNotch.Checked;
		}

		/// <summary>
		/// Wheel counterpart of the pinion grinding-notch handler.
		/// </summary>
		private void chkWRootFilletGrindingNotch_CheckedChanged(object sender, System.EventArgs e)
		{
			this._data.WGrindNotch = this.chkWRootFilletGrindingNotch.Checked;
			this.txtWGrindNotchDepth.ReadOnly = this.txtWGrindNotchRadius.ReadOnly = !this.chkWRootFilletGrindingNotch.Checked;
		}
        /// <summary>
        /// Chained assignment: SingleToothCutter takes the checkbox state, and the wheel
        /// cutter-teeth field becomes read-only when it is checked.
        /// </summary>
        private void chkSingleToothCutter_CheckedChanged(object sender, EventArgs e)
        {
            this.txtGearCutterTeeth.ReadOnly = this._data.SingleToothCutter = this.chkSingleToothCutter.Checked;
        }

        private void chkIsNonGeneratedGear_CheckedChanged(object sender, EventArgs e)
        {
            this._data.IsNonGeneratedGear = this.chkIsNonGeneratedGear.Checked;
        }

        /// <summary>
        /// Stores the selected method, then re-evaluates which cutter fields are visible.
        /// </summary>
        private void cmbPGeneratingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._data.PGeneratedMethod = (ToolGeneratedMethod)this.cmbPGeneratingMethod.GetSelectedValue();

            this.UpdateUIAccessibility();
        }

        private void cmbWGeneratingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._data.WGeneratedMethod = (ToolGeneratedMethod)this.cmbWGeneratingMethod.GetSelectedValue();

            this.UpdateUIAccessibility();
        }

        /// <summary>
        /// Copies each member's own calculated C_aeq into the value to be used. The boxes are
        /// written explicitly because their bindings target Tag, not Value.
        /// </summary>
        private void btnUseCalculated_Click(object sender, EventArgs e)
		{
			this._data.PEqTipRelief = this._data.PCaCalc;
			this._data.WEqTipRelief = this._data.WCaCalc;
            this.txtWEqTipRelief.Value = this._data.WEqTipRelief;
            this.txtPEqTipRelief.Value = this._data.PEqTipRelief;
		}

		/// <summary>
		/// Only a Yes answer applies the mean; No and Cancel leave both values unchanged.
		/// </summary>
		private void btnUseMean_Click(object sender, EventArgs e)
		{
			if(System.Windows.Forms.MessageBox.Show(
				"Condition: Pressure angles of the cutter blades are modified\r\nto balance the tip relieves and tooth profiles are measured.\r\n\r\nIs this condition fulfilled?", "Use mean value", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Both members get PCaMean, which UpdateCalculated always sets equal to WCaMean.
				this._data.PEqTipRelief = this._data.WEqTipRelief = this._data.PCaMean;
                this.txtWEqTipRelief.Value = this._data.WEqTipRelief;
                this.txtPEqTipRelief.Value = this._data.PEqTipRelief;
			}
		}

		/// <summary>
		/// Any parse failure, including text that is not a number, stores a module of 0 instead of
		/// throwing.
		/// </summary>
		private void cboToolModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this._data.ToolModule=Utilities.ParseDouble(cboToolModule.Text);
            }
            catch
            {
                this._data.ToolModule = 0;
            }
		}

        /// <summary>
        /// Only informs the user. The calling Leave handler does the clamping, e.g. 2.5 shows this
        /// message and is then stored as 2.0.
        /// </summary>
        private void CheckAddendum(double addendum)
        {
            if (addendum < 0.5 || addendum > 2)
            {
                MessageBox.Show("The addendum value should be in range of [0.5,2.0]!", "Nauticus Gear Rating", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void CheckTipRadius(double tipRadius)
        {
            if (tipRadius < 0 || tipRadius > 0.6)
            {
                MessageBox.Show("The tip radius value should be in range of [0,0.6]!", "Nauticus Gear Rating", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Range message only for cylindrical gear types; other types accept any protuberance
        /// silently.
        /// </summary>
        private void CheckProtuberance(double protuberance)
        {
            if (DataUtility.IsCylGear(this._data.GearType) )
            {
                if (protuberance < 0 || protuberance > 0.1)
                {
                    MessageBox.Show("The protuberance value should be in range of [0,0.1]!", "Nauticus Gear Rating", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// The warning shows only when the standard is ISO, the gear type is ZycloPalloid or
        /// Gleason, and either tool addendum differs exactly from DedendumFactor. A difference as
        /// small as 1.25 versus 1.2500001 counts.
        /// </summary>
        private void SetHa0WarningStatus()
        {
            if (this._data.PToolAddendum != this._data.DedendumFactor || this._data.WToolAddendum!=this._data.DedendumFactor)
            {
                if (this._data.CalculationStandard == CalculationStandard.Iso)
                {
                    if (this._data.GearType == GearType.KlingelnbergZycloPalloid || this._data.GearType == GearType.Gleason)
                    {
                        this.lblHa0Warning.Visible = true;
                        return;
                    }
                }
            }

            this.lblHa0Warning.Visible = false;
        }

        #region Event

        /// <summary>
        /// Messages, then clamps to [0.5, 2] (e.g. 0.3 becomes 0.5) and writes the result to both
        /// Data and the box. A wheel addendum still at 0 in Data takes the pinion value, so the
        /// first pinion entry fills the wheel column.
        /// </summary>
        private void txtPToolAddendum_Leave(object sender, EventArgs e)
        {
            this.CheckAddendum(this.txtPToolAddendum.Value);
            this._data.PToolAddendum = this.txtPToolAddendum.Value = Math.Min(Math.Max(this.txtPToolAddendum.Value, 0.5), 2);
            if (this._data.WToolAddendum == 0)
            {
                this._data.WToolAddendum = this.txtWToolAddendum.Value = this._data.PToolAddendum;
            }

            this.SetHa0WarningStatus();
        }

        /// <summary>
        /// Same message and clamp as the pinion field, without copying anything back to the pinion.
        /// </summary>
        private void txtWToolAddendum_Leave(object sender, EventArgs e)
        {
            this.CheckAddendum(this.txtWToolAddendum.Value);
            this._data.WToolAddendum = this.txtWToolAddendum.Value = Math.Min(Math.Max(this.txtWToolAddendum.Value, 0.5), 2);
            this.SetHa0WarningStatus();
        }

        /// <summary>
        /// Clamps to [0, 0.6]. The wheel copy is keyed on the wheel box's current Value, not on
        /// Data.
        /// </summary>
        private void txtPToolTipRadius_Leave(object sender, EventArgs e)
        {
            this.CheckTipRadius(this.txtPToolTipRadius.Value);
            this._data.PToolTipRadius = this.txtPToolTipRadius.Value = Math.Min(Math.Max(this.txtPToolTipRadius.Value, 0), 0.6);
            if (this.txtWToolTipRadius.Value == 0)
            {
                this._data.WToolTipRadius = this.txtWToolTipRadius.Value = this._data.PToolTipRadius;
            }
        }

        /// <summary>
        /// Same clamp as the pinion tip radius.
        /// </summary>
        private void txtWToolTipRadius_Leave(object sender, EventArgs e)
        {
            this.CheckTipRadius(this.txtWToolTipRadius.Value);
            this._data.WToolTipRadius = this.txtWToolTipRadius.Value = Math.Min(Math.Max(this.txtWToolTipRadius.Value, 0), 0.6);
        }

        /// <summary>
        /// Clamps to [0, 0.1] only for cylindrical gears; other types keep the value as typed. A
        /// zero wheel protuberance in Data is then filled from the pinion.
        /// </summary>
        private void txtPToolProtuberance_Leave(object sender, EventArgs e)
        {
            this.CheckProtuberance(this.txtPToolProtuberance.Value);

            if (DataUtility.IsCylGear(this._data.GearType))
            {
                this._data.PToolProtuberance = this.txtPToolProtuberance.Value = Math.Max(Math.Min(this.txtPToolProtuberance.Value, 0.1), 0);
            }
            else
            {
                this._data.PToolProtuberance = this.txtPToolProtuberance.Value;
            }

            if (this._data.WToolProtuberance == 0)
            {
                this._data.WToolProtuberance = this.txtWToolProtuberance.Value = this._data.PToolProtuberance;
            }
        }

        /// <summary>
        /// Wheel protuberance follows the same rule as the pinion, with no copy back.
        /// </summary>
        private void txtWToolProtuberance_Leave(object sender, EventArgs e)
        {
            this.CheckProtuberance(this.txtWToolProtuberance.Value);
            if (DataUtility.IsCylGear(this._data.GearType))
            {
                this._data.WToolProtuberance = this.txtWToolProtuberance.Value = Math.Max(Math.Min(this.txtWToolProtuberance.Value, 0.1), 0);
            }
            else
            {
                this._data.WToolProtuberance = this.txtWToolProtuberance.Value;
            }
        }

        /// <summary>
        /// Notch dimensions are stored as typed, with no range check.
        /// </summary>
        private void txtPGrindNotchDepth_Leave(object sender, EventArgs e)
        {
            this._data.PGrindingNotchDepth = this.txtPGrindNotchDepth.Value;
        }

        private void txtWGrindNotchDepth_Leave(object sender, EventArgs e)
        {
            this._data.WGrindingNotchDepth = this.txtWGrindNotchDepth.Value;
        }

        private void txtPGrindNotchRadius_Leave(object sender, EventArgs e)
        {
            this._data.PGrindingNotchRadius = this.txtPGrindNotchRadius.Value;
        }

        private void txtWGrindNotchRadius_Leave(object sender, EventArgs e)
        {
            this._data.WGrindingNotchRadius = this.txtWGrindNotchRadius.Value;
        }

        /// <summary>
        /// Negative input becomes 0. The box keeps the double but Data gets the truncated int, e.g.
        /// 23.7 stores 23.
        /// </summary>
        private void txtPGearCutterTeeth_Leave(object sender, EventArgs e)
        {
            this._data.PCutterTeeth = (int)(this.txtPGearCutterTeeth.Value = Math.Max(this.txtPGearCutterTeeth.Value, 0));
        }

        /// <summary>
        /// Same as the pinion teeth field but for the wheel cutter.
        /// </summary>
        private void txtGearCutterTeeth_Leave(object sender, EventArgs e)
        {
            this._data.WCutterTeeth = (int)(this.txtGearCutterTeeth.Value = Math.Max(this.txtGearCutterTeeth.Value, 0));
        }

        /// <summary>
        /// Profile shift is stored unclamped; it may be negative.
        /// </summary>
        private void txtPGearCutterAddMod_Leave(object sender, EventArgs e)
        {
            this._data.PCutterAddendum = this.txtPGearCutterAddMod.Value;
        }

        private void txtGearCutterAddMod_Leave(object sender, EventArgs e)
        {
            this._data.WCutterAddendum = this.txtGearCutterAddMod.Value;
        }

        /// <summary>
        /// Crowning feeds the tip-relief calculation, so the calculated and mean values are
        /// refreshed.
        /// </summary>
        private void txtPToolCrowning_Leave(object sender, EventArgs e)
        {
            this._data.PToolCrowning = this.txtPToolCrowning.Value;
            this.UpdateCalculated();
        }

        private void txtWToolCrowning_Leave(object sender, EventArgs e)
        {
            this._data.WToolCrowning = this.txtWToolCrowning.Value;
            this.UpdateCalculated();
        }

        private void txtPEqTipRelief_Leave(object sender, EventArgs e)
        {
            this._data.PEqTipRelief = this.txtPEqTipRelief.Value;
        }

        private void txtWEqTipRelief_Leave(object sender, EventArgs e)
        {
            this._data.WEqTipRelief = this.txtWEqTipRelief.Value;
        }
        private void txtCutterRadius_Leave(object sender, EventArgs e)
        {
            this._data.CutterRadius = this.txtCutterRadius.Value;
        }
        #endregion
        #region UpdateUI

        /// <summary>
        /// Writes every control to Data whether or not its row is visible, without the clamping
        /// done by the Leave handlers. HidePage calls it when leaving the page.
        /// </summary>
        public void UpdateToData()
        {
            this._data.PToolAddendum = this.txtPToolAddendum.Value;
            this._data.WToolAddendum = this.txtWToolAddendum.Value;

            this._data.PToolTipRadius = this.txtPToolTipRadius.Value;
            this._data.WToolTipRadius = this.txtWToolTipRadius.Value;
            this._data.PToolProtuberance = this.txtPToolProtuberance.Value;
            this._data.WToolProtuberance = this.txtWToolProtuberance.Value;
            this._data.PGrindNotch = this.chkPRootFilletGrindingNotch.Checked;
            this._data.WGrindNotch = this.chkWRootFilletGrindingNotch.Checked;
            this._data.PGrindingNotchDepth = this.txtPGrindNotchDepth.Value;
            this._data.WGrindingNotchDepth = this.txtWGrindNotchDepth.Value;
            this._data.PGrindingNotchRadius = this.txtPGrindNotchRadius.Value;
            this._data.WGrindingNotchRadius = this.txtWGrindNotchRadius.Value;
            this._data.SingleToothCutter = this.chkSingleToothCutter.Checked;
            this._data.PCutterTeeth = (int)this.txtPGearCutterTeeth.Value;
            this._data.WCutterTeeth = (int)this.txtGearCutterTeeth.Value;
            this._data.PCutterAddendum = this.txtPGearCutterAddMod.Value;
            this._data.WCutterAddendum = this.txtGearCutterAddMod.Value;

            // Assumes both combos hold a selection that GetSelectedValue can return as a
            // ToolGeneratedMethod.
            this._data.PGeneratedMethod = (ToolGeneratedMethod)this.cmbPGeneratingMethod.GetSelectedValue();
            this._data.WGeneratedMethod = (ToolGeneratedMethod)this.cmbWGeneratingMethod.GetSelectedValue();

            this._data.PToolCrowning = this.txtPToolCrowning.Value;
            this._data.WToolCrowning = this.txtWToolCrowning.Value;
            this._data.PEqTipRelief = this.txtPEqTipRelief.Value;
            this._data.WEqTipRelief = this.txtWEqTipRelief.Value;
            this._data.CutterRadius = this.txtCutterRadius.Value;

            // An empty module text leaves the stored module unchanged; non-empty text is parsed
            // without the catch used in the selection handler.
            if (!string.IsNullOrEmpty(this.cboToolModule.Text))
            {
                this._data.ToolModule = Utilities.ParseDouble(this.cboToolModule.Text);
            }
        }

        /// <summary>
        /// Loads Data into the controls. The method lists are rebuilt first so the selections below
        /// can find their entries.
        /// </summary>
        public void UpdateFromData()
        {
            this.InitializeGeneratingMethod(cmbPGeneratingMethod, false);
            this.InitializeGeneratingMethod(cmbWGeneratingMethod, this._data.GearType == GearType.CylindricalInternal);

            // Bevel gears get default tool values when Data still holds 0: addendum 1.25 and tip
            // radius 0.3. They are written into Data before the boxes read them.
            if (this._data.GearType == GearType.KlingelnbergZycloPalloid ||
                this._data.GearType == GearType.KlingelnbergPalloid || this._data.GearType == GearType.Gleason )
            {
                if (this._data.PToolAddendum == 0)
                {
                    this._data.PToolAddendum = 1.25;
                }

                if (this._data.WToolAddendum == 0)
                {
                    this._data.WToolAddendum = 1.25;
                }

                if (this._data.PToolTipRadius == 0)
                {
                    this._data.PToolTipRadius = 0.3;
                }

                if (this._data.WToolTipRadius == 0)
                {
                    this._data.WToolTipRadius = 0.3;
                }
            }

            this.txtPToolAddendum.Value = this._data.PToolAddendum;
            this.txtWToolAddendum.Value = this._data.WToolAddendum;
            this.txtPToolTipRadius.Value = this._data.PToolTipRadius;
            this.txtWToolTipRadius.Value = this._data.WToolTipRadius;
            this.txtPToolProtuberance.Value = this._data.PToolProtuberance;
            this.txtWToolProtuberance.Value = this._data.WToolProtuberance;
            // Setting Checked can raise the CheckedChanged handlers, which write Data and set
            // read-only states. The lines after the field loads set those states again from Data.
            this.chkPRootFilletGrindingNotch.Checked = this._data.PGrindNotch;
            this.chkWRootFilletGrindingNotch.Checked = this._data.WGrindNotch;
            this.txtPGrindNotchDepth.Value = this._data.PGrindingNotchDepth;
            this.txtWGrindNotchDepth.Value = this._data.WGrindingNotchDepth;
            this.txtPGrindNotchRadius.Value = this._data.PGrindingNotchRadius;
            this.txtWGrindNotchRadius.Value = this._data.WGrindingNotchRadius;
            this.chkSingleToothCutter.Checked = this._data.SingleToothCutter;
            this.txtPGearCutterTeeth.Value = this._data.PCutterTeeth;
            this.txtGearCutterTeeth.Value = this._data.WCutterTeeth;
            this.txtPGearCutterAddMod.Value = this._data.PCutterAddendum;
            this.txtGearCutterAddMod.Value = this._data.WCutterAddendum;
            // For internal gears the wheel list has no hob entry, so its positions differ from the
            // pinion list. The wheel is matched by description text.
            this.cmbPGeneratingMethod.Select((int)this._data.PGeneratedMethod);
            this.cmbWGeneratingMethod.Select(EnumHelper.Description(this._data.WGeneratedMethod));
            this.txtPToolCrowning.Value = this._data.PToolCrowning;
            this.txtWToolCrowning.Value = this._data.WToolCrowning;
            this.txtPEqTipRelief.Value = this._data.PEqTipRelief;
            this.txtWEqTipRelief.Value = this._data.WEqTipRelief;
            this.txtCutterRadius.Value = this._data.CutterRadius;
            // Two-decimal format, e.g. 4 shows as "4.00", unlike the one-decimal list entries.
            this.cboToolModule.Text = this._data.ToolModule.ToString("N2");
            this.txtPGrindNotchDepth.ReadOnly = this.txtPGrindNotchRadius.ReadOnly = !this._data.PGrindNotch;
            this.txtWGrindNotchDepth.ReadOnly = this.txtWGrindNotchRadius.ReadOnly = !this._data.WGrindNotch;
            // The single-tooth checkbox locks the wheel cutter teeth only under the MELVENIX standard. Under
            // other standards the field stays editable.
            this.txtGearCutterTeeth.ReadOnly = this._data.CalculationStandard == CalculationStandard.Obbebex ?
                this._data.SingleToothCutter : false;
            // Runs last so the calculation sees the defaults and values set above.
            this.UpdateCalculated();
        }

        /// <summary>
        /// ClassNote_41_2 gives C_aeq once with the pinion driving and once with the wheel driving.
        /// The mean goes into both mean fields, e.g. 12 and 8 give 10.
        /// </summary>
        private void UpdateCalculated()
        {
            ClassNote_41_2 cn = new ClassNote_41_2(this._data);
            this._data.PCaCalc = cn.EquTipRelief_C_aeq(DrivingMember.Pinion);
            this._data.WCaCalc = cn.EquTipRelief_C_aeq(DrivingMember.Wheel);
            this._data.PCaMean = this._data.WCaMean = (this._data.PCaCalc + this._data.WCaCalc) / 2;
        }
		#endregion

		/// <summary>
		/// Order: load controls from Data, recompute, lay out, apply method-based visibility, then
		/// re-read bound Tag and CheckState values. false tells ResetBindings the property list is
		/// unchanged.
		/// </summary>
		public override void ShowPage()
		{
			this.UpdateFromData();
            this.UpdateCalculated();
            UpdateUI();
            UpdateUIAccessibility();
            dataBindingSource.ResetBindings(false);
        }

		/// <summary>
		/// Leaving the page saves all control values back into Data.
		/// </summary>
		public override void HidePage()
		{
            UpdateToData();
		}

		/// <summary>
		/// Typed text need not change the selected index, so leaving the combo re-parses its text.
		/// </summary>
		private void cboToolModule_Leave(object sender, System.EventArgs e)
        {
            cboToolModule_SelectedIndexChanged(null, null);
        }
        #region Private

        /// <summary>
        /// Acts only for ISO edition 2019 or later with cylindrical gear types; otherwise UpdateUI
        /// alone decides visibility. The labels show if either member uses a shaper cutter, while
        /// each column's fields follow that member's own choice.
        /// </summary>
        private void UpdateUIAccessibility()
        {
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    if (_data.GearType == GearType.CylindricalInternal || _data.GearType == GearType.Cylindrical ||
                        _data.GearType == GearType.CylindricalDouble)
                    {
                        this.lbCutterTeeth.Visible = this.lbCutterAddendum.Visible = (this.cmbPGeneratingMethod.GetSelectedValue() == (int)ToolGeneratedMethod.GeneratedWithShapperCutter
                            || this.cmbWGeneratingMethod.GetSelectedValue() == (int)ToolGeneratedMethod.GeneratedWithShapperCutter);
                        this.txtPGearCutterTeeth.Visible = this.txtPGearCutterAddMod.Visible =
                            this.cmbPGeneratingMethod.GetSelectedValue() == (int)ToolGeneratedMethod.GeneratedWithShapperCutter;
                        this.txtGearCutterTeeth.Visible = this.txtGearCutterAddMod.Visible =
                            this.cmbWGeneratingMethod.GetSelectedValue() == (int)ToolGeneratedMethod.GeneratedWithShapperCutter;
                        this.txtGearCutterTeeth.ReadOnly = false;
                    }
                }
            }
        }
        /// <summary>
        /// Bevel types refer addendum and tip radius to other modules. From edition 2019 the cutter
        /// rows are renamed to the tool's teeth and profile shift.
        /// </summary>
        private void UpdateLabels()
        {
            if (this._data.GearType == GearType.Gleason || this._data.GearType == GearType.KlingelnbergZycloPalloid ||
                this._data.GearType == GearType.KlingelnbergPalloid)
            {
                this.lbToolAddendum.String = "Addendum of tool, h|3a0|1 (ref. to m|3nm|1)";
                this.lbToolTipRadius.String = "Tip radius of tool, |2r|3a0/m0|1 (ref. to tool module m|30|1)";
            }
            else
            {
                this.lbToolAddendum.String = "Addendum of tool, h|3a0|1 (ref. to m|3n|1)";
                this.lbToolTipRadius.String = "Tip radius of tool, |2r|3a0|1 (ref. to m|3n|1)";
            }

            if (this._data.GearType == GearType.CylindricalInternal || this._data.GearType == GearType.CylindricalDouble ||
                this._data.GearType == GearType.Cylindrical)
            {
                if (this._data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    if (this._data.GearType == GearType.CylindricalInternal)
                    {
                        this.lbCutterTeeth.String = "Number of teeth of gear cutter, z|30";
                        this.lbCutterAddendum.String = "Addendum modification of gear cutter, x|30";
                    }
                }
                else if (this._data.CalculationStandard == CalculationStandard.Iso)
                {
                    if (this._data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006 && this._data.GearType == GearType.CylindricalInternal)
                    {
                        this.lbCutterTeeth.String = "Number of teeth of gear cutter, z|30";
                        this.lbCutterAddendum.String = "Addendum modification of gear cutter, x|30";
                    }
                    else if (this._data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019 &&
                            (this._data.GearType == GearType.CylindricalInternal || this._data.GearType == GearType.CylindricalDouble ||
                                this._data.GearType == GearType.Cylindrical))
                    {
                        this.lbCutterTeeth.String = "Number of teeth of the tool, z|30";
                        this.lbCutterAddendum.String = "Profile shift coefficient of the tool, x|30";
                    }
                }
            }
        }

        /// <summary>
        /// Holds the row labels of every layout branch so all of them are repositioned, whichever
        /// rows UpdateUI later places.
        /// </summary>
        private void RecalculateLocations()
        {
            Control[] controls = new Control[] { lbToolModule, lbToolAddendum, lbToolTipRadius, lbToolProtuberance, lbRootFilletGrindingNotch, lbGrindingNotchDepth,
                lbGrindingNotchRadius,lbCutterTeeth, lbCutterAddendum, lbGeneratingMethod, lbToolCrowning,lbCalculatedTipRelief, lbMeanCalculated, lbEquivalentRelief,lbIsNonGeneratedWheel };
            Common.RecalculateLocations(controls, 0);
        }

        #endregion
    }
}
