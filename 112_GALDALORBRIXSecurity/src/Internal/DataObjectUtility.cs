using System;
using System.Configuration; 
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;

using Microsoft.Win32;

namespace GALDALOR.BRIX.Security.Internal
{ // Internal namespace begin

	/// <summary>
	/// This class holds helpers for connection strings, configuration lookups and data rows.
	/// </summary>
	public static class DataObjectUtility
	{
		/// <summary>
		/// The config file comes first, then HKLM under productRoot\Services. An empty value counts
		/// as missing; if neither source has one it gives defaultString, or throws when that is null.
		/// </summary>
		public static string GetServiceString (string productRoot, string serviceName, string defaultString)
		{
			string fullParamName = serviceName;
			string serviceString = null;

			// First look in local config file
			serviceString = ConfigurationSettings.AppSettings [fullParamName];
			if (serviceString != null && serviceString.Length > 0)
				return serviceString;

			if (productRoot != null && productRoot.Length > 0)
			{			

				// Now look in registry at [HKEY_LOCAL_MACHINE\productRoot\Services\serviceName]
				string productServices = productRoot + @"\Services";
				RegistryKey regKey = null;
				try
				{
					regKey = Registry.LocalMachine.OpenSubKey (productServices);
					if (regKey != null)
					{
						object regObj = regKey.GetValue (fullParamName);
						if (regObj != null)
							serviceString = regObj.ToString ();
					}										
				}
				catch (Exception e)
				{
					throw new ApplicationException ("Could not access the registry when looking up a service string, serviceName='"
						+ serviceName + "'.",e);
				}
				finally
				{
					if (regKey != null)
						regKey.Close ();
				}
			}

			if (serviceString == null || serviceString.Length == 0)
			{
				if (defaultString != null)
					return defaultString;
				throw new ApplicationException ("The service string was not found, serviceName='" + serviceName + "'.");
			}

			return serviceString;
		}

		/// <summary>
		/// This property is here to easier identify the code when using tooL Like Depends.exe.
		/// </summary>
		public static string RegRootBrix
		{
			get
			{
				return regRootBRIX;
			}
		}

		/// <summary>
		/// Get service string defined for ServiceName in the configuration file.
		/// </summary>
		public static string GetServiceString (string serviceName, string defaultString)
		{
			return GetServiceString (regRootBRIX, serviceName, defaultString);
		}

		/// <summary>
		/// The config key is dbName followed by "ConnectionString", as in "Main" becoming
		/// "MainConnectionString". The same key is used as the registry value name directly under
		/// productRoot.
		/// </summary>
		public static string GetConnectionString (string productRoot, string dbName)
		{
			string fullParamName = dbName + "ConnectionString";
			string connectionString = null;

			// First look in local config file
			connectionString = ConfigurationSettings.AppSettings [fullParamName];
			if (connectionString != null && connectionString.Length > 0)
				return connectionString;

			if (productRoot != null && productRoot.Length > 0)
			{			

				// Now look in registry at [HKEY_LOCAL_MACHINE\productRoot\dbName]
				RegistryKey regKey = null;
				try
				{
					regKey = Registry.LocalMachine.OpenSubKey (productRoot);
					if (regKey != null)
					{
						object regObj = regKey.GetValue (fullParamName);
						if (regObj != null)
							connectionString = regObj.ToString ();
					}										
				}
				catch (Exception e)
				{
					throw new ApplicationException ("Could not access the registry when looking up a connection string, dbName='"
						+ dbName + "'.",e);
				}
				finally
				{
					if (regKey != null)
						regKey.Close ();
				}
			}

			if (connectionString == null || connectionString.Length == 0)
				throw new ApplicationException ("The connection string was not found, dbName='" + dbName + "'.");

			return connectionString;
		}

