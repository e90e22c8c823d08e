/*
 * Reads organisation-unit categories, their roles, organisation units and related domain, group
 * and user rows from Oracle stored procedures into a typed DSSecurity dataset. Each query method
 * builds a stored-procedure command bound by name and adds its input parameters. It then adds one
 * output ref cursor per result set and maps the adapter's default names "Table", "Table1"… onto
 * dataset tables in cursor order. It fills with constraints switched off and switches them back on
 * afterwards. The connection comes from OpenOracleConnection and is released by CloseConnection in
 * a finally block. Failures are logged with the first row error found and rethrown, and
 * GetRolesForOrgUnitCategories builds its result by merging one query per category.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Security;
using System.Security.Principal;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Encapsulates all data-access methods for Security in Oracle.
	/// </summary>
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
	{
		/// <summary>
		/// Fetches the categories linked to a role, chosen by id or alias, into COrgUnitCategory,
		/// CRole and RRole_inCategory; includeRelatedConcepts is passed to the procedure as a
		/// Decimal parameter.
		/// </summary>
		public DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			string[] datatablenames = null;
			// The command starts with no text and no connection; both are set inside the try, so a
			// failure while opening the connection still reaches the catch and the finally.
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					// With BindByName on, parameters are matched to the procedure by name, not by
					// position, so the order of the AddParameter calls need not follow the
					// procedure's signature.
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetOrgUnitCat_5";
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);
					// An empty Guid is sent as a database null rather than as its value, and a
					// null alias likewise becomes a null parameter.
					if (roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, roleId);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, null);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					// Each ref cursor yields one result set, and the adapter names them "Table",
					// "Table1", "Table2" in that order. The mappings below must list the dataset
					// tables in the same order as the procedure opens cv_1, cv_2 and cv_3.
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					da.SelectCommand = command;
					// FillDS receives these names in the same order as the mappings, so adding or
					// reordering a cursor means changing both lists together.
					datatablenames = new string[] {"COrgUnitCategory", "CRole", "RRole_inCategory"};
                    DataObjectUtilityOracle.CreateTableMappingsFromParameters(da, command);
					da.TableMappings.Add("Table", "COrgUnitCategory");
					da.TableMappings.Add("Table1", "CRole");
					da.TableMappings.Add("Table2", "RRole_inCategory");
					// A returned table or column with no counterpart in the typed DSSecurity
					// schema raises an exception instead of being added silently, so the
					// procedure's output columns must match the dataset definition.
					da.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are off while the cursors load, so relation rows can arrive
					// before or without their parent rows. Switching them back on checks
					// everything at once. If a row breaks a constraint, ADO.NET throws and marks
					// the offending rows with RowError, which the catch block reports.
					ds.EnforceConstraints = false;
					FillDS(datatablenames, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					// The message is extended with the first row that carries a RowError, giving
					// for example "<exception message>, In table CRole: <row error>". When no row
					// has an error, the message stays as it was.
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					// The log entry names the method through reflection and records the current
					// principal's identity. Callers then receive a plain Exception that carries
					// only the combined message.
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					// Runs on success and failure alike; the command itself is disposed when the
					// using block ends.
					CloseConnection();
				}
			}
			// On success the dataset holds the filled tables with constraints enforced.
			return ds;
		}


		/// <summary>
		/// Fetches the categories assigned to an organisation unit, chosen by id or alias, into
		/// COrgUnitCategory, CDomain, COrgUnit and ROrgUnitCategory_assignedToOU.
		/// </summary>
		public DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, string alias, string domainAlias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			string[] datatablenames = null;
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetOrgUnitCat_6";
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);
					if (ouId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, ouId);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, null);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					// domainAlias has no null branch; it is passed as given, so a null value
					// reaches the procedure as a null-valued parameter.
					DataObjectUtilityOracle.AddParameter(command, "p_mDomainAlias", OracleDbType.NVarchar2, 20, domainAlias);
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// These four names follow the cursor order cv_1 to cv_4 and the Table to
					// Table3 mappings below.
					datatablenames = new string[] {"COrgUnitCategory", "CDomain", "COrgUnit", "ROrgUnitCategory_assignedToOU"};

					da.SelectCommand = command;
					da.TableMappings.Add("Table", "COrgUnitCategory");
					da.TableMappings.Add("Table1", "CDomain");
					da.TableMappings.Add("Table2", "COrgUnit");
					da.TableMappings.Add("Table3", "ROrgUnitCategory_assignedToOU");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					FillDS(datatablenames, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Searches categories by up to three text filters and loads the single result set into
		/// COrgUnitCategory. A null filter is sent as a null parameter.
		/// </summary>
		public DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike)
		{
			DSSecurity ds = new DSSecurity();
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetOrgUnitCat_3";
					da.SelectCommand = command;
					// Parameter sizes are 20 for alias, 128 for name and 1024 for description, so
					// longer input values are handed to the provider with those declared sizes.
					if (aliasLike != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, aliasLike);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					if (nameLike != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mName", OracleDbType.NVarchar2, 128, nameLike);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mName", OracleDbType.NVarchar2, 128, null);
					// Both branches pass descriptionLike, which has the same effect as the other
					// filters: the value when set, null otherwise.
					if (descriptionLike != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mDescription", OracleDbType.NVarchar2, 1024, descriptionLike);
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					string datatablename = "COrgUnitCategory";
                    DataObjectUtilityOracle.CreateTableMappingsFromParameters(da, command);
					da.TableMappings.Add("Table", "COrgUnitCategory");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					// Here FillDS is called with a single table name rather than an array,
					// matching the one cursor.
					FillDS(datatablename, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Loads one category by id or alias into COrgUnitCategory. With neither given, an empty
		/// dataset is returned at once and no connection is opened.
		/// </summary>
		public DSSecurity GetOrgUnitCategory(Guid catId, string alias)
		{
			if (catId == Guid.Empty && alias == null) //bad paramteres
				return new DSSecurity();
			
			DSSecurity ds = new DSSecurity();
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					// Only cv_1 is declared below, so the procedure is expected to return exactly
					// one result set, mapped to COrgUnitCategory.
					command.CommandText = "Security_SPBMR_GetOrgUnitCateg"; 
					da.SelectCommand = command;
					if (catId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, catId);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, null);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					string datatablename = "COrgUnitCategory";
					da.TableMappings.Add("Table", "COrgUnitCategory");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					FillDS(datatablename, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Fetches the roles in one category, chosen by id or alias, into CRole, COrgUnitCategory
		/// and RRole_inCategory. Note that CRole comes first here, unlike the role-to-category
		/// query above.
		/// </summary>
		public DSSecurity GetRolesForOrgUnitCategory(Guid catId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			string[] datatablenames = null;
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetRolesForOrgU"; 
					
					if (catId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, catId);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, null);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					// The flag is added after the id and alias; because binding is by name, its
					// position in the parameter list has no effect.
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);

					da.SelectCommand = command;

					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Order matches cv_1 to cv_3: roles, then categories, then the relation rows.
					datatablenames = new string[] {"CRole", "COrgUnitCategory", "RRole_inCategory"};

					da.TableMappings.Add("Table", "CRole");
					da.TableMappings.Add("Table1", "COrgUnitCategory");
					da.TableMappings.Add("Table2", "RRole_inCategory");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					FillDS(datatablenames, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Calls GetRolesForOrgUnitCategory once per id, with a null alias, and merges each result
		/// into one dataset. Each call opens and closes its own connection. An empty array returns
		/// an empty dataset. An exception from any call propagates, and the rows merged so far are
		/// not returned.
		/// </summary>
		public DSSecurity GetRolesForOrgUnitCategories(Guid[] catIds, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			foreach (Guid catId in catIds)
			{
				DSSecurity catDs = GetRolesForOrgUnitCategory(catId, null, includeRelatedConcepts);
				// Merge matches incoming rows to existing ones by primary key where the tables
				// define one. A role that belongs to two categories is therefore combined rather
				// than added twice.
				ds.Merge((DataSet) catDs);
			}
			return ds;
		}


		/// <summary>
		/// Fetches the organisation units in one category, chosen by id or alias, into CDomain,
		/// COrgUnit, COrgUnitCategory and ROrgUnitCategory_assignedToOU.
		/// </summary>
		public DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();
			string[] dataTablenames = null;
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetOrgUnitsForO";
					// Unlike the other queries, an empty id or a null alias leaves the parameter
					// out of the command entirely instead of sending null. The call then depends
					// on how the procedure treats an absent argument.
					if (catId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, catId);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0, includeRelatedConcepts);

					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Order matches cv_1 to cv_4 and the Table to Table3 mappings that follow.
					dataTablenames = new string[] {"CDomain", "COrgUnit", "COrgUnitCategory", "ROrgUnitCategory_assignedToOU"};
					da.SelectCommand = command;
					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "COrgUnitCategory");
					da.TableMappings.Add("Table3", "ROrgUnitCategory_assignedToOU");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					FillDS(dataTablenames, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Loads one organisation unit by id or alias, optionally narrowed by domain alias. It
		/// returns an empty dataset without touching the database when neither id nor alias is
		/// given.
		/// </summary>
		public DSSecurity GetOrgUnit(Guid ouId, string alias, string domainAlias, bool includeGroups, bool includeUsers, bool includeDomains)
		{
			if (ouId == Guid.Empty && alias == null) //bad paramteres
				return new DSSecurity();
			
			DSSecurity ds = new DSSecurity();
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					command.Connection = OpenOracleConnection();
					command.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					command.CommandText = "Security_SPBMR_GetOrgUnit";
					da.SelectCommand = command;
					if (ouId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, ouId);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_C_OID", OracleDbType.Raw, 16, null);
					if (alias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mAlias", OracleDbType.NVarchar2, 20, null);
					if (domainAlias != null)
						DataObjectUtilityOracle.AddParameter(command, "p_mDomainAlias", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(command, "p_mDomainAlias", OracleDbType.NVarchar2, 20, null);
					// The three include flags are handed to the procedure as Decimal parameters.
					// All seven cursors are declared either way, so the procedure still returns
					// seven result sets whichever flags are set.
					DataObjectUtilityOracle.AddParameter(command, "p_includeGroups", OracleDbType.Decimal, 0, includeGroups);
					DataObjectUtilityOracle.AddParameter(command, "p_includeUsers", OracleDbType.Decimal, 0, includeUsers);
					DataObjectUtilityOracle.AddParameter(command, "p_includeDomains", OracleDbType.Decimal, 0, includeDomains);
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Seven tables in cursor order cv_1 to cv_7: domain, unit, groups, users,
					// group membership, data domains and unit-to-data-domain links. The Table to
					// Table6 mappings below must keep this order.
					string[] datatablenames = new string[] {"CDomain", "COrgUnit", "CGroup", "CUser", "RGroup_hasUser", "CDataDomain", "ROrgUnit_domains"};
					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CGroup");
					da.TableMappings.Add("Table3", "CUser");
					da.TableMappings.Add("Table4", "RGroup_hasUser");
					da.TableMappings.Add("Table5", "CDataDomain");
					da.TableMappings.Add("Table6", "ROrgUnit_domains");
					da.MissingSchemaAction = MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
					FillDS(datatablenames, ds, command, da);
					ds.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errorMessage = ex.Message;
					DataRow[] errors = DSFUtility.GetRowsWithErrors(ds);
					if (errors.Length >= 0)
					{
						foreach (DataRow row in errors)
						{
							if (row.RowError.Length > 0)
							{
								errorMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break; // for now take only first error we find, for better performance
							}
						}
					}
					BSLog.LogError(string.Format("SecurityOracleDF.{0}", MethodBase.GetCurrentMethod().Name), errorMessage, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errorMessage);
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}
	}
}
