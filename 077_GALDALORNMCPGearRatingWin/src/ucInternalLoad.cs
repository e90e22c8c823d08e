/*
 * Provides a tab page for one load case's internal load factors: load sharing, mesh stiffness, the
 * dynamic factor Kv, and the face and transverse load distribution factors. UpdateFromData copies
 * LoadData and its CommonClassNoteData into the controls, and ShowPage runs it first. UpdateToData
 * copies the controls back; HidePage calls it, and so do most dialog paths. The Leave handlers
 * write single fields straight away, clamping some values at zero. The calculation buttons pick a
 * dialog by gear type and calculation standard, then take the result from the dialog or from
 * ClassNote_41_2. The _dataLoaded flag mutes the Kv method combo handler while UpdateFromData
 * fills the controls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.GearRating.Win.Dialogs;

namespace GALDALOR.NMCP.GearRating.Win
{
	public class ucInternalLoad : TabPageBaseClass
	{
		private Data _data;
		/// <summary>
		/// Stored but not read anywhere in this class; _loaddata is the object the page edits.
		/// </summary>
		private int _loadcase;
		private LoadData _loaddata;
		/// <summary>
		/// False while UpdateFromData fills the controls and true after it.
		/// cboKvMethod_SelectedIndexChanged returns early while this is false, so loading a saved
		/// method opens no dialog and writes nothing back.
		/// </summary>
		private bool _dataLoaded;
		/// <summary>
		/// Starts as _loaddata.CommonClassNoteData and is reloaded from it by UpdateFromData.
		/// DynamicFactorGeneralMethod can point it at the ice class data instead.
		/// </summary>
		private CommonClassNoteData _commonClassNoteData;

		private IContainer components;
		private NMCPLabel lbLoadSharingFactor;
		private TextBoxNumeric txtLoadSharingFactor;
		private EnumComboBox cboKvMethod;
		private TextBoxNumeric txtMaxStiffness;
		private TextBoxNumeric txtMeanMeshStiffness;
		private TextBoxNumeric txtDynamicFactor;
		private TextBoxNumeric txtMinFaceloadFactor;
		private TextBoxNumeric txtMaxFaceloadFactor;
		private TextBoxNumeric txtFaceloadFactor;
		private TextBoxNumeric txtToothRootDistribution;
		private TextBoxNumeric txtTransLoadDistribution;
		private TextBoxNumeric txtTransToothRootFactor;
		private TextBoxNumeric txtApproxDistribution;
		private Button btnCalcStiffness;
		private Button btnCalcDynamic;
		private Button btnUseMinKHb;
		private Button btnUseMaxKHb;
		private Button btnCalcKHB;
		private Button btnUseAdvanced;
		private NMCPLabel lbMaxStiffness;
		private NMCPLabel lbKvMethod;
		private NMCPLabel lbMeanMeshStiffness;
		private NMCPLabel lbFaceloadFactor;
		private NMCPLabel lbMaxFaceloadFactor;
		private NMCPLabel lbMinFaceloadFactor;
		private NMCPLabel lbDynamicFactor;
		private NMCPLabel lbApproxDistribution;
		private NMCPLabel lbTransToothRootFactor;
		private NMCPLabel lbTransLoadDistribution;
		private NMCPLabel lbToothRootDistribution;
		private BindingSource loadDataBindingSource;
		private CheckBox chkToothRootDistribution;
		private NMCPLabel lblBveff;
		private TextBoxNumeric txtBveff;

		public ucInternalLoad(Data data, int loadcase)
		{
			_data = data;
			_loadcase = loadcase;
			_loaddata = _data.GetLoadData(loadcase);
			Text = "Internal";
			_commonClassNoteData = _loaddata.CommonClassNoteData;

			InitializeComponent();
			// Entries are added in this order, so index 0 is Direct;
			// cboKvMethod_SelectedIndexChanged relies on that when it forces index 0.
			cboKvMethod.AddEnumString("1. Direct input", EstimationMethod.Direct);
			cboKvMethod.AddEnumString("2. Simple approx. for slow speed gears", EstimationMethod.Simple);
			cboKvMethod.AddEnumString("3. General method, single stage gears", EstimationMethod.General);
			cboKvMethod.AddEnumString("4. Input of critical speeds", EstimationMethod.Input);
			
			_data.GearTypeChanged += _data_GearTypeChanged;
			// Called once by hand so the rows match the current gear type before the page is first
			// shown.
			_data_GearTypeChanged(null, null);

			loadDataBindingSource.DataSource = _loaddata;
			// On this first run the min and max text boxes still hold the designer's 0. If the
			// range cannot be computed, the clamps in K_HBetaRange leave them at 1 and 1.2.
			K_HBetaRange();

			//Move the bevel load sharing factor to the same position of the cylindrical load sharing factor
			lblBveff.Location = lbLoadSharingFactor.Location;
			txtBveff.Location = txtLoadSharingFactor.Location;
		}

		public void _data_GearTypeChanged(object sender, EventArgs e)
		{
			// The simple min/max KHb rows and their apply buttons show only for cylindrical gears
			// and when Utilities.IsCaldeLioUser is true.
			bool visible = _data.GearType == GearType.Cylindrical && Utilities.IsCaldeLioUser;
			// Every one of these controls takes the same flag, so the simple KHb rows appear and
			// disappear as a unit.
			lbMinFaceloadFactor.Visible = lbMaxFaceloadFactor.Visible = txtMinFaceloadFactor.Visible = txtMaxFaceloadFactor.Visible = btnUseMinKHb.Visible = btnUseMaxKHb.Visible = visible;

			if (DataUtility.IsCylGear(_data.GearType))
			{
				btnCalcKHB.Visible = false;
				lbTransLoadDistribution.String = "Transversal load distr. factor for contact stresses, K|3H|4a|1 (unknown = -1)";
				lbTransToothRootFactor.String = "Transversal load distr. factor for tooth root stresses, K|3F|4a|1 (unknown = -1)";
				// Only the text boxes are reset here, to -1 for cylindrical gears and to 0
				// otherwise. LoadData changes when a Leave handler or UpdateToData copies the
				// boxes back.
				txtTransToothRootFactor.Value = -1;
				txtTransLoadDistribution.Value = -1;
			}
			else
			{
				btnCalcKHB.Visible = true;
				lbTransLoadDistribution.String = "Transversal load distribution factor for contact stresses, K|3H|4a|1";
				lbTransToothRootFactor.String = "Transversal load distribution factor for tooth root stresses, K|3F|4a|1";
				txtTransToothRootFactor.Value = 0;
				txtTransLoadDistribution.Value = 0;
			}
		}

		private void ToggleKvButton()
		{
			if (cboKvMethod.SelectedIndex >= 0)
			{
				EstimationMethod method = (EstimationMethod)cboKvMethod.GetSelectedValue();
				// The button's Enabled state and the Kv box's ReadOnly take the same value. It is
				// true only for a method other than Direct when both stiffnesses are above zero;
				// then Kv must come from the calculation, not from typing.
				btnCalcDynamic.Enabled = txtDynamicFactor.ReadOnly = method != EstimationMethod.Direct && (txtMaxStiffness.Value > 0 && txtMeanMeshStiffness.Value > 0);
			}
			else
			{
				btnCalcDynamic.Enabled = false;
			}
		}

		private void btnCalcStiffness_Click(object sender, EventArgs e)
		{
			// Cylindrical gears use dlgStiffness. Other gears use the ISO 10300 dialog under ISO
			// and the bevel dialog otherwise. On OK, each branch writes both stiffnesses to the
			// text box and the shared data together.
			if (DataUtility.IsCylGear(_data.GearType))
			{
				dlgStiffness dlg = new dlgStiffness(_data, _loaddata);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value = dlg.SinglePairStiffness;
					_commonClassNoteData.MeanMeshStiffness = txtMeanMeshStiffness.Value = dlg.MeanMeshStiffness;
				}
			}
			else if (_data.CalculationStandard == CalculationStandard.Iso)
			{
				dlgStiffnessISO10300 dlg = new dlgStiffnessISO10300(_loaddata, _data);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value = dlg.SinglePairStiffness;
					_commonClassNoteData.MeanMeshStiffness = txtMeanMeshStiffness.Value = dlg.MeanMeshStiffness;
				}
			}
			else
			{
				dlgStiffnessBevel dlg = new dlgStiffnessBevel(_loaddata, _data);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value = dlg.SinglePairStiffness;
					_commonClassNoteData.MeanMeshStiffness = txtMeanMeshStiffness.Value = dlg.MeanMeshStiffness;
				}
			}

			// Runs even after Cancel, because the stiffness values gate the Kv button.
			ToggleKvButton();
		}

		private void btnCalcDynamic_Click(object sender, EventArgs e)
		{
			if (cboKvMethod.SelectedIndex >= 0)
			{
				EstimationMethod method = (EstimationMethod)((ComboItemWrapper)cboKvMethod.SelectedItem).Value;
				// The chosen method is stored before any dialog opens, so it is kept even if the
				// dialog is cancelled.
				_commonClassNoteData.DynamicFactorEstimationMethod = method;
				ClassNote_41_2 cn = new ClassNote_41_2(_data);

				switch ((EstimationMethod)cboKvMethod.GetSelectedValue())
				{
					case EstimationMethod.Direct:
						// Direct has no dialog; the call only refreshes the button and the box's
						// editability.
						ToggleKvButton();
						break;
					case EstimationMethod.Simple:
						dlgInternalSimple dlg = new dlgInternalSimple(_data, _loaddata);
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							// The simple method takes Kv from the dialog itself. The General and
							// Input branches instead recompute it with K_v_factor from the data
							// their dialogs updated.
							txtDynamicFactor.Value = dlg.CalculatedKv;
							// Copies every control back, not just Kv, so values typed elsewhere on
							// the page are saved too.
							UpdateToData();
						}
						break;
					case EstimationMethod.General:

						if (_data.CalculationStandard == CalculationStandard.Iso)
						{
							Form dlgRelative;
							if (cn.IsCylGear())
							{
								dlgRelative = new DlgRelativeMass(_loaddata, _data);
								DynamicFactorGeneralMethod(cn, dlgRelative);
							}
							else
							{
								dlgRelative = new DlgRelativeMassIso10300(_loaddata, _data);
								DynamicFactorGeneralMethod(cn, dlgRelative);
							}
						}
						else
						{
							if (cn.IsCylGear())
							{
								dlgInternalGeneral dlgCyl = new dlgInternalGeneral(_data.GearType, _loaddata, _data);
								if (dlgCyl.ShowDialog() == DialogResult.OK)
								{
									txtDynamicFactor.Value = cn.K_v_factor(_loaddata, 0);
									UpdateToData();
								}							
							}
							else
							{
								dlgInternalGeneralBevel dlgGBevel = new dlgInternalGeneralBevel(_loaddata, _data);
								if (dlgGBevel.ShowDialog() == DialogResult.OK)
								{
									txtDynamicFactor.Value = cn.K_v_factor(_loaddata, 0);
									UpdateToData();
								}
							}
							
						}

						break;
					case EstimationMethod.Input:
						dlgInternalInput dlgI = new dlgInternalInput(_loaddata, _data);
						if (dlgI.ShowDialog() == DialogResult.OK)
						{
							txtDynamicFactor.Value = cn.K_v_factor(_loaddata, 0);
							UpdateToData();
						}
						break;
				}
			}
		}

		private void DynamicFactorGeneralMethod(ClassNote_41_2 cn, Form dlg)
		{
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Picks which object receives the values before UpdateToData runs. With the ice
				// extension, UpdateToData also assigns the ice class object to
				// _loaddata.CommonClassNoteData.
				_commonClassNoteData = cn.IsIceExtension ? _data.IceClassData.CommonClassNoteData : _loaddata.CommonClassNoteData;
				txtDynamicFactor.Value = cn.K_v_factor(_loaddata, 0);
				UpdateToData();
			}
		}

		private void FixKFbLocally()
		{
			ClassNote_41_2 cn = new ClassNote_41_2(_data);
			// KFb is derived from KHb only when the standard is not ISO 10300, direct input is
			// off, and FixKFb gives a non-zero result. In every other case the existing KFb is
			// kept.
			if (!cn.IsIso10300() && !_loaddata.ManualInputKFb && cn.FixKFb(txtFaceloadFactor.Value) != 0)
			{
				txtToothRootDistribution.Value = cn.FixKFb(txtFaceloadFactor.Value);
				_loaddata.KFb = txtToothRootDistribution.Value;
			}
		}

		private void btnUseMinKHb_Click(object sender, EventArgs e)
		{
			// Sets the data and the text box to the read-only minimum. FixKFbLocally then
			// rederives KFb from the new KHb.
			_loaddata.KHb = txtFaceloadFactor.Value = txtMinFaceloadFactor.Value;
			FixKFbLocally();
		}

		private void btnUseMaxKHb_Click(object sender, EventArgs e)
		{
			_loaddata.KHb = txtFaceloadFactor.Value = txtMaxFaceloadFactor.Value;
			FixKFbLocally();
		}

		private void btnCalcKHB_Click(object sender, EventArgs e)
		{
			if ((_data.CalculationStandard == CalculationStandard.Iso) && !DataUtility.IsCylGear(_data.GearType))
			{
				dlgCalKhbISO10300 dlg = new dlgCalKhbISO10300(_loaddata, _data);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ClassNote_41_2 cn41_2 = new ClassNote_41_2(_data);
					// The ISO bevel path computes KHb, then KFb from that KHb, then the transverse
					// factors.
					_loaddata.KHb = cn41_2.CalKhBetaISO10300(_loaddata.CommonClassNoteData);
					_loaddata.KFb = cn41_2.CalKfBetaISO10300(_loaddata.CommonClassNoteData, _loaddata.KHb);
					// Both transverse factors are reset to -1 before recomputing, and KF_Alfa
					// reads _loaddata while KHa is still -1. Swapping the two calls below would
					// change what each one sees.
					_loaddata.KHa = _loaddata.KFa = -1;
					_loaddata.KFa = cn41_2.KF_Alfa(_loaddata);
					_loaddata.KHa = cn41_2.KH_Alfa(_loaddata);
					// Reloads every control from _loaddata, so the new factors show and the
					// _dataLoaded guard stays intact.
					UpdateFromData();
				}
			}
			else
			{
				dlgCalculateKHB dlg = new dlgCalculateKHB(_loaddata);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					int KTest = dlg.KTest;
					int Gears = dlg.Gears;

					_commonClassNoteData.Beff = dlg.Beff;
					// Beff is read as a percentage and turned into a fraction held between 0 and
					// 0.9. For example, Beff 75 gives 0.75, 95 gives 0.9, and -5 gives 0.
					double val = Math.Max(Math.Min(_commonClassNoteData.Beff / 100, 0.9d), 0d);

					if (KTest == 0)
					{
						_loaddata.KTest = 1;
					}
					else if (KTest == 1)
					{
						// For val 0.75 this gives KTest = 1 + 0.4 × 0.15 = 1.06. A KTest choice
						// other than 0, 1 or 2 leaves _loaddata.KTest unchanged.
						_loaddata.KTest = 1 + 0.4 * (val - 0.6);
					}
					else if (KTest == 2)
					{
						_loaddata.KTest = 1.2;
					}

					// A Gears value of 1 sets both transverse factors to 1.1; any other value sets
					// them to 1.
					double bevPinion = (Gears == 1) ? 1.1 : 1;

					_loaddata.KTestTag = KTest;
					_loaddata.BevKFType = Gears;

					double dbl;
					txtTransToothRootFactor.Value = txtTransLoadDistribution.Value = bevPinion;

					_loaddata.KFa = _loaddata.KHa = dbl = bevPinion;
					// Continuing the example: 1.85 × (1.85 - 0.75) × 1.06 ≈ 2.157 becomes KHb. The
					// UpdateFromData call afterwards reloads all boxes from _loaddata.
					txtFaceloadFactor.Value = _loaddata.KHb = dbl = 1.85 * (1.85 - val) * _loaddata.KTest;
					FixKFbLocally();
					UpdateFromData();
				}
			}
		}

		private void btnUseAdvanced_Click(object sender, EventArgs e)
		{
		}

		private void cboKvMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_dataLoaded)
			{
				return;
			}
			
			if (cboKvMethod.SelectedIndex >= 0)
			{
				EstimationMethod method = (EstimationMethod)cboKvMethod.GetSelectedValue();
				// A method other than Direct needs both stiffnesses. If either is zero or below,
				// the combo is pushed back to Direct; that nested SelectedIndexChanged call then
				// runs this handler again.
				if (txtMaxStiffness.Value <= 0 || txtMeanMeshStiffness.Value <= 0)
				{
					method = EstimationMethod.Direct;
					cboKvMethod.SelectedIndex = 0;
				}

				txtDynamicFactor.ReadOnly = method != EstimationMethod.Direct || txtMaxStiffness.Value <= 0 || txtMeanMeshStiffness.Value <= 0;
				// ToggleKvButton sets ReadOnly again from the same inputs, and the test below
				// reads its result. For Direct the box gets focus for typing. Otherwise the chosen
				// calculation dialog opens at once.
				ToggleKvButton();
				if (!txtDynamicFactor.ReadOnly)
				{
					txtDynamicFactor.Focus();
				}
				else
				{
					btnCalcDynamic_Click(null, null);
				}
			}

			UpdateToData();
		}

		private void ucInternalLoad_VisibleChanged(object sender, EventArgs e)
		{
			K_HBetaRange();
		}

		private bool K_HBetaRange()
		{

			bool bReturn = true;
			// The range is computed only for a positive ratio and a positive reference diameter.
			// If either is missing, the values already in the boxes are just clamped below.
			if (_data.Ratio > 0)
			{
				// F_tm as per 21.5.1.7.6 Eq. 
				double F_tm_tangential = new ClassNote_41_2(_data).F_t_TangentLoad(_loaddata);
				double HelixAngle = _data.HelixAngle * ClassNote_41_2.DEG2RAD;
				// Reference diameter d = z × m / cos β. For example, 20 teeth, module 10 and a
				// zero helix angle give d = 200.
				double d = _data.PTeeth * _data.Module / Math.Cos(HelixAngle);
				if (d > 0)
				{
					// w_Btn
					double w_Btem = (F_tm_tangential * (_data.Ratio + 1) / (_data.CommonFacewidth * d * _data.Ratio));

					// With the numbers above, min = 1 + 10/120 + 100/600 ≈ 1.25 and max = 1.2 +
					// 0.1 + 300/600 = 1.8. A zero tangential load makes the last term infinite,
					// and the clamp then yields 2.
					txtMinFaceloadFactor.Value = 1 + Math.Sqrt((double)_data.CommonFacewidth) / 120d + (double)_data.CommonFacewidth / (2 * w_Btem * d);

					txtMaxFaceloadFactor.Value = 1.2 + (double)_data.CommonFacewidth / 1000d + 3d * (double)_data.CommonFacewidth / (2 * w_Btem * d);
				}
			}

			// Min is clamped to [1, 2] and max to [1.2, 2], and both are stored in LoadData as
			// well as shown.
			_loaddata.SimpleKHbMin = txtMinFaceloadFactor.Value = Math.Min(Math.Max(txtMinFaceloadFactor.Value, 1), 2);
			_loaddata.SimpleKHbMax = txtMaxFaceloadFactor.Value = Math.Min(Math.Max(txtMaxFaceloadFactor.Value, 1.2), 2);

			return bReturn;
		}

		public void UpdateToData()
		{
			_commonClassNoteData.LoadSharingFactor = txtLoadSharingFactor.Value;
			_commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value;
			_commonClassNoteData.MeanMeshStiffness = txtMeanMeshStiffness.Value;
			_commonClassNoteData.DynamicFactorEstimationMethod = (EstimationMethod)cboKvMethod.GetSelectedValue();
			_commonClassNoteData.DynamicFactor = txtDynamicFactor.Value;
			// Assigning the working object back keeps _loaddata pointing at whatever
			// DynamicFactorGeneralMethod last selected.
			_loaddata.CommonClassNoteData = _commonClassNoteData;

			_loaddata.SimpleKHbMin = txtMinFaceloadFactor.Value;
			_loaddata.SimpleKHbMax = txtMaxFaceloadFactor.Value;
			_loaddata.KHb = txtFaceloadFactor.Value;
			_loaddata.KFb = txtToothRootDistribution.Value;
			_loaddata.ManualInputKFb = chkToothRootDistribution.Checked;
			_loaddata.KHa = txtTransLoadDistribution.Value;
			_loaddata.KFa = txtTransToothRootFactor.Value;
			_loaddata.AdvancedKHb = txtApproxDistribution.Value;
			// Beff is copied from the box only under ISO. Under other standards, Beff keeps the
			// value btnCalcKHB_Click stored from its dialog.
			if(_data.CalculationStandard==CalculationStandard.Iso)
            {
				_loaddata.CommonClassNoteData.Beff = txtBveff.Value;
            }
		}

		public void UpdateFromData()
		{
			_commonClassNoteData = _loaddata.CommonClassNoteData;
			// Selecting the combo below must not trigger its handler, which would open a dialog or
			// write half-loaded values back.
			_dataLoaded = false;
			txtLoadSharingFactor.Value = _commonClassNoteData.LoadSharingFactor;
			txtMaxStiffness.Value = _commonClassNoteData.MaxSinglePairStiffness;
			txtMeanMeshStiffness.Value = _commonClassNoteData.MeanMeshStiffness;
			cboKvMethod.Select((int)_commonClassNoteData.DynamicFactorEstimationMethod);
			txtDynamicFactor.Value = _commonClassNoteData.DynamicFactor;

			txtMinFaceloadFactor.Value = _loaddata.SimpleKHbMin;
			txtMaxFaceloadFactor.Value = _loaddata.SimpleKHbMax;
			txtFaceloadFactor.Value = _loaddata.KHb;
			txtToothRootDistribution.Value = _loaddata.KFb;
			chkToothRootDistribution.Checked = _loaddata.ManualInputKFb;
			txtTransLoadDistribution.Value = _loaddata.KHa;
			txtTransToothRootFactor.Value = _loaddata.KFa;
			txtApproxDistribution.Value = _loaddata.AdvancedKHb;

			txtBveff.Value = _loaddata.CommonClassNoteData.Beff;

            _dataLoaded = true;
            // Runs after the flag is restored, so the Kv button reflects the loaded method and
            // stiffnesses.
            ToggleKvButton();
		}

		public void UpdateCalculated()
		{
		}

        private void txtLoadSharingFactor_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.LoadSharingFactor = txtLoadSharingFactor.Value = Math.Max(txtLoadSharingFactor.Value, 0);
        }

        private void txtMaxStiffness_Leave(object sender, EventArgs e)
        {
            // Negative entries become 0. The Kv button is rechecked because it depends on both
            // stiffnesses.
            _commonClassNoteData.MaxSinglePairStiffness = txtMaxStiffness.Value = Math.Max(txtMaxStiffness.Value, 0);
            ToggleKvButton();
        }

        private void txtMeanMeshStiffness_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.MeanMeshStiffness = txtMeanMeshStiffness.Value = Math.Max(txtMeanMeshStiffness.Value, 0);
            ToggleKvButton();
        }

        private void txtDynamicFactor_Leave(object sender, EventArgs e)
        {
            _commonClassNoteData.DynamicFactor = txtDynamicFactor.Value = Math.Max(txtDynamicFactor.Value, 0);
        }

        private void txtFaceloadFactor_Leave(object sender, EventArgs e)
        {
            _loaddata.KHb = txtFaceloadFactor.Value = Math.Max(txtFaceloadFactor.Value, 0);
            // A new KHb can change the derived KFb.
            FixKFbLocally();
        }

        private void txtToothRootDistribution_Leave(object sender, EventArgs e)
        {
            _loaddata.KFb = txtToothRootDistribution.Value = Math.Max(txtToothRootDistribution.Value, 0);
        }

        private void txtTransLoadDistribution_Leave(object sender, EventArgs e)
        {
            // Unlike the other factors this one is not clamped, so the -1 value for cylindrical
            // gears can be entered.
            _loaddata.KHa = txtTransLoadDistribution.Value;
        }

        private void txtTransToothRootFactor_Leave(object sender, EventArgs e)
        {
            _loaddata.KFa = txtTransToothRootFactor.Value;
        }

        public override void ShowPage()
        {
            UpdateFromData();

			// For the General and Input methods, Kv is recomputed from current data on every show
			// and rounded to two decimals in both the box and the data.
			if (_commonClassNoteData?.DynamicFactorEstimationMethod == EstimationMethod.General || _commonClassNoteData?.DynamicFactorEstimationMethod == EstimationMethod.Input)
			{
				ClassNote_41_2 cn = new ClassNote_41_2(_data);
				txtDynamicFactor.Value = _commonClassNoteData.DynamicFactor = Math.Round(cn.K_v_factor(_loaddata, 0), 2);
			}

			// ISO bevel gears hide the direct input checkbox and the load sharing row, and KFb
			// stays editable. Otherwise KFb is editable only while direct input is checked.
			if(!DataUtility.IsCylGear(_data.GearType) && _data.CalculationStandard == CalculationStandard.Iso)
            {
				chkToothRootDistribution.Visible = false;
				txtToothRootDistribution.ReadOnly = false;
				lbLoadSharingFactor.Visible = txtLoadSharingFactor.Visible = false;
            }
			else
            {
				chkToothRootDistribution.Visible = true;
				txtToothRootDistribution.ReadOnly = !_loaddata.ManualInputKFb;
				lbLoadSharingFactor.Visible = txtLoadSharingFactor.Visible = true;
			}

			lblBveff.Visible = txtBveff.Visible = !DataUtility.IsCylGear(_data.GearType) && _data.CalculationStandard == CalculationStandard.Iso;

			// Runs after UpdateFromData so the derivation, the range and the button state work on
			// freshly loaded values.
			FixKFbLocally();
            UpdateCalculated();
            K_HBetaRange();
            ToggleKvButton();
        }

        public override void HidePage()
        {
            UpdateToData();
        }

        private void chkToothRootDistribution_CheckedChanged(object sender, EventArgs e)
        {
            // Turning direct input off lets FixKFbLocally overwrite KFb from KHb again.
            _loaddata.ManualInputKFb = chkToothRootDistribution.Checked;
            txtToothRootDistribution.ReadOnly = !_loaddata.ManualInputKFb;
            FixKFbLocally();
        }

        private void txtBveff_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Writes on every change rather than on Leave.
            _loaddata.CommonClassNoteData.Beff = txtBveff.Value;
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
		/// Builds and places the controls, scaling every position and size through
		/// ControlHelper.GetScaledValue. Several boxes bind their Tag, not Value, to LoadData
		/// properties through loadDataBindingSource. The Kv box and the min and max boxes start
		/// read-only, and the KHB calculation button and the advanced row start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.lbLoadSharingFactor = new NMCPLabel();
			this.txtLoadSharingFactor = new TextBoxNumeric();
			this.loadDataBindingSource = new BindingSource(this.components);
			this.cboKvMethod = new EnumComboBox();
			this.txtMaxStiffness = new TextBoxNumeric();
			this.txtMeanMeshStiffness = new TextBoxNumeric();
			this.txtDynamicFactor = new TextBoxNumeric();
			this.txtMinFaceloadFactor = new TextBoxNumeric();
			this.txtMaxFaceloadFactor = new TextBoxNumeric();
			this.txtFaceloadFactor = new TextBoxNumeric();
			this.txtToothRootDistribution = new TextBoxNumeric();
			this.txtTransLoadDistribution = new TextBoxNumeric();
			this.txtTransToothRootFactor = new TextBoxNumeric();
			this.txtApproxDistribution = new TextBoxNumeric();
			this.btnCalcStiffness = new Button();
			this.btnCalcDynamic = new Button();
			this.btnUseMinKHb = new Button();
			this.btnUseMaxKHb = new Button();
			this.btnCalcKHB = new Button();
			this.btnUseAdvanced = new Button();
			this.lbMaxStiffness = new NMCPLabel();
			this.lbKvMethod = new NMCPLabel();
			this.lbMeanMeshStiffness = new NMCPLabel();
			this.lbFaceloadFactor = new NMCPLabel();
			this.lbMaxFaceloadFactor = new NMCPLabel();
			this.lbMinFaceloadFactor = new NMCPLabel();
			this.lbDynamicFactor = new NMCPLabel();
			this.lbApproxDistribution = new NMCPLabel();
			this.lbTransToothRootFactor = new NMCPLabel();
			this.lbTransLoadDistribution = new NMCPLabel();
			this.lbToothRootDistribution = new NMCPLabel();
			this.chkToothRootDistribution = new CheckBox();
			this.lblBveff = new NMCPLabel();
			this.txtBveff = new TextBoxNumeric();
			((ISupportInitialize)(this.loadDataBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// lbLoadSharingFactor
			// 
			this.lbLoadSharingFactor.Adjustment = TextAdjustment.Left;
			this.lbLoadSharingFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(4));
			this.lbLoadSharingFactor.Name = "lbLoadSharingFactor";
			this.lbLoadSharingFactor.ShowToolTip = false;
			this.lbLoadSharingFactor.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
			this.lbLoadSharingFactor.String = "Load sharing factor, K|4g";
			this.lbLoadSharingFactor.TabIndex = 19;
			this.lbLoadSharingFactor.TabStop = false;
			this.lbLoadSharingFactor.Tooltip = "";
			// 
			// txtLoadSharingFactor
			// 
			this.txtLoadSharingFactor.Decimals = 2;
			this.txtLoadSharingFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtLoadSharingFactor.Font = new Font("Verdana", 8.25F);
			this.txtLoadSharingFactor.ForceNumeric = true;
			this.txtLoadSharingFactor.ForeColor = Color.Black;
			this.txtLoadSharingFactor.FormatType = "";
			this.txtLoadSharingFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(3));
			this.txtLoadSharingFactor.LockNumericInput = false;
			this.txtLoadSharingFactor.Maximum = 0D;
			this.txtLoadSharingFactor.Minimum = 0D;
			this.txtLoadSharingFactor.Name = "txtLoadSharingFactor";
			this.txtLoadSharingFactor.Physical = "";
			this.txtLoadSharingFactor.RangeCheck = false;
			this.txtLoadSharingFactor.RangeCheckWarningText = null;
			this.txtLoadSharingFactor.ReadOnly = false;
			this.txtLoadSharingFactor.ScientificFormat = false;
			this.txtLoadSharingFactor.ShowToolTip = false;
			this.txtLoadSharingFactor.ShowUnit = true;
			this.txtLoadSharingFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtLoadSharingFactor.StorageUnit = "";
			this.txtLoadSharingFactor.TabIndex = 0;
			this.txtLoadSharingFactor.Unit = "";
			this.txtLoadSharingFactor.UnitAlignment = UnitAlignment.Left;
			this.txtLoadSharingFactor.UnitOffset = 17;
			this.txtLoadSharingFactor.Value = 0D;
			this.txtLoadSharingFactor.ValueDouble = 0D;
			this.txtLoadSharingFactor.Leave += new EventHandler(this.txtLoadSharingFactor_Leave);
			// 
			// loadDataBindingSource
			// 
			this.loadDataBindingSource.DataSource = typeof(LoadData);
			// 
			// cboKvMethod
			// 
			this.cboKvMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboKvMethod.DropDownWidth = 300;
			this.cboKvMethod.FormattingEnabled = true;
			this.cboKvMethod.Location = new Point(ControlHelper.GetScaledValue(458), ControlHelper.GetScaledValue(84));
			this.cboKvMethod.Name = "cboKvMethod";
			this.cboKvMethod.Size = new Size(ControlHelper.GetScaledValue(175), ControlHelper.GetScaledValue(24));
			this.cboKvMethod.TabIndex = 4;
			this.cboKvMethod.SelectedIndexChanged += new EventHandler(this.cboKvMethod_SelectedIndexChanged);
			// 
			// txtMaxStiffness
			// 
			this.txtMaxStiffness.Decimals = 2;
			this.txtMaxStiffness.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtMaxStiffness.Font = new Font("Verdana", 8.25F);
			this.txtMaxStiffness.ForceNumeric = true;
			this.txtMaxStiffness.ForeColor = Color.Black;
			this.txtMaxStiffness.FormatType = "";
			this.txtMaxStiffness.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(30));
			this.txtMaxStiffness.LockNumericInput = false;
			this.txtMaxStiffness.Maximum = 0D;
			this.txtMaxStiffness.Minimum = 0D;
			this.txtMaxStiffness.Name = "txtMaxStiffness";
			this.txtMaxStiffness.Physical = "Pressure/Stress";
			this.txtMaxStiffness.RangeCheck = false;
			this.txtMaxStiffness.RangeCheckWarningText = null;
			this.txtMaxStiffness.ReadOnly = false;
			this.txtMaxStiffness.ScientificFormat = false;
			this.txtMaxStiffness.ShowToolTip = false;
			this.txtMaxStiffness.ShowUnit = true;
			this.txtMaxStiffness.Size = new Size(ControlHelper.GetScaledValue(200), ControlHelper.GetScaledValue(24));
			this.txtMaxStiffness.StorageUnit = "N/(mm|2m|1m)";
			this.txtMaxStiffness.TabIndex = 1;
			this.txtMaxStiffness.Unit = "N/(mm|2m|1m)";
			this.txtMaxStiffness.UnitAlignment = UnitAlignment.Left;
			this.txtMaxStiffness.UnitOffset = 17;
			this.txtMaxStiffness.Value = 0D;
			this.txtMaxStiffness.ValueDouble = 0D;
			this.txtMaxStiffness.Leave += new EventHandler(this.txtMaxStiffness_Leave);
			// 
			// txtMeanMeshStiffness
			// 
			this.txtMeanMeshStiffness.Decimals = 2;
			this.txtMeanMeshStiffness.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtMeanMeshStiffness.Font = new Font("Verdana", 8.25F);
			this.txtMeanMeshStiffness.ForceNumeric = true;
			this.txtMeanMeshStiffness.ForeColor = Color.Black;
			this.txtMeanMeshStiffness.FormatType = "";
			this.txtMeanMeshStiffness.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(57));
			this.txtMeanMeshStiffness.LockNumericInput = false;
			this.txtMeanMeshStiffness.Maximum = 0D;
			this.txtMeanMeshStiffness.Minimum = 0D;
			this.txtMeanMeshStiffness.Name = "txtMeanMeshStiffness";
			this.txtMeanMeshStiffness.Physical = "Pressure/Stress";
			this.txtMeanMeshStiffness.RangeCheck = false;
			this.txtMeanMeshStiffness.RangeCheckWarningText = null;
			this.txtMeanMeshStiffness.ReadOnly = false;
			this.txtMeanMeshStiffness.ScientificFormat = false;
			this.txtMeanMeshStiffness.ShowToolTip = false;
			this.txtMeanMeshStiffness.ShowUnit = true;
			this.txtMeanMeshStiffness.Size = new Size(ControlHelper.GetScaledValue(200), ControlHelper.GetScaledValue(24));
			this.txtMeanMeshStiffness.StorageUnit = "N/(mm|2m|1m)";
			this.txtMeanMeshStiffness.TabIndex = 2;
			this.txtMeanMeshStiffness.Unit = "N/(mm|2m|1m)";
			this.txtMeanMeshStiffness.UnitAlignment = UnitAlignment.Left;
			this.txtMeanMeshStiffness.UnitOffset = 17;
			this.txtMeanMeshStiffness.Value = 0D;
			this.txtMeanMeshStiffness.ValueDouble = 0D;
			this.txtMeanMeshStiffness.Leave += new EventHandler(this.txtMeanMeshStiffness_Leave);
			// 
			// txtDynamicFactor
			// 
			this.txtDynamicFactor.Decimals = 2;
			this.txtDynamicFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtDynamicFactor.Font = new Font("Verdana", 8.25F);
			this.txtDynamicFactor.ForceNumeric = true;
			this.txtDynamicFactor.ForeColor = Color.Black;
			this.txtDynamicFactor.FormatType = "";
			this.txtDynamicFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(111));
			this.txtDynamicFactor.LockNumericInput = false;
			this.txtDynamicFactor.Maximum = 0D;
			this.txtDynamicFactor.Minimum = 0D;
			this.txtDynamicFactor.Name = "txtDynamicFactor";
			this.txtDynamicFactor.Physical = "";
			this.txtDynamicFactor.RangeCheck = false;
			this.txtDynamicFactor.RangeCheckWarningText = null;
			this.txtDynamicFactor.ReadOnly = true;
			this.txtDynamicFactor.ScientificFormat = false;
			this.txtDynamicFactor.ShowToolTip = false;
			this.txtDynamicFactor.ShowUnit = true;
			this.txtDynamicFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtDynamicFactor.StorageUnit = "";
			this.txtDynamicFactor.TabIndex = 5;
			this.txtDynamicFactor.Unit = "";
			this.txtDynamicFactor.UnitAlignment = UnitAlignment.Left;
			this.txtDynamicFactor.UnitOffset = 17;
			this.txtDynamicFactor.Value = 0D;
			this.txtDynamicFactor.ValueDouble = 0D;
			this.txtDynamicFactor.Leave += new EventHandler(this.txtDynamicFactor_Leave);
			// 
			// txtMinFaceloadFactor
			// 
			this.txtMinFaceloadFactor.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "SimpleKHbMin", true));
			this.txtMinFaceloadFactor.Decimals = 2;
			this.txtMinFaceloadFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtMinFaceloadFactor.Font = new Font("Verdana", 8.25F);
			this.txtMinFaceloadFactor.ForceNumeric = true;
			this.txtMinFaceloadFactor.ForeColor = Color.Black;
			this.txtMinFaceloadFactor.FormatType = "";
			this.txtMinFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(138));
			this.txtMinFaceloadFactor.LockNumericInput = false;
			this.txtMinFaceloadFactor.Maximum = 0D;
			this.txtMinFaceloadFactor.Minimum = 0D;
			this.txtMinFaceloadFactor.Name = "txtMinFaceloadFactor";
			this.txtMinFaceloadFactor.Physical = "";
			this.txtMinFaceloadFactor.RangeCheck = false;
			this.txtMinFaceloadFactor.RangeCheckWarningText = null;
			this.txtMinFaceloadFactor.ReadOnly = true;
			this.txtMinFaceloadFactor.ScientificFormat = false;
			this.txtMinFaceloadFactor.ShowToolTip = false;
			this.txtMinFaceloadFactor.ShowUnit = true;
			this.txtMinFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtMinFaceloadFactor.StorageUnit = "";
			this.txtMinFaceloadFactor.TabIndex = 7;
			this.txtMinFaceloadFactor.Unit = "";
			this.txtMinFaceloadFactor.UnitAlignment = UnitAlignment.Left;
			this.txtMinFaceloadFactor.UnitOffset = 17;
			this.txtMinFaceloadFactor.Value = 0D;
			this.txtMinFaceloadFactor.ValueDouble = 0D;
			// 
			// txtMaxFaceloadFactor
			// 
			this.txtMaxFaceloadFactor.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "SimpleKHbMax", true));
			this.txtMaxFaceloadFactor.Decimals = 2;
			this.txtMaxFaceloadFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtMaxFaceloadFactor.Font = new Font("Verdana", 8.25F);
			this.txtMaxFaceloadFactor.ForceNumeric = true;
			this.txtMaxFaceloadFactor.ForeColor = Color.Black;
			this.txtMaxFaceloadFactor.FormatType = "";
			this.txtMaxFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(165));
			this.txtMaxFaceloadFactor.LockNumericInput = false;
			this.txtMaxFaceloadFactor.Maximum = 0D;
			this.txtMaxFaceloadFactor.Minimum = 0D;
			this.txtMaxFaceloadFactor.Name = "txtMaxFaceloadFactor";
			this.txtMaxFaceloadFactor.Physical = "";
			this.txtMaxFaceloadFactor.RangeCheck = false;
			this.txtMaxFaceloadFactor.RangeCheckWarningText = null;
			this.txtMaxFaceloadFactor.ReadOnly = true;
			this.txtMaxFaceloadFactor.ScientificFormat = false;
			this.txtMaxFaceloadFactor.ShowToolTip = false;
			this.txtMaxFaceloadFactor.ShowUnit = true;
			this.txtMaxFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtMaxFaceloadFactor.StorageUnit = "";
			this.txtMaxFaceloadFactor.TabIndex = 10;
			this.txtMaxFaceloadFactor.Unit = "";
			this.txtMaxFaceloadFactor.UnitAlignment = UnitAlignment.Left;
			this.txtMaxFaceloadFactor.UnitOffset = 17;
			this.txtMaxFaceloadFactor.Value = 0D;
			this.txtMaxFaceloadFactor.ValueDouble = 0D;
			// 
			// txtFaceloadFactor
			// 
			this.txtFaceloadFactor.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "KHb", true));
			this.txtFaceloadFactor.Decimals = 2;
			this.txtFaceloadFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtFaceloadFactor.Font = new Font("Verdana", 8.25F);
			this.txtFaceloadFactor.ForceNumeric = true;
			this.txtFaceloadFactor.ForeColor = Color.Black;
			this.txtFaceloadFactor.FormatType = "";
			this.txtFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(192));
			this.txtFaceloadFactor.LockNumericInput = false;
			this.txtFaceloadFactor.Maximum = 0D;
			this.txtFaceloadFactor.Minimum = 0D;
			this.txtFaceloadFactor.Name = "txtFaceloadFactor";
			this.txtFaceloadFactor.Physical = "";
			this.txtFaceloadFactor.RangeCheck = false;
			this.txtFaceloadFactor.RangeCheckWarningText = null;
			this.txtFaceloadFactor.ReadOnly = false;
			this.txtFaceloadFactor.ScientificFormat = false;
			this.txtFaceloadFactor.ShowToolTip = false;
			this.txtFaceloadFactor.ShowUnit = true;
			this.txtFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtFaceloadFactor.StorageUnit = "";
			this.txtFaceloadFactor.TabIndex = 12;
			this.txtFaceloadFactor.Unit = "";
			this.txtFaceloadFactor.UnitAlignment = UnitAlignment.Left;
			this.txtFaceloadFactor.UnitOffset = 17;
			this.txtFaceloadFactor.Value = 0D;
			this.txtFaceloadFactor.ValueDouble = 0D;
			this.txtFaceloadFactor.Leave += new EventHandler(this.txtFaceloadFactor_Leave);
			// 
			// txtToothRootDistribution
			// 
			this.txtToothRootDistribution.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "KFb", true));
			this.txtToothRootDistribution.Decimals = 2;
			this.txtToothRootDistribution.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtToothRootDistribution.Font = new Font("Verdana", 8.25F);
			this.txtToothRootDistribution.ForceNumeric = true;
			this.txtToothRootDistribution.ForeColor = Color.Black;
			this.txtToothRootDistribution.FormatType = "";
			this.txtToothRootDistribution.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(219));
			this.txtToothRootDistribution.LockNumericInput = false;
			this.txtToothRootDistribution.Maximum = 0D;
			this.txtToothRootDistribution.Minimum = 0D;
			this.txtToothRootDistribution.Name = "txtToothRootDistribution";
			this.txtToothRootDistribution.Physical = "";
			this.txtToothRootDistribution.RangeCheck = false;
			this.txtToothRootDistribution.RangeCheckWarningText = null;
			this.txtToothRootDistribution.ReadOnly = true;
			this.txtToothRootDistribution.ScientificFormat = false;
			this.txtToothRootDistribution.ShowToolTip = false;
			this.txtToothRootDistribution.ShowUnit = true;
			this.txtToothRootDistribution.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtToothRootDistribution.StorageUnit = "";
			this.txtToothRootDistribution.TabIndex = 14;
			this.txtToothRootDistribution.Unit = "";
			this.txtToothRootDistribution.UnitAlignment = UnitAlignment.Left;
			this.txtToothRootDistribution.UnitOffset = 17;
			this.txtToothRootDistribution.Value = 0D;
			this.txtToothRootDistribution.ValueDouble = 0D;
			this.txtToothRootDistribution.Leave += new EventHandler(this.txtToothRootDistribution_Leave);
			// 
			// txtTransLoadDistribution
			// 
			this.txtTransLoadDistribution.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "KHa", true));
			this.txtTransLoadDistribution.Decimals = 2;
			this.txtTransLoadDistribution.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtTransLoadDistribution.Font = new Font("Verdana", 8.25F);
			this.txtTransLoadDistribution.ForceNumeric = true;
			this.txtTransLoadDistribution.ForeColor = Color.Black;
			this.txtTransLoadDistribution.FormatType = "";
			this.txtTransLoadDistribution.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(246));
			this.txtTransLoadDistribution.LockNumericInput = false;
			this.txtTransLoadDistribution.Maximum = 0D;
			this.txtTransLoadDistribution.Minimum = 0D;
			this.txtTransLoadDistribution.Name = "txtTransLoadDistribution";
			this.txtTransLoadDistribution.Physical = "";
			this.txtTransLoadDistribution.RangeCheck = false;
			this.txtTransLoadDistribution.RangeCheckWarningText = null;
			this.txtTransLoadDistribution.ReadOnly = false;
			this.txtTransLoadDistribution.ScientificFormat = false;
			this.txtTransLoadDistribution.ShowToolTip = false;
			this.txtTransLoadDistribution.ShowUnit = true;
			this.txtTransLoadDistribution.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtTransLoadDistribution.StorageUnit = "";
			this.txtTransLoadDistribution.TabIndex = 15;
			this.txtTransLoadDistribution.Unit = "";
			this.txtTransLoadDistribution.UnitAlignment = UnitAlignment.Left;
			this.txtTransLoadDistribution.UnitOffset = 17;
			this.txtTransLoadDistribution.Value = 0D;
			this.txtTransLoadDistribution.ValueDouble = 0D;
			this.txtTransLoadDistribution.Leave += new EventHandler(this.txtTransLoadDistribution_Leave);
			// 
			// txtTransToothRootFactor
			// 
			this.txtTransToothRootFactor.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "KFa", true));
			this.txtTransToothRootFactor.Decimals = 2;
			this.txtTransToothRootFactor.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtTransToothRootFactor.Font = new Font("Verdana", 8.25F);
			this.txtTransToothRootFactor.ForceNumeric = true;
			this.txtTransToothRootFactor.ForeColor = Color.Black;
			this.txtTransToothRootFactor.FormatType = "";
			this.txtTransToothRootFactor.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(273));
			this.txtTransToothRootFactor.LockNumericInput = false;
			this.txtTransToothRootFactor.Maximum = 0D;
			this.txtTransToothRootFactor.Minimum = 0D;
			this.txtTransToothRootFactor.Name = "txtTransToothRootFactor";
			this.txtTransToothRootFactor.Physical = "";
			this.txtTransToothRootFactor.RangeCheck = false;
			this.txtTransToothRootFactor.RangeCheckWarningText = null;
			this.txtTransToothRootFactor.ReadOnly = false;
			this.txtTransToothRootFactor.ScientificFormat = false;
			this.txtTransToothRootFactor.ShowToolTip = false;
			this.txtTransToothRootFactor.ShowUnit = true;
			this.txtTransToothRootFactor.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtTransToothRootFactor.StorageUnit = "";
			this.txtTransToothRootFactor.TabIndex = 16;
			this.txtTransToothRootFactor.Unit = "";
			this.txtTransToothRootFactor.UnitAlignment = UnitAlignment.Left;
			this.txtTransToothRootFactor.UnitOffset = 17;
			this.txtTransToothRootFactor.Value = 0D;
			this.txtTransToothRootFactor.ValueDouble = 0D;
			this.txtTransToothRootFactor.Leave += new EventHandler(this.txtTransToothRootFactor_Leave);
			// 
			// txtApproxDistribution
			// 
			this.txtApproxDistribution.DataBindings.Add(new Binding("Tag", this.loadDataBindingSource, "AdvancedKHb", true));
			this.txtApproxDistribution.Decimals = 2;
			this.txtApproxDistribution.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtApproxDistribution.Font = new Font("Verdana", 8.25F);
			this.txtApproxDistribution.ForceNumeric = true;
			this.txtApproxDistribution.ForeColor = Color.Black;
			this.txtApproxDistribution.FormatType = "";
			this.txtApproxDistribution.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(300));
			this.txtApproxDistribution.LockNumericInput = false;
			this.txtApproxDistribution.Maximum = 0D;
			this.txtApproxDistribution.Minimum = 0D;
			this.txtApproxDistribution.Name = "txtApproxDistribution";
			this.txtApproxDistribution.Physical = "";
			this.txtApproxDistribution.RangeCheck = false;
			this.txtApproxDistribution.RangeCheckWarningText = null;
			this.txtApproxDistribution.ReadOnly = false;
			this.txtApproxDistribution.ScientificFormat = false;
			this.txtApproxDistribution.ShowToolTip = false;
			this.txtApproxDistribution.ShowUnit = true;
			this.txtApproxDistribution.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
			this.txtApproxDistribution.StorageUnit = "";
			this.txtApproxDistribution.TabIndex = 17;
			this.txtApproxDistribution.Unit = "";
			this.txtApproxDistribution.UnitAlignment = UnitAlignment.Left;
			this.txtApproxDistribution.UnitOffset = 17;
			this.txtApproxDistribution.Value = 0D;
			this.txtApproxDistribution.ValueDouble = 0D;
			this.txtApproxDistribution.Visible = false;
			// 
			// btnCalcStiffness
			// 
			this.btnCalcStiffness.Location = new Point(ControlHelper.GetScaledValue(775), ControlHelper.GetScaledValue(45));
			this.btnCalcStiffness.Name = "btnCalcStiffness";
			this.btnCalcStiffness.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(21));
			this.btnCalcStiffness.TabIndex = 3;
			this.btnCalcStiffness.Text = "Calc stiffness...";
			this.btnCalcStiffness.UseVisualStyleBackColor = true;
			this.btnCalcStiffness.Click += new EventHandler(this.btnCalcStiffness_Click);
			// 
			// btnCalcDynamic
			// 
			this.btnCalcDynamic.Location = new Point(ControlHelper.GetScaledValue(775), ControlHelper.GetScaledValue(111));
			this.btnCalcDynamic.Name = "btnCalcDynamic";
			this.btnCalcDynamic.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(21));
			this.btnCalcDynamic.TabIndex = 6;
			this.btnCalcDynamic.Text = "Calc Kv...";
			this.btnCalcDynamic.UseVisualStyleBackColor = true;
			this.btnCalcDynamic.Click += new EventHandler(this.btnCalcDynamic_Click);
			// 
			// btnUseMinKHb
			// 
			this.btnUseMinKHb.Location = new Point(ControlHelper.GetScaledValue(775), ControlHelper.GetScaledValue(138));
			this.btnUseMinKHb.Name = "btnUseMinKHb";
			this.btnUseMinKHb.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(21));
			this.btnUseMinKHb.TabIndex = 8;
			this.btnUseMinKHb.Text = "Apply this value";
			this.btnUseMinKHb.UseVisualStyleBackColor = true;
			this.btnUseMinKHb.Click += new EventHandler(this.btnUseMinKHb_Click);
			// 
			// btnUseMaxKHb
			// 
			this.btnUseMaxKHb.Location = new Point(ControlHelper.GetScaledValue(775), ControlHelper.GetScaledValue(165));
			this.btnUseMaxKHb.Name = "btnUseMaxKHb";
			this.btnUseMaxKHb.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(21));
			this.btnUseMaxKHb.TabIndex = 11;
			this.btnUseMaxKHb.Text = "Apply this value";
			this.btnUseMaxKHb.UseVisualStyleBackColor = true;
			this.btnUseMaxKHb.Click += new EventHandler(this.btnUseMaxKHb_Click);
			// 
			// btnCalcKHB
			// 
			this.btnCalcKHB.Location = new Point(ControlHelper.GetScaledValue(450), ControlHelper.GetScaledValue(165));
			this.btnCalcKHB.Name = "btnCalcKHB";
			this.btnCalcKHB.Size = new Size(ControlHelper.GetScaledValue(90), ControlHelper.GetScaledValue(21));
			this.btnCalcKHB.TabIndex = 9;
			this.btnCalcKHB.Text = "Calc K_H...";
			this.btnCalcKHB.UseVisualStyleBackColor = true;
			this.btnCalcKHB.Visible = false;
			this.btnCalcKHB.Click += new EventHandler(this.btnCalcKHB_Click);
			// 
			// btnUseAdvanced
			// 
			this.btnUseAdvanced.Location = new Point(ControlHelper.GetScaledValue(735), ControlHelper.GetScaledValue(300));
			this.btnUseAdvanced.Name = "btnUseAdvanced";
			this.btnUseAdvanced.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(21));
			this.btnUseAdvanced.TabIndex = 18;
			this.btnUseAdvanced.Text = "Use";
			this.btnUseAdvanced.UseVisualStyleBackColor = true;
			this.btnUseAdvanced.Visible = false;
			this.btnUseAdvanced.Click += new EventHandler(this.btnUseAdvanced_Click);
			// 
			// lbMaxStiffness
			// 
			this.lbMaxStiffness.Adjustment = TextAdjustment.Left;
			this.lbMaxStiffness.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(31));
			this.lbMaxStiffness.Name = "lbMaxStiffness";
			this.lbMaxStiffness.ShowToolTip = false;
			this.lbMaxStiffness.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
			this.lbMaxStiffness.String = "Maximum single pair stiffness, c'";
			this.lbMaxStiffness.TabIndex = 20;
			this.lbMaxStiffness.TabStop = false;
			this.lbMaxStiffness.Tooltip = "";
			// 
			// lbKvMethod
			// 
			this.lbKvMethod.Adjustment = TextAdjustment.Left;
			this.lbKvMethod.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(85));
			this.lbKvMethod.Name = "lbKvMethod";
			this.lbKvMethod.ShowToolTip = false;
			this.lbKvMethod.Size = new Size(ControlHelper.GetScaledValue(365), ControlHelper.GetScaledValue(21));
			this.lbKvMethod.String = "Method for estimating K|3v";
			this.lbKvMethod.TabIndex = 22;
			this.lbKvMethod.TabStop = false;
			this.lbKvMethod.Tooltip = "";
			// 
			// lbMeanMeshStiffness
			// 
			this.lbMeanMeshStiffness.Adjustment = TextAdjustment.Left;
			this.lbMeanMeshStiffness.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(58));
			this.lbMeanMeshStiffness.Name = "lbMeanMeshStiffness";
			this.lbMeanMeshStiffness.ShowToolTip = false;
			this.lbMeanMeshStiffness.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
			this.lbMeanMeshStiffness.String = "Mean mesh stiffness, c|4g";
			this.lbMeanMeshStiffness.TabIndex = 21;
			this.lbMeanMeshStiffness.TabStop = false;
			this.lbMeanMeshStiffness.Tooltip = "";
			// 
			// lbFaceloadFactor
			// 
			this.lbFaceloadFactor.Adjustment = TextAdjustment.Left;
			this.lbFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(193));
			this.lbFaceloadFactor.Name = "lbFaceloadFactor";
			this.lbFaceloadFactor.ShowToolTip = false;
			this.lbFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(487), ControlHelper.GetScaledValue(21));
			this.lbFaceloadFactor.String = "Faceload distribution factor for contact stresses, K|3H|4b";
			this.lbFaceloadFactor.TabIndex = 26;
			this.lbFaceloadFactor.TabStop = false;
			this.lbFaceloadFactor.Tooltip = "";
			// 
			// lbMaxFaceloadFactor
			// 
			this.lbMaxFaceloadFactor.Adjustment = TextAdjustment.Left;
			this.lbMaxFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(166));
			this.lbMaxFaceloadFactor.Name = "lbMaxFaceloadFactor";
			this.lbMaxFaceloadFactor.ShowToolTip = false;
			this.lbMaxFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(429), ControlHelper.GetScaledValue(21));
			this.lbMaxFaceloadFactor.String = "Simple approx. faceload distr. factor, K|3H|4b|1, maximum";
			this.lbMaxFaceloadFactor.TabIndex = 25;
			this.lbMaxFaceloadFactor.TabStop = false;
			this.lbMaxFaceloadFactor.Tooltip = "";
			// 
			// lbMinFaceloadFactor
			// 
			this.lbMinFaceloadFactor.Adjustment = TextAdjustment.Left;
			this.lbMinFaceloadFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(139));
			this.lbMinFaceloadFactor.Name = "lbMinFaceloadFactor";
			this.lbMinFaceloadFactor.ShowToolTip = false;
			this.lbMinFaceloadFactor.Size = new Size(ControlHelper.GetScaledValue(429), ControlHelper.GetScaledValue(23));
			this.lbMinFaceloadFactor.String = "Simple approx. faceload distr. factor, K|3H|4b|1, minimum";
			this.lbMinFaceloadFactor.TabIndex = 24;
			this.lbMinFaceloadFactor.TabStop = false;
			this.lbMinFaceloadFactor.Tooltip = "";
			// 
			// lbDynamicFactor
			// 
			this.lbDynamicFactor.Adjustment = TextAdjustment.Left;
			this.lbDynamicFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(112));
			this.lbDynamicFactor.Name = "lbDynamicFactor";
			this.lbDynamicFactor.ShowToolTip = false;
			this.lbDynamicFactor.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
			this.lbDynamicFactor.String = "Dynamic factor, K|3v";
			this.lbDynamicFactor.TabIndex = 23;
			this.lbDynamicFactor.TabStop = false;
			this.lbDynamicFactor.Tooltip = "";
			// 
			// lbApproxDistribution
			// 
			this.lbApproxDistribution.Adjustment = TextAdjustment.Left;
			this.lbApproxDistribution.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(301));
			this.lbApproxDistribution.Name = "lbApproxDistribution";
			this.lbApproxDistribution.ShowToolTip = false;
			this.lbApproxDistribution.Size = new Size(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(21));
			this.lbApproxDistribution.String = "Advanced approx. faceload distr. factor, K|3H|4b";
			this.lbApproxDistribution.TabIndex = 30;
			this.lbApproxDistribution.TabStop = false;
			this.lbApproxDistribution.Tooltip = "";
			this.lbApproxDistribution.Visible = false;
			// 
			// lbTransToothRootFactor
			// 
			this.lbTransToothRootFactor.Adjustment = TextAdjustment.Left;
			this.lbTransToothRootFactor.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(274));
			this.lbTransToothRootFactor.Name = "lbTransToothRootFactor";
			this.lbTransToothRootFactor.ShowToolTip = false;
			this.lbTransToothRootFactor.Size = new Size(ControlHelper.GetScaledValue(560), ControlHelper.GetScaledValue(21));
			this.lbTransToothRootFactor.String = "Transversal load distribution factor for tooth root stresses, K|3F|4a";
			this.lbTransToothRootFactor.TabIndex = 29;
			this.lbTransToothRootFactor.TabStop = false;
			this.lbTransToothRootFactor.Tooltip = "";
			// 
			// lbTransLoadDistribution
			// 
			this.lbTransLoadDistribution.Adjustment = TextAdjustment.Left;
			this.lbTransLoadDistribution.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(247));
			this.lbTransLoadDistribution.Name = "lbTransLoadDistribution";
			this.lbTransLoadDistribution.ShowToolTip = false;
			this.lbTransLoadDistribution.Size = new Size(ControlHelper.GetScaledValue(560), ControlHelper.GetScaledValue(21));
			this.lbTransLoadDistribution.String = "Transversal load distribution factor for contact stresses, K|3H|4a";
			this.lbTransLoadDistribution.TabIndex = 28;
			this.lbTransLoadDistribution.TabStop = false;
			this.lbTransLoadDistribution.Tooltip = "";
			// 
			// lbToothRootDistribution
			// 
			this.lbToothRootDistribution.Adjustment = TextAdjustment.Left;
			this.lbToothRootDistribution.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(220));
			this.lbToothRootDistribution.Name = "lbToothRootDistribution";
			this.lbToothRootDistribution.ShowToolTip = false;
			this.lbToothRootDistribution.Size = new Size(ControlHelper.GetScaledValue(441), ControlHelper.GetScaledValue(21));
			this.lbToothRootDistribution.String = "Faceload distribution factor for tooth root stresses, K|3F|4b";
			this.lbToothRootDistribution.TabIndex = 27;
			this.lbToothRootDistribution.TabStop = false;
			this.lbToothRootDistribution.Tooltip = "";
			// 
			// chkToothRootDistribution
			// 
			this.chkToothRootDistribution.AutoSize = true;
			this.chkToothRootDistribution.Location = new Point(ControlHelper.GetScaledValue(450), ControlHelper.GetScaledValue(220));
			this.chkToothRootDistribution.Name = "chkToothRootDistribution";
			this.chkToothRootDistribution.Size = new Size(ControlHelper.GetScaledValue(102), ControlHelper.GetScaledValue(21));
			this.chkToothRootDistribution.TabIndex = 13;
			this.chkToothRootDistribution.Text = "Direct input";
			this.chkToothRootDistribution.UseVisualStyleBackColor = true;
			this.chkToothRootDistribution.CheckedChanged += new EventHandler(this.chkToothRootDistribution_CheckedChanged);
			// 
			// lblBveff
			// 
			this.lblBveff.Adjustment = TextAdjustment.Left;
			this.lblBveff.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(328));
			this.lblBveff.Name = "lblBveff";
			this.lblBveff.ShowToolTip = false;
			this.lblBveff.Size = new Size(ControlHelper.GetScaledValue(491), ControlHelper.GetScaledValue(23));
			this.lblBveff.String = "Effective face width of virtual cylindrical gear in % of b, b|3v,eff";
			this.lblBveff.TabIndex = 31;
			this.lblBveff.TabStop = false;
			this.lblBveff.Tooltip = "";
			// 
			// txtBveff
			// 
			this.txtBveff.Decimals = 2;
			this.txtBveff.EditWidth = ControlHelper.GetScaledValue(64);
			this.txtBveff.Font = new Font("Verdana", 8.25F);
			this.txtBveff.ForceNumeric = true;
			this.txtBveff.ForeColor = Color.Black;
			this.txtBveff.FormatType = "";
			this.txtBveff.Location = new Point(ControlHelper.GetScaledValue(569), ControlHelper.GetScaledValue(327));
			this.txtBveff.LockNumericInput = false;
			this.txtBveff.Maximum = 0D;
			this.txtBveff.Minimum = 0D;
			this.txtBveff.Name = "txtBveff";
			this.txtBveff.Physical = "";
			this.txtBveff.RangeCheck = false;
			this.txtBveff.RangeCheckWarningText = null;
			this.txtBveff.ReadOnly = false;
			this.txtBveff.ScientificFormat = false;
			this.txtBveff.ShowToolTip = false;
			this.txtBveff.ShowUnit = true;
			this.txtBveff.Size = new Size(ControlHelper.GetScaledValue(114), ControlHelper.GetScaledValue(24));
			this.txtBveff.StorageUnit = "";
			this.txtBveff.TabIndex = 7;
			this.txtBveff.Unit = "%";
			this.txtBveff.UnitAlignment = UnitAlignment.Left;
			this.txtBveff.UnitOffset = 17;
			this.txtBveff.Value = 0D;
			this.txtBveff.ValueDouble = 0D;
			this.txtBveff.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtBveff_ValueChanged);
			// 
			// ucInternalLoad
			// 
			this.BackColor = SystemColors.ControlLightLight;
			this.Controls.Add(this.txtBveff);
			this.Controls.Add(this.lblBveff);
			this.Controls.Add(this.chkToothRootDistribution);
			this.Controls.Add(this.lbApproxDistribution);
			this.Controls.Add(this.lbTransToothRootFactor);
			this.Controls.Add(this.lbTransLoadDistribution);
			this.Controls.Add(this.lbToothRootDistribution);
			this.Controls.Add(this.lbFaceloadFactor);
			this.Controls.Add(this.lbMaxFaceloadFactor);
			this.Controls.Add(this.lbMinFaceloadFactor);
			this.Controls.Add(this.lbDynamicFactor);
			this.Controls.Add(this.lbKvMethod);
			this.Controls.Add(this.lbMeanMeshStiffness);
			this.Controls.Add(this.lbMaxStiffness);
			this.Controls.Add(this.btnUseAdvanced);
			this.Controls.Add(this.btnCalcKHB);
			this.Controls.Add(this.btnUseMaxKHb);
			this.Controls.Add(this.btnUseMinKHb);
			this.Controls.Add(this.btnCalcDynamic);
			this.Controls.Add(this.btnCalcStiffness);
			this.Controls.Add(this.txtApproxDistribution);
			this.Controls.Add(this.txtTransToothRootFactor);
			this.Controls.Add(this.txtTransLoadDistribution);
			this.Controls.Add(this.txtToothRootDistribution);
			this.Controls.Add(this.txtFaceloadFactor);
			this.Controls.Add(this.txtMaxFaceloadFactor);
			this.Controls.Add(this.txtMinFaceloadFactor);
			this.Controls.Add(this.txtDynamicFactor);
			this.Controls.Add(this.cboKvMethod);
			this.Controls.Add(this.lbLoadSharingFactor);
			this.Controls.Add(this.txtLoadSharingFactor);
			this.Controls.Add(this.txtMeanMeshStiffness);
			this.Controls.Add(this.txtMaxStiffness);
			this.Name = "ucInternalLoad";
			this.Size = new Size(ControlHelper.GetScaledValue(910), ControlHelper.GetScaledValue(362));
			this.VisibleChanged += new EventHandler(this.ucInternalLoad_VisibleChanged);
			((ISupportInitialize)(this.loadDataBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
