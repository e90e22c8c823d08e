/*
 * Converts DataTable rows to and from delimited text and uses that text to find or insert rows.
 * FindExistingOrAddNewRow splits a text row into one item per column, looks for a match with
 * FindExistingRow, and adds the row through AddNewRow only when none is found. Every entry point
 * that takes items throws unless the item count equals the table's column count.
 */
using System;
using System.Data;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public static class DataSetExtensions
    {
        /// <summary>
        /// Null, deleted and detached rows give an empty string. Otherwise the values are joined in
        /// column order, e.g. values 1, "A" and 2.5 with the default tab give "1\tA\t2.5"; a DBNull
        /// value becomes an empty field.
        /// </summary>
        public static string Stringify(this System.Data.DataRow row, char separator = '\t')
        {
            if (row == null)
            {
                return String.Empty;
            }
                
            switch(row.RowState)
            {
                case DataRowState.Deleted:
                case DataRowState.Detached:
                    return String.Empty;
                default:
                    return String.Join(separator.ToString(), row.ItemArray.Select(p => p.ToString()));
            }
        }

		/// <summary>
		/// Add a new row or retrieve it if it already exists. Returns true if the row was added. Doesn't work for auto-incremented columns.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="stringifiedRow"></param>
		/// <param name="separator"></param>
		/// <param name="row"></param>
		public static bool FindExistingOrAddNewRow(this System.Data.DataTable table, string stringifiedRow, out System.Data.DataRow row, char separator = '\t')
		{
			// A value that itself contains the separator produces extra items and fails the count
			// check below.
			var txtItems = stringifiedRow.Split(separator);                    
			if (txtItems.Length != table.Columns.Count)
			{
				throw new System.Exception("Incorrect number of items.");
			}
            return FindExistingOrAddNewRow(table, txtItems, out row);
                
		}

		/// <summary>
		/// Add a new row or retrieve it if it already exists. Returns true if the row was added. Doesn't work for auto-incremented columns.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="txtItems"></param>
		/// <param name="row"></param>
		public static bool FindExistingOrAddNewRow(this System.Data.DataTable table, string[] txtItems, out System.Data.DataRow row)
		{
			if (txtItems.Length != table.Columns.Count)
			{
				throw new System.Exception("Incorrect number of items.");
			}

			// The return value is true only when no matching row existed and a new one was added.
			row = FindExistingRow(table, txtItems);   

			if (row == null)
			{
				
				row = AddNewRow(table, txtItems);
				return true;
			}

			return false;
		}
        
		public static System.Data.DataRow AddNewRow(this System.Data.DataTable table, string[] txtItems)
		{
			if (txtItems.Length != table.Columns.Count)
			{
				throw new System.Exception("Incorrect number of items.");
			}

			var row = table.NewRow();      

			for (int i = 0; i < table.Columns.Count; i++)
			{
				// Empty or null items are skipped, so that column keeps whatever NewRow gave it.
				if (!String.IsNullOrEmpty(txtItems[i]))
				{
					if (table.Columns[i].DataType == typeof(double))
					{
						row[i] = double.Parse(txtItems[i]);
					}
					else if (table.Columns[i].DataType == typeof(string))
					{
						row[i] = txtItems[i];
					}
					else if (table.Columns[i].DataType == typeof(int))
					{
						// Auto-increment int columns are left for the table to number, even when
						// text is supplied.
						if (!table.Columns[i].AutoIncrement)
						{
							row[i] = int.Parse(txtItems[i]);
						}
					}
					else if (table.Columns[i].DataType == typeof(bool))
					{
						row[i] = bool.Parse(txtItems[i]);
					}
					else
					{
						// Only double, string, int and bool columns are parsed; any other type
						// throws, but only when its item is non-empty.
						throw new System.Exception($"Data type '{table.Columns[i].DataType}' not implemented.");
					}
				}
			}

			table.Rows.Add(row);
			return row;

		}

		public static System.Data.DataRow FindExistingRow(this System.Data.DataTable table, string[] txtItems)
		{
			if (txtItems.Length != table.Columns.Count)
			{
				throw new System.Exception("Incorrect number of items.");
			}

			// Every row is scanned in turn and the first row whose non-auto-increment columns all
			// match is returned.
			foreach (DataRow curRow in table.Select())
			{
				int i = 0;
				for (; i < table.Columns.Count; i++)
				{
					// Matching is textual: the stored value's ToString must equal the item
					// exactly, so a DBNull value matches an empty item.
					if (!table.Columns[i].AutoIncrement && txtItems[i] != curRow.ItemArray[i].ToString())
							break;
				}
				// The counter reaches the column count only when no column broke the loop, meaning
				// every compared column matched.
				if (i == table.Columns.Count)
					return curRow;
			}

			return null;    
		}
    }
}
