using System;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    /// <summary>
    /// Data Facade for SQL Server database.
    /// Inherits database connectivity from DataFacadeSQLBase.
    /// </summary>
    public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
    {
        /// <summary>
        /// Gets list of groups.
        /// </summary>
        /// <param name="aliasLike">Filter expression on Alias.</param>
        /// <param name="nameLike">Filter expression on Name.</param>
        /// <param name="descriptionLike">Filter expression on Description.</param>
        /// <param name="responsibleLike">Filter expression on Responsible.</param>
        /// <param name="includeUsers">Whether to include users.</param>
        /// <param name="andCondition">Defines the and or or condition</param>
        /// <returns>Result row should only be Groups (ex Role groups) or also internal Users.</returns>
        public DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, bool includeUsers, bool andCondition)
        {
            // Created before the try so the catch block can read row errors from a partly filled
            // or constraint-checked dataset.
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    // SQLTX, when it is set, binds the command to the transaction the facade
                    // already has open on this connection.
                    SQLCMD.Transaction = SQLTX;

                    // Counts the result sets after the first one, so each mapping gets the suffix
                    // Fill gives it: 1 for COrgUnit, 2 for CGroup, and so on.
                    int crsCounter = 0;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetGroups";
                    
                    adap.SelectCommand = SQLCMD;

                    //Defines all query parameters
                    AddGroupQueryParams(SQLCMD, aliasLike, nameLike, descriptionLike, responsibleLike);
                    DataObjectUtility.AddParameter(SQLCMD, "@includeUsers", SqlDbType.Bit, 0, includeUsers);
                    DataObjectUtility.AddParameter(SQLCMD, "@andCondition", SqlDbType.Bit, 0, andCondition);

                    adap.TableMappings.Add("ResultSet", "CDomain");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "COrgUnit");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CGroup");

                    // CUser and RGroup_hasUser are mapped only when users are requested, and then
                    // as result sets 3 and 4. This has to match what the procedure returns for
                    // @includeUsers.
                    if (includeUsers)
                    {
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CUser");
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "RGroup_hasUser");
                    }

                    // Error makes Fill throw when a result set brings a column or table that
                    // DSSecurity does not define, so a change in the procedure's output fails
                    // loudly instead of quietly growing the schema.
                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    // Constraints are turned off while the result sets load, because parent and
                    // child tables arrive one after another and a relation row can land before its
                    // parent. Turning them back on checks every row at once, and any violation
                    // throws and marks the failing rows with a RowError.
                    securityDS.EnforceConstraints = false;
                    // Fill names the first result set "ResultSet" and the later ones "ResultSet1",
                    // "ResultSet2" and so on, so the mappings above route each result set, by
                    // position, to a typed table of DSSecurity. The procedure has to return its
                    // result sets in exactly the mapped order.
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    // When re-enabling constraints fails, the violating rows carry RowError text.
                    // Only the first such row is added to the message, for example "... , In table
                    // CGroup: <row error>".
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    // The new exception carries only the combined message, and the original
                    // exception object is not passed on.
                    throw new Exception(errMsg);
                }
                finally
                {
                    // Runs on success and on failure, so the connection from OpenSQLConnection is
                    // released before the result is returned or the error is raised again.
                    CloseConnection();
                }
                return securityDS;
            }
        }


        /// <summary>
        /// Gets list of groups.
        /// </summary>
        /// <param name="roleId">Identifies the Role object.</param>
        /// <param name="alias">The alias to identify the service. (unique among Roles).</param>
        /// <param name="includeRelatedConcepts">Whether to include rows for Groups (if they exist).</param>
        /// <returns>Result row should only be Groups (ex Role groups) or also internal Users.</returns>
        public DSSecurity GetGroupsForRole(Guid roleId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;

                    int crsCounter = 0;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetGroupsForRole";

                    // The id wins over the alias: when both are given only @C_OID is sent. When
                    // the id is Guid.Empty and the alias is null, neither is sent, and the
                    // procedure decides what that means.
                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    DataObjectUtility.AddParameter(SQLCMD, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    adap.SelectCommand = SQLCMD;
                    
                    adap.TableMappings.Add("ResultSet", "CDomain");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "COrgUnit");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CGroup");

                    // With related concepts, CRole and RRole_forGroup follow CGroup as result sets
                    // 3 and 4.
                    if (includeRelatedConcepts)
                    {
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CRole");
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "RRole_forGroup");
                    }


                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets list of groups.
        /// </summary>
        /// <param name="serviceId">Identifies the Service object.</param>
        /// <param name="alias">The alias to identify the service. (unique among Services).</param>
        /// <param name="includeRelatedConcepts">Whether to include rows for related concepts e.g. Service and Role.</param>
        /// <returns>Result should 2 Groups (ex Role groups) and related Services and Roles.</returns>
        public DSSecurity GetGroupsForService(Guid serviceId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;

                    int crsCounter = 0;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetGroupsForService";

                    // Same rule as for roles: the id is preferred over the alias, and the alias is
                    // sent as NVarChar(20).
                    if (serviceId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    DataObjectUtility.AddParameter(SQLCMD, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    adap.SelectCommand = SQLCMD;

                    adap.TableMappings.Add("ResultSet", "CDomain");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "COrgUnit");
                    crsCounter++;
                    adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CGroup");

                    // Four related result sets follow CGroup, in the order CService, CRole,
                    // RService_hasRole, RRole_forGroup, as result sets 3 to 6.
                    if (includeRelatedConcepts)
                    {
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CService");
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CRole");

                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "RService_hasRole");
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "RRole_forGroup");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets a Role object. Given either the roleId or the alias.
        /// </summary>
        /// <param name="roleId">Identifies the Role object.</param>
        /// <param name="alias">The alias to identify the service. (unique among Roles).</param>
        /// <returns>Result row should only be the requested Role.</returns>
        public DSSecurity GetRole(Guid roleId, string alias)
        {
            // With neither an id nor an alias there is nothing to look up, so an empty dataset is
            // returned without opening a connection.
            if (roleId == Guid.Empty && alias == null)
                return new DSSecurity();

            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetRole";

                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    adap.SelectCommand = SQLCMD;

                    // Only one result set is expected, and it maps straight to CRole.
                    adap.TableMappings.Add("ResultSet", "CRole");
                    
                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }
        

        /// <summary>
        /// Gets a list of roles.
        /// </summary>
        /// <param name="serviceId">Identifies the Service object.</param>
        /// <param name="alias">The alias to identify the service. (unique among Services).</param>
        /// <param name="includeRelatedConcepts">Whether to include rows for related concepts e.g. Service.</param>
        /// <returns>Result should 2 Roles and related Services between them.</returns>
        public DSSecurity GetRolesForService(Guid serviceId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;

                    int crsCounter = 0;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetRolesForService";

                    if (serviceId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    DataObjectUtility.AddParameter(SQLCMD, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    adap.SelectCommand = SQLCMD;

                    // CRole is result set 0. The counter starts at 0 and is increased before each
                    // related mapping, so CService becomes ResultSet1 and RService_hasRole becomes
                    // ResultSet2.
                    adap.TableMappings.Add("ResultSet", "CRole");

                    if (includeRelatedConcepts)
                    {
                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "CService");

                        crsCounter++;
                        adap.TableMappings.Add("ResultSet" + crsCounter.ToString(), "RService_hasRole");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets a list of roles. 
        /// </summary>
        /// <param name="orgUnitId">Identifies the OrgUnit object.</param>
        /// <param name="alias">The alias to identify the OrgUnit (unique among OrgUnits).</param>
        /// <param name="domainAlias">The alias of the domain. Used in conjunction with the OrgUnitAlias.</param>
        /// <param name="includeRelatedConcepts">Whether to include rows for related concepts e.g. OrgUnit.</param>
        /// <returns>Result row should only be Roles and related OrgUnits (there can be more than one related OrgUnit).</returns>
        public DSSecurity GetRolesForOrgUnit(Guid orgUnitId, string alias, string domainAlias, bool includeRelatedConcepts)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;
                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetRolesForOrgUnit";

                    // Unlike the role and service lookups, the id and the alias are not exclusive
                    // here: both are sent when both are given.
                    if (orgUnitId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, orgUnitId);

                    // The domain alias is sent only together with the OrgUnit alias, because the
                    // alias alone is not enough to identify the OrgUnit within its domain.
                    if (alias != null)
                    {
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        DataObjectUtility.AddParameter(SQLCMD, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }

                    DataObjectUtility.AddParameter(SQLCMD, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    adap.SelectCommand = SQLCMD;

                    adap.TableMappings.Add("ResultSet", "CRole");

                    if (includeRelatedConcepts)
                    {
                        // The related result sets use fixed suffixes 1 to 3 here and come after
                        // CRole.
                        adap.TableMappings.Add("ResultSet1", "CDomain");
                        adap.TableMappings.Add("ResultSet2", "COrgUnit");
                        adap.TableMappings.Add("ResultSet3", "RRole_assignedToOU");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }


        /// <summary>
        /// Gets list of users.
        /// </summary>
        /// <param name="signatureLike">Filter expression on Signature.</param>
        /// <param name="lastNameLike">Filter expression on LastName.</param>
        /// <param name="firstNameLike">Filter expression on FirstName.</param>
        /// <param name="descriptionLike">Filter expression on Description.</param>
        /// <param name="emailLike">Filter expression on Email.</param>
        /// <param name="externalSourceLike">Filter expression on ExternalSource.</param>
        /// <param name="externalIdLike">Filter expression on ExternalId.</param>
        /// <param name="domainAlias">Alias for Domain</param>
        /// <param name="orgUnitAlias">Aliases for OrgUnits</param>
        /// <param name="roleAlias">Alias for Role</param>
        /// <param name="serviceAlias">Alias for Service</param>
        /// <param name="includeGroups">Whether to include groups the user belongs to.</param>
        /// <param name="andCondition">Defines the and or or condition</param>
        /// <returns>Result row should only be Users and possibly groups the users belongs to.</returns>
        public DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike,
                                         string emailLike, string externalSourceLike, string externalIdLike,
                                         string domainAlias, string[] orgUnitAlias, string roleAlias, string serviceAlias,
                                         bool includeGroups, bool andCondition)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;
                    SqlDataAdapter adap = new SqlDataAdapter();

                    // Chooses one of eight procedures from which of the three filters are present:
                    // org unit aliases (array not null), service alias and role alias (not null or
                    // empty). For example, a role and a service with no org units select
                    // FindUsersForRoleAndService, and all three select
                    // FindUsersForOUAndRoleAndService. An empty org unit array still counts as
                    // present.
                    if (orgUnitAlias == null && string.IsNullOrEmpty(serviceAlias) && string.IsNullOrEmpty(roleAlias))
                        SQLCMD.CommandText = "Security_SPBMR_GetUsers";
                    else if (orgUnitAlias == null && string.IsNullOrEmpty(roleAlias))
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForService";
                    else if (string.IsNullOrEmpty(roleAlias) && string.IsNullOrEmpty(serviceAlias))
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForOU";
                    else if (orgUnitAlias == null && string.IsNullOrEmpty(serviceAlias))
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForRole";
                    else if (string.IsNullOrEmpty(roleAlias))
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForOUAndService";
                    else if (string.IsNullOrEmpty(serviceAlias))
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForOUAndRole";
                    else if (orgUnitAlias == null)
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForRoleAndService";
                    else
                        SQLCMD.CommandText = "Security_SPBMR_FindUsersForOUAndRoleAndService";

                    adap.SelectCommand = SQLCMD;

                    // The seven text filters are sent the same way for every one of the procedures
                    // above.
                    AddUserQueryParams(SQLCMD, signatureLike, lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike);

                    if (orgUnitAlias != null)
                    {
                        // The aliases are joined with commas and no spaces, for example
                        // {"A","B","C"} becomes "A,B,C". An empty array gives an empty string.
                        string strOrgUnitAliases = string.Empty;
                        for (int i = 0; i < orgUnitAlias.Length; i++)
                        {
                            if (i > 0) // mulitple
                                strOrgUnitAliases += ",";

                            strOrgUnitAliases += orgUnitAlias[i];
                        }

                        // The limit matches the NVarChar(4000) size of @mOUAlias. The exception is
                        // thrown inside the try, so it is also logged and raised again by the
                        // catch below.
                        if (strOrgUnitAliases.Length > 4000)
                            throw new Exception("Too many meny org units. The total length of the OrgUnits Aliases can not be more than 4000");

                        // The domain alias goes with the org unit aliases and is sent only when
                        // org unit aliases are given.
                        DataObjectUtility.AddParameter(SQLCMD, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                        DataObjectUtility.AddParameter(SQLCMD, "@mOUAlias", SqlDbType.NVarChar, 4000, strOrgUnitAliases);
                    }

                    // The role and service aliases are sent only when they are not empty, which is
                    // the same test used above to choose the procedure.
                    if (!string.IsNullOrEmpty(roleAlias))
                    {
                        DataObjectUtility.AddParameter(SQLCMD, "@mRoleAlias", SqlDbType.NVarChar, 20, roleAlias);
                    }

                    if (!string.IsNullOrEmpty(serviceAlias))
                    {
                        DataObjectUtility.AddParameter(SQLCMD, "@mServiceAlias", SqlDbType.NVarChar, 20, serviceAlias);
                    }

                    DataObjectUtility.AddParameter(SQLCMD, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(SQLCMD, "@andCondition", SqlDbType.Bit, 0, andCondition);

                    // This overload expects CDomain first and CUser as result set 2. Groups, when
                    // requested, follow as 3 and 4.
                    adap.TableMappings.Add("ResultSet", "CDomain");
                    adap.TableMappings.Add("ResultSet1", "COrgUnit");
                    adap.TableMappings.Add("ResultSet2", "CUser");

                    if (includeGroups)
                    {
                        adap.TableMappings.Add("ResultSet3", "CGroup");
                        adap.TableMappings.Add("ResultSet4", "RGroup_hasUser");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets list of users.
        /// </summary>
        /// <param name="signatureLike">Filter expression on Signature.</param>
        /// <param name="nameLike">Filter expression on LastName, FirstName.</param>
        /// <param name="descriptionLike">Filter expression on Description.</param>
        /// <param name="emailLike">Filter expression on Email.</param>
        /// <param name="externalSourceLike">Filter expression on ExternalSource.</param>
        /// <param name="externalIdLike">Filter expression on ExternalId.</param>
        /// <param name="includeGroups">Whether to include groups the user belongs to.</param>
        /// <param name="andCondition">Defines the and or or condition</param> 
        /// <returns>Result row should only be Users and possibly groups the users belongs to.</returns>
        public DSSecurity GetUsers(string signatureLike, string nameLike, string descriptionLike,
                                         string emailLike, string externalSourceLike, string externalIdLike,
                                         bool includeGroups, bool andCondition)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;
                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetUsers";
                     
                    adap.SelectCommand = SQLCMD;

                    // The single name filter is passed as both last name and first name, so one
                    // text is matched against both fields.
                    AddUserQueryParams(SQLCMD, signatureLike, nameLike, nameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike);

                    DataObjectUtility.AddParameter(SQLCMD, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(SQLCMD, "@andCondition", SqlDbType.Bit, 0, andCondition);
                    // This procedure's output starts with CDomain, as in the other GetUsers
                    // overload, so the suffixes are the same as there.
                    adap.TableMappings.Add("ResultSet", "CDomain");
                    adap.TableMappings.Add("ResultSet1", "COrgUnit");
                    adap.TableMappings.Add("ResultSet2", "CUser");

                    if (includeGroups)
                    {
                        adap.TableMappings.Add("ResultSet3", "CGroup");
                        adap.TableMappings.Add("ResultSet4", "RGroup_hasUser");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets list of users within a organization unit and role.
        /// </summary>
        /// <param name="OUAliasLike">Filter expression on OU alias.</param>
        /// <param name="OUStationLike">Filter expression on OU alias. Station means that it returns all users of all org units below the </param>
        /// <param name="roleAliasLike">Filter expression on role alias.</param>
        /// <param name="signatureLike">Filter expression on Signature.</param>
        /// <param name="lastNameLike">Filter expression on LastName.</param>
        /// <param name="firstNameLike">Filter expression on FirstName.</param>
        /// <param name="descriptionLike">Filter expression on Description.</param>
        /// <param name="emailLike">Filter expression on Email.</param>
        /// <param name="externalSourceLike">Filter expression on ExternalSource.</param>
        /// <param name="externalIdLike">Filter expression on ExternalId.</param>
        /// <param name="includeGroups">Whether to include groups the user belongs to.</param>
        /// <param name="includeGroupsAndRoles">Whether to include groups and related roles the use belongs to.</param>
        /// <param name="andCondition">Defines the and or or condition</param>
        /// <returns>Result row should only be Users and possibly groups the users belongs to.</returns>
        public DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, 
                                              string signatureLike, string lastNameLike, string firstNameLike,
                                              string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike,
                                              bool includeGroups, bool includeGroupsAndRoles, bool andCondition)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;

                    // Roles are reached through groups, so asking for groups and roles also turns
                    // on groups. This keeps result sets 3 and 4 mapped before CRole and
                    // RRole_forGroup at 5 and 6.
                    if (includeGroupsAndRoles)
                        includeGroups = true;

                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetUsersOfOUAndRole";

                    adap.SelectCommand = SQLCMD;
                    
                    // Adds the OU, OU station and role alias filters along with the user text
                    // filters. @andCondition decides in the procedure how they are combined.
                    AddUserOfOUAndRoleQueryParams(SQLCMD, OUAliasLike, OUStationLike, roleAliasLike, signatureLike,
                                                lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike);

                    DataObjectUtility.AddParameter(SQLCMD, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(SQLCMD, "@includeGroupsAndRoles", SqlDbType.Bit, 0, includeGroupsAndRoles);
                    DataObjectUtility.AddParameter(SQLCMD, "@andCondition", SqlDbType.Bit, 0, andCondition);
                    adap.TableMappings.Add("ResultSet", "CDomain");
                    adap.TableMappings.Add("ResultSet1", "COrgUnit");
                    adap.TableMappings.Add("ResultSet2", "CUser");

                    if (includeGroups)
                    {
                        adap.TableMappings.Add("ResultSet3", "CGroup");
                        adap.TableMappings.Add("ResultSet4", "RGroup_hasUser");
                    }

                    if (includeGroupsAndRoles)
                    {
                        adap.TableMappings.Add("ResultSet5", "CRole");
                        adap.TableMappings.Add("ResultSet6", "RRole_forGroup");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }

        /// <summary>
        /// Gets list of users within a group.
        /// </summary>
        /// <param name="groupId">Identifies the Group object.</param>
        /// <param name="alias">The alias to identify the group. (unique among Group objects).</param>
        /// <param name="domainAlias">The alias of the domain. Used in conjunction with the GroupAlias.</param>
        /// <param name="includeRelatedConcepts">Whether to include rows for Groups (if they exist).</param>
        public DSSecurity GetUsersForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts)
        {
            DSSecurity securityDS = new DSSecurity();
            using (SqlCommand SQLCMD = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    SQLCMD.Connection = OpenSQLConnection();
                    SQLCMD.Transaction = SQLTX;
                    SqlDataAdapter adap = new SqlDataAdapter();

                    SQLCMD.CommandText = "Security_SPBMR_GetUsersForGroup";

                    // The group id and the alias are sent independently, and the domain alias is
                    // sent only together with the group alias.
                    if (groupId != Guid.Empty)
                        DataObjectUtility.AddParameter(SQLCMD, "@C_OID", SqlDbType.UniqueIdentifier, 0, groupId);
                    
                    if (alias != null)
                    {
                        DataObjectUtility.AddParameter(SQLCMD, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        DataObjectUtility.AddParameter(SQLCMD, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    
                    DataObjectUtility.AddParameter(SQLCMD, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    adap.SelectCommand = SQLCMD;
                    
                    adap.TableMappings.Add("ResultSet", "CDomain");
                    adap.TableMappings.Add("ResultSet1", "COrgUnit");
                    adap.TableMappings.Add("ResultSet2", "CUser");

                    // CGroup and RGroup_hasUser are mapped as result sets 3 and 4 only when
                    // related concepts are requested.
                    if (includeRelatedConcepts)
                    {
                        adap.TableMappings.Add("ResultSet3", "CGroup");
                        adap.TableMappings.Add("ResultSet4", "RGroup_hasUser");
                    }

                    adap.MissingSchemaAction = MissingSchemaAction.Error;
                    securityDS.EnforceConstraints = false;
                    adap.Fill(securityDS, "ResultSet");
                    securityDS.EnforceConstraints = true;
                }
                catch (Exception e)
                {
                    // Reformat the errors into a readable message
                    string errMsg = e.Message;
                    DataRow[] drRowWithErrors = DSFUtility.GetRowsWithErrors(securityDS);

                    if (drRowWithErrors.Length >= 0)
                    {
                        foreach (DataRow dr in drRowWithErrors)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                // Add row to error message
                                errMsg = errMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, errMsg, PrincipalName, traceSwitch, false);
                    throw new Exception(errMsg);
                }
                finally
                {
                    CloseConnection();
                }
                return securityDS;
            }
        }
    }
}
