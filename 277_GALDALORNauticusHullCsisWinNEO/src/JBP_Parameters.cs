using System.Data;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// The ship parameters of the bulk carrier design dialogs, the roll radius of gyration kr and the metacentric height GM
	/// (m), kept in a data set of one row that the dialogs save in their setup directory, and the dialog that edits them.
	/// </summary>
	public class JBP_Parameters : Form
	{
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
		private DataSet _dataSet;

		public JBP_Parameters()
		{
			Text = "Parameters";
			Size = new System.Drawing.Size(360, 160);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.Add(_grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public static DataSet CreateDataSet()
		{
			DataSet dataSet = new DataSet("JBP_Parameters");
			DataTable table = dataSet.Tables.Add("Parameters");
			table.Columns.Add("kr", typeof(double));
			table.Columns.Add("GM", typeof(double));
			return dataSet;
		}

		/// <summary>The ship model holds no kr or GM: a row the user fills in.</summary>
		public static void LoadParametersFromCSIS(CsisShip ship, DataSet dataSet)
		{
			if (dataSet.Tables["Parameters"].Rows.Count == 0)
				dataSet.Tables["Parameters"].Rows.Add(dataSet.Tables["Parameters"].NewRow());
		}

		/// <summary>kr and GM of the data set; a value not given leaves the one passed in.</summary>
		public static void GetParametersFromDataSet(DataSet dataSet, ref double kr, ref double GM)
		{
			DataTable table = dataSet.Tables["Parameters"];
			if (table == null || table.Rows.Count == 0)
				return;
			if (table.Rows[0]["kr"] != System.DBNull.Value)
				kr = (double)table.Rows[0]["kr"];
			if (table.Rows[0]["GM"] != System.DBNull.Value)
				GM = (double)table.Rows[0]["GM"];
		}

		public void SetDataSet(DataSet dataSet)
		{
			_dataSet = dataSet;
			_grid.DataSource = dataSet.Tables["Parameters"];
		}

		public void SetCSISShip(CsisShip ship) { LoadParametersFromCSIS(ship, _dataSet); }
	}
}
