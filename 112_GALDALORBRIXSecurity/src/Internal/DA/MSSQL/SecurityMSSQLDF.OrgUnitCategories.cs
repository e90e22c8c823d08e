/*
 * Runs the security stored procedures that turn aliases into ids and load org-unit categories,
 * roles and org units into a DSSecurity dataset. Each public method builds one stored-procedure
 * command, attaches it to the connection from OpenSQLConnection and the transaction in SQLTX,
 * executes it, and calls CloseConnection in a finally block. The alias lookups read a single Guid
 * output parameter. The dataset loaders map the numbered result sets that SqlDataAdapter.Fill
 * produces onto DSSecurity tables, fill with constraints switched off, then switch them back on to
 * validate. On failure they log a message, including the first row error found, and throw a plain
 * Exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
    {
        #region Get Alias methods

        public Guid GetGroupId(string alias, string domainAlias)
        {
            Guid retVal;

            // The using disposes the command when the method ends. The try/finally inside it makes
            // sure CloseConnection runs even when ExecuteNonQuery or the cast below throws.
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    // When the connection has a pending local transaction, SqlCommand refuses to
                    // execute unless its Transaction is set to that transaction, so the command
                    // always takes the one held in SQLTX.
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetGroupId";

                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    DataObjectUtility.AddParameter(cmdSQL, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    // Added with a null value and size 0 as a placeholder. It only becomes an
                    // output slot on the next line, and the procedure writes the found id into it.
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    // A DBNull output means the procedure found no match, and that case becomes
                    // Guid.Empty rather than an exception. Callers have to test for Guid.Empty. If
                    // the procedure set anything other than a Guid or DBNull, the cast in the else
                    // branch would throw InvalidCastException.
                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }

            return retVal;
        }

        public Guid GetFilterId(string alias)
        {
            Guid retVal;

            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetFilterId";

                    // The alias is the only input. The filter id comes back through @C_OID, not
                    // through a result set, which is why ExecuteNonQuery is enough.
                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }

            return retVal;
        }

        public Guid GetDataDomainId(string alias)
        {
            Guid retVal;

            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetDataDomainId";

                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }

            return retVal;
        }

        /// <summary>
        /// Resolves a domain alias to its id. This is the same lookup shape as GetDataDomainId, but
        /// it calls a different procedure.
        /// </summary>
        public Guid GetDomainId(string alias)
        {
            Guid retVal;

            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetDomainId";

                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }
            return retVal;
        }

        public Guid GetRoleId(string alias)
        {
            Guid retVal;

            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetRoleId";

                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }

            return retVal;
        }

        public Guid GetServiceId(string alias)
        {
            Guid retVal;

            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;
                    cmdSQL.CommandText = "Security_SPBMR_GetServiceId";

                    DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter paramOID = DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
                    paramOID.Direction = ParameterDirection.Output;

                    cmdSQL.ExecuteNonQuery();

                    if (paramOID.Value is DBNull)
                        retVal = Guid.Empty;
                    else
                        retVal = (Guid)paramOID.Value;
                }
                finally
                {
                    CloseConnection();
                }

            return retVal;
        }
        #endregion

        #region OrgUnitCategory methods

        /// <summary>
        /// Loads the org-unit categories linked to one role, identified by id or else by alias.
        /// With includeRelatedConcepts it also loads the role rows and the role-in-category link
        /// rows, so the returned DSSecurity can be navigated through its relations.
        /// </summary>
        public DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    // Counts the extra result sets, because Fill names them ResultSet, ResultSet1,
                    // ResultSet2 and so on in the order the procedure returns them.
                    int i = 0;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    // The id wins when it is not Guid.Empty, and the alias is only sent otherwise.
                    // If the id is empty and the alias is null, neither parameter is added and the
                    // procedure receives only @includeRelated.
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnitCategoriesForRole";

                    // parameters
                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    // This flag makes the procedure decide how many result sets to return, and the
                    // TableMappings below must match that count and order exactly.
                    DataObjectUtility.AddParameter(cmdSQL, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    // make mapping 
                    daOC.SelectCommand = cmdSQL;
                    // Fill names the first result set after the srcTable argument, "ResultSet".
                    // This mapping routes it into the COrgUnitCategory table.
                    daOC.TableMappings.Add("ResultSet", "COrgUnitCategory");

                    if (includeRelatedConcepts)
                    {
                        // Worked example with includeRelatedConcepts true: i becomes 1, so
                        // ResultSet1 maps to CRole; on the next line i becomes 2, so ResultSet2
                        // maps to RRole_inCategory.
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "CRole");
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "RRole_inCategory");
                    }

                    // With Error, a result set or column that does not match a table and column
                    // already present in the DSSecurity schema makes Fill throw instead of
                    // silently extending the schema. A procedure that returns an unexpected shape
                    // therefore fails loudly.
                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    // Constraints are off while filling, because child rows such as the link table
                    // may arrive before or without their parent rows. Checking each row as it is
                    // added would reject them.
                    dsReturn.EnforceConstraints = false;
                    daOC.Fill(dsReturn, "ResultSet");
                    // Turning constraints back on checks every loaded row at once. A violation
                    // throws ConstraintException and marks the offending rows with a RowError,
                    // which the catch block then reports.
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    // Starts the error text from the caught exception. When the failure came from
                    // the constraint check, detail about the first bad row is appended below.
                    string msg = ex.Message;
                    // Rows that were flagged during the failed constraint check are gathered here,
                    // so the thrown message can name the table and the problem.
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                // Because of the break, at most one row error is appended, taken
                                // from the first row whose RowError is not empty. Example: "Failed
                                // to enable constraints..., In table CRole: <row error>".
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    // The error is logged under the method's own name, found through reflection,
                    // together with the current PrincipalName before it is rethrown.
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    // Callers receive a plain Exception that carries only the composed message.
                    // The original exception type and stack are not attached.
                    throw new Exception(msg);
                }
                finally
                {
                    // Runs on success and on failure alike, so the connection handling stays
                    // paired with OpenSQLConnection above.
                    CloseConnection();
                }

            // On success the dataset is returned with constraints enforced. If the procedure
            // returns no rows, the tables are simply empty.
            return dsReturn;
        }

        /// <summary>
        /// Loads the categories assigned to one org unit. The org unit is identified by its id, or
        /// else by its alias plus domain alias, since an alias is given together with a domain.
        /// With includeRelatedConcepts it also loads domain rows, org-unit rows and the
        /// category-to-org-unit link rows.
        /// </summary>
        public DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, string alias, string domainAlias, bool includeRelatedConcepts)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    int i = 0;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnitCategoriesForOrgUnit";

                    // parameters
                    if (ouId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, ouId);
                    else if (alias != null)
                    {
                        // The alias is sent together with the domain alias, and domainAlias is
                        // passed as given even when it is null. Both are skipped when the id is
                        // set.
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        DataObjectUtility.AddParameter(cmdSQL, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }

                    DataObjectUtility.AddParameter(cmdSQL, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    // make mapping 
                    daOC.SelectCommand = cmdSQL;
                    daOC.TableMappings.Add("ResultSet", "COrgUnitCategory");

                    if (includeRelatedConcepts)
                    {
                        // With related concepts the mappings run ResultSet1 to CDomain, ResultSet2
                        // to COrgUnit and ResultSet3 to ROrgUnitCategory_assignedToOU. The
                        // procedure must return the result sets in that order.
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "CDomain");
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "COrgUnit");
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "ROrgUnitCategory_assignedToOU");
                    }

                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    daOC.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }

            return dsReturn;
        }

        /// <summary>
        /// Searches categories by alias, name and description patterns. Only the patterns that are
        /// not null are sent, and the result is a single COrgUnitCategory table.
        /// </summary>
        public DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnitCategories";
                    daOC.SelectCommand = cmdSQL;

                    // Omitting a parameter leaves it to the procedure's default. A null filter
                    // therefore means no filtering on that field, while an empty string is still
                    // sent as a value.
                    if (aliasLike != null) DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, aliasLike);
                    if (nameLike != null) DataObjectUtility.AddParameter(cmdSQL, "@mName", SqlDbType.NVarChar, 128, nameLike);
                    if (descriptionLike != null) DataObjectUtility.AddParameter(cmdSQL, "@mDescription", SqlDbType.NVarChar, 1024, descriptionLike);

                    // make mapping 
                    daOC.TableMappings.Add("ResultSet", "COrgUnitCategory");

                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    // There is only one result set here. Constraints are still switched off and
                    // back on so that bad rows are reported the same way as in the other loaders.
                    daOC.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            return dsReturn;
        }

        /// <summary>
        /// Loads one category by id, or by alias when the id is Guid.Empty, into the
        /// COrgUnitCategory table.
        /// </summary>
        public DSSecurity GetOrgUnitCategory(Guid catId, string alias)
        {
            // When neither key is given, the method returns an empty dataset without opening a
            // connection or calling the procedure.
            if ((catId == Guid.Empty) && (alias == null))
                return new DSSecurity();

            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnitCategory";
                    daOC.SelectCommand = cmdSQL;

                    // parameters
                    if (catId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, catId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    // make mapping 
                    daOC.TableMappings.Add("ResultSet", "COrgUnitCategory");

                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    daOC.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            return dsReturn;
        }

        /// <summary>
        /// Loads the roles linked to one category. With includeRelatedConcepts it also loads the
        /// category rows and the role-in-category link rows.
        /// </summary>
        public DSSecurity GetRolesForOrgUnitCategory(Guid catId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    int i = 0;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetRolesForOrgUnitCategory";

                    // parameters
                    if (catId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, catId);
                    // There is no else here, so unlike the other loaders both @C_OID and @mAlias
                    // are sent when both are set. When neither is set, only @includeRelated goes
                    // to the procedure.
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    DataObjectUtility.AddParameter(cmdSQL, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    // make mapping 
                    daOC.SelectCommand = cmdSQL;
                    // Here the roles come first: ResultSet maps to CRole, then ResultSet1 to
                    // COrgUnitCategory and ResultSet2 to RRole_inCategory when related concepts
                    // are requested.
                    daOC.TableMappings.Add("ResultSet", "CRole");

                    if (includeRelatedConcepts)
                    {
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "COrgUnitCategory");
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "RRole_inCategory");
                    }

                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    daOC.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            return dsReturn;
        }

        /// <summary>
        /// Collects the roles for several categories by calling GetRolesForOrgUnitCategory once per
        /// id and merging the results. Each call opens and closes its own connection use through
        /// that method.
        /// </summary>
        public DSSecurity GetRolesForOrgUnitCategories(Guid[] catIds, bool includeRelatedConcepts)
        {
            DSSecurity retDS = new DSSecurity();
            // An empty array gives an empty dataset. A null array throws NullReferenceException
            // when the loop starts.
            foreach (Guid catId in catIds)
            {
                // Passing a null alias means each lookup is keyed by id alone. An id of Guid.Empty
                // therefore sends no key parameter to the procedure.
                DSSecurity dsCat = GetRolesForOrgUnitCategory(catId, null, includeRelatedConcepts);
                // Merge copies the rows into the accumulated dataset. In tables that have a
                // primary key, a role or link returned for more than one category ends up as a
                // single row rather than a duplicate.
                retDS.Merge(dsCat);
            }
            return retDS;
        }

        /// <summary>
        /// Loads the org units assigned to one category. Domain rows and org-unit rows always come
        /// back, and with includeRelatedConcepts the category and its assignment rows come back as
        /// well.
        /// </summary>
        public DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    int i = 0;

                    SqlDataAdapter daOC = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnitsForOrgUnitCategory";

                    // parameters
                    if (catId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, catId);
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);

                    DataObjectUtility.AddParameter(cmdSQL, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

                    // make mapping
                    daOC.SelectCommand = cmdSQL;
                    // The first two result sets are fixed: domains arrive before org units, so the
                    // domain rows that org units refer to are loaded into the dataset together
                    // with them.
                    daOC.TableMappings.Add("ResultSet", "CDomain");
                    daOC.TableMappings.Add("ResultSet1", "COrgUnit");
                    // This moves i past the fixed ResultSet1, so the optional mappings start at
                    // ResultSet2. Worked example with related concepts: ResultSet2 maps to
                    // COrgUnitCategory and ResultSet3 maps to ROrgUnitCategory_assignedToOU.
                    i++;

                    if (includeRelatedConcepts)
                    {
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "COrgUnitCategory");
                        i++; daOC.TableMappings.Add("ResultSet" + i.ToString(), "ROrgUnitCategory_assignedToOU");
                    }

                    daOC.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    daOC.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            return dsReturn;
        }
        #endregion

        #region OrgUnit methods

        /// <summary>
        /// Loads one org unit by id, or by alias plus domain alias, along with its domain. The
        /// three flags ask for groups, users and domains to be added as further result sets.
        /// </summary>
        public DSSecurity GetOrgUnit(Guid ouId, string alias, string domainAlias, bool includeGroups, bool includeUsers, bool includeDomains)
        {
            // When neither the id nor the alias is given, the method returns an empty dataset
            // without touching the database.
            if ((ouId == Guid.Empty) && (alias == null))
                return new DSSecurity();

            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    SqlDataAdapter daOU = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnit";
                    daOU.SelectCommand = cmdSQL;

                    // parameters
                    if (ouId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmdSQL, "@C_OID", SqlDbType.UniqueIdentifier, 0, ouId);
                    else if (alias != null)
                    {
                        DataObjectUtility.AddParameter(cmdSQL, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        // domainAlias is only sent alongside the alias, and it is passed as given
                        // even when null.
                        DataObjectUtility.AddParameter(cmdSQL, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }

                    DataObjectUtility.AddParameter(cmdSQL, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(cmdSQL, "@includeUsers", SqlDbType.Bit, 0, includeUsers);
                    // These three bits tell the procedure which extra result sets to return. The
                    // same three values are handed to AddConditionalGroupAndUserMapping below, so
                    // the mappings line up with what comes back.
                    DataObjectUtility.AddParameter(cmdSQL, "@includeDomains", SqlDbType.Bit, 0, includeDomains);

                    // make mapping 
                    daOU.TableMappings.Add("ResultSet", "CDomain");
                    daOU.TableMappings.Add("ResultSet1", "COrgUnit");
                    // ResultSet and ResultSet1 are already mapped, so the helper is told to number
                    // its conditional mappings from 2 onwards, following the same ResultSetN
                    // naming that Fill uses.
                    AddConditionalGroupAndUserMapping(daOU.TableMappings, "ResultSet", 2, includeGroups, includeUsers, includeDomains);

                    daOU.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    daOU.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            return dsReturn;
        }
        #endregion

        #region OrgUnits methods

        /// <summary>
        /// Runs the org-unit search and returns only the ids of the matching org units. The filters
        /// are combined with AND or OR according to andCondition. There is no catch, so errors from
        /// the procedure or from the conversion at the end reach the caller unchanged.
        /// </summary>
        public Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool andCondition)
        {
            System.Collections.ArrayList retAL = new System.Collections.ArrayList();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnits";
                    // The shared helper adds the search filters. This method and GetOrgUnits both
                    // call it, so the two methods send the same filter set to the same procedure.
                    AddOrgUnitQueryParams(cmdSQL, aliasLike, nameLike, descriptionLike, stationLike,
                        regionLike, countryLike, domainLike, externalSourceLike, externalIdLike,
                        categoryAlias, roleAlias, serviceAlias, signatureLike);
                    // With @includeRows false, this call to the same procedure differs from the
                    // one in GetOrgUnits, which sends true and reads full rows through an adapter.
                    DataObjectUtility.AddParameter(cmdSQL, "@includeRows", SqlDbType.Bit, 0, false);
                    DataObjectUtility.AddParameter(cmdSQL, "@andCondition", SqlDbType.Bit, 0, andCondition);

                    // A reader is used instead of an adapter because only one value per row is
                    // needed and nothing is loaded into a DataSet.
                    SqlDataReader dr = cmdSQL.ExecuteReader();

                    int i = 0;
                    while (dr.Read())
                    {
                        // Takes the first column of each row as the org-unit id, boxed as object
                        // until the conversion at the end.
                        retAL.Add(dr[0]);
                        i++;
                    }
                    // The reader is closed before the finally calls CloseConnection. A connection
                    // cannot run another command while a reader is still open on it.
                    dr.Close();
                }
                finally
                {
                    CloseConnection();
                }
            // ToArray(typeof(Guid)) throws InvalidCastException if any first-column value is
            // DBNull or not a Guid. When no rows match, it returns an empty array.
            return (Guid[])retAL.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Runs the same org-unit search as GetOrgUnitIds but loads full rows: domains first, then
        /// org units, then groups and users if requested. Everything is loaded into one DSSecurity.
        /// </summary>
        public DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool includeGroups, bool includeUsers, bool andCondition)
        {
            DSSecurity dsReturn = new DSSecurity();
            using (SqlCommand cmdSQL = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
                try
                {
                    cmdSQL.Connection = OpenSQLConnection();
                    cmdSQL.Transaction = SQLTX;

                    SqlDataAdapter daOU = new SqlDataAdapter();
                    cmdSQL.CommandText = "Security_SPBMR_GetOrgUnits";
                    daOU.SelectCommand = cmdSQL;
                    AddOrgUnitQueryParams(cmdSQL, aliasLike, nameLike, descriptionLike, stationLike,
                        regionLike, countryLike, domainLike, externalSourceLike, externalIdLike,
                        categoryAlias, roleAlias, serviceAlias, signatureLike);
                    // Sending true here asks the procedure for the full result sets that the
                    // mappings below expect, rather than the id-only read used by GetOrgUnitIds.
                    DataObjectUtility.AddParameter(cmdSQL, "@includeRows", SqlDbType.Bit, 0, true);
                    DataObjectUtility.AddParameter(cmdSQL, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(cmdSQL, "@includeUsers", SqlDbType.Bit, 0, includeUsers);
                    DataObjectUtility.AddParameter(cmdSQL, "@andCondition", SqlDbType.Bit, 0, andCondition);

                    // make mapping 
                    daOU.TableMappings.Add("ResultSet", "CDomain");
                    daOU.TableMappings.Add("ResultSet1", "COrgUnit");
                    // Domains are passed as false, because this search has no @includeDomains
                    // parameter. Only groups and users can add result sets after ResultSet1.
                    AddConditionalGroupAndUserMapping(daOU.TableMappings, "ResultSet", 2, includeGroups, includeUsers, false);

                    daOU.MissingSchemaAction = MissingSchemaAction.Error;
                    dsReturn.EnforceConstraints = false;
                    // If the procedure returns more result sets than were mapped,
                    // MissingSchemaAction.Error makes this Fill throw. The catch then logs the
                    // message and rethrows it.
                    daOU.Fill(dsReturn, "ResultSet");
                    dsReturn.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    DataRow[] rows = DSFUtility.GetRowsWithErrors(dsReturn);
                    if (rows.Length >= 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            if (row.RowError.Length > 0)
                            {
                                msg += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name, msg, PrincipalName, traceSwitch, false);
                    throw new Exception(msg);
                }
                finally
                {
                    CloseConnection();
                }
            // The dataset holds the CDomain and COrgUnit tables, plus any group and user tables
            // that were requested.
            return dsReturn;
        }

        #endregion
    }
}
