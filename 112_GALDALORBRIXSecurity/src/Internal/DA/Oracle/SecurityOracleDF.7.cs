using System;
using System.Data;
using System.Reflection;
using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	///     Data Factory used for retrieving Security Service information
	/// </summary>
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF
	{
		/// <summary>
		/// 	Gets All the Services
		/// </summary>
		/// <param name="applicationLike"></param>
		/// <param name="andCondition"></param>
		/// <returns> DS, where Typed Dataset </returns>
		public BRIX.Security.Internal.DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, 
			string applicationLike, bool andCondition)
		{
			//create typed datasetDS
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();

			// The using block disposes the command after the finally block has closed the
			// connection.
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// The connection is opened inside the try so that the finally block always
					// runs CloseConnection, even when opening fails.
					command.Connection = OpenOracleConnection();
					// With BindByName, parameters match the procedure by name, not by position.
					// This is what lets each method add them in any order.
					command.BindByName = true;

					//create the DataAdapter & DataSet
					OracleDataAdapter dataAdapter = new OracleDataAdapter();

					//setup the command object
					command.CommandText = "Security_SPBMR_GetServices";

					//define parameters
					AddServiceQueryParams(command,aliasLike,nameLike,descriptionLike,applicationLike);
					// The bool is passed with a Decimal database type; any conversion happens
					// inside AddParameter.
					DataObjectUtilityOracle.AddParameter(command, "p_andCondition", OracleDbType.Decimal, 0, andCondition);


					//add parameters
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;


					//define the 1st table mapping
					string table = "CService";

					//define table Mappings
					dataAdapter.SelectCommand = command;
					// Result sets are named "Table", "Table1" and so on in the order the procedure
					// opens its cursors. This mapping therefore ties the first cursor to CService,
					// and the name must match a table in DSSecurity.
					dataAdapter.TableMappings.Add("Table",table);
					// The fill throws, rather than adding columns, when a result column is not in
					// the typed schema. A changed procedure column list will surface here as an
					// exception.
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// Constraints stay off while filling, so rows may arrive in any cursor order
					// without failing foreign keys or uniqueness row by row.
					FillDS(table, DS, command, dataAdapter);
					// Turning constraints back on checks every loaded row at once. On a violation
					// ADO.NET throws ConstraintException and marks the offending rows with
					// RowError, which the catch block reads.
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					// The message starts from the caught exception's text, whichever step failed.
					string errMessage = e.Message;

					// Rows carrying errors exist mainly after the constraint check at re-enabling
					// fails. For earlier failures this set may hold none.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							// Only the first row with a non-empty RowError is appended, so the
							// message names one table and one error. Example: "Failed to enable
							// constraints..., In table CService: <row error>".
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					// Logs under "SecurityOracleDF.GetServices" with the caller's identity name.
					// Principal must be set, or reading Identity.Name fails inside the catch block
					// itself.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					// Callers always receive a plain System.Exception carrying only the combined
					// message. The original exception type and stack are not kept.
					throw new Exception(errMessage);
				}
				finally
				{
					// Runs on both success and failure, so no path returns or throws with the
					// connection left open.
					CloseConnection();
				}

			}

			// The dataset is returned only after the connection is closed, so it holds
			// disconnected data.
			return DS;

		}

		/// <summary>
		/// 	Gets a set of CRole Concepts all related to a CGroup Concept by an RRole_forGroup Relation (For a specific CGroup or All depending on the query parameters)
		/// </summary>
		/// <param name="groupId"></param>
		/// <param name="alias"> aliasLike as part of the query </param>
		/// <param name="domainAlias"> domainAlias as part of the query </param>
		/// <param name="includeRelatedConcepts"> includeRelatedConcepts as part of the query </param>
		/// <returns> DS, the result as a Dataset </returns>
		/// <remarks> columns returned: </remarks>
		public BRIX.Security.Internal.DSSecurity GetRolesForGroup(Guid groupId, System.String alias, System.String domainAlias, bool includeRelatedConcepts)
		{
			// creating dataset
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();
			// creating command
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// open connection
					command.Connection = OpenOracleConnection();
					// setting the bind by name to true
					command.BindByName = true;
					
					// creating dataAdapter
					OracleDataAdapter dataAdapter = new OracleDataAdapter();
					
					//setup the command object
					// setting command text
					command.CommandText = "Security_SPBMR_GetRolesForGrou";
					
					// setting parameters
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0,  includeRelatedConcepts );
					// Guid.Empty is sent as a database null rather than as a 16-byte value.
					if(groupId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,groupId);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,null);
					// A null alias is passed on explicitly as a null parameter, so the parameter
					// is always bound.
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,alias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,null);
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,null);
					
					// adding parameter of type refcursor
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					//cv_2
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					//cv_3
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					//cv_4
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					//cv_5
					command.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					

					//define the 1st table mapping
					string[] tables = {"CRole", "CDomain", "COrgUnit", "CGroup", "RRole_forGroup"};

					//define table Mappings
					dataAdapter.SelectCommand = command;
					// Cursor cv_1 maps to "Table", cv_2 to "Table1" and so on. The parameters
					// cv_1..cv_5 and the tables array must stay in the same order and count, or
					// rows land in the wrong table or fail the schema check.
					dataAdapter.TableMappings.Add("Table",tables[0]);
					dataAdapter.TableMappings.Add("Table1",tables[1]);
					dataAdapter.TableMappings.Add("Table2",tables[2]);
					dataAdapter.TableMappings.Add("Table3",tables[3]);
					dataAdapter.TableMappings.Add("Table4",tables[4]);
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// As in GetServices, constraints are checked once, after all five tables are
					// loaded, so the relation table RRole_forGroup may be filled before or after
					// its parent tables.
					FillDS(tables, DS, command, dataAdapter);
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					string errMessage = e.Message;

					// Same error gathering as GetServices: one row error at most is added to the
					// message.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					// The method name in the log comes from reflection, so it follows a rename of
					// this method.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					throw new Exception(errMessage);
				}
				finally
				{
					// Always closes the connection, whether the fill succeeded or threw.
					CloseConnection();
				}

			}

			return DS;
		}

		/// <summary>
		/// 	Gets a set of CRole Concepts all related to a CUser Concept by a Relation Path defined as CUser - RGroup_hasUser - CGroup - RRole_forGroup - CRole
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="signature"> signature as part of the query </param>
		/// <param name="domainAlias"> domainAlias as part of the query </param>
		/// <param name="includeRelatedConcepts"> includeRelatedConcepts as part of the query </param>
		/// <returns> DS, the result as a Dataset </returns>
		/// <remarks> columns returned: </remarks>
		public BRIX.Security.Internal.DSSecurity GetRolesForUser(Guid userId, System.String signature, System.String domainAlias, bool includeRelatedConcepts)
		{
			// creating dataset
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();
			// creating command
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// open connection
					command.Connection = OpenOracleConnection();
					// setting the bind by name to true
					command.BindByName = true;
					
					// creating dataAdapter
					OracleDataAdapter dataAdapter = new OracleDataAdapter();
					
					//setup the command object
					// setting command text
					command.CommandText = "Security_SPBMR_GetRolesForUser";
					
					// setting parameters
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0,  includeRelatedConcepts );
					// Guid.Empty is sent as a database null, the same as in GetRolesForGroup.
					if(userId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,userId);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,null);
					// A null signature is bound as an explicit null parameter.
					if(signature != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mSignature", OracleDbType.NVarchar2, 20,signature);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mSignature", OracleDbType.NVarchar2, 20,null);
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,null);
					
					//setup the command object
					dataAdapter.SelectCommand = command;
					

					// adding parameters of types refcursor
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Seven cursors feed the seven tables below, in the same order. Adding a
					// cursor needs both a new "TableN" mapping and a matching table name.
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					

					//define the 1st table mapping
					string[] tables = {"CRole", "CDomain", "COrgUnit", "CUser", "CGroup", "RGroup_hasUser", "RRole_forGroup"};

					//define table Mappings
					dataAdapter.TableMappings.Add("Table",tables[0]);
					// Table1..Table6 follow tables[1]..tables[6] in order, so CUser comes from
					// cv_4 and RRole_forGroup from cv_7.
					dataAdapter.TableMappings.Add("Table1",tables[1]);
					dataAdapter.TableMappings.Add("Table2",tables[2]);
					dataAdapter.TableMappings.Add("Table3",tables[3]);
					dataAdapter.TableMappings.Add("Table4",tables[4]);
					dataAdapter.TableMappings.Add("Table5",tables[5]);
					dataAdapter.TableMappings.Add("Table6",tables[6]);
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// Constraints stay off until all seven tables are filled. This lets the
					// relation tables RGroup_hasUser and RRole_forGroup load whatever the cursor
					// order.
					FillDS(tables, DS, command, dataAdapter);
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					string errMessage = e.Message;

					// Only the first row error found is added to the log message and the rethrown
					// message.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					// The caller's identity name is logged next to the combined message.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					throw new Exception(errMessage);
				}
				finally
				{
					// Closes the connection on every path.
					CloseConnection();
				}

			}

			return DS;
		}

		/// <summary>
		/// 	Gets a set of CService Concepts all related to a CUser Concept by a Relation Path defined as CUser - RGroup_hasUser - CGroup - RRole_forGroup - CRole - RService_hasRole - CService
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="signature">signatureLike as part of the query</param>
		/// <param name="domainAlias">domainAliasLike as part of the query</param>
		/// <param name="includeRelatedConcepts">includeGroups as part of the query</param>
		/// <returns> DS, the result as a Dataset </returns>
		/// <remarks> columns returned: </remarks>
		public BRIX.Security.Internal.DSSecurity GetServicesForUser(Guid userId, System.String signature, System.String domainAlias, bool includeRelatedConcepts)
		{
			// creating dataset
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();
			// creating command
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// open connection
					command.Connection = OpenOracleConnection();
					// setting the bind by name to true
					command.BindByName = true;


					//create the DataAdapter & DataSet
					OracleDataAdapter dataAdapter = new OracleDataAdapter();

					//setup the command object
					// setting command text
					command.CommandText = "Security_SPBMR_GetServicesForU";
					
					// setting parameters
					DataObjectUtilityOracle.AddParameter(command, "p_includeGroups", OracleDbType.Decimal, 0,  includeRelatedConcepts );
					// Guid.Empty is sent as a database null.
					if(userId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,userId);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,null);
					// A null signature or domain alias is bound as an explicit null, never left
					// out.
					if(signature != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mSignature", OracleDbType.NVarchar2, 20,signature);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mSignature", OracleDbType.NVarchar2, 20,null);
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,null);

					dataAdapter.SelectCommand = command;
					
					// adding parameters
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Nine cursors feed nine tables. The count and order here must match the
					// tables array and the Table..Table8 mappings.
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					

					//define the 1st table mapping
					string[] tables = {"CService", "CDomain", "COrgUnit", "CUser", "CGroup", "RGroup_hasUser", "CRole", "RRole_forGroup", "RService_hasRole"};

					//define table Mappings
					dataAdapter.TableMappings.Add("Table",tables[0]);
					// cv_2 maps to CDomain, and so on, up to cv_9 mapping to RService_hasRole.
					dataAdapter.TableMappings.Add("Table1",tables[1]);
					dataAdapter.TableMappings.Add("Table2",tables[2]);
					dataAdapter.TableMappings.Add("Table3",tables[3]);
					dataAdapter.TableMappings.Add("Table4",tables[4]);
					dataAdapter.TableMappings.Add("Table5",tables[5]);
					dataAdapter.TableMappings.Add("Table6",tables[6]);
					dataAdapter.TableMappings.Add("Table7",tables[7]);
					dataAdapter.TableMappings.Add("Table8",tables[8]);
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// Both relation tables and their parents are loaded before constraints are
					// enforced again.
					FillDS(tables, DS, command, dataAdapter);
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					string errMessage = e.Message;

					// Any error row found is reported by table name. Only the first one is used.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					throw new Exception(errMessage);
				}
				finally
				{
					// Closes the connection on every path.
					CloseConnection();
				}

			}

			return DS;
		}

		/// <summary>
		/// 	Gets a set of CService Concepts all related to a CGroup Concept by a Relation Path defined as CGroup - RRole_forGroup - CRole - RService_hasRole - CService
		/// </summary>
		/// <param name="groupId">groupId as part of the query</param>
		/// <param name="alias"> aliasLike as part of the query </param>
		/// <param name="domainAlias"> domainAlias as part of the query </param>
		/// <param name="includeRelatedConcepts"> includeRelatedConcepts as part of the query </param>
		/// <returns> DS, the result as a Dataset </returns>
		/// <remarks> columns returned: </remarks>
		public BRIX.Security.Internal.DSSecurity GetServicesForGroup(Guid groupId, System.String alias, System.String domainAlias, bool includeRelatedConcepts)
		{
			// creating dataset
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();
			// creating command
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// open connection
					command.Connection = OpenOracleConnection();
					// setting the bind by name to true
					command.BindByName = true;
					
					// creating dataAdapter
					OracleDataAdapter dataAdapter = new OracleDataAdapter();
					
					//setup the command object
					// setting command text
					command.CommandText = "Security_SPBMR_GetServicesForG";
					
					// setting parameters
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0,  includeRelatedConcepts );
					// Guid.Empty is sent as a database null.
					if(groupId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,groupId);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,null);
					// A null alias is bound as an explicit null parameter.
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,alias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,null);
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mDomainAlias", OracleDbType.NVarchar2, 20,null);
					
					//setup the command object
					dataAdapter.SelectCommand = command;
					
					// adding parameters
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Seven cursors feed seven tables, in the order of the tables array.
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					

					//define the 1st table mapping
					string[] tables = {"CService", "CDomain", "COrgUnit", "CGroup", "CRole", "RService_hasRole", "RRole_forGroup"};

					//define table Mappings
					dataAdapter.TableMappings.Add("Table",tables[0]);
					// The order here differs from GetServicesForUser: Table5 is RService_hasRole
					// and Table6 is RRole_forGroup.
					dataAdapter.TableMappings.Add("Table1",tables[1]);
					dataAdapter.TableMappings.Add("Table2",tables[2]);
					dataAdapter.TableMappings.Add("Table3",tables[3]);
					dataAdapter.TableMappings.Add("Table4",tables[4]);
					dataAdapter.TableMappings.Add("Table5",tables[5]);
					dataAdapter.TableMappings.Add("Table6",tables[6]);
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// Constraints are checked only after all seven tables are present.
					FillDS(tables, DS, command, dataAdapter);
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					string errMessage = e.Message;

					// Only the first row error found is appended to the message.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					throw new Exception(errMessage);
				}
				finally
				{
					// Closes the connection on every path.
					CloseConnection();
				}

			}

			return DS;
		}

		/// <summary>
		/// 	Gets a set of CService Concepts all related to a CRole Concept by a Relation Path defined as CRole - RService_hasRole - CService
		/// </summary>
		/// <param name="roleId"></param>
		/// <param name="alias">aliasLike as part of the query</param>
		/// <param name="includeRelatedConcepts">includeRelatedConcepts as part of the query</param>
		/// <returns> DS, the result as a Dataset </returns>
		/// <remarks> columns returned: </remarks>
		public BRIX.Security.Internal.DSSecurity GetServicesForRole(Guid roleId, System.String alias, bool includeRelatedConcepts)
		{
			// creating dataset
			BRIX.Security.Internal.DSSecurity DS = new DSSecurity();
			// creating command
			using (OracleCommand command = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					// open connection
					command.Connection = OpenOracleConnection();
					// setting the bind by name to true
					command.BindByName = true;
					
					// creating dataAdapter
					OracleDataAdapter dataAdapter = new OracleDataAdapter();
					
					//setup the command object
					// setting command text
					command.CommandText = "Security_SPBMR_GetServicesForR";
					
					// setting parameters
					if(roleId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,roleId);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_C_OID", OracleDbType.Raw, 16,null);
					// A null alias is bound as an explicit null parameter.
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,alias);
					else
						DataObjectUtilityOracle.AddParameter(command,"p_mAlias", OracleDbType.NVarchar2, 20,null);
					// Added after the other inputs, unlike the other methods. This works only
					// because BindByName matches by name.
					DataObjectUtilityOracle.AddParameter(command, "p_includeRelated", OracleDbType.Decimal, 0,  includeRelatedConcepts );
					
					//setup the command object
					dataAdapter.SelectCommand = command;
					
					// adding parameters
					command.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					// Three cursors feed CService, CRole and RService_hasRole, in that order.
					command.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					command.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
					

					//define the 1st table mapping
					string[] tables = {"CService", "CRole", "RService_hasRole"};

					//define table Mappings
					dataAdapter.TableMappings.Add("Table",tables[0]);
					// The mappings must stay aligned with cv_1..cv_3.
					dataAdapter.TableMappings.Add("Table1",tables[1]);
					dataAdapter.TableMappings.Add("Table2",tables[2]);
					
					dataAdapter.MissingSchemaAction = MissingSchemaAction.Error;

					//fill
					DS.EnforceConstraints = false;
					// The relation table RService_hasRole may fill before its parents, because
					// constraints are re-enabled only afterwards.
					FillDS(tables, DS, command, dataAdapter);
					DS.EnforceConstraints = true;

				}
				catch (System.Exception e)
				{
					string errMessage = e.Message;

					// Only the first row error found is appended to the message.
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(DS);
					if (rowsWithErrors.Length >= 0)
					{
						foreach (DataRow row in rowsWithErrors)
						{
							if (row.RowError.Length > 0)
							{
								errMessage = errMessage + ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, 
						errMessage, 
						Principal.Identity.Name,
						traceSwitch,
						false);

					throw new Exception(errMessage);
				}
				finally
				{
					// Closes the connection on every path.
					CloseConnection();
				}

			}

			return DS;
		}
	}
}
