/*
 * Reads security data from Oracle stored procedures into a typed DSSecurity dataset: audit log
 * entries, and the roles linked to a data domain or to an access scheme. Each public method
 * follows the same order: open a connection, name the procedure, bind inputs plus ref cursor
 * outputs, map cursor result sets to dataset tables, fill with constraints off, then turn
 * constraints back on. Any failure is logged under the method name and the current principal, and
 * rethrown as a plain Exception whose message may include one row error. The private helpers only
 * add filter parameters or table mappings to a command or adapter that the caller owns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Security.Principal;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types ;
namespace GALDALOR.BRIX.Security.Internal.DA.Oracle 
{
    public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
    {
        //===========================================================AUDITLOG============================================

        public DSSecurity GetAuditLogEntries(byte[] TstampGT, DateTime logTimeGT, int operationEqual, int auditedObjectEqual, string objectNameLike, Guid guid1Equal, Guid guid2Equal, string valueLike, string applicationLike, bool andCondition)
        {
            // Created before the try so the catch block can still look in it for rows flagged with
            // errors after a failed fill or constraint check.
            DSSecurity result = new DSSecurity();
                     
            // CreateCommand gets no text and no connection here; both are set below. The using
            // block disposes the command even when the catch rethrows.
            using (OracleCommand cmdt = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // The connection comes from the base class, and the finally block closes it
                    // through the base class as well, so the open and the close must stay paired.
                    cmdt.Connection = base.OpenOracleConnection();
                    // Binding by name means input values are matched to the procedure's parameters
                    // by their names, so each name must equal the procedure's parameter name
                    // exactly.
                    cmdt.BindByName = true;

                    OracleDataAdapter adapter = new OracleDataAdapter();
                    cmdt.CommandText = "Security_SPBMR_GetAuditLogEntr";
                    adapter.SelectCommand = cmdt;

                    // Adds the nine filter parameters; each unset sentinel (-1, Guid.Empty,
                    // DateTime.MinValue, null, the minimum timestamp) is sent as a database null.
                    AddAuditLogQueryParams(cmdt, TstampGT, logTimeGT, operationEqual, auditedObjectEqual, objectNameLike, guid1Equal, guid2Equal, valueLike, applicationLike);
                    // p_includeRows is always bound with the value true; only p_andCondition
                    // varies with the caller's argument.
                    DataObjectUtilityOracle.AddParameter(cmdt, "p_includeRows", OracleDbType.Decimal, 0, true);
                    DataObjectUtilityOracle.AddParameter(cmdt, "p_andCondition", OracleDbType.Decimal, 0, andCondition);
                    // The procedure returns its rows through this output ref cursor, and the
                    // adapter reads that cursor as its first result set, "Table".
                    cmdt.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    string tableName = "CAuditLog";

                    // Renames the default first result set "Table" to the typed CAuditLog table,
                    // so the cursor's columns must fit that table's schema.
                    adapter.TableMappings.Add("Table", "CAuditLog");
                    // With Error, a column or table in the result that the typed dataset lacks
                    // makes the fill throw instead of silently widening the schema.
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    // Turned off so rows can load without checks on keys and relations while the
                    // fill runs.
                    result.EnforceConstraints = false;

                    FillDS(tableName, result, cmdt, adapter); 
                    
                    // Re-enabling checks every loaded row at once; a violation throws, and the
                    // DataSet marks the offending rows with RowError, which the catch block then
                    // reports.
                    result.EnforceConstraints = true;               
                }
                catch (Exception ex)
                {

                    // The error text is the exception message, plus the first row error found, if
                    // any. Example: "Failed to enable constraints..., In table CAuditLog: <row
                    // error>".
                    string el = ex.Message;
                    DataRow[] drWE = DSFUtility.GetRowsWithErrors(result);
                    if (drWE.Length >= 0)
                    {
                        // The loop stops at the first row whose RowError is not empty, so at most
                        // one row error is added to the message.
                        foreach (DataRow dr in drWE)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                el += ", In table " + dr.Table.TableName + ": " + dr.RowError; break;
                            }
                        }
                    }

                    // Logs under "SecurityOracleDF.<method name>" together with the caller's
                    // identity name, using the class's trace switch.
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, el, Principal.Identity.Name, traceSwitch, false);
                    // Callers receive a new plain Exception that carries only the combined message
                    // text.
                    throw new Exception(el); ;
                }
                finally
                {
                    // Runs on success and on failure, so the connection opened above is closed
                    // before the result is returned or the exception leaves the method.
                    base.CloseConnection();
                }
            }         

            // If the procedure returned no rows, the dataset is returned with an empty CAuditLog
            // table.
            return result;
        }

        /// <summary>
        /// Follows the same open, bind, fill and validate sequence as GetAuditLogEntries, with one
        /// optional operation filter and a single result cursor.
        /// </summary>
        public DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation)
        {
            DSSecurity result = new DSSecurity();

            using (OracleCommand cmdt = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmdt.Connection = base.OpenOracleConnection();
                    cmdt.BindByName = true;

                    OracleDataAdapter adapter = new OracleDataAdapter();
                    // Only a procedure name and a cursor are set so far; the operation filter is
                    // bound below and is matched by name, not by position.
                    cmdt.CommandText = "Security_SPBMR_GetNewestAuditL";
                    adapter.SelectCommand = cmdt;
                    cmdt.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    string tableName = "CAuditLog";

                    // The value (AuditOperationEnum)(-1) is the "no operation given" sentinel; in
                    // that case p_mOperation is bound as a database null instead of an enum value.
                    if (operation != (AuditOperationEnum)(-1))
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_mOperation", OracleDbType.Int32, 0, operation);
                    else
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_mOperation", OracleDbType.Int32, 0, null);

                    adapter.TableMappings.Add("Table", "CAuditLog");
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    result.EnforceConstraints = false;

                    // Fills only CAuditLog; how many rows come back depends on the procedure,
                    // because the method takes no row count.
                    FillDS(tableName, result, cmdt, adapter);

                    result.EnforceConstraints = true;               
                }
                catch (Exception ex)
                {

                    string el = ex.Message;
                    DataRow[] drWE = DSFUtility.GetRowsWithErrors(result);
                    if (drWE.Length >= 0)
                    {
                        foreach (DataRow dr in drWE)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                el += ", In table " + dr.Table.TableName + ": " + dr.RowError; break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, el, Principal.Identity.Name, traceSwitch, false);
                    throw new Exception(el); ;
                }
                finally
                {
                    base.CloseConnection();
                }
            }            

            return result;
        }

        /// <summary>
        /// Looks up one audit entry by its object id, using the same fill and error handling as the
        /// other audit methods.
        /// </summary>
        public DSSecurity GetAuditLogEntry(Guid OID)
        {
            DSSecurity result = new DSSecurity();
                     
            using (OracleCommand cmdt = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmdt.Connection = base.OpenOracleConnection();
                    cmdt.BindByName = true;

                    OracleDataAdapter adapter = new OracleDataAdapter();
                    
                    cmdt.CommandText = "Security_SPBMR_GetAuditLogEn_2";
                    adapter.SelectCommand = cmdt;

                    // Guid.Empty stands for "no id" and is sent as a null Raw(16). A real Guid is
                    // bound as 16 raw bytes.
                    if (OID != Guid.Empty)
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, OID);
                    else
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, null);

                    cmdt.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    string tableName = "CAuditLog";
                    
                    adapter.TableMappings.Add("Table", "CAuditLog");
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    result.EnforceConstraints = false;

                    // An id that matches nothing still returns normally, with an empty CAuditLog
                    // table.
                    FillDS(tableName, result, cmdt, adapter);

                    result.EnforceConstraints = true;                
                }
                catch (Exception ex)
                {
                    string el = ex.Message;
                    DataRow[] drWE = DSFUtility.GetRowsWithErrors(result);
                    if (drWE.Length >= 0)
                    {
                        foreach (DataRow dr in drWE)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                el += ", In table " + dr.Table.TableName + ": " + dr.RowError; break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, el, Principal.Identity.Name, traceSwitch, false);
                    throw new Exception(el); ;
                }
                finally
                {
                    base.CloseConnection();
                }
            }

            return result;
        }

        #region Helpers

        /// <summary>
        /// Builds a one-line "column: value" dump of a row, limited to fewer than maxLength
        /// characters. Each entry ends with the ¤ separator. An entry is skipped if it would push
        /// the total to maxLength or beyond, but later, shorter entries can still fit. Example with
        /// maxLength 16: "Alias: X¤" (9) is kept, "Name: Longer¤" (13, total 22) is skipped, "Id:
        /// 7¤" (6, total 15) is kept, giving "Alias: X¤Id: 7¤".
        /// </summary>
        private static string ListAttributes(DataRow dr, int maxLength)
        {
            string DataRowContents = "";
            string temp = "";
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // ToString on a DBNull value yields an empty string, so null columns appear as
                // "Name: " with nothing after the colon.
                temp = dc.ColumnName + ": " + dr[dc.Ordinal].ToString();
                if (dc.Ordinal < dr.Table.Columns.Count) temp += "¤";
                if(temp.Length + DataRowContents.Length < maxLength)
                    DataRowContents += temp;                
            }

            return DataRowContents;
        }

        /// <summary>
        /// Binds the fourteen org-unit filter values as NVarchar2 parameters. The sizes set the
        /// bound length: aliases and the signature use 20, the name 255, the description and
        /// external source 1024, and the rest 32 or 64. The argument order differs from the bind
        /// order, so each argument has to be matched to its parameter name, not to its position.
        /// </summary>
        private static void AddOrgUnitQueryParams(OracleCommand cmd, string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, string domainAlias)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, aliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 255, nameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mStation", OracleDbType.NVarchar2, 64, stationLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mRegion", OracleDbType.NVarchar2, 64, regionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mCountry", OracleDbType.NVarchar2, 64, countryLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDomain", OracleDbType.NVarchar2, 32, domainLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalSource", OracleDbType.NVarchar2, 1024, externalSourceLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalId", OracleDbType.NVarchar2, 64, externalIdLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.NVarchar2, 20, signatureLike);
            // The _DOM, _CAT, _ROL and _SRV suffixes give each related alias its own parameter
            // name; all of them share the size 20 of p_mAlias.
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_DOM", OracleDbType.NVarchar2, 20, domainAlias);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_CAT", OracleDbType.NVarchar2, 20, categoryAlias);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_ROL", OracleDbType.NVarchar2, 20, roleAlias);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_SRV", OracleDbType.NVarchar2, 20, serviceAlias);
        }

        /// <summary>
        /// Binds the seven user filter values by name. A null string is handed to AddParameter
        /// unchanged, so whether it becomes a database null depends on that helper.
        /// </summary>
        private static void AddUserQueryParams(OracleCommand cmd, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.NVarchar2, 20, signatureLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mLastName", OracleDbType.NVarchar2, 64, lastNameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mFirstName", OracleDbType.NVarchar2, 64, firstNameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mEMail", OracleDbType.NVarchar2, 255, emailLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalSource", OracleDbType.NVarchar2, 1024, externalSourceLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalId", OracleDbType.NVarchar2, 64, externalIdLike);
        }

        /// <summary>
        /// Binds the same user filters as AddUserQueryParams, and before them the org unit's alias
        /// and station and the role alias.
        /// </summary>
        private static void AddUserOfOUAndRoleQueryParams(OracleCommand cmd, string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mOUAlias", OracleDbType.NVarchar2, 20, OUAliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mOUStation", OracleDbType.NVarchar2, 64, OUStationLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mRoleAlias", OracleDbType.NVarchar2, 20, roleAliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.NVarchar2, 20, signatureLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mLastName", OracleDbType.NVarchar2, 64, lastNameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mFirstName", OracleDbType.NVarchar2, 64, firstNameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mEMail", OracleDbType.NVarchar2, 255, emailLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalSource", OracleDbType.NVarchar2, 1024, externalSourceLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalId", OracleDbType.NVarchar2, 64, externalIdLike);
        }

        /// <summary>
        /// Group filters. The name and the responsible person are both sized 255, and the
        /// description 1024.
        /// </summary>
        private static void AddGroupQueryParams(OracleCommand cmd, string aliasLike, string nameLike, string descriptionLike, string responsibleLike)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, aliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 255, nameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsible", OracleDbType.NVarchar2, 255, responsibleLike);
        }

        /// <summary>
        /// Role filters. Here the name is sized 128, while org units and groups use 255.
        /// </summary>
        private static void AddRoleQueryParams(OracleCommand cmd, string aliasLike, string nameLike, string descriptionLike)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, aliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 128, nameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
        }

        /// <summary>
        /// Service filters. The name is sized 128 like a role's, and an application filter of 255
        /// is added.
        /// </summary>
        private static void AddServiceQueryParams(OracleCommand cmd, string aliasLike, string nameLike, string descriptionLike, string applicationLike)
        {
            DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, aliasLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 128, nameLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
            DataObjectUtilityOracle.AddParameter(cmd, "p_mApplication", OracleDbType.NVarchar2, 255, applicationLike);
        }

        /// <summary>
        /// Maps consecutive result sets named resultSet+n onward to group and user tables, so n
        /// must equal the position of the first of these cursors among the procedure's outputs.
        /// Example with "Table" and n = 2: if both flags are set, Table2 maps to CGroup, Table3 to
        /// CUser and Table4 to RGroup_hasUser. If only one flag is set, Table2 maps to that one
        /// table. If neither is set, nothing is added.
        /// </summary>
        private static void AddConditionalGroupAndUserMapping(DataTableMappingCollection mappings, string resultSet, int n, bool includeGroups, bool includeUsers)
        {
            if (includeGroups && includeUsers)
            {
                mappings.Add(resultSet + n.ToString(), "CGroup");
                mappings.Add(resultSet + (n + 1).ToString(), "CUser");
                mappings.Add(resultSet + (n + 2).ToString(), "RGroup_hasUser");
            }
            else
            {
                if (includeGroups) mappings.Add(resultSet + n.ToString(), "CGroup");
                // When only one of the two flags is set, that table takes position n, so the
                // caller's cursor list must match the same choice.
                if (includeUsers) mappings.Add(resultSet + n.ToString(), "CUser");
            }
        }

        /// <summary>
        /// Sends each filter either as a value or as a database null. The sentinels are
        /// MinimumTimeStamp for the timestamp, DateTime.MinValue for the log time, -1 for the
        /// operation and audited-object codes, Guid.Empty for both guids, and null for the text
        /// filters.
        /// </summary>
        private static void AddAuditLogQueryParams(OracleCommand cmd, byte[] tstampGT, DateTime logTimeGT, int operationEqual, int auditedObjectEqual, string objectNameLike, Guid guid1Equal, Guid guid2Equal, string valueLike, string applicationLike)
        {
            // The timestamp filter is bound as Raw(8); only a value different from
            // DataObjectUtilityOracle.MinimumTimeStamp is sent.
            if (tstampGT != DataObjectUtilityOracle.MinimumTimeStamp)
                DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, tstampGT);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, null);

            if (logTimeGT != DateTime.MinValue)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mLogTime", OracleDbType.Date, 0, logTimeGT);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mLogTime", OracleDbType.Date, 0, null);

            if (operationEqual != -1)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mOperation", OracleDbType.Int32, 0, operationEqual);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mOperation", OracleDbType.Int32, 0, null);

            if (auditedObjectEqual != -1)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mAuditedObject", OracleDbType.Int32, 0, auditedObjectEqual);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mAuditedObject", OracleDbType.Int32, 0, null);

            // A null text filter goes out as null. Any other value, including an empty string, is
            // handed on as given, with sizes 260, 4000 and 200 for object name, value and
            // application.
            if(objectNameLike!=null)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mObjectName", OracleDbType.NVarchar2, 260, objectNameLike);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mObjectName", OracleDbType.NVarchar2, 260, null);

            if (guid1Equal != Guid.Empty)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid1", OracleDbType.Raw, 16, guid1Equal);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid1", OracleDbType.Raw, 16, null);

            if (guid2Equal != Guid.Empty)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid2", OracleDbType.Raw, 16, guid2Equal);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid2", OracleDbType.Raw, 16, null);

            if (valueLike != null)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mValue", OracleDbType.NVarchar2, 4000, valueLike);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mValue", OracleDbType.NVarchar2, 4000, null);

            if (applicationLike != null)
                DataObjectUtilityOracle.AddParameter(cmd, "p_mApplication", OracleDbType.NVarchar2, 200, applicationLike);
            else
                DataObjectUtilityOracle.AddParameter(cmd, "p_mApplication", OracleDbType.NVarchar2, 200, null);
        }


        #endregion

        /// <summary>
        /// Returns roles linked to one data domain through three cursors, filling CRole,
        /// CDataDomain and the RRole_inDomain link table in a single fill.
        /// </summary>
        public DSSecurity GetRolesForDataDomain(Guid domainId, string domainAlias, bool includeRelatedConcepts)
        {
            DSSecurity result = new DSSecurity();

            using (OracleCommand cmdt = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    cmdt.Connection = base.OpenOracleConnection();
                    cmdt.BindByName = true;

                    OracleDataAdapter adapter = new OracleDataAdapter();
                    
                    cmdt.CommandText = "Security_SPBMR_GetRolesForDoma";
                    adapter.SelectCommand = cmdt;

                    // The domain can be given by id, by alias, or by both; an empty id and a null
                    // alias are each sent as null.
                    if (domainId != Guid.Empty)
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, domainId);
                    else
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, null);

                    if (domainAlias != null)
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_mAlias", OracleDbType.NVarchar2, 20, domainAlias);
                    else
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_mAlias", OracleDbType.NVarchar2, 20, null);
                    // includeRelatedConcepts is sent as a Decimal parameter, like the other flags
                    // in this class.
                    DataObjectUtilityOracle.AddParameter(cmdt, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);

                    // The cursors cv_1 to cv_3 are read as Table, Table1 and Table2, and the
                    // mappings below depend on that order.
                    cmdt.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    // tableNames has to name the same tables, in the same order, as the mappings,
                    // so FillDS and the adapter agree on the targets.
                    string[] tableNames = new string[] { "CRole", "CDataDomain", "RRole_inDomain" };

                    adapter.TableMappings.Add("Table", "CRole");
                    adapter.TableMappings.Add("Table1", "CDataDomain");
                    adapter.TableMappings.Add("Table2", "RRole_inDomain");
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    result.EnforceConstraints = false;

                    // The link table is filled together with both parent tables, so the relations
                    // can be checked when constraints are turned back on.
                    FillDS(tableNames, result, cmdt, adapter);

                    result.EnforceConstraints = true;                
                }
                catch (Exception ex)
                {
                    string el = ex.Message;
                    DataRow[] drWE = DSFUtility.GetRowsWithErrors(result);
                    if (drWE.Length >= 0)
                    {
                        foreach (DataRow dr in drWE)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                el += ", In table " + dr.Table.TableName + ": " + dr.RowError; break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, el, Principal.Identity.Name, traceSwitch, false);
                    throw new Exception(el); ;
                }
                finally
                {
                    base.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// Loads a data access scheme together with its roles and the related domain, org unit,
        /// group and filter rows, through nine cursors in one fill.
        /// </summary>
        public DSSecurity GetRolesForScheme(Guid schemeId, bool includeRelatedConcepts)
        {

            DSSecurity result = new DSSecurity();

            using (OracleCommand cmdt = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmdt.Connection = base.OpenOracleConnection();
                    cmdt.BindByName = true;

                    OracleDataAdapter adapter = new OracleDataAdapter();
                    
                    cmdt.CommandText = "Security_SPBMR_GetRolesForSche";
                    adapter.SelectCommand = cmdt;

                    // An empty scheme id is sent as a null Raw(16).
                    if (schemeId != Guid.Empty)
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, schemeId);
                    else
                        DataObjectUtilityOracle.AddParameter(cmdt, "p_C_OID", OracleDbType.Raw, 16, null);

                    DataObjectUtilityOracle.AddParameter(cmdt, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);

                    // Adding a result table requires three matching changes: another cv_ cursor
                    // here, another name in tableNames, and another TableN mapping below, all in
                    // the same position.
                    cmdt.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmdt.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    // The order runs from the roles, through the domain, org unit and group
                    // tables, and the filter and scheme, to the RRole_accessScheme link table,
                    // matching Table to Table8.
                    string[] tableNames = new string[] { "CRole", "CDataDomain", "COrgUnitCategory", "CDomain", "COrgUnit", "CGroup", "CDataAccessFilter", "CDataAccessScheme", "RRole_accessScheme" };

                    adapter.TableMappings.Add("Table", "CRole");
                    adapter.TableMappings.Add("Table1", "CDataDomain");
                    adapter.TableMappings.Add("Table2", "COrgUnitCategory");
                    adapter.TableMappings.Add("Table3", "CDomain");
                    adapter.TableMappings.Add("Table4", "COrgUnit");
                    adapter.TableMappings.Add("Table5", "CGroup");
                    adapter.TableMappings.Add("Table6", "CDataAccessFilter");
                    adapter.TableMappings.Add("Table7", "CDataAccessScheme");
                    adapter.TableMappings.Add("Table8", "RRole_accessScheme");
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    result.EnforceConstraints = false;
                                       
                    FillDS(tableNames, result, cmdt, adapter);

                    // Re-enabling constraints here checks the relations across all nine tables. A
                    // link row whose parent is missing from its cursor's results makes this throw,
                    // and the row's RowError is then reported by the catch block.
                    result.EnforceConstraints = true;               
                }
                catch (Exception ex)
                {
                    string el = ex.Message;
                    DataRow[] drWE = DSFUtility.GetRowsWithErrors(result);
                    if (drWE.Length >= 0)
                    {
                        foreach (DataRow dr in drWE)
                        {
                            if (dr.RowError.Length > 0)
                            {
                                el += ", In table " + dr.Table.TableName + ": " + dr.RowError; break;
                            }
                        }
                    }

                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, el, Principal.Identity.Name, traceSwitch, false);
                    throw new Exception(el); ;
                }
                finally
                {
                    base.CloseConnection();
                }
            }

            return result;
        }


    }
}
