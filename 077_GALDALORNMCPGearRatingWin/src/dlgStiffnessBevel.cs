using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
	/// <summary>
	/// Single pair stiffness c' and mean mesh stiffness c_gamma of a bevel pair rated to ISO 10300,
	/// from the model's C_prim and c_gamma; both may be overwritten before OK.
	/// </summary>
	public class dlgStiffnessISO10300 : Form
	{
		protected TextBoxNumeric txtMaxStiffness = new TextBoxNumeric();
		protected TextBoxNumeric txtMeanStiffness = new TextBoxNumeric();

		public dlgStiffnessISO10300(LoadData load, Data data)
		{
			Text = "Mesh stiffness (ISO 10300)";
			ClientSize = new Size(360, 130);
			AddRow("Max. single pair stiffness c' [N/mm/um]", txtMaxStiffness, 12);
			AddRow("Mean mesh stiffness c_gamma [N/mm/um]", txtMeanStiffness, 42);
			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 90) };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 90) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			CellStyles.FormatDialog(this, true, true);
			BackColor = Color.White;

			ClassNote_41_2 cn = new ClassNote_41_2(data);
			txtMaxStiffness.Value = cn.C_prim(load, 0, 1.0, 14.0);
			txtMeanStiffness.Value = cn.c_gamma(load, 0, 1, 20);
		}

		private void AddRow(string label, TextBoxNumeric box, int y)
		{
			Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
			box.Location = new Point(260, y);
			box.Width = 90;
			Controls.Add(box);
		}

		public double SinglePairStiffness { get { return txtMaxStiffness.Value; } }

		public double MeanMeshStiffness { get { return txtMeanStiffness.Value; } }
	}

	/// <summary>The same stiffnesses for a bevel pair rated to the class note.</summary>
	public class dlgStiffnessBevel : dlgStiffnessISO10300
	{
		public dlgStiffnessBevel(LoadData load, Data data) : base(load, data)
		{
			Text = "Mesh stiffness (bevel gears)";
		}
	}
}
