/*
 * Deletes security objects (users, groups, org units, roles, services, filters, data domains,
 * categories) and looks up their identifiers from aliases, each through one stored procedure on an
 * Oracle database. Every method follows the same sequence: create a stored-procedure command,
 * attach a connection from the base class's OpenOracleConnection, bind parameters by name,
 * execute, and call CloseConnection in a finally block so the connection is released whether the
 * call succeeds or throws. Delete methods send the id and the alias, each as null when unset.
 * Lookup methods read a Raw output parameter back into a Guid, mapping a database null to
 * Guid.Empty, and log and rethrow any failure.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Reflection;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
	{
		#region Users

		/// <summary>
		/// Removes a user identified by id, by signature plus domain alias, or by both. Nothing is
		/// caught here, so a database error reaches the caller unlogged, though the connection is
		/// still closed by the finally block.
		/// </summary>
		public void DeleteUser(Guid userId, string signature, string domainAlias)
		{
			// When the id is Guid.Empty and signature is null there is nothing to identify the
			// user, so the method returns without opening a connection; for example
			// DeleteUser(Guid.Empty, null, "dom") does nothing.
			if (!userId.Equals(Guid.Empty) || signature != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						// The connection comes from the base class and is released through
						// CloseConnection below, so the two calls must stay paired inside this
						// try/finally.
						cmd.Connection = this.OpenOracleConnection();
						// Name binding matches parameters to the procedure's arguments by name
						// rather than by the order they are added, so the order of the
						// AddParameter calls below does not matter.
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteUser";
						// Guid.Empty is sent as a null Raw rather than as sixteen zero bytes, so
						// the procedure sees "no id" and can fall back to the signature.
						if (!userId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, userId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						// domainAlias is only bound when a signature is given; with a null
						// signature it is sent as null even if the caller supplied one, because it
						// only qualifies the signature.
						if (signature != null)
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, signature);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
						}
						else
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, null);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
						}
						cmd.BindByName = true;
						// No result is read back; if no row matches, nothing here reports it.
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						// Runs on both success and exception, so a failed delete does not leave
						// the connection open.
						this.CloseConnection();
					}
				}

			}
		}
		#endregion
		#region Groups
		/// <summary>
		/// Removes a group by id, by alias plus domain alias, or by both, following the same guard
		/// and binding rules as DeleteUser.
		/// </summary>
		public void DeleteGroup(Guid groupId, string alias, string domainAlias)
		{
			// Returns without touching the database when neither the id nor the alias is given.
			if (!groupId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteGroup";
						if (!groupId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 0, groupId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 0, null);

						// As with users, the domain alias travels only together with a non-null
						// alias.
						if (alias != null)
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
						}
						else
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
						}
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}

			}
		}
		#endregion
		#region OrgUnits
		/// <summary>
		/// Removes an org unit by id, by alias qualified by domain alias, or by both; errors
		/// propagate to the caller without being logged here.
		/// </summary>
		public void DeleteOrgUnit(Guid orgUnitId, string alias, string domainAlias)
		{
			// An empty id and a null alias together make the call a no-op.
			if (!orgUnitId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteOrgUnit";
						if (!orgUnitId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, orgUnitId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						// domainAlias is dropped to null whenever alias is null.
						if (alias != null)
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
						}
						else
						{
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
							DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
						}
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}
		#endregion
		#region Roles

		/// <summary>
		/// Removes a role by id or alias; unlike users, groups and org units, roles take no domain
		/// alias, so the alias alone is sent to the procedure.
		/// </summary>
		public void DeleteRole(Guid roleId, string alias)
		{
			// Skips the database entirely when neither key is supplied.
			if (!roleId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteRole";
						// An empty Guid becomes a null Raw so the procedure can match on the alias
						// instead.
						if (!roleId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, roleId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						if (alias != null)
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}
		#endregion


		/// <summary>
		/// Removes a service by id or alias, with the same no-op guard and null mapping as
		/// DeleteRole.
		/// </summary>
		public void DeleteService(Guid serviceId, string alias)
		{
			// DeleteService(Guid.Empty, null) returns immediately without opening a connection.
			if (!serviceId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteService";
						if (!serviceId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, serviceId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						if (alias != null)
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Removes a filter by id or alias; a database error propagates unlogged after the
		/// connection is closed.
		/// </summary>
		public void DeleteFilter(Guid filterId, string alias)
		{
			// Neither key present means there is nothing to delete, so no command is run.
			if (!filterId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteFilter";
						if (!filterId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, filterId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						if (alias != null)
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Removes a data domain by id or alias by calling the Security_SPBMR_DeleteDomain
		/// procedure.
		/// </summary>
		public void DeleteDataDomain(Guid domainId, string alias)
		{
			// Returns without any database call when both the id and the alias are missing.
			if (!domainId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteDomain";
						if (!domainId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, domainId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						if (alias != null)
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Removes a category by id or alias, in the same shape as the other alias-only deletes.
		/// </summary>
		public void DeleteCategory(Guid categoryId, string alias)
		{
			// An empty id with a null alias leaves the database untouched.
			if (!categoryId.Equals(Guid.Empty) || alias != null)
			{
				using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
				{
					try
					{
						cmd.Connection = this.OpenOracleConnection();
						cmd.BindByName = true;
						cmd.CommandText = "Security_SPBMR_DeleteCategory";
						if (!categoryId.Equals(Guid.Empty))
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, categoryId);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);

						if (alias != null)
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
						else
							DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						cmd.BindByName = true;
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
					finally
					{
						this.CloseConnection();
					}
				}
			}
		}

		/// <summary>
		/// Looks up a category id by alias. Unlike the delete methods, lookups catch every failure,
		/// log it with the class and method name, and rethrow.
		/// </summary>
		public Guid GetOrgUnitCategoryId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// An empty array seeds the output parameter's value; the procedure fills it
					// with the Raw id when it finds a match.
					byte[] undefined = new byte[] { };
					OracleConnection conn = this.OpenOracleConnection();
					cmd.Connection = conn;
					cmd.CommandText = "Security_SPBMR_GetOrgUnitCat_4";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					// Declared as Raw with size 16, the length of a Guid's byte form, and switched
					// to an output parameter on the next line so the procedure writes the id into
					// it.
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					// Set here after the parameters are added rather than before, which still
					// takes effect because binding happens at execution.
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					// After execution the output value is read as an OracleBinary, which
					// distinguishes a database null from a returned byte array.
					OracleBinary guid = (OracleBinary)param.Value;
					// A null result means no match and yields Guid.Empty; otherwise the bytes
					// become a Guid, and a value whose length is not 16 makes the Guid constructor
					// throw, which the catch below logs and rethrows.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// Only the message is kept, so the rethrown exception is a plain Exception
					// that loses the original type and stack trace.
					string error = e.Message;
					// The source label is built as "SecurityOracleDF.GetOrgUnitCategoryId" from
					// the current method's name, together with the current principal's identity
					// name.
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					// Because the catch always throws, the compiler accepts reading retVal after
					// the try, as every non-throwing path has assigned it.
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				// Reached only when the lookup finished without exception, holding either the
				// found id or Guid.Empty.
				return retVal;
			}
		}

		/// <summary>
		/// Looks up an org unit id from its alias within a domain; an unknown pair returns
		/// Guid.Empty rather than throwing.
		/// </summary>
		public Guid GetOrgUnitId(string alias, string domainAlias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetOrgUnitId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					// Unlike the delete methods, domainAlias is bound as given even when null;
					// what the procedure does with a null domain is up to it.
					DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
					// The Raw output parameter receives the id; the empty array only seeds it
					// before execution.
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// For example, a missing org unit leaves the output null, so the method
					// returns Guid.Empty.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// Logged with the method name "GetOrgUnitId", then rethrown as a plain
					// Exception carrying only the message.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}
        /// <summary>
        /// Looks up a user id from its signature and domain alias, returning Guid.Empty when no
        /// user matches.
        /// </summary>
        public Guid GetUserId(string signature, string domainAlias)
        {
            Guid retVal;
            using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = this.OpenOracleConnection();
                    cmd.BindByName = true;
                    byte[] undefined = new byte[] { };
                    cmd.CommandText = "Security_SPBMR_GetUserId";
                    // The signature is bound as Varchar2 with size 20, the same size used for
                    // every alias in this class.
                    DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, signature);
                    DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
                    OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
                    param.Direction = ParameterDirection.Output;
                    cmd.BindByName = true;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    OracleBinary guid = (OracleBinary)param.Value;
                    // A null output maps to Guid.Empty, so callers must test for it rather than
                    // expect an exception.
                    if (guid.IsNull)
                        retVal = Guid.Empty;
                    else
                        retVal = new Guid(guid.Value);
                }
                catch (Exception e)
                {
                    // Any failure, including a non-Guid-length result, is logged under
                    // "SecurityOracleDF.GetUserId" and rethrown with only its message.
                    string error = e.Message;
                    BSLog.LogError(String.Format("{0}.{1}",
                        "SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
                        error, Principal.Identity.Name, traceSwitch, false);
                    throw new Exception(error);
                }
                finally
                {
                    this.CloseConnection();
                }
                return retVal;
            }
        }

		/// <summary>
		/// Looks up a group id from its alias and domain alias; a miss yields Guid.Empty.
		/// </summary>
		public Guid GetGroupId(string alias, string domainAlias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetGroupId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
					// The output parameter is seeded with an empty array and filled by the
					// procedure.
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// The original exception is reduced to its message before being rethrown.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

		/// <summary>
		/// Looks up a filter id from its alias alone; filters take no domain alias here.
		/// </summary>
		public Guid GetFilterId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetFilterId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// A null output, meaning no filter with this alias, returns Guid.Empty.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// Failures are logged under "SecurityOracleDF.GetFilterId" and rethrown.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

		/// <summary>
		/// Looks up a data-domain id by alias through Security_SPBMR_GetDataDomainId, a different
		/// procedure from the one GetDomainId calls below.
		/// </summary>
		public Guid GetDataDomainId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetDataDomainId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// Guid.Empty signals that no data domain matched the alias.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// The rethrown exception keeps only the message text.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

		/// <summary>
		/// Looks up a domain id by alias through Security_SPBMR_GetDomainId, using the same
		/// output-parameter pattern as the other lookups.
		/// </summary>
		public Guid GetDomainId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetDomainId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// An unmatched alias gives a null output and therefore Guid.Empty.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// Logged with the method name "GetDomainId" before being rethrown.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

		/// <summary>
		/// Looks up a role id by alias; roles, like filters and services, are not qualified by a
		/// domain alias.
		/// </summary>
		public Guid GetRoleId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetRoleId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// No matching role produces Guid.Empty.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// As in the other lookups, the error is logged and rethrown as a plain
					// Exception.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

		/// <summary>
		/// Looks up a service id by alias, returning Guid.Empty when none matches and closing the
		/// connection in every case.
		/// </summary>
		public Guid GetServiceId(string alias)
		{
			Guid retVal;
			using (OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;
					byte[] undefined = new byte[] { };
					cmd.CommandText = "Security_SPBMR_GetServiceId";
					DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					OracleParameter param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, undefined);
					param.Direction = ParameterDirection.Output;
					cmd.BindByName = true;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					OracleBinary guid = (OracleBinary)param.Value;
					// A null output maps to Guid.Empty; a returned value is converted from its 16
					// bytes.
					if (guid.IsNull)
						retVal = Guid.Empty;
					else
						retVal = new Guid(guid.Value);
				}
				catch (Exception e)
				{
					// Failures are logged under "SecurityOracleDF.GetServiceId" and rethrown with
					// only their message.
					string error = e.Message;
					BSLog.LogError(String.Format("{0}.{1}",
						"SecurityOracleDF", MethodBase.GetCurrentMethod().Name),
						error, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(error);
				}
				finally
				{
					this.CloseConnection();
				}
				return retVal;
			}
		}

	}
}
