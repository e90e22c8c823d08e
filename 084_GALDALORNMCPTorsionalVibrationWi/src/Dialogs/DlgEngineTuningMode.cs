/*
 * Edits the tuning-mode setting of one diesel engine for one operating mode and copies it to the
 * other diesel engines in the current model. The constructor finds the stored setting or creates
 * one, and RefreshUserInterfaceBasedOnDataModel loads it into the controls. Control events then
 * call the Refresh helpers, which only enable, disable, show or hide controls. UpdateToData reads
 * every control back into the setting, attaches it to this engine and to the other engines, then
 * warns about inverted rpm ranges. Layout and mixed-mode rules depend on how many DieselEngine
 * elements TvcDataModel.Current holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
	public class DlgEngineTuningMode : Form
	{
		/// <summary>
		/// The setting being edited: the one stored for this engine and operating mode, or a fresh
		/// instance when the lookup finds none.
		/// </summary>
		private EngineTuningModeSetting _engineTuningModeSetting;
		private readonly DieselEngine _dieselEngine;
		private readonly OperatingMode _om;

		/// <summary>
		/// Shown in lblNoteMisfiring when misfiring excitation is not dual fuel. The designer also
		/// sets WarningSingleFuel as that label's default text.
		/// </summary>
		private const string WarningNoFile = "Warning: The harmonic component file for misfiring cylinders is not specified!";
		private const string WarningSingleFuel = "Warning: The harmonic component file for misfiring cylinders is single fuel mode!";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblDialogueNote;
		private System.Windows.Forms.GroupBox gbFrequencyDomain;
		private System.Windows.Forms.ComboBox cboEngineTuningMode;
		private System.Windows.Forms.Label lblEngineTuningMode;
		private System.Windows.Forms.RadioButton rdoRestrictedSpeedRange;
		private System.Windows.Forms.RadioButton rdoFullSpeedRange;
		private System.Windows.Forms.CheckBox chkSubSet2;
		private System.Windows.Forms.CheckBox chkSubSet1;
		private System.Windows.Forms.Panel pnlMixedMode;
		private System.Windows.Forms.Panel pnlSubSets;
		private System.Windows.Forms.Label lblUnitSet1;
		private TextBoxNumeric txtMaxRpmSet1;
		private System.Windows.Forms.Label lblToSet1;
		private TextBoxNumeric txtMinRpmSet1;
		private System.Windows.Forms.Label lblNoteSubset;
		private System.Windows.Forms.Label lblUnitSet2;
		private TextBoxNumeric txtMaxRpmSet2;
		private System.Windows.Forms.Label lblToSet2;
		private TextBoxNumeric txtMinRpmSet2;
		private System.Windows.Forms.Label lblTuningModeMisfiring;
		private System.Windows.Forms.CheckBox chkTuningModeMisfiring;
		private System.Windows.Forms.ComboBox cboTuningModeMisfiring;
		private System.Windows.Forms.GroupBox gbTimeDomain;
		private System.Windows.Forms.ComboBox cboTuningModeTD;
		private System.Windows.Forms.Label lblTuningModeTD;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel pnlMisfiring;
		private System.Windows.Forms.Label lblNoteMisfiring;
		private System.Windows.Forms.Button btnApply;

		public DlgEngineTuningMode(DieselEngine dieselEngine, OperatingMode om)
		{
			InitializeComponent();
			CellStyles.FormatDialog(this, true, true);
			_dieselEngine = dieselEngine;
			_om = om;

			var operatingModeDependentProperties =
				OperatingModeDependentProperties.GetProperties(dieselEngine.OperatingModeDependentPropertieses, _om);
			// The lookup may return null, for example when the engine has no properties for this
			// mode. In that case the dialog edits a fresh setting instead.
			if (operatingModeDependentProperties != null && operatingModeDependentProperties.TuningModeSetting != null)
			{
				_engineTuningModeSetting = operatingModeDependentProperties.TuningModeSetting;
			}
			else
			{
				// Without a stored setting, edits go into this new instance, which is attached to
				// this engine when the edits are confirmed, plus the other engines that already have one.
				_engineTuningModeSetting = new EngineTuningModeSetting();
			}

			RefreshUserInterfaceBasedOnDataModel();
		}

		public void UpdateToData()
		{
			// Combo Text values are stored as enum descriptions, and later logic compares them
			// against EnumHelper.Description.
			_engineTuningModeSetting.FrequencyDomain.TuningMode = this.cboEngineTuningMode.Text;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.IsFullSpeedRange = this.rdoFullSpeedRange.Checked;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.EnableSubSet1 = this.chkSubSet1.Checked;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet1.MinRpm = txtMinRpmSet1.Value;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet1.MaxRpm = txtMaxRpmSet1.Value;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.EnableSubSet2 = this.chkSubSet2.Checked;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet2.MinRpm = txtMinRpmSet2.Value;
			_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet2.MaxRpm = txtMaxRpmSet2.Value;
			_engineTuningModeSetting.FrequencyDomain.ExcludeMisfiring = this.chkTuningModeMisfiring.Checked;
			_engineTuningModeSetting.FrequencyDomain.TuningModeMisfiring = this.cboTuningModeMisfiring.Text;

			_engineTuningModeSetting.TimeDomain.TuningMode = this.cboTuningModeTD.Text;

			var ownProperties =
				OperatingModeDependentProperties.GetProperties(_dieselEngine.OperatingModeDependentPropertieses, _om);
			// If the engine has no properties entry for _om, the edits are not stored on this
			// engine. They are still pushed to the other engines.
			if (ownProperties != null)
			{
				ownProperties.TuningModeSetting = _engineTuningModeSetting;
			}
			ApplyTuningModeSettingToOtherEngines();

			// The check runs after the values are stored and copied to the other engines, so it
			// only warns and nothing is undone. Equal bounds also warn: range 1 enabled with 500
			// to 500 shows the message. Range 2 is checked only when range 1 is also enabled.
			if (this.cboEngineTuningMode.Text == EnumHelper.Description(FuelModeEnum.Mixed))
			{
				if (this.rdoRestrictedSpeedRange.Checked)
				{
					if ((this.chkSubSet1.Checked && this.txtMaxRpmSet1.Value <= this.txtMinRpmSet1.Value) ||
					    (this.chkSubSet1.Checked && this.chkSubSet2.Checked &&
					     this.txtMaxRpmSet2.Value <= this.txtMinRpmSet2.Value))
					{
						MessageBox.Show(@"Max rpm speed should be greater than min rpm speed.",
							@"Engine tuning mode",
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}

		private void RefreshUserInterfaceBasedOnDataModel()
		{
			// Items are filled before Text is assigned, so the DropDownList can match the stored
			// description to an entry. Assigning Text fires SelectedIndexChanged, which calls
			// RefreshMixedModePanel before the radio buttons and subsets are loaded.
			InitializeComboBoxItems<FuelModeEnum>(cboEngineTuningMode);
			this.cboEngineTuningMode.Text = _engineTuningModeSetting.FrequencyDomain.TuningMode;
			this.rdoFullSpeedRange.Checked = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.IsFullSpeedRange;
			this.rdoRestrictedSpeedRange.Checked = !_engineTuningModeSetting.FrequencyDomain.MixedFuelMode.IsFullSpeedRange;
			this.chkSubSet1.Checked = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.EnableSubSet1;
			this.txtMinRpmSet1.Value = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet1.MinRpm;
			this.txtMaxRpmSet1.Value = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet1.MaxRpm;
			this.chkSubSet2.Checked = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.EnableSubSet2;
			this.txtMinRpmSet2.Value = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet2.MinRpm;
			this.txtMaxRpmSet2.Value = _engineTuningModeSetting.FrequencyDomain.MixedFuelMode.SubSet2.MaxRpm;

			// load to UI controls.
			cboTuningModeMisfiring.Items.Clear();
			// The misfiring and time-domain combos offer only the Diesel and DualFuel
			// descriptions, unlike the main combo, which lists every FuelModeEnum description.
			cboTuningModeMisfiring.Items.AddRange(new object[]
			{
				EnumHelper.Description(FuelModeEnum.Diesel),
				EnumHelper.Description(FuelModeEnum.DualFuel)
			});

			this.chkTuningModeMisfiring.Checked = _engineTuningModeSetting.FrequencyDomain.ExcludeMisfiring;
			this.cboTuningModeMisfiring.Text = _engineTuningModeSetting.FrequencyDomain.TuningModeMisfiring;

			if (Utility.IsDualFuelExcitationForMisfiring(_dieselEngine))
			{
				pnlMisfiring.Visible = true;
				lblNoteMisfiring.Visible = false;
			}
			else
			{
				pnlMisfiring.Visible = false;
				lblNoteMisfiring.Visible = true;
				// If neither helper matches, the label keeps its designer text, WarningSingleFuel.
				if (Utility.NoHarmonicDataForMisfiring(_dieselEngine))
				{
					lblNoteMisfiring.Text = WarningNoFile;
				}
				else if(Utility.IsSingleFuelExcitationForMisfiring(_dieselEngine))
				{
					lblNoteMisfiring.Text = WarningSingleFuel;
				}
			}
			
			RefreshMixedModePanel();

			RefreshTuningModeForMisfiring();

			cboTuningModeTD.Items.Clear();
			cboTuningModeTD.Items.AddRange(new object[]
			{
				EnumHelper.Description(FuelModeEnum.Diesel),
				EnumHelper.Description(FuelModeEnum.DualFuel)
			});

			this.cboTuningModeTD.Text = _engineTuningModeSetting.TimeDomain.TuningMode;

			RefreshTuningModeSettingDialogueLayout();
		}

		/// <summary>
		/// Counts every DieselEngine in the model, not only the edited one. With exactly one
		/// engine, the note about all engines is hidden and the controls move up by its height. For
		/// example, with a 16-pixel label, OK moves from y=450 to y=434. Each call shifts the
		/// controls again, so this must run only once. With zero engines the layout is unchanged.
		/// </summary>
		private void RefreshTuningModeSettingDialogueLayout()
		{
			// Engines which for mixed fuel setting
			List<DieselEngine> dieselSelected = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().ToList();

			if (dieselSelected == null)
			{
				return;
			}
			
			if (dieselSelected.Count == 1)
			{
				lblDialogueNote.Visible = false;
				int adjustPixels = lblDialogueNote.Height;
				this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - adjustPixels);
				gbFrequencyDomain.Location = new System.Drawing.Point(gbFrequencyDomain.Location.X, gbFrequencyDomain.Location.Y - adjustPixels);
				gbTimeDomain.Location = new System.Drawing.Point(gbTimeDomain.Location.X, gbTimeDomain.Location.Y - adjustPixels);
				btnApply.Location = new System.Drawing.Point(btnApply.Location.X, btnApply.Location.Y - adjustPixels);
				btnOK.Location = new System.Drawing.Point(btnOK.Location.X, btnOK.Location.Y - adjustPixels);
				btnCancel.Location = new System.Drawing.Point(btnCancel.Location.X, btnCancel.Location.Y - adjustPixels);
			}
			else if (dieselSelected.Count >= 2)
			{
				lblDialogueNote.Visible = true;
			}
		}

		/// <summary>
		/// The mixed-fuel options are editable only while Mixed is selected. With several engines,
		/// one whose MCR speed differs from this engine's by more than 1E-6 forces the full speed
		/// range. For example, 500 rpm here and 514 rpm on another engine forces it. Setting
		/// Checked in code does not raise the radio Click handlers, so pnlSubSets is disabled
		/// explicitly.
		/// </summary>
		private void RefreshMixedModePanel()
		{
			if (this.cboEngineTuningMode.Text == EnumHelper.Description(FuelModeEnum.Mixed))
			{
				// For mixed mode panel could be editable now
				pnlMixedMode.Enabled = true;
				
				// Engines which for mixed fuel setting
				List<DieselEngine> dieselSelected = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().ToList();
				
				if (dieselSelected.Count == 1)
				{
					RefreshSubSetPanel();
				}
				else if (dieselSelected.Count >= 2)
				{
					// Restricted speed ranges are only offered when all engines share the same MCR speed
					if (dieselSelected.Any(de => de.Oid != _dieselEngine.Oid && Math.Abs(de.SpeedMCR.Amount - _dieselEngine.SpeedMCR.Amount) > 1E-6))
					{
						rdoFullSpeedRange.Checked = true;
						rdoRestrictedSpeedRange.Checked = false;
						rdoFullSpeedRange.Enabled = true;
						rdoRestrictedSpeedRange.Enabled = false;
						pnlSubSets.Enabled = false;
					}
					else
					{
						RefreshSubSetPanel();
					}
				}
			}
			else
			{
				// grey out mixed mode panel
				pnlMixedMode.Enabled = false;
			}
		}

		/// <summary>
		/// RefreshSubSet1 runs before RefreshSubSet2 because it sets chkSubSet2.Enabled, which
		/// RefreshSubSet2 reads.
		/// </summary>
		private void RefreshSubSetPanel()
		{
			if (rdoFullSpeedRange.Checked)
			{
				pnlSubSets.Enabled = false;
			}
			else
			{
				pnlSubSets.Enabled = true;
				RefreshSubSet1();
				RefreshSubSet2();
			}
		}

		private void RefreshSubSet1()
		{
			// Range 1's check box gates both its own rpm boxes and the range-2 check box. So range
			// 2 can only be used together with range 1.
			chkSubSet2.Enabled = txtMinRpmSet1.Enabled = txtMaxRpmSet1.Enabled = chkSubSet1.Checked;
		}

		private void RefreshSubSet2()
		{
			// Range 2's boxes stay greyed out while range 1 is off, even if range 2 is still
			// checked.
			txtMinRpmSet2.Enabled = txtMaxRpmSet2.Enabled = chkSubSet2.Checked && chkSubSet2.Enabled;
		}

		private void RefreshTuningModeForMisfiring()
		{
			// The misfiring tuning mode and its label appear only while misfiring is excluded.
			cboTuningModeMisfiring.Enabled = this.chkTuningModeMisfiring.Checked;
			lblTuningModeMisfiring.Visible = this.chkTuningModeMisfiring.Checked;
			cboTuningModeMisfiring.Visible = this.chkTuningModeMisfiring.Checked;
		}

		/// <summary>
		/// Returns without touching the combo when T is not an enum. Otherwise it replaces the
		/// items with the descriptions in the order GetDescriptions yields them.
		/// </summary>
		private void InitializeComboBoxItems<T>(ComboBox comboBox) where T : struct
		{
			if (!typeof(T).IsEnum) return;
			comboBox.Items.Clear();
			foreach (string description in EnumHelper.GetDescriptions<T>())
			{
				comboBox.Items.Add(description);
			}
		}

		/// <summary>
		/// The current engine is skipped by Oid. Only engines that already hold a non-null setting
		/// for the same operating mode are overwritten; the others are left without one.
		/// </summary>
		private void ApplyTuningModeSettingToOtherEngines()
		{
			List<DieselEngine> dieselEngines = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().ToList();
			if (dieselEngines != null)
			{
				foreach (var item in dieselEngines)
				{
					if (item.Oid == _dieselEngine.Oid)
					{
						continue;
					}

					var operatingModeDependentProperties =
						OperatingModeDependentProperties.GetProperties(item.OperatingModeDependentPropertieses, _om);
					if (operatingModeDependentProperties != null &&
					    operatingModeDependentProperties.TuningModeSetting != null)
					{
						operatingModeDependentProperties.TuningModeSetting = _engineTuningModeSetting;
					}
				}
			}
		}

		private void cboEngineTuningMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshMixedModePanel();
		}

		/// <summary>
		/// Click is used rather than CheckedChanged, so the Checked assignments in the refresh code
		/// do not re-enter here.
		/// </summary>
		private void rdoFullSpeedRange_Click(object sender, EventArgs e)
		{
			RefreshSubSetPanel();
		}

		private void rdoRestrictedSpeedRange_Click(object sender, EventArgs e)
		{
			RefreshSubSetPanel();
		}

		private void chkSubSet1_CheckedChanged(object sender, EventArgs e)
		{
			RefreshSubSet1();
		}

		private void chkSubSet2_CheckedChanged(object sender, EventArgs e)
		{
			RefreshSubSet2();
		}

		/// <summary>
		/// Toggling chkSubSet2.Enabled in RefreshSubSet1 lands here, keeping range 2's boxes in
		/// step with range 1.
		/// </summary>
		private void chkSubSet2_EnabledChanged(object sender, EventArgs e)
		{
			RefreshSubSet2();
		}

		private void chkTuningModeMisfiring_CheckedChanged(object sender, EventArgs e)
		{
			RefreshTuningModeForMisfiring();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// Stores the edits while the dialog stays open. The designer creates this button
			// hidden.
			UpdateToData();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: lblNoteMisfiring starts hidden, and btnApply starts hidden. OK and
		/// Cancel only set DialogResult and have no click handlers in this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblDialogueNote = new System.Windows.Forms.Label();
			this.gbFrequencyDomain = new System.Windows.Forms.GroupBox();
			this.cboEngineTuningMode = new System.Windows.Forms.ComboBox();
			this.lblEngineTuningMode = new System.Windows.Forms.Label();
			this.pnlMixedMode = new System.Windows.Forms.Panel();
			this.lblNoteMisfiring = new System.Windows.Forms.Label();
			this.pnlMisfiring = new System.Windows.Forms.Panel();
			this.cboTuningModeMisfiring = new System.Windows.Forms.ComboBox();
			this.lblTuningModeMisfiring = new System.Windows.Forms.Label();
			this.chkTuningModeMisfiring = new System.Windows.Forms.CheckBox();
			this.pnlSubSets = new System.Windows.Forms.Panel();
			this.lblNoteSubset = new System.Windows.Forms.Label();
			this.lblUnitSet2 = new System.Windows.Forms.Label();
			this.txtMaxRpmSet2 = new TextBoxNumeric();
			this.lblToSet2 = new System.Windows.Forms.Label();
			this.txtMinRpmSet2 = new TextBoxNumeric();
			this.lblUnitSet1 = new System.Windows.Forms.Label();
			this.txtMaxRpmSet1 = new TextBoxNumeric();
			this.lblToSet1 = new System.Windows.Forms.Label();
			this.txtMinRpmSet1 = new TextBoxNumeric();
			this.chkSubSet1 = new System.Windows.Forms.CheckBox();
			this.chkSubSet2 = new System.Windows.Forms.CheckBox();
			this.rdoRestrictedSpeedRange = new System.Windows.Forms.RadioButton();
			this.rdoFullSpeedRange = new System.Windows.Forms.RadioButton();
			this.gbTimeDomain = new System.Windows.Forms.GroupBox();
			this.cboTuningModeTD = new System.Windows.Forms.ComboBox();
			this.lblTuningModeTD = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.gbFrequencyDomain.SuspendLayout();
			this.pnlMixedMode.SuspendLayout();
			this.pnlMisfiring.SuspendLayout();
			this.pnlSubSets.SuspendLayout();
			this.gbTimeDomain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDialogueNote
			// 
			this.lblDialogueNote.AutoSize = true;
			this.lblDialogueNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.lblDialogueNote.Location = new System.Drawing.Point(19, 9);
			this.lblDialogueNote.Name = "lblDialogueNote";
			this.lblDialogueNote.Size = new System.Drawing.Size(344, 16);
			this.lblDialogueNote.TabIndex = 0;
			this.lblDialogueNote.Text = "NOTE: These settings are applied to all engines.";
			// 
			// gbFrequencyDomain
			// 
			this.gbFrequencyDomain.Controls.Add(this.lblNoteMisfiring);
			this.gbFrequencyDomain.Controls.Add(this.pnlMisfiring);
			this.gbFrequencyDomain.Controls.Add(this.cboEngineTuningMode);
			this.gbFrequencyDomain.Controls.Add(this.lblEngineTuningMode);
			this.gbFrequencyDomain.Controls.Add(this.pnlMixedMode);
			this.gbFrequencyDomain.Location = new System.Drawing.Point(13, 39);
			this.gbFrequencyDomain.Name = "gbFrequencyDomain";
			this.gbFrequencyDomain.Size = new System.Drawing.Size(561, 318);
			this.gbFrequencyDomain.TabIndex = 0;
			this.gbFrequencyDomain.TabStop = false;
			this.gbFrequencyDomain.Text = "Frequency domain calculation";
			// 
			// cboEngineTuningMode
			// 
			this.cboEngineTuningMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEngineTuningMode.FormattingEnabled = true;
			this.cboEngineTuningMode.Location = new System.Drawing.Point(320, 28);
			this.cboEngineTuningMode.Name = "cboEngineTuningMode";
			this.cboEngineTuningMode.Size = new System.Drawing.Size(185, 24);
			this.cboEngineTuningMode.TabIndex = 1;
			this.cboEngineTuningMode.SelectedIndexChanged += new System.EventHandler(this.cboEngineTuningMode_SelectedIndexChanged);
			// 
			// lblEngineTuningMode
			// 
			this.lblEngineTuningMode.AutoSize = true;
			this.lblEngineTuningMode.Location = new System.Drawing.Point(6, 32);
			this.lblEngineTuningMode.Name = "lblEngineTuningMode";
			this.lblEngineTuningMode.Size = new System.Drawing.Size(125, 16);
			this.lblEngineTuningMode.TabIndex = 0;
			this.lblEngineTuningMode.Text = "Engine tuning mode";
			// 
			// pnlMixedMode
			// 
			this.pnlMixedMode.Controls.Add(this.pnlSubSets);
			this.pnlMixedMode.Controls.Add(this.rdoRestrictedSpeedRange);
			this.pnlMixedMode.Controls.Add(this.rdoFullSpeedRange);
			this.pnlMixedMode.Location = new System.Drawing.Point(9, 52);
			this.pnlMixedMode.Name = "pnlMixedMode";
			this.pnlMixedMode.Size = new System.Drawing.Size(550, 190);
			this.pnlMixedMode.TabIndex = 8;
			// 
			// lblNoteMisfiring
			// 
			this.lblNoteMisfiring.AutoSize = true;
			this.lblNoteMisfiring.Location = new System.Drawing.Point(26, 252);
			this.lblNoteMisfiring.Name = "lblNoteMisfiring";
			this.lblNoteMisfiring.Size = new System.Drawing.Size(479, 16);
			this.lblNoteMisfiring.TabIndex = 4;
			this.lblNoteMisfiring.Text = WarningSingleFuel;
			this.lblNoteMisfiring.Visible = false;
			// 
			// pnlMisfiring
			// 
			this.pnlMisfiring.Controls.Add(this.cboTuningModeMisfiring);
			this.pnlMisfiring.Controls.Add(this.lblTuningModeMisfiring);
			this.pnlMisfiring.Controls.Add(this.chkTuningModeMisfiring);
			this.pnlMisfiring.Location = new System.Drawing.Point(26, 241);
			this.pnlMisfiring.Name = "pnlMisfiring";
			this.pnlMisfiring.Size = new System.Drawing.Size(533, 71);
			this.pnlMisfiring.TabIndex = 8;
			// 
			// cboTuningModeMisfiring
			// 
			this.cboTuningModeMisfiring.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTuningModeMisfiring.FormattingEnabled = true;
			this.cboTuningModeMisfiring.Location = new System.Drawing.Point(294, 38);
			this.cboTuningModeMisfiring.Name = "cboTuningModeMisfiring";
			this.cboTuningModeMisfiring.Size = new System.Drawing.Size(185, 24);
			this.cboTuningModeMisfiring.TabIndex = 7;
			// 
			// lblTuningModeMisfiring
			// 
			this.lblTuningModeMisfiring.AutoSize = true;
			this.lblTuningModeMisfiring.Location = new System.Drawing.Point(20, 41);
			this.lblTuningModeMisfiring.Name = "lblTuningModeMisfiring";
			this.lblTuningModeMisfiring.Size = new System.Drawing.Size(195, 16);
			this.lblTuningModeMisfiring.TabIndex = 6;
			this.lblTuningModeMisfiring.Text = "Engine tuning mode for misfiring";
			// 
			// chkTuningModeMisfiring
			// 
			this.chkTuningModeMisfiring.AutoSize = true;
			this.chkTuningModeMisfiring.Location = new System.Drawing.Point(0, 9);
			this.chkTuningModeMisfiring.Name = "chkTuningModeMisfiring";
			this.chkTuningModeMisfiring.Size = new System.Drawing.Size(312, 20);
			this.chkTuningModeMisfiring.TabIndex = 5;
			this.chkTuningModeMisfiring.Text = "Engine tuning mode settings exclude at misfiring";
			this.chkTuningModeMisfiring.UseVisualStyleBackColor = true;
			this.chkTuningModeMisfiring.CheckedChanged += new System.EventHandler(this.chkTuningModeMisfiring_CheckedChanged);
			// 
			// pnlSubSets
			// 
			this.pnlSubSets.Controls.Add(this.lblNoteSubset);
			this.pnlSubSets.Controls.Add(this.lblUnitSet2);
			this.pnlSubSets.Controls.Add(this.txtMaxRpmSet2);
			this.pnlSubSets.Controls.Add(this.lblToSet2);
			this.pnlSubSets.Controls.Add(this.txtMinRpmSet2);
			this.pnlSubSets.Controls.Add(this.lblUnitSet1);
			this.pnlSubSets.Controls.Add(this.txtMaxRpmSet1);
			this.pnlSubSets.Controls.Add(this.lblToSet1);
			this.pnlSubSets.Controls.Add(this.txtMinRpmSet1);
			this.pnlSubSets.Controls.Add(this.chkSubSet1);
			this.pnlSubSets.Controls.Add(this.chkSubSet2);
			this.pnlSubSets.Location = new System.Drawing.Point(37, 64);
			this.pnlSubSets.Name = "pnlSubSets";
			this.pnlSubSets.Size = new System.Drawing.Size(513, 119);
			this.pnlSubSets.TabIndex = 4;
			// 
			// lblNoteSubset
			// 
			this.lblNoteSubset.AutoSize = true;
			this.lblNoteSubset.Location = new System.Drawing.Point(3, 89);
			this.lblNoteSubset.Name = "lblNoteSubset";
			this.lblNoteSubset.Size = new System.Drawing.Size(430, 32);
			this.lblNoteSubset.TabIndex = 15;
			this.lblNoteSubset.Text = "NOTE: The selected RPM range(s) will only use the diesel mode.\n\rThe rest speed range will use dual fuel mode (gas && diesel mode).";
			// 
			// lblUnitSet2
			// 
			this.lblUnitSet2.AutoSize = true;
			this.lblUnitSet2.Location = new System.Drawing.Point(369, 53);
			this.lblUnitSet2.Name = "lblUnitSet2";
			this.lblUnitSet2.Size = new System.Drawing.Size(37, 16);
			this.lblUnitSet2.TabIndex = 14;
			this.lblUnitSet2.Text = "RPM";
			// 
			// txtMaxRpmSet2
			// 
			this.txtMaxRpmSet2.Decimals = 2;
			this.txtMaxRpmSet2.EditWidth = 64;
			this.txtMaxRpmSet2.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMaxRpmSet2.ForceNumeric = true;
			this.txtMaxRpmSet2.ForeColor = System.Drawing.Color.Black;
			this.txtMaxRpmSet2.FormatType = "";
			this.txtMaxRpmSet2.Location = new System.Drawing.Point(284, 49);
			this.txtMaxRpmSet2.LockNumericInput = false;
			this.txtMaxRpmSet2.Maximum = 0D;
			this.txtMaxRpmSet2.Minimum = 0D;
			this.txtMaxRpmSet2.Name = "txtMaxRpmSet2";
			this.txtMaxRpmSet2.Physical = "";
			this.txtMaxRpmSet2.RangeCheck = false;
			this.txtMaxRpmSet2.RangeCheckWarningText = null;
			this.txtMaxRpmSet2.ReadOnly = false;
			this.txtMaxRpmSet2.ScientificFormat = false;
			this.txtMaxRpmSet2.ShowToolTip = false;
			this.txtMaxRpmSet2.ShowUnit = true;
			this.txtMaxRpmSet2.Size = new System.Drawing.Size(85, 24);
			this.txtMaxRpmSet2.StorageUnit = "";
			this.txtMaxRpmSet2.TabIndex = 13;
			this.txtMaxRpmSet2.Unit = "";
			this.txtMaxRpmSet2.UnitAlignment = UnitAlignment.Right;
			this.txtMaxRpmSet2.UnitOffset = 17;
			this.txtMaxRpmSet2.Value = 0D;
			this.txtMaxRpmSet2.ValueDouble = 0D;
			// 
			// lblToSet2
			// 
			this.lblToSet2.AutoSize = true;
			this.lblToSet2.Location = new System.Drawing.Point(241, 53);
			this.lblToSet2.Name = "lblToSet2";
			this.lblToSet2.Size = new System.Drawing.Size(16, 16);
			this.lblToSet2.TabIndex = 12;
			this.lblToSet2.Text = "~";
			// 
			// txtMinRpmSet2
			// 
			this.txtMinRpmSet2.Decimals = 2;
			this.txtMinRpmSet2.EditWidth = 64;
			this.txtMinRpmSet2.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMinRpmSet2.ForceNumeric = true;
			this.txtMinRpmSet2.ForeColor = System.Drawing.Color.Black;
			this.txtMinRpmSet2.FormatType = "";
			this.txtMinRpmSet2.Location = new System.Drawing.Point(149, 49);
			this.txtMinRpmSet2.LockNumericInput = false;
			this.txtMinRpmSet2.Maximum = 0D;
			this.txtMinRpmSet2.Minimum = 0D;
			this.txtMinRpmSet2.Name = "txtMinRpmSet2";
			this.txtMinRpmSet2.Physical = "";
			this.txtMinRpmSet2.RangeCheck = false;
			this.txtMinRpmSet2.RangeCheckWarningText = null;
			this.txtMinRpmSet2.ReadOnly = false;
			this.txtMinRpmSet2.ScientificFormat = false;
			this.txtMinRpmSet2.ShowToolTip = false;
			this.txtMinRpmSet2.ShowUnit = true;
			this.txtMinRpmSet2.Size = new System.Drawing.Size(85, 24);
			this.txtMinRpmSet2.StorageUnit = "";
			this.txtMinRpmSet2.TabIndex = 11;
			this.txtMinRpmSet2.Unit = "";
			this.txtMinRpmSet2.UnitAlignment = UnitAlignment.Right;
			this.txtMinRpmSet2.UnitOffset = 17;
			this.txtMinRpmSet2.Value = 0D;
			this.txtMinRpmSet2.ValueDouble = 0D;
			// 
			// lblUnitSet1
			// 
			this.lblUnitSet1.AutoSize = true;
			this.lblUnitSet1.Location = new System.Drawing.Point(369, 15);
			this.lblUnitSet1.Name = "lblUnitSet1";
			this.lblUnitSet1.Size = new System.Drawing.Size(37, 16);
			this.lblUnitSet1.TabIndex = 9;
			this.lblUnitSet1.Text = "RPM";
			// 
			// txtMaxRpmSet1
			// 
			this.txtMaxRpmSet1.Decimals = 2;
			this.txtMaxRpmSet1.EditWidth = 64;
			this.txtMaxRpmSet1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMaxRpmSet1.ForceNumeric = true;
			this.txtMaxRpmSet1.ForeColor = System.Drawing.Color.Black;
			this.txtMaxRpmSet1.FormatType = "";
			this.txtMaxRpmSet1.Location = new System.Drawing.Point(284, 11);
			this.txtMaxRpmSet1.LockNumericInput = false;
			this.txtMaxRpmSet1.Maximum = 0D;
			this.txtMaxRpmSet1.Minimum = 0D;
			this.txtMaxRpmSet1.Name = "txtMaxRpmSet1";
			this.txtMaxRpmSet1.Physical = "";
			this.txtMaxRpmSet1.RangeCheck = false;
			this.txtMaxRpmSet1.RangeCheckWarningText = null;
			this.txtMaxRpmSet1.ReadOnly = false;
			this.txtMaxRpmSet1.ScientificFormat = false;
			this.txtMaxRpmSet1.ShowToolTip = false;
			this.txtMaxRpmSet1.ShowUnit = true;
			this.txtMaxRpmSet1.Size = new System.Drawing.Size(85, 24);
			this.txtMaxRpmSet1.StorageUnit = "";
			this.txtMaxRpmSet1.TabIndex = 8;
			this.txtMaxRpmSet1.Unit = "";
			this.txtMaxRpmSet1.UnitAlignment = UnitAlignment.Right;
			this.txtMaxRpmSet1.UnitOffset = 17;
			this.txtMaxRpmSet1.Value = 0D;
			this.txtMaxRpmSet1.ValueDouble = 0D;
			// 
			// lblToSet1
			// 
			this.lblToSet1.AutoSize = true;
			this.lblToSet1.Location = new System.Drawing.Point(241, 15);
			this.lblToSet1.Name = "lblToSet1";
			this.lblToSet1.Size = new System.Drawing.Size(16, 16);
			this.lblToSet1.TabIndex = 7;
			this.lblToSet1.Text = "~";
			// 
			// txtMinRpmSet1
			// 
			this.txtMinRpmSet1.Decimals = 2;
			this.txtMinRpmSet1.EditWidth = 64;
			this.txtMinRpmSet1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMinRpmSet1.ForceNumeric = true;
			this.txtMinRpmSet1.ForeColor = System.Drawing.Color.Black;
			this.txtMinRpmSet1.FormatType = "";
			this.txtMinRpmSet1.Location = new System.Drawing.Point(149, 11);
			this.txtMinRpmSet1.LockNumericInput = false;
			this.txtMinRpmSet1.Maximum = 0D;
			this.txtMinRpmSet1.Minimum = 0D;
			this.txtMinRpmSet1.Name = "txtMinRpmSet1";
			this.txtMinRpmSet1.Physical = "";
			this.txtMinRpmSet1.RangeCheck = false;
			this.txtMinRpmSet1.RangeCheckWarningText = null;
			this.txtMinRpmSet1.ReadOnly = false;
			this.txtMinRpmSet1.ScientificFormat = false;
			this.txtMinRpmSet1.ShowToolTip = false;
			this.txtMinRpmSet1.ShowUnit = true;
			this.txtMinRpmSet1.Size = new System.Drawing.Size(85, 24);
			this.txtMinRpmSet1.StorageUnit = "";
			this.txtMinRpmSet1.TabIndex = 6;
			this.txtMinRpmSet1.Unit = "";
			this.txtMinRpmSet1.UnitAlignment = UnitAlignment.Right;
			this.txtMinRpmSet1.UnitOffset = 17;
			this.txtMinRpmSet1.Value = 0D;
			this.txtMinRpmSet1.ValueDouble = 0D;
			// 
			// chkSubSet1
			// 
			this.chkSubSet1.AutoSize = true;
			this.chkSubSet1.Location = new System.Drawing.Point(3, 13);
			this.chkSubSet1.Name = "chkSubSet1";
			this.chkSubSet1.Size = new System.Drawing.Size(114, 20);
			this.chkSubSet1.TabIndex = 5;
			this.chkSubSet1.Text = "RPM range #1";
			this.chkSubSet1.UseVisualStyleBackColor = true;
			this.chkSubSet1.CheckedChanged += new System.EventHandler(this.chkSubSet1_CheckedChanged);
			// 
			// chkSubSet2
			// 
			this.chkSubSet2.AutoSize = true;
			this.chkSubSet2.Location = new System.Drawing.Point(3, 51);
			this.chkSubSet2.Name = "chkSubSet2";
			this.chkSubSet2.Size = new System.Drawing.Size(114, 20);
			this.chkSubSet2.TabIndex = 10;
			this.chkSubSet2.Text = "RPM range #2";
			this.chkSubSet2.UseVisualStyleBackColor = true;
			this.chkSubSet2.CheckedChanged += new System.EventHandler(this.chkSubSet2_CheckedChanged);
			this.chkSubSet2.EnabledChanged += new System.EventHandler(this.chkSubSet2_EnabledChanged);
			// 
			// rdoRestrictedSpeedRange
			// 
			this.rdoRestrictedSpeedRange.AutoSize = true;
			this.rdoRestrictedSpeedRange.Location = new System.Drawing.Point(17, 37);
			this.rdoRestrictedSpeedRange.Name = "rdoRestrictedSpeedRange";
			this.rdoRestrictedSpeedRange.Size = new System.Drawing.Size(353, 20);
			this.rdoRestrictedSpeedRange.TabIndex = 3;
			this.rdoRestrictedSpeedRange.TabStop = true;
			this.rdoRestrictedSpeedRange.Text = "Apply only diesel mode in the following speed range(s)";
			this.rdoRestrictedSpeedRange.UseVisualStyleBackColor = true;
			this.rdoRestrictedSpeedRange.Click += new System.EventHandler(this.rdoRestrictedSpeedRange_Click);
			// 
			// rdoFullSpeedRange
			// 
			this.rdoFullSpeedRange.AutoSize = true;
			this.rdoFullSpeedRange.Location = new System.Drawing.Point(17, 6);
			this.rdoFullSpeedRange.Name = "rdoFullSpeedRange";
			this.rdoFullSpeedRange.Size = new System.Drawing.Size(331, 20);
			this.rdoFullSpeedRange.TabIndex = 2;
			this.rdoFullSpeedRange.TabStop = true;
			this.rdoFullSpeedRange.Text = "Apply gas && diesel mode in complete speed range";
			this.rdoFullSpeedRange.UseVisualStyleBackColor = true;
			this.rdoFullSpeedRange.Click += new System.EventHandler(this.rdoFullSpeedRange_Click);
			// 
			// gbTimeDomain
			// 
			this.gbTimeDomain.Controls.Add(this.cboTuningModeTD);
			this.gbTimeDomain.Controls.Add(this.lblTuningModeTD);
			this.gbTimeDomain.Location = new System.Drawing.Point(13, 375);
			this.gbTimeDomain.Name = "gbTimeDomain";
			this.gbTimeDomain.Size = new System.Drawing.Size(561, 60);
			this.gbTimeDomain.TabIndex = 1;
			this.gbTimeDomain.TabStop = false;
			this.gbTimeDomain.Text = "Time domain calculation";
			// 
			// cboTuningModeTD
			// 
			this.cboTuningModeTD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTuningModeTD.FormattingEnabled = true;
			this.cboTuningModeTD.Location = new System.Drawing.Point(320, 23);
			this.cboTuningModeTD.Name = "cboTuningModeTD";
			this.cboTuningModeTD.Size = new System.Drawing.Size(185, 24);
			this.cboTuningModeTD.TabIndex = 1;
			// 
			// lblTuningModeTD
			// 
			this.lblTuningModeTD.AutoSize = true;
			this.lblTuningModeTD.Location = new System.Drawing.Point(6, 27);
			this.lblTuningModeTD.Name = "lblTuningModeTD";
			this.lblTuningModeTD.Size = new System.Drawing.Size(125, 16);
			this.lblTuningModeTD.TabIndex = 0;
			this.lblTuningModeTD.Text = "Engine tuning mode";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(389, 450);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(497, 450);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(22, 450);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(280, 23);
			this.btnApply.TabIndex = 5;
			this.btnApply.Text = "Apply these settings also to the other diesel";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Visible = false;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// DlgEngineTuningMode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 485);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.gbTimeDomain);
			this.Controls.Add(this.gbFrequencyDomain);
			this.Controls.Add(this.lblDialogueNote);
			this.Name = "DlgEngineTuningMode";
			this.Text = "Engine tuning mode setting";
			this.gbFrequencyDomain.ResumeLayout(false);
			this.gbFrequencyDomain.PerformLayout();
			this.pnlMixedMode.ResumeLayout(false);
			this.pnlMixedMode.PerformLayout();
			this.pnlMisfiring.ResumeLayout(false);
			this.pnlMisfiring.PerformLayout();
			this.pnlSubSets.ResumeLayout(false);
			this.pnlSubSets.PerformLayout();
			this.gbTimeDomain.ResumeLayout(false);
			this.gbTimeDomain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
