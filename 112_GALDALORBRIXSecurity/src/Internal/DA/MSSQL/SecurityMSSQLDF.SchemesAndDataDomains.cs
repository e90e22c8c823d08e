/*
 * Reads data-access schemes, data domains and the services reached from data items out of SQL
 * Server stored procedures, and returns each result as a filled DSSecurity dataset. Every query
 * follows one pattern. It builds a stored-procedure command on the connection from
 * OpenSQLConnection and the transaction in SQLTX, and adds only the parameters whose inputs are
 * set. It then maps the procedure's numbered result sets onto named dataset tables in order, fills
 * with constraints off, turns them back on, and closes the connection in a finally block. Errors
 * are logged through BSLog with the method name and PrincipalName, then rethrown as a plain
 * Exception whose text can name the first failing table row. The service lookups split long item
 * ID lists into comma-joined batches, run one query per batch and merge the datasets.
 */
namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Reflection;
    
    
    public partial class SecurityMSSQLDF : GALDALOR.BRIX.Security.Internal.DataFacadeSQLBase, GALDALOR.BRIX.Security.Internal.DA.ISecurityDF {
        
        /// <summary>
        /// Fetches the data-access schemes tied to a group, found by group ID or by alias plus
        /// domain alias, optionally narrowed by a domain ID or a data-domain alias. The returned
        /// dataset gets eight mapped tables, or ten when includeRoles is true.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetSchemesForGroup(System.Guid groupId, string alias, string domainAlias, System.Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems) {
            // A fresh DSSecurity is made for each call; when the catch below rethrows, it is
            // dropped, so callers never receive a partly filled dataset.
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            // CreateCommand gets null text and connection; both are set below. The finally block
            // closes the connection before the using block disposes the command.
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    // Binding SQLTX makes the read run inside whatever transaction the instance
                    // holds, so it sees that transaction's own uncommitted changes.
                    dbCommand.Transaction = this.SQLTX;
                    // The adapter names the result sets ResultSet, ResultSet1, ResultSet2 and so
                    // on; i supplies that numeric suffix for every mapping after the first.
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetSchemesForGroup";
                    // Guid.Empty counts as no group ID, so @C_OID is left off rather than sent.
                    if ((groupId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, groupId);
                    }
                    // The two aliases go out together: @mDomainAlias is added whenever alias is
                    // non-null, whatever domainAlias itself holds.
                    if ((alias != null)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, alias);
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                    }
                    // The domain ID and the data-domain alias are separate optional filters; each
                    // is added only when set, in any combination.
                    if ((domainId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@domainID", System.Data.SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if ((dataDomainAlias != null)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@domainAlias", System.Data.SqlDbType.NVarChar, 20, dataDomainAlias);
                    }
                    // @includeRoles is always sent, and the same flag decides below whether two
                    // more result sets are mapped, so the request and the mappings stay in step.
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeRoles", System.Data.SqlDbType.Bit, 0, includeRoles);
                    da.SelectCommand = dbCommand;
                    // Mappings are positional: the Nth result set the procedure returns lands in
                    // the Nth table named here, so this order must match the procedure's SELECT
                    // order. ResultSet goes to CDataDomain, ResultSet1 to CDataAccessFilter, and
                    // so on up to ResultSet7 for CDataAccessScheme.
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnitCategory");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroup");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroupInDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                    // With roles, ResultSet8 fills CRole and ResultSet9 fills RRole_accessScheme;
                    // without them only ResultSet through ResultSet7 are mapped.
                    if (includeRoles) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CRole");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RRole_accessScheme");
                    }
                    // With MissingSchemaAction.Error, a result set or column with no matching
                    // table or column in the DSSecurity schema makes Fill throw instead of adding
                    // it. An extra or unmapped SELECT from the procedure therefore surfaces as an
                    // error here.
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    // Tables arrive one result set at a time, so rows can be loaded before the
                    // rows they reference; constraints stay off during Fill. Turning them back on
                    // checks every key and relation at once and throws if any row breaks one.
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    // After a failed constraint check, the offending rows carry the reason in
                    // RowError; GetRowsWithErrors collects the rows marked in error from ds.
                    // Example: a failure on CGroup turns message M into "M, In table CGroup: "
                    // followed by that row's error.
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        // The loop stops at the first row with a non-empty RowError, so at most
                        // one table and one row error are appended even when many rows failed.
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // The source is written as "SecurityMSSQLDF." plus the running method's name,
                    // here GetSchemesForGroup, together with the instance's PrincipalName and
                    // traceSwitch.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    // Callers get a plain Exception holding only the combined text; the original
                    // exception is not attached as InnerException, so its type and stack trace
                    // stay only in what was logged.
                    throw new System.Exception(message);
                }
                finally {
                    // Runs on success and on failure, so the method leaves the connection closed
                    // whether it returns or throws.
                    this.CloseConnection();
                }
            }
            // On success only the mapped tables hold rows; every other table in the new DSSecurity
            // stays empty.
            return ds;
        }
        
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetSchemesForCategory(System.Guid categoryId, string alias, System.Guid domainId, string domainAlias, bool includeRoles, bool includeItems) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetSchemesForCategory";
                    // Each key is optional and sent only when set: Guid.Empty and null both mean
                    // not given.
                    if ((categoryId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, categoryId);
                    }
                    if ((alias != null)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, alias);
                    }
                    if ((domainId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@domainID", System.Data.SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    if ((domainAlias != null)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@domainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                    }
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeRoles", System.Data.SqlDbType.Bit, 0, includeRoles);
                    da.SelectCommand = dbCommand;
                    // The result-set layout matches GetSchemesForGroup table for table, ResultSet
                    // through ResultSet7, plus CRole and RRole_accessScheme when includeRoles is
                    // true.
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnitCategory");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroup");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroupInDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                    if (includeRoles) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CRole");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RRole_accessScheme");
                    }
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    // Handled as in GetSchemesForGroup; the log source becomes
                    // SecurityMSSQLDF.GetSchemesForCategory.
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool includeAll) {
            return this.InternalGetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemIds, includeAll);
        }
        
        /// <summary>
        /// The single ID goes through the same batching path as a one-element array and is always
        /// used; a null itemId fails at the length check in InternalGetServicesForItems.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemId) {
            return this.InternalGetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, new string[] {
                        itemId}, false);
        }
        
        /// <summary>
        /// Joins itemIds into comma-separated strings of about 7000 characters, runs
        /// InternalGetServicesForItemsCore once per string and combines the datasets. The first
        /// result becomes ds itself and later ones are merged in with DataSet.Merge, so rows
        /// returned by several batches collapse into one where their primary keys match.
        /// </summary>
        private GALDALOR.BRIX.Security.Internal.DSSecurity InternalGetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds) {
            // itemString holds the batch being built. separator stays empty until the first ID is
            // appended, so the string never starts with a comma.
            string itemString = string.Empty;
            string separator = string.Empty;
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            // batched turns true once the first batch has run; from then on every result is merged
            // into ds instead of replacing it.
            bool batched = false;
            if (ignoreItemIds) {
            }
            else {
                string itemID;
                string[] tempVar = itemIds;
                int tempVar2 = 0;
                while ((tempVar2 < tempVar.Length)) {
                    itemID = tempVar[tempVar2];
                    // Measures the joined string plus the next ID without its comma, so a joined
                    // string can reach 7001 characters, still under the 8000 size of @mConceptIds.
                    // Example with 36-character IDs: after 189 IDs the string is 189*37-1 = 6992
                    // long, and 6992+36 = 7028 > 7000, so those 189 go out as one batch.
                    if (((itemString.Length + itemID.Length) 
                                > 7000)) {
                        if (batched) {
                            // Each batch opens and closes its own connection inside the core
                            // method. If one batch throws, the exception leaves this method and
                            // the results gathered so far are not returned.
                            GALDALOR.BRIX.Security.Internal.DSSecurity tDS = this.InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemString, ignoreItemIds);
                            ds.Merge(tDS);
                        }
                        else {
                            // The first full batch replaces the still-empty ds rather than merging
                            // into it.
                            ds = this.InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemString, ignoreItemIds);
                        }
                        // The ID that did not fit starts the next batch; separator is already a
                        // comma, so the next append puts one between them.
                        itemString = itemID;
                        batched = true;
                    }
                    else {
                        itemString = (itemString + (separator + itemID));
                        separator = ",";
                    }
                    tempVar2 = (tempVar2 + 1);
                }
            }
            // The last partial batch still has to run. With ignoreItemIds the loop was skipped, so
            // this is the only call and it sends an empty item string. An empty itemIds array with
            // ignoreItemIds false runs no query and returns an empty DSSecurity.
            if ((ignoreItemIds || (itemString.Length > 0))) {
                // If nothing was batched yet, ds is simply this result, so a list under the limit
                // costs exactly one procedure call.
                if (batched) {
                    GALDALOR.BRIX.Security.Internal.DSSecurity tDS = this.InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemString, ignoreItemIds);
                    ds.Merge(tDS);
                }
                else {
                    ds = this.InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemString, ignoreItemIds);
                }
            }
            return ds;
        }
        
        /// <summary>
        /// Runs Security_SPBMR_GetServicesForItems for one comma-joined item string and maps
        /// fifteen result sets, CDataDomain through RService_hasRole. Only the constraint check has
        /// a catch here: errors from opening the connection or from Fill reach the caller unchanged
        /// and unlogged, while the finally still closes the connection.
        /// </summary>
        private GALDALOR.BRIX.Security.Internal.DSSecurity InternalGetServicesForItemsCore(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemString, bool ignoreItemIds) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    // Called once per batch, so a list split into three batches makes three round
                    // trips, each bound to SQLTX.
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetServicesForItems";
                    // A signature is sent together with whichever of domainAlias and ouAlias are
                    // non-empty.
                    if (!string.IsNullOrEmpty(signature)) {
                        if (!string.IsNullOrEmpty(domainAlias)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                        if (!string.IsNullOrEmpty(ouAlias)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mOUAlias", System.Data.SqlDbType.NVarChar, 20, ouAlias);
                        }
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mSignature", System.Data.SqlDbType.NVarChar, 20, signature);
                    }
                    // A group alias is sent the same way, with the non-empty domain and org-unit
                    // aliases beside it.
                    if (!string.IsNullOrEmpty(groupAlias)) {
                        if (!string.IsNullOrEmpty(domainAlias)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                        if (!string.IsNullOrEmpty(ouAlias)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mOUAlias", System.Data.SqlDbType.NVarChar, 20, ouAlias);
                        }
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mGroupAlias", System.Data.SqlDbType.NVarChar, 20, groupAlias);
                    }
                    // A non-empty ouAlias sends the org-unit alias, plus the domain alias when
                    // that is set.
                    if (!string.IsNullOrEmpty(ouAlias)) {
                        if (!string.IsNullOrEmpty(domainAlias)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mOUAlias", System.Data.SqlDbType.NVarChar, 20, ouAlias);
                    }
                    // dataDomainAlias is tested only for null, so an empty string is still sent;
                    // the aliases above are skipped when empty.
                    if ((dataDomainAlias != null)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@dataDomainAlias", System.Data.SqlDbType.NVarChar, 20, dataDomainAlias);
                    }
                    // Holds the joined IDs, or an empty string when items are ignored; declared
                    // VarChar with size 8000.
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mConceptIds", System.Data.SqlDbType.VarChar, 8000, itemString);
                    // @UseDataItems is the inverse of ignoreItemIds, so the procedure receives
                    // true exactly when an item list is being sent. @ReturnItemsOnly is always
                    // false here.
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@UseDataItems", System.Data.SqlDbType.Bit, 0, (!ignoreItemIds));
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@ReturnItemsOnly", System.Data.SqlDbType.Bit, 0, false);
                    da.SelectCommand = dbCommand;
                    // The fifteen mappings, ResultSet through ResultSet14, do not depend on any
                    // argument, so the procedure must return all fifteen sets in this order on
                    // every call.
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnitCategory");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroup");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CUser");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "RGroup_hasUser");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataItem");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "RDataAccessScheme_items");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CRole");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "RRole_accessScheme");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "CService");
                    i = (i + 1);
                    da.TableMappings.Add(("ResultSet" + i.ToString()), "RService_hasRole");
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    // Re-enabling constraints fails when merged batches or a single fill leave
                    // rows that break keys or relations. That failure is logged under
                    // SecurityMSSQLDF.InternalGetServicesForItemsCore with the first row error
                    // appended, then rethrown as a plain Exception.
                    try {
                        ds.EnforceConstraints = true;
                    }
                    catch (System.Exception ex) {
                        string message = ex.Message;
                        System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                        if ((inErrorRows.Length >= 0)) {
                            System.Data.DataRow oRow;
                            System.Data.DataRow[] tempVar = inErrorRows;
                            int tempVar2 = 0;
                            while ((tempVar2 < tempVar.Length)) {
                                oRow = tempVar[tempVar2];
                                if ((oRow.RowError.Length > 0)) {
                                    message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                    break;
                                }
                                tempVar2 = (tempVar2 + 1);
                            }
                        }
                        GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                        throw new System.Exception(message);
                    }
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        /// <summary>
        /// Runs Security_SPBMR_GetDataDomains with no parameters and maps its single result set to
        /// CDataDomain. Under MissingSchemaAction.Error, any second result set from the procedure
        /// would make Fill fail.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetDataDomains() {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetDataDomains";
                    da.SelectCommand = dbCommand;
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // Logged under SecurityMSSQLDF.GetDataDomains; otherwise handled as in
                    // GetSchemesForGroup.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetDataDomainsForCategory(System.Guid catgeoryId, string categoryAlias, bool includeRelatedConcepts) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetDataDomainsForCategory";
                    // SelectCommand is set before any parameter is added. The adapter holds this
                    // same command object, so parameters added afterwards still go out when Fill
                    // runs.
                    da.SelectCommand = dbCommand;
                    if ((catgeoryId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, catgeoryId);
                    }
                    else {
                        if ((categoryAlias != null)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, categoryAlias);
                        }
                    }
                    // @includeRelated is always sent, and its value also controls the four extra
                    // mappings below, keeping request and mappings in step.
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeRelated", System.Data.SqlDbType.Bit, 0, includeRelatedConcepts);
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    if (includeRelatedConcepts) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnitCategory");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RDataDomain_categories");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                    }
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // Logged under SecurityMSSQLDF.GetDataDomainsForCategory before the plain
                    // Exception is thrown.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        /// <summary>
        /// Looks up data domains for an org unit by ID, or, when the ID is Guid.Empty, by org-unit
        /// alias together with domainAlias. With includeRelatedConcepts, ResultSet1 to ResultSet7
        /// fill CDomain, COrgUnit, ROrgUnit_domains, CDataAccessFilter, CDataAccessScheme, CRole
        /// and RRole_accessScheme.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetDataDomainsForOrgUnit(System.Guid ouId, string ouAlias, string domainAlias, bool includeRelatedConcepts) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetDataDomainsForOrgUnit";
                    da.SelectCommand = dbCommand;
                    if ((ouId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, ouId);
                    }
                    else {
                        // @mDomainAlias is added whenever ouAlias is non-null, even when
                        // domainAlias is null; a null ouAlias with an empty ID sends no key at
                        // all.
                        if ((ouAlias != null)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, ouAlias);
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                    }
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeRelated", System.Data.SqlDbType.Bit, 0, includeRelatedConcepts);
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    if (includeRelatedConcepts) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "ROrgUnit_domains");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CRole");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RRole_accessScheme");
                    }
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // Logged under SecurityMSSQLDF.GetDataDomainsForOrgUnit, then rethrown as a
                    // plain Exception.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        /// <summary>
        /// Uses the same ID-first, else alias-plus-domain-alias selection as
        /// GetDataDomainsForOrgUnit, keyed to a group. With includeRelatedConcepts, ten extra
        /// result sets, ResultSet1 to ResultSet10, fill CDomain through RRole_accessScheme,
        /// including group, group-in-domain and data-item tables.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetDataDomainsForGroup(System.Guid groupId, string groupAlias, string domainAlias, bool includeRelatedConcepts) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetDataDomainsForGroup";
                    da.SelectCommand = dbCommand;
                    if ((groupId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, groupId);
                    }
                    else {
                        if ((groupAlias != null)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, groupAlias);
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                    }
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeRelated", System.Data.SqlDbType.Bit, 0, includeRelatedConcepts);
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    // Ten mappings must match ten extra SELECTs from the procedure in this order;
                    // any mismatch in count or columns makes Fill throw under
                    // MissingSchemaAction.Error.
                    if (includeRelatedConcepts) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroup");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroupInDomain");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataItem");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RDataAccessScheme_items");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CRole");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RRole_accessScheme");
                    }
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // Logged under SecurityMSSQLDF.GetDataDomainsForGroup before rethrowing.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
        
        /// <summary>
        /// Loads one data domain by ID, or by alias when the ID is Guid.Empty, and optionally its
        /// filters and schemes. Both flags are always sent, and together they decide how many
        /// result sets are mapped.
        /// </summary>
        public GALDALOR.BRIX.Security.Internal.DSSecurity GetDataDomain(System.Guid domainId, string domainAlias, bool includeFilters, bool includeSchemes) {
            GALDALOR.BRIX.Security.Internal.DSSecurity ds = new GALDALOR.BRIX.Security.Internal.DSSecurity();
            using (System.Data.SqlClient.SqlCommand dbCommand = GALDALOR.BRIX.Security.Internal.DataObjectUtility.CreateCommand(null, null, System.Data.CommandType.StoredProcedure)) {
                try {
                    dbCommand.Connection = this.OpenSQLConnection();
                    dbCommand.Transaction = this.SQLTX;
                    int i = 0;
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    dbCommand.CommandText = "Security_SPBMR_GetDataDomain";
                    da.SelectCommand = dbCommand;
                    if ((domainId != System.Guid.Empty)) {
                        GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, domainId);
                    }
                    else {
                        if ((domainAlias != null)) {
                            GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@mAlias", System.Data.SqlDbType.NVarChar, 20, domainAlias);
                        }
                    }
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeFilters", System.Data.SqlDbType.Bit, 0, includeFilters);
                    GALDALOR.BRIX.Security.Internal.DataObjectUtility.AddParameter(dbCommand, "@includeSchemes", System.Data.SqlDbType.Bit, 0, includeSchemes);
                    da.TableMappings.Add("ResultSet", "CDataDomain");
                    // CDataAccessFilter is mapped when either flag is set. Worked cases:
                    // includeFilters alone maps ResultSet and ResultSet1. includeSchemes maps
                    // ResultSet1 to the filter table and ResultSet2 to ResultSet8 to
                    // COrgUnitCategory through RDataAccessScheme_items. Neither flag maps
                    // CDataDomain alone.
                    if ((includeFilters || includeSchemes)) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessFilter");
                    }
                    if (includeSchemes) {
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnitCategory");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDomain");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "COrgUnit");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CGroup");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataAccessScheme");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "CDataItem");
                        i = (i + 1);
                        da.TableMappings.Add(("ResultSet" + i.ToString()), "RDataAccessScheme_items");
                    }
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                catch (System.Exception ex) {
                    string message = ex.Message;
                    System.Data.DataRow[] inErrorRows = GALDALOR.BRIX.Security.Internal.DSFUtility.GetRowsWithErrors(ds);
                    if ((inErrorRows.Length >= 0)) {
                        System.Data.DataRow oRow;
                        System.Data.DataRow[] tempVar = inErrorRows;
                        int tempVar2 = 0;
                        while ((tempVar2 < tempVar.Length)) {
                            oRow = tempVar[tempVar2];
                            if ((oRow.RowError.Length > 0)) {
                                message = (message + (", In table " + (oRow.Table.TableName + (": " + oRow.RowError))));
                                break;
                            }
                            tempVar2 = (tempVar2 + 1);
                        }
                    }
                    // Logged under SecurityMSSQLDF.GetDataDomain, then rethrown with the first row
                    // error appended when there is one.
                    GALDALOR.BRIX.Security.Internal.BSLog.LogError(("SecurityMSSQLDF." + MethodBase.GetCurrentMethod().Name), message, this.PrincipalName, this.traceSwitch, false);
                    throw new System.Exception(message);
                }
                finally {
                    this.CloseConnection();
                }
            }
            return ds;
        }
    }
}
