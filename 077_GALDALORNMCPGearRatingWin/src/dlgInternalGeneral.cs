/*
 * Edits the mass-inertia inputs of a pinion and wheel pair for one class-note data object, shown
 * as a fixed dialog. The constructor picks that object from the ice-class data or the load data,
 * keeps a clone for Cancel, builds the controls and loads values through UpdateData. The
 * mass-information combo and the four web radio buttons drive SetEditFields, which decides which
 * boxes are editable or hidden, and CalcMassInertia, which recomputes the inertia boxes from the
 * geometry. Each geometry box's Leave handler clamps its value at zero and recomputes that side.
 * OK writes the boxes back through UpdateDataClass and mirrors the web geometry into the gear
 * data, while Cancel puts the clone back.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Win.Properties;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

namespace GALDALOR.NMCP.GearRating.Win
{
	/// <summary>
	/// Every pinion control has a P prefix and sits in the column at x=277, and every wheel control
	/// has a W prefix and sits at x=427, so each handler exists once per side.
	/// </summary>
	public class dlgInternalGeneral : Form
	{
		private System.ComponentModel.IContainer components = null;
		private NMCPLabel nmcpLabel1;
		private NMCPLabel nmcpLabel2;
		private NMCPLabel nmcpLabel3;
		private NMCPLabel nmcpLabel4;
		private NMCPLabel nmcpLabel5;
		private NMCPLabel lbInnerDiameter;
		private NMCPLabel lbRimDiameter;
		private NMCPLabel lbWebThickness;
		private NMCPLabel lbRimThickness;
		private NMCPLabel nmcpLabel10;
		private NMCPLabel nmcpLabel11;
		private NMCPLabel nmcpLabel12;
		private NMCPLabel nmcpLabel13;
		private NMCPLabel lbApproxMassInertia;
		private NMCPLabel lbMassInertias;
		private RadioButton rbPNoCentralWeb;
		private RadioButton rbPCentralWeb;
		private RadioButton rbWNoCentralWeb;
		private RadioButton rbWCentralWeb;
		private TextBoxNumeric txtPInnerDiameter;
		private TextBoxNumeric txtPWebThickness;
		private TextBoxNumeric txtPRimThickness;
		private TextBoxNumeric txtPAvgOuterDiameter;
		private TextBoxNumeric txtPMassInertia;
		private TextBoxNumeric txtPApproxMassInertia;
		private TextBoxNumeric txtPWidth;
		private TextBoxNumeric txtPAvgInnerDiameter;
		private TextBoxNumeric txtWMassInertia;
		private TextBoxNumeric txtWApproxMassInertia;
		private TextBoxNumeric txtWWidth;
		private TextBoxNumeric txtWAvgInnerDiameter;
		private TextBoxNumeric txtWAvgOuterDiameter;
		private TextBoxNumeric txtWRimThickness;
		private TextBoxNumeric txtWWebThickness;
		private TextBoxNumeric txtWInnerDiameter;
		private EnumComboBox cboMassInfo;
		private Button btnOK;
		private Button btnCancel;
		private PictureBox picPinion;
		private PictureBox picWheel;

		private LoadData _loaddata;
		private GearType _geartype;
		private Data _data;
		/// <summary>
		/// The object this dialog edits in place. It is the same instance the owner holds, so
		/// changes are visible to the owner even before OK.
		/// </summary>
		private CommonClassNoteData _commonClassNoteData;
		/// <summary>
		/// Cloned before any edit. UpdateData already writes defaults into the live object when the
		/// dialog opens, so Cancel can undo changes only by assigning this clone back to the owner.
		/// </summary>
		private CommonClassNoteData _commonClassNoteDataBackUp;
		private string _sError = "";
		
		/// <summary>
		/// Order matters here. The data references and the backup must exist before UpdateData
		/// runs, and InitializeComponent must run before labels are renamed. The three combo
		/// entries are added before UpdateData so that its Select calls find them.
		/// </summary>
		public dlgInternalGeneral(GearType gt,
			LoadData loaddata,Data data)
		{
			_loaddata = loaddata;
			_geartype = gt;
			_data = data;
			_commonClassNoteData = _data.IsIceClassExtension ? _data.IceClassData.CommonClassNoteData : _loaddata.CommonClassNoteData;
			_commonClassNoteDataBackUp = _data.IsIceClassExtension ? (CommonClassNoteData) _data.IceClassData.CommonClassNoteData.Clone() : (CommonClassNoteData) _loaddata.CommonClassNoteData.Clone();
			
			InitializeComponent();
			CellStyles.FormatDialog(this,true,true);

			this.BackColor = System.Drawing.Color.White;

			// Cylindrical types hide the approximate-inertia row. Bevel types reuse three geometry
			// labels for other quantities and keep that row. Any other gear type keeps the labels
			// set in InitializeComponent.
			if(gt == GearType.Cylindrical || gt == GearType.CylindricalInternal ||  gt == GearType.CylindricalDouble) 
			{
				lbRimThickness.String = "Average rim thickness, S|3R";
				lbWebThickness.String = "Web thickness, b|3s";
				lbInnerDiameter.String = "Inside diameter, d|3i|1, or";
				lbRimDiameter.String  = "average inside dia. of rim, d|3irim";
				lbApproxMassInertia.Visible = false;
				txtPApproxMassInertia.Visible = false;
				txtWApproxMassInertia.Visible = false;
			}
			else if(gt == GearType.KlingelnbergZycloPalloid || gt == GearType.KlingelnbergPalloid || gt == GearType.Gleason) 
			{
				lbRimThickness.String = "Outer diameter, d|3a1, w";
				lbWebThickness.String = "Length of gearing, b|3p, w";
				lbInnerDiameter.String = "Approximated mass inertia";
			}

			// The pictures start hidden. The radio click handlers replayed at the end of
			// UpdateData show the picture for the side whose radio is checked, so a side with
			// neither radio checked shows no picture.
			picPinion.Visible = false;
			picWheel.Visible = false;
				lbMassInertias.String = "Mass inertias, I|3p";
				cboMassInfo.AddEnumString("1. Pinion & Wheel without rigidly connected masses",MassInfo.NoRigidlyConnectedMasses);
				cboMassInfo.AddEnumString("2. Pinion & Wheel with rigidly connected masses",MassInfo.RigidlyConnectedMasses);
				cboMassInfo.AddEnumString("3. Direct input of mass inertias",MassInfo.DirectInput);

			// UpdateData already ends with a call to the combo handler. This second call applies
			// the field states once more after loading.
			UpdateData();
			cboMassInfo_SelectedIndexChanged(null,null);
		}

		/// <summary>
		/// When bCentralWebEnabled is true, the inside-diameter and web-thickness boxes of both
		/// sides are read-only and disabled, and the web and rim thickness boxes are hidden. When
		/// it is false, those two boxes are hidden only on a side whose no-web radio is checked.
		/// bDiameterReadOnly locks the six rigidly-connected-mass boxes. bValueReadOnly makes the
		/// inertia boxes read-only without disabling them. Rim thickness is always read-only
		/// because the inside-diameter Leave handler computes it.
		/// </summary>
		private void SetEditFields(bool bCentralWebEnabled,
			bool bDiameterReadOnly,
			bool bValueReadOnly)
		{
			bool bPNoCentral = bCentralWebEnabled;
			bool bWNoCentral = bCentralWebEnabled;

			if(this.rbPNoCentralWeb.Checked) bPNoCentral = true;
			if(this.rbWNoCentralWeb.Checked) bWNoCentral = true;

			txtPInnerDiameter.ReadOnly = bCentralWebEnabled;
			txtPInnerDiameter.Enabled = !bCentralWebEnabled;
			txtWInnerDiameter.ReadOnly = bCentralWebEnabled;
			txtWInnerDiameter.Enabled = !bCentralWebEnabled;
			
			txtPWebThickness.ReadOnly = bCentralWebEnabled;
			txtPWebThickness.Enabled = !bCentralWebEnabled;
			txtPWebThickness.Visible = !bPNoCentral;
			txtWWebThickness.ReadOnly = bCentralWebEnabled;
			txtWWebThickness.Enabled = !bCentralWebEnabled;
			txtWWebThickness.Visible = !bWNoCentral;
			txtPRimThickness.ReadOnly = true;
			txtPRimThickness.Visible = !bPNoCentral;
			txtWRimThickness.ReadOnly = true;
			txtWRimThickness.Visible = !bWNoCentral;

			txtPAvgOuterDiameter.ReadOnly = bDiameterReadOnly;
			txtPAvgOuterDiameter.Enabled = !bDiameterReadOnly;
			txtWAvgOuterDiameter.ReadOnly = bDiameterReadOnly;
			txtWAvgOuterDiameter.Enabled = !bDiameterReadOnly;
			txtPAvgInnerDiameter.ReadOnly = bDiameterReadOnly;
			txtPAvgInnerDiameter.Enabled = !bDiameterReadOnly;
			txtWAvgInnerDiameter.ReadOnly = bDiameterReadOnly;
			txtWAvgInnerDiameter.Enabled = !bDiameterReadOnly;
			txtPWidth.ReadOnly = bDiameterReadOnly;
			txtPWidth.Enabled = !bDiameterReadOnly;
			txtWWidth.ReadOnly = bDiameterReadOnly;
			txtWWidth.Enabled = !bDiameterReadOnly;

			txtPMassInertia.ReadOnly = bValueReadOnly;
			txtWMassInertia.ReadOnly = bValueReadOnly;
		}

		/// <summary>
		/// A single inside-diameter box serves two stored values. It is saved as the inside
		/// diameter when the no-web radio is checked and as the rim diameter otherwise, so the
		/// other stored value stays as it was.
		/// </summary>
		private bool UpdateDataClass()
		{
			_sError = "";
			bool bOk = true;

			MassInfo selval = (MassInfo) cboMassInfo.GetSelectedValue();
			_commonClassNoteData.InertiaMassInfo = selval;
			if(this.rbPNoCentralWeb.Checked)
				_commonClassNoteData.PInertiaInsideDiameter = txtPInnerDiameter.Value;
			else
				_commonClassNoteData.PInertiaRimDiameter = txtPInnerDiameter.Value;

			if(this.rbWNoCentralWeb.Checked)
				_commonClassNoteData.WInertiaInsideDiameter = txtWInnerDiameter.Value;
			else
				_commonClassNoteData.WInertiaRimDiameter = txtWInnerDiameter.Value;

			// If neither radio of a side is checked, that side is saved as GearWeb.Unknown.
			_commonClassNoteData.PInertiaGearWithWeb =
				(this.rbPCentralWeb.Checked) ? GearWeb.Web :
				(this.rbPNoCentralWeb.Checked) ? GearWeb.NoWeb :
				GearWeb.Unknown;
			_commonClassNoteData.WInertiaGearWithWeb =
				(this.rbWCentralWeb.Checked) ? GearWeb.Web :
				(this.rbWNoCentralWeb.Checked) ? GearWeb.NoWeb :
				GearWeb.Unknown;

			_commonClassNoteData.PInertiaWebThickness = txtPWebThickness.Value;
			_commonClassNoteData.WInertiaWebThickness = txtWWebThickness.Value;
			_commonClassNoteData.PInertiaRimThickness = txtPRimThickness.Value;
			_commonClassNoteData.WInertiaRimThickness = txtWRimThickness.Value;

			_commonClassNoteData.PMassOuterDiameter = txtPAvgOuterDiameter.Value;
			_commonClassNoteData.WMassOuterDiameter = txtWAvgOuterDiameter.Value;
			_commonClassNoteData.PMassInnerDiameter = txtPAvgInnerDiameter.Value;
			_commonClassNoteData.WMassInnerDiameter = txtWAvgInnerDiameter.Value;
			_commonClassNoteData.PMassWidth = txtPWidth.Value;
			_commonClassNoteData.WMassWidth = txtWWidth.Value;
			_commonClassNoteData.PMassApproxInertia = txtPApproxMassInertia.Value;
			_commonClassNoteData.WMassApproxInertia = txtWApproxMassInertia.Value;
			// The inertia boxes show one millionth of the stored value, and UpdateData divides by
			// 1e6 when loading. A box reading 2.5 therefore stores 2.5e6.
			_commonClassNoteData.PMassInertia = txtPMassInertia.Value * 1e6;
			_commonClassNoteData.WMassInertia = txtWMassInertia.Value * 1e6;

			// Copy these to the gear data so they'll be passed to the other
			// calcs properly
			_data.PDefaultInsideDiameter = _commonClassNoteData.PInertiaInsideDiameter;
			_data.PDefaultRimDiameter = _commonClassNoteData.PInertiaRimDiameter;
			_data.PDefaultWebThickness = _commonClassNoteData.PInertiaWebThickness;
			_data.WDefaultInsideDiameter = _commonClassNoteData.WInertiaInsideDiameter;
			_data.WDefaultRimDiameter = _commonClassNoteData.WInertiaRimDiameter;
			_data.WDefaultWebThickness = _commonClassNoteData.WInertiaWebThickness;
			// Only the web geometry and web flags are mirrored; the rigid-mass values and inertias
			// stay only in the class-note data. UpdateData reloads these mirrored defaults the
			// next time the dialog opens with the pinion not marked Web.
			_data.PDefaultGearWithWeb = _commonClassNoteData.PInertiaGearWithWeb;
			_data.WDefaultGearWithWeb = _commonClassNoteData.WInertiaGearWithWeb;

			return bOk;
		}

		/// <summary>
		/// All three flags start true, meaning locked, and the selection unlocks groups of fields.
		/// For cylindrical types, NoRigidlyConnectedMasses unlocks the gear geometry,
		/// RigidlyConnectedMasses also unlocks the connected-mass boxes, and DirectInput unlocks
		/// only the inertia boxes. For example, Cylindrical with RigidlyConnectedMasses gives
		/// SetEditFields(false,false,true), and the inertias stay read-only because they are
		/// computed. Bevel types never unlock the connected-mass boxes, and any other gear type
		/// leaves everything locked.
		/// </summary>
		private void cboMassInfo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool b1 = true;
			bool b2 = true;
			bool b3 = true;

			MassInfo selval = (MassInfo) cboMassInfo.GetSelectedValue();
			if(_geartype == GearType.Cylindrical ||
				_geartype == GearType.CylindricalInternal ||
				_geartype == GearType.CylindricalDouble)
			{
				if(selval == MassInfo.NoRigidlyConnectedMasses) b1 = false;
				else if(selval == MassInfo.RigidlyConnectedMasses)
				{
					b1 = false;
					b2 = false;
				}
				else if(selval == MassInfo.DirectInput) b3 = false;
			}
			else if(_geartype == GearType.KlingelnbergZycloPalloid || _geartype == GearType.KlingelnbergPalloid || _geartype == GearType.Gleason)
			{
				if(selval == MassInfo.NoRigidlyConnectedMasses || selval == MassInfo.RigidlyConnectedMasses)  b1 = false;
				else if(selval == MassInfo.DirectInput) b3 = false;
			}
			// This handler is also called with null arguments from the constructor, UpdateData and
			// the radio handlers. SetEditFields reads the radio states, so it must run again after
			// each radio change.
			SetEditFields(b1,b2,b3);
			CalcMassInertia(DrivingMember.Pinion);
			CalcMassInertia(DrivingMember.Wheel);
			// Focus goes to the first box the selected mode lets the user type into.
			if(selval == MassInfo.DirectInput)
				txtPMassInertia.Focus();
			else
				txtPInnerDiameter.Focus();
		}

		/// <summary>
		/// The dialog closes with OK only when UpdateDataClass returns true. Because the class-note
		/// object was edited in place, the caller sees the new values through its own reference.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if(UpdateDataClass())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
				MessageBox.Show(_sError,"Dynamic factor");
		}

		/// <summary>
		/// AutoCheck is off and all four buttons share the form as container, so each handler
		/// checks its own button and clears its partner by hand. This keeps the pinion and wheel
		/// choices independent. The assignment in parentheses evaluates to true, so the partner is
		/// set to false, and the field states, picture and focus then follow the new choice.
		/// </summary>
		private void rbPNoCentralWeb_Click(object sender, EventArgs e)
		{
			rbPCentralWeb.Checked = !(rbPNoCentralWeb.Checked = true);
			cboMassInfo_SelectedIndexChanged(null,null);
			picPinion.Image = Resources.NoWeb;
			txtPInnerDiameter.Focus();
			this.picPinion.Visible = true;
		}

		/// <summary>
		/// This mirrors rbPNoCentralWeb_Click: the web radio is checked, the no-web partner is
		/// cleared, and the Web image is shown.
		/// </summary>
		private void rbPCentralWeb_Click(object sender, EventArgs e)
		{
			rbPNoCentralWeb.Checked = !(rbPCentralWeb.Checked = true);
			cboMassInfo_SelectedIndexChanged(null,null);
			picPinion.Image = Resources.Web;
			txtPInnerDiameter.Focus();
			this.picPinion.Visible = true;
		}

		/// <summary>
		/// This is the wheel-side copy of the pinion handler and changes only the wheel radios,
		/// picture and focus.
		/// </summary>
		private void rbWNoCentralWeb_Click(object sender, EventArgs e)
		{
			rbWCentralWeb.Checked = !(rbWNoCentralWeb.Checked = true);
			cboMassInfo_SelectedIndexChanged(null,null);
			picWheel.Image = Resources.NoWeb;
			txtWInnerDiameter.Focus();
			this.picWheel.Visible = true;
		}

		private void rbWCentralWeb_Click(object sender, EventArgs e)
		{
			rbWNoCentralWeb.Checked = !(rbWCentralWeb.Checked = true);
			cboMassInfo_SelectedIndexChanged(null,null);
			picWheel.Image = Resources.Web;
			txtWInnerDiameter.Focus();
			this.picWheel.Visible = true;
		}

		/// <summary>
		/// Only the two computed modes write the inertia box; in DirectInput the typed value is
		/// kept. The gear body comes from Ip with the reference diameter, the side's root facewidth
		/// and the inside-diameter box, plus the web thickness as a fourth argument when the no-web
		/// radio is unchecked. RigidlyConnectedMasses adds Ip of the connected mass's outer
		/// diameter, width and inner diameter. Results are scaled by 1e-6 to match the 1e6 factor
		/// in UpdateDataClass. A new ClassNote_41_2 is built on each call, so it reads the current
		/// _data.
		/// </summary>
		private void CalcMassInertia(DrivingMember unit)
		{
			ClassNote_41_2 cn = new ClassNote_41_2(_data);

			MassInfo selval = (MassInfo) cboMassInfo.GetSelectedValue();
			if(selval == MassInfo.NoRigidlyConnectedMasses || selval == MassInfo.RigidlyConnectedMasses)
			{
				if(unit == DrivingMember.Pinion)
				{
					if(rbPNoCentralWeb.Checked)
						txtPMassInertia.Value = 1e-6 * 
							cn.Ip(cn.GetReferenceDia_d(DrivingMember.Pinion),
							_data.PRootFacewidth,txtPInnerDiameter.Value);
					else
						txtPMassInertia.Value = 1e-6 * 
							cn.Ip(cn.GetReferenceDia_d(DrivingMember.Pinion),
							_data.PRootFacewidth,txtPInnerDiameter.Value,
							txtPWebThickness.Value);
					if(selval == MassInfo.RigidlyConnectedMasses)
					{
						txtPMassInertia.Value = txtPMassInertia.Value + 
							1e-6 * cn.Ip(txtPAvgOuterDiameter.Value,
							txtPWidth.Value,txtPAvgInnerDiameter.Value);
					}
				}
				else
				{
					if(rbWNoCentralWeb.Checked)
						txtWMassInertia.Value = 1e-6 * 
							cn.Ip(cn.GetReferenceDia_d(DrivingMember.Wheel),
							_data.WRootFacewidth,txtWInnerDiameter.Value);
					else
						txtWMassInertia.Value = 1e-6 *
							cn.Ip(cn.GetReferenceDia_d(DrivingMember.Wheel),
							_data.WRootFacewidth,txtWInnerDiameter.Value,
							txtWWebThickness.Value);
					if(selval == MassInfo.RigidlyConnectedMasses)
					{
						txtWMassInertia.Value = txtWMassInertia.Value + 
							1e-6 * cn.Ip(txtWAvgOuterDiameter.Value,
							txtWWidth.Value,txtWAvgInnerDiameter.Value);
					}
				}
			}
		}

		/// <summary>
		/// Bevel types are forced to no-web on both sides and to DirectInput. Then, whenever the
		/// pinion is not marked Web, the geometry and web flags of both sides are reloaded from the
		/// _data defaults. That reload replaces the forced no-web flags with the stored ones. The
		/// radios, boxes, computed inertias and combo selection follow in that order.
		/// </summary>
		private void UpdateData()
		{
			if(_geartype == GearType.KlingelnbergZycloPalloid || 
				_geartype == GearType.KlingelnbergPalloid || 
				_geartype == GearType.Gleason)
			{
				_commonClassNoteData.PInertiaGearWithWeb = GearWeb.NoWeb;
				_commonClassNoteData.WInertiaGearWithWeb = GearWeb.NoWeb;
				cboMassInfo.Select((int)MassInfo.DirectInput);
			}
			if(_commonClassNoteData.PInertiaGearWithWeb != GearWeb.Web)
			{
				_commonClassNoteData.PInertiaInsideDiameter = _data.PDefaultInsideDiameter;
				_commonClassNoteData.PInertiaRimDiameter = _data.PDefaultRimDiameter;
				_commonClassNoteData.PInertiaWebThickness = _data.PDefaultWebThickness;
				_commonClassNoteData.PInertiaGearWithWeb = _data.PDefaultGearWithWeb;
				_commonClassNoteData.WInertiaInsideDiameter = _data.WDefaultInsideDiameter;
				_commonClassNoteData.WInertiaRimDiameter = _data.WDefaultRimDiameter;
				_commonClassNoteData.WInertiaWebThickness = _data.WDefaultWebThickness;
				_commonClassNoteData.WInertiaGearWithWeb = _data.WDefaultGearWithWeb;
			}

			// A side whose flag is GearWeb.Unknown gets neither radio checked, and its
			// inside-diameter box is then filled from the rim diameter.
			if(_commonClassNoteData.PInertiaGearWithWeb == GearWeb.NoWeb)
				rbPNoCentralWeb.Checked = true;
			if(_commonClassNoteData.PInertiaGearWithWeb == GearWeb.Web)
				rbPCentralWeb.Checked = true;
			if(_commonClassNoteData.WInertiaGearWithWeb == GearWeb.NoWeb)
				rbWNoCentralWeb.Checked = true;
			if(_commonClassNoteData.WInertiaGearWithWeb == GearWeb.Web)
				rbWCentralWeb.Checked = true;

			if(rbPNoCentralWeb.Checked)
				txtPInnerDiameter.Value = _commonClassNoteData.PInertiaInsideDiameter;
			else
				txtPInnerDiameter.Value = _commonClassNoteData.PInertiaRimDiameter;
			if(rbWNoCentralWeb.Checked)
				txtWInnerDiameter.Value = _commonClassNoteData.WInertiaInsideDiameter;
			else
				txtWInnerDiameter.Value = _commonClassNoteData.WInertiaRimDiameter;
			txtPAvgInnerDiameter.Value = _commonClassNoteData.PMassInnerDiameter;
			txtPAvgOuterDiameter.Value = _commonClassNoteData.PMassOuterDiameter;
			txtPMassInertia.Value = _commonClassNoteData.PMassInertia / 1e6;
			txtPRimThickness.Value = _commonClassNoteData.PInertiaRimThickness;
			txtPWebThickness.Value = _commonClassNoteData.PInertiaWebThickness;
			txtPWidth.Value = _commonClassNoteData.PMassWidth;

			txtWAvgInnerDiameter.Value = _commonClassNoteData.WMassInnerDiameter;
			txtWAvgOuterDiameter.Value = _commonClassNoteData.WMassOuterDiameter;
			txtWMassInertia.Value = _commonClassNoteData.WMassInertia / 1e6;
			txtWRimThickness.Value = _commonClassNoteData.WInertiaRimThickness;
			txtWWebThickness.Value = _commonClassNoteData.WInertiaWebThickness;
			txtWWidth.Value = _commonClassNoteData.WMassWidth;

			txtPApproxMassInertia.Value = _commonClassNoteData.PMassApproxInertia;
			txtWApproxMassInertia.Value = _commonClassNoteData.WMassApproxInertia;

			// These calls use the combo selection as it stands before Select. The handler calls at
			// the end recompute both sides with the stored choice.
			CalcMassInertia(DrivingMember.Pinion);
			CalcMassInertia(DrivingMember.Wheel);
			cboMassInfo.Select((int)_commonClassNoteData.InertiaMassInfo);

			// re-fire event
			if(rbPNoCentralWeb.Checked) rbPNoCentralWeb_Click(null,null);
			if(rbPCentralWeb.Checked) rbPCentralWeb_Click(null,null);
			if(rbWNoCentralWeb.Checked) rbWNoCentralWeb_Click(null,null);
			if(rbWCentralWeb.Checked) rbWCentralWeb_Click(null,null);
			// This call runs even when no radio is checked, so the field states always match the
			// selection at the end of loading.
			cboMassInfo_SelectedIndexChanged(null,null);

		}

		/// <summary>
		/// btnCancel carries DialogResult.Cancel, so the form closes after this handler runs. The
		/// _data defaults are written only on OK, so only the class-note object needs restoring.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if(_data.IsIceClassExtension)
				_data.IceClassData.CommonClassNoteData = _commonClassNoteDataBackUp;
			else
				_loaddata.CommonClassNoteData = _commonClassNoteDataBackUp;
		}

		/// <summary>
		/// Negative entries are clamped to zero, and then only the wheel's inertia is recomputed;
		/// the pinion handlers below do the same for the pinion.
		/// </summary>
		private void txtWWidth_Leave(object sender, EventArgs e)
		{
			txtWWidth.Value = Math.Max(txtWWidth.Value,0);
			CalcMassInertia(DrivingMember.Wheel);
		}

		private void txtPWidth_Leave(object sender, EventArgs e)
		{
			txtPWidth.Value = Math.Max(txtPWidth.Value,0);
			CalcMassInertia(DrivingMember.Pinion);
		}

		/// <summary>
		/// Rim thickness is half the gap between the inside diameter and the reference diameter
		/// reduced by 2·m·(tool addendum − addendum modification). For example, dref 100, module 2,
		/// tool addendum 1.25 and coefficient 0.25 give 100 − 4 = 96. An inside diameter of 60 then
		/// gives (96 − 60)/2 = 18.
		/// </summary>
		private void txtPInnerDiameter_Leave(object sender, EventArgs e)
		{
			txtPInnerDiameter.Value = Math.Max(txtPInnerDiameter.Value,0);
			// Update the non-visible text box
			ClassNote_41_2 cn = new ClassNote_41_2(_data);
			double dref = cn.GetReferenceDia_d(DrivingMember.Pinion);
			dref = dref - 2*_data.Module *(_data.PToolAddendum - _data.PAddendumModificationCoefficient);
			txtPRimThickness.Value = (dref - txtPInnerDiameter.Value)/2;
			CalcMassInertia(DrivingMember.Pinion);
		}

		/// <summary>
		/// This is the wheel-side copy of the rim-thickness derivation, using the wheel's tool
		/// addendum and modification coefficient with the shared module.
		/// </summary>
		private void txtWInnerDiameter_Leave(object sender, EventArgs e)
		{
			txtWInnerDiameter.Value = Math.Max(txtWInnerDiameter.Value,0);
			// Update the non-visible text box
			ClassNote_41_2 cn = new ClassNote_41_2(_data);
			double dref = cn.GetReferenceDia_d(DrivingMember.Wheel);
			dref = dref - 2*_data.Module *(_data.WToolAddendum - _data.WAddendumModificationCoefficient);
			txtWRimThickness.Value = (dref - txtWInnerDiameter.Value)/2;
			CalcMassInertia(DrivingMember.Wheel);
		}

		private void txtPWebThickness_Leave(object sender, EventArgs e)
		{
			txtPWebThickness.Value = Math.Max(txtPWebThickness.Value,0);
			CalcMassInertia(DrivingMember.Pinion);
		}

		private void txtWWebThickness_Leave(object sender, EventArgs e)
		{
			txtWWebThickness.Value = Math.Max(txtWWebThickness.Value,0);
			CalcMassInertia(DrivingMember.Wheel);
		}

		/// <summary>
		/// The box is read-only, but if focus passes through it this still clamps a negative
		/// computed rim thickness to zero.
		/// </summary>
		private void txtPRimThickness_Leave(object sender, EventArgs e)
		{
			txtPRimThickness.Value = Math.Max(txtPRimThickness.Value,0);
			CalcMassInertia(DrivingMember.Pinion);
		}

		private void txtWRimThickness_Leave(object sender, EventArgs e)
		{
			txtWRimThickness.Value = Math.Max(txtWRimThickness.Value,0);
			CalcMassInertia(DrivingMember.Wheel);
		}

		private void txtPAvgOuterDiameter_Leave(object sender, EventArgs e)
		{
			txtPAvgOuterDiameter.Value = Math.Max(txtPAvgOuterDiameter.Value,0);
			CalcMassInertia(DrivingMember.Pinion);
		}

		private void txtWAvgOuterDiameter_Leave(object sender, EventArgs e)
		{
			txtWAvgOuterDiameter.Value = Math.Max(txtWAvgOuterDiameter.Value,0);
			CalcMassInertia(DrivingMember.Wheel);
		}

		private void txtPAvgInnerDiameter_Leave(object sender, EventArgs e)
		{
			txtPAvgInnerDiameter.Value = Math.Max(txtPAvgInnerDiameter.Value,0);
			CalcMassInertia(DrivingMember.Pinion);
		}

		private void txtWAvgInnerDiameter_Leave(object sender, EventArgs e)
		{
			txtWAvgInnerDiameter.Value = Math.Max(txtWAvgInnerDiameter.Value,0);
			CalcMassInertia(DrivingMember.Wheel);
		}

		/// <summary>
		/// Standard form disposal: components are released first, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Labels get a fixed height of 21 and TabStop off, so tabbing skips them while their
		/// TabIndex still orders them.
		/// </summary>
		private void SetupLabel(NMCPLabel label, string name, int x, int y, int width, string text, int tabIndex)
		{
			label.Adjustment = default(TextAdjustment);
			label.Location = new System.Drawing.Point(x, y);
			label.Name = name;
			label.Size = new System.Drawing.Size(width, 21);
			label.String = text;
			label.TabIndex = tabIndex;
			label.TabStop = false;
		}

		/// <summary>
		/// AutoCheck is turned off because all four radios sit in one container, and automatic
		/// checking would make the pinion and wheel choices exclude each other. The passed click
		/// handler manages checking instead.
		/// </summary>
		private void SetupRadioButton(RadioButton rb, string name, int x, int y, int tabIndex, EventHandler click)
		{
			rb.AutoCheck = false;
			rb.AutoSize = true;
			rb.Location = new System.Drawing.Point(x, y);
			rb.Name = name;
			rb.Size = new System.Drawing.Size(14, 13);
			rb.TabIndex = tabIndex;
			rb.TabStop = true;
			rb.UseVisualStyleBackColor = true;
			rb.Click += click;
		}

		/// <summary>
		/// Range checking is off, so the zero Minimum and Maximum do not limit input, and negatives
		/// are handled by the Leave handlers. The inertia boxes are passed no Leave handler, so
		/// editing them triggers no recalculation.
		/// </summary>
		private void SetupNumeric(TextBoxNumeric txt, string name, int x, int y, int width,
			string physical, string storageUnit, string unit, int tabIndex, EventHandler leave)
		{
			txt.Decimals = 2;
			txt.EditWidth = 64;
			txt.Font = new System.Drawing.Font("Verdana", 8.25F);
			txt.ForeColor = System.Drawing.Color.Black;
			txt.Location = new System.Drawing.Point(x, y);
			txt.LockNumericInput = false;
			txt.Maximum = 0;
			txt.Minimum = 0;
			txt.Name = name;
			txt.Physical = physical;
			txt.RangeCheck = false;
			txt.ReadOnly = false;
			txt.ScientificFormat = false;
			txt.ShowToolTip = false;
			txt.ShowUnit = true;
			txt.Size = new System.Drawing.Size(width, 21);
			txt.StorageUnit = storageUnit;
			txt.TabIndex = tabIndex;
			txt.Unit = unit;
			txt.UnitAlignment = default(UnitAlignment);
			txt.UnitOffset = 17;
			txt.Value = 0;
			if(leave != null)
				txt.Leave += leave;
		}

		/// <summary>
		/// Tab order runs from the Pinion and Wheel headings (0, 1) to the combo (2) and the radios
		/// (3–6). The input boxes follow (7–22), alternating pinion and wheel row by row, then OK
		/// (23), Cancel (24) and the row labels. Wheel boxes are wider, at 129 instead of 64. Both
		/// pictures start with the Web image before the constructor hides them, and the whole setup
		/// is bracketed by BeginInit/EndInit and SuspendLayout/ResumeLayout.
		/// </summary>
		private void InitializeComponent()
		{
			this.nmcpLabel1 = new NMCPLabel();
			this.nmcpLabel2 = new NMCPLabel();
			this.nmcpLabel3 = new NMCPLabel();
			this.nmcpLabel4 = new NMCPLabel();
			this.nmcpLabel5 = new NMCPLabel();
			this.lbInnerDiameter = new NMCPLabel();
			this.lbRimDiameter = new NMCPLabel();
			this.lbWebThickness = new NMCPLabel();
			this.lbRimThickness = new NMCPLabel();
			this.nmcpLabel10 = new NMCPLabel();
			this.nmcpLabel11 = new NMCPLabel();
			this.nmcpLabel12 = new NMCPLabel();
			this.nmcpLabel13 = new NMCPLabel();
			this.lbApproxMassInertia = new NMCPLabel();
			this.lbMassInertias = new NMCPLabel();
			this.rbPNoCentralWeb = new RadioButton();
			this.rbPCentralWeb = new RadioButton();
			this.rbWNoCentralWeb = new RadioButton();
			this.rbWCentralWeb = new RadioButton();
			this.txtPInnerDiameter = new TextBoxNumeric();
			this.txtPWebThickness = new TextBoxNumeric();
			this.txtPRimThickness = new TextBoxNumeric();
			this.txtPAvgOuterDiameter = new TextBoxNumeric();
			this.txtPMassInertia = new TextBoxNumeric();
			this.txtPApproxMassInertia = new TextBoxNumeric();
			this.txtPWidth = new TextBoxNumeric();
			this.txtPAvgInnerDiameter = new TextBoxNumeric();
			this.txtWMassInertia = new TextBoxNumeric();
			this.txtWApproxMassInertia = new TextBoxNumeric();
			this.txtWWidth = new TextBoxNumeric();
			this.txtWAvgInnerDiameter = new TextBoxNumeric();
			this.txtWAvgOuterDiameter = new TextBoxNumeric();
			this.txtWRimThickness = new TextBoxNumeric();
			this.txtWWebThickness = new TextBoxNumeric();
			this.txtWInnerDiameter = new TextBoxNumeric();
			this.cboMassInfo = new EnumComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.picPinion = new PictureBox();
			this.picWheel = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picPinion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picWheel)).BeginInit();
			this.SuspendLayout();

			SetupLabel(this.nmcpLabel1, "nmcpLabel1", 288, 12, 53, "Pinion", 0);
			SetupLabel(this.nmcpLabel2, "nmcpLabel2", 427, 12, 64, "Wheel", 1);
			SetupLabel(this.nmcpLabel3, "nmcpLabel3", 12, 101, 209, "Gear without central web", 26);
			SetupLabel(this.nmcpLabel4, "nmcpLabel4", 12, 128, 209, "Gear with central web", 27);
			SetupLabel(this.nmcpLabel5, "nmcpLabel5", 12, 39, 209, "Mass information", 25);
			SetupLabel(this.lbInnerDiameter, "lbInnerDiameter", 12, 194, 209, "Inside diameter, d", 28);
			SetupLabel(this.lbRimDiameter, "lbRimDiameter", 12, 221, 209, "Rim diameter", 29);
			SetupLabel(this.lbWebThickness, "lbWebThickness", 12, 248, 209, "Web thickness, b|3s", 30);
			SetupLabel(this.lbRimThickness, "lbRimThickness", 12, 275, 209, "Average rim thickness, S|3R", 31);
			SetupLabel(this.nmcpLabel10, "nmcpLabel10", 12, 302, 209, "Rigidly connected masses", 32);
			SetupLabel(this.nmcpLabel11, "nmcpLabel11", 30, 329, 209, "Average outer diameter", 33);
			SetupLabel(this.nmcpLabel12, "nmcpLabel12", 30, 356, 209, "Average inner diameter", 34);
			SetupLabel(this.nmcpLabel13, "nmcpLabel13", 30, 383, 209, "Width", 35);
			SetupLabel(this.lbApproxMassInertia, "lbApproxMassInertia", 30, 410, 209, "Approx. values, mass inertias", 36);
			SetupLabel(this.lbMassInertias, "lbMassInertias", 12, 437, 209, "Mass inertias, I|3p", 37);

			SetupRadioButton(this.rbPNoCentralWeb, "rbPNoCentralWeb", 244, 101, 3, new EventHandler(this.rbPNoCentralWeb_Click));
			SetupRadioButton(this.rbPCentralWeb, "rbPCentralWeb", 244, 128, 4, new EventHandler(this.rbPCentralWeb_Click));
			SetupRadioButton(this.rbWNoCentralWeb, "rbWNoCentralWeb", 391, 101, 5, new EventHandler(this.rbWNoCentralWeb_Click));
			SetupRadioButton(this.rbWCentralWeb, "rbWCentralWeb", 391, 128, 6, new EventHandler(this.rbWCentralWeb_Click));

			SetupNumeric(this.txtPInnerDiameter, "txtPInnerDiameter", 277, 208, 64, "Length", "mm", "mm", 7, new EventHandler(this.txtPInnerDiameter_Leave));
			SetupNumeric(this.txtPWebThickness, "txtPWebThickness", 277, 248, 64, "Length", "mm", "mm", 9, new EventHandler(this.txtPWebThickness_Leave));
			SetupNumeric(this.txtPRimThickness, "txtPRimThickness", 277, 275, 64, "Length", "mm", "mm", 11, new EventHandler(this.txtPRimThickness_Leave));
			SetupNumeric(this.txtPAvgOuterDiameter, "txtPAvgOuterDiameter", 277, 329, 64, "Length", "mm", "mm", 13, new EventHandler(this.txtPAvgOuterDiameter_Leave));
			SetupNumeric(this.txtPMassInertia, "txtPMassInertia", 277, 437, 64, "Inertia", "kgm^2", "kgm^2", 21, null);
			SetupNumeric(this.txtPApproxMassInertia, "txtPApproxMassInertia", 277, 410, 64, "Inertia", "kgm^2", "kgm^2", 19, null);
			SetupNumeric(this.txtPWidth, "txtPWidth", 277, 383, 64, "Length", "mm", "mm", 17, new EventHandler(this.txtPWidth_Leave));
			SetupNumeric(this.txtPAvgInnerDiameter, "txtPAvgInnerDiameter", 277, 356, 64, "Length", "mm", "mm", 15, new EventHandler(this.txtPAvgInnerDiameter_Leave));
			SetupNumeric(this.txtWMassInertia, "txtWMassInertia", 427, 437, 129, "Inertia", "kgm^2", "kgm|52", 22, null);
			SetupNumeric(this.txtWApproxMassInertia, "txtWApproxMassInertia", 427, 410, 129, "Inertia", "kgm^2", "kgm|52", 20, null);
			SetupNumeric(this.txtWWidth, "txtWWidth", 427, 383, 129, "Length", "mm", "mm", 18, new EventHandler(this.txtWWidth_Leave));
			SetupNumeric(this.txtWAvgInnerDiameter, "txtWAvgInnerDiameter", 427, 356, 129, "Length", "mm", "mm", 16, new EventHandler(this.txtWAvgInnerDiameter_Leave));
			SetupNumeric(this.txtWAvgOuterDiameter, "txtWAvgOuterDiameter", 427, 329, 129, "Length", "mm", "mm", 14, new EventHandler(this.txtWAvgOuterDiameter_Leave));
			SetupNumeric(this.txtWRimThickness, "txtWRimThickness", 427, 275, 129, "Length", "mm", "mm", 12, new EventHandler(this.txtWRimThickness_Leave));
			SetupNumeric(this.txtWWebThickness, "txtWWebThickness", 427, 248, 129, "Length", "mm", "mm", 10, new EventHandler(this.txtWWebThickness_Leave));
			SetupNumeric(this.txtWInnerDiameter, "txtWInnerDiameter", 427, 208, 129, "Length", "mm", "mm", 8, new EventHandler(this.txtWInnerDiameter_Leave));

			this.cboMassInfo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboMassInfo.FormattingEnabled = true;
			this.cboMassInfo.Location = new System.Drawing.Point(277, 39);
			this.cboMassInfo.Name = "cboMassInfo";
			this.cboMassInfo.Size = new System.Drawing.Size(228, 21);
			this.cboMassInfo.TabIndex = 2;
			this.cboMassInfo.SelectedIndexChanged += new EventHandler(this.cboMassInfo_SelectedIndexChanged);

			this.btnOK.Location = new System.Drawing.Point(277, 482);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 23;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);

			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(430, 482);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 24;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

			this.picPinion.Image = Resources.Web;
			this.picPinion.Location = new System.Drawing.Point(264, 74);
			this.picPinion.Name = "picPinion";
			this.picPinion.Size = new System.Drawing.Size(96, 95);
			this.picPinion.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picPinion.TabIndex = 38;
			this.picPinion.TabStop = false;

			this.picWheel.Image = Resources.Web;
			this.picWheel.Location = new System.Drawing.Point(411, 74);
			this.picWheel.Name = "picWheel";
			this.picWheel.Size = new System.Drawing.Size(96, 95);
			this.picWheel.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picWheel.TabIndex = 39;
			this.picWheel.TabStop = false;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(567, 517);
			this.Controls.Add(this.picWheel);
			this.Controls.Add(this.picPinion);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cboMassInfo);
			this.Controls.Add(this.txtPMassInertia);
			this.Controls.Add(this.txtPApproxMassInertia);
			this.Controls.Add(this.txtPWidth);
			this.Controls.Add(this.txtPAvgInnerDiameter);
			this.Controls.Add(this.txtPAvgOuterDiameter);
			this.Controls.Add(this.txtPRimThickness);
			this.Controls.Add(this.txtPWebThickness);
			this.Controls.Add(this.rbWCentralWeb);
			this.Controls.Add(this.rbWNoCentralWeb);
			this.Controls.Add(this.rbPCentralWeb);
			this.Controls.Add(this.rbPNoCentralWeb);
			this.Controls.Add(this.lbMassInertias);
			this.Controls.Add(this.lbApproxMassInertia);
			this.Controls.Add(this.nmcpLabel13);
			this.Controls.Add(this.nmcpLabel12);
			this.Controls.Add(this.nmcpLabel11);
			this.Controls.Add(this.nmcpLabel10);
			this.Controls.Add(this.lbRimThickness);
			this.Controls.Add(this.lbWebThickness);
			this.Controls.Add(this.lbRimDiameter);
			this.Controls.Add(this.lbInnerDiameter);
			this.Controls.Add(this.nmcpLabel5);
			this.Controls.Add(this.nmcpLabel4);
			this.Controls.Add(this.nmcpLabel3);
			this.Controls.Add(this.nmcpLabel2);
			this.Controls.Add(this.nmcpLabel1);
			this.Controls.Add(this.txtPInnerDiameter);
			this.Controls.Add(this.txtWMassInertia);
			this.Controls.Add(this.txtWApproxMassInertia);
			this.Controls.Add(this.txtWWidth);
			this.Controls.Add(this.txtWAvgInnerDiameter);
			this.Controls.Add(this.txtWAvgOuterDiameter);
			this.Controls.Add(this.txtWRimThickness);
			this.Controls.Add(this.txtWWebThickness);
			this.Controls.Add(this.txtWInnerDiameter);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInternalGeneral";
			this.Text = "3. General method, single stage gears";
			((System.ComponentModel.ISupportInitialize)(this.picPinion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picWheel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
