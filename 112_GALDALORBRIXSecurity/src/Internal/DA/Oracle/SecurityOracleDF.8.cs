/*
 * Reads security catalogue data from Oracle stored procedures into a typed DSSecurity data set:
 * all data domains, data domains for a category, org unit or group, and services for a list of
 * items. Every method follows one pattern. It opens a connection and builds a stored-procedure
 * command bound by name. It adds input parameters, sending null where a value is absent, and one
 * output ref cursor per result table. It maps each result set to a DSSecurity table by position,
 * then fills with constraints off and turns them back on. On failure the first row error found is
 * added to the message, which is logged with the method name and caller identity and thrown as a
 * new Exception; the connection is closed in every path.
 */
using Oracle.DataAccess.Client;
using DF = Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle {
    using System;
    using System.Data;


    /// <summary>
    /// Data Facade Class for Security
    /// </summary>
    public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF {
        #region  ISecurityDF Implementation
        /// <summary>
        /// Takes no arguments and fills only the CDataDomain table from a single ref cursor; a new
        /// DSSecurity is built on each call and handed to the caller.
        /// </summary>
        public DSSecurity GetDataDomains() {
            DSSecurity ds = new DSSecurity();

            // The command is created with no text and no connection and is disposed when the block
            // ends; CloseConnection in the finally below runs before that disposal, since it sits
            // inside the using.
            using (DF.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure)) {
                try {
                    // The connection is opened inside the try, so a failure to connect is logged
                    // and rethrown like any other error and the finally still calls
                    // CloseConnection.
                    cmd.Connection = OpenOracleConnection();
                    // BindByName makes ODP.NET match parameters to the procedure by name instead
                    // of by position, so the order in which inputs are added need not follow the
                    // procedure's signature, but every name must match exactly.
                    cmd.BindByName = true;
                    OracleDataAdapter adapter = new OracleDataAdapter();

                    // Only the procedure name is set here; the command type was fixed as
                    // StoredProcedure when the command was created.
                    cmd.CommandText = "Security_SPBMR_GetDataDomains";

                    adapter.SelectCommand = cmd;
                    // The procedure returns its rows through this output ref cursor; the adapter
                    // reads each ref cursor output parameter as a result set, in the order the
                    // parameters were added.
                    cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    // This single name is what FillDS receives as the target table and must equal
                    // the mapping target below.
                    string tableName = "CDataDomain";

                    // The adapter names its first result set "Table", so this mapping sends the
                    // cursor's rows into the typed CDataDomain table instead of a new table called
                    // Table.
                    adapter.TableMappings.Add("Table", "CDataDomain");

                    // With Error, a result column or table that is not already in the DSSecurity
                    // schema makes the fill throw rather than extend the schema, so a change in
                    // the procedure's output surfaces here.
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    // Constraints are off during the fill so rows can load without tripping keys
                    // or relations before all of them have arrived.
                    ds.EnforceConstraints = false;
                    FillDS(tableName, ds, cmd, adapter);
                    // Turning constraints back on checks every loaded row at once; if any row
                    // breaks a key or relation, the DataSet throws a ConstraintException and sets
                    // RowError on the offending rows, which the catch below reads.
                    ds.EnforceConstraints = true;
                }
                catch (Exception e) {
                    // The message starts from the caught exception's text; for example, a message
                    // M and a row error E in CDataDomain give "M, In table CDataDomain: E".
                    string msg = e.Message;
                    // Runs against the partly filled data set, so rows loaded before the failure
                    // can still report their errors; when no row carries an error, the message
                    // stays as caught.
                    DataRow[] drsErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (drsErrors.Length >= 0) {
                        foreach (DataRow dr in drsErrors) {
                            // Only the first row with a non-empty RowError is appended, and the
                            // break ends the scan there, so later row errors are not reported.
                            if (dr.RowError.Length > 0) {
                                msg = msg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }
                    // The log source is built at run time from the executing method's name, giving
                    // "SecurityOracleDF.GetDataDomains" here, and the caller's identity name from
                    // Principal is logged with it.
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, msg, Principal.Identity.Name, this.traceSwitch, false);
                    // A plain Exception carrying the combined text is thrown in place of the
                    // caught one, so callers get the message but not the original exception type.
                    throw new Exception(msg);
                }
                finally {
                    // Runs on success and failure alike, so the connection opened above is
                    // released even when the fill or the constraint check throws.
                    CloseConnection();
                }
            }
            // Reached only when both the fill and the constraint check succeeded, so the data set
            // comes back with constraints enforced.
            return ds;
        }

        /// <summary>
        /// Fills CDataDomain, COrgUnitCategory and RDataDomain_categories from three ref cursors
        /// for the category given by id or alias. Each identifier is optional on this side: an
        /// absent one is sent as a database null, and includeRelatedConcepts is passed through as
        /// an Int32 parameter.
        /// </summary>
        public DSSecurity GetDataDomainsForCategory(Guid catgeoryId, string categoryAlias, bool includeRelatedConcepts) {
            DSSecurity ds = new DSSecurity();

            using (DF.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure)) {
                try {
                    cmd.Connection = OpenOracleConnection();
                    cmd.BindByName = true;
                    OracleDataAdapter adapter = new OracleDataAdapter();

                    cmd.CommandText = "Security_SPBMR_GetDataDomainsF";

                    adapter.SelectCommand = cmd;

                    // Guid.Empty counts as no id and is sent as null; any other Guid goes as a Raw
                    // value of size 16, matching the 16 bytes of a Guid.
                    if (catgeoryId != Guid.Empty) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, catgeoryId);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
                    }

                    // Only a null alias is sent as null; an empty string is not treated as missing
                    // and is passed as given, with a declared size of 20.
                    if (categoryAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, categoryAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
                    }

                    // The bool goes into an Int32 parameter declared with size 0; converting it to
                    // a number is left to AddParameter.
                    DataObjectUtilityOracle.AddParameter(cmd, "p_includeRelated", OracleDbType.Int32, 0, includeRelatedConcepts);

                    // The three cursors, read in order cv_1 to cv_3, become the adapter's result
                    // sets Table, Table1 and Table2.
                    cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    // Lists the target tables in the same order as the cursors and mappings;
                    // adding a cursor means adding a name here and a mapping at the same position.
                    string[] tableNames = new string[] {
											"CDataDomain"
											, "COrgUnitCategory"
											, "RDataDomain_categories"
                    };

                    // Position is the only link between cursor and table: cv_2 lands in
                    // COrgUnitCategory only because it is the second result set, named Table1.
                    adapter.TableMappings.Add("Table", "CDataDomain");
                    adapter.TableMappings.Add("Table1", "COrgUnitCategory");
                    adapter.TableMappings.Add("Table2", "RDataDomain_categories");

                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    ds.EnforceConstraints = false;
                    // Here FillDS receives the whole array of names, where GetDataDomains passes a
                    // single name; the overload is chosen by the argument type.
                    FillDS(tableNames, ds, cmd, adapter);
                    ds.EnforceConstraints = true;
                }
                catch (Exception e) {
                    string msg = e.Message;
                    DataRow[] drsErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (drsErrors.Length >= 0) {
                        foreach (DataRow dr in drsErrors) {
                            if (dr.RowError.Length > 0) {
                                msg = msg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, msg, Principal.Identity.Name, this.traceSwitch, false);
                    throw new Exception(msg);
                }
                finally {
                    CloseConnection();
                }
            }
            return ds;
        }

        /// <summary>
        /// Fills eight tables, from CDataDomain through RRole_accessScheme, for the org unit given
        /// by id or alias, optionally narrowed by domainAlias. The id and alias use the same
        /// parameter names, p_C_OID and p_mAlias, as the category lookup but go to a different
        /// procedure.
        /// </summary>
        public DSSecurity GetDataDomainsForOrgUnit(Guid ouId, string ouAlias, string domainAlias, bool includeRelatedConcepts) {
            DSSecurity ds = new DSSecurity();

            using (DF.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure)) {
                try {
                    cmd.Connection = OpenOracleConnection();
                    cmd.BindByName = true;
                    OracleDataAdapter adapter = new OracleDataAdapter();

                    cmd.CommandText = "Security_SPBMR_GetDataDomain_2";

                    adapter.SelectCommand = cmd;

                    // The org unit id follows the same rule as the category id: Guid.Empty is sent
                    // as null and any other value as 16 raw bytes.
                    if (ouId != Guid.Empty) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, ouId);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
                    }

                    if (ouAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, ouAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
                    }

                    // p_mDomainAlias is the one input this method adds over the category lookup;
                    // null is sent as a database null and any other string as given.
                    if (domainAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
                    }

                    DataObjectUtilityOracle.AddParameter(cmd, "p_includeRelated", OracleDbType.Int32, 0, includeRelatedConcepts);

                    // Eight cursors for eight tables; the cursor count, the tableNames entries and
                    // the mappings Table to Table7 must all agree.
                    cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    string[] tableNames = new string[] {
											"CDataDomain"
											, "CDomain"
											, "COrgUnit"
											, "ROrgUnit_domains"
											, "CDataAccessFilter"
											, "CDataAccessScheme"
											, "CRole"
											, "RRole_accessScheme"
                    };

                    // For example, the fifth cursor, cv_5, is result set Table4 and loads
                    // CDataAccessFilter.
                    adapter.TableMappings.Add("Table", "CDataDomain");
                    adapter.TableMappings.Add("Table1", "CDomain");
                    adapter.TableMappings.Add("Table2", "COrgUnit");
                    adapter.TableMappings.Add("Table3", "ROrgUnit_domains");
                    adapter.TableMappings.Add("Table4", "CDataAccessFilter");
                    adapter.TableMappings.Add("Table5", "CDataAccessScheme");
                    adapter.TableMappings.Add("Table6", "CRole");
                    adapter.TableMappings.Add("Table7", "RRole_accessScheme");

                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    ds.EnforceConstraints = false;
                    FillDS(tableNames, ds, cmd, adapter);
                    // Any keys or relations DSSecurity defines among these eight tables are
                    // checked only here, after all of them have loaded in the single fill.
                    ds.EnforceConstraints = true;
                }
                catch (Exception e) {
                    string msg = e.Message;
                    DataRow[] drsErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (drsErrors.Length >= 0) {
                        foreach (DataRow dr in drsErrors) {
                            if (dr.RowError.Length > 0) {
                                msg = msg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, msg, Principal.Identity.Name, this.traceSwitch, false);
                    throw new Exception(msg);
                }
                finally {
                    CloseConnection();
                }
            }
            return ds;
        }

        /// <summary>
        /// Fills eleven tables for the group given by id or alias, optionally narrowed by
        /// domainAlias. Compared with the org-unit lookup it also loads CGroup, CGroupInDomain,
        /// CDataItem and RDataAccessScheme_items, and it does not load ROrgUnit_domains.
        /// </summary>
        public DSSecurity GetDataDomainsForGroup(Guid groupId, string groupAlias, string domainAlias, bool includeRelatedConcepts) {
            DSSecurity ds = new DSSecurity();

            using (DF.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure)) {
                try {
                    cmd.Connection = OpenOracleConnection();
                    cmd.BindByName = true;
                    OracleDataAdapter adapter = new OracleDataAdapter();

                    cmd.CommandText = "Security_SPBMR_GetDataDomain_3";

                    adapter.SelectCommand = cmd;

                    // The group id goes into p_C_OID, the same parameter name the org-unit and
                    // category lookups use for their ids.
                    if (groupId != Guid.Empty) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, groupId);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
                    }

                    if (groupAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, groupAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
                    }


                    // The domain filter is sent as p_mDomainAlias, exactly as in the org-unit
                    // lookup.
                    if (domainAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
                    }

                    DataObjectUtilityOracle.AddParameter(cmd, "p_includeRelated", OracleDbType.Int32, 0, includeRelatedConcepts);

                    // Eleven cursors, cv_1 to cv_11, match result sets Table to Table10; the last,
                    // cv_11, is Table10 and loads RRole_accessScheme.
                    cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_10", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_11", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    string[] tableNames = new string[] {
											"CDataDomain"
											, "CDomain"
											, "COrgUnit"
											, "CGroup"
											, "CGroupInDomain"
											, "CDataAccessFilter"
											, "CDataAccessScheme"
											, "CDataItem"
											, "RDataAccessScheme_items"
											, "CRole"
											, "RRole_accessScheme"
                    };

                    // Mapping names are offset by one from the cursor numbers: the first set is
                    // plain "Table" and then Table1 onward, so cursor cv_n maps to Table(n-1), for
                    // example cv_4 to Table3 and CGroup.
                    adapter.TableMappings.Add("Table", "CDataDomain");
                    adapter.TableMappings.Add("Table1", "CDomain");
                    adapter.TableMappings.Add("Table2", "COrgUnit");
                    adapter.TableMappings.Add("Table3", "CGroup");
                    adapter.TableMappings.Add("Table4", "CGroupInDomain");
                    adapter.TableMappings.Add("Table5", "CDataAccessFilter");
                    adapter.TableMappings.Add("Table6", "CDataAccessScheme");
                    adapter.TableMappings.Add("Table7", "CDataItem");
                    adapter.TableMappings.Add("Table8", "RDataAccessScheme_items");
                    adapter.TableMappings.Add("Table9", "CRole");
                    adapter.TableMappings.Add("Table10", "RRole_accessScheme");

                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    ds.EnforceConstraints = false;
                    FillDS(tableNames, ds, cmd, adapter);
                    ds.EnforceConstraints = true;
                }
                catch (Exception e) {
                    string msg = e.Message;
                    DataRow[] drsErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (drsErrors.Length >= 0) {
                        foreach (DataRow dr in drsErrors) {
                            if (dr.RowError.Length > 0) {
                                msg = msg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }
                    // Logged under SecurityOracleDF.GetDataDomainsForGroup, since the name comes
                    // from the running method.
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, msg, Principal.Identity.Name, this.traceSwitch, false);
                    throw new Exception(msg);
                }
                finally {
                    CloseConnection();
                }
            }
            return ds;
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Loads fifteen tables, from CDataDomain through the service tables CService and
        /// RService_hasRole, for the items listed in itemString. It applies five optional string
        /// filters: signature, group alias, org unit alias, domain alias and data domain alias.
        /// </summary>
        private DSSecurity InternalGetServicesForItemsCore(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemString, bool ignoreItemIds) {
            DSSecurity ds = new DSSecurity();

            using (DF.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure)) {
                try {
                    cmd.Connection = OpenOracleConnection();
                    cmd.BindByName = true;
                    OracleDataAdapter adapter = new OracleDataAdapter();

                    cmd.CommandText = "Security_SPBMR_GetServicesForI";

                    // Each of the five string filters follows one rule: null is sent as a database
                    // null, and any other value, an empty string included, as a Varchar2 with a
                    // declared size of 20.
                    if (signature != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, signature);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, null);
                    }

                    if (groupAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mGroupAlias", OracleDbType.Varchar2, 20, groupAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mGroupAlias", OracleDbType.Varchar2, 20, null);
                    }

                    if (ouAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mOUAlias", OracleDbType.Varchar2, 20, ouAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_mOUAlias", OracleDbType.Varchar2, 20, null);
                    }

                    if (domainAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, domainAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, null);
                    }

                    if (dataDomainAlias != null) {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_dataDomainAlias", OracleDbType.Varchar2, 20, dataDomainAlias);
                    }
                    else {
                        DataObjectUtilityOracle.AddParameter(cmd, "p_dataDomainAlias", OracleDbType.Varchar2, 20, null);
                    }

                    // itemString has no null branch and is passed as given, with a declared size
                    // of 4000, the only input wider than 20.
                    DataObjectUtilityOracle.AddParameter(cmd, "p_mConceptIds", OracleDbType.Varchar2, 4000, itemString);

                    // SelectCommand is set after the inputs here rather than before; the adapter
                    // holds this same command object, so every parameter is present at fill time
                    // either way.
                    adapter.SelectCommand = cmd;

                    // Fifteen cursors in order; cv_14 and cv_15 carry CService and
                    // RService_hasRole, two tables that none of the other methods here load.
                    cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_10", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_11", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_12", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_13", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_14", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
                    cmd.Parameters.Add("cv_15", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    // Fifteen names in cursor order; the user tables CUser and RGroup_hasUser sit
                    // sixth and seventh, between CGroup and the access tables.
                    string[] tableNames = new string[] {
											"CDataDomain"
											, "COrgUnitCategory"
											, "CDomain"
											, "COrgUnit"
											, "CGroup"
											, "CUser"
											, "RGroup_hasUser"
											, "CDataAccessFilter"
											, "CDataAccessScheme"
											, "CDataItem"
											, "RDataAccessScheme_items"
											, "CRole"
											, "RRole_accessScheme"
											, "CService"
											, "RService_hasRole"
                    };

                    // For example, cv_6, the sixth cursor, is result set Table5 and fills CUser,
                    // and cv_7 is Table6 and fills RGroup_hasUser.
                    adapter.TableMappings.Add("Table", "CDataDomain");
                    adapter.TableMappings.Add("Table1", "COrgUnitCategory");
                    adapter.TableMappings.Add("Table2", "CDomain");
                    adapter.TableMappings.Add("Table3", "COrgUnit");
                    adapter.TableMappings.Add("Table4", "CGroup");
                    adapter.TableMappings.Add("Table5", "CUser");
                    adapter.TableMappings.Add("Table6", "RGroup_hasUser");
                    adapter.TableMappings.Add("Table7", "CDataAccessFilter");
                    adapter.TableMappings.Add("Table8", "CDataAccessScheme");
                    adapter.TableMappings.Add("Table9", "CDataItem");
                    adapter.TableMappings.Add("Table10", "RDataAccessScheme_items");
                    adapter.TableMappings.Add("Table11", "CRole");
                    adapter.TableMappings.Add("Table12", "RRole_accessScheme");
                    adapter.TableMappings.Add("Table13", "CService");
                    adapter.TableMappings.Add("Table14", "RService_hasRole");

                    adapter.MissingSchemaAction = MissingSchemaAction.Error;

                    ds.EnforceConstraints = false;
                    // All fifteen tables arrive in one fill, so a constraint problem in any of
                    // them surfaces only at the check on the next line.
                    FillDS(tableNames, ds, cmd, adapter);
                    ds.EnforceConstraints = true;
                }
                catch (Exception e) {
                    string msg = e.Message;
                    DataRow[] drsErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (drsErrors.Length >= 0) {
                        foreach (DataRow dr in drsErrors) {
                            if (dr.RowError.Length > 0) {
                                msg = msg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
                                break;
                            }
                        }
                    }
                    // Logged under the helper's own name,
                    // SecurityOracleDF.InternalGetServicesForItemsCore, because the name is taken
                    // from the method that is running.
                    BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodBase.GetCurrentMethod().Name, msg, Principal.Identity.Name, this.traceSwitch, false);
                    throw new Exception(msg);
                }
                finally {
                    CloseConnection();
                }
            }
            // Returned with constraints enforced; a failure at any step above ends in the thrown
            // Exception instead.
            return ds;
        }
        #endregion Helper Functions
    }
}
