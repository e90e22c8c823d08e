/*
 * Writes the security model held in a DSSecurity typed DataSet to an Oracle database, and can also
 * empty every security table. CommitChanges stamps changed rows with the current principal's name,
 * opens one connection, reads the base class's OracleTX, and hands both to per-table DO classes in
 * three passes: added rows are inserted, then modified rows are updated, then deleted rows are
 * deleted. Inserts and updates handle the core C tables before the R link tables, and deletes
 * handle link tables first and core tables last. TruncateDatabase issues plain delete statements
 * in exactly the same order as the delete pass. Each public method releases the connection through
 * CloseConnection in a finally block, whether it ends normally or by an exception.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle 
{
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF 
	{
		/// <summary>
		/// Public constant holding a single non-ASCII character for use as a separator between
		/// fields. Text joined or split with it must keep a character encoding that represents this
		/// character, or the separator will not match when the text is read back.
		/// </summary>
		public const string auditLogFieldSeparator = "¤";
		string _scriptPath;

		/// <summary>
		/// The TraceSwitch takes its level from application configuration under the name given as
		/// the first argument, and the second argument is only its description. Each
		/// SecurityOracleDF instance builds its own switch object when it is constructed.
		/// </summary>
		TraceSwitch traceSwitch = new TraceSwitch( "GALDALOR.BRIX.Security", "GALDALOR.BRIX.Security.DA.Oracle assembly");

        private Dictionary<string, string> _cachedScripts = new Dictionary<string, string>();

        /// <summary>
        /// Author name recorded for changes. CommitChanges passes it to the stamping call and to
        /// every Delete call. The value is read again on each access, so it always reflects the
        /// base class's Principal at that moment.
        /// </summary>
        private string PrincipalName
        {
            get 
            {
                // The && short-circuits, so Identity is never dereferenced when Principal is null.
                // If there is an identity whose Name is null or empty, that value is returned as
                // it is and is not replaced by the fallback.
                if ( Principal != null && Principal.Identity != null )
                    return Principal.Identity.Name;
                // Used when there is no principal or no identity. Rows written without a known
                // user then carry this literal text rather than a null.
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Passes the connection string unchanged to DataFacadeOracleBase. This class adds no setup
        /// of its own, so the fields above are the only extra state a new instance has.
        /// </summary>
        public SecurityOracleDF(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Empties every security table named below by running one unfiltered delete per table:
        /// eleven R link tables first, then twelve C tables. The sequence matches the delete pass
        /// of CommitChanges statement for statement. A table added to one of them belongs in the
        /// same position in the other.
        /// </summary>
        public void TruncateDatabase()
        {
            // Every statement below runs on this connection, which is opened once for the whole
            // sequence and released in the finally block.
            OracleConnection conn = OpenOracleConnection();
            OracleTransaction tx = OracleTX;
            try
            {
                //delete from R_tables
                OracleCommand cmd = null;
                string sql = null;
                // Link tables go first. Each link table pairs rows of core tables, so clearing the
                // links before any C table means that, where the schema declares foreign keys from
                // link rows to core rows, no remaining link row can block the later core deletes.
                sql = "delete from Security_R_Role_accessScheme";
                // Each statement gets a fresh OracleCommand that is disposed right after
                // ExecuteNonQuery returns. The returned row count is discarded, so an already
                // empty table simply deletes zero rows and the sequence goes on.
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Role_inDomain";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_OrgUnit_domains";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Role_inCategory";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_OrgUnitCategory_ass";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Group_hasUser";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Role_assignedToOU";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Role_forGroup";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_Service_hasRole";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_DataDomain_categori";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_R_DataAccessScheme_it";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                 
                
                //delete from C_tables
                sql = "delete from Security_C_GroupInDomain";
                // Core tables start here, once no link rows are left. GroupInDomain and
                // DataAccessScheme are cleared before Group, Role and Domain, and OrgUnit is
                // cleared before Domain, so rows that appear to refer to other core rows go before
                // the rows they refer to.
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_DataAccessScheme";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_Group";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_User";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_Role";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_OrgUnitCategory";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_Service";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_OrgUnit";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                // Domain is cleared only after OrgUnit, GroupInDomain and the domain link tables
                // above are already empty.
                sql = "delete from Security_C_Domain";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_DataAccessFilter";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                sql = "delete from Security_C_DataItem";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                // DataDomain is cleared last, after DataItem and DataAccessFilter and after its
                // category link table earlier in the sequence.
                sql = "delete from Security_C_DataDomain";
                cmd = new OracleCommand(sql, conn);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                
                
                
            }
            catch(Exception e)
            {
                // Passes the exception to the caller. Any statement that fails stops the remaining
                // deletes, and the finally block still closes the connection as the exception
                // leaves the method.
                throw e;
            }
            finally
            {
                // Runs both on success and on failure, so a delete that fails part way through the
                // sequence still gives the connection back.
                CloseConnection();
            }      

        }

        /// <summary>
        /// Persists the entire DataSet to the underlying database
        /// </summary>
        public void CommitChanges(DSSecurity ds)
        {
            // Stamps the changed rows with the author name before the connection is opened and
            // before any write, using the same PrincipalName that each Delete call receives later.
            // This call gets ds before the null check below.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, PrincipalName);
            // conn and tx are obtained once and passed to every DO call in all three passes, so
            // every insert, update and delete in this method goes through this one connection and
            // this one transaction object.
            OracleConnection conn = OpenOracleConnection();
            OracleTransaction tx = OracleTX;
            // There is no catch block. An exception from any DO call stops all later rows and
            // passes, reaches the caller unchanged, and the finally block closes the connection on
            // the way out.
            try
            {
                // For a null DataSet all three passes are skipped, but the connection is still
                // opened and then closed.
                if (ds != null)
                {
                    // Each typed table is fetched once, so every pass below can select from it by
                    // row state without repeating the DataSet property access.
                    DSSecurity.CDomainDataTable CDomainTable = ds.CDomainTable;
                    DSSecurity.COrgUnitDataTable COrgUnitTable = ds.COrgUnitTable;
                    DSSecurity.CGroupDataTable CGroupTable = ds.CGroupTable;
                    DSSecurity.CUserDataTable CUserTable = ds.CUserTable;
                    DSSecurity.COrgUnitCategoryDataTable COrgUnitCategoryTable = ds.COrgUnitCategoryTable;
                    DSSecurity.CRoleDataTable CRoleTable = ds.CRoleTable;
                    DSSecurity.CServiceDataTable CServiceTable = ds.CServiceTable;
                    DSSecurity.CDataDomainDataTable CDataDomainTable = ds.CDataDomainTable;
                    DSSecurity.CDataAccessFilterDataTable CDataAccessFilterTable = ds.CDataAccessFilterTable;
                    DSSecurity.CDataAccessSchemeDataTable CDataAccessSchemeTable = ds.CDataAccessSchemeTable;
                    DSSecurity.CDataItemDataTable CDataItemTable = ds.CDataItemTable;
                    DSSecurity.CGroupInDomainDataTable CGroupInDomainTable = ds.CGroupInDomainTable;
                    DSSecurity.RDataAccessScheme_itemsDataTable RDAS_itemsTable = ds.RDataAccessScheme_itemsTable;
                    DSSecurity.RDataDomain_categoriesDataTable RD_categoriesTable = ds.RDataDomain_categoriesTable;
                    DSSecurity.RRole_inDomainDataTable RR_inDomainTable = ds.RRole_inDomainTable;
                    DSSecurity.RGroup_hasUserDataTable RG_hasUserTable = ds.RGroup_hasUserTable;
                    DSSecurity.ROrgUnit_domainsDataTable RO_DomainsTable = ds.ROrgUnit_domainsTable;
                    DSSecurity.ROrgUnitCategory_assignedToOUDataTable ROC_assignedToOUTable = ds.ROrgUnitCategory_assignedToOUTable;
                    DSSecurity.RRole_assignedToOUDataTable RR_assignedToOUTable = ds.RRole_assignedToOUTable;
                    DSSecurity.RRole_forGroupDataTable RR_forGroupTable = ds.RRole_forGroupTable;
                    DSSecurity.RRole_inCategoryDataTable RR_inCategoryTable = ds.RRole_inCategoryTable;
                    DSSecurity.RRole_accessSchemeDataTable RR_accessSchemeTable = ds.RRole_accessSchemeTable;
                    DSSecurity.RService_hasRoleDataTable RS_hasRoleTable = ds.RService_hasRoleTable;


                    //--- INSERT --------------------------------------------------------------------
                    DataRow[] dra = CDomainTable.Select("", "", DataViewRowState.Added);
                    // Select with an empty filter and an empty sort returns every row whose
                    // RowState is Added. Core tables are inserted first and link tables after
                    // them, so a link row is written after both core rows it pairs when all three
                    // are new in the same DataSet. For example, a new CGroup, a new CUser and a
                    // new RGroup_hasUser joining them are inserted in the order group, user, link.
                    for (int n = 0; n < dra.Length; n++)
                    {
                        // The cast holds because each typed table only holds its own typed row
                        // class, and Select returns those same row objects typed as DataRow.
                        DSSecurity.CDomain newRow = (DSSecurity.CDomain)dra[n];
                        // Each Insert gets the shared conn and tx, so it joins the same connection
                        // as every other write in this method.
                        CDomainDO.Insert(newRow, conn, tx);
                    }
                    dra = COrgUnitTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnit newRow = (DSSecurity.COrgUnit)dra[n];
                        // OrgUnit rows go in right after Domain rows, before Group, User and every
                        // link table that names an org unit.
                        COrgUnitDO.Insert(newRow, conn, tx);
                    }
                    dra = CGroupTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroup newRow = (DSSecurity.CGroup)dra[n];
                        CGroupDO.Insert(newRow, conn, tx);
                    }
                    dra = CUserTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CUser newRow = (DSSecurity.CUser)dra[n];
                        CUserDO.Insert(newRow, conn, tx);
                    }
                    dra = COrgUnitCategoryTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnitCategory newRow = (DSSecurity.COrgUnitCategory)dra[n];
                        COrgUnitCategoryDO.Insert(newRow, conn, tx);
                    }
                    dra = CRoleTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CRole newRow = (DSSecurity.CRole)dra[n];
                        // Role rows are inserted before every R table whose name refers to a role,
                        // which includes in-domain, in-category, assigned-to-OU, for-group,
                        // service-has-role and access-scheme.
                        CRoleDO.Insert(newRow, conn, tx);
                    }
                    dra = CServiceTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CService newRow = (DSSecurity.CService)dra[n];
                        CServiceDO.Insert(newRow, conn, tx);
                    }
                    dra = CDataDomainTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataDomain newRow = (DSSecurity.CDataDomain)dra[n];
                        CDataDomainDO.Insert(newRow, conn, tx);
                    }
                    dra = CDataAccessFilterTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessFilter newRow = (DSSecurity.CDataAccessFilter)dra[n];
                        CDataAccessFilterDO.Insert(newRow, conn, tx);
                    }
                    dra = CDataAccessSchemeTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessScheme newRow = (DSSecurity.CDataAccessScheme)dra[n];
                        // DataAccessScheme rows go in before DataItem rows and before both link
                        // tables that name a scheme, the scheme-items table and the role
                        // access-scheme table.
                        CDataAccessSchemeDO.Insert(newRow, conn, tx);
                    }
                    dra = CDataItemTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataItem newRow = (DSSecurity.CDataItem)dra[n];
                        CDataItemDO.Insert(newRow, conn, tx);
                    }
                    dra = CGroupInDomainTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroupInDomain newRow = (DSSecurity.CGroupInDomain)dra[n];
                        // GroupInDomain is the last core table inserted, after both Group and
                        // Domain, which its name refers to.
                        CGroupInDomainDO.Insert(newRow, conn, tx);
                    }
                    dra = RDAS_itemsTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataAccessScheme_items newRow = (DSSecurity.RDataAccessScheme_items)dra[n];
                        // The link-table inserts start here, after every core table above has
                        // written its added rows.
                        RDataAccessScheme_itemsDO.Insert(newRow, conn, tx);
                    }
                    dra = RR_inDomainTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inDomain newRow = (DSSecurity.RRole_inDomain)dra[n];
                        RRole_inDomainDO.Insert(newRow, conn, tx);
                    }
                    dra = RR_inCategoryTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inCategory newRow = (DSSecurity.RRole_inCategory)dra[n];
                        RRole_inCategoryDO.Insert(newRow, conn, tx);
                    }
                    dra = ROC_assignedToOUTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnitCategory_assignedToOU newRow = (DSSecurity.ROrgUnitCategory_assignedToOU)dra[n];
                        ROrgUnitCategory_assignedToOUDO.Insert(newRow, conn, tx);
                    }
                    dra = RG_hasUserTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RGroup_hasUser newRow = (DSSecurity.RGroup_hasUser)dra[n];
                        // A new group membership is written after both the CGroup and the CUser
                        // insert loops have run.
                        RGroup_hasUserDO.Insert(newRow, conn, tx);
                    }
                    dra = RR_assignedToOUTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_assignedToOU newRow = (DSSecurity.RRole_assignedToOU)dra[n];
                        RRole_assignedToOUDO.Insert(newRow, conn, tx);
                    }
                    dra = RR_forGroupTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_forGroup newRow = (DSSecurity.RRole_forGroup)dra[n];
                        RRole_forGroupDO.Insert(newRow, conn, tx);
                    }
                    dra = RS_hasRoleTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RService_hasRole newRow = (DSSecurity.RService_hasRole)dra[n];
                        RService_hasRoleDO.Insert(newRow, conn, tx);
                    }
                    dra = RD_categoriesTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataDomain_categories newRow = (DSSecurity.RDataDomain_categories)dra[n];
                        // The DataDomain category links come near the end of the inserts, after
                        // CDataDomain and COrgUnitCategory rows are already written.
                        RDataDomain_categoriesDO.Insert(newRow, conn, tx);
                    }
                    dra = RO_DomainsTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnit_domains newRow = (DSSecurity.ROrgUnit_domains)dra[n];
                        ROrgUnit_domainsDO.Insert(newRow, conn, tx);
                    }
                    dra = RR_accessSchemeTable.Select("", "", DataViewRowState.Added);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_accessScheme newRow = (DSSecurity.RRole_accessScheme)dra[n];
                        // The role access-scheme links are the last rows inserted, after both
                        // CRole and CDataAccessScheme.
                        RRole_accessSchemeDO.Insert(newRow, conn, tx);
                    }


                    //--- UPDATE --------------------------------------------------------------------
                    dra = CDomainTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    // ModifiedCurrent returns each modified row in its current version, so Update
                    // receives the edited values. Updates run after all inserts, so an edited row
                    // can point at a row that was added in the same DataSet. The core tables
                    // follow the insert order exactly.
                    for (int n = 0; n < dra.Length; n++)
                    {
                        // The local is named newRow, but here it holds an existing row whose
                        // values were changed, not an added one.
                        DSSecurity.CDomain newRow = (DSSecurity.CDomain)dra[n];
                        CDomainDO.Update(newRow, conn, tx);
                    }
                    dra = COrgUnitTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnit newRow = (DSSecurity.COrgUnit)dra[n];
                        COrgUnitDO.Update(newRow, conn, tx);
                    }
                    dra = CGroupTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroup newRow = (DSSecurity.CGroup)dra[n];
                        CGroupDO.Update(newRow, conn, tx);
                    }
                    dra = CUserTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CUser newRow = (DSSecurity.CUser)dra[n];
                        CUserDO.Update(newRow, conn, tx);
                    }
                    dra = COrgUnitCategoryTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnitCategory newRow = (DSSecurity.COrgUnitCategory)dra[n];
                        COrgUnitCategoryDO.Update(newRow, conn, tx);
                    }
                    dra = CRoleTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CRole newRow = (DSSecurity.CRole)dra[n];
                        CRoleDO.Update(newRow, conn, tx);
                    }
                    dra = CServiceTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CService newRow = (DSSecurity.CService)dra[n];
                        CServiceDO.Update(newRow, conn, tx);
                    }
                    dra = CDataDomainTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataDomain newRow = (DSSecurity.CDataDomain)dra[n];
                        CDataDomainDO.Update(newRow, conn, tx);
                    }
                    dra = CDataAccessFilterTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessFilter newRow = (DSSecurity.CDataAccessFilter)dra[n];
                        CDataAccessFilterDO.Update(newRow, conn, tx);
                    }
                    dra = CDataAccessSchemeTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessScheme newRow = (DSSecurity.CDataAccessScheme)dra[n];
                        CDataAccessSchemeDO.Update(newRow, conn, tx);
                    }
                    dra = CDataItemTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataItem newRow = (DSSecurity.CDataItem)dra[n];
                        CDataItemDO.Update(newRow, conn, tx);
                    }
                    dra = CGroupInDomainTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroupInDomain newRow = (DSSecurity.CGroupInDomain)dra[n];
                        // GroupInDomain is again the last core table, as it is in the insert pass.
                        CGroupInDomainDO.Update(newRow, conn, tx);
                    }
                    dra = RDAS_itemsTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataAccessScheme_items newRow = (DSSecurity.RDataAccessScheme_items)dra[n];
                        // The link-table updates start here, once every core table above has been
                        // updated.
                        RDataAccessScheme_itemsDO.Update(newRow, conn, tx);
                    }
                    dra = RD_categoriesTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataDomain_categories newRow = (DSSecurity.RDataDomain_categories)dra[n];
                        // DataDomain category links are updated second among the link tables here,
                        // while in the insert pass they come near the end. Both passes handle all
                        // core tables before any link table.
                        RDataDomain_categoriesDO.Update(newRow, conn, tx);
                    }
                    dra = RR_inDomainTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inDomain newRow = (DSSecurity.RRole_inDomain)dra[n];
                        RRole_inDomainDO.Update(newRow, conn, tx);
                    }
                    dra = RR_inCategoryTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inCategory newRow = (DSSecurity.RRole_inCategory)dra[n];
                        RRole_inCategoryDO.Update(newRow, conn, tx);
                    }
                    dra = ROC_assignedToOUTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnitCategory_assignedToOU newRow = (DSSecurity.ROrgUnitCategory_assignedToOU)dra[n];
                        ROrgUnitCategory_assignedToOUDO.Update(newRow, conn, tx);
                    }
                    dra = RG_hasUserTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RGroup_hasUser newRow = (DSSecurity.RGroup_hasUser)dra[n];
                        RGroup_hasUserDO.Update(newRow, conn, tx);
                    }
                    dra = RR_assignedToOUTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_assignedToOU newRow = (DSSecurity.RRole_assignedToOU)dra[n];
                        RRole_assignedToOUDO.Update(newRow, conn, tx);
                    }
                    dra = RR_forGroupTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_forGroup newRow = (DSSecurity.RRole_forGroup)dra[n];
                        RRole_forGroupDO.Update(newRow, conn, tx);
                    }
                    dra = RS_hasRoleTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RService_hasRole newRow = (DSSecurity.RService_hasRole)dra[n];
                        RService_hasRoleDO.Update(newRow, conn, tx);
                    }
                    dra = RO_DomainsTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnit_domains newRow = (DSSecurity.ROrgUnit_domains)dra[n];
                        ROrgUnit_domainsDO.Update(newRow, conn, tx);
                    }
                    dra = RR_accessSchemeTable.Select("", "", DataViewRowState.ModifiedCurrent);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_accessScheme newRow = (DSSecurity.RRole_accessScheme)dra[n];
                        // The role access-scheme links are updated last, so that every core and
                        // link update above is already sent when they are written.
                        RRole_accessSchemeDO.Update(newRow, conn, tx);
                    }



                    //--- DELETE ---------------------------------------------------------------------
                    dra = RR_accessSchemeTable.Select("", "", DataViewRowState.Deleted);
                    // Deleted selects the rows marked for deletion. Their current values are no
                    // longer readable, and only the original version of each row holds data.
                    // Deletes run last and in the reverse direction: link tables first, then core
                    // tables, in the same order as TruncateDatabase. For example, removing a group
                    // together with its memberships deletes the RGroup_hasUser rows before the
                    // CGroup row.
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_accessScheme newRow = (DSSecurity.RRole_accessScheme)dra[n];
                        // Unlike Insert and Update, each Delete also receives the author name. It
                        // is read from the Principal again for every row.
                        RRole_accessSchemeDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RR_inDomainTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inDomain newRow = (DSSecurity.RRole_inDomain)dra[n];
                        RRole_inDomainDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RO_DomainsTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnit_domains newRow = (DSSecurity.ROrgUnit_domains)dra[n];
                        ROrgUnit_domainsDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RR_inCategoryTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_inCategory newRow = (DSSecurity.RRole_inCategory)dra[n];
                        RRole_inCategoryDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = ROC_assignedToOUTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.ROrgUnitCategory_assignedToOU newRow = (DSSecurity.ROrgUnitCategory_assignedToOU)dra[n];
                        ROrgUnitCategory_assignedToOUDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RG_hasUserTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RGroup_hasUser newRow = (DSSecurity.RGroup_hasUser)dra[n];
                        // Membership rows are removed here, well before the CGroup and CUser
                        // delete loops further down.
                        RGroup_hasUserDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RR_assignedToOUTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_assignedToOU newRow = (DSSecurity.RRole_assignedToOU)dra[n];
                        RRole_assignedToOUDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RR_forGroupTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RRole_forGroup newRow = (DSSecurity.RRole_forGroup)dra[n];
                        RRole_forGroupDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RS_hasRoleTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RService_hasRole newRow = (DSSecurity.RService_hasRole)dra[n];
                        RService_hasRoleDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RD_categoriesTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataDomain_categories newRow = (DSSecurity.RDataDomain_categories)dra[n];
                        RDataDomain_categoriesDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = RDAS_itemsTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.RDataAccessScheme_items newRow = (DSSecurity.RDataAccessScheme_items)dra[n];
                        // The scheme-items links are the last link table deleted, right before the
                        // core tables begin.
                        RDataAccessScheme_itemsDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CGroupInDomainTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroupInDomain newRow = (DSSecurity.CGroupInDomain)dra[n];
                        // The core deletes begin here, once every link table is done.
                        // GroupInDomain goes first, ahead of the Group and Domain rows it names.
                        CGroupInDomainDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CDataAccessSchemeTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessScheme newRow = (DSSecurity.CDataAccessScheme)dra[n];
                        CDataAccessSchemeDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CGroupTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CGroup newRow = (DSSecurity.CGroup)dra[n];
                        // Groups are deleted after GroupInDomain and after the group membership
                        // and role-for-group links, but ahead of users and roles.
                        CGroupDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CUserTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CUser newRow = (DSSecurity.CUser)dra[n];
                        CUserDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CRoleTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CRole newRow = (DSSecurity.CRole)dra[n];
                        CRoleDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = COrgUnitCategoryTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnitCategory newRow = (DSSecurity.COrgUnitCategory)dra[n];
                        COrgUnitCategoryDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CServiceTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CService newRow = (DSSecurity.CService)dra[n];
                        CServiceDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = COrgUnitTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.COrgUnit newRow = (DSSecurity.COrgUnit)dra[n];
                        // OrgUnit rows go before Domain rows, and after every OU link table
                        // deleted above.
                        COrgUnitDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CDomainTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDomain newRow = (DSSecurity.CDomain)dra[n];
                        // Domain rows are removed only after OrgUnit, GroupInDomain and the domain
                        // link tables are gone.
                        CDomainDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CDataAccessFilterTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataAccessFilter newRow = (DSSecurity.CDataAccessFilter)dra[n];
                        CDataAccessFilterDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CDataItemTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataItem newRow = (DSSecurity.CDataItem)dra[n];
                        CDataItemDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                    dra = CDataDomainTable.Select("", "", DataViewRowState.Deleted);
                    for (int n = 0; n < dra.Length; n++)
                    {
                        DSSecurity.CDataDomain newRow = (DSSecurity.CDataDomain)dra[n];
                        // DataDomain is deleted last, after DataAccessFilter and DataItem, which
                        // is the same final position it has in TruncateDatabase.
                        CDataDomainDO.Delete(newRow, PrincipalName, conn, tx);
                    }
                }
            }
            finally
            {
                // Closes the connection on every exit path, including an exception from any DO
                // call. Since there is no catch block, that exception then reaches the caller.
                CloseConnection();
            }


        }
	
        /// <summary>
        /// Persists the entire DataSet to the underlying database
        /// </summary>
        public void CommitImport(DSSecurity ds)
        {
            // Stamps the changed rows with PrincipalName in the same way CommitChanges does,
            // before the connection is opened.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, PrincipalName);
            // The connection is opened and OracleTX is read in the same order as in CommitChanges.
            OracleConnection conn = OpenOracleConnection();
            OracleTransaction tx = OracleTX;
            try
            {
                if (ds != null)
                {
                }
            }
            finally
            {
                // The finally block releases the connection on every exit path, just as in the
                // other two public methods.
                CloseConnection();
            }


        }
	}
}
