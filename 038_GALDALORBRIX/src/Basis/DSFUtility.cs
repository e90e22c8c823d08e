using System;
using System.Collections;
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

		private const string UserID = "C_UID";

		/// <summary>
		/// Copies every source row under a fresh Guid key, records old key to new key in guidMap,
		/// and rewrites single-column Guid foreign keys through that map, so parent tables must be
		/// copied first with the same map.
		/// </summary>
		public static void CopyTableRows(DataTable sourceTable, DataTable targetTable, string primaryKeyColumnName, string userId, Hashtable guidMap)
		{
			targetTable.BeginLoadData();
			foreach (DataRow sourceRow in sourceTable.Rows)
			{
				DataRow newRow = targetTable.LoadDataRow(sourceRow.ItemArray, false);
				if (primaryKeyColumnName.Length > 0)
				{
					newRow[primaryKeyColumnName] = Guid.NewGuid();
					guidMap.Add(sourceRow[primaryKeyColumnName], newRow[primaryKeyColumnName]);
				}
				if (targetTable.Columns.Contains(UserID))
					newRow[UserID] = userId;

				foreach (Constraint constraint in sourceTable.Constraints)
				{
					ForeignKeyConstraint fkc = constraint as ForeignKeyConstraint;
					if (fkc == null || fkc.Columns.Length != 1 || fkc.Columns[0].DataType != typeof(Guid))
						continue;
					DataColumn col = fkc.Columns[0];
					// A null foreign key has no parent to remap and keeps the copied null.
					if (sourceRow.IsNull(col))
						continue;
					BxAssert.Assert(guidMap.Contains(sourceRow[col]), "Parent in foreign key constraint has not been copied.");
					newRow[col.ColumnName] = guidMap[sourceRow[col]];
				}
			}
			targetTable.EndLoadData();
		}

		/// <summary>
		/// Gives the row the identity oid, an unknown user and type defaults in its other columns.
		/// </summary>
		public static void InitRow(DataRow row, Guid oid)
		{
			BxAssert.ArgNotNull(row, "row");
			row["C_OID"] = oid;
			if (row.Table.Columns.Contains(UserID))
				row[UserID] = "UKNOWN";

			foreach (DataColumn column in row.Table.Columns)
			{
				string name = column.ColumnName;
				if (string.Compare(name, "C_OID", true) == 0 || string.Compare(name, UserID, true) == 0 ||
					string.Compare(name, "C_TYPE", true) == 0 || string.Compare(name, "C_TSTAMP", true) == 0)
					continue;
				Type t = column.DataType;
				if (t == typeof(int))
					row[column] = 0;
				else if (t == typeof(string))
					row[column] = string.Empty;
				else if (t == typeof(DateTime))
					// Nullable dates take the column default; required dates get the current local time.
					row[column] = column.AllowDBNull ? column.DefaultValue : DateTime.Now;
				else if (t == typeof(bool))
					row[column] = false;
			}
		}

		/// <summary>
		/// Copies the values of the columns both rows have; identity and timestamp stay those of the target row.
		/// </summary>
		public static void CopyRowData(DataRow src, DataRow target)
		{
			foreach (DataColumn column in src.Table.Columns)
			{
				if (column.ColumnName == "C_OID" || column.ColumnName == "C_TSTAMP")
					continue;
				if (target.Table.Columns.Contains(column.ColumnName))
					target[column.ColumnName] = src[column];
			}
		}

		/// <summary>
		/// The value a dotted expression names on a row: each leading part is a typed-row property
		/// leading to a related row (for example rCProjectInfo), the last part a column or
		/// property. Null when a part is missing or the value is null.
		/// </summary>
		public static object ParseObjectExpression(string expression, DataRow row)
		{
			object current = row;
			foreach (string part in expression.Trim().Split('.'))
			{
				if (current == null)
					return null;
				DataRow currentRow = current as DataRow;
				if (currentRow != null && currentRow.Table.Columns.Contains(part))
				{
					current = currentRow.IsNull(part) ? null : currentRow[part];
					continue;
				}
				System.Reflection.PropertyInfo property = current.GetType().GetProperty(part);
				if (property == null)
					return null;
				current = property.GetValue(current, null);
			}
			return current;
		}
	}
}
