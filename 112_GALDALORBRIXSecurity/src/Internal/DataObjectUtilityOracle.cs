using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Oracle.DataAccess;
using Oracle.DataAccess.Client;




namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Contains methods that are used by the DataObject classes which use
	/// an Oracle database
	/// </summary>
	internal static class DataObjectUtilityOracle
	{

        /// <summary>
        /// Eight zero bytes, sent when a row has no original timestamp.
        /// </summary>
        public static readonly byte[] MinimumTimeStamp = new byte[8];
        public static readonly byte[] MaximumTimeStamp = new byte[]{
			(byte)0x01,(byte)0x01,(byte)0x01,(byte)0x01,
			(byte)0x01,(byte)0x01,(byte)0x01,(byte)0x01};
		
		#region public static OracleParameter AddParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, object value)
		/// <summary>
		/// Adds a new SQL parameter with type, length and value to the
		/// OracleCommand. This parameter will be used as input parameter if
		/// you call a stored procedure.
		/// </summary>
		/// <param name="cmd">An OracleCommand to which the parameter will be added</param>
		/// <param name="paramName">The name of the Oracle Parameter</param>
		/// <param name="type">The Oracle Type of the Oracle Parameter</param>
		/// <param name="length">The length of the Oracle Parameter</param>
		/// <param name="value">The object value</param>
		public static OracleParameter AddParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, object value)
		{
			// Throw an Exception if OracleCommand object is null
			BSAssert.ArgNotNull(cmd, "cmd");

			// define a OracleParameter object
			OracleParameter parm = null;

			// get the type of the value
			System.Type valueType = null;
			// A null value leaves valueType null, so it falls through to the last branch and is
			// stored as is.
			if (value != null)
				valueType = value.GetType();

			// create a new Oracle parameter object
			parm = cmd.CreateParameter();
			parm.ParameterName = paramName;
			parm.OracleDbType = type;

			// Special handling for GUID
			if (valueType == typeof(Guid))
			{
				// A value whose type is Guid can never be DBNull, so the else branch is never
				// reached.
				if (value != DBNull.Value)
				{
					Guid bValue = Guid.Empty;
					bValue = (Guid)value;
                    // Guid.ToByteArray gives the mixed-endian .NET order, so the RAW bytes differ
                    // from the Guid's text form.
                    parm.Value = bValue.ToByteArray();
				}
				else
				{
					// we can not insert null values, thus we insert "0" values
					parm.Value = new byte[0];
				}
				// RAW(16) matches the 16 bytes of a Guid.
				parm.Size = 16;
			}
			else if (valueType == typeof(string))
			{
				// first we check whether the value exceeds the maximum ...
				string valString = (string)value;
                // A length of 0 or less turns off the check, e.g. "abc" with length 2 throws, and
                // with length 0 it does not.
                if (length > 0 && valString.Length > length)
                    throw new OverflowException(paramName + ": string value too large");
                // ... then we check if the value is empty.
                if (String.IsNullOrEmpty(valString))
				{
                    // An empty string is sent as a single space; OracleFillPostProcessing turns a
                    // one-space string back into empty.
                    parm.Value = " ";
				}
				else
				{
					parm.Value = value;
                    parm.Size = length > 0 ? length : parm.Size;
				}

			}
			else if (valueType == typeof(double) || valueType == typeof(float))
			{
				parm.Value = value;
			}
			else if (valueType == typeof(bool))
			{
				// Booleans become 1 or 0 so they fit the Int32 flag columns.
				parm.Value = (bool)value ? 1 : 0;
			}
			else
			{
				// Size is set only for a positive length, so Date and Double parameters passed
				// with 0 keep the provider's default size.
				if(length > 0)
				{
					parm.Value = value;
					parm.Size = length;
				}
				else
				{
					parm.Value = value;
				}
			}

			// Add Paramater to Command Parameters Collection
			cmd.Parameters.Add(parm);
			
			return parm;
		}
		#endregion


		#region AddCursorParameter

		/// <summary>
		/// Adds a new Cursor parameter with type, length and value to the
		/// OracleCommand. This parameter will be used as an output parameter if
		/// you call a stored procedure.
		/// </summary>
		/// <param name="cmd">An OracleCommand to which the cursor parameter will be added</param>
		/// <param name="paramName">The name of the Oracle cursor Parameter</param>
		/// <returns>The created cursor parameter</returns>
		public static OracleParameter AddCursorParameter(OracleCommand cmd, string paramName)
		{
			// Throw an Exception if OracleCommand object is null
			BSAssert.ArgNotNull(cmd, "cmd");
		
			// Create Output parameter of type cursor
			OracleParameter parm = new OracleParameter(paramName, OracleDbType.RefCursor);
			parm.Direction = ParameterDirection.Output;

			// Add Paramater to Command Parameters Collection
			cmd.Parameters.Add(parm);
			
			return parm;
		}
		#endregion


		#region public static OracleParameter AddUpdateParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, DataRow dr, DataColumn column)
		public static OracleParameter AddUpdateParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, DataRow dr, DataColumn column)
		{
			// Original and Current versions exist only for a Modified row, so any other state
			// would break the comparison below.
			BSAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			OracleParameter parm = null;

			// Equals on boxed values compares by value for value types, but byte[] columns compare
			// by reference, so a RAW column with equal content still counts as changed.
			if(!(dr[column,DataRowVersion.Original].Equals(dr[column,DataRowVersion.Current])))
			{
				
				parm = AddParameter(cmd, paramName, type, length, dr[column,DataRowVersion.Current]);

				// we use a simple trick: we expect that the parameter name
				// will always consist of "p_" plus the field name, and we 
				// obtain the flag parameter name by putting "p_UPD_" in
				// front of the field name.
				StringBuilder updateFlagParameterName = new StringBuilder(paramName.Length+4);
				// The flag name is "p_UPD_" plus paramName minus its first two characters, e.g.
				// "p_mEMail" gives "p_UPD_mEMail"; a name that does not start with "p_" gets a
				// wrong flag.
				updateFlagParameterName.Append("p_UPD_");
				updateFlagParameterName.Append(paramName.Substring(2));
				
				// The flag value 1 tells the procedure to take this parameter, while unchanged
				// columns get no value and no flag.
				AddParameter(cmd, updateFlagParameterName.ToString(), OracleDbType.Int32, 1, 1);
			}

			return parm;
		}// end of method AddUpdateParameter
		#endregion


		#region public static OracleParameter AddUpdateParameter(OracleCommand cmd, string paramName, string updateFlagName, OracleDbType type, int length, DataRow dr, DataColumn column)
		public static OracleParameter AddUpdateParameter(OracleCommand cmd, string paramName, string updateFlagName, OracleDbType type, int length, DataRow dr, DataColumn column)
		{
			BSAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			OracleParameter parm = null;

				// Unlike the overload above, there is no change check, so the value and the flag
				// are always added and the result is never null.
				parm = AddParameter(cmd, paramName, type, length, dr[column,DataRowVersion.Current]);
				AddParameter(cmd, updateFlagName, OracleDbType.Int32, 1, 1);

			return parm;
		}// end of method AddUpdateParameter


		#endregion

		#region public static OracleParameter AddTimeStampParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, DataRow dr, DataColumn column, DataRowVersion version)
		public static OracleParameter AddTimeStampParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, DataRow dr, DataColumn column, DataRowVersion version)
		{
			byte[] timestamp;
			// A null timestamp falls back to MinimumTimeStamp, so a row never read from the
			// database still sends a RAW value.
			if (dr.IsNull(column, version))
				timestamp = MinimumTimeStamp;
			else
				timestamp = (byte[])dr[column,version];

			return AddParameter(cmd, paramName, type, length, timestamp);
		}
		#endregion


		#region CreateCommand
		/// <summary>
		/// The tx argument is ignored, and the command gets only the connection and the type.
		/// </summary>
		public static OracleCommand CreateCommand(OracleConnection conn, OracleTransaction tx, CommandType type)
		{
			OracleCommand cmd = new OracleCommand();
			cmd.Connection = conn;
			cmd.CommandType = type;
			return cmd;
		}
		#endregion


		#region Select

		public static void Select(OracleCommand sqlCmd, string tableName, DataSet ds)
		{
			// check the args
			BSAssert.ArgNotNull(sqlCmd, "sqlCmd");

			BSAssert.ArgNotNull(tableName, "tableName");

			BSAssert.ArgNotNull(ds, "DataSet");

			// for Oracle stuff we need at least a connection!!.
			if(sqlCmd.Connection == null)
				throw new System.ApplicationException("Select for Oracle >> Not yet implemented!!");
			
			// define an SQL DataAdapter
			OracleDataAdapter da = new OracleDataAdapter(sqlCmd);
			// Error makes Fill throw when the result has columns that are not in the typed
			// DataSet, and never adds them silently.
			da.MissingSchemaAction = MissingSchemaAction.Error;

			// fill the Dataset with the result of the query
			da.Fill(ds, tableName);


		}// end of Select method
		#endregion


		#region OracleFillPostProcessing
		public static void OracleFillPostProcessing(DataSet ds)
		{
			int rowNumber;
			foreach(DataTable table in ds.Tables)
			{
				rowNumber = 0;
				// Codes: 2 for Guid columns, parsed back from text; 1 for strings, where a single
				// space is cleared; 0 for all others, left as they are.
				int[] ColumnDescriptors = new int[table.Columns.Count];

				foreach(DataRow row in table.Rows)
				{
					// The codes depend only on the schema, so they are computed once, at the first
					// row; an empty table is skipped.
					if(rowNumber == 0)
					{
						for(int i=0; i<table.Columns.Count ; i++)
						{
							DataColumn col = table.Columns[i];
							if(col.DataType.Equals(typeof(System.Guid)))
								ColumnDescriptors[i] = 2;
							else if(col.DataType.Equals(typeof(System.String)))
								ColumnDescriptors[i] = 1;
							else
								ColumnDescriptors[i] = 0;
						}
					}
					// we have the Column Descriptors
					// now we can do our "magic" casting of specific Columns.
					for(int i=0; i < ColumnDescriptors.Length; i++)
					{
						if(ColumnDescriptors[i] == 2 && row[i] != DBNull.Value)
						{
							// we have a guid column ...
							string val = row[i].ToString().ToLower(CultureInfo.InvariantCulture);
							// The guid is rebuilt from the column's text, lower-cased with the
							// invariant culture so the result does not depend on the locale.
							row[i] = new System.Guid(val);
						}
						else if(ColumnDescriptors[i] == 1 && row[i] != DBNull.Value && row[i].ToString().Length == 1 && String.Compare(row[i].ToString(), " ", false) == 0)
						{
							// we have a string column
							row[i] = String.Empty;
						}
					}
					rowNumber++;

				} // end of foreach row
			} // end of foreach table

			// AcceptChanges commits the rewritten values, so the rows stay Unchanged and the
			// post-processing is not seen as user edits.
			ds.AcceptChanges();

		}// end of method OracleFillPostProcessing
		#endregion

		#region CreateTableMappingsFromParameters
		/// <summary>
		/// create a table mapping list for the oracle dataadapter <c>da</c> using oracle command object <c>cmd</c>. 
		/// oracle command object has to have ResultSetX ref cursor output parameters.
		/// </summary>
		public static void CreateTableMappingsFromParameters(OracleDataAdapter da, OracleCommand cmd)
		{
			// check the args
			BSAssert.ArgNotNull(da, "oracle dataAdapter");
			BSAssert.ArgNotNull(cmd, "oracle command");

			int counter = 0;
			string appendix = "";
			foreach(OracleParameter param in cmd.Parameters)
			{
				// Only RefCursor parameters count, so the first cursor maps from "ResultSet", the
				// second from "ResultSet1", and so on, in parameter order.
				if(param.OracleDbType == OracleDbType.RefCursor)
				{
					if(counter == 0)
						appendix = "";
					else
						appendix = counter.ToString();

					// Table Map
					da.TableMappings.Add("ResultSet" + appendix,param.ParameterName);
					counter++;
				}
			}
		}
		#endregion


	}// end of class
}// end of namespace