		/// <summary>
		/// Get connection string defined for dbName in the configuration file.
		/// </summary>
		public static string GetConnectionString (string dbName)
		{
			return GetConnectionString(regRootBRIX, dbName);
		}

		
		/// <summary>
		/// Get connection string defined for the offline database for this product.
		/// </summary>
		public static string GetOfflineConnectionStringInvalidDB (string productName)
		{
			string connectStrName = productName + "Offline";

			// First look in local config file.
			string conStr = GetConnectionString (connectStrName);
			// The string is parsed and rebuilt, so only server and credentials are kept; the database is Offline_InvalidDB.
			GALDALOR.BRIX.Basis.ConnectionString con = new GALDALOR.BRIX.Basis.ConnectionString (conStr);
			con.DataBaseName = "Offline_InvalidDB";
			return con.ToString ();
		}

		/////////////////////////////////////////////////////////////////////////////////
		/// Returns the database name from a connection string
		/////////////////////////////////////////////////////////////////////////////////
		public static string GetDataBaseName (string connectionString)
		{
			string dbName = DataObjectUtility.GetConnectionStringValue ("database", connectionString);
			if (dbName.Length == 0)
				dbName = DataObjectUtility.GetConnectionStringValue ("initial catalog", connectionString);

			if (dbName.Length == 0)
				throw new ApplicationException ("Invalid format of the connection string");

			return dbName;
		}

		/////////////////////////////////////////////////////////////////////////////////
		/// Returns the data source (i.e. host name) from a connection string
		/////////////////////////////////////////////////////////////////////////////////
		public static string GetDataSource (string connectionString)
		{
			string dataSource = DataObjectUtility.GetConnectionStringValue ("server", connectionString);
			if (dataSource.Length == 0)
				dataSource = DataObjectUtility.GetConnectionStringValue ("data source", connectionString);

			if (dataSource.Length == 0)
				throw new ApplicationException ("Invalid format of the connection string");

			return dataSource;
		}

		/////////////////////////////////////////////////////////////////////////////////
		/// Returns the some value from a connection string
		/////////////////////////////////////////////////////////////////////////////////
		public static string GetConnectionStringValue (string key, string connectionString)
		{

			// Find key=
			int keyValueStartPos = connectionString.ToLower ().IndexOf (key.ToLower ());
			if (keyValueStartPos == -1) return "";

			// Go to data source= value
			string v = connectionString.Substring (keyValueStartPos + key.Length );

			// remove the spaces after key and the '='
			while (v [0] == ' ' || v [0] == '=')
			{
				v = v.Substring (1);
			}

			// locate the end of the data source and return it...
			keyValueStartPos = v.IndexOf (";");
			if (keyValueStartPos > 0) v = v.Substring (0, keyValueStartPos);

			// The value is lower-cased, so it is unsuitable where case matters, such as passwords.
			return v.ToLower ();
		}

		/////////////////////////////////////////////////////////////////////////////////
		/// Checks if to connection sources are equal
		/////////////////////////////////////////////////////////////////////////////////
		public static bool IsConnectionDataSourceEqual (string ds1, string ds2)
		{
			// "(local)" and "." match each other, or either one matches the machine name,
			// whichever side it is on.
			if (ds1.ToLower () == ds2.ToLower ()) return true;
			if (ds1.ToLower () == "(local)" || ds1.ToLower () == ".")
			{
				if (ds2.ToLower () == ".") return true;
				if (System.Environment.MachineName.ToLower () == ds2.ToLower ()) return true;
			}
			if (ds2.ToLower () == "(local)" || ds2.ToLower () == ".")
			{
				if (ds1.ToLower () == ".") return true;
				if (System.Environment.MachineName.ToLower () == ds1.ToLower ()) return true;
			}

			return false;
		}

