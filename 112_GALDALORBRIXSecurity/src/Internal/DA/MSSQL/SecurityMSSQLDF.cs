/*
 * Writes an in-memory DSSecurity data set to the SQL Server security tables and answers a few id
 * lookups, all through the connection and transaction supplied by the DataFacadeSQLBase base
 * class. Each method that touches the database opens the connection with OpenSQLConnection inside
 * a try block, runs its commands under SQLTX and calls CloseConnection in a finally block, even
 * when a command throws. CommitChanges makes three passes over the tables: inserts with core
 * tables before link tables, then updates, then deletes with link tables first. Each row goes to
 * its table's data object. TruncateDatabase empties the same 23 tables in the same order that the
 * delete pass uses. The three Get…Id methods call stored procedures that return an id through an
 * output parameter.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using System.Security.Principal;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal.DA;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF 
	{
		/// <summary>
		/// This is a public const, so the compiler copies its value into every assembly that
		/// references it at build time. Changing it means those assemblies must be rebuilt to see
		/// the new value.
		/// </summary>
		public const string auditLogFieldSeparator = "¤";

		private string _scriptPath;

		/// <summary>
		/// Supplies the caller's name from the base class's Principal. It falls back to the literal
		/// "UNKNOWN" when Principal or its Identity is null, and passes through whatever
		/// Identity.Name holds otherwise. CommitChanges and CommitImport read it once per call, as
		/// the name stamped on changed rows and, in CommitChanges, the name handed to each Delete.
		/// </summary>
		private string PrincipalName
		{
			get { if(Principal != null && Principal.Identity != null) return Principal.Identity.Name; else return "UNKNOWN";}
		} 

		/// <summary>
		/// TraceSwitch takes its level from the application configuration under the switch name
		/// given first. The second string is only its description.
		/// </summary>
		private TraceSwitch traceSwitch= new TraceSwitch("GALDALOR.BRIX.Security", "GALDALOR.BRIX.Security.DA.MSSQL assembly");

		/// <summary>
		/// Per-instance string-to-string map, created with the object, so each facade starts empty
		/// and shares no entries with other instances.
		/// </summary>
		private Dictionary<string, string> _cachedScripts= new Dictionary<string, string>();


		/// <summary>
		/// Only hands the connection string to the base class. No connection is opened until a
		/// method calls OpenSQLConnection.
		/// </summary>
		public SecurityMSSQLDF(string connectionString) : base(connectionString)
		{
		}

		/// <summary>
		/// Removes every row from each of the 23 security tables with unfiltered DELETE statements,
		/// all on one connection and the transaction from SQLTX. Link tables (Security_R_…) are
		/// emptied before core tables (Security_C_…), in exactly the order of the delete pass in
		/// CommitChanges, so rows that refer to others go before the rows they refer to. Any
		/// exception reaches the caller after the connection is closed.
		/// </summary>
		public void TruncateDatabase()
		{
			try
			{
				// The connection is opened inside the try so the finally block closes it even if a
				// DELETE fails partway. This method itself issues no rollback for the deletes that
				// already ran.
				SqlConnection cn = OpenSQLConnection();
				// While a connection has a pending local transaction, SqlClient refuses a command
				// whose Transaction is not set, so every command below is given tx.
				SqlTransaction tx = SQLTX;
				SqlCommand cmd = null;
				string sql = null;
				// The eleven link tables come first, from Role_accessScheme through
				// DataAccessScheme_items.
				sql = "delete from dbo." + "Security_R_Role_accessScheme";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Role_inDomain";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_OrgUnit_domains";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Role_inCategory";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_OrgUnitCategory_assignedToOU";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Group_hasUser";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Role_assignedToOU";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Role_forGroup";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_Service_hasRole";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_DataDomain_categories";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_R_DataAccessScheme_items";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				// The twelve core tables start here, only after every link table is empty.
				// GroupInDomain and DataAccessScheme go first and DataDomain last, matching the
				// referential-integrity order used by CommitChanges.
				sql = "delete from dbo." + "Security_C_GroupInDomain";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_DataAccessScheme";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_Group";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_User";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_Role";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_OrgUnitCategory";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_Service";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_OrgUnit";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_Domain";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_DataAccessFilter";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_DataItem";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
				sql = "delete from dbo." + "Security_C_DataDomain";
				cmd = new SqlCommand(sql, cn, tx);
				cmd.ExecuteNonQuery();
			}
			catch (Exception exc) { throw exc; }
			finally { CloseConnection(); }
		}

		/// <summary>
		/// Sends every pending change in ds to the database in three passes over one connection and
		/// transaction. First come Added rows (inserts), then ModifiedCurrent rows (updates), then
		/// Deleted rows (deletes). Each row goes to its table's data object together with cn and
		/// tx, and deletes also get userName. A null ds still opens and closes the connection but
		/// sends no row commands. With no catch, the first failing command stops all remaining
		/// passes, and its exception reaches the caller after CloseConnection.
		/// </summary>
		public void CommitChanges(DSSecurity ds)
		{
			// Read once and reused for the stamp below and for every Delete call in this commit.
			string userName = PrincipalName;
			// This runs before the try block. If it throws, no connection has been opened and
			// CloseConnection is not reached. It receives ds before the null check below.
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);
			try
			{
				SqlConnection cn = OpenSQLConnection();
				// cn and tx are passed explicitly to every data-object call, which keeps all three
				// passes inside the one transaction.
				SqlTransaction tx = SQLTX;
				
				if (ds != null)
				{
					DSSecurity.CDomainDataTable dt_CDomain = ds.CDomainTable;
					DSSecurity.COrgUnitDataTable dt_COrgUnit = ds.COrgUnitTable;
					DSSecurity.CGroupDataTable dt_CGroup = ds.CGroupTable;
					DSSecurity.CUserDataTable dt_CUser = ds.CUserTable;
					DSSecurity.COrgUnitCategoryDataTable dt_COrgUnitCategory = ds.COrgUnitCategoryTable;
					DSSecurity.CRoleDataTable dt_CRole = ds.CRoleTable;
					DSSecurity.CServiceDataTable dt_CService = ds.CServiceTable;
					DSSecurity.CDataDomainDataTable dt_CDataDomain = ds.CDataDomainTable;
					DSSecurity.CDataAccessFilterDataTable dt_CDataAccessFilter = ds.CDataAccessFilterTable;
					DSSecurity.CDataAccessSchemeDataTable dt_CDataAccessScheme = ds.CDataAccessSchemeTable;
					DSSecurity.CDataItemDataTable dt_CDataItem = ds.CDataItemTable;
					DSSecurity.CGroupInDomainDataTable dt_CGroupInDomain = ds.CGroupInDomainTable;
					DSSecurity.RDataAccessScheme_itemsDataTable dt_RDataAccessScheme_items = ds.RDataAccessScheme_itemsTable;
					DSSecurity.RDataDomain_categoriesDataTable dt_RDataDomain_categories = ds.RDataDomain_categoriesTable;
					DSSecurity.RRole_inDomainDataTable dt_RRole_inDomain = ds.RRole_inDomainTable;
					DSSecurity.RGroup_hasUserDataTable dt_RGroup_hasUser = ds.RGroup_hasUserTable;
					DSSecurity.ROrgUnit_domainsDataTable dt_ROrgUnit_domains = ds.ROrgUnit_domainsTable;
					DSSecurity.ROrgUnitCategory_assignedToOUDataTable dt_ROrgUnitCategory_assignedToOU = ds.ROrgUnitCategory_assignedToOUTable;
					DSSecurity.RRole_assignedToOUDataTable dt_RRole_assignedToOU = ds.RRole_assignedToOUTable;
					DSSecurity.RRole_forGroupDataTable dt_RRole_forGroup = ds.RRole_forGroupTable;
					DSSecurity.RRole_inCategoryDataTable dt_RRole_inCategory = ds.RRole_inCategoryTable;
					DSSecurity.RRole_accessSchemeDataTable dt_RRole_accessScheme = ds.RRole_accessSchemeTable;
					DSSecurity.RService_hasRoleDataTable dt_RService_hasRole = ds.RService_hasRoleTable;
					// The row variables stay unassigned here. Each loop body assigns one before
					// the loop's iterator expression uses it, which satisfies C#'s
					// definite-assignment rule.
					DSSecurity.CDomain row_CDomain;
					DSSecurity.COrgUnit row_COrgUnit;
					DSSecurity.CGroup row_CGroup;
					DSSecurity.CUser row_CUser;
					DSSecurity.COrgUnitCategory row_COrgUnitCategory;
					DSSecurity.CRole row_CRole;
					DSSecurity.CService row_CService;
					DSSecurity.CDataDomain row_CDataDomain;
					DSSecurity.CDataAccessFilter row_CDataAccessFilter;
					DSSecurity.CDataAccessScheme row_CDataAccessScheme;
					DSSecurity.CDataItem row_CDataItem;
					DSSecurity.CGroupInDomain row_CGroupInDomain;
					DSSecurity.RDataAccessScheme_items row_RDataAccessScheme_items;
					DSSecurity.RRole_inDomain row_RRole_inDomain;
					DSSecurity.RRole_inCategory row_RRole_inCategory;
					DSSecurity.ROrgUnitCategory_assignedToOU row_ROrgUnitCategory_assignedToOU;
					DSSecurity.RGroup_hasUser row_RGroup_hasUser;
					DSSecurity.RRole_assignedToOU row_RRole_assignedToOU;
					DSSecurity.RRole_forGroup row_RRole_forGroup;
					DSSecurity.RService_hasRole row_RService_hasRole;
					DSSecurity.RDataDomain_categories row_RDataDomain_categories;
					DSSecurity.ROrgUnit_domains row_ROrgUnit_domains;
					DSSecurity.RRole_accessScheme row_RRole_accessScheme;
					// Each Select("", "", state) applies no filter and no sort and returns a new
					// array holding only rows in the given state. This variable is simply
					// reassigned for every table.
					DataRow[] rows;
					//---------------------------------------------- INSERT ROWS (in order preserving referential integrety)
					rows = dt_CDomain.Select("", "", DataViewRowState.Added);
					// The Insert call sits in the for iterator, so it runs after the body. For two
					// Added rows: i=0 assigns rows[0], Insert writes it, and i becomes 1. Then
					// rows[1] is assigned and inserted, i becomes 2, and the loop stops. With zero
					// rows neither the body nor Insert runs. Every update and delete loop below
					// has this same shape.
					for (int i = 0; i < rows.Length; CDomainDO.Insert(row_CDomain, cn, tx),i++)
						row_CDomain = (DSSecurity.CDomain)rows[i];
					rows = dt_COrgUnit.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; COrgUnitDO.Insert(row_COrgUnit, cn, tx),i++)
						row_COrgUnit = (DSSecurity.COrgUnit)rows[i];
					rows = dt_CGroup.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CGroupDO.Insert(row_CGroup, cn, tx),i++)
						row_CGroup = (DSSecurity.CGroup)rows[i];
					rows = dt_CUser.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CUserDO.Insert(row_CUser, cn, tx),i++)
						row_CUser = (DSSecurity.CUser)rows[i];
					rows = dt_COrgUnitCategory.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; COrgUnitCategoryDO.Insert(row_COrgUnitCategory, cn, tx),i++)
						row_COrgUnitCategory = (DSSecurity.COrgUnitCategory)rows[i];
					rows = dt_CRole.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CRoleDO.Insert(row_CRole, cn, tx),i++)
						row_CRole = (DSSecurity.CRole)rows[i];
					rows = dt_CService.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CServiceDO.Insert(row_CService, cn, tx),i++)
						row_CService = (DSSecurity.CService)rows[i];
					rows = dt_CDataDomain.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CDataDomainDO.Insert(row_CDataDomain, cn, tx),i++)
						row_CDataDomain = (DSSecurity.CDataDomain)rows[i];
					rows = dt_CDataAccessFilter.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CDataAccessFilterDO.Insert(row_CDataAccessFilter, cn, tx),i++)
						row_CDataAccessFilter = (DSSecurity.CDataAccessFilter)rows[i];
					rows = dt_CDataAccessScheme.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CDataAccessSchemeDO.Insert(row_CDataAccessScheme, cn, tx),i++)
						row_CDataAccessScheme = (DSSecurity.CDataAccessScheme)rows[i];
					rows = dt_CDataItem.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CDataItemDO.Insert(row_CDataItem, cn, tx),i++)
						row_CDataItem = (DSSecurity.CDataItem)rows[i];
					// GroupInDomain rows are inserted only after both groups and domains have been
					// written in this pass.
					rows = dt_CGroupInDomain.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; CGroupInDomainDO.Insert(row_CGroupInDomain, cn, tx),i++)
						row_CGroupInDomain = (DSSecurity.CGroupInDomain)rows[i];
					// Link-table inserts begin only after every core table. A new link row added
					// together with the two new rows it joins therefore finds both already written
					// in the same transaction.
					rows = dt_RDataAccessScheme_items.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RDataAccessScheme_itemsDO.Insert(row_RDataAccessScheme_items, cn, tx),i++)
						row_RDataAccessScheme_items = (DSSecurity.RDataAccessScheme_items)rows[i];
					rows = dt_RRole_inDomain.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RRole_inDomainDO.Insert(row_RRole_inDomain, cn, tx),i++)
						row_RRole_inDomain = (DSSecurity.RRole_inDomain)rows[i];
					rows = dt_RRole_inCategory.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RRole_inCategoryDO.Insert(row_RRole_inCategory, cn, tx),i++)
						row_RRole_inCategory = (DSSecurity.RRole_inCategory)rows[i];
					rows = dt_ROrgUnitCategory_assignedToOU.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; ROrgUnitCategory_assignedToOUDO.Insert(row_ROrgUnitCategory_assignedToOU, cn, tx),i++)
						row_ROrgUnitCategory_assignedToOU = (DSSecurity.ROrgUnitCategory_assignedToOU)rows[i];
					rows = dt_RGroup_hasUser.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RGroup_hasUserDO.Insert(row_RGroup_hasUser, cn, tx),i++)
						row_RGroup_hasUser = (DSSecurity.RGroup_hasUser)rows[i];
					rows = dt_RRole_assignedToOU.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RRole_assignedToOUDO.Insert(row_RRole_assignedToOU, cn, tx),i++)
						row_RRole_assignedToOU = (DSSecurity.RRole_assignedToOU)rows[i];
					rows = dt_RRole_forGroup.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RRole_forGroupDO.Insert(row_RRole_forGroup, cn, tx),i++)
						row_RRole_forGroup = (DSSecurity.RRole_forGroup)rows[i];
					rows = dt_RService_hasRole.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RService_hasRoleDO.Insert(row_RService_hasRole, cn, tx),i++)
						row_RService_hasRole = (DSSecurity.RService_hasRole)rows[i];
					rows = dt_RDataDomain_categories.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RDataDomain_categoriesDO.Insert(row_RDataDomain_categories, cn, tx),i++)
						row_RDataDomain_categories = (DSSecurity.RDataDomain_categories)rows[i];
					rows = dt_ROrgUnit_domains.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; ROrgUnit_domainsDO.Insert(row_ROrgUnit_domains, cn, tx),i++)
						row_ROrgUnit_domains = (DSSecurity.ROrgUnit_domains)rows[i];
					// RRole_accessScheme is the last link table inserted. The delete pass removes
					// it first, the mirror of this position.
					rows = dt_RRole_accessScheme.Select("", "", DataViewRowState.Added);
					for (int i = 0; i < rows.Length; RRole_accessSchemeDO.Insert(row_RRole_accessScheme, cn, tx),i++)
						row_RRole_accessScheme = (DSSecurity.RRole_accessScheme)rows[i];
					//---------------------------------------------- UPDATE ROWS
					rows = dt_CDomain.Select("", "", DataViewRowState.ModifiedCurrent);
					// ModifiedCurrent gives the current version of each edited row, so the data
					// objects see the new values. A row added in this data set stays in Added
					// state even after further edits, so only the insert pass writes it, never
					// this one.
					for (int i = 0; i < rows.Length; CDomainDO.Update(row_CDomain, cn, tx),i++)
						row_CDomain = (DSSecurity.CDomain)rows[i];
					rows = dt_COrgUnit.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; COrgUnitDO.Update(row_COrgUnit, cn, tx),i++)
						row_COrgUnit = (DSSecurity.COrgUnit)rows[i];
					rows = dt_CGroup.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CGroupDO.Update(row_CGroup, cn, tx),i++)
						row_CGroup = (DSSecurity.CGroup)rows[i];
					rows = dt_CUser.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CUserDO.Update(row_CUser, cn, tx),i++)
						row_CUser = (DSSecurity.CUser)rows[i];
					rows = dt_COrgUnitCategory.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; COrgUnitCategoryDO.Update(row_COrgUnitCategory, cn, tx),i++)
						row_COrgUnitCategory = (DSSecurity.COrgUnitCategory)rows[i];
					rows = dt_CRole.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CRoleDO.Update(row_CRole, cn, tx),i++)
						row_CRole = (DSSecurity.CRole)rows[i];
					rows = dt_CService.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CServiceDO.Update(row_CService, cn, tx),i++)
						row_CService = (DSSecurity.CService)rows[i];
					rows = dt_CDataDomain.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CDataDomainDO.Update(row_CDataDomain, cn, tx),i++)
						row_CDataDomain = (DSSecurity.CDataDomain)rows[i];
					rows = dt_CDataAccessFilter.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CDataAccessFilterDO.Update(row_CDataAccessFilter, cn, tx),i++)
						row_CDataAccessFilter = (DSSecurity.CDataAccessFilter)rows[i];
					rows = dt_CDataAccessScheme.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CDataAccessSchemeDO.Update(row_CDataAccessScheme, cn, tx),i++)
						row_CDataAccessScheme = (DSSecurity.CDataAccessScheme)rows[i];
					rows = dt_CDataItem.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CDataItemDO.Update(row_CDataItem, cn, tx),i++)
						row_CDataItem = (DSSecurity.CDataItem)rows[i];
					rows = dt_CGroupInDomain.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; CGroupInDomainDO.Update(row_CGroupInDomain, cn, tx),i++)
						row_CGroupInDomain = (DSSecurity.CGroupInDomain)rows[i];
					rows = dt_RDataAccessScheme_items.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RDataAccessScheme_itemsDO.Update(row_RDataAccessScheme_items, cn, tx),i++)
						row_RDataAccessScheme_items = (DSSecurity.RDataAccessScheme_items)rows[i];
					rows = dt_RDataDomain_categories.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RDataDomain_categoriesDO.Update(row_RDataDomain_categories, cn, tx),i++)
						row_RDataDomain_categories = (DSSecurity.RDataDomain_categories)rows[i];
					rows = dt_RRole_inDomain.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RRole_inDomainDO.Update(row_RRole_inDomain, cn, tx),i++)
						row_RRole_inDomain = (DSSecurity.RRole_inDomain)rows[i];
					rows = dt_RRole_inCategory.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RRole_inCategoryDO.Update(row_RRole_inCategory, cn, tx),i++)
						row_RRole_inCategory = (DSSecurity.RRole_inCategory)rows[i];
					rows = dt_ROrgUnitCategory_assignedToOU.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; ROrgUnitCategory_assignedToOUDO.Update(row_ROrgUnitCategory_assignedToOU, cn, tx),i++)
						row_ROrgUnitCategory_assignedToOU = (DSSecurity.ROrgUnitCategory_assignedToOU)rows[i];
					rows = dt_RGroup_hasUser.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RGroup_hasUserDO.Update(row_RGroup_hasUser, cn, tx),i++)
						row_RGroup_hasUser = (DSSecurity.RGroup_hasUser)rows[i];
					rows = dt_RRole_assignedToOU.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RRole_assignedToOUDO.Update(row_RRole_assignedToOU, cn, tx),i++)
						row_RRole_assignedToOU = (DSSecurity.RRole_assignedToOU)rows[i];
					rows = dt_RRole_forGroup.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RRole_forGroupDO.Update(row_RRole_forGroup, cn, tx),i++)
						row_RRole_forGroup = (DSSecurity.RRole_forGroup)rows[i];
					rows = dt_RService_hasRole.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RService_hasRoleDO.Update(row_RService_hasRole, cn, tx),i++)
						row_RService_hasRole = (DSSecurity.RService_hasRole)rows[i];
					rows = dt_ROrgUnit_domains.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; ROrgUnit_domainsDO.Update(row_ROrgUnit_domains, cn, tx),i++)
						row_ROrgUnit_domains = (DSSecurity.ROrgUnit_domains)rows[i];
					rows = dt_RRole_accessScheme.Select("", "", DataViewRowState.ModifiedCurrent);
					for (int i = 0; i < rows.Length; RRole_accessSchemeDO.Update(row_RRole_accessScheme, cn, tx),i++)
						row_RRole_accessScheme = (DSSecurity.RRole_accessScheme)rows[i];
					//---------------------------------------------- DELETE ROWS (in order preserving referential integrety)
					rows = dt_RRole_accessScheme.Select("", "", DataViewRowState.Deleted);
					// The delete pass runs link tables first and core tables after, the reverse of
					// the insert pass. ADO.NET only exposes a Deleted row's values through its
					// Original version; reading its current version throws. A row that was added
					// and then deleted before this commit is detached rather than Deleted, so none
					// of the three passes sees it.
					for (int i = 0; i < rows.Length; RRole_accessSchemeDO.Delete(row_RRole_accessScheme, userName, cn, tx),i++)
						row_RRole_accessScheme = (DSSecurity.RRole_accessScheme)rows[i];
					rows = dt_RRole_inDomain.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RRole_inDomainDO.Delete(row_RRole_inDomain, userName, cn, tx),i++)
						row_RRole_inDomain = (DSSecurity.RRole_inDomain)rows[i];
					rows = dt_ROrgUnit_domains.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; ROrgUnit_domainsDO.Delete(row_ROrgUnit_domains, userName, cn, tx),i++)
						row_ROrgUnit_domains = (DSSecurity.ROrgUnit_domains)rows[i];
					rows = dt_RRole_inCategory.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RRole_inCategoryDO.Delete(row_RRole_inCategory, userName, cn, tx),i++)
						row_RRole_inCategory = (DSSecurity.RRole_inCategory)rows[i];
					rows = dt_ROrgUnitCategory_assignedToOU.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; ROrgUnitCategory_assignedToOUDO.Delete(row_ROrgUnitCategory_assignedToOU, userName, cn, tx),i++)
						row_ROrgUnitCategory_assignedToOU = (DSSecurity.ROrgUnitCategory_assignedToOU)rows[i];
					rows = dt_RGroup_hasUser.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RGroup_hasUserDO.Delete(row_RGroup_hasUser, userName, cn, tx),i++)
						row_RGroup_hasUser = (DSSecurity.RGroup_hasUser)rows[i];
					rows = dt_RRole_assignedToOU.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RRole_assignedToOUDO.Delete(row_RRole_assignedToOU, userName, cn, tx),i++)
						row_RRole_assignedToOU = (DSSecurity.RRole_assignedToOU)rows[i];
					rows = dt_RRole_forGroup.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RRole_forGroupDO.Delete(row_RRole_forGroup, userName, cn, tx),i++)
						row_RRole_forGroup = (DSSecurity.RRole_forGroup)rows[i];
					rows = dt_RService_hasRole.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RService_hasRoleDO.Delete(row_RService_hasRole, userName, cn, tx),i++)
						row_RService_hasRole = (DSSecurity.RService_hasRole)rows[i];
					rows = dt_RDataDomain_categories.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RDataDomain_categoriesDO.Delete(row_RDataDomain_categories, userName, cn, tx),i++)
						row_RDataDomain_categories = (DSSecurity.RDataDomain_categories)rows[i];
					rows = dt_RDataAccessScheme_items.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; RDataAccessScheme_itemsDO.Delete(row_RDataAccessScheme_items, userName, cn, tx),i++)
						row_RDataAccessScheme_items = (DSSecurity.RDataAccessScheme_items)rows[i];
					// Core deletes start only after all eleven link tables are done.
					// CGroupInDomain and CDataAccessScheme are removed before CGroup, CRole and
					// the other core tables.
					rows = dt_CGroupInDomain.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CGroupInDomainDO.Delete(row_CGroupInDomain, userName, cn, tx),i++)
						row_CGroupInDomain = (DSSecurity.CGroupInDomain)rows[i];
					rows = dt_CDataAccessScheme.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CDataAccessSchemeDO.Delete(row_CDataAccessScheme, userName, cn, tx),i++)
						row_CDataAccessScheme = (DSSecurity.CDataAccessScheme)rows[i];
					rows = dt_CGroup.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CGroupDO.Delete(row_CGroup, userName, cn, tx),i++)
						row_CGroup = (DSSecurity.CGroup)rows[i];
					rows = dt_CUser.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CUserDO.Delete(row_CUser, userName, cn, tx),i++)
						row_CUser = (DSSecurity.CUser)rows[i];
					rows = dt_CRole.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CRoleDO.Delete(row_CRole, userName, cn, tx),i++)
						row_CRole = (DSSecurity.CRole)rows[i];
					rows = dt_COrgUnitCategory.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; COrgUnitCategoryDO.Delete(row_COrgUnitCategory, userName, cn, tx),i++)
						row_COrgUnitCategory = (DSSecurity.COrgUnitCategory)rows[i];
					rows = dt_CService.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CServiceDO.Delete(row_CService, userName, cn, tx),i++)
						row_CService = (DSSecurity.CService)rows[i];
					rows = dt_COrgUnit.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; COrgUnitDO.Delete(row_COrgUnit, userName, cn, tx),i++)
						row_COrgUnit = (DSSecurity.COrgUnit)rows[i];
					// CDomain is deleted here, after COrgUnit, although it was the very first
					// table in the insert pass.
					rows = dt_CDomain.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CDomainDO.Delete(row_CDomain, userName, cn, tx),i++)
						row_CDomain = (DSSecurity.CDomain)rows[i];
					rows = dt_CDataAccessFilter.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CDataAccessFilterDO.Delete(row_CDataAccessFilter, userName, cn, tx),i++)
						row_CDataAccessFilter = (DSSecurity.CDataAccessFilter)rows[i];
					rows = dt_CDataItem.Select("", "", DataViewRowState.Deleted);
					for (int i = 0; i < rows.Length; CDataItemDO.Delete(row_CDataItem, userName, cn, tx),i++)
						row_CDataItem = (DSSecurity.CDataItem)rows[i];
					rows = dt_CDataDomain.Select("", "", DataViewRowState.Deleted);
					// CDataDomain is the final step, after CDataAccessFilter and CDataItem, the
					// same closing order as in TruncateDatabase.
					for (int i = 0; i < rows.Length; CDataDomainDO.Delete(row_CDataDomain, userName, cn, tx),i++)
						row_CDataDomain = (DSSecurity.CDataDomain)rows[i];
				}
			}
			finally { CloseConnection(); }
		}


		/// <summary>
		/// Stamps the caller's name on changed rows, then opens and closes the connection under
		/// SQLTX. Whatever ds holds, it issues no row commands of its own.
		/// </summary>
		public void CommitImport(DSSecurity ds)
		{
			string userName = PrincipalName;
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);
			try
			{
				SqlConnection cn = OpenSQLConnection();
				SqlTransaction tx = SQLTX;
				
				if (ds != null)
				{
				}
			}
			finally { CloseConnection(); }
		}

		public Guid GetOrgUnitCategoryId(string alias)
		{
			Guid retVal;
			// The command is created without a connection or transaction, and both are attached
			// inside the try. That way CloseConnection in the finally block runs even if opening
			// fails. The using block then disposes the command after the connection has been
			// closed.
			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenSQLConnection();
					cmd.Transaction = SQLTX;	// transaction is needed to avoid deadlocks (O/R Mapping SELECT queries needs the transaction)
					cmd.CommandText = "Security_SPBMR_GetOrgUnitCategoryId";
					DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
					// Added with a null value and marked Output so that the procedure fills it.
					// Size 0 does no harm because uniqueidentifier has a fixed length.
					SqlParameter output_C_OID = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
					output_C_OID.Direction = ParameterDirection.Output;
					cmd.ExecuteNonQuery();
					// Mapping DBNull to Guid.Empty lets the method return a non-nullable Guid. A
					// caller can detect an unknown alias by comparing the result with Guid.Empty,
					// and any other value is unboxed with a direct cast.
					if (output_C_OID.Value is System.DBNull)	// the store procedure will return NULL when when no rows are found
						retVal = Guid.Empty;
					else retVal = (Guid)output_C_OID.Value;
				}
				finally
				{
					// Closes the connection even when ExecuteNonQuery or the cast throws. With no
					// catch, the exception then continues to the caller.
					CloseConnection();
				}
			}
			// retVal is definitely assigned here: both branches of the if set it, and any
			// exception leaves the method before this line.
			return retVal;
		}

		/// <summary>
		/// Same lookup pattern as GetOrgUnitCategoryId, through Security_SPBMR_GetOrgUnitId. The
		/// org unit is identified by its own alias together with its domain's alias, both sent as
		/// NVarChar with size 20.
		/// </summary>
		public Guid GetOrgUnitId(string alias, string domainAlias)
		{
			Guid retVal;
			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenSQLConnection();
					cmd.Transaction = SQLTX;	// transaction is needed to avoid deadlocks (O/R Mapping SELECT queries needs the transaction)
					cmd.CommandText = "Security_SPBMR_GetOrgUnitId";
					DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
					// Both aliases must be given: the procedure gets the pair, so the same org
					// unit alias under a different domain alias is a separate lookup.
					DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					SqlParameter output_C_OID = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
					output_C_OID.Direction = ParameterDirection.Output;
					cmd.ExecuteNonQuery();
					if (output_C_OID.Value is System.DBNull)	// the store procedure will return NULL when when no rows are found
						retVal = Guid.Empty;
					else retVal = (Guid)output_C_OID.Value;
				}
				finally
				{
					CloseConnection();
				}
			}
			return retVal;
		}

		/// <summary>
		/// Same pattern for a user identified by signature and domain alias, through
		/// Security_SPBMR_GetUserId. The one difference is that a failure while converting the
		/// output value is rethrown as an ApplicationException carrying extra context.
		/// </summary>
		public Guid GetUserId(string signature, string domainAlias)
		{
			Guid retVal;
			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = OpenSQLConnection();
					cmd.Transaction = SQLTX;	// transaction is needed to avoid deadlocks (O/R Mapping SELECT queries needs the transaction)
					cmd.CommandText = "Security_SPBMR_GetUserId";
					DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
					DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					SqlParameter output_C_OID = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
					output_C_OID.Direction = ParameterDirection.Output;
					cmd.ExecuteNonQuery();
					// Only the conversion is wrapped, not ExecuteNonQuery, so errors raised by the
					// procedure itself propagate unchanged. If the cast fails, the new message
					// joins several parts: the original message, the type name of the parameter
					// object, and the parameter's text form (its ParameterName for a
					// SqlParameter). It ends with the signature in quotes, e.g. signature: 'abc'.
					// The original exception is not attached as InnerException.
					try
					{
						if (output_C_OID.Value is System.DBNull)	// the store procedure will return NULL when when no rows are found
							retVal = Guid.Empty;
						else retVal = (Guid)output_C_OID.Value;
					}
					catch (Exception exc) { throw new ApplicationException(exc.Message + " " + output_C_OID.GetType().ToString() + " " + output_C_OID.ToString() + " signature: '" + signature + "'"); }
				}
				finally
				{
					// Runs after the inner catch has thrown, so the connection is already closed
					// when the ApplicationException leaves the method.
					CloseConnection();
				}
			}
			return retVal;
		}
	}
}
