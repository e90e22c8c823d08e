/*
 * Runs security checks and lookups against Oracle stored procedures, binding every parameter by
 * name. Each boolean check opens a connection, binds Guid keys as 16-byte Raw values or null and
 * aliases as Varchar2 values or null, runs the procedure, and turns the numeric p_EXISTS output
 * into true only when it equals 1. The dataset lookups bind a set of ref-cursor outputs, map each
 * result set in cursor order onto a named DSSecurity table, and fill with constraints switched
 * off, then switched back on to validate. On failure they log through BSLog and throw a new
 * Exception carrying only the message; CloseConnection runs in a finally block. GetUserReader
 * instead returns a live reader and leaves its command and connection for the caller to close.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Reflection;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
	{
		/// <summary>
		/// Returns an open data reader over five ref cursors instead of a filled dataset, so the
		/// connection opened here is not closed by this method. The command is handed back through
		/// the out parameter so the caller can dispose it once all result sets have been read with
		/// NextResult, in cursor order cv_1 to cv_5.
		/// </summary>
		public System.Data.IDataReader GetUserReader(Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups, out IDbCommand command)
		{
			// Precondition: at least one lookup key must be supplied. A domain alias on its own is
			// not enough, so uId empty, signature "" and eMail null raises ArgumentException
			// before any connection is opened.
			if (uId == Guid.Empty && String.IsNullOrEmpty(signature) && String.IsNullOrEmpty(eMail))
				throw new ArgumentException("You must supply uId, signature or eMail");

			OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
			cmdQuery.Connection = this.OpenOracleConnection();
			cmdQuery.BindByName = true;
			// The out parameter is set before the parameters are bound, so it already refers to
			// the command when ExecuteReader runs.
			command = cmdQuery;

			cmdQuery.CommandText = "Security_SPBMR_GetUser";

			// Guid.Empty is treated as "no id" and bound as a database null.
			if (uId != Guid.Empty)
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, uId);
			else
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, null);

			// Signature is tested with IsNullOrEmpty, so an empty string is sent as null. The
			// e-mail and domain alias checks below test only for null.
			if (!String.IsNullOrEmpty(signature))
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, signature);
			else
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, null);

			if (eMail != null)
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mEMail", OracleDbType.Varchar2, 255, eMail);
			else
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mEMail", OracleDbType.Varchar2, 255, null);

			if (domainAlias != null)
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
			else
				DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
            
			// The flag is always bound, whichever key was used for the lookup.
			DataObjectUtilityOracle.AddParameter(cmdQuery, "p_includeGroups", OracleDbType.Boolean, 0, includeGroups);

			// With BindByName these cursor names must match the procedure's output parameter
			// names. Each cursor becomes one result set of the returned reader, in this order.
			cmdQuery.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
			cmdQuery.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
			cmdQuery.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
			cmdQuery.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
			cmdQuery.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
			
			// The caller must close this reader and dispose the command; nothing in this method
			// releases them.
			return cmdQuery.ExecuteReader();
		}

		//User
		public bool IsUserInRole(Guid userId, string signature, Guid roleId, string alias)
		{
			// Assigned only inside try. The catch always throws, so the return below is reached
			// only after a successful call.
			bool res;
			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					cmdQuery.CommandText = "Security_SPBMR_IsUserInRole";

					// The prefix is combined with a suffix, giving p_C_OID_User and p_C_OID_Role;
					// both are 16-byte Raw keys.
					string pfix = "p_C_OID";
					OracleDbType dbType = OracleDbType.Raw;
					int col = 16;

					// An empty user id is sent as null, so the check can rely on the signature
					// instead.
					if (userId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_User", dbType, col, userId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_User", dbType, col, null);

					if (roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Role", dbType, col, roleId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Role", dbType, col, null);

					if (signature != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, signature);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, null);

					// Output flag returned by the procedure. It is declared as Boolean but read
					// back below as an OracleDecimal.
					OracleParameter prm = DataObjectUtilityOracle.AddParameter(cmdQuery, "p_EXISTS", OracleDbType.Boolean, 1, null);
					prm.Direction = ParameterDirection.Output;

					cmdQuery.BindByName = true;
					cmdQuery.ExecuteNonQuery();
					cmdQuery.Dispose();

					// The output value is cast to OracleDecimal and compared with 1. For example,
					// 1 gives true, while 0 or any other number gives false.
					decimal temp = ((OracleDecimal)prm.Value).Value;
					if (temp == 1)
						res = true;
					else
						res = false;
				}
				catch (Exception ex)
				{
					string str = ex.Message;
					// Logs under "SecurityOracleDF." plus this method's name, found by reflection,
					// with the current principal's identity name. The rethrown exception keeps
					// only the message text, not the original exception type.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, str, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(str);
				}
				finally
				{
					// Runs on success and on failure, so the connection opened at the start of the
					// try is closed before the method returns or the exception propagates.
					CloseConnection();
				}
			}

			return res;
		}
		
		//Organization Unit
		public bool IsOrgUnitInCategory(Guid ouId, string ouAlias, Guid categoryId, string categoryAlias)
		{
			// Same pattern as IsUserInRole, applied to an organization unit and a category. Either
			// side can be identified by id, by alias, or both.
			bool res;
			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					cmdQuery.CommandText = "Security_SPBMR_IsOrgUnitInCate";

					// Produces the names p_C_OID_OU and p_C_OID_Category. The alias parameters
					// below carry matching _OU and _Category suffixes.
					string pfix = "p_C_OID";
					OracleDbType dbType = OracleDbType.Raw;
					int col = 16;

					if (ouId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_OU", dbType, col, ouId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_OU", dbType, col, null);

					if (categoryId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Category", dbType, col, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Category", dbType, col, null);

					if (ouAlias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_OU", OracleDbType.Varchar2, 20, ouAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_OU", OracleDbType.Varchar2, 20, null);

					if (categoryAlias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_Category", OracleDbType.Varchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_Category", OracleDbType.Varchar2, 20, null);

					OracleParameter prm = DataObjectUtilityOracle.AddParameter(cmdQuery, "p_EXISTS", OracleDbType.Boolean, 1, null);
					prm.Direction = ParameterDirection.Output;

					cmdQuery.BindByName = true;
					cmdQuery.ExecuteNonQuery();
					cmdQuery.Dispose();

					// The result is true only when the procedure writes exactly 1 to p_EXISTS.
					decimal temp = ((OracleDecimal)prm.Value).Value;
					if (temp == 1)
						res = true;
					else
						res = false;
				}
				catch (Exception ex)
				{
					string str = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, str, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(str);
				}
				finally
				{
					CloseConnection();
				}
			}
			return res;
		}
		
		/// <summary>
		/// Same existence-check pattern, applied to an organization unit and a data domain, with
		/// keys bound as p_C_OID_OU and p_C_OID_Domain.
		/// </summary>
		public bool HasOrgUnitAccessToDataDomain(Guid ouId, string ouAlias, Guid domainId, string domainAlias)
		{
			bool res;
			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					cmdQuery.CommandText = "Security_SPBMR_HasOrgUnitAcces";

					string pfix = "p_C_OID";
					OracleDbType dbType = OracleDbType.Raw;
					int col = 16;

					if (ouId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_OU", dbType, col, ouId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_OU", dbType, col, null);

					if (domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Domain", dbType, col, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Domain", dbType, col, null);

					if (ouAlias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_OU", OracleDbType.Varchar2, 20, ouAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_OU", OracleDbType.Varchar2, 20, null);

					if (domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_Domain", OracleDbType.Varchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias_Domain", OracleDbType.Varchar2, 20, null);

					OracleParameter prm = DataObjectUtilityOracle.AddParameter(cmdQuery, "p_EXISTS", OracleDbType.Boolean, 1, null);
					prm.Direction = ParameterDirection.Output;

					cmdQuery.BindByName = true;
					cmdQuery.ExecuteNonQuery();
					cmdQuery.Dispose();

					// Any value other than 1, such as 0, yields false.
					decimal temp = ((OracleDecimal)prm.Value).Value;
					if (temp == 1)
						res = true;
					else
						res = false;
				}
				catch (Exception ex)
				{
					string str = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, str, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(str);
				}
				finally
				{
					CloseConnection();
				}
			}
			return res;
		}
		
		//Service
		public bool HasUserAccessToService(Guid userId, string signature, Guid serviceId, string alias)
		{
			// Same existence-check pattern as IsUserInRole, applied to a user and a service. The
			// keys are p_C_OID_User and p_C_OID_Service, and the user can also be given by
			// signature.
			bool res;
			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					cmdQuery.CommandText = "Security_SPBMR_HasUserAccessTo";

					string pfix = "p_C_OID";
					OracleDbType dbType = OracleDbType.Raw;
					int col = 16;

					if (userId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_User", dbType, col, userId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_User", dbType, col, null);

					if (serviceId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Service", dbType, col, serviceId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, pfix + "_Service", dbType, col, null);

					if (signature != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, signature);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mSignature", OracleDbType.Varchar2, 20, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, null);

					OracleParameter prm = DataObjectUtilityOracle.AddParameter(cmdQuery, "p_EXISTS", OracleDbType.Boolean, 1, null);
					prm.Direction = ParameterDirection.Output;

					cmdQuery.BindByName = true;
					cmdQuery.ExecuteNonQuery();
					cmdQuery.Dispose();

					// 1 means the procedure found access; anything else means no access.
					decimal temp = ((OracleDecimal)prm.Value).Value;
					if (temp == 1)
						res = true;
					else
						res = false;
				}
				catch (Exception ex)
				{
					string str = ex.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, str, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(str);
				}
				finally
				{
					CloseConnection();
				}
			}
			return res;
		}

		//Role
		public DSSecurity GetUsersForRole(Guid roleId, string alias, bool includeRelatedConcepts)
		{
			// Returned to the caller; when the fill fails, the catch below inspects it for row
			// errors.
			DSSecurity dsSecurity = new DSSecurity();

			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					// The adapter uses cmdQuery as its select command. Each ref cursor comes back
					// as a separate result set with a default name: Table, Table1, and so on.
					OracleDataAdapter da = new OracleDataAdapter();
					cmdQuery.CommandText = "Security_SPBMR_GetUsersForRole";

					if (roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, roleId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(cmdQuery, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					da.SelectCommand = cmdQuery;
					// Seven cursors, matching the seven table mappings and the seven entries in
					// names below. Adding a cursor means updating all three in the same position.
					cmdQuery.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    // Lists the same DSSecurity tables in the same order as the mappings and is
                    // passed to FillDS.
                    string[] names = new string[] { "CDomain", "COrgUnit", "CUser", "CRole", 
                        "CGroup", "RGroup_hasUser", "RRole_forGroup" };
						
					// Maps the n-th result set to a typed table; for example, the third cursor
					// (Table2) fills CUser.
					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CUser");
					da.TableMappings.Add("Table3", "CRole");
					da.TableMappings.Add("Table4", "CGroup");
					da.TableMappings.Add("Table5", "RGroup_hasUser");
					da.TableMappings.Add("Table6", "RRole_forGroup");
					// A returned table or column that is not in the DSSecurity schema raises an
					// exception instead of being added silently. Schema changes in the procedure
					// therefore surface as errors here.
					da.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are off while filling, so relation rows such as RGroup_hasUser
					// can load before or without their parent rows. Turning them back on validates
					// everything at once and throws if a key or relation is broken.
					dsSecurity.EnforceConstraints = false;
                    FillDS(names, dsSecurity, cmdQuery, da);
					dsSecurity.EnforceConstraints = true;
				}
				catch (Exception ex)
				{
					string errMsg = ex.Message;
					// After a constraint failure, the rows flagged with errors explain the cause.
					// Only the first row with a non-empty RowError is appended, giving for example
					// "<message>, In table CUser: <row error>".
					DataRow[] rows = DSFUtility.GetRowsWithErrors(dsSecurity);
					if (rows.Length >= 0)
					{
						foreach (DataRow row in rows)
						{
							if (row.RowError.Length > 0)
							{
								errMsg += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					// The enriched message is both logged and used for the new exception.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errMsg, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errMsg);
				}
				finally
				{
					CloseConnection();
				}
			}

			// Reached only after the fill and constraint check succeeded.
			return dsSecurity;
		}

		//Service
		public DSSecurity GetUsersForService(Guid serviceId, string alias, bool includeRelatedConcepts)
		{
			// Same fill pattern as GetUsersForRole, extended with services. Nine cursors fill nine
			// tables, including CService and the RService_hasRole links.
			DSSecurity dsSecurity = new DSSecurity();

			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();
					cmdQuery.CommandText = "Security_SPBMR_GetUsersForServ";

					if (serviceId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, serviceId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, null);

					DataObjectUtilityOracle.AddParameter(cmdQuery, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts);
					da.SelectCommand = cmdQuery;
					cmdQuery.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Nine cursors: cv_1 to cv_9 map in order to Table to Table8 below.
					cmdQuery.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    // The order must stay aligned with the cursors and the mappings; for example,
                    // the fourth cursor fills CService, not CRole as it does in GetUsersForRole.
                    string[] names = new string[] { "CDomain", "COrgUnit", "CUser", "CService", 
                        "CGroup", "CRole", "RGroup_hasUser", "RRole_forGroup", "RService_hasRole"};

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CUser");
					da.TableMappings.Add("Table3", "CService");
					da.TableMappings.Add("Table4", "CGroup");
					da.TableMappings.Add("Table5", "CRole");
					da.TableMappings.Add("Table6", "RGroup_hasUser");
					da.TableMappings.Add("Table7", "RRole_forGroup");
					da.TableMappings.Add("Table8", "RService_hasRole");
					// Unknown tables or columns in the procedure's output raise an error.
					da.MissingSchemaAction = MissingSchemaAction.Error;

					// Relation tables such as RService_hasRole may load before their parent rows,
					// so constraints are checked only after all nine tables are filled.
					dsSecurity.EnforceConstraints = false;
                    FillDS(names, dsSecurity, cmdQuery, da);
					dsSecurity.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string errMsg = ex.Message;
					// Adds the first row error to the message before logging and rethrowing.
					DataRow[] rows = DSFUtility.GetRowsWithErrors(dsSecurity);
					if (rows.Length >= 0)
					{
						foreach (DataRow row in rows)
						{
							if (row.RowError.Length > 0)
							{
								errMsg += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errMsg, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errMsg);
				}
				finally
				{
					CloseConnection();
				}
			}

			// Contains the service, its roles, and the related groups and users, as far as the
			// procedure returned them.
			return dsSecurity;
		}
		
		//Group
		public DSSecurity GetGroup(Guid groupId, string alias, string domainAlias, bool includeUsers)
		{
			// With neither an id nor an alias there is nothing to look up, so an empty dataset is
			// returned without opening a connection. An empty-string alias still goes to the
			// database.
			if (groupId == Guid.Empty && alias == null)
				return new DSSecurity();

			DSSecurity dsSecurity = new DSSecurity();

			using (OracleCommand cmdQuery = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmdQuery.Connection = this.OpenOracleConnection();
					cmdQuery.BindByName = true;
					OracleDataAdapter da = new OracleDataAdapter();

					cmdQuery.CommandText = "Security_SPBMR_GetGroup";
					// The adapter is attached before the parameters are added; this works because
					// it holds the same command object.
					da.SelectCommand = cmdQuery;

					if (groupId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, groupId);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_C_OID", OracleDbType.Raw, 16, null);

					if (alias != null)
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmdQuery, "p_mAlias", OracleDbType.Varchar2, 20, null);
					// Sent to the procedure as a flag; the five cursors below are bound whatever
					// its value.
					DataObjectUtilityOracle.AddParameter(cmdQuery, "p_includeUsers", OracleDbType.Boolean, 0, includeUsers);
					cmdQuery.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmdQuery.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;

                    // Five tables in cursor order: the group is the third cursor and its users
                    // follow, with RGroup_hasUser linking them.
                    string[] names = new string[] { "CDomain", "COrgUnit", "CGroup", "CUser", "RGroup_hasUser"}; 

					da.TableMappings.Add("Table", "CDomain");
					da.TableMappings.Add("Table1", "COrgUnit");
					da.TableMappings.Add("Table2", "CGroup");
					da.TableMappings.Add("Table3", "CUser");
					da.TableMappings.Add("Table4", "RGroup_hasUser");
					// Any unexpected table or column from the procedure raises an error rather
					// than extending the schema.
					da.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are off during the fill so RGroup_hasUser rows can load
					// alongside CGroup and CUser in any order, then are validated together.
					dsSecurity.EnforceConstraints = false;
                    FillDS(names, dsSecurity, cmdQuery, da);
					dsSecurity.EnforceConstraints = true;

				}
				catch (Exception ex)
				{
					string errMsg = ex.Message;
					DataRow[] rows = DSFUtility.GetRowsWithErrors(dsSecurity);
					if (rows.Length >= 0)
					{
						foreach (DataRow row in rows)
						{
							if (row.RowError.Length > 0)
							{
								errMsg += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errMsg, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(errMsg);
				}
				finally
				{
					// Closes the connection whether the fill succeeded or threw.
					CloseConnection();
				}
			}

			return dsSecurity;
		}
	}
}
