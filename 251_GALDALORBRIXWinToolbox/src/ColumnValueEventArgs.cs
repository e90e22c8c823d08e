using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// EventArgs-derived class for the low-level events.  Publishes the value
	/// of the column that this invokes for.
	/// </summary>
	public class ColumnValueEventArgs: System.EventArgs
	{        
		/// <summary>
		/// Set once when constructed; with the enum control this holds the selected
		/// KeyDisplayValueItem, not the bare int.
		/// </summary>
		private readonly object columnValue;
        
		public ColumnValueEventArgs(object columnValue)
		{
			this.columnValue = columnValue;
		}
        
		/// <summary>
		/// Returns the value that this event corresponds to.
		/// </summary>
		public object ColumnValue
		{
			get { return columnValue; }
		}
	}
}
