using System.Collections.Generic;
using System.Data;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Helpers for the typed DataSets that the data facades fill.
	/// </summary>
	public static class DSFUtility
	{
		/// <summary>
		/// The rows of every table of the set that carry an error, as a failed fill or constraint
		/// check leaves them; empty when there are none.
		/// </summary>
		public static DataRow[] GetRowsWithErrors(DataSet ds)
		{
			List<DataRow> rows = new List<DataRow>();
			if (ds != null && ds.HasErrors)
			{
				foreach (DataTable table in ds.Tables)
					rows.AddRange(table.GetErrors());
			}
			return rows.ToArray();
		}
	}
}
