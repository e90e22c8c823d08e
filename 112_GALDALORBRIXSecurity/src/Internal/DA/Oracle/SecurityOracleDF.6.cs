using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// For one query to the database the methods will return 1 table for every label if there is any.
	/// If the methods are called with null in the reference parameters, all records will be returned.
	/// When inserting null in all string parameters, the expression in the datalayer will transform it to %, that will find all rows.
	/// </summary>
	public partial class SecurityOracleDF: DataFacadeOracleBase, ISecurityDF
	{
		#region GetUsers
		/// <summary>
		///  Returns the users matching the given criteria, optionally limited to org units, a role or a service
		/// </summary>
		public DSSecurity GetUsers(
						string signatureLike,
						string lastNameLike,
						string firstNameLike,
						string descriptionLike,
						string emailLike,
						string externalSourceLike,
						string externalIdLike,
						string domainAlias,
						string[] orgUnitAlias,
						string roleAlias,
						string serviceAlias,
						bool includeGroups,
						bool andCondition) 
		{
			// The dataset is created outside the try so that the catch can read row errors from a
			// partly filled set.
			DSSecurity ds = new DSSecurity();


			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;
						
						// Add tablemappings for typed SP	// Yes of course you have to.

						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 

						// This is a bad design since we should not involve the If in the DataFacade!
						// Suppose that a combination of the Aliases are to be used, then we need to
						// create a  new SP that handles that, but as it stands now we cant use any 
						// combination of the parameters
						if ((orgUnitAlias == null) && (serviceAlias == null || serviceAlias == string.Empty) && 
							(roleAlias == null || roleAlias == string.Empty))
						{
							// The procedure is chosen by which of org units, role and service are
							// given. Org units count as given whenever the array is not null, even
							// if it is empty. Role and service count as given only when non-empty.
							// With none of them given, the plain user search is used.
							myCommand.CommandText = "Security_SPBMR_GetUsers";
						}
						else if ((orgUnitAlias == null) && (roleAlias == null || roleAlias == string.Empty))
						{
							// Only a service is given.
							myCommand.CommandText = "Security_SPBMR_FindUsersForSer";
						}
						else if ((roleAlias == null || roleAlias == string.Empty) && 
							(serviceAlias == null || serviceAlias == string.Empty)) 
						{
							// Only org units are given.
							myCommand.CommandText = "Security_SPBMR_FindUsersForOU";
						}
						else if ((orgUnitAlias == null) && (serviceAlias == null || serviceAlias == string.Empty))
						{
							// Only a role is given.
							myCommand.CommandText = "Security_SPBMR_FindUsersForRol";
						}
						else if (roleAlias == null || roleAlias == string.Empty)
						{
							// Org units and a service are given, without a role.
							myCommand.CommandText = "Security_SPBMR_FindUsersForO_2";
						}
						else if (serviceAlias == null || serviceAlias == string.Empty)
						{
							// Org units and a role are given, without a service.
							myCommand.CommandText = "Security_SPBMR_FindUsersForOUA";
						}
						else if (orgUnitAlias == null)
						{
							// A role and a service are given, without org units.
							myCommand.CommandText = "Security_SPBMR_FindUsersForR_2";
						}
						else
						{
							// Org units, a role and a service are all given.
							myCommand.CommandText = "Security_SPBMR_FindUsersForO_1";
						}

						adapter.SelectCommand = myCommand;

						// Add passed in variables as parameters
						AddUserQueryParams(myCommand, signatureLike, lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike);

						// if we ar looking for a specific role and alias or service or both we need to have the folowing code
						// else we get an exception from the database because the parameters do not exist. To solve this we could
						// have a number of parameters that have an initial value precalculated in the store procdures, but this
						// would make the process long and we would have to supply a number of SPs that would be difficult to maintian
						

						if (orgUnitAlias != null)
						{
							// The aliases are joined with commas into one string, so {"A","BC"}
							// becomes "A,BC". An empty array yields an empty string, which is
							// still sent.
							string ous = string.Empty;
							for (int i = 0; i < orgUnitAlias.Length; i++)
							{
								if ( i > 0 )
									ous += ",";
								ous += orgUnitAlias[i];
							}

							// The limit matches the 4000 size given to p_mOUAlias below, so an
							// oversized list fails here instead of being cut or rejected by the
							// provider.
							if (ous.Length > 4000)
								throw new Exception( "Too many meny org units. The total length of the OrgUnits Aliases can not be more than 4000" );
							
							// The domain alias is sent only together with the org unit list. Any
							// other procedure would receive a parameter it does not declare.
							DataObjectUtilityOracle.AddParameter(myCommand, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
							DataObjectUtilityOracle.AddParameter(myCommand, "p_mOUAlias", OracleDbType.Varchar2, 4000, ous);
						}
						// This uses the same emptiness test as the procedure choice above, so only
						// the procedures that take a role get p_mRoleAlias.
						if(!string.IsNullOrEmpty(roleAlias))
						{
							DataObjectUtilityOracle.AddParameter(myCommand, "p_mRoleAlias", OracleDbType.Varchar2, 20, roleAlias );
						}

						// This uses the same emptiness test as the procedure choice above, so only
						// the procedures that take a service get p_mServiceAlias.
						if(!string.IsNullOrEmpty(serviceAlias))
						{
							DataObjectUtilityOracle.AddParameter(myCommand, "p_mServiceAlias", OracleDbType.Varchar2, 20, serviceAlias );
						}

						// Booleans are added with size 0 and bound by name like the other
						// parameters.
						DataObjectUtilityOracle.AddParameter(myCommand, "p_includeGroups", OracleDbType.Boolean, 0, includeGroups);
						DataObjectUtilityOracle.AddParameter(myCommand, "p_andCondition", OracleDbType.Boolean, 0, andCondition);

						// The ref cursors are read in order as Table, Table1 and so on. Their
						// number must match the table mappings and the mappings array below.
						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
						// Dataset table list
						string[] mappings = new string[5]; 
						mappings[0] = "CDomain"; 
						mappings[1] = "COrgUnit";
						mappings[2] = "CUser";
						mappings[3] = "CGroup";
						mappings[4] = "RGroup_hasUser";

						
						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CDomain");
						adapter.TableMappings.Add("Table1", "COrgUnit");
						adapter.TableMappings.Add("Table2", "CUser");
						adapter.TableMappings.Add("Table3", "CGroup");
						adapter.TableMappings.Add("Table4", "RGroup_hasUser");

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;

						// Constraints are off while the related tables fill, so rows may arrive
						// before their parents. Turning them back on checks the whole set and
						// throws into the catch below if a relation is broken.
						ds.EnforceConstraints = false;		
						FillDS(mappings, ds, myCommand, adapter);
						ds.EnforceConstraints = true;		
					}
					catch(Exception ex)
					{
						string mes = ex.Message;
					
						// At most the first row carrying an error text is appended, so the message
						// names one table and one row error.
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}

						// The failure is logged under the caller's identity. A new exception with
						// only the message is then thrown, so the original exception type and
						// stack are not passed on.
						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					// The connection is closed on both success and failure. The command itself is
					// disposed by the using block.
					CloseConnection();
				}
			}
			return ds;
		
		}

		/// <summary>
		///  Returns the users matching the given criteria, searching both last and first name with nameLike
		/// </summary>
		public DSSecurity GetUsers(
						string signatureLike,
						string nameLike,
						string descriptionLike,
						string emailLike,
						string externalSourceLike,
						string externalIdLike,
						bool includeGroups,
						bool andCondition)
		{
			// nameLike is matched against both last and first name. Null org units and empty role
			// and service always select Security_SPBMR_GetUsers, with no domain alias.
			return this.GetUsers(signatureLike, nameLike, nameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike, null, null, string.Empty, string.Empty, includeGroups, andCondition);
		}

		#endregion
		
		#region Users and roles

		/// <summary>
		/// Returns the users of the matching org units and roles, optionally with their groups and roles
		/// </summary>
		public DSSecurity GetUsersOfOUAndRole(
			string OUAliasLike,
			string OUStationLike,
			string roleAliasLike,
			string signatureLike,
			string lastNameLike,
			string firstNameLike,
			string descriptionLike,
			string emailLike,
			string externalSourceLike,
			string externalIdLike,
			bool includeGroups,
			bool includeGroupsAndRoles,
			bool andCondition)
		{
			DSSecurity ds = new DSSecurity();

			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;

						// This procedure returns seven cursors, which fill roles and role-group
						// links besides the user tables.
						myCommand.CommandText = "Security_SPBMR_GetUsersOfOUAnd";
		
						// Add tablemappings for typed SP	// Yes of course you have to.

						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 

						adapter.SelectCommand = myCommand;

						// With BindByName set, parameters match the procedure by name, so the
						// order in which they are added does not matter.
						AddUserOfOUAndRoleQueryParams(myCommand, OUAliasLike, OUStationLike, roleAliasLike, signatureLike, lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike);

						DataObjectUtilityOracle.AddParameter(myCommand, "p_includeGroups", OracleDbType.Boolean, 0, includeGroups);
						DataObjectUtilityOracle.AddParameter(myCommand, "p_includeGroupsAndRoles", OracleDbType.Boolean, 0, includeGroupsAndRoles);
						DataObjectUtilityOracle.AddParameter(myCommand, "p_andCondition", OracleDbType.Boolean, 0, andCondition);

						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
						// Dataset table list
						string[] mappings = new string[7]; 
						mappings[0] = "CDomain"; 
						mappings[1] = "COrgUnit";
						mappings[2] = "CUser";
						mappings[3] = "CGroup";
						mappings[4] = "RGroup_hasUser"; 
						mappings[5] = "CRole"; 
						mappings[6] = "RRole_forGroup";

						
						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CDomain");
						adapter.TableMappings.Add("Table1", "COrgUnit");
						adapter.TableMappings.Add("Table2", "CGroup");
						adapter.TableMappings.Add("Table3", "CUser");
						// Each TableN entry pairs with the cursor in the same position, cv_(N+1).
						adapter.TableMappings.Add("Table4", "RGroup_hasUser");
						adapter.TableMappings.Add("Table5", "CRole");
						adapter.TableMappings.Add("Table6", "RRole_forGroup");

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;

						ds.EnforceConstraints = false;		
						FillDS(mappings, ds, myCommand, adapter);
						ds.EnforceConstraints = true;

					}
					catch(Exception ex)
					{
						string mes = ex.Message;
					
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}

						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}

		/// <summary>
		/// Returns all users or groups in the SecurityService optionally related to the group that has groupId as the Object ID (OID) or mAlias
		/// </summary>
		/// <param name="groupId">the Object ID (OID) the parent group we are looking for</param>
		/// <param name="alias">The alias of the parent group we are searching for</param>
		/// <param name="domainAlias">Not used by this query</param>
		/// <param name="includeRelatedConcepts">True if the results should include the users related to the group</param>
		public DSSecurity GetUsersForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts)
		{
			DSSecurity ds = new DSSecurity();

			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;

						myCommand.CommandText = "Security_SPBMR_GetUsersForGrou";
		
						// Add tablemappings for typed SP	// Yes of course you have to.

						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 

						// Add passed in variables as parameters
						if (groupId != Guid.Empty)
							DataObjectUtilityOracle.AddParameter( myCommand, "p_C_OID", OracleDbType.Guid, 16, groupId );
						else
							DataObjectUtilityOracle.AddParameter( myCommand, "p_C_OID", OracleDbType.Guid, 16, null );
						
						// A null alias is sent as a database null. An empty string is passed on as
						// it stands.
						if ( alias != null)
							DataObjectUtilityOracle.AddParameter( myCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias );
						else
							DataObjectUtilityOracle.AddParameter( myCommand, "p_mAlias", OracleDbType.Varchar2, 20, null );
						
						DataObjectUtilityOracle.AddParameter( myCommand, "p_includeRelated", OracleDbType.Boolean, 0, includeRelatedConcepts );

						adapter.SelectCommand = myCommand;

						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						myCommand.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
						// Dataset table list
						string[] mappings = new string[5]; 
						mappings[0] = "CDomain"; 
						mappings[1] = "COrgUnit";
						mappings[2] = "CUser";
						mappings[3] = "CGroup";
						mappings[4] = "RGroup_hasUser";
						
						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CDomain");
						adapter.TableMappings.Add("Table1", "COrgUnit");
						adapter.TableMappings.Add("Table2", "CUser");
						adapter.TableMappings.Add("Table3", "CGroup");
						adapter.TableMappings.Add("Table4", "RGroup_hasUser");

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;	
						
						ds.EnforceConstraints = false;
						FillDS(mappings, ds, myCommand, adapter);
						ds.EnforceConstraints = true;	
					}
					catch(Exception ex)
					{
						string mes = ex.Message;
						
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}

						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					CloseConnection();
				}
			}
			
			return ds;
		}

		/// <summary>
		/// Retrieves the roles matching the given alias, name and description
		/// </summary>
		public DSSecurity GetRoles(
						string aliasLike,
						string nameLike,
						string descriptionLike,
						bool andCondition)
		{
			DSSecurity ds = new DSSecurity();
			
			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;

						myCommand.CommandText = "Security_SPBMR_GetRoles";
				
						// Add tablemappings for typed SP	// Yes of course you have to.

						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 

						// The select command is set before the parameters are added. The adapter
						// holds a reference to the command, so the later additions are still seen
						// at fill time.
						adapter.SelectCommand = myCommand;

						// Add passed in variables as parameters
						AddRoleQueryParams(myCommand, aliasLike, nameLike, descriptionLike);
						// p_andCondition is passed on to the procedure, which decides how the
						// like-filters are combined.
						DataObjectUtilityOracle.AddParameter( myCommand, "p_andCondition", OracleDbType.Boolean, 0, andCondition );

						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					
						// Dataset table list
						string[] mappings = new string[1]; 
						mappings[0] = "CRole"; 

						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CRole");

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;

						ds.EnforceConstraints = false;		
						FillDS(mappings, ds, myCommand, adapter);
						ds.EnforceConstraints = true;		
					}
					catch(Exception ex)
					{
						string mes = ex.Message;
						
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}

						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;


		}
		#endregion
		
		#region SPs for Custom codegen type

		public DSSecurity GetService(
			Guid serviceId,
			string alias)
		{
			// Without an id or an alias there is nothing to look up, so an empty dataset is
			// returned without opening a connection. An empty alias is not null and still reaches
			// the database.
			if (serviceId == Guid.Empty && alias == null)
				return new DSSecurity();

			// Now it's time to load the query
			DSSecurity ds = new DSSecurity();

			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;

						// The search parameter for the Alias (mAlias) is of size 20

						myCommand.CommandText = "Security_SPBMR_GetService";




						// Guid.Empty is sent as null, so only the alias is used for the lookup.
						if ( serviceId != Guid.Empty )
							DataObjectUtilityOracle.AddParameter( myCommand, "p_C_OID", OracleDbType.Guid, 16, serviceId );
						else
							DataObjectUtilityOracle.AddParameter( myCommand, "p_C_OID", OracleDbType.Guid, 16, null );
						
						if ( alias != null)
							DataObjectUtilityOracle.AddParameter( myCommand, "p_mAlias", OracleDbType.Varchar2, 20, alias );
						else
							DataObjectUtilityOracle.AddParameter( myCommand, "p_mAlias", OracleDbType.Varchar2, 20, null );
					
						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						// Dataset table
						string mapping = "CService"; 

		
						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 
						
						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CService");

						adapter.SelectCommand = myCommand;

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;
						
						ds.EnforceConstraints = false;
						// This overload of FillDS takes a single table name, because only one
						// cursor is returned.
						FillDS(mapping, ds, myCommand, adapter);
						ds.EnforceConstraints = true;	



					}
					catch(Exception ex)
					{
						string mes = ex.Message;
						// Row errors are gathered after a failed fill, from whatever the dataset
						// holds at that point.
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}
						
						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;
		}


		/// <summary>
		/// Returns all domains
		/// </summary>
		public DSSecurity GetDomains()
		{
			// Now it's time to load the query
			DSSecurity ds = new DSSecurity();

			// Create Instance of Command Object
			using ( OracleCommand myCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) )
			{
				try
				{
					OracleDataAdapter adapter; 

					// Mark the query we want to execute the store procedure
					try
					{
						// Open connection
						myCommand.Connection = OpenOracleConnection();
						// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
						// Parameters to Oracle parameters by name or by position.
						myCommand.BindByName = true;

						// The same procedure backs GetDomainsReader, which streams the rows
						// instead of filling a dataset.
						myCommand.CommandText = "Security_SPBMR_GetDomains";
						
						myCommand.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
						// Dataset table
						string mapping = "CDomain"; 

		
						// Create an OracleDataAdapter object and initialize SelectCommand and TableMapings properties.  
						adapter = new OracleDataAdapter(); 
						
						// Table mappings of the columns/tables in the SP
						adapter.TableMappings.Add("Table", "CDomain");

						adapter.SelectCommand = myCommand;

						// Missing schema results in an error
						adapter.MissingSchemaAction = MissingSchemaAction.Error;
						
						ds.EnforceConstraints = false;
						FillDS(mapping, ds, myCommand, adapter);
						ds.EnforceConstraints = true;	



					}
					catch(Exception ex)
					{
						string mes = ex.Message;
						DataRow[] drError = DSFUtility.GetRowsWithErrors(ds);

						if ( drError.Length >= 0 )
						{
							foreach ( DataRow errorRow in drError )
							{
								if ( errorRow.RowError.Length > 0 )
								{
									mes = mes + ", In table " + errorRow.Table.TableName + ": " + errorRow.RowError;
									break;
								}
							}
						}
				
						BSLog.LogError("SecurityOracleDF." + MethodInfo.GetCurrentMethod().Name, mes, Principal.Identity.Name, traceSwitch, false);
						throw new Exception(mes);
					}
				}
				finally
				{
					CloseConnection();
				}
			}
			return ds;

		}

		/// <summary>
		/// The reader is returned open, and no using or finally closes the command or its
		/// connection here. The caller gets the command through the out parameter to dispose of it
		/// once the reader is done.
		/// </summary>
		public IDataReader GetDomainsReader(out IDbCommand command)
		{
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand( null, null, CommandType.StoredProcedure );

			cmd.Connection = OpenOracleConnection();

			// Specifies whether .NET Data Provider for Oracle should bind ADO.NET
			// Parameters to Oracle parameters by name or by position.
			cmd.BindByName = true;

			command = cmd;

			cmd.CommandText = "Security_SPBMR_GetDomains";

			// The parameters are read from the procedure's definition in the database, which costs
			// an extra round trip on each call.
			OracleCommandBuilder.DeriveParameters( cmd );

			// The first derived parameter is made an output, so it can carry the domain cursor
			// that ExecuteReader reads.
			if ( cmd.Parameters.Count > 0)
				cmd.Parameters[0].Direction = ParameterDirection.Output;

			return cmd.ExecuteReader();
		}

		#endregion
	}
}