		/////////////////////////////////////////////////////////////////////////////////
		/// Geta a global resource from the conig file or... from the registy....	///
		/////////////////////////////////////////////////////////////////////////////////
		public static string GetResourceFromConfigOrRegistry (string productRoot, string resourceName)
		{
			// First look in local config file
			string regString = ConfigurationSettings.AppSettings [resourceName];
			if (regString != null && regString.Length > 0)
				return regString;

			if (productRoot != null && productRoot.Length > 0)
			{			

				// Now look in registry at [HKEY_LOCAL_MACHINE\productRoot\resourceName]
				RegistryKey regKey = null;
				try
				{
					regKey = Registry.LocalMachine.OpenSubKey (productRoot);
					if (regKey != null)
					{
						object regObj = regKey.GetValue (resourceName);
						if (regObj != null)
							regString = regObj.ToString ();
					}										
				}
				catch (Exception e)
				{
					throw new ApplicationException ("Could not access the registry when looking up a connection string, resourceName='" + resourceName + "'.",e);
				}
				finally
				{
					if (regKey != null)
						regKey.Close ();
				}
			}

			// Unlike the lookups above, a missing resource gives an empty string instead of an
			// exception.
			if (regString == null || regString.Length < 1)
				regString = string.Empty;

			return regString;

		}

		public static SqlParameter AddParameter (SqlCommand cmd, string paramName, SqlDbType type, int length, object value)
		{
			BSAssert.ArgNotNull (cmd, "cmd");

			SqlParameter sqlParam;
			
			Type valueType = null;
			if (value != null)
				valueType = value.GetType ();

			// Trunkate DateTime parameters
			if (valueType == typeof (DateTime))
			{
				DateTime t = (DateTime) value;
				// Dates before the SQL minimum are sent as a database null rather than failing.
				// Dates past the maximum throw.
				if (t < (DateTime)SqlDateTime.MinValue)
					value = DBNull.Value;
				if (t > (DateTime)SqlDateTime.MaxValue)
					throw new OverflowException (paramName + ": DateTime value too large.");
			}

			if (length > 0)
			{
				// The length is only checked for strings. It also sets the parameter size for
				// every type.
				if (valueType == typeof (string))
				{
					string strVal = (string) value;
					if (strVal.Length > length)
						throw new OverflowException (paramName + ": string value too large");
				}
				sqlParam = cmd.Parameters.Add (paramName, type, length);
			}
			else
			{
				sqlParam = cmd.Parameters.Add (paramName, type);
			}

			sqlParam.Value = value;
			return sqlParam;
		}

