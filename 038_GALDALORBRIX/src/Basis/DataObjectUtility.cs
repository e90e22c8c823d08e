using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Configuration;
using System.Text;
using Microsoft.Win32;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Utility functions useful for data objects
	/// </summary>
	public static class DataObjectUtility
	{
		public static readonly byte[] MinimumTimeStamp = new byte[8] {0, 0, 0, 0, 0, 0, 0, 0};
		public static readonly byte[] MaximumTimeStamp = new byte[8] {255, 255, 255, 255, 255, 255, 255, 255};

		/// <summary>
		/// This is a path under HKEY_LOCAL_MACHINE, and all registry lookups in this class read
		/// only from that hive.
		/// </summary>
		private const string regRootBRIX = "Software\\MELVENIX\\Applications\\BRIX";

		//==============================================================================
		public static string RegRootBrix
		{
			get {return regRootBRIX;}
		}

		//==============================================================================
		/// <summary>
		/// Get a database service provider string by checking the application config file
		/// and then the given registry location (in that order).
		/// </summary>
		/// <param name="productRoot">The registry location</param>
		/// <param name="serviceName">The name of the database service provider</param>
		/// <param name="defaultString">The default string</param>
		/// <returns>A database connection string</returns>
		public static string GetServiceString(string productRoot, string serviceName, string defaultString)
		{
			// A lookup that finds nothing returns defaultString, or throws when that is null.
			string value = serviceName;
			string s = null;

			// first, check the application config file
			s = ConfigurationSettings.AppSettings[value];
			// An empty config value counts as missing, so the lookup falls through to the
			// registry.
			if(s != null && s.Length > 0)
				return s;

			// next, check the windows registry
			if (productRoot != null && productRoot.Length > 0)
			{
				// Service strings live in a "Services" subkey under the product root, while
				// connection strings are read directly from the root.
				string regKey = productRoot + "\\Services";
				RegistryKey rk = null;
				try
				{
					rk = Registry.LocalMachine.OpenSubKey(regKey);
					if (rk != null)
					{
						Object regValue = rk.GetValue(value);
						if (regValue != null)
							s = regValue.ToString();
					}
				}
				catch (Exception e)
				{
					throw new ApplicationException("Could not access the registry when looking up a service string, serviceName='" + serviceName + "'.", e);
				}
				finally
				{
					if (rk != null)
						rk.Close();
				}
			}

			// Not found in config or registry, and also a null or empty productRoot without a
			// config entry, gives the default string, or an exception when there is none.
			if(s == null || s.Length == 0)
			{
				if (defaultString != null)
					return defaultString;
				throw new ApplicationException("The service string was not found, serviceName='" + serviceName + "'.");
			}

			return s;

		} // GetServiceString()

		//==============================================================================
		/// <summary>
		/// Get a database service provider string by checking the application config file
		/// and then the default BRIX registry location (in that order).
		/// </summary>
		/// <param name="serviceName">The name of the database service provider</param>
		/// <param name="defaultString">The default string</param>
		/// <returns>A database connection string</returns>
		public static string GetServiceString(string serviceName, string defaultString)
		{
			return GetServiceString(regRootBRIX, serviceName, defaultString);
		}

		//==============================================================================
		/// <summary>
		/// Get a database connection string by checking the application config file
		/// and then the given registry location (in that order).
		/// </summary>
		/// <param name="productRoot">The registry location</param>
		/// <param name="dbName">The database name</param>
		/// <returns>A database connection string</returns>
		public static string GetConnectionString(string productRoot, string dbName)
		{
			// The key has a fixed suffix; for example dbName "Sales" is looked up as
			// "SalesConnectionString".
			string value = dbName + "ConnectionString";
			string s = null;

			// first, check the application config file
			s = ConfigurationSettings.AppSettings[value];
			if(s != null && s.Length > 0)
				return s;

			// next, check the windows registry
			if (productRoot != null && productRoot.Length > 0)
			{
				RegistryKey rk = null;
				try
				{
					rk = Registry.LocalMachine.OpenSubKey(productRoot);
					if (rk != null)
					{
						Object regValue = rk.GetValue(value);
						if (regValue != null)
							s = regValue.ToString();
					}
				}
				catch (Exception e)
				{
					throw new ApplicationException("Could not access the registry when looking up a connection string, dbName='" + dbName + "'.", e);
				}
				finally
				{
					if (rk != null)
						rk.Close();
				}
			}

			if(s == null || s.Length == 0)
				throw new ApplicationException("The connection string was not found, dbName='" + dbName + "'.");

			return s;

		} // GetConnectionString()

		//==============================================================================
		/// <summary>
		/// Get a database connection string by checking the application config file
		/// and then the default BRIX registry location (in that order).
		/// </summary>
		/// <param name="dbName">The database name</param>
		/// <returns>A database connection string</returns>
		public static string GetConnectionString(string dbName)
		{
			return GetConnectionString(regRootBRIX, dbName);
		}
		
		//==============================================================================
		/// <summary>
		/// Get a new database connection string, either for the online
		/// database or the offline database depending on whether an
		/// OfflineSession has been provided.
		/// </summary>
		/// <param name="productName">The name of the product</param>
		/// <param name="offlineSession">The offline session or null</param>
		/// <returns>New database connection string</returns>
		public static string GetConnectionString(string productName, OfflineSession offlineSession)
		{
			if(offlineSession == null)
			{
				//online mode so retrieve online connection string
				return GetConnectionString(productName);
			}
			else
			{
				//offline mode so use the offline db of the corrct product
				string connString = GetConnectionString(productName + "Offline");
				ConnectionString connStringWrapper = new ConnectionString(connString);
				connStringWrapper.DataBaseName = "Offline_" + offlineSession.SessionId.ToString();
				return connStringWrapper.ToString();
			}
		}

		//==============================================================================
        /// <summary>
        /// Get the offline connection string with invalid database name
        /// </summary>
        /// <param name="productName">The name of the product</param>
        /// <returns>New database connection string</returns>
		public static string GetOfflineConnectionStringInvalidDB(string productName)
		{
			string connString = GetConnectionString(productName + "Offline");
			ConnectionString connStringWrapper = new ConnectionString(connString);
			connStringWrapper.DataBaseName = "Offline_InvalidDB";
			return connStringWrapper.ToString();
		}
		
		//==============================================================================
		/// <summary>
		/// Extract the database name from a connection string
		/// </summary>
		/// <param name="connectionString">A database connection string</param>
		/// <returns>The database name contained in the connection string</returns>
		public static string GetDataBaseName(string connectionString)
		{
			string str = GetConnectionStringValue("database", connectionString);
			// "database" is tried before "initial catalog", so when both appear the first one
			// wins.
			if (str.Length == 0)
				str = GetConnectionStringValue("initial catalog", connectionString);
			if (str.Length == 0)
				throw new ApplicationException("Invalid format of the connection string");

			return str;
		}
		
		//==============================================================================
		/// <summary>
		/// Extract the server from a connection string
		/// </summary>
		/// <param name="connectionString">A database connection string</param>
		/// <returns>The name of the server contained in the connection string</returns>
		public static string GetDataSource(string connectionString)
		{
			string str = GetConnectionStringValue("server", connectionString);
			if (str.Length == 0)
				str = GetConnectionStringValue("data source", connectionString);
			if (str.Length == 0)
				throw new ApplicationException("Invalid format of the connection string");

			return str;
		}

		//==============================================================================
		public static string GetConnectionStringValue(string key, string connectionString)
		{
			  // get rid of the leading stuff
			  int i = connectionString.ToLower().IndexOf(key.ToLower());
			  if (i == -1)
					return "";
			  string s = connectionString.Substring(i + key.Length);
			  // This throws if the key sits at the very end of the string, or is followed only by
			  // spaces or '='.
			  while (s[0] == ' ' || s[0] == '=')
					s = s.Substring(1);
		 
			  // get rid of the trailing stuff
			  i = s.IndexOf(";");
			  // With no ';' the rest of the string is the value, for example "a;server=x" gives
			  // "x". Values are always returned in lower case.
			  if (i > 0)
					s = s.Substring(0, i);
			  return s.ToLower();
		 }

		//==============================================================================
		/// <summary>
		/// Compares two data sources contained in connection strings.
		/// Two data sources is equal if they are equal or one is local definition and the other is not.
		/// </summary>
		/// <param name="ds1">First data source</param>
		/// <param name="ds2">Second data source</param>
		/// <returns>True if equal, else false</returns>
		public static bool IsConnectionDataSourceEqual(string ds1, string ds2)
		{
			if (ds1.ToLower() == ds2.ToLower())
				return true;

			// "(local)" and "." are treated as this machine. "(local)" against "." matches, but
			// "(local)" against "(local)" already matched on the first check.
			if ((ds1.ToLower() == "(local)")||(ds1.ToLower() == "."))
			{
				if (ds2.ToLower() == ".")
					return true;
				if (System.Environment.MachineName.ToLower() == ds2.ToLower())
					return true;
			}
			if ((ds2.ToLower() == "(local)")||(ds2.ToLower() == "."))
			{
				if (ds1.ToLower() == ".")
					return true;
				if (System.Environment.MachineName.ToLower() == ds1.ToLower())
					return true;
			}
			return false;
		}

		//==============================================================================
		/// <summary>
		/// Get a new database connection for the named database
		/// </summary>
		/// <param name="productRoot">The registry subkey (in HKLM)</param>
		/// <param name="dbName">The database name</param>
		/// <returns>A new database connection</returns>
		public static SqlConnection GetConnection(string productRoot, string dbName)
		{
			return new SqlConnection(GetConnectionString(productRoot, dbName));
		}

		//==============================================================================
		/// <summary>
		/// Get a new database connection for the named database
		/// </summary>
		/// <param name="dbName">The database name</param>
		/// <returns>A new database connection</returns>
		public static SqlConnection GetConnection(string dbName)
		{
			return GetConnection(regRootBRIX, dbName);
		}
				
		//==============================================================================
		/// <summary>
		/// Get a connection for the DataBase referenced by specified dataset
		/// </summary>
		/// <param name="dataSetName">The name of the dataset to create connection to</param>
		/// <returns>A new database connection</returns>
		public static SqlConnection GetDefaultConnection(string dataSetName)
		{
			string newDataSetName = dataSetName;
			// The prefix is stripped only for names longer than 3 characters, so "dsSales" uses
			// database "Sales" while "dsX" stays "dsX".
			if (newDataSetName.Length > 3)
				if (newDataSetName.Substring(0, 2).ToLower() == "ds")
					newDataSetName = newDataSetName.Substring(2);

			return GetConnection(newDataSetName);
		}
		
		//==============================================================================
		/// <summary>
		/// Get a resource string by checking the Application Config file,
		/// then the given registry location and finally return an empty string.
		/// </summary>
		/// <param name="productRoot">The registry location</param>
		/// <param name="resourceName">The name of the resource</param>
		/// <returns>The resource</returns>
		public static string GetResourceFromConfigOrRegistry(string productRoot, string resourceName)
		{
            
			string value = resourceName;
			string s = ConfigurationSettings.AppSettings[value];
			if (s != null && s.Length > 0)
                return s;

			// Check registry
			if (productRoot != null && productRoot.Length > 0)
			{
				RegistryKey rk = null;
				try
				{
					rk = Registry.LocalMachine.OpenSubKey(productRoot);
					if (rk != null)
					{
						Object regValue = rk.GetValue(value);
						if (regValue != null)
							s = regValue.ToString();
					}
				}
				catch (Exception e)
				{
					throw new ApplicationException("Could not access the registry when looking up a connection string, resourceName='" + resourceName + "'.", e);
				}
				finally
				{
					if (rk != null)
						rk.Close();
				}
			}

            if (s == null || s.Length < 1)
                s = string.Empty;

            return s;
		}
		
		//==============================================================================
		/// <summary>
		/// Add a parameter to a SqlCommand object
		/// </summary>
		/// <param name="cmd">The SqlCommand object the parameter is to be added to</param>
		/// <param name="paramName">The name of the parameter</param>
		/// <param name="type">The SQL type</param>
		/// <param name="length">The length (or -1)</param>
		/// <param name="value">The value of the parameter</param>
		/// <returns>The added parameter (reference)</returns>
		public static SqlParameter AddParameter(SqlCommand cmd, string paramName, SqlDbType type, int length, object value)
		{
			BxAssert.ArgNotNull(cmd, "cmd");

			SqlParameter par;
			Type valueType = null;

			// Get type, if possible
			if (value != null) valueType = value.GetType();

			//Extra check for DateTimes 
			if (valueType == typeof(System.DateTime)) 
			{
				DateTime inDateTime = (DateTime)value;
				// if date is below minimum so convert date to null.
				if (inDateTime < (DateTime)SqlDateTime.MinValue) 
				{
					value = DBNull.Value; 
				}
				//if date is above maximum this means an exception
				if (inDateTime > (DateTime)SqlDateTime.MaxValue) 
				{
					// Overflow in date.
					throw new OverflowException(paramName + ": DateTime value too large.");
				} 
			}
			
			// A length of zero or less means no size is given; string length is only checked when
			// a positive length is passed.
			if (length > 0)
			{
				if (valueType == typeof(string))
				{
					string strVal = (string) value;
					// Overlong strings are rejected here rather than being cut off silently by the
					// parameter size.
					if (strVal.Length > length)
						throw new OverflowException(paramName + ": string value too large");
				}
				par = cmd.Parameters.Add(paramName, type, length);
			}
			else
			{
				par = cmd.Parameters.Add(paramName, type);
			}

			par.Value = value;

			return par;
		}

		//==============================================================================
		/// <summary>
		/// Add a parameter to a SqlCommand to be used in an update query,
		/// if the value is to be updated.
		/// </summary>
		/// <param name="cmd">The SqlCommand object the parameter is to be added to</param>
		/// <param name="paramName">The name of the parameter</param>
		/// <param name="type">The SQL type</param>
		/// <param name="length">The length (or -1)</param>
		/// <param name="dr">The DataRow containing the value</param>
		/// <param name="column">The DataColumn containing the value</param>
		/// <returns>The added parameter (reference)</returns>
		/// <remarks>The row must be in DataRowState.Modified and the value in the
		/// current version must differ from the value in the original version</remarks>
		public static SqlParameter AddUpdateParameter(SqlCommand cmd,
			string paramName, SqlDbType type, int length, DataRow dr, DataColumn column)
		{
			BxAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			SqlParameter par = null;

			// Boxed Equals compares values, so an unchanged column adds no parameter at all and
			// the method returns null.
			if (dr[column, DataRowVersion.Original].Equals(dr[column, DataRowVersion.Current]) == false)
			{
				par = AddParameter(cmd, paramName, type, length, dr[column, DataRowVersion.Current]);
				// The flag name replaces the first character of paramName with "@UPD_", so "@Name"
				// gives "@UPD_Name". The name must be non-empty.
				StringBuilder updFlagName = new StringBuilder(paramName.Length + 4);
				updFlagName.Append("@UPD_");
				updFlagName.Append(paramName.Substring(1));
				AddParameter(cmd, updFlagName.ToString(), SqlDbType.Bit, -1, true);
			}

			return par;
		}

		//==============================================================================
		/// <summary>
		/// Add a parameter to a SqlCommand to be used in an update query,
		/// if the value is to be updated.
		/// </summary>
		/// <param name="cmd">The SqlCommand object the parameter is to be added to</param>
		/// <param name="paramName">The name of the parameter</param>
		/// <param name="updateFlagName">The name of the parameter indicating an update of the value</param>
		/// <param name="type">The SQL type</param>
		/// <param name="length">The length (or -1)</param>
		/// <param name="dr">The DataRow containing the value</param>
		/// <param name="column">The DataColumn containing the value</param>
		/// <returns>The added parameter (reference)</returns>
		/// <remarks>The row must be in DataRowState.Modified and the value in the
		/// current version must differ from the value in the original version</remarks>
		public static SqlParameter AddUpdateParameter(SqlCommand cmd,
			string paramName, string updateFlagName, SqlDbType type, int length, DataRow dr, DataColumn column)
		{
			BxAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

			SqlParameter par = null;

			if (dr[column, DataRowVersion.Original].Equals(dr[column, DataRowVersion.Current]) == false)
			{
				par = AddParameter(cmd, paramName, type, length, dr[column, DataRowVersion.Current]);
				AddParameter(cmd, updateFlagName, SqlDbType.Bit, -1, true);
			}

			return par;
		}

		//==============================================================================
		public static OleDbCommand CreateOleDbCommand(OleDbConnection conn, OleDbTransaction tx, CommandType type)
		{
			return new OleDbCommand() {Connection = conn, Transaction = tx, CommandType = type};
		}

		//==============================================================================
		/// <summary>
		/// Add a parameter to a SqlCommand containing the Current or Original
		/// value of the provided time stamp column. The returned parameter is
		/// of type byte[] since .NET datasets cannot handle the timestamps used by
		/// SQL Server and MSDE (timestamp).
		/// </summary>
		/// <param name="cmd">The SqlCommand</param>
		/// <param name="paramName">The SQL name of the parameter</param>
		/// <param name="type">The SQL type</param>
		/// <param name="length">The length (or -1)</param>
		/// <param name="dr">The DataRow containing the timestamp</param>
		/// <param name="column">The DataColumn containing the timestamp</param>
		/// <param name="version">The row version to use</param>
		/// <returns>The SqlParameter</returns>
		// A current timestamp equal to MaximumTimeStamp is a marker of missing
		// timestamp data; the current version is then used instead of the given one.
		public static SqlParameter AddTimeStampParameter(SqlCommand cmd,
			string paramName, SqlDbType type, int length, DataRow dr,
			DataColumn column, DataRowVersion version)
		{
			// Blunt hack to solve the problem of attempting to delete or update data
			// after using nonpersistent data access objects to edit or add data
			if (dr.RowState != DataRowState.Deleted && !dr.IsNull(column, version))
			{
				// This reads the current version even when another version was requested, because
				// the marker is looked for in the current value.
				byte[] timestamp = (byte[])dr[column, DataRowVersion.Current];

				// If length is incorrect we will assume that there is not a valid timestamp
				if (timestamp.Length == MaximumTimeStamp.Length)
				{
					int j = 0;
					foreach (byte b in timestamp)
					{
						if (b != MaximumTimeStamp[j]) break;
						j++;
					}
					// j reaches the full length only when all 8 bytes are 255.
					if (j == timestamp.Length) version = DataRowVersion.Current;
				}
			}

			// The minimum timestamp is now the default option
			byte[] clonedArray;
			if (!dr.IsNull(column, version)) clonedArray = (byte[])dr[column, version];
			else clonedArray = MinimumTimeStamp;
			return AddParameter(cmd, paramName, type, length, clonedArray);
		}

		//==============================================================================
		/// <summary>
		/// Create a SqlCommand object
		/// </summary>
		/// <param name="conn">The SqlConnection to use (cannot be null)</param>
		/// <param name="tx">The SqlTransaction to use (can be null)</param>
		/// <param name="type">The type of command (StoredProcedure, Text, TableDirect)</param>
		/// <returns>A new SqlCommand object</returns>
		/// <summary>
		/// A stored procedure command; the caller sets its connection, transaction and name.
		/// </summary>
		public static SqlCommand CreateCommand()
		{
			return new SqlCommand(){CommandType = CommandType.StoredProcedure};
		}

		public static SqlCommand CreateCommand(SqlConnection conn, SqlTransaction tx,  CommandType type)
		{
			return new SqlCommand(){Connection = conn, Transaction = tx, CommandType = type};
		}

		//==============================================================================
		/// <summary>
		/// Execute a SqlCommand and fill the resulting table into the DataSet
		/// </summary>
		/// <param name="sqlCmd">The SqlCommand to execute</param>
		/// <param name="tableName">The name to assign to the table</param>
		/// <param name="ds">The DataSet the table is to be added to</param>
		public static void Select(SqlCommand sqlCmd, string tableName, DataSet ds)
		{
			BxAssert.ArgNotNull(sqlCmd, "sqlCmd");
			BxAssert.ArgNotNull(tableName, "tableName");
			BxAssert.ArgNotNull(ds, "DataSet");

			// Without a connection, the database name is derived from the dataset name, for
			// example "dsSales" uses database "Sales".
			if (sqlCmd.Connection == null)
				sqlCmd.Connection = GetDefaultConnection(ds.DataSetName); 

			SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
			// With MissingSchemaAction.Error, a result column not in the dataset schema throws
			// instead of extending the typed schema.
			da.MissingSchemaAction = MissingSchemaAction.Error;
			da.Fill(ds, tableName);
		}

		//==============================================================================
		public static DataRow GetFirstRowInRowState(DataRow[] drTable, DataRowState rowState)
		{
			DataRow dr = null;
			for(int i = 0; i < drTable.Length; i++)
			{
				if(drTable[i].RowState == rowState)
				{
					dr = drTable[i];
					break;
				}
			}

			return dr;
		}

		//==============================================================================
		public static DataRow GetFirstRowInRowState(DataRowCollection drCollection, DataRowState rowState)
		{
			DataRow dr = null;
			for(int i = 0; i < drCollection.Count; i++)
			{
				if(drCollection[i].RowState == rowState)
				{
					dr = drCollection[i];
					break;
				}
			}

			return dr;
		}

		//==============================================================================
		public static DataRow GetRowReferencingMe(Guid myGuid, string columnName, DataRowCollection drCollection, DataRowState rowState)
		{
			DataRow dr = null;
			for(int i = 0; i < drCollection.Count; i++)
			{
				if(drCollection[i].RowState == rowState)
				{
					// Deleted rows throw when their current version is read, so the original value
					// is compared instead.
					if (rowState == DataRowState.Deleted)
					{
						//We are checking for deleted items so need to use the original version of the value
						if(drCollection[i][columnName, DataRowVersion.Original].Equals(myGuid))
						{
							dr = drCollection[i];
							break;
						}
					}
					else //check current version of values
					{
						if(drCollection[i][columnName].Equals(myGuid))
						{
							dr = drCollection[i];
							break;
						}
					}
				}
			}

			return dr;
		}

		//==============================================================================
		public static void MergeAndAcceptChanges(DataSet dsMain, DataSet dsChanges)
		{

			if (dsChanges != null)
			{
				DataTable dt = null;
				bool found = false;

				// The datasets are matched by name only, and the tables themselves are not
				// compared.
				BxAssert.Assert(dsMain.DataSetName == dsChanges.DataSetName, "dsMain and dsChanges are not datasets of the same type/schema");

				// Merge changes
				dsMain.Merge(dsChanges);

				// Accept the merged changes only.
				// This is a very friendly scheme that will keep unchanged data
				// (rows in the original data sets that were unchanged in the 
				// save) unchanged still!

				// Merge the tables
				foreach (DataTable dtChanges in dsChanges.Tables)
				{
					// get the main table
					dt = dsMain.Tables[dtChanges.TableName];

					// Every table in dsChanges must have a primary key, or PrimaryKey[0] throws.
					// Only the first key column is tested for the name "C_OID".
					if (dtChanges.PrimaryKey[0].ColumnName == "C_OID")
					{
						// The table has a C_OID, we check this
						foreach (DataRow drChanges in dtChanges.Rows)
						{
							if(drChanges.RowState == DataRowState.Added
							|| drChanges.RowState == DataRowState.Modified 
							|| drChanges.RowState == DataRowState.Deleted)
							{
								foreach (DataRow dr in dt.Rows)
								{
									// Each side reads the version matching its own row state, so
									// Deleted and Modified rows are matched by their original key
									// and Added rows by their current key.
									if (dr["C_OID", DataObjectUtility.MapRowState2RowVersion(dr.RowState)]
										.Equals(drChanges["C_OID", DataObjectUtility.MapRowState2RowVersion(drChanges.RowState)]))
									{
										// Only the first matching row is accepted. Accepting a
										// deleted row removes it from dt.Rows, and the break
										// immediately after keeps the enumeration valid.
										dr.AcceptChanges();
										break;
									}
								}
							}
						}
					}
					else
					{
						// The table do not have a C_OID, we must check the whole primary key
						foreach (DataRow drChanges in dtChanges.Rows)
						{
							if(drChanges.RowState == DataRowState.Added
							|| drChanges.RowState == DataRowState.Modified 
							|| drChanges.RowState == DataRowState.Deleted)
							{
								foreach (DataRow dr in dt.Rows)
								{
									found = true;
									// The key columns come from the main table, while drChanges is
									// read by the same column names.
									foreach (DataColumn key in dt.PrimaryKey)
									{
										if(   dr[key.ColumnName,       DataObjectUtility.MapRowState2RowVersion(dr.RowState)]
											.Equals(drChanges[key.ColumnName, DataObjectUtility.MapRowState2RowVersion(drChanges.RowState)]) == false)
										{
											found = false;
											break;
										}
									}
									if (found)
									{
										dr.AcceptChanges();
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		

		//==============================================================================
		/// <summary>
		/// MapRowState2RowVersion(DataRowState)
		///
		/// DataRow contains three different versions of each data value:
		///	1) The current version
		/// 2) The original version
		/// 3) The default version
		/// In this way it is able to handle concurrent changes, both in memory and in the
		/// underlying data source.
		/// 
		/// The DataRowVersion values are (I could not find this in the .NET data access help):
		/// Current		Contains the current value for the column contained in the version
		///				of the row represented by the DataRowState. Available for Added, Ondefault
		///				Modified, Default, and Unchanged Values in the RowState enumeration.
		/// Default		Default value for the column contained in the version of the row represented
		///				by the DataRowState. For row mappings with colu shm mappings, the default
		///				value is the column mapping's default value or the DataColumn's default value
		///				if the column mapping does not have a default value specified or if there
		///				is no column mapping. Not available for Deleted values in the RowState
		///				enumeration.
		/// Original	Contains the original value for the column contained in the version of
		///				the row represented by the DataRowState. Not available for Added Values
		///				in the RowState enumeration.
		/// Proposed	Used during an edit operation. Contains the proposed value for the column
		///				contained in the version of the row represented by the DataRowState.
		///	
		///	Thus we need to know the version of the row to get the corrent column value
		///	figures out the DataRowVersion instance to use for a given DataRowState
		/// 
		/// Do not match with the Proposed version - if that should ever be required.
		/// 
		/// NOTE: The default value is used wrongly and is actually known as a non-defined value
		/// (binary zeros)!!!!
		/// 
		/// Modified and Deleted rows are conceptually identical; the before- and after-image
		/// is required to support the operation (all fields are required to perform a SQL Delete
		/// statement, a SQL Update statement merely required the fields changed but the system
		/// is currently constructed with full after-images).
		/// </summary>
		///

		/// <summary>
		/// Return a DataRowVersion enumeration element corresponding to a given
		/// DataRowState element. The current version is taken to represent the proposed value.
		/// This method has been written since the .NET DataRow.RowState doesn't provide
		/// overloaded methods (as it would have made the need for Set/SetAdded methods redundant).
		/// </summary>
		/// <param name="inDataRowState">The given DataRowState element</param>
		/// <returns>A DataRowVersion corresponding to the given element</returns>
		private static DataRowVersion MapRowState2RowVersion(DataRowState inDataRowState)
		{
			// Added rows have no original version, and Deleted rows have no current version, so
			// each state maps to the version it can actually read.
			if(inDataRowState == DataRowState.Added)
				return DataRowVersion.Current;
			else if(inDataRowState == DataRowState.Modified)
				return DataRowVersion.Original;
			else if(inDataRowState == DataRowState.Deleted)
				return DataRowVersion.Original;
			else //DataRowState.Unchanged, cannot do updates on these rows
				return DataRowVersion.Default;
		}

		//==============================================================================
		/// <summary>
		/// Will set the Column C_UID on all changed (new or modified) rows that participate in the table dt.
		/// </summary>
		/// <param name="dt">The datatable containing rows to be setted.</param>
		/// <param name="C_UID">The C_UID value to be used in update.</param>
		public static void SetC_UIDOnChangedRows(DataTable dt, string C_UID)
		{
			if(dt != null)
			{
				foreach(DataRow dr in dt.Rows)
				{
					if(dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
					{
						// Tables without a C_UID column are skipped silently instead of throwing.
						if(dr.Table.Columns.Contains("C_UID")) dr["C_UID"] = C_UID;
					}
				}
			}
		}

		//==============================================================================
		/// <summary>
		/// Will set the Column C_UID on all changed (new or modified) rows that participate in the dataset ds.
		/// </summary>
		/// <param name="ds">The dataset containing rows to be setted.</param>
		/// <param name="C_UID">The C_UID value to be used in update.</param>
		public static void SetC_UIDOnChangedRows(DataSet ds, string C_UID)
		{
			if(ds != null)
			{
				foreach(DataTable dt in ds.Tables) SetC_UIDOnChangedRows(dt, C_UID);
			}
		}
	}
}
