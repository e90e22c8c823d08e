using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewTargetColumn.
	/// </summary>
	public class DataGridViewTargetColumn : DataGridViewColumn
	{
		
		public DataGridViewTargetColumn() : base(new DataGridViewTargetCell())
		{
			this.SortMode = DataGridViewColumnSortMode.Automatic;
		}


		/// <summary>
		/// Lazily creates a DataGridViewTargetCell template if none is set. Unlike the load-curve
		/// columns, it returns the stored template.
		/// </summary>
		public override DataGridViewCell CellTemplate
		{
		  get
		  {
			// If the cell template has not yet been defined, create
			// a new template.
			if (base.CellTemplate == null)
			{
			  DataGridViewTargetCell DataGridViewTargetCellTemplate =
				new DataGridViewTargetCell();
			  base.CellTemplate = DataGridViewTargetCellTemplate;
			}
			return base.CellTemplate;
		  }
		  set
		  {
			// Ensure that the cell used for the template is a DataGridViewTargetCell.
			if (value != null &&
				!typeof(DataGridViewTargetCell).IsAssignableFrom(value.GetType()))
			{
			  throw new InvalidCastException(
				"Must be a DataGridViewTargetCell");
			}
			base.CellTemplate = value;
		  }
		}

		/// <summary>
		/// The clone gets a fresh template cell, so the template cell is not shared with the source
		/// column.
		/// </summary>
		public override object Clone()
		{
			DataGridViewTargetColumn dgvc = (DataGridViewTargetColumn) base.Clone();
			dgvc.CellTemplate = new DataGridViewTargetCell();
			return dgvc;
		}

    }
}
