/*
 * Reads security records (groups, roles, and their links to users, services, domains and org
 * units) from Oracle stored procedures into a typed DSSecurity dataset. Every public method
 * follows the same sequence. It builds a stored-procedure command on a connection opened through
 * the base class and binds named inputs plus one output ref cursor per result table. It then maps
 * the adapter's default table names onto dataset tables and fills with constraints switched off,
 * then back on. On failure it logs the message under the current principal, appends the first row
 * error, rethrows, and always closes the base-class connection in finally.
 */
using System;
using System.Data;
using System.Security.Principal;

using Oracle.DataAccess.Client; 

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	public partial class SecurityOracleDF : DataFacadeOracleBase , ISecurityDF
	{
		/// <summary>
		/// Searches groups by four pattern strings and two flags, and returns five related tables
		/// (domains, org units, groups, users, group-user links) in one dataset filled from a
		/// single procedure call.
		/// </summary>
		public DSSecurity GetGroups(
			string aliasLike,
			string nameLike,
			string descriptionLike,
			string responsibleLike,
			bool includeUsers,
			bool andCondition
			)
		{
			// The dataset is created outside the try so the catch block can still read row errors
			// from whatever was loaded before a failure.
			DSSecurity ds = new DSSecurity();

			// The command starts with no text and no connection; both are assigned inside the try,
			// so a failure to open the connection is also logged and rethrown.
			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					// ODP.NET binds parameters by position unless BindByName is set, so this lets
					// the parameters be added in any order as long as their names match the
					// procedure's.
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					selectCommand.CommandText = "Security_SPBMR_GetGroups";
					dataAdapter.SelectCommand = selectCommand;

					// The four pattern arguments are added by the shared helper
					// AddGroupQueryParams, which gives all group searches the same parameter set.
					AddGroupQueryParams(selectCommand, aliasLike, nameLike, descriptionLike, responsibleLike);

					DataObjectUtilityOracle.AddParameter(selectCommand, "p_includeUsers", OracleDbType.Boolean, 0, includeUsers);
					DataObjectUtilityOracle.AddParameter(selectCommand, "p_andCondition", OracleDbType.Boolean, 0, andCondition);

					// Each ref cursor comes back as its own result set, in parameter order, and
					// the adapter names them Table, Table1, Table2 and so on; that order must
					// match the mappings below.
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

					// Passed to FillDS in the same order as the mappings, CDomain first through
					// RGroup_hasUser last.
					string[] tableNames = new string[]{"CDomain", "COrgUnit", "CGroup", "CUser", "RGroup_hasUser"};

					// Maps the first result set (cv_1) to CDomain; Table1 to Table4 follow cv_2 to
					// cv_5 in turn.
					dataAdapter.TableMappings.Add("Table", "CDomain");
					dataAdapter.TableMappings.Add("Table1", "COrgUnit");
					dataAdapter.TableMappings.Add("Table2", "CGroup");
					dataAdapter.TableMappings.Add("Table3", "CUser");
					dataAdapter.TableMappings.Add("Table4", "RGroup_hasUser");


					// With Error, the fill throws if a result set brings a column that
					// DSSecurity's schema does not define, instead of silently adding it.
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					FillDS(tableNames, ds, selectCommand, dataAdapter);
					// Turning constraints back on checks every loaded row at once; a violation
					// throws ConstraintException and sets RowError on the offending rows, which
					// the catch block reads.
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					// The composed message starts with the exception text and gets at most one row
					// error added.
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					// DSFUtility.GetRowsWithErrors collects rows flagged during the fill or the
					// constraint check.
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								// Example: a group row whose parent domain is missing yields
								// "<exception text>, In table CGroup: <row error>"; the break
								// stops after this first row, so later row errors are not
								// reported.
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					// Reflection supplies the method name, so the log source reads e.g.
					// "SecurityOracleDF.GetGroups"; the current principal's identity name is
					// logged with it.
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					// Rethrown as a plain Exception carrying the composed message.
					throw new Exception(message);
				}
				finally
				{
					// Runs on success and failure alike, so the base-class connection opened above
					// is released before the using block disposes the command.
					base.CloseConnection();
				}
			}

			// On success the dataset holds all mapped tables with constraints enforced.
			return ds;
		}

		/// <summary>
		/// Loads the groups assigned to a role, identified by id or alias, with their domains, org
		/// units, the role and the role-group links.
		/// </summary>
		public DSSecurity GetGroupsForRole(
			Guid roleId,
			string alias,
			bool includeRelatedConcepts
			)
		{
			DSSecurity ds = new DSSecurity();

			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					selectCommand.CommandText = "Security_SPBMR_GetGroupsForRol";
					// Guid.Empty stands for "no id": null is passed instead, so the procedure can
					// match on the alias alone.
					if(roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, roleId);
					else 
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, null);

					// A null alias is passed as null; an empty string is not treated as missing
					// and is sent as is.
					if(alias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, null);

					// The flag goes to the procedure as an Oracle boolean; the five cursors below
					// are bound regardless of its value.
					DataObjectUtilityOracle.AddParameter(selectCommand, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					
					dataAdapter.SelectCommand = selectCommand;

					// Five cursors map, in order, to CDomain, COrgUnit, CGroup, CRole and
					// RRole_forGroup.
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					string[] tableNames = new string[]{"CDomain", "COrgUnit", "CGroup", "CRole", "RRole_forGroup"};

					dataAdapter.TableMappings.Add("Table", "CDomain");
					dataAdapter.TableMappings.Add("Table1", "COrgUnit");
					dataAdapter.TableMappings.Add("Table2", "CGroup");
					dataAdapter.TableMappings.Add("Table3", "CRole");
					dataAdapter.TableMappings.Add("Table4", "RRole_forGroup");

					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					// Link rows in RRole_forGroup may load before or alongside their parent rows,
					// which is why the check waits until FillDS returns.
					FillDS(tableNames, ds, selectCommand, dataAdapter);
					ds.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					base.CloseConnection();
				}
			}
			return ds;
		}

		

		/// <summary>
		/// Loads groups reachable from a service, identified by id or alias, together with related
		/// domains, org units, roles and link tables from seven result sets.
		/// </summary>
		public DSSecurity GetGroupsForService(
			Guid serviceId,
			string alias,
			bool includeRelatedConcepts
			)
		{
			DSSecurity ds = new DSSecurity();

			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					// The procedure name is a verbatim string but has no escapes, so it reads the
					// same as a normal literal.
					selectCommand.CommandText = @"Security_SPBMR_GetGroupsForSer";

					// As for roles, an empty service id becomes null so the lookup can rely on the
					// alias.
					if(serviceId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, serviceId);
					else 
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, null);

					if(alias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(selectCommand, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					dataAdapter.SelectCommand = selectCommand;
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Seven output cursors mean seven result sets, Table through Table6, each
					// picked up by the mapping with the matching index.
					selectCommand.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					string[] tableNames = new string[]{"CDomain", "COrgUnit", "CGroup", "CService", "CRole", "RService_hasRole" ,"RRole_forGroup"};

					dataAdapter.TableMappings.Add("Table", "CDomain");
					dataAdapter.TableMappings.Add("Table1", "COrgUnit");
					dataAdapter.TableMappings.Add("Table2", "CUser");
					dataAdapter.TableMappings.Add("Table3", "CRole");
					dataAdapter.TableMappings.Add("Table4", "CGroup");
					dataAdapter.TableMappings.Add("Table5", "RGroup_hasUser");
					dataAdapter.TableMappings.Add("Table6", "RRole_forGroup");

					// Any result set whose columns DSSecurity's schema lacks makes the fill fail
					// and enter the catch block.
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					FillDS(tableNames, ds, selectCommand, dataAdapter);
					ds.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					base.CloseConnection();
				}
			}
			return ds;
		}

		/// <summary>
		/// Loads a single role by id or alias into the CRole table only.
		/// </summary>
		public DSSecurity GetRole(
			Guid roleId,
			string alias)
		{
			// With neither identifier given, an empty dataset is returned without opening a
			// connection or calling the procedure.
			if(roleId == Guid.Empty && alias == null)
				return new DSSecurity();

			// A role that matches nothing still returns this dataset, with CRole empty.
			DSSecurity ds = new DSSecurity();

			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					selectCommand.CommandText = "Security_SPBMR_GetRole";
					if(roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, roleId);
					else 
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, null);

					if(alias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, null);

					// One cursor, mapped from Table to CRole, so the single-name FillDS overload
					// is used.
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					string tableName = "CRole";

					dataAdapter.SelectCommand = selectCommand;
					dataAdapter.TableMappings.Add("Table", "CRole");
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					// Only one table is filled, yet constraints are still toggled so the CRole
					// rows are checked against DSSecurity's schema when enforcement resumes.
					FillDS(tableName, ds, selectCommand, dataAdapter);
					ds.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					base.CloseConnection();
				}
			}
			return ds;
		}

		/// <summary>
		/// Loads roles for a service by id or alias, returning the roles, the service and the
		/// service-role links.
		/// </summary>
		public DSSecurity GetRolesForService(
			Guid serviceId,
			string alias,
			bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					selectCommand.CommandText = "Security_SPBMR_GetRolesForServ";
					// An empty service id is sent as null so the match can rest on the alias.
					if(serviceId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, serviceId);
					else 
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, null);

					if(alias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(selectCommand, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					dataAdapter.SelectCommand = selectCommand;
					// Three cursors map, in order, to CRole, CService and RService_hasRole.
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					string[] tableNames = new string[]{"CRole", "CService", "RService_hasRole"};

					dataAdapter.TableMappings.Add("Table", "CRole");
					dataAdapter.TableMappings.Add("Table1", "CService");
					dataAdapter.TableMappings.Add("Table2", "RService_hasRole");
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					FillDS(tableNames, ds, selectCommand, dataAdapter);
					// If a link row refers to a role or service that did not load, enabling
					// constraints throws and the catch reports the first such row.
					ds.EnforceConstraints = true;
				
				}
				catch (Exception ex)
				{
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					base.CloseConnection();
				}
			}

			return ds;
		}

		

		/// <summary>
		/// Loads roles assigned to an org unit, identified by id or alias and optionally narrowed
		/// by a domain alias, along with domains, org units and the role-unit links.
		/// </summary>
		public DSSecurity GetRolesForOrgUnit(
			Guid orgUnitId,
			string alias,
			string domainAlias,
			bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			
			OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			using(selectCommand)
			{
				try
				{
					selectCommand.Connection = base.OpenOracleConnection();
					selectCommand.BindByName = true;
					OracleDataAdapter dataAdapter = new OracleDataAdapter();    
					selectCommand.CommandText = "Security_SPBMR_GetRolesForOr_6";
					if(orgUnitId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, orgUnitId);
					else 
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_C_OID", OracleDbType.Raw, 16, null);

					if(alias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mAlias", OracleDbType.Varchar2, 20, null);

					// The domain alias is a third optional input; null is passed when it is
					// absent, like the unit alias.
					if(domainAlias!=null)
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(selectCommand, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(selectCommand, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					dataAdapter.SelectCommand = selectCommand;
					// Four cursors map, in order, to CRole, CDomain, COrgUnit and
					// RRole_assignedToOU.
					selectCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					selectCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					string[] tableNames = new string[]{"CRole", "CDomain", "COrgUnit", "RRole_assignedToOU"};

					dataAdapter.TableMappings.Add("Table", "CRole");
					dataAdapter.TableMappings.Add("Table1", "CDomain");
					dataAdapter.TableMappings.Add("Table2", "COrgUnit");
					dataAdapter.TableMappings.Add("Table3", "RRole_assignedToOU");
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					// disable the referential integrety check so we can insert related tables at the same time
					ds.EnforceConstraints = false;
					FillDS(tableNames, ds, selectCommand, dataAdapter);
					// Re-enabling constraints checks RRole_assignedToOU rows against the roles and
					// org units loaded with them.
					ds.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string message = ex.Message;

					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if(rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								message += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}		
					}			
			
					BSLog.LogError("SecurityOracleDF." + System.Reflection.MethodInfo.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					// The connection is closed here even when the procedure or the constraint
					// check fails.
					base.CloseConnection();
				}
			}
			return ds;
		}		
	}
}
