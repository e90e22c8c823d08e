namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	using System;
	using System.Data;
	using System.Data.SqlClient;



	/// <summary>
	/// Contains all data related operations for all Domain Objects.
	/// </summary>
	public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
	{
		#region Public Methods

		#region GetRoles

		/// <summary>
		/// Retrieves Role records that fit the criteria.
		/// </summary>
		/// <param name="aliasLike">Pattern for Alias to filter the retrieved Roles by.</param>
		/// <param name="nameLike">Pattern for Name to filter the retrieved Roles by.</param>
		/// <param name="descriptionLike">Pattern for Description to filter the retrieved Roles by.</param>
		/// <param name="andCondition">Determines whether conditions are to be checked using OR or AND.</param>
		/// <returns>Dataset containing one table, CRole, containing a row for each matching Role record.</returns>
		public DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, bool andCondition)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// The command joins whatever transaction the facade holds. SqlClient rejects a
					// command whose Transaction does not belong to the connection it runs on.
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetRoles";

					da.SelectCommand = cmd;

					AddRoleQueryParams(cmd, aliasLike, nameLike, descriptionLike);
					DataObjectUtility.AddParameter(cmd, "@andCondition", SqlDbType.Bit, 0, andCondition);

					// Fill names the first result set "ResultSet", which is the source table name
					// passed to Fill below. This mapping routes it into the typed CRole table
					// rather than a new table.
					da.TableMappings.Add("ResultSet", "CRole");
					// With Error, a result-set column that has no matching column in the typed
					// CRole table makes Fill throw. The stored procedure's columns must therefore
					// stay in step with the DSSecurity schema.
					da.MissingSchemaAction = MissingSchemaAction.Error;
					// Constraints are switched off while the adapter fills, so key and relation
					// checks on the typed tables are not made row by row. They run once when set
					// back to true. A violation then throws, the offending rows carry a RowError,
					// and the catch block reports the first of them.
					ds.EnforceConstraints = false;
					// The source name here must match the mapping key above, or the rows cannot be
					// routed to CRole.
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								// Only the first row with a non-empty RowError is appended.
								// Example: "Failed to enable constraints..., In table CRole: <row
								// error>".
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					// The rethrown exception carries only the composed message text, which holds
					// the original message plus at most one row error.
					throw new Exception(errorMessage);
				}
				finally
				{
					// Runs on both success and failure, so the connection is released even when
					// the rethrow below leaves the method.
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetRoles

		#region GetService

		/// <summary>
		/// Retrieves Service records that fit the criteria provided.
		/// </summary>
		/// <param name="serviceId">The ServiceId to filter the retrieved Service by.</param>
		/// <param name="alias">The Alias to filter the retrieved Service by.</param>
		/// <returns>Dataset containing one table, CService, containing a row for each matching Service record.</returns>
		public DSSecurity GetService(Guid serviceId, string alias)
		{
			// With neither an identifier nor an alias, no query is sent and an empty typed dataset
			// is returned.
			if (serviceId == Guid.Empty && alias == null)
				return new DSSecurity();

			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetService";

					// The identifier takes precedence. When both are given, only @C_OID is sent
					// and the alias is ignored.
					if (serviceId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, serviceId);
					else if (alias != null)
						DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);

					da.SelectCommand = cmd;

					da.TableMappings.Add("ResultSet", "CService");
					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					// From here on, every method handles errors the same way: collect the row
					// errors, log under the method name, then rethrow.
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					// The log entry is written under "SecurityMSSQLDF." plus the current method
					// name, with the calling principal, before the rethrow.
					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetService

		#region GetServices

		/// <summary>
		/// Retrieves Service records that fit the criteria.
		/// </summary>
		/// <param name="aliasLike">Pattern for Alias to filter the retrieved Services by.</param>
		/// <param name="nameLike">Pattern for Name to filter the retrieved Services by.</param>
		/// <param name="descriptionLike">Pattern for Description to filter the retrieved Services by.</param>
		/// <param name="applicationLike">Pattern for Application to filter the retrieved Services by.</param>
		/// <param name="andCondition">Determines whether conditions are to be checked using OR or AND.</param>
		/// <returns>Dataset containing one table, CService, containing a row for each matching Service record.</returns>
		public DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, bool andCondition)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetServices";

					da.SelectCommand = cmd;

					// The pattern parameters are added by the helper. @andCondition tells the
					// procedure whether the patterns are combined with AND or with OR.
					AddServiceQueryParams(cmd, aliasLike, nameLike, descriptionLike, applicationLike);
					DataObjectUtility.AddParameter(cmd, "@andCondition", SqlDbType.Bit, 0, andCondition);

					da.TableMappings.Add("ResultSet", "CService");
					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetServices

		#region GetDomains

		/// <summary>
		/// Retrieves Domains information.
		/// </summary>
		/// <returns>Dataset containing one table, CDomain, containing a row for each Domain record.</returns>
		public DSSecurity GetDomains()
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetDomains";

					da.SelectCommand = cmd;

					da.TableMappings.Add("ResultSet", "CDomain");
					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		/// <summary>
		/// Returns an IDataReader with all Domains information.
		/// </summary>
		public System.Data.IDataReader GetDomainsReader(out System.Data.IDbCommand command)
		{
			// The command is not disposed here. The caller receives it through the out parameter
			// and owns it, together with its connection and the returned reader.
			SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
			command = cmd;

			cmd.Connection = this.OpenSQLConnection();
			cmd.Transaction = this.SQLTX;
			cmd.CommandText = "Security_SPBMR_GetDomains";

			// SequentialAccess requires the caller to read columns in ordinal order. A column
			// already passed cannot be read again.
			return cmd.ExecuteReader(CommandBehavior.SequentialAccess);
		}

		#endregion	// GetDomains
		/// <summary>
		/// Retrieves country records.
		/// </summary>
		/// <returns>Dataset containing the attributes of the matching country records.</returns>
		public DataSet GetCountries()
		{
			// This is an untyped DataSet with no table mapping, so Fill creates its table with the
			// adapter's default name rather than the view name.
			DataSet ds = new DataSet();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.Text))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					// The query selects only code and name. Callers find them as the mCode and
					// mName columns.
					cmd.CommandText = "select mCode, mName from Security_VXBMC_Country";

					System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
						
					da.SelectCommand = cmd;
					da.Fill(ds);
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								// The view name is fixed in the message because the untyped table
								// has no meaningful TableName.
								errorMessage = errorMessage + ", " +  
									"In table Security_VXBMC_Country : " + errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		/// <summary>
		/// Retrieves station records.
		/// </summary>
		/// <returns>Dataset containing the code and name of each station record.</returns>
		public DataSet GetStations()
		{
			DataSet ds = new DataSet();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.Text))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					
					// This is the station counterpart of GetCountries, with the same default-named
					// untyped table.
					cmd.CommandText = "select mCode, mName from Security_VXBMC_Station";
					

					System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
						
					da.SelectCommand = cmd;
					da.Fill(ds);
				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table Security_VXBMC_Station : " + errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		/// <summary>
		/// Retrieves region records.
		/// </summary>
		/// <returns>An empty dataset.</returns>
		public DataSet GetRegions()
		{
			// No command text is set and nothing is filled, so the returned dataset has no tables.
			DataSet ds = new DataSet();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					DSFUtility.GetRowsWithErrors(ds);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#region GetRolesForGroup

		/// <summary>
		/// Retrieves Role records for the Group matching the GroupId or Alias provided.
		/// </summary>
		/// <param name="groupId">The identifier of the Group to filter the retrieved Roles by.</param>
		/// <param name="alias">The Alias of the Group to filter the retrieved Roles by.</param>
		/// <param name="domainAlias">The Domain to filter the retrieved Roles by.</param>
		/// <param name="includeRelatedConcepts">Wether or not to retrieve related information.</param>
		/// <returns>Dataset containing one table, CRole, containing a row for each matching Role record.</returns>
		public DSSecurity GetRolesForGroup(System.Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetRolesForGroup";

					// Either key can identify the group. Each is sent only when supplied, so the
					// procedure receives NULL defaults for the absent one.
					if (groupId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, groupId);

					// An alias is meaningful only together with its domain, so both are sent as a
					// pair. domainAlias may still be null here.
					if (alias != null)
					{
						DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					}

					DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

					da.SelectCommand = cmd;

					// Mappings follow result-set order. With related concepts, ResultSet1 through
					// ResultSet4 map to CDomain, COrgUnit, CGroup and RRole_forGroup, in the order
					// the procedure returns them.
					da.TableMappings.Add("ResultSet", "CRole");

					// This flag must agree with @includeRelated. Unmapped extra result sets would
					// otherwise be added as unknown tables, which MissingSchemaAction.Error
					// rejects.
					if (includeRelatedConcepts)
					{
						da.TableMappings.Add("ResultSet1", "CDomain");
						da.TableMappings.Add("ResultSet2", "COrgUnit");
						da.TableMappings.Add("ResultSet3", "CGroup");
						da.TableMappings.Add("ResultSet4", "RRole_forGroup");
					}

					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetRolesForGroup

		#region GetRolesForUser

		/// <summary>
		/// Retrieves Role records effective for the User matching the UserId or Signature provided.
		/// </summary>
		/// <param name="userId">The identifier of the User to filter the retrieved Roles by.</param>
		/// <param name="signature">The Signature of the User to filter the retrieved Roles by.</param>
		/// <param name="domainAlias">The Domain to filter the retrieved Roles by.</param>
		/// <param name="includeRelatedConcepts">Wether or not to retrieve related information.</param>
		/// <returns>Dataset containing one table, CRole, containing a row for each matching Role record.</returns>
		public DSSecurity GetRolesForUser(Guid userId, string signature, string domainAlias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetRolesForUser";

					// The user is identified by id, or by signature plus domain. Either or both
					// may be sent.
					if (userId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, userId);

					if (signature != null)
					{
						DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
						DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					}

					DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

					da.SelectCommand = cmd;

					// With related concepts there are seven result sets, ResultSet through
					// ResultSet6. The last two link groups to users and roles to groups.
					da.TableMappings.Add("ResultSet", "CRole");

					if (includeRelatedConcepts)
					{
						da.TableMappings.Add("ResultSet1", "CDomain");
						da.TableMappings.Add("ResultSet2", "COrgUnit");
						da.TableMappings.Add("ResultSet3", "CUser");
						da.TableMappings.Add("ResultSet4", "CGroup");
						da.TableMappings.Add("ResultSet5", "RGroup_hasUser");
						da.TableMappings.Add("ResultSet6", "RRole_forGroup");
					}

					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetRolesForUser

		#region GetServicesForUser

		/// <summary>
		/// Retrieves Services information available to a given user.
		/// </summary>
		/// <param name="userId">The identifier of the User to filter the retrieved Services by.</param>
		/// <param name="signature">The Signature of the User to filter the retrieved Services by.</param>
		/// <param name="domainAlias">The Domain to filter the retrieved Services by.</param>
		/// <param name="includeGroups">Whether or not to retrieve the related groups through roles and users.</param>
		/// <returns>Dataset containing one table, CService, containing a row for each matching Service.</returns>
		public DSSecurity GetServicesForUser(Guid userId, string signature, string domainAlias, bool includeGroups)
		{
			// This counter builds the "ResultSetN" source names for the optional tables.
			int resultSetCount = 0;
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetServicesForUser";

					if (userId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, userId);

					if (signature != null)
					{
						DataObjectUtility.AddParameter(cmd, "@mSignature", SqlDbType.NVarChar, 20, signature);
						DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					}

					DataObjectUtility.AddParameter(cmd, "@includeGroups", SqlDbType.Bit, 0, includeGroups);

					da.SelectCommand = cmd;

					da.TableMappings.Add("ResultSet", "CService");

					// Each increment yields the next source name. After eight steps the mappings
					// run ResultSet1 (CDomain) through ResultSet8 (RService_hasRole), matching the
					// procedure's output order when @includeGroups is set.
					if (includeGroups)
					{
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CDomain");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "COrgUnit");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CUser");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CGroup");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "RGroup_hasUser");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CRole");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "RRole_forGroup");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "RService_hasRole");
					}



					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetServicesForUser

		#region GetServicesForGroup

		/// <summary>
		/// Retrieves Service records for the Group matching the GroupId or Alias provided.
		/// </summary>
		/// <param name="groupId">The identifier of the Group to filter the retrieved Services by.</param>
		/// <param name="alias">The Alias of the Group to filter the retrieved Services by.</param>
		/// <param name="domainAlias">The Domain to filter the retrieved Services by.</param>
		/// <param name="includeRelatedConcepts">Wether or not to retrieve related information.</param>
		/// <returns>Dataset containing one table, CService, containing a row for each matching Service record.</returns>
		public DSSecurity GetServicesForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetServicesForGroup";

					if (groupId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, groupId);

					if (alias != null)
					{
						DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					}

					DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

					da.SelectCommand = cmd;

					// With related concepts, ResultSet1 through ResultSet6 must arrive in the
					// order listed below.
					da.TableMappings.Add("ResultSet", "CService");

					if (includeRelatedConcepts)
					{
						da.TableMappings.Add("ResultSet1", "CDomain");
						da.TableMappings.Add("ResultSet2", "COrgUnit");
						da.TableMappings.Add("ResultSet3", "CGroup");
						da.TableMappings.Add("ResultSet4", "CRole");
						da.TableMappings.Add("ResultSet5", "RService_hasRole");
						da.TableMappings.Add("ResultSet6", "RRole_forGroup");
					}

					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetServicesForGroup
		
		#region GetServicesForRole

		/// <summary>
		/// Retrieves Service records for the Role matching the RoleId or Alias provided.
		/// </summary>
		/// <param name="roleId">The identifier of the Role to filter the retrieved Services by.</param>
		/// <param name="alias">The Alias of the Role to filter the retrieved Services by.</param>
		/// <param name="includeRelatedConcepts">Wether or not to retrieve related information.</param>
		/// <returns>Dataset containing one table, CService, containing a row for each matching Service record.</returns>
		public DSSecurity GetServicesForRole(Guid roleId, string alias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetServicesForRole";

					if (roleId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, roleId);

					if (alias != null)
						DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);

					DataObjectUtility.AddParameter(cmd, "@includeRelated", SqlDbType.Bit, 0, includeRelatedConcepts);

					da.SelectCommand = cmd;

					da.TableMappings.Add("ResultSet", "CService");

					// Only two extra tables come back here: the roles, and the service-to-role
					// links.
					if (includeRelatedConcepts)
					{
						da.TableMappings.Add("ResultSet1", "CRole");
						da.TableMappings.Add("ResultSet2", "RService_hasRole");
					}

					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetServicesForRole

		#region GetSchemesForOrgUnit

		/// <summary>
		/// Retrieves AccessScheme records for the OrgUnit matching the OrgUnitId or Alias provided.
		/// </summary>
		/// <param name="orgUnitId">The identifier of the OrgUnit to filter the retrieved AccessSchemes by.</param>
		/// <param name="alias">The Alias of the OrgUnit to filter the retrieved AccessSchemes by.</param>
		/// <param name="domainAlias">The Domain to filter the retrieved AccessSchemes by.</param>
		/// <param name="domainId">Optional: The identifier of the DataDomain to filter the retrieved AccessSchemes by.</param>
		/// <param name="dataDomainAlias">Optional: The DataDomainAlias to filter the retrieved AccessSchemes by.</param>
		/// <param name="includeRoles">Wether or not to retrieve related AccessScheme Roles tables.</param>
		/// <param name="includeItems">Not used.</param>
		/// <returns>Dataset containing the matching CDataAccessScheme records and their related tables.</returns>
		public DSSecurity GetSchemesForOrgUnit(Guid orgUnitId, string alias, string domainAlias, Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems)
		{
			DSSecurity ds = new DSSecurity();

			using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					// This counter produces the "ResultSetN" names. Its running value decides
					// which source each table mapping binds to.
					int resultSetCount = 0;

					SqlDataAdapter da = new SqlDataAdapter();

					cmd.CommandText = "Security_SPBMR_GetSchemesForOrgUnit";

					if (orgUnitId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, orgUnitId);

					if (alias != null)
					{
						DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, alias);
						DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, domainAlias);
					}

					// The data-domain filter is optional. It is sent as an id, an alias or both,
					// independently of the org unit key.
					if (domainId != Guid.Empty)
						DataObjectUtility.AddParameter(cmd, "@domainID", SqlDbType.UniqueIdentifier, 0, domainId);

					// The parameter name @domainAlias carries dataDomainAlias. It is distinct from
					// @mDomainAlias, which qualifies the org unit alias.
					if (dataDomainAlias != null)
						DataObjectUtility.AddParameter(cmd, "@domainAlias", SqlDbType.NVarChar, 20, dataDomainAlias);

					DataObjectUtility.AddParameter(cmd, "@includeRoles", SqlDbType.Bit, 0, includeRoles);

					da.SelectCommand = cmd;

					// These eight mappings are always present. CDataAccessScheme is ResultSet7, so
					// the procedure must return at least these result sets in this order.
					da.TableMappings.Add("ResultSet", "CDataDomain");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CDataAccessFilter");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "COrgUnitCategory");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CDomain");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "COrgUnit");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CGroup");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CGroupInDomain");
					resultSetCount++;
					da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CDataAccessScheme");

					// When roles are included, the counter continues to ResultSet8 (CRole) and
					// ResultSet9 (RRole_accessScheme).
					if (includeRoles)
					{
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "CRole");
						resultSetCount++;
						da.TableMappings.Add("ResultSet" + resultSetCount.ToString(), "RRole_accessScheme");
					}

					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					// With up to ten related tables, disabling constraints during Fill lets child
					// rows arrive before their parents without failing.
					da.Fill(ds, "ResultSet");
					ds.EnforceConstraints = true;

				}
				catch(Exception ex)
				{
					string errorMessage = ex.Message;
				
					//Check for errors in the data
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);

					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow errorRow in rowsWithErrors)
						{
							//only show the first row with an error in the Exception
							if (errorRow.RowError.Length > 0)
							{
								errorMessage = errorMessage + ", " +  
									"In table " + errorRow.Table.TableName + ": " +
									errorRow.RowError;

								break;
							}
						}
					}

					BSLog.LogError(
						"SecurityMSSQLDF." + System.Reflection.MethodBase.GetCurrentMethod().Name,
						errorMessage, 
						this.PrincipalName,
						traceSwitch, 
						false);

					throw new Exception(errorMessage);
				}
				finally
				{
					this.CloseConnection();
				}
			}

			return ds;
		}

		#endregion	// GetSchemesForOrgUnit
		#endregion	// Methods

	}	// end of SecurityMSSQLDF class definition
}	// end of namespace
