/*
 * Reads users, groups and org units from SQL Server stored procedures into a DSSecurity data set,
 * and answers yes/no questions about users, org units, roles, services and domains through an
 * output bit. Each method builds a stored-procedure command, opens the connection with
 * OpenSQLConnection and enlists the command in SQLTX. It then adds parameters for the supplied
 * identifiers and runs the procedure. Every method except GetUserReader calls CloseConnection in a
 * finally block. The data-set readers map each returned result set by position to a typed table,
 * so the procedure's result order and the mapping list must agree. GetUserReader instead returns
 * an open reader over the same user query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Security.Cryptography;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
    {
        /// <summary>
        /// Loads the domain row and its org units for one domain alias, optionally with groups and
        /// users, into a new DSSecurity. On any failure the error is logged and rethrown as a plain
        /// Exception, and the connection is closed either way.
        /// </summary>
        public DSSecurity GetOrgUnitsForDomain(string domainAlias, bool includeGroups, bool includeUsers)
        {
            // A fresh data set per call keeps rows from earlier calls out of this result.
            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    // Assigning SQLTX lets the command run inside the facade's current
                    // transaction; ADO.NET rejects a command whose connection has a pending local
                    // transaction unless the command is enlisted in it.
                    cmd.Transaction = SQLTX;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetOrgUnits";
                    sda.SelectCommand = cmd;
                    // Passes null for all thirteen filter arguments of the shared org-unit
                    // parameter set; the domain alias and the flags below are added separately.
                    AddOrgUnitQueryParams(cmd, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    DataObjectUtility.AddParameter(cmd, "@mAlias_DOM", SqlDbType.NVarChar, 20, domainAlias);
                    DataObjectUtility.AddParameter(cmd, "@includeRows", SqlDbType.Bit, 0, true);
                    DataObjectUtility.AddParameter(cmd, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    DataObjectUtility.AddParameter(cmd, "@includeUsers", SqlDbType.Bit, 0, includeUsers);
                    DataObjectUtility.AddParameter(cmd, "@andCondition", SqlDbType.Bit, 0, 1);
                    // When Fill is given the source name "ResultSet", SqlDataAdapter names the
                    // result sets ResultSet, ResultSet1, ResultSet2 and so on in the order the
                    // procedure returns them; these mappings send the first to CDomain and the
                    // second to COrgUnit.
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    sda.TableMappings.Add("ResultSet1", "COrgUnit");
                    // Passes the same base name and the starting suffix 2, the next one after
                    // ResultSet1, so further result sets would be named ResultSet2 onwards.
                    AddConditionalGroupAndUserMapping(sda.TableMappings, "ResultSet", 2, includeGroups, includeUsers, false);
                    // With Error, Fill throws instead of inventing tables or columns, so every
                    // result set must match a table and its columns in the DSSecurity schema.
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    // Constraints are off while filling because the result sets load one table at
                    // a time and child rows may arrive before their parents; switching them back
                    // on validates all rows at once and throws if a key or relation is broken.
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    // After a failed constraint check the data set marks offending rows with
                    // RowError; the text of the first row whose error is non-empty is appended,
                    // giving a message such as "..., In table COrgUnit: <row error>".
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            // A row returned by the helper can still carry an empty RowError, so
                            // each row is checked before its text is used.
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    // The log entry is tagged with this method's name found by reflection, for
                    // example SecurityMSSQLDF.GetOrgUnitsForDomain, together with PrincipalName
                    // and traceSwitch.
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    // The exception thrown to the caller carries only the combined message text,
                    // not the original exception type.
                    throw new Exception(message);
                }
                finally
                {
                    // Runs after success or failure, so the connection opened above is released
                    // even when Fill or the constraint check throws.
                    CloseConnection();
                }
            }


            return dsSecurity;
        }

        public DSSecurity GetOrgUnitsForRole(Guid roleId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    // index holds the numeric suffix of the latest mapped result set; it becomes 1
                    // once COrgUnit is mapped.
                    int index = 0;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetOrgUnitsForRole";
                    // The id takes precedence: when both id and alias are given, the alias is not
                    // sent.
                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    sda.SelectCommand = cmd;
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    index++;
                    sda.TableMappings.Add("ResultSet1", "COrgUnit");
                    // Traced with related concepts: index 2 maps ResultSet2 to CRole and index 3
                    // maps ResultSet3 to RRole_assignedToOU; without them only two result sets are
                    // mapped.
                    if (includeRelatedConcepts)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CRole");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RRole_assignedToOU");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    // Same reporting as the other data-set readers: first row error appended,
                    // message logged, then rethrown.
                    string message = ex.Message;
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    CloseConnection();
                }
            }


            return dsSecurity;

        }

        /// <summary>
        /// Loads the org units for one service, chosen by id or else by alias. With
        /// includeRelatedConcepts four more result sets are mapped, to CService, CRole,
        /// RService_hasRole and RRole_assignedToOU.
        /// </summary>
        public DSSecurity GetOrgUnitsForService(Guid serviceId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    int index = 0;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetOrgUnitsForService";
                    if (serviceId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
                    else if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    sda.SelectCommand = cmd;
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    // ResultSet1 is written literally and index is raised to 1 only afterwards, so
                    // the related mappings still continue at suffix 2.
                    sda.TableMappings.Add("ResultSet1", "COrgUnit");
                    index++;
                    // Traced: suffixes 2, 3, 4 and 5 go to CService, CRole, RService_hasRole and
                    // RRole_assignedToOU, so the procedure must return its result sets in that
                    // order.
                    if (includeRelatedConcepts)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CService");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CRole");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RService_hasRole");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RRole_assignedToOU");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    CloseConnection();
                }
            }
            return dsSecurity;
        }

        /// <summary>
        /// Loads one user with its domain and org unit rows, and with includeGroups also CGroup and
        /// RGroup_hasUser rows. The user is looked up by id, else by signature, optionally within
        /// domainAlias, else by e-mail.
        /// </summary>
        public DSSecurity GetUser(Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups)
        {
            // With none of the three keys no query runs and an empty DSSecurity comes back; an
            // empty string counts as missing for signature and e-mail.
            if (uId == Guid.Empty && String.IsNullOrEmpty(signature) && String.IsNullOrEmpty(eMail))
                return new DSSecurity();

            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    int index = 0;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetUser";
                    if (uId != Guid.Empty)
                    {
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, uId);
                    }
                    else if (!String.IsNullOrEmpty(signature))
                    {
                        // domainAlias only narrows a signature lookup; it is not sent for id or
                        // e-mail lookups.
                        if (!String.IsNullOrEmpty(domainAlias))
                            DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                        DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
                    }
                    else if (eMail != null)
                    {
                        // This branch is reached only when uId and signature are both missing, so
                        // the guard at the top ensures eMail is non-empty here.
                        DataObjectUtility.AddParameter(cmd, "@mEMail", SqlDbType.NVarChar, 255, eMail);
                    }
                    DataObjectUtility.AddParameter(cmd, "@includeGroups", SqlDbType.Bit, 0, includeGroups);
                    sda.SelectCommand = cmd;
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    index++;
                    // Traced: ResultSet1 maps to COrgUnit, ResultSet2 to CUser, and with
                    // includeGroups ResultSet3 to CGroup and ResultSet4 to RGroup_hasUser.
                    sda.TableMappings.Add("ResultSet" + index, "COrgUnit");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "CUser");
                    if (includeGroups)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CGroup");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RGroup_hasUser");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    // Only the constraint check is wrapped here: exceptions from opening the
                    // connection or from Fill reach the caller without being logged, while the
                    // finally block still closes the connection.
                    try
                    {
                        dsSecurity.EnforceConstraints = true;
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message;
                        DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                        if (rowsInError.Length >= 0)
                        {
                            foreach (DataRow row in rowsInError)
                            {
                                if (row.RowError.Length > 0)
                                {
                                    message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                    break;
                                }
                            }
                        }
                        BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                        throw new Exception(message);
                    }
                }
                finally
                {
                    CloseConnection();
                }
            }

            return dsSecurity;
        }

        /// <summary>
        /// Runs the same procedure with the same parameter choice as GetUser but returns a live
        /// data reader instead of a filled data set. Unlike GetUser, supplying no key throws
        /// ArgumentException. This method neither closes the connection nor disposes the command,
        /// since the returned reader still reads through them; the command is also handed back
        /// through command.
        /// </summary>
        public IDataReader GetUserReader(Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups, out IDbCommand command)
        {
            if (uId == Guid.Empty && String.IsNullOrEmpty(signature) && String.IsNullOrEmpty(eMail))
                throw new ArgumentException("You must supply uId, signature or eMail");
            SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
            command = cmd;

            cmd.Connection = OpenSQLConnection();
            cmd.Transaction = SQLTX;
            cmd.CommandText = "Security_SPBMR_GetUser";
            if (uId != Guid.Empty)
            {
                DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, uId);
            }
            else if (!String.IsNullOrEmpty(signature))
            {
                if (!String.IsNullOrEmpty(domainAlias))
                    DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
            }
            else if (eMail != null)
            {
                DataObjectUtility.AddParameter(cmd, "@mEMail", SqlDbType.NVarChar, 255, eMail);
            }
            DataObjectUtility.AddParameter(cmd, "@includeGroups", SqlDbType.Bit, 0, includeGroups);

            // SequentialAccess streams each row, so columns must be read in ascending order and a
            // column already passed cannot be read again.
            return cmd.ExecuteReader(CommandBehavior.SequentialAccess);
        }

        public bool IsUserInRole(Guid userId, string signature, Guid roleId, string alias)
        {
            bool success;
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    cmd.CommandText = "Security_SPBMR_IsUserInRole";
                    // Id parameter names are built from this base, giving @C_OID_User and
                    // @C_OID_Role.
                    string baseParamName = "@C_OID";
                    SqlDbType uniType = SqlDbType.UniqueIdentifier;
                    int size = 0;
                    // Unlike the data-set readers these checks are independent, so an id and its
                    // text key can both be sent, and only null or Guid.Empty leaves one out.
                    if (userId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_User", uniType, size, userId);
                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_Role", uniType, size, roleId);
                    if (signature != null)
                        DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    // @EXISTS is created with a null value and then turned into an output
                    // parameter, so the procedure writes the answer into it.
                    SqlParameter exists = DataObjectUtility.AddParameter(cmd, "@EXISTS", SqlDbType.Bit, 0, null);
                    exists.Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    // The cast needs a bit written by the procedure; if @EXISTS comes back as
                    // DBNull the cast throws InvalidCastException.
                    success = (bool)exists.Value;
                }
                finally
                {
                    CloseConnection();
                }
            }

            return success;

        }

        public bool IsOrgUnitInCategory(Guid ouId, string ouAlias, Guid categoryId, string categoryAlias)
        {
            bool success;
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    cmd.CommandText = "Security_SPBMR_IsOrgUnitInCategory";
                    string baseParamName = "@C_OID";
                    SqlDbType uniType = SqlDbType.UniqueIdentifier;
                    int size = 0;
                    if (ouId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_OU", uniType, size, ouId);
                    if (categoryId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_Category", uniType, size, categoryId);
                    if (ouAlias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias_OU", SqlDbType.NVarChar, 20, ouAlias);
                    if (categoryAlias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias_Category", SqlDbType.NVarChar, 20, categoryAlias);
                    SqlParameter exists = DataObjectUtility.AddParameter(cmd, "@EXISTS", SqlDbType.Bit, 0, null);
                    exists.Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    success = (bool)exists.Value;
                }
                finally
                {
                    CloseConnection();
                }
            }

            return success;
        }

        public bool HasOrgUnitAccessToDataDomain(Guid ouId, string ouAlias, Guid domainId, string domainAlias)
        {
            bool success;
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    cmd.CommandText = "Security_SPBMR_HasOrgUnitAccessToDataDomain";
                    string baseParamName = "@C_OID";
                    SqlDbType uniType = SqlDbType.UniqueIdentifier;
                    int size = 0;
                    if (ouId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_OU", uniType, size, ouId);
                    if (domainId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_Domain", uniType, size, domainId);
                    if (ouAlias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias_OU", SqlDbType.NVarChar, 20, ouAlias);
                    if (domainAlias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
                    SqlParameter exists = DataObjectUtility.AddParameter(cmd, "@EXISTS", SqlDbType.Bit, 0, null);
                    exists.Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    success = (bool)exists.Value;
                }
                finally
                {
                    CloseConnection();
                }
            }

            return success;
        }

        public bool HasUserAccessToService(Guid userId, string signature, Guid serviceId, string alias)
        {
            bool success;
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    cmd.CommandText = "Security_SPBMR_HasUserAccessToService";
                    string baseParamName = "@C_OID";
                    SqlDbType uniType = SqlDbType.UniqueIdentifier;
                    int size = 0;
                    if (userId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_User", uniType, size, userId);
                    if (serviceId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, baseParamName + "_Service", uniType, size, serviceId);
                    if (signature != null)
                        DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    SqlParameter exists = DataObjectUtility.AddParameter(cmd, "@EXISTS", SqlDbType.Bit, 0, null);
                    exists.Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    success = (bool)exists.Value;
                }
                finally
                {
                    CloseConnection();
                }
            }

            return success;
        }

        /// <summary>
        /// Loads the users for one role with their domain and org unit rows; includeRelatedConcepts
        /// adds CRole, CGroup, RGroup_hasUser and RRole_forGroup rows.
        /// </summary>
        public DSSecurity GetUsersForRole(Guid roleId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    int index = 0;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetUsersForRole";
                    // Both id and alias are sent when both are given, unlike GetOrgUnitsForRole
                    // where the id wins; with neither, only @includeRelated reaches the procedure.
                    if (roleId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    sda.SelectCommand = cmd;
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "COrgUnit");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "CUser");
                    // Traced: the related suffixes run 3 to 6, mapping to CRole, CGroup,
                    // RGroup_hasUser and RRole_forGroup in that order.
                    if (includeRelatedConcepts)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CRole");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CGroup");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RGroup_hasUser");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RRole_forGroup");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    CloseConnection();
                }
            }

            return dsSecurity;

        }

        /// <summary>
        /// Loads the users for one service with their domain and org unit rows;
        /// includeRelatedConcepts maps six more result sets. As in GetUsersForRole, id and alias
        /// are each sent when present.
        /// </summary>
        public DSSecurity GetUsersForService(Guid serviceId, string alias, bool includeRelatedConcepts)
        {
            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    int index = 0;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetUsersForService";
                    if (serviceId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
                    if (alias != null)
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                    DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);
                    sda.SelectCommand = cmd;
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "COrgUnit");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "CUser");
                    // Traced: suffixes 3 to 8 map to CService, CGroup, CRole, RGroup_hasUser,
                    // RRole_forGroup and RService_hasRole; this order differs from
                    // GetOrgUnitsForService, so each mapping list has to follow its own
                    // procedure's output.
                    if (includeRelatedConcepts)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CService");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CGroup");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CRole");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RGroup_hasUser");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RRole_forGroup");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RService_hasRole");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    CloseConnection();
                }
            }

            return dsSecurity;

        }

        /// <summary>
        /// Loads one group with its domain and org unit rows, and with includeUsers also CUser and
        /// RGroup_hasUser rows. The group is found by id, else by alias together with domainAlias.
        /// </summary>
        public DSSecurity GetGroup(Guid groupId, string alias, string domainAlias, bool includeUsers)
        {
            // Returns an empty DSSecurity without querying when there is neither an id nor an
            // alias; an empty-string alias passes this check and goes to the procedure.
            if (groupId == Guid.Empty && alias == null)
                return new DSSecurity();

            DSSecurity dsSecurity = new DSSecurity();
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                int index = 0;
                try
                {
                    cmd.Connection = OpenSQLConnection();
                    cmd.Transaction = SQLTX;
                    SqlDataAdapter sda = new SqlDataAdapter();
                    cmd.CommandText = "Security_SPBMR_GetGroup";
                    sda.SelectCommand = cmd;
                    if (groupId != Guid.Empty)
                        DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, groupId);
                    else if (alias != null)
                    {
                        DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
                        // domainAlias accompanies the alias lookup only and is added even when it
                        // is null.
                        DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
                    }
                    DataObjectUtility.AddParameter(cmd, "@includeUsers", SqlDbType.Bit, 0, includeUsers);
                    sda.TableMappings.Add("ResultSet", "CDomain");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "COrgUnit");
                    index++;
                    sda.TableMappings.Add("ResultSet" + index, "CGroup");
                    // Traced with includeUsers: ResultSet3 maps to CUser and ResultSet4 to
                    // RGroup_hasUser, after CDomain, COrgUnit and CGroup at suffixes 0 to 2.
                    if (includeUsers)
                    {
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "CUser");
                        index++;
                        sda.TableMappings.Add("ResultSet" + index, "RGroup_hasUser");
                    }
                    sda.MissingSchemaAction = MissingSchemaAction.Error;
                    dsSecurity.EnforceConstraints = false;
                    sda.Fill(dsSecurity, "ResultSet");
                    dsSecurity.EnforceConstraints = true;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    DataRow[] rowsInError = DSFUtility.GetRowsWithErrors(dsSecurity);
                    if (rowsInError.Length >= 0)
                    {
                        foreach (DataRow row in rowsInError)
                        {
                            if (row.RowError.Length > 0)
                            {
                                message += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
                    throw new Exception(message);
                }
                finally
                {
                    CloseConnection();
                }
            }

            return dsSecurity;
        }
    }
}
