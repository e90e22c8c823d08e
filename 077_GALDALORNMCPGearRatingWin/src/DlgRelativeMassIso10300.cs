using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
	/// <summary>
	/// Relative masses of a bevel pair to ISO 10300 (from the material density and the mid-face pitch
	/// diameters) and the reduced mass from them, written into the class note data in force; Cancel restores it.
	/// </summary>
	public class DlgRelativeMassIso10300 : Form
	{
		private readonly LoadData _loaddata;
		private readonly Data _data;
		private readonly CommonClassNoteData _cnd;
		private readonly CommonClassNoteData _backUp;
		private readonly TextBoxNumeric txtDensity = new TextBoxNumeric();
		private readonly TextBoxNumeric txtPinion = new TextBoxNumeric();
		private readonly TextBoxNumeric txtWheel = new TextBoxNumeric();
		private readonly TextBoxNumeric txtMred = new TextBoxNumeric();

		public DlgRelativeMassIso10300(LoadData loaddata, Data data)
		{
			_loaddata = loaddata;
			_data = data;
			// Edits go to the live object (the model reads the masses back from it); Cancel puts back a copy.
			_cnd = _data.IsIceClassExtension ? _data.IceClassData.CommonClassNoteData : _loaddata.CommonClassNoteData;
			_backUp = (CommonClassNoteData)_cnd.Clone();
			Text = "Relative mass (ISO 10300)";
			ClientSize = new Size(360, 190);
			AddRow("Material density", txtDensity, 12);
			AddRow("Relative mass pinion m1*", txtPinion, 42);
			AddRow("Relative mass wheel m2*", txtWheel, 72);
			AddRow("Reduced mass m_red", txtMred, 102);
			txtPinion.ReadOnly = txtWheel.ReadOnly = txtMred.ReadOnly = true;
			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 150) };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 150) };
			btnCancel.Click += btnCancel_Click;
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			CellStyles.FormatDialog(this, true, true);
			BackColor = Color.White;

			txtDensity.Value = _cnd.MaterialDensity;
			txtDensity.Leave += (s, e) => Calculate();
			Calculate();
		}

		private void AddRow(string label, TextBoxNumeric box, int y)
		{
			Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
			box.Location = new Point(260, y);
			box.Width = 90;
			Controls.Add(box);
		}

		/// <summary>m* = pi rho d_m^2 / (8 cos^2 alpha) per member, m_red = m1* m2* / (m1* + m2*).</summary>
		public double Calculate()
		{
			ClassNote_41_2 cn = new ClassNote_41_2(_data);
			_cnd.MaterialDensity = txtDensity.Value;
			_cnd.RelativeGearMassPinion = txtPinion.Value = cn.CalRelativeMassIso10300(_cnd.MaterialDensity, DrivingMember.Pinion);
			_cnd.RelativeGearMassWheel = txtWheel.Value = cn.CalRelativeMassIso10300(_cnd.MaterialDensity, DrivingMember.Wheel);
			_cnd.ReducedGearMass = txtMred.Value = cn.CalReducedMassFromRelativeMass(_loaddata);
			return _cnd.ReducedGearMass;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (_data.IsIceClassExtension)
				_data.IceClassData.CommonClassNoteData = _backUp;
			else
				_loaddata.CommonClassNoteData = _backUp;
		}
	}
}
