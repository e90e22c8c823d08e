using System;
using System.Data;
using System.Reflection;

using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle{
    /// <summary>
    /// This Data Facade Class handles access to the Oracle DB.
    /// </summary>
    public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF{

        #region Methods

        /// <summary>
        /// Gets a dataset containing the granted data domain with the id
        /// parameter, and optionally its requested data access filters and/or
        /// access schemes. If no data domain could be found with the name,
        /// the empty data domain is returned.
        /// </summary>
        /// <param name="domainId"></param>
        /// <param name="includeFilters">True if all data access filters
        /// connected to the data domain shluld be included, else false.</param>
        /// <param name="includeSchemes">True if all data access schemes
        /// connected to the data domain should be included, else false.</param>
        /// <returns>The data domain wanted.</returns>
        public DSSecurity GetDataDomain(Guid domainId, string domainAlias, bool includeFilters, bool includeSchemes){

			// The dataset is created outside the try block, so the catch can still look at the
			// rows that were already filled when an error happened.
			DSSecurity dataset = new DSSecurity ();
            // The connection comes from the base class and is closed in finally, not by the using
            // block. The command itself is disposed by the using block.
            using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();
              
					cmd.BindByName = true;

					// OracleDataAdapter knows how to fill a dataset and handle multiple formats of result set from the query.
					OracleDataAdapter da = new OracleDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetDataDomain";
					da.SelectCommand = cmd;

					// Guid.Empty is sent as a NULL key, so the procedure can look up by alias
					// instead. A null alias is sent as NULL too, but an empty string alias is
					// passed through unchanged, unlike the inherit and remove methods.
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, null);

					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias", OracleDbType.NVarchar2, 20, null);
					
					// The bool flags are bound as Decimal parameters. The provider converts them
					// before the procedure reads them as numbers.
					DataObjectUtilityOracle.AddParameter(cmd,"p_includeFilters", OracleDbType.Decimal, 0, includeFilters);
					DataObjectUtilityOracle.AddParameter(cmd,"p_includeSchemes", OracleDbType.Decimal, 0, includeSchemes);

					//Use output cursors to return the ADO.NET dataset from the database
						
					OracleParameter cursor1 = cmd.Parameters.Add("cv_1", OracleDbType.RefCursor);
					cursor1.Direction = ParameterDirection.Output;

					OracleParameter cursor2 = cmd.Parameters.Add("cv_2", OracleDbType.RefCursor);
					cursor2.Direction = ParameterDirection.Output;
						
					OracleParameter cursor3 = cmd.Parameters.Add("cv_3", OracleDbType.RefCursor);
					cursor3.Direction = ParameterDirection.Output;
						
					OracleParameter cursor4 = cmd.Parameters.Add("cv_4", OracleDbType.RefCursor);
					cursor4.Direction = ParameterDirection.Output;

					OracleParameter cursor5 = cmd.Parameters.Add("cv_5", OracleDbType.RefCursor);
					cursor5.Direction = ParameterDirection.Output;

					OracleParameter cursor6 = cmd.Parameters.Add("cv_6", OracleDbType.RefCursor);
					cursor6.Direction = ParameterDirection.Output;

					OracleParameter cursor7 = cmd.Parameters.Add("cv_7", OracleDbType.RefCursor);
					cursor7.Direction = ParameterDirection.Output;

					OracleParameter cursor8 = cmd.Parameters.Add("cv_8", OracleDbType.RefCursor);
					cursor8.Direction = ParameterDirection.Output;

					OracleParameter cursor9 = cmd.Parameters.Add("cv_9", OracleDbType.RefCursor);
					cursor9.Direction = ParameterDirection.Output;

					// Map the cursors to table names so we can work sensibly with the tables in .NET
					string[] TableNames = new string[9] { "CDataDomain", "CDataAccessFilter", "COrgUnitCategory", "CDomain", 
															"COrgUnit", "CGroup", "CDataAccessScheme", 
															"CDataItem", "RDataAccessScheme_items" };

					//Map the returned REF CURSOR to Table
					da.TableMappings.Add("Table", "CDataDomain");
					// Cursor cv_N lands in adapter table "Table{N-1}", so each mapping must name
					// the same table at the same position as TableNames. Adding a cursor means
					// adding a parameter, a mapping and an array entry in the same order.
					da.TableMappings.Add("Table1", "CDataAccessFilter");
					da.TableMappings.Add("Table2", "COrgUnitCategory");
					da.TableMappings.Add("Table3", "CDomain");
					da.TableMappings.Add("Table4", "COrgUnit");
					da.TableMappings.Add("Table5", "CGroup");
					da.TableMappings.Add("Table6", "CDataAccessScheme");
					da.TableMappings.Add("Table7", "CDataItem");
					da.TableMappings.Add("Table8", "RDataAccessScheme_items");

					// With MissingSchemaAction.Error, a cursor column that DSSecurity does not
					// define makes the fill throw. The cursor order and the shape of each cursor
					// must therefore match the typed dataset exactly.
					da.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints stay off while the tables are filled one cursor at a time,
					// because child rows can arrive before their parents. Setting them back on at
					// 113 checks every relation at once and throws if any row breaks one.
					dataset.EnforceConstraints = false;
					FillDS(TableNames, dataset, cmd, da);

					// If this line throws, the failing rows carry RowError text, and the catch
					// block adds the first such error to the message.
					dataset.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors(dataset);
					
					// Length is never negative, so this check always passes. Only the first row
					// with a non-empty RowError is appended to the message.
					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								// Only the message text survives. The exception is rethrown as a
								// plain Exception, so callers lose the original type and stack
								// trace.
								strException = strException + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					// CloseConnection runs on success and on failure, so each call opens and
					// closes its own connection.
					CloseConnection();
				}
            }
            return dataset;
        }

        /// <summary>
        /// Gets a dataset containing the granted data access scheme with the id
        /// parameter, and optionally its requested data access filters and/or
        /// the data access schemes it contain. If no data access scheme could be found
        /// with the id, the empty data access scheme is returned.
        /// </summary>
        /// <param name="schemeId"></param>
        /// <param name="includeRoles">True if the roles connected to the data access
        /// scheme should be included, else false.</param>
        /// <param name="includeItems">True if the data items connected to the data access
        /// scheme should be included, else false.</param>
        /// <returns></returns>
        public DSSecurity GetScheme(Guid schemeId, bool includeRoles, bool includeItems){

            DSSecurity dataset = new DSSecurity ();
            using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try{
                    cmd.Connection = OpenOracleConnection ();

                    cmd.BindByName = true;

                    //OracleDataAdapter knows how to fill a dataset and handle multiple formats of result set from the query.
                    OracleDataAdapter da = new OracleDataAdapter();

                    // fill in the Connection and CommandText
                    cmd.CommandText = "Security_SPBMR_GetScheme";
                    da.SelectCommand = cmd;

                    // An empty scheme id is sent as NULL. Nothing here decides what the procedure
                    // returns in that case.
                    if(schemeId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, schemeId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, null);
					
					DataObjectUtilityOracle.AddParameter(cmd,"p_includeRoles", OracleDbType.Decimal, 0, includeRoles);
					DataObjectUtilityOracle.AddParameter(cmd,"p_includeItems", OracleDbType.Decimal, 0, includeItems);

					//Use output cursors to return the ADO.NET dataset from the database
					
					OracleParameter cursor1 = cmd.Parameters.Add("cv_1", OracleDbType.RefCursor);
					cursor1.Direction = ParameterDirection.Output;

					OracleParameter cursor2 = cmd.Parameters.Add("cv_2", OracleDbType.RefCursor);
					cursor2.Direction = ParameterDirection.Output;
					
					OracleParameter cursor3 = cmd.Parameters.Add("cv_3", OracleDbType.RefCursor);
					cursor3.Direction = ParameterDirection.Output;
					
					OracleParameter cursor4 = cmd.Parameters.Add("cv_4", OracleDbType.RefCursor);
					cursor4.Direction = ParameterDirection.Output;

					OracleParameter cursor5 = cmd.Parameters.Add("cv_5", OracleDbType.RefCursor);
					cursor5.Direction = ParameterDirection.Output;

					OracleParameter cursor6 = cmd.Parameters.Add("cv_6", OracleDbType.RefCursor);
					cursor6.Direction = ParameterDirection.Output;

					OracleParameter cursor7 = cmd.Parameters.Add("cv_7", OracleDbType.RefCursor);
					cursor7.Direction = ParameterDirection.Output;

					OracleParameter cursor8 = cmd.Parameters.Add("cv_8", OracleDbType.RefCursor);
					cursor8.Direction = ParameterDirection.Output;

					OracleParameter cursor9 = cmd.Parameters.Add("cv_9", OracleDbType.RefCursor);
					cursor9.Direction = ParameterDirection.Output;

					OracleParameter cursor10 = cmd.Parameters.Add("cv_10", OracleDbType.RefCursor);
					cursor10.Direction = ParameterDirection.Output;

					OracleParameter cursor11 = cmd.Parameters.Add("cv_11", OracleDbType.RefCursor);
					cursor11.Direction = ParameterDirection.Output;

					//Map the cursors to table names so we can work sensibly with the tables in .NET

					string[] TableNames = new string[11] { "CDataDomain", "CDataAccessFilter", "COrgUnitCategory", "CDomain", 
															"COrgUnit", "CGroup", "CDataAccessScheme","CRole", "RRole_accessScheme", 
															"CDataItem", "RDataAccessScheme_items" };

					//Map the returned REF CURSOR to Table
					da.TableMappings.Add("Table", "CDataDomain");
					// The order here differs from GetDataDomain: CRole and RRole_accessScheme sit
					// at Table7 and Table8, which pushes the data item tables to Table9 and
					// Table10.
					da.TableMappings.Add("Table1", "CDataAccessFilter");
					da.TableMappings.Add("Table2", "COrgUnitCategory");
					da.TableMappings.Add("Table3", "CDomain");
					da.TableMappings.Add("Table4", "COrgUnit");
					da.TableMappings.Add("Table5", "CGroup");
					da.TableMappings.Add("Table6", "CDataAccessScheme");
					da.TableMappings.Add("Table7", "CRole");
					da.TableMappings.Add("Table8", "RRole_accessScheme");
					da.TableMappings.Add("Table9", "CDataItem");
					da.TableMappings.Add("Table10", "RDataAccessScheme_items");

					//Such kind of error will only be throw if mapping command is not corectly used 
					da.MissingSchemaAction = MissingSchemaAction.Error;

					dataset.EnforceConstraints = false;
					FillDS(TableNames, dataset, cmd, da);

					dataset.EnforceConstraints = true;
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors(dataset);
					
					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								strException = strException + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
            }
            return dataset;
        }

        /// <summary>
        /// Gets a dataset containing the filter with the name
        /// parameter. If no data access filter could be found with the name,
        /// an empty data access filter is returned.
        /// </summary>
        /// <param name="filterId"></param>
        /// <returns></returns>
        public DSSecurity GetFilter(Guid filterId, string filterAlias){

            DSSecurity dataset = new DSSecurity ();
            using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try{
                    cmd.Connection = OpenOracleConnection ();

                    cmd.BindByName = true;

                    //OracleDataAdapter knows how to fill a dataset and handle multiple formats of result set from the query.
                    OracleDataAdapter da = new OracleDataAdapter();

                    // fill in the Connection and CommandText
                    cmd.CommandText = "Security_SPBMR_GetFilter";
                    da.SelectCommand = cmd;

                    // A filter is looked up by id or alias, and each one falls back to NULL when
                    // it is not given.
                    if(filterId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16,filterId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16,null);

					if(filterAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias", OracleDbType.NVarchar2, 20,filterAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias", OracleDbType.NVarchar2, 20,null);


					//Use output cursors to return the ADO.NET dataset from the database
					
					OracleParameter cursor1 = cmd.Parameters.Add("cv_1", OracleDbType.RefCursor);
					cursor1.Direction = ParameterDirection.Output;

					OracleParameter cursor2 = cmd.Parameters.Add("cv_2", OracleDbType.RefCursor);
					cursor2.Direction = ParameterDirection.Output;

					//Map the cursors to table names so we can work sensibly with the tables in .NET

					string[] TableNames = new string[2] { "CDataDomain", "CDataAccessFilter"};

					//Map the returned REF CURSOR to Table
					da.TableMappings.Add("Table", "CDataDomain");
					da.TableMappings.Add("Table1", "CDataAccessFilter");

					//Such kind of error will only be throw if mapping command is not corectly used
					da.MissingSchemaAction = MissingSchemaAction.Error;

					dataset.EnforceConstraints = false;
					FillDS(TableNames, dataset, cmd, da);

					dataset.EnforceConstraints = true;
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors(dataset);

					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								strException = strException + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
            }
            return dataset;
        }

        /// <summary>
        /// Gets a dataset containing the data item with the id parameter.
        /// If no data item could be found with the id, the empty data item
        /// is returned.
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public DSSecurity GetDataItem(Guid itemId){

            DSSecurity dataset = new DSSecurity ();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try{
                    cmd.Connection = OpenOracleConnection ();

                    cmd.BindByName = true;

                    //OracleDataAdapter knows how to fill a dataset and handle multiple formats of result set from the query.
                    OracleDataAdapter da = new OracleDataAdapter();

                    // fill in the Connection and CommandText
                    cmd.CommandText = "Security_SPBMR_GetDataItem";
                    da.SelectCommand = cmd;

                    // This fills only CDataItem from one cursor.
                    if(itemId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, itemId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID", OracleDbType.Raw, 16, null);

					//Use output cursors to return the ADO.NET dataset from the database
					
					OracleParameter cursor1 = cmd.Parameters.Add("cv_1", OracleDbType.RefCursor);
					cursor1.Direction = ParameterDirection.Output;

					//Map the cursors to table names so we can work sensibly with the tables in .NET

					string TableNames = "CDataItem";

					//Map the returned REF CURSOR to Table
					da.TableMappings.Add("Table", "CDataItem");

					//Such kind of error will only be throw if mapping command is not corectly used
					da.MissingSchemaAction = MissingSchemaAction.Error;

					dataset.EnforceConstraints = false;
					// This is a single table name here, not an array, so it uses a FillDS overload
					// that takes one table.
					FillDS(TableNames, dataset, cmd, da);

					dataset.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors(dataset);
					
					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								strException = strException + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
            }
            return dataset;
        }
		
		/// <summary>
		/// Sets all data access scheme's within a category in a data domain 
		/// after the inheritance rules for the category.
		/// </summary>
		/// <param name="domainId"></param>
		/// <param name="domainAlias"></param>
		/// <param name="categoryId"></param>
		/// <param name="categoryAlias"></param>
		/// <returns>Number of inserted schemes (Sum of the schemes inherited)</returns>
		public int InheritDataDomainForCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias){

			// The caller's principal name is passed to the procedure as p_C_UID. NVarchar2 is
			// sized at 100, so the name must fit in that length.
			string uid = PrincipalName;  

			int ret = 0;
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();
					cmd.BindByName = true;

					//Stored procedure that we want to use
					cmd.CommandText = "Security_SPBMR_InheritDataDo_6";

					//Sending the parametres for the Stored Procedure
					//uid
					DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID", OracleDbType.NVarchar2, 100 , uid);

					//DomainId (PK in DB)
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, null);

					//DomainAlias (ID in DB)
					if(domainAlias != null && !domainAlias.Equals(string.Empty))
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					//CategoryId (PK in DB)
					if(categoryId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Category", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Category", OracleDbType.Raw, 16, null);

					//CategoryAlias (ID in DB)
					if(categoryAlias != null && !categoryAlias.Equals(string.Empty))
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Category", OracleDbType.NVarchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Category", OracleDbType.NVarchar2, 20, null);

					//count
					OracleParameter counter = DataObjectUtilityOracle.AddParameter(cmd,"p_count", OracleDbType.Int16, 0, 0);
					counter.Direction = ParameterDirection.Output;

					// BindByName is set a second time here. It is already true from line 463, so
					// this has no effect.
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					// The command is disposed early, but counter.Value is still read from the
					// parameter object afterwards.
					cmd.Dispose();

					// ExecuteNonQuery fills p_count as an OracleDecimal even though it was bound
					// as Int16, so the cast must stay OracleDecimal. A NULL count from the
					// procedure becomes 0 instead of throwing.
					global::Oracle.DataAccess.Types.OracleDecimal result = (global::Oracle.DataAccess.Types.OracleDecimal)counter.Value;
					if(result.IsNull)
						ret = 0;
					else
						ret = (int)result.Value;
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);

					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the code and name pairs for every country, with no filtering.
		/// </summary>
		public DataSet GetCountries()
		{
			DataSet countryDataset = new DataSet();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();
					cmd.BindByName = true;

					OracleDataAdapter da = new OracleDataAdapter ();

					// This is a plain text query on the country view. The result goes into an
					// untyped DataSet with the default table name.
					cmd.CommandText = "select mCode, mName from Security_VXBMC_Country";
					da.SelectCommand = cmd;
					da.Fill(countryDataset);
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors (countryDataset);

					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								// The view name is written into the message by hand, because the
								// untyped table is not named after the view.
								strException = strException + ", In table " + "Security_VXBMC_Country" + " : " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);

					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
			}
			return countryDataset;
		}

		/// <summary>
		/// Returns the code and name pairs for every station, with no filtering.
		/// </summary>
		public DataSet GetStations()
		{
			DataSet countryDataset = new DataSet();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();  
					cmd.BindByName = true;

					OracleDataAdapter da = new OracleDataAdapter ();

					// This works the same way as GetCountries but reads the station view. The
					// variable name countryDataset is reused here.
					cmd.CommandText = "select mCode, mName from Security_VXBMC_Station";
					da.SelectCommand = cmd;
					da.Fill(countryDataset);
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					DataRow[] rowsWithError = DSFUtility.GetRowsWithErrors (countryDataset);

					if(rowsWithError.Length >= 0)
					{
						foreach ( DataRow row in rowsWithError )
						{
							//show first with error
							if (row.RowError.Length > 0)
							{
								strException = strException + ", In table " + "Security_VXBMC_Station" + " : " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);

					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
			}
			return countryDataset;
		}		

		/// <summary>
		/// This always returns an empty DataSet and makes no database call.
		/// </summary>
		public DataSet GetRegions()
		{
			DataSet regionDataset = new DataSet();
			return regionDataset;
		}

		/// <summary>
		/// Removes a list of granted roles in a data domain.
		/// </summary>
		/// <param name="domainId">The key of the domain where roles should be removed</param>
		/// <param name="domainAlias"></param>
		/// <param name="roleIds">The keys of the roles that should be removed</param>
		/// <param name="roleAliases"></param>
		public void RemoveRolesFromDataDomain(Guid domainId, string domainAlias, Guid[] roleIds, string[] roleAliases){

			string uid = PrincipalName;

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();
					cmd.BindByName = true;

					//Stored procedure that we want to use
					cmd.CommandText = "Security_SPBMR_RemoveRolesFr_8";

					//Sending the parametres tothe Stored Procedure
					//UID
					DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID", OracleDbType.NVarchar2, 100 , uid);

					//domainId (PK in DB)
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, null);

					//domainAlias (ID in DB)
					if(domainAlias != null && !domainAlias.Equals(string.Empty))
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					//roleIds 
					if(roleIds != null && roleIds.Length > 0)
					{
						// Role ids are joined into one comma-separated string, for example "a,b,c"
						// for three ids. The whole list must fit in 4000 characters. The procedure
						// is expected to split it, so an alias that contains a comma would be
						// split wrongly.
						string str = roleIds[0].ToString();
						string separator =",";
						for(int i = 1; i < roleIds.Length; i++)
						{
							str += separator + roleIds[i].ToString();
						}
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Roles", OracleDbType.NVarchar2, 4000 , str);
					}

					//roleAliases
					if(roleAliases != null && roleAliases.Length > 0)
					{
						string str = roleAliases[0];
						string separator =",";
						for(int i = 1; i < roleAliases.Length; i++)
						{
							str += separator + roleAliases[i];
						}
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Roles", OracleDbType.NVarchar2, 4000 , str);
					}

					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
			}
		}

		/// <summary>
		/// This method removes a data domain from the category.
		/// </summary>
		/// <param name="domainId"></param>
		/// <param name="domainAlias"></param>
		/// <param name="categoryId"></param>
		/// <param name="categoryAlias"></param>
		public void RemoveDataDomainFromCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias){

			string uid = PrincipalName;

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenOracleConnection ();
					cmd.BindByName = true;

					// The usual timeout is saved and raised to 2400 seconds because removing a
					// domain from a category can run for a long time.
					int timeout = cmd.CommandTimeout; 
					cmd.CommandTimeout = 2400; 

					//Stored procedure that we want to use
					cmd.CommandText = "Security_SPBMR_RemoveDataDomai";

					//Sending the parametres to the Stored Procedure
					//UID
					DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID", OracleDbType.NVarchar2, 100 , uid);

					//domainId (PK in DB)
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Domain", OracleDbType.Raw, 16, null);

					//domainAlias (ID in DB)
					if(domainAlias != null && !domainAlias.Equals(string.Empty))
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					//categoryId (PK in DB)
					if(categoryId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Category", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID_Category", OracleDbType.Raw, 16, null);

					//categoryAlias (ID in DB)
					if(categoryAlias != null && !categoryAlias.Equals(string.Empty))
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Category", OracleDbType.NVarchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd,"p_mAlias_Category", OracleDbType.NVarchar2, 20, null);

					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					// The original timeout is put back only on success. If the call fails, the
					// command still gets disposed by the using block.
					cmd.CommandTimeout = timeout; 
				}
				catch(Exception ex)
				{
					string strException = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, strException,
						Principal.Identity.Name, traceSwitch, false);
					
					throw new Exception(strException);
				}
				finally
				{
					CloseConnection();
				}
			}
        }

        #endregion
    }
}