		public static SqlParameter AddUpdateParameter (SqlCommand cmd, string paramName, SqlDbType type, int length, DataRow dr, DataColumn column)
		{
			BSAssert.ValidOp (dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			SqlParameter sqlParam = null;

			if (!dr [column, DataRowVersion.Original].Equals (dr [column, DataRowVersion.Current]))
			{
				sqlParam = DataObjectUtility.AddParameter (cmd, paramName, type, length, dr [column, DataRowVersion.Current]);
				System.Text.StringBuilder sb = new System.Text.StringBuilder (paramName.Length+4);
				sb.Append ("@UPD_");
				sb.Append (paramName.Substring (1));
				AddParameter (cmd, sb.ToString (), SqlDbType.Bit, -1, true);
			}

			return sqlParam;
		}

		public static SqlParameter AddUpdateParameter (SqlCommand cmd, string paramName, string updateFlagName, SqlDbType type, int length, DataRow dr, DataColumn column)
		{
			BSAssert.ValidOp (dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			SqlParameter sqlParam = null;

			if (!dr [column, DataRowVersion.Original].Equals (dr [column, DataRowVersion.Current]))
			{
				sqlParam = DataObjectUtility.AddParameter (cmd, paramName, type, length, dr [column, DataRowVersion.Current]);
				AddParameter (cmd, updateFlagName, SqlDbType.Bit, -1, true);
			}

			return sqlParam;
		}

		/// <summary>
		/// Add a time stamp parameter.
		/// The time stamp value will be the minimum time stamp (DataObjectUtility.MinimumTimeStamp)
		/// if there is no time stamp available.
		/// The time stamp value will also be the minimum time stamp if it was requested as the
		/// maximum time stamp (DataObjectUtility.MaximumTimeStamp). This is the right thing to do,
		/// because this is the only way to (temporarily) remove the time stamp update check from
		/// the SQL statement.
		/// </summary>
		/// <param name="type">e.g. SqlDbType.Timestamp</param>
		public static SqlParameter AddTimeStampParameter (SqlCommand cmd, string paramName, SqlDbType type, int length, DataRow dr, DataColumn column, DataRowVersion version)
		{
			// Look at version if row is not deleted
			// Deleted rows don't have a value for the current (proposed) version
			if (dr.RowState != DataRowState.Deleted && !dr.IsNull (column, version))
			{
				// The Current version is read here, so an all-255 current stamp switches the
				// parameter to Current. If it stays all-255, the check falls back to the minimum
				// stamp below.
				byte [] ts = (byte []) dr [column, DataRowVersion.Current];
				if (ts.Length == DataObjectUtility.MaximumTimeStamp.Length)
				{
					int i = 0;
					foreach (byte element in ts)
					{
						if (element != DataObjectUtility.MaximumTimeStamp [i++])
							break;
						// The version is only switched once all eight bytes have matched the
						// maximum.
						if (i == ts.Length)
						 version = DataRowVersion.Current;
					}
				}
			}

			// If there is a (original) timestamp value, use it.	
			if (!dr.IsNull (column, version))
				return AddParameter (cmd, paramName, type, length, (byte []) dr [column, version]);

			// If the timestamp was requested as the maximum value (or was not
			// available anyway), use the minimum value instead. This is really
			// the way to temporarily get rid of timestamp update checks in
			// the SQL UPDATE statement.
			return AddParameter (cmd, paramName, type, length, DataObjectUtility.MinimumTimeStamp);
		}

        public static readonly byte[] MinimumTimeStamp = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
		public static readonly byte [] MaximumTimeStamp = new byte [] { 255, 255, 255, 255, 255, 255, 255, 255 };

		public static SqlCommand CreateCommand (SqlConnection conn, SqlTransaction tx, CommandType type)
		{
			SqlCommand cmd = new SqlCommand ();
			cmd.Connection = conn;
			cmd.Transaction = tx;
			cmd.CommandType = type;
			return cmd;
		}

		public static OleDbCommand CreateOleDbCommand (OleDbConnection conn, OleDbTransaction tx, CommandType type)
		{
			OleDbCommand cmd = new OleDbCommand ();
			cmd.Connection = conn;
			cmd.Transaction = tx;
			cmd.CommandType = type;
			return cmd;
		}

		public static DataRow GetFirstRowInRowState (DataRow[] drTable, DataRowState rowState)
		{
			DataRow dr = null;
			for (int i = 0; i < drTable.Length; i++)
			{
				if (drTable [i].RowState == rowState)
				{
					dr = drTable [i];
					break;
				}
			}
			return dr;
		}

		public static DataRow GetFirstRowInRowState (DataRowCollection drCollection, DataRowState rowState)
		{
			DataRow dr = null;
			for (int i = 0; i < drCollection.Count; i++)
			{
				if (drCollection [i].RowState == rowState)
				{
					dr = drCollection [i];
					break;
				}
			}
			return dr;
		}

		public static DataRow GetRowReferencingMe (Guid myGuid, string columnName, DataRowCollection drCollection, DataRowState rowState)
		{
			DataRow dr = null;
			for (int i = 0; i < drCollection.Count; i++)
			{
				if (drCollection [i].RowState == rowState)
				{
					if (rowState == DataRowState.Deleted)
					{
						if (drCollection [i][columnName, DataRowVersion.Original].Equals (myGuid))
						{
							dr = drCollection [i];
							break;
						}
					}
					else
					{
						if (drCollection [i][columnName].Equals (myGuid))
						{
							dr = drCollection [i];
							break;
						}
					}
				}
			}
			return dr;
		}

		/// <summary>
		/// Merge changes from dsChanges with dsMain.
		/// Accepts added, modified and deleted rows.
		/// </summary>
		/// <remarks>
		/// Use this method when performing update only once using a stored procedure;
		/// first calling Merge (in DataSet object) with the new dataset thereafter
		/// AcceptChanges.
		/// </remarks>
		public static void MergeAndAcceptChanges (DataSet dsMain, DataSet dsChanges)
		{
			// A null change set does nothing. The rows in dsMain that match changed rows are
			// accepted after the merge.
			if (dsChanges != null)
			{
				DataTable dtMain = null;
				bool bfound = false;
				BSAssert.Assert (dsMain.DataSetName == dsChanges.DataSetName, "dsMain and dsChanges are not datasets of the same type/schema");
				dsMain.Merge (dsChanges);

				foreach (DataTable dt in dsChanges.Tables)
				{
					dtMain = dsMain.Tables [dt.TableName];
	
					// This assumes every table has at least one primary key column. A table
					// without one throws here.
					if (dt.PrimaryKey [0].ColumnName == "C_OID")
					{
						foreach (DataRow dr in dt.Rows)
						{
							if (dr.RowState == DataRowState.Added
								|| dr.RowState == DataRowState.Modified
								|| dr.RowState == DataRowState.Deleted)
							{
								foreach (DataRow drMainTable in dtMain.Rows)
								{
									// Deleted and modified rows are compared on their original key
									// and added rows on their current key, so deleted rows can
									// still be matched.
									if (drMainTable["C_OID", MapRowState2RowVersion (drMainTable.RowState)].Equals(dr["C_OID", MapRowState2RowVersion (dr.RowState)]))
									{
										drMainTable.AcceptChanges ();
										break;
									}
								}
							}
						}
					}
					else
					{
						foreach (DataRow dr in dt.Rows)
						{
							if (dr.RowState == DataRowState.Added
								|| dr.RowState == DataRowState.Modified
								|| dr.RowState == DataRowState.Deleted)
							{
								foreach (DataRow drMainTable in dtMain.Rows)
								{
									// A row matches only when every key column is equal.
									bfound = true;
									foreach (DataColumn dc in dtMain.PrimaryKey)
									{
										if (!drMainTable[dc.ColumnName, MapRowState2RowVersion (drMainTable.RowState)].Equals(dr[dc.ColumnName, MapRowState2RowVersion (dr.RowState)]))
										{
											bfound = false;
											break;
										}
									}
									if (bfound)
									{
										drMainTable.AcceptChanges ();
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns DataRowVersion Original for dataRowState.Deleted,
		/// Original for dataRowState.Modified,
		/// Current for dataRowState.Added
		/// and Default for other dataRowStates.
		/// </summary>
		private static DataRowVersion MapRowState2RowVersion (DataRowState inDataRowState)
		{
			if (inDataRowState == DataRowState.Added)
				return DataRowVersion.Current;
			else if (inDataRowState == DataRowState.Modified)
				return DataRowVersion.Original;
			else if (inDataRowState == DataRowState.Deleted)
				return DataRowVersion.Original;
			else
				return DataRowVersion.Default;
		}

		/// <summary>
		/// Set C_UID on all rows in the given data tabel that are either
		/// Added or Modified.
		/// Nothing is done if the data tabel is null.
		/// </summary>
		public static void SetC_UIDOnChangedRows (DataTable dt, string C_UID)
		{
			if (dt == null)
				return;

			foreach (DataRow dr in dt.Rows)
			{
				if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
				{
					// Tables without a C_UID column are skipped without error.
					if (dr.Table.Columns.Contains ("C_UID"))
						dr["C_UID"] = C_UID;
				}
			}
		}

		/// <summary>
		/// Set C_UID on all rows in all data tabels in the given data set
		/// with the given C_UID value.
		/// Nothing is done if the data set is null.
		/// </summary>
		public static void SetC_UIDOnChangedRows (DataSet ds, string C_UID)
		{
			if (ds == null)
				return;

			foreach (DataTable dt in ds.Tables)
				DataObjectUtility.SetC_UIDOnChangedRows (dt, C_UID);
		}
			
		private const string regRootBRIX = @"Software\MELVENIX\Applications\BRIX";
	}  // class DataObjectUtility
}  // Internal namespace end
