///////////////////////////////////////////////////////////////////////////////
//
// SecurityOracleDF.cs
// Oracle Data Facade SecurityOracle.
//
///////////////////////////////////////////////////////////////////////////////

 using GALDALOR.BRIX.Security; using System; using System.Data; using System.IO; using System.Reflection; using System.Text; using System.Xml; using System.Web.Services.Protocols; using Oracle.DataAccess.Client; namespace GALDALOR.BRIX.Security.Internal.DA.Oracle {

	/// <summary>
	/// Oracle data facade implementation for securityConfig component.
	/// </summary>
	public partial class SecurityOracleDF : DataFacadeOracleBase, ISecurityDF {

		/// <summary>
		/// Method to get the DataAccessSchemes that are read only 
		/// for the OrganisationUnit.
		/// </summary>
		/// <param name="orgUnitId">Organisation Id</param>
		/// <param name="alias">Optional alias</param>
		/// <param name="domainAlias">Optional domain alias</param>
		/// <param name="domainId">Optional domain Id</param>
		/// <param name="dataDomainAlias">Optional dataDomain Alias</param>
		/// <param name="includeItems">Flag to indicate whether to include
		/// items under Schemes that appear in the signature or not.</param>
		/// <param name="includeRoles">Flag to indicate whether to include
		/// roles under Schemes that appear in the signature or not.</param>
		/// <returns>Will return all the given type.</returns>
		public DSSecurity GetSchemesForOrgUnit(Guid orgUnitId, string alias, string domainAlias,
			Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems) 
		{

			// Created outside the try block so the catch handler can read row errors left by a
			// failed fill.
			DSSecurity dS = new DSSecurity();
	
			using( OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) ) 
			{
				try 
				{
					cmd.Connection = this.OpenOracleConnection();
					// Parameters are bound by name, so the order in which they are added does not
					// have to match the procedure signature.
					cmd.BindByName = true;
					// Setup a command.
					
					OracleDataAdapter aO = new OracleDataAdapter();		
				
					cmd.CommandText = "Security_SPBMR_GetSchemesForOr";
				
					// Guid.Empty is sent as a database null, so an empty id means no filter on
					// that value.
					if(orgUnitId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, orgUnitId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
						
					// Alias parameters are declared with size 20; a longer value may be truncated
					// or rejected by the provider.
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, null);
						
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
						
					if(dataDomainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, dataDomainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, dataDomainAlias);
					
					// Only includeRoles is passed to the procedure; includeItems is accepted but
					// never sent.
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRoles", OracleDbType.Byte, 0, includeRoles);
					
					aO.SelectCommand = cmd;
				
					/*All out cursors*/
					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_10", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					/* End out cursors*/

					string[] tables = {"CDataDomain", "CDataAccessFilter", "COrgUnitCategory", "CDomain", "COrgUnit", "CGroup", "CGroupInDomain", "CDataAccessScheme", "CRole", "RRole_accessScheme"};

					// The adapter names result sets "Table", "Table1" and so on in cursor order,
					// so this mapping must match the order in which the procedure opens cv_1 to
					// cv_10 and the order of the tables array.
					aO.TableMappings.Add("Table", "CDataDomain");
					aO.TableMappings.Add("Table1", "CDataAccessFilter");
					aO.TableMappings.Add("Table2", "COrgUnitCategory");
					aO.TableMappings.Add("Table3", "CDomain");
					aO.TableMappings.Add("Table4", "COrgUnit");
					aO.TableMappings.Add("Table5", "CGroup");
					aO.TableMappings.Add("Table6", "CGroupInDomain");
					aO.TableMappings.Add("Table7", "CDataAccessScheme");
					aO.TableMappings.Add("Table8", "CRole");
					aO.TableMappings.Add("Table9", "RRole_accessScheme");


					// Any column the procedure returns that DSSecurity does not define raises an
					// error instead of silently extending the schema, so a schema change must be
					// made in both places.
					aO.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are off while filling because the cursors arrive one table at a
					// time and child rows can load before their parents; turning them back on
					// checks all relations at once and throws if any row breaks a key.
					dS.EnforceConstraints = false;
					FillDS(tables, dS, cmd, aO);
					dS.EnforceConstraints = true;
				}
				catch(Exception e) 
				{
					/***************************************************************/
					// START OF TRACING.
					/***************************************************************/
					string errorDescription = e.Message;

					// If there are errors in the dataset then set the errors into
					// the errorDescription
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors(dS);
					// This condition is always true; the loop below adds only the first row that
					// has an error text to the message.
					if(errorRows.Length >= 0)
					{
						foreach(DataRow er in errorRows)
						{
							if (er.RowError.Length >0)
							{
								errorDescription += ", In table " + er.Table.TableName +": " + er.RowError;
								break;
							}
						}
					}

					
					// The error is logged with the caller's identity before being rethrown, so a
					// failure is recorded even if the caller swallows it.
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errorDescription,
						Principal.Identity.Name, traceSwitch, false);
					
					/***************************************************************/
					// END OF TRACING.
					/***************************************************************/

					throw new Exception(errorDescription);
				}
				finally
				{
					// The connection is closed on both success and failure, after the dataset is
					// filled or the error is logged.
					this.CloseConnection();
				}
			}
			
			return dS;
		}

		/// <summary>
		/// Method to get the DataAccessSchemes that have been granted to 
		/// a Group.
		/// </summary>
		/// <param name="groupId">Group Id</param>
		/// <returns>Will return all the given type.</returns>
		public DSSecurity GetSchemesForGroup(Guid groupId, string alias, string domainAlias,
			Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems) 
		{
			
			// Created outside the try block so the catch handler can read row errors left by a
			// failed fill.
			DSSecurity dS = new DSSecurity();
	
			using( OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) ) 
			{
				try 
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;

					// Setup a command.					
					OracleDataAdapter aO = new OracleDataAdapter();		
					
					cmd.CommandText = "Security_SPBMR_GetSchemesForGr";
					
					if(groupId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, groupId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
						
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, null);
						
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, null);
						
					if(dataDomainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, dataDomainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, null);
					
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRoles", OracleDbType.Byte, 0, includeRoles);
					
					aO.SelectCommand = cmd;
				
					/*All out cursors*/
					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_10", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					/* End out cursors*/

					string[] tables = {"CDataDomain", "CDataAccessFilter", "COrgUnitCategory", "CDomain", "COrgUnit", "CGroup", "CGroupInDomain", "CDataAccessScheme", "CRole", "RRole_accessScheme"};

					// Result sets are mapped by position, so the procedure's cursor order must
					// match this list and the tables array.
					aO.TableMappings.Add("Table", "CDataDomain");
					aO.TableMappings.Add("Table1", "CDataAccessFilter");
					aO.TableMappings.Add("Table2", "COrgUnitCategory");
					aO.TableMappings.Add("Table3", "CDomain");
					aO.TableMappings.Add("Table4", "COrgUnit");
					aO.TableMappings.Add("Table5", "CGroup");
					aO.TableMappings.Add("Table6", "CGroupInDomain");
					aO.TableMappings.Add("Table7", "CDataAccessScheme");
					aO.TableMappings.Add("Table8", "CRole");
					aO.TableMappings.Add("Table9", "RRole_accessScheme");

					aO.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are suspended while the ten tables are loaded in sequence and
					// checked once at the end.
					dS.EnforceConstraints = false;
					FillDS(tables, dS, cmd, aO);
					dS.EnforceConstraints = true;
				}
				catch(Exception e) 
				{
					/***************************************************************/
					// START OF TRACING.
					/***************************************************************/
					string errorDescription = e.Message;

					// If there are errors in the dataset then set the errors into
					// the errorDescription
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors(dS);
					if(errorRows.Length >= 0)
					{
						foreach(DataRow er in errorRows)
						{
							if (er.RowError.Length >0)
							{
								errorDescription += ", In table " + er.Table.TableName +": " + er.RowError;
								break;
							}
						}
					}

					
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errorDescription,
						Principal.Identity.Name, traceSwitch, false);
					
					/***************************************************************/
					// END OF TRACING.
					/***************************************************************/

					throw new Exception(errorDescription);
				}
				finally
				{
					this.CloseConnection();
				}
			}
			
			return dS;
		}

		/// <summary>
		/// Method to get the DataAccessSchemes that have been granted to 
		/// a Category.
		/// </summary>
		/// <param name="categoryId">Category Id</param>
		/// <param name="alias">Optional alias</param>
		/// <param name="domainAlias">Optional domain Alias</param>
		/// <param name="includeItems">Flag to indicate whether to include
		/// items under Schemes that appear in the signature or not.</param>
		/// <returns>Will return all the given type.</returns>
		public DSSecurity GetSchemesForCategory(Guid categoryId, string alias,
			Guid domainId, string domainAlias, bool includeRoles, bool includeItems) 
		{
			
			// Created outside the try block so the catch handler can read row errors left by a
			// failed fill.
			DSSecurity dS = new DSSecurity();
	
			using( OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure) ) 
			{
				try 
				{
					cmd.Connection = this.OpenOracleConnection();
					cmd.BindByName = true;

					// Setup a command.
					
					OracleDataAdapter aO = new OracleDataAdapter();		
					
					cmd.CommandText = "Security_SPBMR_GetSchemesForCa";
					
					if(categoryId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, categoryId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, null);
						
					if(alias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, alias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, null);
						
					if(domainId != Guid.Empty)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, domainId);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainID", OracleDbType.Raw, 16, null);
						
					// Unlike the org unit and group methods, this one has no separate domain alias
					// parameter; domainAlias fills p_domainAlias.
					if(domainAlias != null)
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, domainAlias);
					else
						DataObjectUtilityOracle.AddParameter(cmd, "p_domainAlias", OracleDbType.Varchar2, 20, null);
					
					DataObjectUtilityOracle.AddParameter(cmd, "p_includeRoles", OracleDbType.Byte, 0, includeRoles);
					
					aO.SelectCommand = cmd;
				
					/*All out cursors*/
					cmd.Parameters.Add("cv_1", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_2", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_3", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_4", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_5", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_6", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_7", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_8", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_9", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					cmd.Parameters.Add("cv_10", OracleDbType.RefCursor).Direction = ParameterDirection.Output;
					/* End out cursors*/

					string[] tables = {"CDataDomain", "CDataAccessFilter", "COrgUnitCategory", "CDomain", "COrgUnit", "CGroup", "CGroupInDomain", "CDataAccessScheme", "CRole", "RRole_accessScheme"};

					// Result sets are mapped by position, so the procedure's cursor order must
					// match this list and the tables array.
					aO.TableMappings.Add("Table", "CDataDomain");
					aO.TableMappings.Add("Table1", "CDataAccessFilter");
					aO.TableMappings.Add("Table2", "COrgUnitCategory");
					aO.TableMappings.Add("Table3", "CDomain");
					aO.TableMappings.Add("Table4", "COrgUnit");
					aO.TableMappings.Add("Table5", "CGroup");
					aO.TableMappings.Add("Table6", "CGroupInDomain");
					aO.TableMappings.Add("Table7", "CDataAccessScheme");
					aO.TableMappings.Add("Table8", "CRole");
					aO.TableMappings.Add("Table9", "RRole_accessScheme");

					aO.MissingSchemaAction = MissingSchemaAction.Error;

					// Constraints are suspended while the ten tables are loaded in sequence and
					// checked once at the end.
					dS.EnforceConstraints = false;
					FillDS(tables, dS, cmd, aO);
					dS.EnforceConstraints = true;
				}
				catch(Exception e) 
				{
					/***************************************************************/
					// START OF TRACING.
					/***************************************************************/
					string errorDescription = e.Message;

					// If there are errors in the dataset then set the errors into
					// the errorDescription
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors(dS);
					if(errorRows.Length >= 0)
					{
						foreach(DataRow er in errorRows)
						{
							if (er.RowError.Length >0)
							{
								errorDescription += ", In table " + er.Table.TableName +": " + er.RowError;
								break;
							}
						}
					}

					
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, errorDescription,
						Principal.Identity.Name, traceSwitch, false);
					
					/***************************************************************/
					// END OF TRACING.
					/***************************************************************/

					throw new Exception(errorDescription);
				}
				finally
				{
					this.CloseConnection();
				}
			}
			
			return dS;
		}

		/// <summary>
		/// Returns the services that the supplied signature has access to.
		/// </summary>
		/// <param name="signature">The signature in XML format.</param>
		/// <param name="groupAlias">An override for the group to query when getting permissions.</param>
		/// <param name="ouAlias">An override for the organisation the query when getting permissions.</param>
		/// <param name="domainAlias">An override for the domain to security check with.</param>
		/// <param name="dataDomainAlias">An override for the data domain to security check with.</param>
		/// <param name="itemIds">A list of items to check permissions for. Specify an empty list for all services.</param>
		/// <param name="includeAll">Specify true for all services, false for only the supplied item ids.</param>
		/// <returns>A dataset containing the permissions.</returns>
		public DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, 
			string domainAlias, string dataDomainAlias, string[] itemIds, bool includeAll)
		{
			// Execute the query.
			return InternalGetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemIds, includeAll);
		}

		/// <summary>
		/// Returns the services that the supplied signature has access to for the specified item id.
		/// </summary>
		/// <param name="signature">The signature in XML format.</param>
		/// <param name="groupAlias">An override for the group to query when getting permissions.</param>
		/// <param name="ouAlias">An override for the organisation the query when getting permissions.</param>
		/// <param name="domainAlias">An override for the domain to security check with.</param>
		/// <param name="dataDomainAlias">An override for the data domain to security check with.</param>
		/// <param name="itemId">The item to check permissions for.</param>
		/// <returns>A dataset containing the permissions.</returns>
		public DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, 
			string domainAlias, string dataDomainAlias, string itemId)
		{
			// Execute the query.
			return InternalGetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, new string[]{itemId}, false);
		}

		/// <summary>
		/// Splits the item ids into comma separated batches so each stored procedure call receives
		/// a bounded string, then merges the results of all batches into one dataset.
		/// </summary>
		private DSSecurity InternalGetServicesForItems(string signature, string groupAlias, string ouAlias, 
			string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds)
		{
			// Define some local variables.
			string itemIdsString = string.Empty;
			string itemIdsSeperator = string.Empty;
			DSSecurity returnValue = new DSSecurity();

			// Used to indicate that more than one query has been used.
			bool mutipleQuery = false;

			// Check whether or not we want to ignore the item ids.
			if (!ignoreItemIds)
			{
				// Cycle through the itemIds, appending them.
				foreach (string itemId in itemIds)
				{
					// Firstly, check that putting this item id will not exceed the maximum item id length.
					if (itemIdsString.Length + itemId.Length > 7000)
					{
						// Check that this is not the first time through.
						if (mutipleQuery)
						{
							// Execute the query and merge the dataset.
							DSSecurity ds = InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, 
								domainAlias, dataDomainAlias, itemIdsString, ignoreItemIds);
							// Merge combines rows from each batch into one dataset; rows that
							// share a primary key across batches are merged rather than
							// duplicated.
							returnValue.Merge(ds);
						}
						// First time through.
						else
						{
							// Execute the query.
							returnValue = InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, 
								domainAlias, dataDomainAlias, itemIdsString, ignoreItemIds);
						}

						// We now need to create a new string to store the remaining item ids in.
						itemIdsString = itemId;

						// Indicate that we are making a new query.
						mutipleQuery = true;
					}
					// We are not over the maximum item id length.
					else
					{
						// Append the item id and a comma.
						itemIdsString += itemIdsSeperator + itemId;

						// The code is now a comma seperated value.
						itemIdsSeperator = ",";
					}
				}
			}

			// Check that we were not ignoring the item ids.
			if (ignoreItemIds || itemIdsString.Length > 0)
			{
				// This sends the last, partly filled batch. When ids are ignored, the string stays
				// empty and exactly one query runs for all services.
				if (mutipleQuery)
				{
					// Execute the query and merge the dataset.
					DSSecurity ds = InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, 
						domainAlias, dataDomainAlias, itemIdsString, ignoreItemIds);
					returnValue.Merge(ds);
				}
				// First time through.
				else
				{
					// Execute the query.
					returnValue = InternalGetServicesForItemsCore(signature, groupAlias, ouAlias, 
						domainAlias, dataDomainAlias, itemIdsString, ignoreItemIds);
				}
			}

			// Return the dataset.
			return returnValue;
		}
	}
}
