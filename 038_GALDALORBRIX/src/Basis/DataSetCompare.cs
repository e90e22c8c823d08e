using System;
using System.Data;
using System.Data.SqlTypes;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Class used for comparing datasets, datatables and datarows which are usefull in a number of circumstances.
	/// 
	/// There are also some methods that allow us to ignore certain columns which may or may not contain equal values
	/// (such as created time/user etc so that copies of dataobjects can be compared).
	/// </summary>
	public class DataSetCompare
	{
		public DataSetCompare()
		{
		}

		//==============================================================================
		/// <summary>
		/// Will return trye or false depending if the values contained in dr1 are the same as those in dr2. One restriction though is that
		/// the DataColumns from dr1 must exist in dr2 (but dr2 can have extra columns that are not found in dr1).
		/// </summary>
		/// <param name="dr1">Data Row to compare.</param>
		/// <param name="dr2">Data Row to compare agains dr1.</param>
		/// <returns>Returns true if equal, false if not.</returns>
		public static bool CompareRows(DataRow dr1, DataRow dr2)
		{
			return CompareRows(dr1, dr2, new string[]{});
		}

		//==============================================================================
		/// <summary>
		/// Will return trye or false depending if the values contained in dr1 are the same as those in dr2. One restriction though is that
		/// the DataColumns from dr1 must exist in dr2 (but dr2 can have extra columns that are not found in dr1). All columns in dr1 must match with the column found
		/// in dr2 except for the columns specified in the ignoreColumns parameter.
		/// </summary>
		/// <param name="dr1">Data Row to compare.</param>
		/// <param name="dr2">Data Row to compare agains dr1.</param>
		/// <returns>Returns true if equal, false if not.</returns>
		public static bool CompareRows(DataRow dr1, DataRow dr2, string[] ignoreColumns)
		{
			BxAssert.ArgNotNull(dr1, "dr1");
			BxAssert.ArgNotNull(dr2, "dr2");
			BxAssert.ArgNotNull(ignoreColumns,"ignoreColumns");

			bool foundIgnore = false;
			foreach(DataColumn dc in dr1.Table.Columns)
			{
				foundIgnore = false;
				// Handle timestamp differently, since it is automatically
				// updated when a transaction is committed
				if (String.Compare(dc.ColumnName, "C_TSTAMP", true) == 0)
				{
					continue;
				}
				//Check if it should be ignored
				if (String.Compare(dc.ColumnName, "C_UID", true) == 0)
				{
					continue;
				}
				foreach(string s in ignoreColumns)
				{
					if(dc.ColumnName == s)
					{
						foundIgnore = true;
						break;
					}
				}
				if(foundIgnore) continue;

				// Compare this cell if it is actually there in dr2
				bool valuesAreEqual = true;
				// Each dr2 lookup is by column name and throws if dr2 lacks the column, which is
				// why dr1's columns must all exist in dr2.
				if (dr1[dc].GetType() == typeof(DBNull))
				{
					if (dr2[dc.ColumnName].GetType() == typeof(DBNull))
					{
						valuesAreEqual = true;
					} 
					else
					{
						valuesAreEqual = false;
					}
				}

				else // Check porosity in date-values
				{
					if (dc.DataType == typeof(System.DateTime))
					{
						// Some equalities and inequalities between time-stamps with different
						// porosity cannot be caught by .NET builtin comparison methods
						SqlDateTime dateLeft=SqlDateTime.MinValue, dateRight=SqlDateTime.MinValue;
						try
						{
							// SqlDateTime is has higher granularity than DateTime 
							// and handles such comparisons better
							dateLeft = (SqlDateTime) ((DateTime) dr1[dc.ColumnName]);
							dateRight = (SqlDateTime) ((DateTime) dr2[dc.ColumnName]);
						}
						catch {}
						// A right-hand date that is missing or equal to the SQL minimum is always
						// treated as unequal, even when the left side is the same.
						if (dateRight == SqlDateTime.MinValue)
						{
							valuesAreEqual = false;
						}
						else if (dateLeft != dateRight)
						{
							valuesAreEqual = false;
						}
					}
					else 
					{
						if (!dr1[dc].Equals(dr2[dc.ColumnName]))
						{
							valuesAreEqual = false;
						}
					}
				}

				if (!valuesAreEqual) return false;
			}

			return true;
		}

		//==============================================================================
		/// <summary>
		/// Will return trye or false depending if the rows contained in dt1 are the same as those in dt2. Rows are matched
		/// by the primary key of dt1.
		/// </summary>
		/// <param name="dt1">Data Table to compare.</param>
		/// <param name="dt2">Data Table to compare agains dt1.</param>
		/// <param name="dt1SubSetOfDt2">If true, dt2 may contain more rows than dt1.</param>
		/// <returns>Returns true if equal, false if not.</returns>
		public static bool CompareTables(DataTable dt1, DataTable dt2, bool dt1SubSetOfDt2)
		{
			return CompareTables(dt1, dt2, dt1SubSetOfDt2, new string[]{});
		}

		//==============================================================================
		/// <summary>
		/// Will return trye or false depending if the rows contained in dt1 are the same as those in dt2. Rows are matched
		/// by the primary key of dt1.
		/// </summary>
		/// <param name="dt1">Data Table to compare.</param>
		/// <param name="dt2">Data Table to compare agains dt1.</param>
		/// <param name="dt1SubSetOfDt2">If true, dt2 may contain more rows than dt1.</param>
		/// <param name="ignoreColumns">Columns not to compare.</param>
		/// <returns>Returns true if equal, false if not.</returns>
		public static bool CompareTables(DataTable dt1, DataTable dt2, bool dt1SubSetOfDt2, string[] ignoreColumns)
		{
			BxAssert.ArgNotNull(dt1, "dt1");
			BxAssert.ArgNotNull(dt2, "dt2");
			
			// Only row counts are checked here; in subset mode dt1 may have fewer rows, but never
			// more.
			if(dt1SubSetOfDt2 == false && dt1.Rows.Count != dt2.Rows.Count) 
			{
				return false;
			}
			else if(dt1SubSetOfDt2 == true && dt1.Rows.Count > dt2.Rows.Count) 
			{
				return false;
			}
			
			// get the primary key constraint
			ConstraintCollection cc = dt1.Constraints;
			UniqueConstraint pkConstraint = null;
			foreach (Constraint c in cc)
			{
				UniqueConstraint uc = c as UniqueConstraint;
				if (uc != null && uc.IsPrimaryKey)
				{
					pkConstraint = uc;
					break;
				}
			}
			// A table without a primary key cannot be compared, because rows are matched by key
			// rather than by position.
			if (pkConstraint == null) throw new ArgumentException("No primary key constraint found for table " + dt1.TableName + ".");

			// Find corresponding rows using primary key values.
			foreach (DataRow dr1 in dt1.Rows)
			{
				// Search for corresponding row

				DataRow dr2 = null;
				DataColumn[] cols = pkConstraint.Columns;
				// This is a linear search, so the comparison is O(n*m) in the row counts.
				// Duplicate keys in dt2 match the first row found.
				foreach (DataRow drTmp in dt2.Rows)
				{
					// check if this is the correct row
					bool foundRow = true;
					foreach (DataColumn col in cols)
					{
						// Boxed Equals is used for the key values, so keys of different CLR types
						// never match.
						if (!drTmp[col.ColumnName].Equals(dr1[col]))
						{
							foundRow = false;
							break;
						}
					}
					if (foundRow)
					{
						// found match, get out of loop
						dr2 = drTmp;
						break;
					}
				}
				// Done searching for corresponding row.
				// Now compare primary keys...

				if (dr2 == null)
				{
					// no corresponding row found
					return false;
				}

				// compare datarows
				if (!CompareRows(dr1, dr2, ignoreColumns)) return false;

			}

			return true;
		}

		//==============================================================================
		/// <summary>
		/// Will return trye or false depending if the tables contained in ds1 are the same as those in ds2.
		/// </summary>
		/// <param name="ds1">Data Set to compare.</param>
		/// <param name="ds2">Data Set to compare agains ds1.</param>
		/// <param name="ds1SubSetOfDs2">If true, the tables of ds2 may contain more rows than those of ds1.</param>
		/// <returns>Returns true if equal, false if not.</returns>
		public static bool CompareDataSets(DataSet ds1, DataSet ds2, bool ds1SubSetOfDs2)
		{
			BxAssert.ArgNotNull(ds1, "ds1");
			BxAssert.ArgNotNull(ds2, "ds2");
 
			if (ds1.Tables.Count != ds2.Tables.Count)
			{
				return false;
			}

			foreach (DataTable dt1 in ds1.Tables)
			{
				DataTable dt2 = ds2.Tables[dt1.TableName];
				if (dt2 == null)
				{
					return false;
				}
				// Columns are never ignored at dataset level. Extra tables in ds2 are impossible
				// here because the table counts were already found equal.
				if (!CompareTables(dt1, dt2, ds1SubSetOfDs2)) return false;
			}
			return true;
		}
	}
}
