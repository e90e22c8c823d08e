/*
 * Runs SQL Server stored procedures. The Get methods load domains, schemes, filters and data items
 * into a new typed DSSecurity dataset, and the other methods add, remove or inherit links between
 * data domains, categories, roles and organisational units. Every method follows the same
 * sequence: build a stored-procedure command, open the connection, attach the shared SQLTX
 * transaction, add only the identifiers that were supplied, execute, and close the connection in a
 * finally block. Read methods fill with constraints off, then validate, and on failure log and
 * rethrow. Write methods pass PrincipalName as the acting user and let exceptions reach the caller
 * unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;




namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    /// <summary>
    /// Utility class to handle security.
    /// </summary>
    /// <stereotype>database (MSSQL) implementation</stereotype>                
    public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
	{
        /// <summary>
        /// Returns a dataset whose CDomain table holds the domain matched by id, or by alias when
        /// the id is Guid.Empty. The id wins when both are given. When neither is given, the
        /// database is not called and an empty dataset comes back.
        /// </summary>
        public DSSecurity GetDomain(Guid domainId, string domainAlias)
        {
            // The early return needs both conditions: an empty Guid together with a null or empty
            // alias. An empty alias with a real id still goes to the database.
            if (domainId == Guid.Empty && String.IsNullOrEmpty(domainAlias))
            {
                return new DSSecurity();//no parameters => return empty dataset
            }
            else
            {
                // Created before the try so the catch block can inspect the rows that Fill already
                // loaded.
                DSSecurity ds = new DSSecurity();
                // The command starts with no text or connection, and both are set below. The
                // finally block closes the connection first, and then the using block disposes the
                // command.
                using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                {
                    try
                    {
                        // Opened inside the try so that finally closes it even when a later setup
                        // step throws.
                        command.Connection = OpenSQLConnection();
                        // SqlClient rejects a command on a connection that has a pending local
                        // transaction unless the command's Transaction is set to it. Enlisting
                        // also lets this read see changes made earlier in the same transaction.
                        command.Transaction = SQLTX;
                        SqlDataAdapter dataAdapter = new SqlDataAdapter();
                        command.CommandText = "Security_SPBMR_GetDomain";
                        dataAdapter.SelectCommand = command;
                        // The id takes precedence, and the alias is ignored when the id is set.
                        // Reaching the alias branch with an empty id means the alias is non-empty,
                        // because the guard above returned early otherwise.
                        if (domainId != Guid.Empty)
                        {
                            DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, domainId);
                        }
                        else if (domainAlias != null)
                        {
                            // NVarChar with size 20, the same width used for every single alias
                            // parameter in this class.
                            DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, domainAlias);
                        }
                        // Fill names the first result set after the source table passed to it,
                        // here ResultSet, and this mapping sends those rows into the CDomain table
                        // of the typed dataset.
                        dataAdapter.TableMappings.Add("ResultSet","CDomain");
                        // With Error, any table or column that the typed schema does not define
                        // makes Fill throw, instead of extending the dataset with it.
                        dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;
                        // Constraints are off during the load so rows can arrive in any order
                        // without foreign key or uniqueness checks firing row by row. Switching
                        // them back on validates the whole dataset at once, throws if a rule is
                        // broken, and marks the offending rows with a RowError.
                        ds.EnforceConstraints = false;
                        dataAdapter.Fill(ds, "ResultSet");
                        ds.EnforceConstraints = true;
                    }
                    catch (Exception ex)
                    {
                        // Builds the message from the exception text plus the first row error
                        // found. For example, a failed constraint check yields the exception
                        // message, then ", In table CDomain: ", then that row's error text.
                        String rowError = ex.Message;
                        // Collects candidate rows from ds, which still holds whatever was loaded
                        // before the failure. The loop below still checks each row's RowError
                        // before using it.
                        DataRow[] errorRows = DSFUtility.GetRowsWithErrors(ds);
                        if (errorRows.Length >= 0)
                        {
                            foreach (DataRow errorRow in errorRows)
                            {
                                if (errorRow.RowError.Length > 0)
                                {
                                    rowError += ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
                                    // Only the first row with a non-empty error is appended, so
                                    // the message stays short however many rows failed.
                                    break;
                                }
                            }
                        }
                        // Reflection supplies the method name, so the log source reads
                        // SecurityMSSQLDF.GetDomain. PrincipalName ties the entry to the acting
                        // user.
                        BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                       rowError, PrincipalName, traceSwitch, false);
                        // The rethrown exception is a plain Exception carrying only the combined
                        // message. The original exception type and stack trace are not attached.
                        throw new Exception(rowError);
                    }
                    finally
                    {
                        //Close connection
                        CloseConnection();
                    }
                }
                // Returned only after constraints were re-enabled successfully. Any failure throws
                // instead, so callers never receive a dataset that skipped validation.
                return ds;
            }
        }

        /// <summary>
        /// Loads a scheme with its data domains, filters, categories, domains, org units and
        /// groups, plus roles and data items when the flags ask for them. The flags are sent to the
        /// procedure and also decide how many result sets get mapped, so the procedure's output
        /// must match them.
        /// </summary>
        public DSSecurity GetScheme(Guid schemeId, bool includeRoles, bool includeItems)
        {
            DSSecurity ds = new DSSecurity();
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    // Holds the suffix of the next result set name. Fill names result sets
                    // ResultSet, ResultSet1, ResultSet2 and so on.
                    int i = 0;
                    SqlDataAdapter dataAdapter = new SqlDataAdapter();
                    command.CommandText = "Security_SPBMR_GetScheme";
                    dataAdapter.SelectCommand = command;
                    // With an empty id, no @C_OID is sent at all. Unlike GetDomain, there is no
                    // early return for missing input.
                    if (schemeId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, schemeId);
                    }
                    // Both flags are always sent, whatever their value.
                    DataObjectUtility.AddParameter(command, "@includeRoles", SqlDbType.Bit, 0, includeRoles);
                    DataObjectUtility.AddParameter(command, "@includeItems", SqlDbType.Bit, 0, includeItems);

                    // Seven result sets are always mapped, ResultSet through ResultSet6, so i is 6
                    // once CDataAccessScheme is mapped.
                    dataAdapter.TableMappings.Add("ResultSet", "CDataDomain");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CDataAccessFilter");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "COrgUnitCategory");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CDomain");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "COrgUnit");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CGroup");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CDataAccessScheme");
                    // The optional pairs continue the numbering after 6. With roles only,
                    // ResultSet7 is CRole and ResultSet8 is RRole_accessScheme. With items only, 7
                    // and 8 go to CDataItem and RDataAccessScheme_items. With both, roles take 7
                    // and 8 and items take 9 and 10, so roles must come back before items.
                    if (includeRoles)
                    {
                        i++;
                        dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CRole");
                        i++;
                        dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "RRole_accessScheme");
                    }
                    if (includeItems)
                    {
                        i++;
                        dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CDataItem");
                        i++;
                        dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "RDataAccessScheme_items");
                    }
                    // A result set with no mapping would become a table named like ResultSet7,
                    // which the typed schema lacks. A mismatch between the flags and the
                    // procedure's output therefore fails here rather than loading stray tables.
                    dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;
                    // Relation tables such as RRole_accessScheme may load before or after the rows
                    // they reference, so the checks wait until every result set is in.
                    ds.EnforceConstraints = false;
                    dataAdapter.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    // Same error assembly as GetDomain: the exception message plus the first row
                    // error found in the partly filled dataset.
                    String rowError = ex.Message;
                    DataRow[] errorRows = DSFUtility.GetRowsWithErrors(ds);
                    if (errorRows.Length >= 0)
                    {
                        foreach (DataRow errorRow in errorRows)
                        {
                            if (errorRow.RowError.Length > 0)
                            {
                                rowError += ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                   rowError, PrincipalName, traceSwitch, false);
                    throw new Exception(rowError);
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
            // Holds 7 mapped tables, 9 with one flag set, or 11 with both.
            return ds;
        }

        /// <summary>
        /// Loads one filter by id or alias into CDataAccessFilter, together with CDataDomain rows
        /// from the first result set. There is no early return, so with an empty id and a null
        /// alias no identifier is sent.
        /// </summary>
        public DSSecurity GetFilter(Guid filterId, string filterAlias)
        {
            DSSecurity ds = new DSSecurity();
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    int i = 0;
                    SqlDataAdapter dataAdapter = new SqlDataAdapter();
                    command.CommandText = "Security_SPBMR_GetFilter";
                    dataAdapter.SelectCommand = command;
                    // The id takes precedence. The alias is sent only when the id is Guid.Empty,
                    // and an empty but non-null alias is sent as it is.
                    if (filterId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, filterId);
                    }
                    else if (filterAlias != null)
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, filterAlias);
                    }
                    // There are two result sets: ResultSet goes to CDataDomain and ResultSet1 to
                    // CDataAccessFilter, so the procedure must return the domains before the
                    // filter.
                    dataAdapter.TableMappings.Add("ResultSet", "CDataDomain");
                    i++;
                    dataAdapter.TableMappings.Add("ResultSet" + i.ToString(), "CDataAccessFilter");
                    dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    dataAdapter.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    // Same handling as the other readers: the message gets the first row error, is
                    // logged and thrown, and finally closes the connection.
                    String rowError = ex.Message;
                    DataRow[] errorRows = DSFUtility.GetRowsWithErrors(ds);
                    if (errorRows.Length >= 0)
                    {
                        foreach (DataRow errorRow in errorRows)
                        {
                            if (errorRow.RowError.Length > 0)
                            {
                                rowError += ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                   rowError, PrincipalName, traceSwitch, false);
                    throw new Exception(rowError);
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
            return ds;
        }

        /// <summary>
        /// Loads data items into CDataItem from a single result set. An empty id sends no
        /// parameter, which leaves row selection to the procedure.
        /// </summary>
        public DSSecurity GetDataItem(Guid itemId)
        {
            DSSecurity ds = new DSSecurity();
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    SqlDataAdapter dataAdapter = new SqlDataAdapter();
                    command.CommandText = "Security_SPBMR_GetDataItem";
                    dataAdapter.SelectCommand = command;
                    if (itemId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, itemId);
                    }
                    
                    // Only one result set is mapped, so any extra result set from the procedure
                    // fails under MissingSchemaAction.Error.
                    dataAdapter.TableMappings.Add("ResultSet", "CDataItem");
                    dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    dataAdapter.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    String rowError = ex.Message;
                    DataRow[] errorRows = DSFUtility.GetRowsWithErrors(ds);
                    if (errorRows.Length >= 0)
                    {
                        foreach (DataRow errorRow in errorRows)
                        {
                            if (errorRow.RowError.Length > 0)
                            {
                                rowError += ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name,
                                   rowError, PrincipalName, traceSwitch, false);
                    throw new Exception(rowError);
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
            return ds;
        }

        public int InheritDataDomainForCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias)
        {
            // PrincipalName is read once and sent as @C_UID, NVarChar(100).
            String UID = PrincipalName;
            int count;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                // There is no catch here: a SqlException reaches the caller unchanged, and finally
                // still closes the connection.
                try
                {
                    command.Connection = OpenSQLConnection();
                    //Timeout is set to 20 minutes, because the default of 30 seconds is too low.
                    int defaultCommandTimeout = command.CommandTimeout;
                    command.CommandTimeout = 1200;
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_InheritDataDomainFromCategoryToAllOUs";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    // Unlike the Get methods, id and alias are independent here, and both are sent
                    // when both are set. Guid.Empty ids and null or empty aliases are left out.
                    if (domainId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if (domainAlias != null && !domainAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    // Added with value 0 and then switched to Output. The value the procedure
                    // assigns is readable only after ExecuteNonQuery returns.
                    SqlParameter countParm = DataObjectUtility.AddParameter(command, "@count", SqlDbType.Int, 0, 0);
                    countParm.Direction = ParameterDirection.Output; 
                    command.ExecuteNonQuery();
                    // If the procedure never assigns @count or assigns NULL, the value is DBNull
                    // and maps to 0. Otherwise the boxed value is an int, because the parameter is
                    // SqlDbType.Int, so the unboxing cast succeeds.
                    if (countParm.Value is DBNull)
                    {
                        count = 0;
                    }
                    else
                    {
                        count = (int)countParm.Value;
                    }
                    // Puts back the timeout read before the override. This line is reached only
                    // when execution succeeds, and the command is disposed at the end of the using
                    // block either way.
                    command.CommandTimeout = defaultCommandTimeout;
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
            // count is always assigned here, because every path that skips the assignment throws
            // before reaching the return.
            return count;
        }
        /// <summary>
        /// Remove relation from Category to a Datadomain (allows)
        /// </summary>
        /// <param name="domainId">Id of datadomain</param>
        /// <param name="domainAlias">Alias of datadomain</param>
        /// <param name="categoryId">Id of categroy</param>
        /// <param name="categoryAlias">Alias of category</param>
        public void RemoveDataDomainFromCategory(Guid domainId, String domainAlias, Guid categoryId, String categoryAlias)
        {
            // Sent as @C_UID so the procedure receives the acting user's name.
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    //Timeout is set to 40 minutes, because the default of 30 seconds is too low.
                    int defaultCommandTimeout = command.CommandTimeout;
                    // 2400 seconds, twice the 1200 used by InheritDataDomainForCategory.
                    command.CommandTimeout = 2400;
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveDataDomainFromCategory";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    // The identifier rules are the same as in InheritDataDomainForCategory.
                    // Nothing is returned, so the caller gets no count of removed relations.
                    if (domainId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if (domainAlias != null && !domainAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    // The affected-row count from ExecuteNonQuery is discarded.
                    command.ExecuteNonQuery();
                    command.CommandTimeout = defaultCommandTimeout;
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        public int RemoveInheritedDataDomainForCategory(Guid domainId, String domainAlias, Guid categoryId, String categoryAlias)
        {
            int count;
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveInheritedDataDomainFromCategoryFromAllOUs";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    // Always 1 here, and this method offers no way to send 0.
                    DataObjectUtility.AddParameter(command, "@removeDomainRelations", SqlDbType.Bit, 0, 1);
                    if (domainId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if (domainAlias != null && !domainAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    SqlParameter countParm = DataObjectUtility.AddParameter(command, "@count", SqlDbType.Int, 0, 0);
                    countParm.Direction = ParameterDirection.Output;
                    command.ExecuteNonQuery();
                    // DBNull becomes 0, the same mapping as in InheritDataDomainForCategory.
                    if (countParm.Value is DBNull)
                    {
                        count = 0;
                    }
                    else
                    {
                        count = (int)countParm.Value;
                    }
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
            return count;           
        }

        /// <summary>
        /// Sends a domain by id and/or alias, plus role ids and role aliases as comma-separated
        /// text. Both lists may be given together.
        /// </summary>
        public void RemoveRolesFromDataDomain(Guid domainId, String domainAlias, Guid[] roleIds, String[] roleAliases)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveRolesFromDomain";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (domainId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if (domainAlias != null && !domainAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
                    }

                    // A null or empty array sends no parameter. The ids are joined with commas in
                    // array order with no spaces. Each Guid.ToString() gives 36 characters, so 108
                    // ids take 36 + 107 × 37 = 3995 of the 4000 characters declared.
                    if (roleIds != null && roleIds.Length > 0)
                    {
                        string roleIdString = roleIds[0].ToString();
                        String separator = ",";
                        // Starts at 1 because element 0 seeded the string, which keeps a comma off
                        // the front.
                        for (int i = 1; i < roleIds.Length; i++)
                        {
                            roleIdString = roleIdString + separator + roleIds[i].ToString();
                        }
                        DataObjectUtility.AddParameter(command, "@C_OID_Roles", SqlDbType.NVarChar, 4000, roleIdString);
                    }
                    // Aliases are joined the same way without trimming; ["A","B","C"] becomes
                    // "A,B,C".
                    if (roleAliases != null && roleAliases.Length > 0)
                    {
                        string roleAliasString = roleAliases[0];
                        String separator = ",";
                        for (int i = 1; i < roleAliases.Length; i++)
                        {
                            roleAliasString = roleAliasString + separator + roleAliases[i];
                        }
                        DataObjectUtility.AddParameter(command, "@mAlias_Roles", SqlDbType.NVarChar, 4000, roleAliasString);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        public void AddRolesToCategory(Guid categoryId, String categoryAlias, Guid[] roleIds, String[] roleAliases)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_AddRolesToCategory";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    // A null or empty alias array sends no @mAlias_Roles, and the id array below
                    // follows the same rule.
                    if (roleAliases != null && roleAliases.Length > 0)
                    {
                        string roleAliasString = roleAliases[0];
                        String separator = ",";
                        for (int i = 1; i < roleAliases.Length; i++)
                        {
                            roleAliasString = roleAliasString + separator + roleAliases[i];
                        }
                        DataObjectUtility.AddParameter(command, "@mAlias_Roles", SqlDbType.NVarChar, 4000, roleAliasString);
                    }
                    if (roleIds != null && roleIds.Length > 0)
                    {
                        string roleIdString = roleIds[0].ToString();
                        String separator = ",";
                        for (int i = 1; i < roleIds.Length; i++)
                        {
                            roleIdString = roleIdString + separator + roleIds[i].ToString();
                        }
                        DataObjectUtility.AddParameter(command, "@C_OID_Roles", SqlDbType.NVarChar, 4000, roleIdString);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Mirror of AddRolesToCategory, with the same parameter names and joining; only the
        /// procedure differs.
        /// </summary>
        public void RemoveRolesFromCategory(Guid categoryId, String categoryAlias, Guid[] roleIds, String[] roleAliases)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveRolesFromCategory";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    if (roleAliases != null && roleAliases.Length > 0)
                    {
                        string roleAliasString = roleAliases[0];
                        String separator = ",";
                        for (int i = 1; i < roleAliases.Length; i++)
                        {
                            roleAliasString = roleAliasString + separator + roleAliases[i];
                        }
                        DataObjectUtility.AddParameter(command, "@mAlias_Roles", SqlDbType.NVarChar, 4000, roleAliasString);
                    }
                    if (roleIds != null && roleIds.Length > 0)
                    {
                        string roleIdString = roleIds[0].ToString();
                        String separator = ",";
                        for (int i = 1; i < roleIds.Length; i++)
                        {
                            roleIdString = roleIdString + separator + roleIds[i].ToString();
                        }
                        DataObjectUtility.AddParameter(command, "@C_OID_Roles", SqlDbType.NVarChar, 4000, roleIdString);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Adds an organisational unit to several roles. The unit is named by id, or by alias
        /// together with domainAlias, which travels only alongside the alias.
        /// </summary>
        public void AddOrgUnitToRoles(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid[] roleIds, String[] roleAliases)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_AddOrgUnitToRoles";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (orgUnitId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, orgUnitId);
                    }
                    // domainAlias goes out only when orgUnitAlias is non-empty, and it is sent as
                    // given, without its own null or empty check. With only an id, domainAlias is
                    // not sent.
                    if (orgUnitAlias != null && !orgUnitAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, orgUnitAlias);
                        DataObjectUtility.AddParameter(command, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    if (roleAliases != null && roleAliases.Length > 0)
                    {
                        string roleAliasString = roleAliases[0];
                        String separator = ",";
                        for (int i = 1; i < roleAliases.Length; i++)
                        {
                            roleAliasString = roleAliasString + separator + roleAliases[i];
                        }
                        DataObjectUtility.AddParameter(command, "@mAlias_Roles", SqlDbType.NVarChar, 4000, roleAliasString);
                    }
                    // Built as in RemoveRolesFromDataDomain: Guid text joined with commas in array
                    // order.
                    if (roleIds != null && roleIds.Length > 0)
                    {
                        string roleIdString = roleIds[0].ToString();
                        String separator = ",";
                        for (int i = 1; i < roleIds.Length; i++)
                        {
                            roleIdString = roleIdString + separator + roleIds[i].ToString();
                        }
                        DataObjectUtility.AddParameter(command, "@C_OID_Roles", SqlDbType.NVarChar, 4000, roleIdString);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }         
        }

        /// <summary>
        /// Reverses AddOrgUnitToRoles with identical parameters and no returned count.
        /// </summary>
        public void RemoveOrgUnitFromRoles(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid[] roleIds, String[] roleAliases)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveOrgUnitFromRoles";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (orgUnitId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID", SqlDbType.UniqueIdentifier, 0, orgUnitId);
                    }
                    // As in AddOrgUnitToRoles, domainAlias is sent only together with a non-empty
                    // unit alias.
                    if (orgUnitAlias != null && !orgUnitAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias", SqlDbType.NVarChar, 20, orgUnitAlias);
                        DataObjectUtility.AddParameter(command, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    if (roleAliases != null && roleAliases.Length > 0)
                    {
                        string roleAliasString = roleAliases[0];
                        String separator = ",";
                        for (int i = 1; i < roleAliases.Length; i++)
                        {
                            roleAliasString = roleAliasString + separator + roleAliases[i];
                        }
                        DataObjectUtility.AddParameter(command, "@mAlias_Roles", SqlDbType.NVarChar, 4000, roleAliasString);
                    }
                    if (roleIds != null && roleIds.Length > 0)
                    {
                        string roleIdString = roleIds[0].ToString();
                        String separator = ",";
                        for (int i = 1; i < roleIds.Length; i++)
                        {
                            roleIdString = roleIdString + separator + roleIds[i].ToString();
                        }
                        DataObjectUtility.AddParameter(command, "@C_OID_Roles", SqlDbType.NVarChar, 4000, roleIdString);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }          
        }

        public void AddOrgUnitToCategory(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid categoryId, String categoryAlias)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_AddOrgUnitToCategory";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    
                    if (orgUnitId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_OU", SqlDbType.UniqueIdentifier, 0, orgUnitId);
                    }
                    // @mDomainAlias accompanies the unit alias, not the category.
                    if (orgUnitAlias != null && !orgUnitAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_OU", SqlDbType.NVarChar, 20, orgUnitAlias);
                        DataObjectUtility.AddParameter(command, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }

                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Reverses AddOrgUnitToCategory with the same parameter names. Category parameters are
        /// added first here, which changes nothing, because parameters are matched by name.
        /// </summary>
        public void RemoveOrgUnitFromCategory(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid categoryId, String categoryAlias)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_RemoveOrgUnitFromCategory";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    if (orgUnitId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_OU", SqlDbType.UniqueIdentifier, 0, orgUnitId);
                    }
                    if (orgUnitAlias != null && !orgUnitAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_OU", SqlDbType.NVarChar, 20, orgUnitAlias);
                        DataObjectUtility.AddParameter(command, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);      
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }

        public void InheritDataDomainFromCategoryToOU(Guid domainId, String dataDomainAlias, Guid categoryId, String categoryAlias, Guid orgUnitId, String orgUnitAlias, String domainAlias)
        {
            String UID = PrincipalName;
            using (SqlCommand command = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    command.Connection = OpenSQLConnection();
                    command.Transaction = SQLTX;
                    command.CommandText = "Security_SPBMR_InheritDataDomainFromCategoryToOU";
                    DataObjectUtility.AddParameter(command, "@C_UID", SqlDbType.NVarChar, 100, UID);
                    if (domainId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    // Uses dataDomainAlias, not domainAlias, which is reserved for the unit below.
                    if (dataDomainAlias != null && !dataDomainAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Domain", SqlDbType.NVarChar, 20, dataDomainAlias);
                    }
                    if (categoryId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_Category", SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if (categoryAlias != null && !categoryAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    }
                    if (orgUnitId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(command, "@C_OID_OrgUnit", SqlDbType.UniqueIdentifier, 0, orgUnitId);
                    }
                    // domainAlias is sent only when orgUnitAlias is non-empty, as in the other
                    // organisational unit methods.
                    if (orgUnitAlias != null && !orgUnitAlias.Equals(String.Empty))
                    {
                        DataObjectUtility.AddParameter(command, "@mAlias_OrgUnit", SqlDbType.NVarChar, 20, orgUnitAlias);
                        DataObjectUtility.AddParameter(command, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    command.ExecuteNonQuery();
                }
                finally
                {
                    //Close connection
                    CloseConnection();
                }
            }
        }   

	}
}
