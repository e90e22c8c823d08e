/*
 * Static helpers for FunDataGrid: one collects the DataRows behind selected grid rows, the other
 * switches multi-select and row headers together.
 */
using System.Collections;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Utilities specific to FunDataGrid
	/// </summary>
	public class FunDataGridUtility
	{
		public FunDataGridUtility()
		{

		}
		/// <summary>
		/// Walks the view in order and uses each position as the grid row index, so grid rows must
		/// follow the view's order; with nothing selected the result is an empty array.
		/// </summary>
		public static System.Data.DataRow[] GetSelectedRows(System.Windows.Forms.DataGrid datagrid, System.Data.DataView dv)
		{
			int counter = 0;
			ArrayList datarows = new ArrayList();
			foreach(System.Data.DataRowView rowView in dv)
			{
				if (datagrid.IsSelected(counter))
				{
					datarows.Add(rowView.Row);
				}
				counter++;
			}

			System.Data.DataRow[] rows = (System.Data.DataRow[])datarows.ToArray(typeof(System.Data.DataRow));

			return rows;
		}

		/// <summary>
		/// Requires the table style's grid to be a FunDataGrid; a single flag sets both
		/// multi-select and row header visibility.
		/// </summary>
		public static void DisplayRowSelector(DataGridTableStyle tableStyle, bool displayRowSelector)
		{
			//Set so row selector can display an indication of the selected rows
			FunDataGrid fundataGrid = tableStyle.DataGrid as FunDataGrid;
			fundataGrid.AllowMultiSelect = displayRowSelector;
			tableStyle.RowHeadersVisible = displayRowSelector;
		}
	}
}
