/*
 * Deletes security entities and runs read queries through SQL Server stored procedures, and it
 * also regenerates the stored procedures that evaluate filter-based access rights. Every public
 * method follows the same pattern. It builds a command, binds it to the connection from
 * OpenSQLConnection and to the shared transaction SQLTX, adds parameters only for supplied values,
 * executes, and calls CloseConnection in a finally block. The read methods fill a DSSecurity
 * through a SqlDataAdapter whose table mappings send the procedure's successive result sets to
 * named tables, so the mapping order must match the order the procedure returns them. The filter
 * methods build T-SQL text at runtime: one drops and recreates a per-filter procedure, and another
 * alters Security_SPBMR_GetServicesForItems to contain one block per filter. The static helpers at
 * the end read and write alias and signature fields of typed rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Reflection;

using GALDALOR.BRIX.Security.Internal.DA.MSSQL;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Handles the construction/update/deletion of the security DataObject component.
	/// </summary>
	public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF  {

		#region Private Query Helper Methods
		/// <summary>
		/// Adds the group search parameters, each only when its argument is non-null, so a null
		/// argument leaves that parameter out of the call entirely. The sizes cap the NVarChar
		/// lengths: alias 20, name 255, description 1024, responsible 255.
		/// </summary>
		private static void AddGroupQueryParams(SqlCommand cmd,
												string aliasLike,
                                                string nameLike,
                                                string descriptionLike,
                                                string responsibleLike)
    	{
            if (aliasLike != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, aliasLike);
            if (nameLike != null) DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 255, nameLike);
            if (descriptionLike != null) DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, descriptionLike);
            if (responsibleLike != null) DataObjectUtility.AddParameter(cmd, "@mResponsible", SqlDbType.NVarChar, 255, responsibleLike);
		}

		/// <summary>
		/// Same pattern as the group variant, but there is no responsible parameter and the name is
		/// capped at 128 characters instead of 255.
		/// </summary>
		private static void AddRoleQueryParams( SqlCommand cmd,
												string aliasLike,
												string nameLike,
												string descriptionLike)
    	{
            if (aliasLike != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, aliasLike);
			if (nameLike != null) DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 128, nameLike);
			if (descriptionLike != null) DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, descriptionLike);
		}
		
		/// <summary>
		/// Service variant: alias, name and description as for roles, plus an application parameter
		/// capped at 255 characters; again, a null argument omits its parameter.
		/// </summary>
		private static void AddServiceQueryParams(	SqlCommand cmd,
													string aliasLike,
													string nameLike,
													string descriptionLike,
													string applicationLike)
    	{
            if (aliasLike != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, aliasLike);
			if (nameLike != null) DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 128, nameLike);
			if (descriptionLike != null) DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, descriptionLike);
            if (applicationLike != null) DataObjectUtility.AddParameter(cmd, "@mApplication", SqlDbType.NVarChar, 255, applicationLike);
		}

		/// <summary>
		/// Maps a run of consecutive adapter result sets, starting at index n, to tables in a fixed
		/// order: groups, users, the group-user relation, then domains and the org-unit-domain
		/// relation. Example: resultSet "ResultSet", n = 2, with groups, users and domains all on,
		/// gives ResultSet2→CGroup, ResultSet3→CUser, ResultSet4→RGroup_hasUser,
		/// ResultSet5→CDataDomain, ResultSet6→ROrgUnit_domains. The counter is local, so callers
		/// must work out any later indexes themselves.
		/// </summary>
		private static void AddConditionalGroupAndUserMapping(DataTableMappingCollection mappings, 
														string resultSet,
														int n,
														bool includeGroups,
														bool includeUsers,
														bool includeDomains)
		{
			int i = n;
			// The relation table RGroup_hasUser is mapped only when both groups and users are
			// requested; with only one side, a single table is mapped and no relation follows.
			if (includeGroups && includeUsers)
			{
				mappings.Add( resultSet+i.ToString(), "CGroup" );
				i++;
				mappings.Add( resultSet+i.ToString(), "CUser" );
				i++;
				mappings.Add( resultSet+i.ToString(), "RGroup_hasUser" );
				i++;
			}
			else if (includeGroups)
			{
				mappings.Add( resultSet+i.ToString(), "CGroup" );
				i++;
			}
			else if (includeUsers)
			{
				mappings.Add( resultSet+i.ToString(), "CUser" );
				i++;
			}
			// The domain tables come after whatever group/user mappings were added, so their index
			// depends on the flags above. With groups only and n = 1, CDataDomain lands on index
			// 2.
			if (includeDomains)
			{
				mappings.Add( resultSet+i.ToString(), "CDataDomain" );
				i++;
				mappings.Add( resultSet+i.ToString(), "ROrgUnit_domains" );
				i++;
			}
		}

		/// <summary>
		/// Each argument has a value that means "do not send": MinimumTimeStamp for the timestamp,
		/// DateTime.MinValue for the log time, -1 for the two integer codes, Guid.Empty for the two
		/// GUIDs, and null for the strings. Any other value adds the matching parameter.
		/// </summary>
		private static void AddAuditLogQueryParams(	SqlCommand cmd,
													byte[] tstampGT,
													DateTime logTimeGT,
													int operationEqual,
													int auditedObjectEqual,
													string objectNameLike,
													Guid guid1Equal,
													Guid guid2Equal,
													string valueLike,
													string applicationLike)
    	{
            // The row version goes as an 8-byte Timestamp parameter; a size of 0 on the fixed-size
            // types below leaves their length to the SqlDbType.
            if (tstampGT != DataObjectUtility.MinimumTimeStamp) DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, tstampGT);
            if (logTimeGT != DateTime.MinValue) DataObjectUtility.AddParameter(cmd, "@mLogTime", SqlDbType.DateTime, 0, logTimeGT);
            if (operationEqual != -1) DataObjectUtility.AddParameter(cmd, "@mOperation", SqlDbType.Int, 0, operationEqual);
            if (auditedObjectEqual != -1) DataObjectUtility.AddParameter(cmd, "@mAuditedObject", SqlDbType.Int, 0, auditedObjectEqual);
            if (objectNameLike != null) DataObjectUtility.AddParameter(cmd, "@mObjectName", SqlDbType.NVarChar, 260, objectNameLike);
            if (guid1Equal != System.Guid.Empty) DataObjectUtility.AddParameter(cmd, "@mGuid1", SqlDbType.UniqueIdentifier, 0, guid1Equal);
            if (guid2Equal != System.Guid.Empty) DataObjectUtility.AddParameter(cmd, "@mGuid2", SqlDbType.UniqueIdentifier, 0, guid2Equal);
            if (valueLike != null) DataObjectUtility.AddParameter(cmd, "@mValue", SqlDbType.NVarChar, 4000, valueLike);
            // The application filter here is capped at 200 characters, unlike the 255 used for
            // services.
            if (applicationLike != null) DataObjectUtility.AddParameter(cmd, "@mApplication", SqlDbType.NVarChar, 200, applicationLike);
		}
		#endregion

		#region ISecurityDataFacade implementation

        public DSSecurity GetRolesForDataDomain(Guid domainId, string domainAlias, bool includeRelatedConcepts)
        {
            DSSecurity ds = new DSSecurity();
            // The command is disposed by the using block, but the connection itself is released
            // only through CloseConnection in finally.
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    // Binding the shared transaction lets this read take part in the unit of work
                    // held in SQLTX; SqlClient rejects a command on a connection with a pending
                    // transaction unless the command carries that transaction.
                    cmd.Transaction = SQLTX;
                    int ind = 0;

                    SqlDataAdapter adp = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetRolesForDataDomain";
                    adp.SelectCommand = cmd;

                    if (domainId != Guid.Empty) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, domainId);
                    else if (domainAlias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, domainAlias);

                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    // Fill names the first result set "ResultSet" and the following ones
                    // "ResultSet1", "ResultSet2", and so on, so with related concepts the mapping
                    // is ResultSet→CRole, ResultSet1→CDataDomain, ResultSet2→RRole_inDomain. The
                    // counter is pre-incremented so the first extra index is 1.
                    adp.TableMappings.Add("ResultSet", "CRole");
                    if (includeRelatedConcepts)
                    {
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CDataDomain");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "RRole_inDomain");
                    }
                    // With MissingSchemaAction.Error, Fill throws when a returned table or column
                    // is not in the DSSecurity schema, instead of adding it silently.
                    adp.MissingSchemaAction = MissingSchemaAction.Error;
                    // Constraints are switched off while filling so the relation rows can load
                    // regardless of the order of their parent tables. Turning them back on checks
                    // all keys at once and throws if any row breaks them.
                    ds.EnforceConstraints = false;
                    adp.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Builds the error text from the exception message plus the first row that
                    // carries a row error. The text is logged under this method's name and
                    // rethrown as a plain Exception, without the original as inner exception.
                    string message = e.Message;
                    DataRow[] rowsInErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsInErrors.Length >= 0)
                    {
                        foreach (DataRow rowError in rowsInErrors)
                        {
                            if (rowError.RowError.Length > 0)
                            {
                                message += ", In table " + rowError.Table.TableName + ": " + rowError.RowError;
                                // Only the first row with a non-empty error is appended, which
                                // keeps the message to one table and row error.
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                   message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    // Runs on success and on failure alike, so the connection is always handed
                    // back through CloseConnection.
                    CloseConnection();
                }
            }
            return ds;

        }
        /// <summary>
        /// Method to load all roles connected to a specific
        /// ACCESS SCHEME by scheme Id. 
        /// Returns a DataSet containing the definition for the scheme and all roles 
        /// attached to it.
        /// </summary>
        public DSSecurity GetRolesForScheme( Guid schemeId,
                                             bool includeRelatedConcepts)
        {
            // Unlike the domain variant, only the final constraint check gets the enriched, logged
            // error; failures while opening or filling propagate unchanged. An empty schemeId
            // sends no @C_OID at all.
            DSSecurity ds = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    int ind = 0;

                    SqlDataAdapter adp = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetRolesForScheme";
                    adp.SelectCommand = cmd;

                    if (schemeId != Guid.Empty) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, schemeId);
                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    // With related concepts, eight more result sets are expected in this exact
                    // order: ResultSet1→CDataDomain through ResultSet8→RRole_accessScheme. A
                    // procedure that returns them in another order fills the wrong tables or fails
                    // the schema check.
                    adp.TableMappings.Add("ResultSet", "CRole");
                    if (includeRelatedConcepts)
                    {
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CDataDomain");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "COrgUnitCategory");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CDomain");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "COrgUnit");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CGroup");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CDataAccessFilter");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "CDataAccessScheme");
                        ind++;
                        adp.TableMappings.Add("ResultSet" + ind.ToString(), "RRole_accessScheme");
                    }
                    adp.MissingSchemaAction = MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    adp.Fill(ds, "ResultSet");
                    // This inner try catches only the constraint validation after Fill. It appends
                    // the first row error, logs it and rethrows, while the outer finally still
                    // closes the connection.
                    try
                    {
                        ds.EnforceConstraints = true;
                    }
                    catch (Exception e)
                    {
                        string message = e.Message;
                        DataRow[] rowsInErrors = DSFUtility.GetRowsWithErrors(ds);
                        if (rowsInErrors.Length >= 0)
                        {
                            foreach (DataRow rowError in rowsInErrors)
                            {
                                if (rowError.RowError.Length > 0)
                                {
                                    message += ", In table " + rowError.Table.TableName + ": " + rowError.RowError;
                                    break;
                                }
                            }
                        }
                        BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                       message, PrincipalName, traceSwitch, false);
                        throw new Exception(message);
                    }
                }
                finally
                {
                    CloseConnection();
                }
            }
            return ds;
        }

		/// <summary>
		/// Deletes a USER from the database.
		/// </summary>
		/// <param name="userId">The GUID of the user to delete</param>
		public void DeleteUser(Guid userId, string signature, string domainAlias)
		{
			// Does nothing, and reports nothing, when the id is empty and the signature is null.
			// If both are given, both @C_OID and the signature parameters are sent.
			if (!userId.Equals(Guid.Empty) || signature != null)
			{
				// The command is created outside a using block here, unlike the other delete
				// methods.
				SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = SQLTX;
				try
				{
					cmd.CommandText = "Security_SPBMR_DeleteUser";
					if (!userId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, userId);
                    if (signature != null)
                    {
                        // The domain alias is sent only together with the signature and may itself
                        // be null.
                        DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
                        DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
					cmd.ExecuteNonQuery();
				}
				finally
				{
					CloseConnection();
				}
			}
		}
	
		/// <summary>
		///Deletes a REPOSITORY GROUP from the database.
		/// </summary>
		/// <param name="groupId">The GUID of the REPOSITORY GROUP to delete</param>
		public void DeleteGroup(Guid groupId, string alias, string domainAlias)
		{
			// Deletes a group by id, by alias, or by both, following the same rule as DeleteUser.
			// The domain alias travels only with the alias.
			if (!groupId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteGroup";
						// @C_OID is added only for a non-empty id, so an alias-only call
						// identifies the group solely by alias and domain alias.
						if (!groupId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, groupId);
						if (alias != null)
						{
                            DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                            DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
						}
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Deletes an ORG UNIT from the database.
		/// </summary>
		/// <param name="orgUnitId">The GUID of the ORG UNIT to delete</param>
		public void DeleteOrgUnit(Guid orgUnitId, string alias, string domainAlias)
		{
			// Same id-or-alias rule as for groups. The alias is paired with the domain alias and
			// both go together or not at all.
			if (!orgUnitId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteOrgUnit";
						if (!orgUnitId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, orgUnitId);
						if(alias != null)
						{
                            DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                            DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
						}
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}
	
		/// <summary>
		/// Deletes a ROLE from the database.
		/// </summary>
		/// <param name="roleId">The GUID of the ROLE to delete</param>
		public void DeleteRole(Guid roleId, string alias)
		{
			// Roles are identified by id and/or alias only; no domain alias is sent.
			if (!roleId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteRole";
						if (!roleId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
						if (alias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Deletes a SERVICE from the database.
		/// </summary>
		/// <param name="serviceId">The GUID of the SERVICE to delete</param>
		public void DeleteService(Guid serviceId, string alias)
		{
			// Same id-or-alias rule as roles. An empty id together with a null alias skips the
			// database call.
			if ( !serviceId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteService";
						if (!serviceId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
						if (alias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}
	
		/// <summary>
		/// Deletes a DATA DOMAIN from the database.
		/// </summary>
		/// <param name="domainId">The GUID of the DATA DOMAIN to delete</param>
		public void DeleteDataDomain(Guid domainId, string alias)
		{
			// Data domains follow the same id-or-alias rule, with the alias capped at 20
			// characters.
			if ( !domainId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteDataDomain";
						if (!domainId.Equals(Guid.Empty))DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, domainId);
						if (alias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}

        /// <summary>
        /// Deletes a FILTER from the database.
        /// </summary>
        /// <param name="filterId">The GUID of the FILTER to delete</param>
        public void DeleteFilter(Guid filterId, string alias)
        {
            // Filters follow the same id-or-alias rule. This removes the filter through
            // Security_SPBMR_DeleteFilter, while dropping a generated filter procedure is done by
            // DeleteFilterProcedures.
            if (!filterId.Equals(Guid.Empty) || alias != null)
            {
                using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                {
                    try
                    {
                        cmd.Connection = OpenSQLConnection();
                        cmd.Transaction = SQLTX;
                        cmd.CommandText = "Security_SPBMR_DeleteFilter";
                        if (!filterId.Equals(Guid.Empty)) DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, filterId);
                        if (alias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        CloseConnection();
                    }
                }
            }
        }
		
		/// <summary>
		/// Deletes a CATEGORY from the database.
		/// </summary>
		/// <param name="categoryId">The GUID of the CATEGORY to delete</param>
		public void DeleteCategory(Guid categoryId, string alias)
		{
			// Categories follow the same id-or-alias rule; nothing runs when neither identifier is
			// given.
			if ( !categoryId.Equals(Guid.Empty) || alias != null)
			{
				using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = OpenSQLConnection();
						cmd.Transaction = SQLTX;
						cmd.CommandText = "Security_SPBMR_DeleteCategory";
						if (!categoryId.Equals(Guid.Empty))DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, categoryId);
						if (alias != null) DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						cmd.ExecuteNonQuery();
					}
					finally
					{
						CloseConnection();
					}
				}
			}
		}

        /// <summary>
        /// Creates the dynamic procedures that are used to evaluate
        /// access rights based on filters.
        /// </summary>
        public bool UpdateAccessProcedures(ArrayList filterDefinitions)
        {
          
            // Rewrites Security_SPBMR_GetServicesForItems with ALTER, so the procedure must
            // already exist. Its parameter list is fixed, and its body is the start template, one
            // block per qualifying filter in list order, then the end template. The whole text
            // runs as one batch.
            bool retval = false;

            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    // The command is created as a stored-procedure command but switched to Text,
                    // because its CommandText becomes a full DDL statement rather than a procedure
                    // name.
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = SQLTX;

                    DSSecurity ds = new DSSecurity();
                    string query = string.Empty;
                                        
                    query = query + "alter Procedure Security_SPBMR_GetServicesForItems" + Environment.NewLine;
                    query = query + "(" + Environment.NewLine;
                    query = query + "\t@mSignature varchar(" + 20 + ") = NULL," + Environment.NewLine;
                    query = query + "\t@mGroupAlias varchar(" + 20 + ") = NULL," + Environment.NewLine;
                    query = query + "\t@mOUAlias varchar(" + 20 + ") = NULL," + Environment.NewLine;
                    query = query + "\t@mDomainAlias varchar(" + 20 + ") = NULL," + Environment.NewLine;
                    query = query + "\t@dataDomainAlias varchar(" + 20 + ") = NULL," + Environment.NewLine;
                    query = query + "\t@mConceptIds varchar(8000) = null," + Environment.NewLine;
                    query = query + "\t@UseDataItems bit = 1," + Environment.NewLine;
                    query = query + "\t@ReturnItemsOnly bit = 0" + Environment.NewLine;
                    query = query + ")" + Environment.NewLine;
                    query = query + "As" + Environment.NewLine;
                    query = query + "Begin" + Environment.NewLine;
                    query = query + GetServicesForItemsBodyStart() + Environment.NewLine;

                    // Each element must be a string array with at least four entries: [0] filter
                    // alias, [1] filter procedure name, [3] return type; entry [2] is not read. A
                    // non-string[] element throws InvalidCastException, and a null list throws
                    // before any SQL runs.
                    foreach (Object aFilter in filterDefinitions)
                    {
                        string[] filterDef = (string[])aFilter;
                        string alias = filterDef[0];
                        string funcall = filterDef[1];
                        string rtype = filterDef[3];
                        int returnType = 0;
                        // Return type "1" selects the per-filter template and "2" the all
                        // template; any other value, including "0", adds nothing for that filter.
                        if (rtype.Equals("1"))
                            returnType = 1;
                        else if (rtype.Equals("2"))
                            returnType = 2;
                        if (returnType == 1 || returnType == 2)
                        {
                            string subt = string.Empty;
                            // Fills the template placeholders. Example: {"F1", "SP_F1", x, "1"}
                            // gives the GetServicesForItemsFilter text with <FILTER_ALIAS>
                            // replaced by F1 and <FILTER_PROCEDURE_NAME> by SP_F1.
                            if (returnType == 1)
                                subt = GetServicesForItemsFilter().Replace("<FILTER_ALIAS>", alias).Replace("<FILTER_PROCEDURE_NAME>", funcall);
                            else
                                subt = GetServicesForItemsAll().Replace("<FILTER_ALIAS>", alias).Replace("<FILTER_PROCEDURE_NAME>", funcall);
                            query = query + subt + Environment.NewLine;
                        }
                    }

                    query = query + GetServicesForItemsBodyEnd() + Environment.NewLine;
                    query = query + "End" + Environment.NewLine;

                    // The ALTER is sent only after every filter block is appended, so an exception
                    // while building the text leaves the existing procedure unchanged.
                    cmd.CommandText = query;
                    cmd.ExecuteNonQuery();

                 }
                finally
                {
                    CloseConnection();
                }
            }
            // Reached only when no exception escaped, so the method returns true or throws; it
            // never returns false.
            retval = true;
            return retval;
        }

        /// <summary>
        /// Builds a string of count tab characters, for example count 3 gives "\t\t\t". Zero or a
        /// negative count gives an empty string.
        /// </summary>
        private string Tabulators(int count)
        {
            string tabs = string.Empty;

			if (count > 0)
			{
				for (int i = 1; i <= count; i++) tabs += "\t";
			}
            return tabs;
        }
        /// <summary>
        /// Delete the indicated stored procedure.
        /// </summary>
        public bool DeleteFilterProcedures(string spName)
        {
            // Drops the named procedure inside the shared transaction. spName is placed into the
            // statement text as given, so it must be a valid procedure name. If the procedure does
            // not exist, the SqlException propagates.
            bool retval = false;
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.CommandType = CommandType.Text;
                    cmd.Transaction = SQLTX;
                    string query = string.Empty;

                    query = query + "Drop Procedure " + spName + Environment.NewLine;
                    cmd.CommandText = query;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    CloseConnection();
                }
            }

            // As with the other procedure methods, true means the statement completed; failures
            // arrive only as exceptions.
            retval = true;
            return retval;
        }

        /// <summary>
        /// Updates the given filter procedure.
        /// </summary>
        public bool UpdateFilterProcedures(string spName, string spBody, bool newSP)
        {
            // Replaces a filter procedure in two steps: drop it, then create it anew, on the same
            // command and transaction. The newSP argument is not read, so a drop is always
            // attempted first.
            bool retval = false;
            string query = string.Empty;

            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    // A failing drop, for example because the procedure is not there yet, is
                    // caught and discarded, so the create still runs; this lets one method both
                    // create and replace.
                    try
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Transaction = SQLTX;
                        query = string.Empty;
                        query = "Drop Procedure " + spName;
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        string msg = e.Message;
                    }
                    cmd.CommandText = query;
                    // The generated procedure always takes @OOID, @GOID and @UOID as
                    // uniqueidentifier and @UseDataItems as bit. spBody follows AS verbatim and
                    // must supply the complete body.
                    query = "create ";
                    query = query + "Procedure " + spName + Environment.NewLine;
                    query = query + "(" + Environment.NewLine;
                    query = query + "\t@OOID as Uniqueidentifier," + Environment.NewLine;
                    query = query + "\t@GOID as Uniqueidentifier," + Environment.NewLine;
                    query = query + "\t@UOID as Uniqueidentifier," + Environment.NewLine;
                    query = query + "\t@UseDataItems as bit" + Environment.NewLine;
                    query = query + ")" + Environment.NewLine;
                    query = query + "As" + Environment.NewLine;
                    query = query + spBody + Environment.NewLine;
                    cmd.CommandText = query;
                    // A failing create propagates to the caller. If the drop had already
                    // succeeded, the procedure is then absent until the caller recovers.
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    CloseConnection();
                }
            }

            retval = true;
            return retval;
        }

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns the value of the object's 'mSignature' for use in 
		/// other classes in this namespace.
		/// </summary>
		internal static string GetSignature(DSSecurity.CUser user) {return user.mSignature;}
	
		/// <summary>
		/// Returns the value of the object's 'mAlias' for use in 
		/// other classes in this namespace.
		/// </summary>
		internal static string GetOUAlias(DSSecurity.COrgUnit ou) {return ou.mAlias;}
	
		/// <summary>
		/// Returns the value of the object's 'mAlias' for use in 
		/// other classes in this namespace.
		/// </summary>
		internal static string GetGroupAlias(DSSecurity.CGroup group) {return group.mAlias;}

		/// <summary>
		/// Sets the value of the object's 'mSignature' to the input value.
		/// This is meant for use in other classes in the namespace.
		/// </summary>
		internal static string SetSignature(DSSecurity.CUser user, string signature)
		{	
			user.mSignature = signature;
			// Returns the value just stored, so a caller can assign and use it in one expression;
			// the same holds for the two setters below.
			return signature;
		}

		/// <summary>
		/// Sets the value of the object's 'mAlias' to the input value.
		/// This is meant for use in other classes in the namespace.
		/// </summary>
		internal static string SetOUAlias(DSSecurity.COrgUnit ou, string alias)
		{	
			ou.mAlias = alias;
			// Writes the org unit alias without any length or null check; the 20-character limit
			// used in the alias parameters above is not applied here.
			return alias;
		}

		/// <summary>
		/// Sets the value of the object's 'mAlias' to the input value.
		/// This is meant for use in other classes in the namespace.
		/// </summary>
		internal static string SetGroupAlias(DSSecurity.CGroup group, string alias)
		{	
			group.mAlias = alias;
			// Writes the group alias the same way as the org-unit setter, with no validation, and
			// hands the value back.
			return alias;
		}
		#endregion
    }
}
