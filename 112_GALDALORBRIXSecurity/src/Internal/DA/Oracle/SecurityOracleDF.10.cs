/*
 * Runs data-domain inheritance, user-session and audit-log operations against Oracle through
 * ODP.NET, mostly by calling named stored procedures. Each procedure wrapper builds a
 * stored-procedure command on a connection from OpenOracleConnection. It binds parameters by name,
 * runs ExecuteNonQuery, reads any output parameter, and releases the connection with
 * CloseConnection in a finally block. On failure the wrappers log the error under the class and
 * method name, then throw a new plain Exception that holds only the original message. The audit
 * methods instead fill a CAuditLog row and pass it to CAuditLogDO.Insert with the open connection
 * and the OracleTX transaction.
 */
using System;
using System.Reflection;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	public partial class SecurityOracleDF:DataFacadeOracleBase,ISecurityDF
	{
		#region ISecurityDF Members

		/// <summary>
		/// Asks the procedure to remove an inherited data domain for a category and returns the
		/// count the procedure reports. The domain and the category can each be given by id, by
		/// alias, or by both. A Guid.Empty id or a null or empty alias is bound as database NULL,
		/// so only supplied identifiers carry values. Example: domainId=Guid.Empty with domainAlias
		/// "FIN" binds p_C_OID_Domain as NULL and p_mAlias_Domain as "FIN".
		/// </summary>
		public int RemoveInheritedDataDomainForCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias)
		{
			// The acting user's name goes to p_C_UID, while the error log in the catch block takes
			// the name from Principal.Identity.Name.
			string userName=this.PrincipalName;
			int count=0;
			// The command is created with no connection or text; both are set inside the try so
			// that a failure to open the connection is also logged and followed by
			// CloseConnection.
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					// With BindByName set, parameters are matched to the procedure by name rather
					// than by position, so the order of the AddParameter calls does not have to
					// follow the procedure signature.
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_RemoveInherit_7";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, userName);
					// This method always sends the flag as 1.
					DataObjectUtilityOracle.AddParameter(cmd, "p_removeDomainRelations", OracleDbType.Int16, 0, 1);

					// An empty Guid means no id was given, and it is bound as NULL rather than
					// passed through.
					if (domainId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, null);

					// Null and empty aliases are treated the same and both become NULL; the alias
					// parameter is declared with size 20.
					if ((domainAlias!=null) && (!domainAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					if (categoryId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, null);

					if ((categoryAlias!=null) && (!categoryAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, null);

					// The cast after execution relies on the provider returning this Int16 output
					// as an OracleDecimal.
					OracleParameter param=DataObjectUtilityOracle.AddParameter(cmd, "p_count", OracleDbType.Int16, 0, 0);
					param.Direction=ParameterDirection.Output;

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					// A NULL count becomes 0; otherwise the decimal is narrowed to int, so an
					// OracleDecimal of 3 yields a count of 3.
					OracleDecimal ora_dec=(OracleDecimal)param.Value;
					if (ora_dec.IsNull)
						count=0;
					else
						count=(int)ora_dec.Value;
				}
				catch(Exception ex)
				{
					// Callers receive a plain Exception with this message instead of the original
					// exception type, so they cannot catch OracleException here.
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					// This runs on both success and failure, so the connection opened for the
					// command is released even when the procedure or a cast throws.
					this.CloseConnection();
				}
			}
			// The count is 0 only when the procedure returned NULL or 0; any exception leaves the
			// method before this point.
			return count;
		}

		/// <summary>
		/// Calls the procedure for inheriting a data domain from a category to an org unit, and
		/// returns nothing. Seven parameters are bound: the user, then the domain, the category and
		/// the org unit, each as an id and an alias. The NULL rules are the same as in
		/// RemoveInheritedDataDomainForCategory, and problems are reported only by exception.
		/// </summary>
		public void InheritDataDomainFromCategoryToOU(Guid domainId, string dataDomainAlias, Guid categoryId, string categoryAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias)
		{
			string userName=this.PrincipalName;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_InheritDataDoma";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, userName);

					if (domainId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, null);

					if ((domainAlias!=null) && (!domainAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					if (categoryId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, null);

					if ((categoryAlias!=null) && (!categoryAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, null);

					// The org unit follows the same id/alias convention, and its alias is also
					// bound with size 20.
					if (orgUnitId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, orgUnitId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, null);

					if ((orgUnitAlias!=null) && (!orgUnitAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, orgUnitAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, null);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Binds the same seven parameters as InheritDataDomainFromCategoryToOU, under the same
		/// NULL rules, and calls its own removal procedure. Unlike
		/// RemoveInheritedDataDomainForCategory, it sends no removal flag and reads no count back.
		/// </summary>
		public void RemoveInheritedDataDomainForCategoryFromOU(Guid domainId, string dataDomainAlias, Guid categoryId, string categoryAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias)
		{
			string userName=this.PrincipalName;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_RemoveInherited";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, userName);

					if (domainId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, null);

					if ((domainAlias!=null) && (!domainAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					if (categoryId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Category", OracleDbType.Raw, 16, null);

					if ((categoryAlias!=null) && (!categoryAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, categoryAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Category", OracleDbType.NVarchar2, 20, null);

					if (orgUnitId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, orgUnitId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, null);

					if ((orgUnitAlias!=null) && (!orgUnitAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, orgUnitAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, null);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Binds five values (the user, then the data domain and the org unit, each as an id and an
		/// alias) and runs its procedure. Empty ids and aliases are sent as NULL, and nothing is
		/// read back.
		/// </summary>
		public void InheritDataDomainFromOUToGroups(Guid domainId, string dataDomainAlias, Guid orgUnitId, string orgUnitAlias, Guid groupId, string groupAlias)
		{
			string userName=this.PrincipalName;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_InheritDataDo_8";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, userName);

					if (domainId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, null);

					if ((dataDomainAlias!=null) && (!dataDomainAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, dataDomainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					if (orgUnitId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, orgUnitId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, null);

					if ((orgUnitAlias!=null) && (!orgUnitAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, orgUnitAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, null);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Counterpart of InheritDataDomainFromOUToGroups. It binds the same five named parameters
		/// under the same NULL rules and calls its own removal procedure.
		/// </summary>
		public void RemoveInheritedDataDomainForOUFromGroups(Guid domainId, string dataDomainAlias, Guid orgUnitId, string orgUnitAlias,  string domainAlias)
		{
			string userName=this.PrincipalName;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_RemoveInheri_8";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, userName);

					if (domainId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_Domain", OracleDbType.Raw, 16, null);

					if ((domainAlias!=null) && (!domainAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_Domain", OracleDbType.NVarchar2, 20, null);

					if (orgUnitId!=Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, orgUnitId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID_OrgUnit", OracleDbType.Raw, 16, null);

					if ((orgUnitAlias!=null) && (!orgUnitAlias.Equals(string.Empty)))
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, orgUnitAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias_OrgUnit", OracleDbType.NVarchar2, 20, null);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Creates a session through the procedure and returns the session id that the procedure
		/// writes back. Returns Guid.Empty when the procedure leaves that id NULL.
		/// </summary>
		public Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId)
		{
			Guid sessionID;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_CreateSessionFo";

					DataObjectUtilityOracle.AddParameter(cmd, "p_mUserId", OracleDbType.NVarchar2, 255, userId);
					// The provider enum value is passed for a parameter declared as a 32-bit
					// integer.
					DataObjectUtilityOracle.AddParameter(cmd, "p_mProvider", OracleDbType.Int32, 0, provider);
					// A null provider user id is bound as NULL. The cast to object lets both
					// branches of the conditional share one type.
					DataObjectUtilityOracle.AddParameter(cmd, "p_mProviderUserId", OracleDbType.NVarchar2, 36, (providerUserId==null)? null:(object)providerUserId);

					// The id parameter is InputOutput and starts as an empty byte array, so the
					// procedure receives an empty RAW and writes the new id back into the same
					// parameter.
					OracleParameter sessionIdParam=DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, new byte[0]);
					sessionIdParam.Direction=ParameterDirection.InputOutput;

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					// new Guid(byte[]) needs exactly 16 bytes, so a returned RAW of any other
					// length throws and goes through the catch block.
					OracleBinary ora_b=(OracleBinary)sessionIdParam.Value;
					if (ora_b.IsNull)
						sessionID=Guid.Empty;
					else
						sessionID=new Guid(ora_b.Value);				

				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();

				}
			}
			return sessionID;
		}

		/// <summary>
		/// Works like CreateSessionForUser, except the caller supplies the session id. That id is
		/// bound as a plain input, and nothing is read back.
		/// </summary>
		public void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, Guid sessionId)
		{
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_CreateFixedSess";

					DataObjectUtilityOracle.AddParameter(cmd, "p_mUserId", OracleDbType.NVarchar2, 255, userId);
					DataObjectUtilityOracle.AddParameter(cmd, "p_mProvider", OracleDbType.Int32, 0, provider);
					DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, sessionId);
					DataObjectUtilityOracle.AddParameter(cmd, "p_mProviderUserId", OracleDbType.NVarchar2, 36, (providerUserId==null)? null:(object)providerUserId);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Returns the expiry stored for a session, which the procedure must write into p_mExpires.
		/// If the output is NULL, reading OracleDate.Value throws, and the error is logged and
		/// rethrown as a plain Exception. The initial DateTime.MinValue is therefore never
		/// returned.
		/// </summary>
		public DateTime GetSessionExpiryTime(Guid sessionId)
		{
			DateTime mExpires=DateTime.MinValue;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_GetSessionTimeO";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, sessionId);
					// The expiry is declared as an output Date with no input value.
					OracleParameter param=DataObjectUtilityOracle.AddParameter(cmd, "p_mExpires", OracleDbType.Date, 0, null);
					param.Direction=ParameterDirection.Output;

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					mExpires=((OracleDate)param.Value).Value;
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
			return mExpires;
		}

		/// <summary>
		/// Returns the user id that the procedure finds for a session. The output is declared with
		/// size 255, the same size used for p_mUserId when sessions are created. If the procedure
		/// leaves the user id NULL, reading OracleString.Value throws, so the caller gets an
		/// exception rather than null.
		/// </summary>
		public string CheckSession(Guid sessionId)
		{
			string mUserId;
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_CheckUserSessio";

					DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, sessionId);
					OracleParameter userIdParam=DataObjectUtilityOracle.AddParameter(cmd, "p_mUserId", OracleDbType.NVarchar2, 255, null);
					userIdParam.Direction=ParameterDirection.Output;

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					mUserId=((OracleString)userIdParam.Value).Value;
				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
			return mUserId;
		}

		/// <summary>
		/// Passes a session id and a minute count to the procedure, with the count bound as an
		/// Oracle Decimal. Nothing is read back, so the result is seen only through a later
		/// GetSessionExpiryTime call.
		/// </summary>
		public void ChangeExpiryTime(Guid sessionId, int minutesToAdd)
		{
			using (OracleCommand cmd=DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure ))
			{
				try
				{
					cmd.Connection=this.OpenOracleConnection();
					cmd.BindByName=true;
					cmd.CommandText="Security_SPBMR_ChangeSessionEx";
					DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, sessionId);
					DataObjectUtilityOracle.AddParameter(cmd, "p_minutesToAdd", OracleDbType.Decimal, 0, minutesToAdd);

					cmd.BindByName=true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

				}
				catch(Exception ex)
				{
					string errMsg=ex.Message;
					BSLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
						errMsg, 
						this.Principal.Identity.Name, 
						this.traceSwitch,
						false);
					throw new Exception(errMsg);
				}
				finally
				{
					this.CloseConnection();
				}
			}
		}

		/// <summary>
		/// Add audit log entry.
		/// </summary>
		public void AddAuditLogEntry(AuditOperationEnum operation,
			AuditedObjectEnum auditedObject, 
			string objectName, 
			Guid guid1, 
			Guid guid2, 
			string value,
			string application)
		{
			// The row comes from a fresh DSSecurity, is filled between BeginEdit and EndEdit, and
			// is inserted using the open connection and the current OracleTX transaction. There is
			// no catch block, so insert errors reach the caller unchanged after CloseConnection
			// runs.
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity ds=new DSSecurity();
				DSSecurity.CAuditLog log=(DSSecurity.CAuditLog)ds.CAuditLogTable.NewRow();
				log.BeginEdit();
				log.C_OID=Guid.NewGuid();
				// The auditing user is taken from the current principal, unlike the delete and
				// relation methods, which receive a user name as a parameter.
				log.C_UID=Principal.Identity.Name;
				// The operation and object kinds are stored as their integer enum codes.
				log.mOperation=(int)operation;
				log.mAuditedObject=(int)auditedObject;
				log.mObjectName=objectName;
				log.mGuid1=guid1;
				log.mGuid2=guid2;
				log.mValue=value;
				log.mApplication=application;
				log.EndEdit();
				CAuditLogDO.Insert(log, con, tran);
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Add audit log entry in the database for changed database rows.
		/// </summary>
		public void AddAuditLogEntryForUpdateObject(DataRow targetDr, DataRow dr)
		{

			// Logs an update of targetDr. The audit row is created from the CAuditLog table of
			// dr's DataSet, so dr must belong to a DSSecurity or the cast throws. Every logged
			// value, including the id and the user, comes from targetDr.
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity.CAuditLog log=(DSSecurity.CAuditLog)((DSSecurity)dr.Table.DataSet).CAuditLogTable.NewRow();

				log.BeginEdit();

				log.C_OID=Guid.NewGuid();
				log.mOperation=(int)AuditOperationEnum.Update;
				log.mAuditedObject=(int)AuditedObjectEnum.CTable;
				log.mObjectName=targetDr.Table.TableName;
				// targetDr must hold a Guid in C_OID and a string in C_UID; a DBNull in either one
				// makes the cast throw before anything is inserted.
				log.mGuid1=(Guid)targetDr["C_OID"];
				log.C_UID=(string)targetDr["C_UID"];
				log.mApplication="";

				// The value column gets the row's listing from ListAttributes, with 4000 passed as
				// the second argument.
				log.mValue=ListAttributes(targetDr, 4000);

				log.EndEdit();
				CAuditLogDO.Insert(log, con, tran);
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Add audit log entry in the database for created database row.
		/// </summary>
		public void AddAuditLogEntryForCreateObject(DataRow dr)
		{
			// Logs the creation of a single row. The user, id and table name come from dr itself,
			// and dr's DataSet must be a DSSecurity so that it can supply the audit table.
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity.CAuditLog log=((DSSecurity)dr.Table.DataSet).CAuditLogTable.NewCAuditLog();
				log.BeginEdit();

				log.C_OID=Guid.NewGuid();
				log.C_UID=(string)dr["C_UID"];
				log.mOperation=(int)AuditOperationEnum.Create;
				log.mAuditedObject=(int)AuditedObjectEnum.CTable;
				log.mObjectName=dr.Table.TableName;
				log.mGuid1=(Guid)dr["C_OID"];
				log.mApplication="";

				log.mValue=ListAttributes(dr, 4000);

				log.EndEdit();
				CAuditLogDO.Insert(log, con, tran);
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Add audit log entry in the database for deleted rows.
		/// </summary>
		public void AddAuditLogEntryForDeleteObject(DataTable dt, string userName)
		{
			// Writes one Delete audit row for each row of dt, all recorded under the userName
			// argument rather than the current principal. One detached log row is reused: each
			// pass rewrites its fields and assigns a new C_OID before inserting, so every insert
			// gets its own id. An empty table opens and closes the connection without inserting
			// anything.
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity.CAuditLog log=((DSSecurity)dt.DataSet).CAuditLogTable.NewCAuditLog();
				foreach (DataRow dr in dt.Rows)
				{
					log.BeginEdit();

					log.C_OID=Guid.NewGuid();
					log.C_UID=userName;
					log.mOperation=(int)AuditOperationEnum.Delete;
					log.mAuditedObject=(int)AuditedObjectEnum.CTable;
					log.mObjectName=dt.TableName;
					// Each row's C_OID must hold a Guid; the id is read per row, while the object
					// name is the table's.
					log.mGuid1=(Guid)dr["C_OID"];
					log.mApplication="";

					log.mValue=ListAttributes(dr, 4000);

					log.EndEdit();
					CAuditLogDO.Insert(log, con, tran);
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Logs every row of a relation table as a created relation. The first two columns are
		/// taken as the two related ids, so both must hold Guids. The value and application fields
		/// are set to empty strings. As in the delete logger, one audit row object is reused, with
		/// a fresh C_OID for each insert.
		/// </summary>
		public void AddAuditLogEntryForCreateRelation(DataTable dt, string userName)
		{
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity.CAuditLog log=((DSSecurity)dt.DataSet).CAuditLogTable.NewCAuditLog();
				foreach (DataRow dr in dt.Rows)
				{
					log.BeginEdit();
					log.C_OID=Guid.NewGuid();
					log.C_UID=userName;
					log.mOperation=(int)AuditOperationEnum.Create;
					log.mAuditedObject=(int)AuditedObjectEnum.RTable;
					log.mObjectName=dr.Table.TableName;
					log.mGuid1=(Guid)dr[0];
					log.mGuid2=(Guid)dr[1];
					log.mValue="";
					log.mApplication="";
					log.EndEdit();
					CAuditLogDO.Insert(log, con, tran);
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Mirrors AddAuditLogEntryForCreateRelation but records Delete instead of Create. It uses
		/// the same two-Guid column layout, the same reuse of one audit row, and the same shared
		/// connection and transaction.
		/// </summary>
		public void AddAuditLogEntryForDeleteRelation(DataTable dt, string userName)
		{
			OracleConnection con=OpenOracleConnection();
			OracleTransaction tran=OracleTX;
			try
			{
				DSSecurity.CAuditLog log=((DSSecurity)dt.DataSet).CAuditLogTable.NewCAuditLog();
				foreach (DataRow dr in dt.Rows)
				{
					log.BeginEdit();

					log.C_OID=Guid.NewGuid();
					log.C_UID=userName;
					log.mOperation=(int)AuditOperationEnum.Delete;
					log.mAuditedObject=(int)AuditedObjectEnum.RTable;
					log.mObjectName=dr.Table.TableName;
					log.mGuid1=(Guid)dr[0];
					log.mGuid2=(Guid)dr[1];
					log.mValue="";
					log.mApplication="";

					log.EndEdit();
					CAuditLogDO.Insert(log, con, tran);
				}
			}
			finally
			{
				CloseConnection();
			}
		}
		#endregion
	}
}
