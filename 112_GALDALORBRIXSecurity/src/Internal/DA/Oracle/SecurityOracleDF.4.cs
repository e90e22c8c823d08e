namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	using System;
	using System.Collections;

	using global::Oracle.DataAccess.Client;

	using System.Reflection;
	/// <summary>
	/// Oracle data fascade for the security framework.
	/// </summary>
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
	{
		/// <summary>
		/// Get domain information. If domainId is empty and alias is null, an empty dataset is returned.
		/// 
		/// </summary>
		/// <param name="domainId">Domain identifier.</param>
		/// <param name="alias">Alias.</param>
		/// <returns>Domain information dataset.</returns>
		public DSSecurity GetDomain(System.Guid domainId, string alias)
		{
			// Returns before any connection is opened, so a call with no key never reaches the
			// database. An empty alias string is not null and still queries by alias.
			if(domainId == System.Guid.Empty && alias == null)
				return new DSSecurity();

			DSSecurity ds = new DSSecurity();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) 
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					// BindByName matches parameters to the procedure arguments by name, so the
					// order of the AddParameter calls does not matter to the procedure. The order
					// of the cv_n cursors still decides which TableN mapping each result set
					// fills.
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetDomain";
					da.SelectCommand = cmd;
					string mainTable = "CDomain";
					// An empty Guid is passed as a database NULL, which lets the procedure look up
					// by alias alone.
					if (domainId != System.Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, null);

					// The procedure returns its rows through this ref cursor. Its name has to
					// match the procedure's output argument, since binding is by name.
					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					// "Table" is the name the adapter gives the first result set, so this sends
					// cv_1 into CDomain. Each further cursor gets "Table1", "Table2" and so on, in
					// the order its output parameter was added.
					da.TableMappings.Add("Table", "CDomain");
					// With Error, a result column that has no match in the typed DSSecurity schema
					// makes the fill throw, rather than quietly adding a column. Any change to the
					// procedure's cursors therefore has to be matched in the dataset.
					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					// Constraints stay off while the result sets load, because rows can arrive in
					// an order where a child row comes before its parent. They are turned back on
					// only after FillDS returns, so any leftover key or uniqueness violation then
					// throws into the catch block.
					ds.EnforceConstraints = false;

					FillDS(mainTable, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					// A row only gets into the array when it has errors, yet RowError can still be
					// empty, so the loop checks the length. It appends just the first non-empty
					// RowError it finds so the message stays short. A Length of zero lets the loop
					// skip over nothing.
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					// The original exception is logged and then replaced by a new Exception that
					// carries only the message. Its type and stack trace are not kept.
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					// This runs on both the return path and the throw path, so the connection
					// opened at the start of the try is always closed.
					this.CloseConnection();
				}
			}
		}

		#region OrgUnits
		/// <summary>
		/// Find all OUs matching the criteria.
		/// All criteria given are ANDed, with the exception of role and service, which are ORed
		/// For instance, to find every entity related to CFM, the query would be:
		/// stationLike = 'CFM'
		/// and to find all entities in any "European" country, the query would be:
		/// countryLike = 'France' or countryLike = 'Norway'
		/// or similar.
		/// </summary>
		/// <param name="aliasLike">Find all orgunits with an alias matching this filter</param>
		/// <param name="nameLike">Find all orgunits with a name matching this filter</param>
		/// <param name="descriptionLike">Find all orgunits with a description matching this filter</param>
		/// <param name="stationLike">Find (only) entities related (MA0055) to the station with alias matching this filter</param>
		/// <param name="regionLike">Find (only) entities related (MA0055) to the region with alias matching this filter</param>
		/// <param name="countryLike">Find (only) entities related (MA0055) to the country with alias matching this filter</param>
		/// <param name="domainLike">Find (only) entities in the domain with alias matching this filter</param>
		/// <param name="externalSourceLike">Find (only) entities with external source matching this filter</param>
		/// <param name="externalIdLike">Find (only) entities with external id matching this filter</param>
		/// <param name="categoryAlias">Find (only) entities related (MA0020) to the category with this alias</param>
		/// <param name="roleAlias">Find (only) entities related (MA0140) to the role with this alias</param>
		/// <param name="serviceAlias">Find (only) entities related (MA0130/MA0140) to the service with this alias</param>
		/// <param name="signatureLike">Find (only) entities with a signature (login id) matching this filter</param>
		/// <returns>Array of guid keys to matching orgunits</returns>
		public Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, 
			string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool andCondition)
		{
			// Keys are gathered in an ArrayList and turned into a Guid[] at the end. No matches
			// gives an empty array, never null.
			ArrayList idList = new ArrayList();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure))
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetOrgUnits";
					da.SelectCommand = cmd;

					AddOrgUnitQueryParams(cmd, aliasLike, nameLike, descriptionLike, stationLike, 
						regionLike, countryLike, domainLike, externalSourceLike, externalIdLike, categoryAlias,
						roleAlias, serviceAlias, signatureLike, null);

					// With rows, groups and users all switched off, only keys are wanted from the
					// procedure. All five cursors are still declared, because the procedure's
					// signature requires every output argument.
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRows", OracleDbType.Decimal, 0, false);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeGroups", OracleDbType.Decimal, 0, false);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeUsers", OracleDbType.Decimal, 0, false);
					DataObjectUtilityOracle.AddParameter(cmd, "p_andCondition", OracleDbType.Decimal, 0, andCondition);

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					// Only the first result set is read. Its column 0 must be a 16-byte RAW,
					// because new Guid(byte[]) throws for any other length. The reader is disposed
					// before the finally block closes the connection.
					using(OracleDataReader reader = cmd.ExecuteReader())
						while(reader.Read())
							idList.Add(new Guid(reader.GetOracleBinary(0).Value));

					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			// This runs after the finally block, so it is only reached when the query succeeded.
			return (Guid[])idList.ToArray(typeof(Guid));
		}

		/// <summary>
		/// Find all OUs matching the criteria.
		/// All criteria given are ANDed, with the exception of role and service, which are ORed
		/// For instance, to find every entity related to CFM, the query would be:
		/// stationLike = 'CFM'
		/// and to find all entities in any "European" country, the query would be:
		/// countryLike = 'France' or countryLike = 'Norway'
		/// or similar.
		/// </summary>
		/// <param name="aliasLike">Find all orgunits with an alias matching this filter</param>
		/// <param name="nameLike">Find all orgunits with a name matching this filter</param>
		/// <param name="descriptionLike">Find all orgunits with a description matching this filter</param>
		/// <param name="stationLike">Find (only) entities related (MA0055) to the station with alias matching this filter</param>
		/// <param name="regionLike">Find (only) entities related (MA0055) to the region with alias matching this filter</param>
		/// <param name="countryLike">Find (only) entities related (MA0055) to the country with alias matching this filter</param>
		/// <param name="domainLike">Find (only) entities in the domain with alias matching this filter</param>
		/// <param name="externalSourceLike">Find (only) entities with external source matching this filter</param>
		/// <param name="externalIdLike">Find (only) entities with external id matching this filter</param>
		/// <param name="categoryAlias">Find (only) entities related (MA0020) to the category with this alias</param>
		/// <param name="roleAlias">Find (only) entities related (MA0140) to the role with this alias</param>
		/// <param name="serviceAlias">Find (only) entities related (MA0130/MA0140) to the service with this alias</param>
		/// <param name="signatureLike">Find (only) entities with a signature (login id) matching this filter</param>
		/// <param name="includeGroups">Include groups in the result set.</param>
		/// <param name="includeUsers">Include users in the result set.</param>
		/// <returns>Security dataset</returns>
		public DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, 
			string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool includeGroups, bool includeUsers, bool andCondition)
		{
			DSSecurity ds = new DSSecurity();

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure))
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetOrgUnits";
					da.SelectCommand = cmd;

					AddOrgUnitQueryParams(cmd, aliasLike, nameLike, descriptionLike, stationLike, 
						regionLike, countryLike, domainLike, externalSourceLike, externalIdLike, categoryAlias,
						roleAlias, serviceAlias, signatureLike, null);

					// The flags go in as Decimal, so true and false arrive as numbers. Here
					// includeRows is the literal 1, where the other overloads pass true.
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRows", OracleDbType.Decimal, 0, 1);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeGroups", OracleDbType.Decimal, 0, includeGroups);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeUsers", OracleDbType.Decimal, 0, includeUsers);
					DataObjectUtilityOracle.AddParameter(cmd, "p_andCondition", OracleDbType.Decimal, 0, andCondition);

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					// These names must stay in the same order as cv_1 to cv_5 and the TableN
					// mappings below, because FillDS fills the tables by position.
					string[] tableNames = new String[]{"CDomain", "COrgUnit", "CGroup",
					"CUser", "RGroup_hasUser"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CGroup");
					da.TableMappings.Add("Table3", "CUser");
					da.TableMappings.Add("Table4", "RGroup_hasUser");

					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					ds.EnforceConstraints = false;

					FillDS(tableNames, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
		}

		/// <summary>
		/// Get orgunits for a given domain.
		/// </summary>
		/// <param name="domainAlias">Domain alias</param>
		/// <param name="includeGroups">Include groups in the result set.</param>
		/// <param name="includeUsers">Include users in the result set.</param>
		/// <returns>Security dataset</returns>
		public DSSecurity GetOrgUnitsForDomain(string domainAlias, bool includeGroups, bool includeUsers)
		{
			DSSecurity ds = new DSSecurity();

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure))
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetOrgUnits";
					da.SelectCommand = cmd;

					// Every filter is null and only the last argument, the domain alias, is given,
					// so that alias alone picks the orgunits.
					AddOrgUnitQueryParams(cmd, null, null, null, null, 
						null, null, null, null, null, null,
						null, null, null, domainAlias);

					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRows", OracleDbType.Decimal, 0, true);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeGroups", OracleDbType.Decimal, 0, includeGroups);
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeUsers", OracleDbType.Decimal, 0, includeUsers);
					// The AND condition is forced on, so the domain alias acts as a required
					// filter.
					DataObjectUtilityOracle.AddParameter(cmd, "p_andCondition", OracleDbType.Decimal, 0, true);

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					string[] tableNames = new String[]{"CDomain", "COrgUnit", "CGroup",
														  "CUser", "RGroup_hasUser"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CGroup");
					da.TableMappings.Add("Table3", "CUser");
					da.TableMappings.Add("Table4", "RGroup_hasUser");

					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					ds.EnforceConstraints = false;

					FillDS(tableNames, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
		}

		/// <summary>
		/// Get all orgunits related to the given role.
		/// </summary>
		/// <param name="roleId">Role identifier.</param>
		/// <param name="alias">Role alias.</param>
		/// <param name="includeRelatedConcepts">Include related concepts in the result set.</param>
		/// <returns>Security dataset</returns>
		public DSSecurity GetOrgUnitsForRole(System.Guid roleId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) 
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetOrgUnitsForR";
					if (roleId != System.Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, roleId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
					
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, null);

					// A false value still sends a 0, and the procedure decides which concepts the
					// cursors then return.
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);					
					da.SelectCommand = cmd;

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					// There are four cursors here, so this list stops at RRole_assignedToOU, the
					// mapping for Table3.
					string[] tableNames = new String[]{"CDomain", "COrgUnit", "CRole",
														  "RRole_assignedToOU"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CRole");
					da.TableMappings.Add("Table3", "RRole_assignedToOU");

					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					ds.EnforceConstraints = false;

					FillDS(tableNames, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Get all orgunits related to the given service.
		/// </summary>
		/// <param name="serviceId">Service identifier.</param>
		/// <param name="alias">Service alias.</param>
		/// <param name="includeRelatedConcepts">Include related concepts in the result set.</param>
		/// <returns>Security dataset</returns>
		public DSSecurity GetOrgUnitsForService(System.Guid serviceId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) 
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetOrgUnitsForS";
					// With binding by name, adding this parameter before the keys makes no
					// difference to the call.
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);
					
					if (serviceId != System.Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, serviceId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
					
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, null);

					da.SelectCommand = cmd;

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					// Six tables line up with cv_1 to cv_6. Adding a cursor means adding a name
					// here and a TableN mapping in the same position.
					string[] tableNames = new String[]{"CDomain", "COrgUnit", "CService",
														  "CRole", "RService_hasRole", "RRole_assignedToOU"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CService");
					da.TableMappings.Add("Table3", "CRole");
					da.TableMappings.Add("Table4", "RService_hasRole");
					da.TableMappings.Add("Table5", "RRole_assignedToOU");

					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					ds.EnforceConstraints = false;

					FillDS(tableNames, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}
		#endregion OrgUnits

		#region Users
		/// <summary>
		/// Get a user identified by the given key(s).
		/// </summary>
		/// <param name="uId">User identifier</param>
		/// <param name="domainAlias">Domain Alias</param>
		/// <param name="ouAlias">OU Alias</param>
		/// <param name="signature">Signature/username</param>
		/// <param name="eMail">E-MAil</param>
		/// <returns>User information dataset.</returns>
		public DSSecurity GetUser(System.Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups)
		{
			// At least one of the Guid, signature or e-mail must be given. A domain or OU alias on
			// its own returns an empty dataset without querying. ouAlias is never sent to the
			// procedure.
			if(uId == System.Guid.Empty && String.IsNullOrEmpty(signature) && String.IsNullOrEmpty(eMail))
				return new DSSecurity();

			DSSecurity ds = new DSSecurity();
			using(OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) 
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmd.CommandText = "Security_SPBMR_GetUser";

					if (uId != System.Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, uId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
					
					// The signature check uses IsNullOrEmpty, so an empty signature goes in as
					// NULL. An empty e-mail is sent as an empty string, because only null is
					// tested for it.
					if (!String.IsNullOrEmpty(signature))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.NVarchar2, 20, signature);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.NVarchar2, 20, null);

					if (eMail != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mEMail", OracleDbType.NVarchar2, 255, eMail);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mEMail", OracleDbType.NVarchar2, 255, null);
					
					if (domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.NVarchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(cmd, "p_includeGroups", OracleDbType.Decimal, 0, includeGroups);

					da.SelectCommand = cmd;

					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = System.Data.ParameterDirection.Output;

					// Unlike GetOrgUnits, CUser comes before CGroup here. This matches cv_3 and
					// cv_4 in this procedure, and the order must stay in step with the mappings
					// below.
					string[] tableNames = new String[]{"CDomain", "COrgUnit", "CUser",
													  "CGroup", "RGroup_hasUser"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CUser");
					da.TableMappings.Add("Table3", "CGroup");
					da.TableMappings.Add("Table4", "RGroup_hasUser");
					
					da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
					ds.EnforceConstraints = false;

					FillDS(tableNames, ds, cmd, da);

					ds.EnforceConstraints = true;
					return ds;
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
					System.Data.DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(System.Data.DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}
		#endregion Users
	}
}
